/*
 * Prepares the main menu: starts missions only once server time is known, locks portrait
 * orientation, resets time scale and creates the menu controller.
 */
using UnityEngine;

public class Init_Menu : Pando
{
    public MainMenuController mainMenuController;

    public override void InitProcess()
    {
        if (TimeManager.instance.isServerTimeObtained())
        {
            Mission.MissionHelper.InitMissions(TimeManager.instance.getTime());
        }

        Screen.orientation = ScreenOrientation.Portrait;
        Time.timeScale = 1;
        mainMenuController = new MainMenuController();
    }
}
