using System;
using System.Collections.Generic;
using UnityEngine;
using ValtaRo.SDK.NativeDataStorageUtils;

namespace ValtaRo.SDK
{
    /// <summary>
    /// The game's save: Load once at start, then GetValue, SetValue and Save. Values are kept in a
    /// device copy (PlayerPrefs) and a cloud copy (Google Play Games' saved games).
    /// </summary>
    public static class NativeDataStorage
    {
        public enum SystemState
        {
            Loading,
            Ready,
            OfflineMode
        }

        public enum ErrorType
        {
            InternalError,
            SaveFailed,
            TimeoutError,
            AuthenticationError,
            BadInputError
        }

        public static SystemState State { get; private set; }

        /// <summary>
        /// Raised with each error that is reported.
        /// </summary>
        public static Action<ErrorType> OnError;

        /// <summary>
        /// The game's conflict handler, called when the cloud copy is newer than the device copy:
        /// given the cloud copy and the device copy, it calls the third argument with the data to
        /// keep. Unset, the cloud copy wins.
        /// </summary>
        public static Action<Dictionary<string, object>, Dictionary<string, object>, Action<Dictionary<string, object>>> ResolveConflict;

        public static void Load()
        {
            SetState(SystemState.Loading);
            AndroidNativeDataStorage.Load();
        }

        public static object GetValue(string key)
        {
            object value;
            return AndroidNativeDataStorageData.OfflineDictionary.TryGetValue(key, out value) ? value : null;
        }

        public static void SetValue(string key, object value)
        {
            AndroidNativeDataStorageData.OfflineDictionary[key] = value;
            AndroidNativeDataStorageData.OnlineDictionary[key] = value;
        }

        public static void Save()
        {
            AndroidNativeDataStorageSaver.PrefsSave();
            AndroidNativeDataStorageSaver.CloudSave();
        }

        public static void SetState(SystemState state)
        {
            State = state;
        }

        public static void ReportError(ErrorType error)
        {
            Debug.LogError("NativeDataStorage error: " + error);
            if (OnError != null)
                OnError(error);
        }
    }
}
