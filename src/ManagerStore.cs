/*
 * Static owner of the DataStore. SaveStore raises SavingStore, stamps the date and server-time
 * flag, then hands off to GooglePlayController.SaveData. The static constructor listens for the
 * controller's SavedStore, relays it and clears savingDataStore, so that flag stays true from the
 * request until the controller reports completion.
 */
using System;

public static class ManagerStore
{
    private static DataStore _dataStore;

    static ManagerStore()
    {
        GooglePlayController.Instance.SavedStore += delegate (object o, EventArgs e) {
            if (SavedStore != null){
                SavedStore(dataStore, EventArgs.Empty);
            }
            savingDataStore = false;
        };
    }

    public static bool savingDataStore { get; private set; }

    public static DataStore dataStore
    {
        get
        {
            // Created on first read, so callers never see null unless null was assigned through
            // the setter.
            return _dataStore ?? (_dataStore = new DataStore());
        }
        set
        {
            _dataStore = value;
        }
    }

    public static event EventHandler SavingStore;
    public static event EventHandler SavedStore;

    public static void SaveStore()
    {

        savingDataStore = true;
        if (SavingStore != null)
        {
            SavingStore(dataStore, EventArgs.Empty);
        }

        dataStore.date = TimeManager.instance.getTime();
        dataStore.isLocalDate = !TimeManager.instance.isServerTimeObtained();
        GooglePlayController.Instance.SaveData();
    }

    /// <summary>
    /// The last record for the current mode is always replaced. The history record is set on the
    /// mode's first game and afterwards replaced when the new score is equal or higher, so ties
    /// take the newer record.
    /// </summary>
    public static void SaveGameRecord(GamePlayRecord gamePlayRecord)
    {
        dataStore.lastGameRecord.Add(GlobalSettings.currentModeType, gamePlayRecord);

        if (!dataStore.historyRecord.ContainKey(GlobalSettings.currentModeType))
        {
            dataStore.historyRecord.Add(GlobalSettings.currentModeType, gamePlayRecord);
            return;
        }

        if (dataStore.lastGameRecord.GetValue(GlobalSettings.currentModeType).score >=
            dataStore.historyRecord.GetValue(GlobalSettings.currentModeType).score)
        {
            dataStore.historyRecord.Add(GlobalSettings.currentModeType, gamePlayRecord);
        }
    }

    /// <summary>
    /// The count never exceeds 5; a stored value above 5 is clamped back to 5. Below that, it rises
    /// by one only if the last premium reward date is strictly earlier than today and time came
    /// from the server.
    /// </summary>
    public static void AddOneAccountWonGames()
    {
        if (dataStore.accountWonGames >= 5)
        {
            dataStore.accountWonGames = 5;
        }
        else
        {
            if (DateTime.Compare(dataStore.lastPremiumReward.Date, TimeManager.instance.getTime().Date) == -1
                && TimeManager.instance.isServerTimeObtained())
            {
                dataStore.accountWonGames++;
            }
        }
    }
}
