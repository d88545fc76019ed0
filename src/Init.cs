/*
 * Starts a game scene by opening an analytics session, resetting time scale and allowing
 * auto-rotation. It then builds the mode chosen in GlobalSettings, records mission progress and
 * hands the mode to a new MainController. For Klondike, each match counts toward the one-card or
 * the three-card tutorial mission. For Spider, the mission is credited once for each distinct
 * numberOfTypes value from 1 to 4.
 */
using System.Linq;
using UnityEngine;

public class Init : Pando
{
    private Mode mode;
    public MainController mainController;
    public GoogleAnalyticsV4 googleAnalytics;

    public override void InitProcess()
    {
        // If no object carries the tag, the null result makes GetComponent throw before any mode
        // is built.
        googleAnalytics = GameObject.FindGameObjectWithTag("GoogleAnalytics").GetComponent<GoogleAnalyticsV4>();
        googleAnalytics.StartSession();
        // Game time runs at normal speed here even if it was left at 0 elsewhere.
        Time.timeScale = 1;
        Screen.orientation = ScreenOrientation.AutoRotation;

        // A mode type outside these three cases leaves mode null, and that null is passed on to
        // MainController.
        switch (GlobalSettings.currentModeType)
        {
            case TypePile.ModeType.Klondike:
                googleAnalytics.LogScreen("Klondike");
                mode = new Klondike(4, 7, 1);
                break;

            case TypePile.ModeType.FreeCell:
                googleAnalytics.LogScreen("Freecell");
                mode = new FreeCell(4, 8, 1);
                break;

            case TypePile.ModeType.Spider:
                googleAnalytics.LogScreen("Spider");                
                mode = new Spider(0, 10, 2);
                break;
        }
        
        Missions();
        mainController = new MainController(mode);
    }

    private void Missions()
    {        

        if (GlobalSettings.currentModeType == TypePile.ModeType.Klondike)
        {
            // stealOneCard selects which of the two Klondike tutorial missions receives this
            // match; each call adds 1.
            if (GlobalSettings.stealOneCard) 
            {
                Mission.MissionHelper.AddValueMission(Mission.MissionEnum.Tutorial_Klondike_Play10MatchesInMode1Card, 1, true, null);
            }
            else 
            { 
                Mission.MissionHelper.AddValueMission(Mission.MissionEnum.Tutorial_Klondike_Play10MatchesInMode3Cards, 1, true, null);
            }
        }

        if (GlobalSettings.currentModeType == TypePile.ModeType.Spider)
        {
            Mission.MissionInformation missionInformation = Mission.MissionHelper.MissionInformation(Mission.MissionEnum.Tutorial_Spider_GamePlayWith_1_2_3_4_Types);
            
            // When no mission information is found, Spider progress is skipped entirely.
            if(missionInformation != null)
            {
                if (GlobalSettings.numberOfTypes == 1)
                {
                    // dataInt lists the values already credited, so each value adds progress only
                    // once; the delegate records the value when it does.
                    if (!missionInformation.missionRecord.dataInt.Any((int p) => { return p == 1; }))
                    {
                        Mission.MissionHelper.AddValueMission(Mission.MissionEnum.Tutorial_Spider_GamePlayWith_1_2_3_4_Types, 1, true, delegate (Mission.MissionRecord r) { r.dataInt.Add(1); });
                    }  
                }
                if (GlobalSettings.numberOfTypes == 2)
                {
                    if (!missionInformation.missionRecord.dataInt.Any((int p) => { return p == 2; }))
                    {
                        Mission.MissionHelper.AddValueMission(Mission.MissionEnum.Tutorial_Spider_GamePlayWith_1_2_3_4_Types, 1, true, delegate (Mission.MissionRecord r) { r.dataInt.Add(2); });
                    }                        
                }
                if (GlobalSettings.numberOfTypes == 3)
                {
                    if (!missionInformation.missionRecord.dataInt.Any((int p) => { return p == 3; }))
                    {
                        Mission.MissionHelper.AddValueMission(Mission.MissionEnum.Tutorial_Spider_GamePlayWith_1_2_3_4_Types, 1, true, delegate (Mission.MissionRecord r) { r.dataInt.Add(3); });
                    }
                }
                if (GlobalSettings.numberOfTypes == 4)
                {
                    if (!missionInformation.missionRecord.dataInt.Any((int p) => { return p == 4; }))
                    {
                        Mission.MissionHelper.AddValueMission(Mission.MissionEnum.Tutorial_Spider_GamePlayWith_1_2_3_4_Types, 1, true, delegate (Mission.MissionRecord r) { r.dataInt.Add(4); });
                    }
                }
            }            
        }
    }
}
