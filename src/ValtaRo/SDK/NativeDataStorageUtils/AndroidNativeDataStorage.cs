using System;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;

namespace ValtaRo.SDK.NativeDataStorageUtils
{
    /// <summary>
    /// The Android side of the save: the cloud copy is a Google Play Games saved game.
    /// </summary>
    public static class AndroidNativeDataStorage
    {
        /// <summary>
        /// The name of the cloud save, and the PlayerPrefs key of the device copy.
        /// </summary>
        public const string SaveNameKey = "NativeDataStorage";
        public const string LastTimeSaveKey = "LastTimeSave";
        public const string AccountNameKey = "AccountName";

        public static DateTime LastTimeSave = DateTime.MinValue;
        public static string AccountName = string.Empty;
        public static ISavedGameMetadata Metadata;

        public static ISavedGameClient SavedGameClient
        {
            get { return PlayGamesPlatform.Instance.SavedGame; }
        }

        /// <summary>
        /// Restores the device copy, then reads the cloud copy and settles which one wins. Amazon
        /// builds and signed-out players stay with the device copy, in OfflineMode.
        /// </summary>
        internal static void Load()
        {
            AccountName = PlayerPrefs.GetString(AccountNameKey);
            AndroidNativeDataStorageLoader.PrefsLoad();
            if (PluginManager.isAmazonBuild() || !PluginManager.GameCenterIsSignedIn())
            {
                NativeDataStorage.SetState(NativeDataStorage.SystemState.OfflineMode);
                return;
            }
            OpenSaveData(SaveNameKey, OnCloudOpened);
        }

        private static void OnCloudOpened(SavedGameRequestStatus status, ISavedGameMetadata savedGame)
        {
            if (status != SavedGameRequestStatus.Success)
            {
                LoadFailed(status);
                return;
            }
            Metadata = savedGame;
            SavedGameClient.ReadBinaryData(savedGame, OnCloudRead);
        }

        private static void OnCloudRead(SavedGameRequestStatus status, byte[] data)
        {
            if (status != SavedGameRequestStatus.Success)
            {
                LoadFailed(status);
                return;
            }
            // A save never written has no bytes: the cloud copy stays empty.
            if (data.Length > 0)
                AndroidNativeDataStorageLoader.HandleLoadCloud(data);
            // HandleLoadCloud turns to OfflineMode when the bytes don't parse.
            if (NativeDataStorage.State != NativeDataStorage.SystemState.OfflineMode)
                AndroidNativeDataStorageLoader.ResolveConflict();
        }

        private static void LoadFailed(SavedGameRequestStatus status)
        {
            NativeDataStorage.SetState(NativeDataStorage.SystemState.OfflineMode);
            NativeDataStorage.ReportError(GetErrorType(status));
        }

        public static void OpenSaveData(string name, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            SavedGameClient.OpenWithAutomaticConflictResolution(name, DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime, callback);
        }

        public static NativeDataStorage.ErrorType GetErrorType(SavedGameRequestStatus status)
        {
            switch (status)
            {
                case SavedGameRequestStatus.TimeoutError:
                    return NativeDataStorage.ErrorType.TimeoutError;
                case SavedGameRequestStatus.AuthenticationError:
                    return NativeDataStorage.ErrorType.AuthenticationError;
                case SavedGameRequestStatus.BadInputError:
                    return NativeDataStorage.ErrorType.BadInputError;
                default:
                    return NativeDataStorage.ErrorType.InternalError;
            }
        }

        /// <summary>
        /// Takes the signed-in player's name and keeps it, so that a later start knows whose
        /// cloud copy it last saw.
        /// </summary>
        public static void GetAccountName()
        {
            AccountName = PluginManager.GetGameCenterPlayerName();
            PlayerPrefs.SetString(AccountNameKey, AccountName);
        }
    }
}
