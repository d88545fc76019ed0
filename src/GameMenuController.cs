/*
 * Places the mode-selection prefab inside the given modal at unit scale and zero position, and
 * returns false.
 */
using UnityEngine;

public class GameMenuController : ViewMenuBarModal {

    public GameMenuController() { }

    public override bool StartingModal(GameObject modal) {
        GameObject ModeGame = ViewController.GetPrefab("Prefab/UI/ModeGame");
        ModeGame.transform.SetParent(modal.transform);
        ModeGame.transform.localScale = Vector3.one;
        ModeGame.GetComponent<RectTransform>().localPosition = Vector3.zero;
        return false;
    }
}
