using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The in-game menu that Escape opens and closes. Time stops while it is open, and each option sets
/// it running again before loading a scene, as WinController does.
/// </summary>
public class MenuController {

    public event EventHandler ResetOption;
    public event EventHandler HomeOption;

    private WinController winController;
    private GameObject menu;

    public MenuController(Mode mode, WinController winController) {
        this.winController = winController;
    }

    public void Menu() {

        // The win screen has its own buttons, so Escape leaves it alone.
        if (winController.isOpen) {
            return;
        }

        if (menu != null) {
            Close();
            return;
        }

        menu = ViewController.GetPrefab("Prefab/UI/Menu");
        menu.GetComponent<Canvas>().worldCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();

        // A new game keeps the mode, which GlobalSettings still holds.
        menu.transform.GetChild(0).GetComponent<Button>().onClick.AddListener(() => {
            if (ResetOption != null) {
                ResetOption(this, EventArgs.Empty);
            }
            Time.timeScale = 1;
            SceneManager.LoadScene("Game");
        });

        menu.transform.GetChild(1).GetComponent<Button>().onClick.AddListener(() => {
            if (HomeOption != null) {
                HomeOption(this, EventArgs.Empty);
            }
            Time.timeScale = 1;
            SceneManager.LoadScene("Main");
        });

        menu.transform.GetChild(2).GetComponent<Button>().onClick.AddListener(Close);

        Time.timeScale = 0;
    }

    private void Close() {
        GameObject.Destroy(menu);
        // Destroy takes effect at the end of the frame, so the field is cleared now for the next
        // Escape.
        menu = null;
        Time.timeScale = 1;
    }
}
