/*
 * Keeps the game's DataStore as JSON in PlayerPrefs and keeps it in step with a Google Play Games
 * saved game under the same name. Start loads the local copy, activates the platform and signs in.
 * Sign-in then calls LoadData, which opens the cloud save, merges it with the local copy and loads
 * the "Main" scene. SaveData opens the same cloud save for writing and always ends by raising
 * SavedStore. The isSaving flag tells the shared open callback which path it is on, and
 * isCloudDataLoaded blocks cloud writes until a cloud read has been merged.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using System;
using System.Text;
using UnityEngine;

public class GooglePlayController : MonoBehaviour {

    /// <summary>
    /// Used both as the PlayerPrefs key and as the name of the cloud saved game.
    /// </summary>
    private const string SAVE_NAME = "JSON_DATA_STORE";

    /// <summary>
    /// Set just before each open call, so OnSavedGameOpened knows whether to read or to write.
    /// </summary>
    private bool isSaving = false;
    /// <summary>
    /// Set only inside the two-argument StringToGameData, that is, only after cloud data has been
    /// read.
    /// </summary>
    private bool isCloudDataLoaded = false;
    public static GooglePlayController Instance { get; private set; }
    public event EventHandler SavedStore;

    void Awake() {

        // Runs in Awake, so the configuration is loaded before any Start method runs.
        GlobalSettings.loadConfiguration();

    }

    void Start() {

        Instance = this;

        // Makes sure the key exists, holding an empty string, which StringToGameData treats as
        // having no local data.
        if (!PlayerPrefs.HasKey(SAVE_NAME)) {
            PlayerPrefs.SetString(SAVE_NAME, string.Empty);
        }

        // Stays 1 until the first merge in which both cloud and local data exist.
        if (!PlayerPrefs.HasKey("IsFirstTime")) {
            //First Time its 1, then change to 0.
            PlayerPrefs.SetInt("IsFirstTime", 1);
        }

        // Local data is loaded before sign-in, so dataStore is filled even if the cloud is never
        // reached.
        LoadLocal();

        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
            .EnableSavedGames()
            .Build();

        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.Activate();

        SignIn();

    }

    private void SignIn() {

        if (!PlayGamesPlatform.Instance.IsAuthenticated()) {
            // Sign in to Google Play Games
            PlayGamesPlatform.Instance.Authenticate(SignInCallback);
        }

        // LoadData runs whether or not authentication succeeded; it checks authentication itself
        // and falls back to local data.
        Social.localUser.Authenticate((bool success) => {
            // Handle success or failure
            LoadData();
        });

    }

    /// <summary>
    /// Event callback to get result of Google authentication.
    /// </summary>
    /// <param name="success">If set to <c>true</c> successful.</param>
    private void SignInCallback(bool success) {
    }

    private string GameDataToString() {

        return JsonUtility.ToJson(ManagerStore.dataStore);

    }

    private void StringToGameData(string cloudData, string localData) {

        // Empty cloud save: the local copy is used as it is, and cloud writes are allowed from now
        // on.
        if (cloudData == string.Empty) {

            this.StringToGameData(localData);
            isCloudDataLoaded = true;
            return;

        }

        // Empty local copy: the cloud data wins and is also stored locally.
        if (localData == string.Empty) {

            ManagerStore.dataStore = JsonUtility.FromJson<DataStore>(cloudData);
            PlayerPrefs.SetString(SAVE_NAME, cloudData);
            isCloudDataLoaded = true;
            return;

        }

        // First merge with both copies present: the cloud data replaces the local copy and is
        // loaded further down, and the flag is cleared.
        if (PlayerPrefs.GetInt("IsFirstTime") == 1) {

            PlayerPrefs.SetInt("IsFirstTime", 0);

            PlayerPrefs.SetString(SAVE_NAME, cloudData);

        } else {

            // Later merges trust the local copy. isCloudDataLoaded is set before SaveData, so
            // SaveData takes the cloud path and pushes the local data up.
            ManagerStore.dataStore = JsonUtility.FromJson<DataStore>(localData);
            isCloudDataLoaded = true;

            SaveData();

            return;

        }

        ManagerStore.dataStore = JsonUtility.FromJson<DataStore>(cloudData);
        isCloudDataLoaded = true;

    }

    /// <summary>
    /// An empty string leaves dataStore as it was.
    /// </summary>
    private void StringToGameData(string localData) {

        if (localData != string.Empty) {

            ManagerStore.dataStore = JsonUtility.FromJson<DataStore>(localData);

        }

    }

    /// <summary>
    /// Clearing isSaving routes the open callback to LoadGame.
    /// </summary>
    public void LoadData() {
        if (Social.localUser.authenticated) {
            isSaving = false;
            ((PlayGamesPlatform)Social.Active).SavedGame.OpenWithManualConflictResolution(SAVE_NAME, DataSource.ReadCacheOrNetwork, true, ResolveConflict, OnSavedGameOpened);
        } else {
            this.LoadLocal();
            UnityEngine.SceneManagement.SceneManager.LoadScene("Main");
        }
    }

    private void LoadLocal() {

        this.StringToGameData(PlayerPrefs.GetString(SAVE_NAME));

    }

    public void SaveData() {

        // Until cloud data has been read and merged, saves only go to PlayerPrefs, so the cloud
        // copy is never overwritten before it has been read. SavedStore is still raised.
        if (!isCloudDataLoaded) {

            this.SaveLocal();
            this.CallBack_SavedStore();
            return;

        }

        if (Social.localUser.authenticated) {
            
            isSaving = true;
            ((PlayGamesPlatform)Social.Active).SavedGame.OpenWithManualConflictResolution(SAVE_NAME, DataSource.ReadCacheOrNetwork, true, this.ResolveConflict, OnSavedGameOpened);

        } else {
            
            this.SaveLocal();
            this.CallBack_SavedStore();

        }

    }

    private void SaveLocal() {

        PlayerPrefs.SetString(SAVE_NAME, GameDataToString());

    }

    /// <summary>
    /// When one side has no data, the other side is chosen; when both have data, original is
    /// chosen.
    /// </summary>
    private void ResolveConflict(IConflictResolver resolver, ISavedGameMetadata original, byte[] originalData, ISavedGameMetadata unmerged, byte[] unmergedData) {

        if (originalData == null) {

            // unmerged is the latest version, so use It
            resolver.ChooseMetadata(unmerged);


        } else if (unmergedData == null) {

            // original is the latest revision, use It.
            resolver.ChooseMetadata(original);

        } else {

            // ASCII decoding matches the ASCII encoding used in SaveGame.
            string originalDataString = Encoding.ASCII.GetString(originalData);
            string unmergedDataString = Encoding.ASCII.GetString(unmergedData);

            //Cast
            DataStore cloudDataStore = JsonUtility.FromJson<DataStore>(originalDataString);
            DataStore localDataStore = JsonUtility.FromJson<DataStore>(unmergedDataString);

            resolver.ChooseMetadata(original);

        }

    }

    /// <summary>
    /// On failure, a load falls back to local data and still loads "Main", and a save still writes
    /// locally and raises SavedStore, so every path reaches its usual end.
    /// </summary>
    private void OnSavedGameOpened(SavedGameRequestStatus status, ISavedGameMetadata game) {

        if (status == SavedGameRequestStatus.Success) {

            if (!isSaving) {

                LoadGame(game);

            } else {

                SaveGame(game);

            }

        } else {

            if (!isSaving) {

                this.LoadLocal();
                //Error.
                UnityEngine.SceneManagement.SceneManager.LoadScene("Main");

            } else {

                this.SaveLocal();
                this.CallBack_SavedStore();

            }


        }

    }

    private void LoadGame(ISavedGameMetadata game) {

        ((PlayGamesPlatform)Social.Active).SavedGame.ReadBinaryData(game, OnSavedGameDataRead);

    }

    /// <summary>
    /// The same JSON string is written to PlayerPrefs first and then committed to the cloud as
    /// ASCII bytes.
    /// </summary>
    private void SaveGame(ISavedGameMetadata game) {

        string savedData = GameDataToString();
        PlayerPrefs.SetString(SAVE_NAME, savedData);

        byte[] bytes = Encoding.ASCII.GetBytes(savedData);
        // An empty metadata update leaves the save's metadata unchanged; only the data is
        // replaced.
        SavedGameMetadataUpdate updatedMetadata = new SavedGameMetadataUpdate.Builder().Build();
        ((PlayGamesPlatform)Social.Active).SavedGame.CommitUpdate(game, updatedMetadata, bytes, OnSavedGameDataWritten);

    }

    private void OnSavedGameDataRead(SavedGameRequestStatus status, byte[] savedData) {

        if (status == SavedGameRequestStatus.Success) {

            string cloudData = string.Empty;

            string localData = PlayerPrefs.GetString(SAVE_NAME);

            // A zero-length payload counts as having no cloud save, and it takes the empty-cloud
            // branch of the merge.
            if (savedData.Length == 0) {

                //New
                cloudData = string.Empty;

            } else {

                //Saved
                cloudData = Encoding.ASCII.GetString(savedData);

            }

            this.StringToGameData(cloudData, localData);

            UnityEngine.SceneManagement.SceneManager.LoadScene("Main");

        } else {

            this.LoadLocal();
            UnityEngine.SceneManagement.SceneManager.LoadScene("Main");

        }

    }

    /// <summary>
    /// The status is not inspected: the local copy is written again and SavedStore is raised in
    /// every case.
    /// </summary>
    private void OnSavedGameDataWritten(SavedGameRequestStatus status, ISavedGameMetadata game) {

        this.SaveLocal();

        this.CallBack_SavedStore();

    }

    private void CallBack_SavedStore() {

        // Raised only when something has subscribed.
        if (SavedStore != null) {
            SavedStore(this, EventArgs.Empty);
        }

    }

}
