/*
 * Keeps one key/value save in two dictionaries: an offline copy stored as JSON in PlayerPrefs and
 * an online copy kept in a Google Play Games saved game. The loader fills the offline copy from
 * prefs and the online copy from downloaded cloud bytes. ResolveConflict then picks the winning
 * side, copies it over the other and usually ends by setting the Ready state. The saver opens the
 * save slot, commits the online copy, mirrors it into the offline copy, and after a successful
 * write stamps the server's modification time into both copies and into prefs. Only one cloud save
 * runs at a time, and requests made while one is running collapse into a single follow-up save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi.SavedGame;
using MiniJSON;
using UnityEngine;

namespace ValtaRo.SDK.NativeDataStorageUtils
{
public static class AndroidNativeDataStorageLoader
{
    internal static void PrefsLoad()
    {
        // A stored value of exactly "null" counts the same as no stored save, and the offline
        // dictionary is left as it was.
        if (PlayerPrefs.GetString(AndroidNativeDataStorage.SaveNameKey, "null")!="null")
        {
            AndroidNativeDataStorageData.OverrideOfflineDictionary(Json.Deserialize(PlayerPrefs.GetString(AndroidNativeDataStorage.SaveNameKey)) as Dictionary<string, object>);
           
            try
            {
                // The save time is kept as DateTime ticks under LastTimeSaveKey. A missing key or
                // a value that is not a boxed long falls back to DateTime.MinValue, the oldest
                // possible time.
                AndroidNativeDataStorage.LastTimeSave = new DateTime((long) AndroidNativeDataStorageData.OfflineDictionary[AndroidNativeDataStorage.LastTimeSaveKey]);
            }
            catch (Exception)
            {
                AndroidNativeDataStorage.LastTimeSave = DateTime.MinValue;
            }
            if (GARRILIA.Utils.BBLogger.DEBUG)
            {
                Debug.Log("#AS Download OffLine" + AndroidNativeDataStorageData.OfflineDictionary.Count + "Items");
                foreach (KeyValuePair<string, object> item in AndroidNativeDataStorageData.OfflineDictionary)
                {
                    Debug.Log("Key: " + item.Key + " Value " + item.Value);
                }
            }
        }        
    }

    /// <summary>
    /// Cases run in this order: no known account name, an empty cloud copy, a different signed-in
    /// player, and otherwise a comparison of save times. Each case except the external resolver and
    /// the error path ends in LoadComplete.
    /// </summary>
    internal static void ResolveConflict()
    {
        if (AndroidNativeDataStorage.AccountName == string.Empty)
        {
            AndroidNativeDataStorage.GetAccountName();

            if (AndroidNativeDataStorageData.OnlineDictionary.Count == 0)
            {
                // ToDictionary builds a new dictionary, so afterwards the two sides are separate
                // dictionary objects holding the same values.
                AndroidNativeDataStorageData.OverrideOnlineDictionary(
                    AndroidNativeDataStorageData.OfflineDictionary
                        .ToDictionary(entry => entry.Key, entry => entry.Value));
            }
            else
            {
                AndroidNativeDataStorageData.OverrideOfflineDictionary(
                    AndroidNativeDataStorageData.OnlineDictionary
                        .ToDictionary(entry => entry.Key, entry => entry.Value));
            }
        }
else if (AndroidNativeDataStorageData.OnlineDictionary.Count == 0)
        {
            // An empty cloud copy means the device data is uploaded as it stands.
            AndroidNativeDataStorageData.OverrideOnlineDictionary(AndroidNativeDataStorageData.OfflineDictionary.ToDictionary(entry => entry.Key, entry => entry.Value));
            
        }
        else if (AndroidNativeDataStorage.AccountName != PluginManager.GetGameCenterPlayerName())
        {
            AndroidNativeDataStorage.GetAccountName();
            PlayerPrefs.SetString(AndroidNativeDataStorage.AccountNameKey, AndroidNativeDataStorage.AccountName);
            AndroidNativeDataStorageData.OverrideOfflineDictionary(
                AndroidNativeDataStorageData.OnlineDictionary
                    .ToDictionary(entry => entry.Key, entry => entry.Value));
        }
        else
        {
            try
            {
                // The cloud's save time is stored as ticks, as PrefsLoad reads the device's. A
                // missing key or a non-long value throws into the catch below.
                DateTime cloudSaveTime = new DateTime((long) AndroidNativeDataStorageData.OnlineDictionary[AndroidNativeDataStorage.LastTimeSaveKey]);
                GARRILIA.Utils.BBLogger.Info("Cloud "+cloudSaveTime + " Device "+ AndroidNativeDataStorageData.lastSave);
                // For example, a device time of 10:05 against a cloud time of 10:00 gives
                // CompareTo >= 0, so the device copy wins. Equal times also favour the device.
                if (AndroidNativeDataStorageData.lastSave.CompareTo(cloudSaveTime) >= 0)
                {
                    AndroidNativeDataStorageData.OverrideOnlineDictionary(
                        AndroidNativeDataStorageData.OfflineDictionary
                            .ToDictionary(entry => entry.Key, entry => entry.Value));
                }
                else if (NativeDataStorage.ResolveConflict != null)
                {
                    // The return skips LoadComplete here. It runs only when the resolver calls
                    // ExternalResolveConflict back with its chosen data.
                    NativeDataStorage.ResolveConflict(AndroidNativeDataStorageData.OnlineDictionary, AndroidNativeDataStorageData.OfflineDictionary,ExternalResolveConflict);

                    return;
                }
                else
                {
                    AndroidNativeDataStorageData.OverrideOfflineDictionary(
                        AndroidNativeDataStorageData.OnlineDictionary
                            .ToDictionary(entry => entry.Key, entry => entry.Value));
                }
            }
            catch (Exception e)
            {
                // A corrupt cloud save falls back to the device data in OfflineMode. LoadComplete
                // is skipped, so the state is not changed to Ready.
                Debug.LogError("Save corrupted " + e.Message);
                NativeDataStorage.SetState(NativeDataStorage.SystemState.OfflineMode);
                NativeDataStorage.ReportError(NativeDataStorage.ErrorType.InternalError);
                AndroidNativeDataStorageData.OverrideOnlineDictionary(AndroidNativeDataStorageData.OfflineDictionary.ToDictionary(entry => entry.Key, entry => entry.Value));
                return;
            }
        }
        LoadComplete();
    }

    /// <summary>
    /// The resolver's chosen data becomes both the offline and the online copy before Ready is set.
    /// </summary>
    private static void ExternalResolveConflict(Dictionary<string,object> data)
    {
        AndroidNativeDataStorageData.OverrideOfflineDictionary(data);
        AndroidNativeDataStorageData.OverrideOnlineDictionary(data);
        LoadComplete();
    }

    /// <summary>
    /// The bytes are decoded with SomeUtils.GetString, matching how HandleSaveCloud encodes them.
    /// On a parse error the online dictionary keeps its earlier contents and the debug dump still
    /// runs.
    /// </summary>
    internal static void HandleLoadCloud(byte[] data)
    {
        try
        {
            AndroidNativeDataStorageData.OverrideOnlineDictionary(Json.Deserialize(SomeUtils.GetString(data)) as Dictionary<string, object>);
        }
        catch (Exception e)
        {
            Debug.LogError("Error when parse " + e.Message);
            NativeDataStorage.SetState(NativeDataStorage.SystemState.OfflineMode);
            NativeDataStorage.ReportError(NativeDataStorage.ErrorType.InternalError);
        }
        if (GARRILIA.Utils.BBLogger.DEBUG)
        {
            Debug.Log("#AS Download " + AndroidNativeDataStorageData.OnlineDictionary.Count + " Items");
            foreach (KeyValuePair<string, object> item in AndroidNativeDataStorageData.OnlineDictionary)
            {
                Debug.Log("Key: " + item.Key + " Value " + item.Value);
            }
        }
    }

    private static void LoadComplete()
    {
        // A toast is shown on every completed load, followed by the Ready state.
        EtceteraAndroid.showToast("Successful synchronize with Cloud", true);
        NativeDataStorage.SetState(NativeDataStorage.SystemState.Ready);
    }
}

public static class AndroidNativeDataStorageSaver
{
    /// <summary>
    /// Set before the slot is opened. It is cleared when the open fails, when opening throws, or
    /// when the write callback for SaveNameKey arrives.
    /// </summary>
    private static bool isCloudSaveWorking = false;
    public static void CloudSave()
    {
        
        // Calls made while a save is in flight only raise isNextSyncInQueue, so any number of them
        // produce one extra save.
        if(!isCloudSaveWorking)SendBatchToGoogleService();
        else
        {
            isNextSyncInQueue = true;
        }
    }

    private static void SendBatchToGoogleService()
    {
        // On Amazon builds or when not signed in, nothing is saved, no flag is set and no error is
        // reported.
        if (!PluginManager.isAmazonBuild())
        {
            if (PluginManager.GameCenterIsSignedIn())
            {
                try
                {
                    isCloudSaveWorking = true;
                    AndroidNativeDataStorage.OpenSaveData(AndroidNativeDataStorage.SaveNameKey, OnGameOpenSave);
                }
                catch (Exception e)
                {
                    isCloudSaveWorking = false;
                    NativeDataStorage.SetState(NativeDataStorage.SystemState.OfflineMode);
                    NativeDataStorage.ReportError(NativeDataStorage.ErrorType.InternalError);
                    Debug.LogError("##CLOUD: CloudSave error! " + e.Message);
                }
            }
        }
    }

    private static void OnGameOpenSave(SavedGameRequestStatus status, ISavedGameMetadata savedGame)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            // The opened metadata is kept for CommitUpdate, which needs it to write to the same
            // slot.
            AndroidNativeDataStorage.Metadata = savedGame;
            CommitUpdate(HandleSaveCloud());
            // The device copy is made to match what was just sent. The save time is added later,
            // only once the write succeeds.
            AndroidNativeDataStorageData.OverrideOfflineDictionary(
                AndroidNativeDataStorageData.OnlineDictionary
                    .ToDictionary(entry => entry.Key, entry => entry.Value));
        }
        else
        {
            isCloudSaveWorking = false;
            NativeDataStorage.SetState(NativeDataStorage.SystemState.OfflineMode);
            NativeDataStorage.ReportError(AndroidNativeDataStorage.GetErrorType(status));
        }
    }

    private static void CommitUpdate(byte[] data)
    {

        SavedGameMetadataUpdate.Builder builder = new SavedGameMetadataUpdate.Builder();

        builder = builder.WithUpdatedDescription("Saved game at " + DateTime.Now);

        SavedGameMetadataUpdate updatedMetadata = builder.Build();

        AndroidNativeDataStorage.SavedGameClient.CommitUpdate(AndroidNativeDataStorage.Metadata, updatedMetadata, data, OnSavedGameWritten);

    }

    private static void OnSavedGameWritten(SavedGameRequestStatus status, ISavedGameMetadata metadata)
    {
        // Callbacks for other filenames return at once and leave the busy flag set.
        if (metadata.Filename != AndroidNativeDataStorage.SaveNameKey) return;

        isCloudSaveWorking = false;
        if (status == SavedGameRequestStatus.Success)
        {
            // The server's modification time becomes the save time. It is stored as ticks in both
            // copies, the form PrefsLoad and ResolveConflict read back. Because the bytes were
            // committed before this stamp, the cloud data carries it only from the next upload.
            AndroidNativeDataStorage.LastTimeSave = metadata.LastModifiedTimestamp;
            Debug.Log("SET TIME STAMP ON DEVICE TO " + AndroidNativeDataStorage.LastTimeSave);
            AndroidNativeDataStorageData.OfflineDictionary[AndroidNativeDataStorage.LastTimeSaveKey] = AndroidNativeDataStorage.LastTimeSave.Ticks;
            AndroidNativeDataStorageData.OnlineDictionary[AndroidNativeDataStorage.LastTimeSaveKey] = AndroidNativeDataStorage.LastTimeSave.Ticks;
            PrefsSave();
        }
        else
        {
            NativeDataStorage.ReportError(NativeDataStorage.ErrorType.SaveFailed);
        }
        // The follow-up save runs after the busy flag is cleared, so CloudSave starts it instead
        // of queueing again. It runs whether or not this write succeeded.
        if (isNextSyncInQueue)
        {
            isNextSyncInQueue = false;
            CloudSave();
        }

    }

    /// <summary>
    /// Set by CloudSave while a save is running, and consumed in OnSavedGameWritten.
    /// </summary>
    private static bool isNextSyncInQueue = false;

    internal static void PrefsSave()
    {
        // The offline copy is written under the same key PrefsLoad reads.
        PlayerPrefs.SetString(AndroidNativeDataStorage.SaveNameKey, AndroidNativeDataStorageSaver.HandleSavePrefs());
    }


    private static string HandleSavePrefs()
    {

        return Json.Serialize(AndroidNativeDataStorageData.OfflineDictionary);
    }

    private static byte[] HandleSaveCloud()
    {
        if (GARRILIA.Utils.BBLogger.DEBUG)
        {
            Debug.Log("#AS Upload " + AndroidNativeDataStorageData.OnlineDictionary.Count + "Items");
            foreach (KeyValuePair<string, object> item in AndroidNativeDataStorageData.OnlineDictionary)
            {
                Debug.Log("Key: " + item.Key + " Value " + item.Value);
            }
        }
        // The online copy is turned into JSON and then into raw char bytes, which HandleLoadCloud
        // reverses.
        return SomeUtils.GetBytes(Json.Serialize(AndroidNativeDataStorageData.OnlineDictionary));
    }
}
}
