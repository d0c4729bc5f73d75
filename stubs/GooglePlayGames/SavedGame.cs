// Stand-in for Google Play Games' saved games (GooglePlayGames.BasicApi.SavedGame). Each player's
// saves are kept in memory; every request is served on a later frame, and one served while no
// player is signed in answers AuthenticationError.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GooglePlayGames.BasicApi
{
    public enum DataSource
    {
        /// <summary>
        /// This has one member, while the real DataSource also has ReadNetworkOnly.
        /// </summary>
        ReadCacheOrNetwork
    }

    public enum ConflictResolutionStrategy
    {
        UseLongestPlaytime
    }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum SavedGameRequestStatus
    {
        Success = 1,
        TimeoutError = -1,
        InternalError = -2,
        AuthenticationError = -3,
        BadInputError = -4
    }

    public interface ISavedGameMetadata
    {
        string Filename { get; }
        DateTime LastModifiedTimestamp { get; }
    }

    /// <summary>
    /// What a commit changes in the metadata besides the data. Nothing here shows a description.
    /// </summary>
    public class SavedGameMetadataUpdate
    {
        public class Builder
        {
            public Builder WithUpdatedDescription(string description)
            {
                return this;
            }

            public SavedGameMetadataUpdate Build()
            {
                return new SavedGameMetadataUpdate();
            }
        }
    }

    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
    }

    internal class SavedGameMetadata : ISavedGameMetadata
    {
        public string Filename { get; set; }
        public DateTime LastModifiedTimestamp { get; set; }
        public byte[] Data = new byte[0];
    }

    internal class SavedGameClient : ISavedGameClient
    {
        private readonly Dictionary<string, Dictionary<string, SavedGameMetadata>> savesByPlayer = new Dictionary<string, Dictionary<string, SavedGameMetadata>>();

        /// <summary>
        /// source and resolutionStrategy are ignored here, because the stub keeps one copy per
        /// player and file. The real client reads from the given source and resolves conflicting
        /// copies by the strategy.
        /// </summary>
        public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            Answer(callback, null, () =>
            {
                string player = PlayGamesPlatform.Instance.GetUserDisplayName();
                if (!savesByPlayer.ContainsKey(player))
                    savesByPlayer[player] = new Dictionary<string, SavedGameMetadata>();
                if (!savesByPlayer[player].ContainsKey(filename))
                    savesByPlayer[player][filename] = new SavedGameMetadata { Filename = filename };
                return savesByPlayer[player][filename];
            });
        }

        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
        {
            Answer(completedCallback, null, () => (byte[])((SavedGameMetadata)metadata).Data.Clone());
        }

        /// <summary>
        /// updateForMetadata is ignored here and only the time is set, while the real client
        /// applies the update's changes to the saved game's metadata.
        /// </summary>
        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            Answer(callback, metadata, () =>
            {
                SavedGameMetadata save = (SavedGameMetadata)metadata;
                save.Data = (byte[])updatedBinaryData.Clone();
                save.LastModifiedTimestamp = DateTime.UtcNow;
                return save;
            });
        }

        /// <summary>
        /// Serves the request on a later frame, or answers AuthenticationError with the given
        /// result when no player is signed in by then.
        /// </summary>
        private static void Answer<T>(Action<SavedGameRequestStatus, T> callback, T failed, Func<T> serve)
        {
            MainLoop.Post(() =>
            {
                if (PlayGamesPlatform.Instance.IsAuthenticated())
                    callback(SavedGameRequestStatus.Success, serve());
                else
                    callback(SavedGameRequestStatus.AuthenticationError, failed);
            });
        }
    }
}
