/*
 * Tests VSession and the VUtils helpers against MusicService, a local HTTP server that answers
 * with the sample files under data/. Each test points VNetwork.ServiceAddress at its own server,
 * and a server over an empty temporary folder answers 404 to everything for the failure cases.
 * VSettings, PlayerPrefs and VAnalytics hold static state, so each test sets the parts it checks
 * before acting.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EvnoRa;
using UnityEngine;
using Xunit;

public class MusicServiceTests
{
    const string ConsentKey = "WelrozaConsentString";

    /// <summary>
    /// The result comes through the callback and stays null unless the session reports before
    /// GetCatalogueAndSettings returns. The asserts on true and false therefore also require the
    /// report to come within the call.
    /// </summary>
    static bool? GetCatalogueAndSettings(MusicService service, VCatalogue catalogue)
    {
        VNetwork.ServiceAddress = service.Address;
        bool? ready = null;
        new VSession(catalogue, result => ready = result).GetCatalogueAndSettings();
        return ready;
    }

    [Fact]
    public void CatalogueAndSettingsAreBuiltFromTheServiceOrReportNotReady()
    {
        VCatalogue catalogue = new VCatalogue();
        // Set to false first, so that reading true afterwards proves the served settings were
        // applied.
        VSettings.GDPRInEffect = false;
        using (MusicService service = new MusicService())
            Assert.True(GetCatalogueAndSettings(service, catalogue));

        Assert.Equal(new[] { "Morning Tide", "Paper Kites", "Last Train North" }, catalogue.Entries.Select(entry => entry.Title));
        Assert.Equal("Juno Vale", catalogue.Entries[1].Artist);
        Assert.True(VSettings.GDPRInEffect);

        using (MusicService empty = new MusicService(Directory.CreateTempSubdirectory().FullName))
            Assert.False(GetCatalogueAndSettings(empty, new VCatalogue()));
    }

    [Fact]
    public void ConsentIsFetchedOnlyUnderGDPRAndWhenNoneIsStored()
    {
        // The expected consent is the very file the server returns for that path.
        string served = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "MusicService", "data", "api", "v3", "consent"));
        using (MusicService service = new MusicService())
        {
            VNetwork.ServiceAddress = service.Address;
            VSession session = new VSession(new VCatalogue(), ready => { });
            PlayerPrefs.DeleteAll();
            VSettings.GDPRConsentString = null;

            VSettings.GDPRInEffect = false;
            session.GetConsentString();
            Assert.Null(VSettings.GDPRConsentString);

            VSettings.GDPRInEffect = true;
            session.GetConsentString();
            Assert.Equal(served, VSettings.GDPRConsentString);
            Assert.Equal(served, PlayerPrefs.GetString(ConsentKey));
            Assert.Equal(served, VAnalytics.Instance.ConsentString);

            // A stored string takes precedence: the session uses it instead of fetching.
            PlayerPrefs.SetString(ConsentKey, "stored");
            session.GetConsentString();
            Assert.Equal("stored", VSettings.GDPRConsentString);
        }
    }

    [Fact]
    public void ConsentThatCannotBeFetchedIsReported()
    {
        using (MusicService empty = new MusicService(Directory.CreateTempSubdirectory().FullName))
        {
            VNetwork.ServiceAddress = empty.Address;
            PlayerPrefs.DeleteAll();
            VSettings.GDPRInEffect = true;
            string log = Host.Log(() => new VSession(new VCatalogue(), ready => { }).GetConsentString());

            Assert.Contains("Couldn't fetch consent string.", log);
            // Nothing is stored after the failed fetch, so PlayerPrefs gives its empty default.
            Assert.Equal("", PlayerPrefs.GetString(ConsentKey));
        }
    }

    [Fact]
    public void DeserializeReadsXmlAndGivesDefaultForAValueOfTheWrongFormat()
    {
        Assert.True(VUtils.Deserialize<VSettings.Response>("<response><GDPRInEffect>true</GDPRInEffect></response>").GDPRInEffect);
        // A value that does not parse as a bool makes Deserialize give null rather than throw.
        Assert.Null(VUtils.Deserialize<VSettings.Response>("<response><GDPRInEffect>maybe</GDPRInEffect></response>"));
    }

    [Fact]
    public void ShuffleKeepsTheSameItems()
    {
        List<int> items = Enumerable.Range(0, 50).ToList();
        items.Shuffle();
        // Sorting the shuffled list must give 0 to 49 again, so no item was lost or duplicated.
        Assert.Equal(Enumerable.Range(0, 50), items.OrderBy(item => item));
    }

    [Fact]
    public void TimestampIsUnixSecondsAwayFromUtc()
    {
        string zone = Environment.GetEnvironmentVariable("TZ");
        // A timestamp taken from Berlin local time would be off by an hour or more.
        // ClearCachedData makes TimeZoneInfo read the changed TZ.
        Environment.SetEnvironmentVariable("TZ", "Europe/Berlin");
        TimeZoneInfo.ClearCachedData();
        try
        {
            Assert.InRange(VUtils.GetTimestamp() - DateTimeOffset.UtcNow.ToUnixTimeSeconds(), -2, 2);
        }
        finally
        {
            // Restores the old zone even when the assert fails. A null value removes the variable
            // again.
            Environment.SetEnvironmentVariable("TZ", zone);
            TimeZoneInfo.ClearCachedData();
        }
    }
}
