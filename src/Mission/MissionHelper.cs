/*
 * Tracks player missions in three tracks, three-day, weekly and tutorial, and persists progress as
 * JSON in PlayerPrefs under "Missions". Static goal tables define what each mission code needs and
 * what it pays. MissionStore holds each track's live MissionRecord list plus a rotating index into
 * that track's table. InitMissions assigns one mission per track the first time it runs, and
 * AddValueMission advances a record's count. GetReward and MissionReset settle or clear a record,
 * Resume counts expired and completed records against a date, and ExpiredMissionChange swaps an
 * expired record for the next goal. Changes reach PlayerPrefs through SaveChanges, which rewrites
 * the whole store.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using UnityEngine;

namespace Mission
{
    /// <summary>
    /// Static definition of a mission: the code that identifies it, the count a record must reach,
    /// and the reward it pays.
    /// </summary>
    public class Goal
    {
        public MissionEnum code;
        public long count;
        public int reward;

        public string title;
        public string text;
    }

    public static class MissionHelper
    {
        /// <summary>
        /// Table order is the rotation order. MissionStore indexes pick entries modulo the table
        /// size, so reordering a table changes which mission a saved index points to.
        /// </summary>
        private static List<Goal> threeDayMission;

        private static List<Goal> weeklyMission;

        private static List<Goal> tutorialMission;

        /// <summary>
        /// Runs on first use of MissionHelper. If nothing is saved yet, an empty store is written
        /// first, so the load below always has JSON to parse.
        /// </summary>
        static MissionHelper()
        {
            MissionHelper.threeDayMission = new List<Goal>()
            {
                new Goal(){code = MissionEnum.SpiderMode_Win7Minutes, count = 1 , reward = 5, title = "3-days Mission", text = "Win a Spider Game in less than 7 minutes" },
                new Goal(){code = MissionEnum.KlondikeMode_WinInLess150Moves, count = 1 , reward = 5, title = "3-days Mission", text = "Win a Klondike Game in less than 150 moves" },
                new Goal(){code = MissionEnum.FreeCellMode_WinUsingOnly3Freecell, count = 1 , reward = 20, title = "3-days Mission", text = "Win a Freecell Game using only 3 free cells" },
                new Goal(){code = MissionEnum.GeneralMode_Win4TimesInARow, count = 4 , reward = 5, title = "3-days Mission", text = "Win 4 Games in a row" },
                new Goal(){code = MissionEnum.KlondikeMode_WinMode3Cards, count = 1 , reward = 20, title = "3-days Mission", text = "Win a Klondike Game with 3 cards deal type" },
                new Goal(){code = MissionEnum.FreeCellMode_WinInLess120Moves, count = 1 , reward = 5, title = "3-days Mission", text = "Win a Freecell Game in less than 120 moves" },
                new Goal(){code = MissionEnum.KlondikeMode_Win7Minutes, count = 1 , reward = 5, title = "3-days Mission", text = "Win a Klondike Game in less than 7 minutes" },
                new Goal(){code = MissionEnum.SpiderMode_WinInLess200Moves, count = 1 , reward = 5, title = "3-days Mission", text = "Win a Spider Game in less than 200 moves" },
                new Goal(){code = MissionEnum.GeneralMode_WinWithoutHelp, count = 1 , reward = 5, title = "3-days Mission", text = "Win any Game without any clues" },
                new Goal(){code = MissionEnum.FreeCellMode_Win7Minutes, count = 1 , reward = 5, title = "3-days Mission", text = "Win a Freecell Game in less than 7 minutes" },
                new Goal(){code = MissionEnum.SpiderMode_WinMode2Suits, count = 1 , reward = 20, title = "3-days Mission", text = "Win a Spider Game using 2 suits" },
                new Goal(){code = MissionEnum.KlondikeMode_Win3TimesWithoutHelp, count = 3 , reward = 10, title = "3-days Mission", text = "Win 3 Klondike Games without any clues" },
                new Goal(){code = MissionEnum.GeneralModel_LevelUp, count = 1 , reward = 5, title = "3-days Mission", text = "Upgrade your level +1 during the next 3 days" },
            };

            MissionHelper.weeklyMission = new List<Goal>()
            {
                new Goal(){code = MissionEnum.GeneralModel_Open10Envelopes, count = 10, reward = 20, title = "Weekly Mission", text = "Open 10 prizes" },

                new Goal(){code = MissionEnum.SpiderMode_Win10GamesBeforeFinishWeekend, count = 10, reward = 30, title = "Weekly Mission", text = "Win 10 Spider Games before the end of the week" },

                new Goal(){code = MissionEnum.KlondikeMode_Win3Minutes, count = 1, reward = 20, title = "Weekly Mission", text = "Win a Klondike Game in less than 3 minutes" },

                new Goal(){code = MissionEnum.FreeCellModel_Win10GamesBeforeFinishWeekend, count = 10, reward = 30, title = "Weekly Mission", text = "Win 10 Freecell Games before the end of the week" },

                new Goal(){code = MissionEnum.GeneralMode_Win20GamesBeforeFinishWeekend, count = 20, reward = 30, title = "Weekly Mission", text = "Win 20 Games before the end of the week" },

                new Goal(){code = MissionEnum.GeneralModel_Unlock3Decks, count = 3, reward = 20, title = "Weekly Mission", text = "Unlock at least 3 decks this week" },
            };

            MissionHelper.tutorialMission = new List<Goal>()
            {
                new Goal(){code = MissionEnum.Tutorial_Klondike_Freecell_4AsesInTheFoundationSpaces, count = 1, reward = 5, title = "Tutorial Mission", text = "Place the 4 Aces in the foundation piles" },

                new Goal(){code = MissionEnum.Tutorial_Spider_UseAllCardsInStock, count = 1 , reward = 5, title = "Tutorial Mission", text = "Use all the cards from the stock pile" },

                new Goal(){code = MissionEnum.Tutorial_General_50NewColumnsInAnEmptySpace, count = 50, reward = 10, title = "Tutorial Mission", text = "Start 50 new columns in an empty space" },

                new Goal(){code = MissionEnum.Tutorial_Klondike_Play10MatchesInMode1Card, count = 10, reward = 5, title = "Tutorial Mission", text = "Play 10 games in 'one card' mode" },

                new Goal(){code = MissionEnum.Tutorial_Klondike_Play10MatchesInMode3Cards, count = 10, reward = 5, title = "Tutorial Mission", text = "Play 10 games in 'three cards move'" },

                new Goal(){code = MissionEnum.Tutorial_Spider_Complete100FullColumns, count = 100, reward = 10, title = "Tutorial Mission", text = "Complete 100 series from King to Ace" },

                new Goal(){code = MissionEnum.Tutorial_Spider_Use100Stock, count = 100, reward = 10, title = "Tutorial Mission", text = "Use the stock pile 100 times!" },

                new Goal(){code = MissionEnum.Tutorial_Spider_GamePlayWith_1_2_3_4_Types, count = 4, reward = 5, title = "Tutorial Mission", text = "Play a game with every mode (1,2,3 and 4 suits)" },

                new Goal(){code = MissionEnum.Tutorial_FreeCell_Use100Freecell, count = 100, reward = 5, title = "Tutorial Mission", text = "Use the 'freecells' 100 times!" },

                new Goal(){code = MissionEnum.Tutorial_General_Use100HintAndUndo, count = 100, reward = 5, title = "Tutorial Mission", text = "Use 'hint' and 'undo' 100 times!" },
            };

            if (!PlayerPrefs.HasKey("Missions"))
            {
                missionStore = new MissionStore();

                PlayerPrefs.SetString("Missions", JsonUtility.ToJson(missionStore));
            }

            // missionStore is always the deserialised copy, even just after creating a new store.
            missionStore = JsonUtility.FromJson<MissionStore>(PlayerPrefs.GetString("Missions"));
        }

        /// <summary>
        /// Each track gets a first mission only once. The isInitiated flags are saved, so a record
        /// list emptied later is not refilled here. E.g. a fresh store has indexThreeDay 0, so the
        /// first three-day mission is SpiderMode_Win7Minutes and the index becomes 1.
        /// </summary>
        public static void InitMissions(DateTime today)
        {
            if(missionStore.threeDayMissionRecord.Count <= 0 && !missionStore.isInitiatedThreeDay)
            {
                var code = threeDayMission[missionStore.indexThreeDay % threeDayMission.Count].code;

                missionStore.threeDayMissionRecord.Add(new MissionRecord(code, ModeTypeEnum.ThreeDay, today));

                missionStore.indexThreeDay++;

                missionStore.isInitiatedThreeDay = true;
            }

            if (missionStore.weeklyMissionRecord.Count <= 0 && !missionStore.isInitiatedWeekly)
            {
                var code = weeklyMission[missionStore.indexWeekly % weeklyMission.Count].code;

                missionStore.weeklyMissionRecord.Add(new MissionRecord(code, ModeTypeEnum.Weekly, today));

                missionStore.indexWeekly++;

                missionStore.isInitiatedWeekly = true;
            }

            if (missionStore.tutorialMissionRecord.Count <= 0 && !missionStore.isInitiatedTutorial)
            {
                var code = tutorialMission[missionStore.indexTutorial % tutorialMission.Count].code;

                missionStore.tutorialMissionRecord.Add(new MissionRecord(code, ModeTypeEnum.Tutorial, today));

                missionStore.indexTutorial++;

                missionStore.isInitiatedTutorial = true;
            }

            SaveChanges();
        }

        /// <summary>
        /// Shared state used by every method; edits made directly on it reach PlayerPrefs only when
        /// a helper method saves.
        /// </summary>
        public static MissionStore missionStore;

        /// <summary>
        /// Looks the code up in the three-day records, then weekly, then tutorial, and pairs the
        /// record with the goal from the same track's table. The count grows only while it is below
        /// the goal, so one call can overshoot; e.g. 9 of 10 plus a value of 5 gives 14. Returns
        /// null when there is no live record or no matching goal.
        /// </summary>
        public static MissionInformation AddValueMission(MissionEnum mission, long value = 1 , bool save = true, Action<MissionRecord> finalizingProcess = null)
        {
            var currentMission = missionStore.threeDayMissionRecord.FirstOrDefault(p => p.code == mission);

            var missionInstance = threeDayMission.FirstOrDefault(p => p.code == mission);

            if(currentMission == null)
            {
                currentMission = missionStore.weeklyMissionRecord.FirstOrDefault(p => p.code == mission);

                missionInstance = weeklyMission.FirstOrDefault(p => p.code == mission);
            }

            if(currentMission == null)
            {
                currentMission = missionStore.tutorialMissionRecord.FirstOrDefault(p => p.code == mission);

                missionInstance = tutorialMission.FirstOrDefault(p => p.code == mission);
            }

            if(currentMission != null && missionInstance != null)
            {
                if (currentMission.count < missionInstance.count)
                {
                    currentMission.count += value;
                }                   

                // The callback runs whether or not the count changed, and before the save, so
                // edits it makes to the record are persisted when save is true.
                if (finalizingProcess != null)
                {
                    finalizingProcess(currentMission);
                }

                if (save)
                {
                    SaveChanges();
                }
            }
            
            return currentMission == null || missionInstance == null ? null :  new MissionInformation(missionInstance, currentMission);
        }

        /// <summary>
        /// Read-only lookup: a zero increment without saving, using AddValueMission's track search
        /// order.
        /// </summary>
        public static MissionInformation MissionInformation(MissionEnum mission)
        {
            return MissionHelper.AddValueMission(mission, 0, false);
        }

        /// <summary>
        /// Returns the reward only when completed and not yet obtained, and marks it obtained.
        /// </summary>
        public static int GetReward(MissionEnum mission)
        {
            var info = MissionInformation(mission);

            if(info != null && info.isCompleted && !info.missionRecord.isObtained)
            {
                info.missionRecord.isObtained = true;

                SaveChanges();

                return info.goal.reward;
            }

            return 0;
        }

        /// <summary>
        /// Completed missions are left alone unless forceReset is set. A reset also clears
        /// isObtained, so a mission completed again can pay out again.
        /// </summary>
        public static void MissionReset(MissionEnum mission, bool forceReset = false)
        {
            var info = MissionInformation(mission);

            if(info != null)
            {
                if(!info.isCompleted || forceReset)
                {
                    info.missionRecord.count = 0;

                    info.missionRecord.isObtained = false;

                    SaveChanges();
                }
            }
        }

        /// <summary>
        /// Replaces the given record with the next goal from the same track's table, dated toDay.
        /// Removal is by reference, so expiredMission must be the object held in the store. E.g.
        /// with six weekly goals and indexWeekly 7, the new weekly mission is the second entry (7 %
        /// 6 = 1) and the index becomes 8.
        /// </summary>
        public static MissionInformation ExpiredMissionChange(MissionRecord expiredMission, DateTime toDay)
        {
            switch(expiredMission.modeType)
            {
                case ModeTypeEnum.ThreeDay:

                    missionStore.threeDayMissionRecord.Remove(expiredMission);

                    var assignedThreeDay = threeDayMission[missionStore.indexThreeDay % threeDayMission.Count].code;

                    missionStore.threeDayMissionRecord.Add(new MissionRecord(assignedThreeDay, ModeTypeEnum.ThreeDay, toDay));

                    missionStore.indexThreeDay++;

                    // Looked up after the add, so the returned information wraps the newly created
                    // record.
                    var resultThreeDay  = MissionInformation(assignedThreeDay);

                    SaveChanges();

                    return resultThreeDay;

                case ModeTypeEnum.Weekly:

                    missionStore.weeklyMissionRecord.Remove(expiredMission);

                    var assignedWeekly = weeklyMission[missionStore.indexWeekly % weeklyMission.Count].code;

                    missionStore.weeklyMissionRecord.Add(new MissionRecord(assignedWeekly, ModeTypeEnum.Weekly, toDay));

                    missionStore.indexWeekly++;

                    var resultWeekly = MissionInformation(assignedWeekly);

                    SaveChanges();

                    return resultWeekly;

                case ModeTypeEnum.Tutorial:

                    missionStore.tutorialMissionRecord.Remove(expiredMission);

                    // The tutorial track does not wrap. Once indexTutorial equals the table size
                    // (ten goals here), the track is left empty and null is returned.
                    if (missionStore.indexTutorial == tutorialMission.Count)
                    {
                        SaveChanges();
                        return null;
                    }

                    var assignedTutorial = tutorialMission[missionStore.indexTutorial % tutorialMission.Count].code;

                    missionStore.tutorialMissionRecord.Add(new MissionRecord(assignedTutorial, ModeTypeEnum.Tutorial, toDay));

                    missionStore.indexTutorial++;

                    var resultTutorial = MissionInformation(assignedTutorial);

                    SaveChanges();

                    return resultTutorial;
            }

            // Reached only for a modeType outside the three handled tracks.
            SaveChanges();

            return null;
        }

        /// <summary>
        /// Checks each record against its track's window in whole days: more than 3, 7 or 365 days
        /// counts as expired and is skipped. Otherwise a record counts as completed when its count
        /// reaches the goal, and also as unclaimed while its reward is outstanding. Nothing is
        /// changed or saved; expired records stay in the store until ExpiredMissionChange replaces
        /// them.
        /// </summary>
        public static MissionResume Resume(DateTime today)
        {
            int expired = 0;

            int completed = 0;

            int completedAndNotClaimed = 0;

            MissionInformation missionInformation = null;

            foreach (var mission in missionStore.threeDayMissionRecord)
            {
                // Days truncates, so a record 3 days and 23 hours old still counts as 3 days and
                // is not expired; at 4 days it is.
                if((today - mission.date).Days > 3)
                {
                    expired++;

                    continue;
                }

                missionInformation = MissionInformation(mission.code);

                if (missionInformation.isCompleted)
                {
                    completed++;

                    if (!missionInformation.missionRecord.isObtained)
                    {
                        completedAndNotClaimed++;
                    }
                }
            }

            foreach(var mission in missionStore.weeklyMissionRecord)
            {
                if ((today - mission.date).Days > 7)
                {
                    expired++;

                    continue;
                }

                missionInformation = MissionInformation(mission.code);

                if (missionInformation.isCompleted)
                {
                    completed++;

                    if (!missionInformation.missionRecord.isObtained)
                    {
                        completedAndNotClaimed++;
                    }
                }
            }

            foreach (var mission in missionStore.tutorialMissionRecord)
            {
                if ((today - mission.date).Days > 365)
                {
                    expired++;

                    continue;
                }

                missionInformation = MissionInformation(mission.code);

                if (missionInformation.isCompleted)
                {
                    completed++;

                    if (!missionInformation.missionRecord.isObtained)
                    {
                        completedAndNotClaimed++;
                    }
                }
            }

            return new MissionResume() { completed = completed, expired = expired , completedAndNotClaimed = completedAndNotClaimed };
        }

        /// <summary>
        /// Serialises the whole store on each call and overwrites the previous JSON under the same
        /// key.
        /// </summary>
        private static void SaveChanges()
        {
            PlayerPrefs.SetString("Missions", JsonUtility.ToJson(MissionHelper.missionStore));
        }
    }

    /// <summary>
    /// Totals produced by Resume; completedAndNotClaimed is always a subset of completed.
    /// </summary>
    public class MissionResume
    {
        public int expired;

        public int completed;

        public int completedAndNotClaimed;
    }

    /// <summary>
    /// One player's progress on one assigned mission, saved by JsonUtility inside MissionStore.
    /// date is when the mission was assigned, and Resume measures expiry from it.
    /// </summary>
    [Serializable]
    public class MissionRecord
    {
        public MissionRecord(MissionEnum code, ModeTypeEnum modeType, DateTime date)
        {
            this.code = code;

            this.modeType = modeType;

            this.date = date;

            this.dataInt = new List<int>();

            this.dataString = new List<string>();
        }

        [SerializeField]
        public ModeTypeEnum modeType;

        [SerializeField]
        public MissionEnum code;

        [SerializeField]
        public long count;

        [SerializeField]
        public bool isObtained;

        /// <summary>
        /// JsonUtility cannot serialise DateTime, so the date is kept as this string and converted
        /// by the property.
        /// </summary>
        [SerializeField]
        private string _date;

        /// <summary>
        /// Stored as a string in the invariant culture and parsed in it, so a changed device locale
        /// reads the same date.
        /// </summary>
        public DateTime date
        {
            get
            {
                // When _date was never set, the getter returns default(DateTime), so Resume sees a
                // record thousands of years old and counts it as expired.
                return _date == null || _date.Equals(string.Empty) ? default(DateTime) : DateTime.Parse(_date, CultureInfo.InvariantCulture);
            }
            set
            {
                this._date = value.ToString(CultureInfo.InvariantCulture);
            }
        }

        [SerializeField]
        public List<int> dataInt;

        [SerializeField]
        public List<string> dataString;
    }

    /// <summary>
    /// Root object saved to PlayerPrefs. For each track it keeps whether the first mission was
    /// assigned, the rotation index, a date and the live records.
    /// </summary>
    [Serializable]
    public class MissionStore
    {
        public MissionStore()
        {
            // Lists are created here, so a brand-new store serialises with empty lists that
            // InitMissions then fills.
            this.weeklyMissionRecord = new List<MissionRecord>();

            this.threeDayMissionRecord = new List<MissionRecord>();

            this.tutorialMissionRecord = new List<MissionRecord>();
        }

        //WEEKLY

        [SerializeField]
        public bool isInitiatedWeekly;

        /// <summary>
        /// Counts every goal handed out on this track, not a table position; the position is this
        /// value modulo the table size.
        /// </summary>
        [SerializeField]
        public int indexWeekly;

        [SerializeField]
        public string _dateWeekly;

        [SerializeField]
        public List<MissionRecord> weeklyMissionRecord;

        /// <summary>
        /// Same invariant-culture string round trip as MissionRecord.date; an unset string reads as
        /// default(DateTime).
        /// </summary>
        public DateTime dateWeekly
        {
            get
            {
                return _dateWeekly == null || _dateWeekly.Equals(String.Empty) ? default(DateTime) : DateTime.Parse(_dateWeekly, CultureInfo.InvariantCulture);
            }
            set
            {
                this._dateWeekly = value.ToString(CultureInfo.InvariantCulture);
            }
        }

        //THREE DAY

        [SerializeField]
        public bool isInitiatedThreeDay;

        [SerializeField]
        public int indexThreeDay;

        [SerializeField]
        public string _dateThreeDay;

        [SerializeField]
        public List<MissionRecord> threeDayMissionRecord;

        public DateTime dateThreeDay
        {
            get
            {
                return _dateThreeDay == null || _dateThreeDay.Equals(String.Empty) ? default(DateTime) : DateTime.Parse(_dateThreeDay, CultureInfo.InvariantCulture);
            }
            set
            {
                this._dateThreeDay = value.ToString(CultureInfo.InvariantCulture);
            }
        }

        //TUTORIAL MISSION

        [SerializeField]
        public bool isInitiatedTutorial;

        [SerializeField]
        public int indexTutorial;

        [SerializeField]
        public string _dateTutorial;

        [SerializeField]
        public List<MissionRecord> tutorialMissionRecord;

        public DateTime dateTutorial
        {
            get
            {
                return _dateTutorial == null || _dateTutorial.Equals(String.Empty) ? default(DateTime) : DateTime.Parse(_dateTutorial, CultureInfo.InvariantCulture);
            }
            set
            {
                this._dateTutorial = value.ToString(CultureInfo.InvariantCulture);
            }
        }
    }

    /// <summary>
    /// Pairs a goal with its record. isCompleted is fixed when this is built and does not follow
    /// later changes to the record's count; e.g. goal count 10 with record count 10 or more gives
    /// true.
    /// </summary>
    public class MissionInformation
    {
        public MissionInformation(Goal goal, MissionRecord missionRecord)
        {
            this.code = missionRecord.code;

            this.isCompleted = missionRecord.count >= goal.count;

            this.missionRecord = missionRecord;

            this.goal = goal;
        }

        public MissionEnum code { get; private set; }

        public bool isCompleted { get; private set; }

        public MissionRecord missionRecord { get; private set; }

        public Goal goal { get; private set; }
    }
}
