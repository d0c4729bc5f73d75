/*
 * Tests NativeDataStorage, which keeps a device copy of the save as JSON in PlayerPrefs and a
 * cloud copy in the saved-game client of PlayGamesPlatform, and on Load picks between them.
 * OnDevice and InCloud seed the two copies, Load runs frames until the callbacks settle, and
 * Restart stands for a new start of the game. Cloud copies outlive each test, so every test uses
 * its own player name.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using GooglePlayGames;
using GooglePlayGames.BasicApi.SavedGame;
using MiniJSON;
using UnityEngine;
using ValtaRo.SDK;
using ValtaRo.SDK.NativeDataStorageUtils;
using Xunit;

public class SaveTests
{
    /// <summary>
    /// Two fixed stamps in ticks, with Earlier before Later, for seeding copies whose order is
    /// known. A save made by the game stamps the current time instead.
    /// </summary>
    static readonly long Earlier = new DateTime(2026, 1, 1).Ticks;
    static readonly long Later = new DateTime(2026, 2, 1).Ticks;
    readonly List<NativeDataStorage.ErrorType> errors = new List<NativeDataStorage.ErrorType>();

    /// <summary>
    /// A device with nothing saved; the cloud keeps what it has.
    /// </summary>
    public SaveTests()
    {
        PlayerPrefs.DeleteAll();
        Restart();
        NativeDataStorage.OnError = errors.Add;
    }

    /// <summary>
    /// A new start of the game: the scripts' state is new, PlayerPrefs keep what they have.
    /// </summary>
    static void Restart()
    {
        AndroidNativeDataStorageData.OverrideOfflineDictionary(new Dictionary<string, object>());
        AndroidNativeDataStorageData.OverrideOnlineDictionary(new Dictionary<string, object>());
        // An empty account name and DateTime.MinValue as the last save put the scripts back to
        // knowing nothing of the player.
        AndroidNativeDataStorage.AccountName = string.Empty;
        AndroidNativeDataStorage.LastTimeSave = DateTime.MinValue;
        NativeDataStorage.ResolveConflict = null;
    }

    static void Load()
    {
        NativeDataStorage.Load();
        // Load only starts the work. Its callbacks run in the frames that follow, so the state is
        // read after they settle.
        Host.RunFrames();
    }

    static void OnDevice(string account, string coins, long savedAt)
    {
        PlayerPrefs.SetString(AndroidNativeDataStorage.AccountNameKey, account);
        // The timestamp is stored inside the save's own JSON under LastTimeSaveKey, beside the
        // values, and the tests compare copies by it.
        PlayerPrefs.SetString(AndroidNativeDataStorage.SaveNameKey, Json.Serialize(new Dictionary<string, object> { { "coins", coins }, { AndroidNativeDataStorage.LastTimeSaveKey, savedAt } }));
    }

    static void InCloud(string player, byte[] data)
    {
        PlayGamesPlatform.Instance.SignIn(player);
        AndroidNativeDataStorage.OpenSaveData(AndroidNativeDataStorage.SaveNameKey, (status, metadata) =>
            AndroidNativeDataStorage.SavedGameClient.CommitUpdate(metadata, new SavedGameMetadataUpdate.Builder().Build(), data, (written, saved) => { }));
        Host.RunFrames();
    }

    static void InCloud(string player, string coins, long savedAt)
    {
        InCloud(player, SomeUtils.GetBytes(Json.Serialize(new Dictionary<string, object> { { "coins", coins }, { AndroidNativeDataStorage.LastTimeSaveKey, savedAt } })));
    }

    [Fact]
    public void FirstStartUploadsTheDeviceCopyAndALaterStartRestoresIt()
    {
        PlayGamesPlatform.Instance.SignIn("ann");
        // The device has an empty account and the cloud has nothing for this player, so Load is
        // expected to upload the device copy.
        OnDevice("", "10", Earlier);
        Load();
        Assert.Equal(NativeDataStorage.SystemState.Ready, NativeDataStorage.State);
        Assert.Equal("10", AndroidNativeDataStorageData.OnlineDictionary["coins"]);
        NativeDataStorage.SetValue("gems", "3");
        NativeDataStorage.Save();
        Host.RunFrames();
        long savedAt = AndroidNativeDataStorage.LastTimeSave.Ticks;
        // Save restamps with the current time, and the same ticks land in both the device and the
        // cloud dictionary.
        Assert.True(savedAt > Later);
        Assert.Equal(savedAt, AndroidNativeDataStorageData.OfflineDictionary[AndroidNativeDataStorage.LastTimeSaveKey]);
        Assert.Equal(savedAt, AndroidNativeDataStorageData.OnlineDictionary[AndroidNativeDataStorage.LastTimeSaveKey]);

        Restart();
        PlayGamesPlatform.Instance.SignOut();
        Load();
        Assert.Equal(NativeDataStorage.SystemState.OfflineMode, NativeDataStorage.State);
        Assert.Equal("3", NativeDataStorage.GetValue("gems"));
        Assert.Equal(savedAt, AndroidNativeDataStorage.LastTimeSave.Ticks);

        Restart();
        PlayerPrefs.DeleteAll();
        PlayGamesPlatform.Instance.SignIn("ann");
        Load();
        Assert.Equal("10", NativeDataStorage.GetValue("coins"));
        Assert.Equal("3", NativeDataStorage.GetValue("gems"));
        Assert.Empty(errors);
    }

    [Fact]
    public void ANewerCloudCopyWinsUnlessTheGameHandlesTheConflict()
    {
        OnDevice("bea", "1", Earlier);
        InCloud("bea", "2", Later);
        Load();
        Assert.Equal("2", NativeDataStorage.GetValue("coins"));

        Restart();
        Action<Dictionary<string, object>> done = null;
        // The handler gets the cloud and device values and keeps resolve instead of calling it, so
        // Load stays in Loading until done is called. The values passed then become the save,
        // online copy included.
        NativeDataStorage.ResolveConflict = (cloud, device, resolve) =>
        {
            Assert.Equal("2", cloud["coins"]);
            Assert.Equal("1", device["coins"]);
            done = resolve;
        };
        Load();
        Assert.Equal(NativeDataStorage.SystemState.Loading, NativeDataStorage.State);
        done(new Dictionary<string, object> { { "coins", "3" } });
        Assert.Equal(NativeDataStorage.SystemState.Ready, NativeDataStorage.State);
        Assert.Equal("3", NativeDataStorage.GetValue("coins"));
        Assert.Equal("3", AndroidNativeDataStorageData.OnlineDictionary["coins"]);
    }

    [Fact]
    public void ANewerDeviceCopyWins()
    {
        OnDevice("cy", "5", Later);
        InCloud("cy", "4", Earlier);
        Load();
        Assert.Equal("5", NativeDataStorage.GetValue("coins"));
        Assert.Equal("5", AndroidNativeDataStorageData.OnlineDictionary["coins"]);
        Assert.Equal(NativeDataStorage.SystemState.Ready, NativeDataStorage.State);
    }

    [Fact]
    public void AnotherPlayersCloudCopyWinsAndTheirNameIsKept()
    {
        OnDevice("dan", "7", Later);
        // Seeding the cloud as eve leaves her signed in. The device copy of dan therefore loses
        // even though it is newer, and the stored account name switches to eve.
        InCloud("eve", "3", Earlier);
        Load();
        Assert.Equal("3", NativeDataStorage.GetValue("coins"));
        Assert.Equal("eve", PlayerPrefs.GetString(AndroidNativeDataStorage.AccountNameKey));
    }

    [Fact]
    public void CorruptCloudBytesGiveOfflineMode()
    {
        OnDevice("fay", "1", Earlier);
        // These bytes do not decode to JSON. The test expects one InternalError and offline mode
        // that keeps the device value.
        InCloud("fay", SomeUtils.GetBytes("{coins"));
        Load();
        Assert.Equal(NativeDataStorage.SystemState.OfflineMode, NativeDataStorage.State);
        Assert.Equal(new[] { NativeDataStorage.ErrorType.InternalError }, errors);
        Assert.Equal("1", NativeDataStorage.GetValue("coins"));
    }

    [Fact]
    public void SavesDuringAnUploadCollapseIntoOneFollowUp()
    {
        PlayGamesPlatform.Instance.SignIn("gus");
        Load();
        string log = Host.Log(() =>
        {
            // The later two saves come while the first is still uploading. Two timestamp log lines
            // mean they collapse into one follow-up save, and reloading from the cloud then shows
            // it carried the value 9.
            NativeDataStorage.Save();
            NativeDataStorage.SetValue("coins", "9");
            NativeDataStorage.Save();
            NativeDataStorage.Save();
            Host.RunFrames();
        });
        Assert.Equal(2, Regex.Matches(log, "SET TIME STAMP ON DEVICE").Count);

        Restart();
        PlayerPrefs.DeleteAll();
        Load();
        Assert.Equal("9", NativeDataStorage.GetValue("coins"));
    }

    [Fact]
    public void AFailedOpenOrCommitIsReportedAndTheNextSaveStillUploads()
    {
        PlayGamesPlatform.Instance.SignIn("hal");
        Load();
        NativeDataStorage.Save();
        // Signing out before the frames run makes the first save's open fail.
        PlayGamesPlatform.Instance.SignOut();
        Host.RunFrames();
        PlayGamesPlatform.Instance.SignIn("hal");
        NativeDataStorage.Save();
        // One frame lets the second save's open go through. Signing out before the remaining
        // frames makes its commit fail instead.
        MainLoop.RunFrame();
        PlayGamesPlatform.Instance.SignOut();
        Host.RunFrames();
        Assert.Equal(new[] { NativeDataStorage.ErrorType.AuthenticationError, NativeDataStorage.ErrorType.SaveFailed }, errors);
    }

    [Fact]
    public void SomeUtilsRoundTripsUtf16AndRejectsAnOddByteCount()
    {
        // The encoding uses two bytes per character, as in UTF-16, so "ab" gives 4 bytes and a
        // count of 3 cannot be a string.
        Assert.Equal(4, SomeUtils.GetBytes("ab").Length);
        Assert.Equal("Grüße ✓", SomeUtils.GetString(SomeUtils.GetBytes("Grüße ✓")));
        Assert.Throws<ArgumentException>(() => SomeUtils.GetString(new byte[3]));
    }
}
