/*
 * Runs the game's ad, rewarded-video, music-service and save code from the command line. Main
 * creates the two receiver objects, points every public static field of their types at the
 * console, then splits the arguments into runs and hands each run to its area's method. Answers
 * from the native side are posted to MainLoop, so an area calls RunFrames after a request and
 * before it prints the state that answer changes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using AudienceNetwork;
using EvnoRa;
using GooglePlayGames;
using UnityEngine;
using ValtaRo.SDK;
using Plugin = com.amazon.unity.AmazonMobileAdsPlugin.AmazonAds;

/// <summary>
/// Plays Unity's part for the game's scripts: the scene's objects that the native side messages,
/// and the frames. Each area word runs its jobs on the inputs that follow it:
///   ads APPKEY SIZE POSITION [X Y] | fan PLACEMENT... | music | save PLAYER KEY VALUE
/// </summary>
static class Program
{
    static readonly string[] Areas = { "ads", "fan", "music", "save" };

    static int Main(string[] args)
    {
        // The first argument must be an area word, which also means the split below always has a
        // run to append to.
        if (args.Length == 0 || Array.IndexOf(Areas, args[0]) < 0)
        {
            Console.WriteLine("usage: ads APPKEY SIZE POSITION [X Y] | fan PLACEMENT... | music | save PLAYER KEY VALUE (one or more)");
            return 1;
        }
        // These object names must match the names that UnitySendMessage looks up with
        // GameObject.Find, or the events are logged as not found.
        new GameObject("AmazonAdListener").AddComponent<AmazonAdListener>();
        new GameObject("FANProvider").AddComponent<FANProvider>();
        PrintEvents(typeof(AmazonAdListener));
        PrintEvents(typeof(FANProvider));
        // Prints each error the save reports, such as a failed open or read of the cloud copy.
        NativeDataStorage.OnError = error => Console.WriteLine("  save error: " + error);

        // Each area word opens a new run and every other word joins the latest run. For example,
        // "fan a b music save p k v" gives [fan a b], [music] and [save p k v].
        List<List<string>> runs = new List<List<string>>();
        foreach (string arg in args)
        {
            if (Array.IndexOf(Areas, arg) >= 0)
                runs.Add(new List<string>());
            runs[runs.Count - 1].Add(arg);
        }
        foreach (List<string> run in runs)
        {
            Console.WriteLine("== " + string.Join(" ", run));
            if (run[0] == "ads")
                Ads(run);
            else if (run[0] == "fan")
                Fan(run);
            else if (run[0] == "music")
                Music();
            else
                Save(run);
        }
        return 0;
    }

    /// <summary>
    /// Gives each public static field of the type a handler that prints the field's name before the
    /// message, so each event shows under its own name.
    /// </summary>
    static void PrintEvents(Type receiver)
    {
        foreach (FieldInfo field in receiver.GetFields(BindingFlags.Public | BindingFlags.Static))
        {
            string name = field.Name;
            field.SetValue(null, (Action<string>)(message => Console.WriteLine("  event " + name + ": " + message)));
        }
    }

    /// <summary>
    /// Pumps frames until RunFrame returns false, so that work posted by earlier requests has run
    /// before the caller reads state.
    /// </summary>
    static void RunFrames()
    {
        while (MainLoop.RunFrame())
        {
        }
    }

    static void Ads(List<string> run)
    {
        AmazonAds.init(run[1], true, true, false);
        AmazonAds.setAdvancedOption("userId", "example");
        AmazonAds.setFloorPrice(100);
        // Enum.Parse accepts the member's exact name or its number and throws on anything else.
        AmazonAds.ADSIZE size = (AmazonAds.ADSIZE)Enum.Parse(typeof(AmazonAds.ADSIZE), run[2]);
        AmazonAds.SCREENPOS position = (AmazonAds.SCREENPOS)Enum.Parse(typeof(AmazonAds.SCREENPOS), run[3]);
        // X and Y are used only when both are given. With only X, the run has five items and the
        // call without offsets is made.
        if (run.Count > 5)
            AmazonAds.showBannerAd(size, position, float.Parse(run[4], CultureInfo.InvariantCulture), float.Parse(run[5], CultureInfo.InvariantCulture), 30);
        else
            AmazonAds.showBannerAd(size, position, 30);
        RunFrames();
        PrintAdState("banner");
        AmazonAds.loadInterstitialAd(20);
        PrintAdState("interstitial asked for");
        RunFrames();
        AmazonAds.showInterstitialAd();
        RunFrames();
        PrintAdState("interstitial shown");
        AmazonAds.removeAds();
        RunFrames();
        PrintAdState("ads removed");
        // Reads the Java side's kept values through the Plugin alias, to show what the earlier
        // setAdvancedOption and setFloorPrice calls passed on.
        Console.WriteLine("  plugin keeps: option userId=" + Plugin.Options["userId"] + ", floor price " + Plugin.FloorPrice);
    }

    static void PrintAdState(string when)
    {
        Console.WriteLine("  " + when + ": loading " + AmazonAds.isLoading() + ", showing " + AmazonAds.isShowing() + ", timeout " + AmazonAds.getTimeOut());
    }

    static void Fan(List<string> run)
    {
        Console.WriteLine("  Audience Network SDK " + SdkVersion.Build);
        for (int i = 1; i < run.Count; i++)
        {
            PMFANBinding.CacheVideo(run[i]);
            RunFrames();
            Console.WriteLine("  " + run[i] + " ready: " + PMFANBinding.IsVideoReady(run[i]));
            PMFANBinding.ShowVideo(run[i]);
            RunFrames();
            Console.WriteLine("  " + run[i] + " ready after show: " + PMFANBinding.IsVideoReady(run[i]));
        }
    }

    static void Music()
    {
        using (MusicService service = new MusicService())
        {
            // Every request URL keeps its path and query but is sent to this local address.
            VNetwork.ServiceAddress = service.Address;
            VCatalogue catalogue = new VCatalogue();
            VSession session = new VSession(catalogue, ready => Console.WriteLine("  ready: " + ready));
            session.GetCatalogueAndSettings();
            foreach (VCatalogue.Entry entry in catalogue.Entries)
                Console.WriteLine("  entry " + entry.Id + ": " + entry.Title + " - " + entry.Artist);
            Console.WriteLine("  GDPR in effect: " + VSettings.GDPRInEffect);
            session.GetConsentString();
            Console.WriteLine("  consent string: " + VSettings.GDPRConsentString);
        }
    }

    static void Save(List<string> run)
    {
        // Sign-in must come first: on a non-Amazon build, Load switches to OfflineMode without
        // reading the cloud copy when no player is signed in.
        PlayGamesPlatform.Instance.SignIn(run[1]);
        NativeDataStorage.Load();
        RunFrames();
        // GetValue reads the device copy. A key that was never set prints as empty, because
        // concatenating null gives an empty string.
        Console.WriteLine("  loaded: " + NativeDataStorage.State + ", " + run[2] + " = " + NativeDataStorage.GetValue(run[2]));
        NativeDataStorage.SetValue(run[2], run[3]);
        NativeDataStorage.Save();
        RunFrames();
        Console.WriteLine("  saved: " + NativeDataStorage.State + ", " + run[2] + " = " + NativeDataStorage.GetValue(run[2]));
    }
}
