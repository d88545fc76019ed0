// Stand-in for the Google Play Games plugin (GooglePlayGames, GooglePlayGames.BasicApi,
// GooglePlayGames.BasicApi.SavedGame): plain stand-in whose sign-in always succeeds and whose
// saved games are files under cloud/ in the data folder (Application.persistentDataPath). No
// conflicts arise; every callback is called at once, except a commit's, which comes a moment
// later, as over the network.
using System;
using System.Collections;
using System.IO;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : Local
    {
        private static PlayGamesPlatform instance;

        private readonly ISavedGameClient savedGame = new FileSavedGameClient();

        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PlayGamesPlatform();
                }
                return instance;
            }
        }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            Debug.Log("Play Games: initialize");
        }

        /// <summary>
        /// Makes the platform Social.Active.
        /// </summary>
        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        protected override string logName
        {
            get { return "Play Games"; }
        }

        public ISavedGameClient SavedGame
        {
            get { return savedGame; }
        }

        public bool IsAuthenticated()
        {
            return localUser.authenticated;
        }

        public void Authenticate(Action<bool> callback)
        {
            localUser.Authenticate(callback);
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public enum DataSource
    {
        ReadCacheOrNetwork,
        ReadNetworkOnly
    }

    /// <summary>
    /// Saved games are always on, so the configuration holds nothing.
    /// </summary>
    public struct PlayGamesClientConfiguration
    {
        public class Builder
        {
            public Builder EnableSavedGames()
            {
                return this;
            }

            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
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
        bool IsOpen { get; }
        string Filename { get; }
    }

    public interface IConflictResolver
    {
        void ChooseMetadata(ISavedGameMetadata chosenMetadata);
    }

    public delegate void ConflictCallback(IConflictResolver resolver, ISavedGameMetadata original, byte[] originalData, ISavedGameMetadata unmerged, byte[] unmergedData);

    public struct SavedGameMetadataUpdate
    {
        public class Builder
        {
            public SavedGameMetadataUpdate Build()
            {
                return new SavedGameMetadataUpdate();
            }
        }
    }

    public interface ISavedGameClient
    {
        void OpenWithManualConflictResolution(string filename, DataSource source, bool prefetchDataOnConflict, ConflictCallback conflictCallback, Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback);
        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
    }

    /// <summary>
    /// Saved games as files: cloud/NAME in the data folder. A slot not yet written reads as no
    /// bytes. Reading or committing needs open metadata; a commit closes it. A commit is written
    /// at once and answered 0.4 s (real time) later, so what shows while a save is on (the
    /// "Saving" message) is seen.
    /// </summary>
    internal class FileSavedGameClient : ISavedGameClient
    {
        private const float commitSeconds = 0.4f;

        // Runs the late answers, on an object kept across scenes, made again after a reset.
        private class Network : MonoBehaviour
        {
        }

        private static Network network;

        private class Metadata : ISavedGameMetadata
        {
            public bool IsOpen { get; set; }
            public string Filename { get; set; }
        }

        private static string PathOf(string filename)
        {
            return Path.Combine(Application.persistentDataPath, "cloud", filename);
        }

        public void OpenWithManualConflictResolution(string filename, DataSource source, bool prefetchDataOnConflict, ConflictCallback conflictCallback, Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback)
        {
            Debug.Log("Play Games: open saved game " + filename);
            completedCallback(SavedGameRequestStatus.Success, new Metadata() { IsOpen = true, Filename = filename });
        }

        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
        {
            if (metadata == null || !metadata.IsOpen)
            {
                completedCallback(SavedGameRequestStatus.BadInputError, null);
                return;
            }
            string path = PathOf(metadata.Filename);
            byte[] data = File.Exists(path) ? File.ReadAllBytes(path) : new byte[0];
            Debug.Log("Play Games: read saved game " + metadata.Filename + " (" + data.Length + " bytes)");
            completedCallback(SavedGameRequestStatus.Success, data);
        }

        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            Metadata open = metadata as Metadata;
            if (open == null || !open.IsOpen || updatedBinaryData == null)
            {
                callback(SavedGameRequestStatus.BadInputError, metadata);
                return;
            }
            string path = PathOf(open.Filename);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, updatedBinaryData);
            Debug.Log("Play Games: commit saved game " + open.Filename + " (" + updatedBinaryData.Length + " bytes)");
            open.IsOpen = false;
            if (network == null)
            {
                GameObject go = new GameObject("Play Games");
                UnityEngine.Object.DontDestroyOnLoad(go);
                network = go.AddComponent<Network>();
            }
            network.StartCoroutine(Answer(callback, open));
        }

        private static IEnumerator Answer(Action<SavedGameRequestStatus, ISavedGameMetadata> callback, ISavedGameMetadata metadata)
        {
            yield return new WaitForSecondsRealtime(commitSeconds);
            callback(SavedGameRequestStatus.Success, metadata);
        }
    }
}
