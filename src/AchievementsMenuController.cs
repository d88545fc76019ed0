/*
 * Builds the records modal: it places a records prefab inside the given modal, wires its two tab
 * buttons and fills the list from the store. Both tabs call loadRecords with one of two record
 * dictionaries read from the data store when the modal starts, so each click rebuilds the list
 * from those same objects and swaps the tab sprites to mark which tab is active. The last-game
 * records are listed first.
 */
using UnityEngine;
using UnityEngine.UI;
using Mission;

public class AchievementsMenuController : ViewMenuBarModal {

    /// <summary>
    /// Root of the instantiated records prefab; loadRecords finds the list container as its second
    /// child, so this must be set before any load.
    /// </summary>
    GameObject achievements;
    Button tabLastGames;
    Button tabBestGames;
    public AchievementsMenuController() { }

    public override bool StartingModal(GameObject modal) {
        achievements = ViewController.GetPrefab("Prefab/UI/RecordGame/Records");
        achievements.transform.SetParent(modal.transform);
        achievements.transform.localScale = Vector3.one;
        achievements.GetComponent<RectTransform>().localPosition = Vector3.zero;

        // The first child holds the two tab buttons, last games at child 0 and best games at child
        // 1; the second child is the list that loadRecords fills.
        Transform parentButtons = achievements.transform.GetChild(0);


        tabLastGames = parentButtons.transform.GetChild(0).transform.GetComponent<Button>();
        tabBestGames = parentButtons.transform.GetChild(1).transform.GetComponent<Button>();

		// Both dictionaries are read once here, and the click handlers below keep using these same
		// references on every click.
		DictionaryCustom<TypePile.ModeType, GamePlayRecord> lastGames = ManagerStore.dataStore.lastGameRecord;
		DictionaryCustom<TypePile.ModeType, GamePlayRecord> historicalGames = ManagerStore.dataStore.historyRecord;

        tabLastGames.onClick.AddListener(() => {  
			
			SoundsMenuController.MenuButton();
            loadRecords(lastGames);

            tabLastGames.image.sprite = Resources.Load<Sprite>("Sprites/UI Menu/historial/active-a");
            tabBestGames.image.sprite = Resources.Load<Sprite>("Sprites/UI Menu/historial/inactive-b");
        });
        tabBestGames.onClick.AddListener(() => {  
			SoundsMenuController.MenuButton();
            loadRecords(historicalGames);

            tabLastGames.image.sprite = Resources.Load<Sprite>("Sprites/UI Menu/historial/inactive-a");
            tabBestGames.image.sprite = Resources.Load<Sprite>("Sprites/UI Menu/historial/active-b");
        });

        loadRecords(lastGames);
        return false;
    }

    void loadRecords(DictionaryCustom<TypePile.ModeType, GamePlayRecord> recordsGames) {
        Transform parentRecords = achievements.transform.GetChild(1);
        TransformExtension.Clear(parentRecords);

        // Each dictionary entry gets one panel whose children 0, 3 and 4 show the mode, score and
        // date; an entry whose record is null keeps the panel's prefab text.
        if (recordsGames.Count > 0) {
            foreach (var item in recordsGames) {
                GameObject PanelLineGameRecord = ViewController.GetPrefab("Prefab/UI/RecordGame/PanelTypeGame");
                PanelLineGameRecord.GetComponent<RectTransform>().localPosition = Vector3.zero;
                PanelLineGameRecord.transform.SetParent(parentRecords.transform);
                PanelLineGameRecord.transform.localScale = Vector3.one;

                Text typeMode = PanelLineGameRecord.transform.GetChild(0).GetComponent<Text>();
                Text scoreText = PanelLineGameRecord.transform.GetChild(3).GetComponent<Text>();
                Text dateText = PanelLineGameRecord.transform.GetChild(4).GetComponent<Text>();

				var info = item.GetValue<GamePlayRecord>();
				if(info != null){
					typeMode.text = item.GetKey<TypePile.ModeType>().ToString();
					scoreText.text = info.score.ToString();
					dateText.text = info.date.ToString();
				}
            }
        }
		else{

			// With no records, the placeholder text goes in the list cleared above, so the next
			// Clear removes it.
			GameObject text = ViewController.GetPrefab("Prefab/UI/UIText");
			text.GetComponent<Text>().text = "Aún no existen logros";
			text.transform.SetParent(parentRecords);
			text.transform.localScale = Vector3.one;
		}
    }

}
