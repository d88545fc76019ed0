/*
 * Shows the win screen with a confetti effect and fills in the final points, time and move count.
 * It also pauses the game by setting Time.timeScale to 0 until a button loads a scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class WinController {
    public WinController() { }

    public bool isOpen { get; private set; }

    public void GenerateUI(ScoreboardController scoreboardController) {

        GameObject winUI = ViewController.GetPrefab("Prefab/UI/UI Win");
        Canvas confettiCanvas = ViewController.GetPrefab("Prefab/UI/Animation/Win/Win Effect").GetComponent<Canvas>();
        confettiCanvas.worldCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
        winUI.GetComponent<Canvas>().worldCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();

        Screen.orientation = Screen.orientation;
        Button close = winUI.transform.GetChild(0).GetChild(2).GetComponent<Button>();

        // Both buttons restore normal time before loading, because Time.timeScale is global and
        // would stay at 0 in the next scene. Close goes to the Main scene, and the other button
        // loads Game.
        close.onClick.AddListener(() => {
            this.isOpen = false;
            Time.timeScale = 1;
            SceneManager.LoadScene("Main");
        });

        Button randomGame = winUI.transform.GetChild(0).GetChild(3).GetComponent<Button>();
        randomGame.onClick.AddListener(() => {
            this.isOpen = false;
            Time.timeScale = 1;
            SceneManager.LoadScene("Game");
        });

        Text show = winUI.transform.GetChild(0).GetChild(5).GetComponent<Text>();
        // Three lines: points, then the formatted time, then moves.
        show.text = scoreboardController.points + "\n" + ScoreboardController.TimeFormat(scoreboardController.time) + "\n" + scoreboardController.movements;



        Time.timeScale = 0;

        this.isOpen = true;
    }

}
