using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The main menu's bottom bar: game modes, collection and records tiles, in that order; the game
/// modes open at start.
/// </summary>
public class MenuBarController {

    public MenuBarUICanvas menuBarUICanvas;

    public MenuBarController() {
        menuBarUICanvas = new MenuBarUICanvas();
        menuBarUICanvas.tiles.Add(Tile("Modes", typeof(GameMenuController)));
        menuBarUICanvas.tiles.Add(Tile("Collection", typeof(CollectionMenuController)));
        menuBarUICanvas.tiles.Add(Tile("Records", typeof(AchievementsMenuController)));
        menuBarUICanvas.GenerateBar();
        menuBarUICanvas.SelectByIndex(0);
    }

    private ViewElementBar Tile(string name, Type contentModal) {
        GameObject tile = ViewController.GetPrefab("Prefab/UI/MenuBarTile");
        tile.name = name;
        return new ViewElementBar(tile, contentModal) {
            buttonAction = (GameObject mainContent) => mainContent.GetComponent<Button>()
        };
    }

    /// <summary>
    /// Closes the popup that has the focus and returns false; with none, goes back to the first
    /// tile and returns true.
    /// </summary>
    public bool Close() {
        FocusInstance focusInstance = FocusInstanceHelper.GetFocusInstance();

        if (focusInstance != null) {
            focusInstance.Focus();
            // The closed popup is only destroyed at the end of the frame; dropping its priority now
            // lets a caller that repeats Close until true reach the first tile.
            focusInstance.priorityFocus = -1;
            return false;
        }

        menuBarUICanvas.SelectByIndex(0);
        return true;
    }
}
