/*
 * Tests the game's services end to end, driving the player through Play and reading what it saved
 * and logged: saving to prefs and cloud, merging local and cloud data at sign-in, server time and
 * missions, declined and paid purchases, and the analytics, ads, achievement and sound lines of a
 * game. Each test runs its body inside Isolated.Run, some with a data folder that Seed writes
 * first. Passing the same folder to several runs makes each later run see what the earlier one
 * saved, which is how a restart is checked. Cloud reads under Application.persistentDataPath and
 * is called only inside runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class ServiceTests
{
    [Fact]
    public void BuyingABlockSavesToPrefsAndCloudAndARestartKeepsIt()
    {
        // 500 coins with ads on, and no cloud data or IsFirstTime pref.
        string folder = Seed("{\"coins\":500,\"isAds\":true}", null, null);
        Isolated.Run(() =>
        {
            Play.ToMain();
            string screen = Play.Run("press Collection", "press \"Item Card(Clone)\" 2", "press Buy", "show");
            // The Saving message is up straight after Buy; after a second it is gone.
            Assert.Contains("Message(Clone)/Panel/Box/Text (0.00, 0.00) text=\"Saving", screen);
            screen = Play.Run("wait 1", "show");
            Assert.DoesNotContain("Saving", screen);
            // Coins fall from the seeded 500 to 497.
            Assert.Contains("Coins/Value (0.00, 0.00) text=\"497\"", screen);
            Assert.Contains("Analytics: event Collection / Deck 02 / Ace / 1", Play.Log);
            // Both copies are checked: the prefs string and the cloud file.
            DataStore local = JsonUtility.FromJson<DataStore>(PlayerPrefs.GetString("JSON_DATA_STORE"));
            DataStore cloud = JsonUtility.FromJson<DataStore>(Cloud());
            Assert.Equal(497, local.coins);
            Assert.Equal(497, cloud.coins);
            Assert.Equal(new List<string> { "C02_01" }, cloud.simpleCardCodes);
            // The date is stamped from the time server.
            Assert.False(cloud.isLocalDate);
        }, folder);
        // A second run on the same folder is a restart and must show the saved 497.
        Isolated.Run(() => Assert.Contains("Coins/Value (0.00, 0.00) text=\"497\"", Play.ToMain()), folder);
        // With prefs.json gone, the third run has only the cloud copy, so 497 there proves it was
        // read back from the cloud and stored in prefs again.
        File.Delete(Path.Combine(folder, "prefs.json"));
        Isolated.Run(() =>
        {
            Assert.Contains("Coins/Value (0.00, 0.00) text=\"497\"", Play.ToMain());
            Assert.Equal(497, JsonUtility.FromJson<DataStore>(PlayerPrefs.GetString("JSON_DATA_STORE")).coins);
        }, folder);
    }

    [Fact]
    public void SignInMergesLocalAndCloudData()
    {
        // No cloud data: the local data stays.
        Isolated.Run(() =>
        {
            Assert.Contains("text=\"30\"", Play.ToMain());
            Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "cloud", "JSON_DATA_STORE")));
        }, Seed("{\"coins\":30}", null, null));
        // No local data: the cloud data is taken and stored locally.
        Isolated.Run(() =>
        {
            Assert.Contains("text=\"40\"", Play.ToMain());
            Assert.Equal(Cloud(), PlayerPrefs.GetString("JSON_DATA_STORE"));
        }, Seed(null, "{\"coins\":40}", null));
        // First run with both: the cloud wins, once.
        Isolated.Run(() =>
        {
            Assert.Contains("text=\"40\"", Play.ToMain());
            // The first merge sets IsFirstTime to 0, which is why the next case seeds 0 to act as
            // a later run.
            Assert.Equal(0, PlayerPrefs.GetInt("IsFirstTime"));
            Assert.Equal(40, JsonUtility.FromJson<DataStore>(PlayerPrefs.GetString("JSON_DATA_STORE")).coins);
        }, Seed("{\"coins\":30}", "{\"coins\":40}", null));
        // A later run: the local data wins and goes to the cloud.
        Isolated.Run(() =>
        {
            Assert.Contains("text=\"30\"", Play.ToMain());
            // The cloud held 40 before this run; it now holds the local 30.
            Assert.Equal(30, JsonUtility.FromJson<DataStore>(Cloud()).coins);
        }, Seed("{\"coins\":30}", "{\"coins\":40}", 0));
    }

    [Fact]
    public void ServerTimeLetsTheMenuAssignTheThreeMissions()
    {
        Isolated.Run(() =>
        {
            Play.ToMain();
            Assert.True(TimeManager.instance.isServerTimeObtained());
            // The server time may differ from the local clock by at most a minute either way.
            Assert.InRange((TimeManager.instance.getTime() - DateTime.Now).TotalSeconds, -60, 60);
            Mission.MissionStore missions = JsonUtility.FromJson<Mission.MissionStore>(PlayerPrefs.GetString("Missions"));
            // Assert.Single requires exactly one record of each kind.
            Assert.Equal(Mission.ModeTypeEnum.ThreeDay, Assert.Single(missions.threeDayMissionRecord).modeType);
            Assert.Equal(Mission.ModeTypeEnum.Weekly, Assert.Single(missions.weeklyMissionRecord).modeType);
            Assert.Equal(Mission.ModeTypeEnum.Tutorial, Assert.Single(missions.tutorialMissionRecord).modeType);
        });
    }

    [Fact]
    public void UnpaidPurchasesAreDeclinedAndChangeNothing()
    {
        Isolated.Run(() =>
        {
            Play.ToMain();
            // NoAds is pressed and a coin pack is bought directly, both without payment.
            string screen = Play.Run("press NoAds", "show");
            Purchaser.BuyProductID(ConsumablesHelper.consumables[ConsumableType.Money][0], ConsumableType.Money);
            Assert.Contains("OnPurchaseFailed: FAIL. Product: 'com.evlerio.games.solitaire.iap.noads', PurchaseFailureReason: PaymentDeclined", Play.Log);
            Assert.Contains("OnPurchaseFailed: FAIL. Product: 'com.evlerio.games.solitaire.iap.100coins', PurchaseFailureReason: PaymentDeclined", Play.Log);
            // The NoAds button stays enabled, coins stay 0, ads stay on, and no data store was
            // written to prefs.
            Assert.Contains("MenuBarUpper(Clone)/NoAds (0.00, 0.00) button\n", screen);
            Assert.Equal(0, ManagerStore.dataStore.coins);
            Assert.True(ManagerStore.dataStore.isAds);
            Assert.Equal("", PlayerPrefs.GetString("JSON_DATA_STORE"));
        });
    }

    [Fact]
    public void PaidCoinPackAndNoAdsAreAppliedAndSaved()
    {
        Isolated.Run(() =>
        {
            // Set before ToMain so purchases in this run are paid.
            UnityPurchasing.paying = true;
            Play.ToMain();
            Purchaser.BuyProductID(ConsumablesHelper.consumables[ConsumableType.Money][0], ConsumableType.Money);
            string screen = Play.Run("press NoAds", "wait 1", "show");
            // The coin pack adds 100 to the starting 0, and NoAds is now disabled.
            Assert.Contains("Coins/Value (0.00, 0.00) text=\"100\"", screen);
            Assert.Contains("MenuBarUpper(Clone)/NoAds (0.00, 0.00) button(disabled)", screen);
            // The prefs copy and the cloud copy must both hold the coins and the ads flag.
            foreach (string saved in new[] { PlayerPrefs.GetString("JSON_DATA_STORE"), Cloud() })
            {
                DataStore data = JsonUtility.FromJson<DataStore>(saved);
                Assert.Equal(100, data.coins);
                Assert.False(data.isAds);
            }
            // A game started after the no-ads purchase shows no banner.
            Assert.StartsWith("scene Game", Play.Run("press Klondike", "wait 3", "show"));
            Assert.DoesNotContain("Ads: banner shown", Play.Log);
        });
    }

    [Fact]
    public void GameReportsAchievementsAnalyticsAdsAndSounds()
    {
        Isolated.Run(() =>
        {
            Play.NewGame("Klondike");
            // Lay puts one chosen card at the end of each of the first three columns; UpdateView
            // then moves the views so At reads their new places.
            Card three = Play.Lay(Play.Deck.columnsBoard[0].cards, "Clubs Three")[0];
            Card two = Play.Lay(Play.Deck.columnsBoard[1].cards, "Heart Two")[0];
            Card ace = Play.Lay(Play.Deck.columnsBoard[2].cards, "Diamond Ace")[0];
            Play.Main.boardController.UpdateView(true);
            // Tapping the two moves it onto the three, as the next check shows: the three is then
            // second from the end of its column. The ace and the stock are tapped next, for the
            // move sounds awaited below.
            Play.Run("tap " + Play.At(two), "tap " + Play.At(ace), "tap " + Play.At(TypePile.PileType.Draw));
            Assert.Equal(three, Play.Deck.columnsBoard[0].cards[Play.Deck.columnsBoard[0].cards.Count - 2]);
            // Leaving through Home is what produces the banner removal line.
            Play.Run("key escape", "press Home", "wait 1", "press Collection");
            string log = Play.Log;
            foreach (string line in new[] { "Analytics: start session", "Analytics: screen Klondike", "Ads: banner shown",
                "Play Games: achievement ACHIEVEMENT_ID_1 progress 100", "sound Sounds/MenuButton", "sound Sounds/Initialize",
                "sound Sounds/PositiveMove", "sound Sounds/ToStack", "sound Sounds/TapOrMove", "Ads: banner removed" })
            {
                // Each line must appear whole: with the log prefix and a newline after it.
                Assert.Contains("log: " + line + "\n", log);
            }
        });
        // Audio off: nothing is heard.
        Isolated.Run(() =>
        {
            // The Audio pref is set before the game opens.
            Play.NewGame("Klondike", "Audio 0");
            Play.Run("tap " + Play.At(TypePile.PileType.Draw), "key escape", "press Home", "wait 1", "press Collection");
            Assert.Contains("Analytics: start session", Play.Log);
            Assert.DoesNotContain("sound ", Play.Log);
        });
    }

    [Fact]
    public void NoNetworkMeansNoInternetConnection()
    {
        Isolated.Run(() => Assert.False(InternetConnection.IsInternetConnected()));
    }

    /// <summary>
    /// A new data folder with the local data (prefs JSON_DATA_STORE), the cloud saved game and the
    /// IsFirstTime pref, each left out when null.
    /// </summary>
    private static string Seed(string local, string cloud, int? isFirstTime)
    {
        // Each call makes a new folder, so seeded runs never share data unless a test passes the
        // same folder on purpose.
        string folder = Directory.CreateTempSubdirectory("player-data-").FullName;
        var prefs = new Dictionary<string, object>();
        if (local != null)
        {
            prefs["JSON_DATA_STORE"] = local;
        }
        if (isFirstTime != null)
        {
            prefs["IsFirstTime"] = isFirstTime.Value;
        }
        // prefs.json is always written, as an empty object when both prefs are null.
        File.WriteAllText(Path.Combine(folder, "prefs.json"), Newtonsoft.Json.JsonConvert.SerializeObject(prefs));
        if (cloud != null)
        {
            // The same path Cloud reads and the merge test checks for.
            Directory.CreateDirectory(Path.Combine(folder, "cloud"));
            File.WriteAllText(Path.Combine(folder, "cloud", "JSON_DATA_STORE"), cloud);
        }
        return folder;
    }

    private static string Cloud()
    {
        return File.ReadAllText(Path.Combine(Application.persistentDataPath, "cloud", "JSON_DATA_STORE"));
    }
}
