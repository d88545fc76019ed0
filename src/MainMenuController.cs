/*
 * Sets up the main menu's bars and input, and creates the shared global message controller only on
 * the first construction. Escape closes the menu bar unless the store is saving, and a premium
 * reward calls Close.
 */
using UnityEngine;

public class MainMenuController {
    public MenuBarController menuBarController;
    public MenuBarUpperController menuBarUpperController;
    public InputController inputController;

    public static GlobalMessageController globalMessage;

    public MainMenuController() {
        inputController = new InputController();
		menuBarController = new MenuBarController();
		menuBarUpperController = new MenuBarUpperController();
		if(globalMessage == null)
			globalMessage = new GlobalMessageController ();
		
		inputController.EscapeTouch += (object o, System.EventArgs e) => {
			if (!ManagerStore.savingDataStore)
				menuBarController.Close ();
		};
        menuBarUpperController.premiumRewardController.RewardEvent += (object o, RewardEvent e) => Close();
    }

    public void Close() {
       
        if (menuBarController.menuBarUICanvas.currentIndex == 2)
            return;

		// At index 1, Close is called repeatedly until it returns true; index 2 returns earlier,
		// and other indexes do nothing.
		if(menuBarController.menuBarUICanvas.currentIndex == 1)
			while(!menuBarController.Close ());

			
    }
}
