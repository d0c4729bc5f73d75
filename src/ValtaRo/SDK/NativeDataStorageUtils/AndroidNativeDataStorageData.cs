using System;
using System.Collections.Generic;

namespace ValtaRo.SDK.NativeDataStorageUtils
{
    public static class AndroidNativeDataStorageData
    {
        /// <summary>
        /// The device copy, kept in PlayerPrefs.
        /// </summary>
        public static Dictionary<string, object> OfflineDictionary = new Dictionary<string, object>();

        /// <summary>
        /// The cloud copy, kept in the saved game.
        /// </summary>
        public static Dictionary<string, object> OnlineDictionary = new Dictionary<string, object>();

        /// <summary>
        /// The device copy's save time: the one value AndroidNativeDataStorage.LastTimeSave.
        /// </summary>
        public static DateTime lastSave
        {
            get { return AndroidNativeDataStorage.LastTimeSave; }
        }

        public static void OverrideOfflineDictionary(Dictionary<string, object> data)
        {
            OfflineDictionary = data;
        }

        public static void OverrideOnlineDictionary(Dictionary<string, object> data)
        {
            OnlineDictionary = data;
        }
    }
}
