/*
 * Tracks time, moves and score for a game and writes them to a scoreboard prefab. Because this
 * class is not a MonoBehaviour, the one-second timer runs as a coroutine on the scene's Init
 * component. The timer starts with the first move and stops when the mode reports completion. The
 * undo button counts as a move, and the hints button recalculates the score.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ScoreboardController
{
    private Init init;
    private Text pointsText;
    private Text timeText;
    private Text movementsText;

    public int points;
    public int time, movements;

    private Mode mode;
    private AdsController adsController;
    private bool gameCompleted;
    /// <summary>
    /// -1 can never equal a card count, so the first CalculatePoints call always computes a score.
    /// </summary>
    private int currentAzCount = -1;
    private Coroutine timerCoroutine;

    public ScoreboardController(Mode mode, HistoryController historyController, TrackController trackController, AdsController adsController)
	{
        this.mode = mode;
        this.mode.GameCompleted += (o, e) => gameCompleted = true;
        this.adsController = adsController;
        GenerateScoreboard(historyController, trackController);
	}

    private void GenerateScoreboard(HistoryController historyController, TrackController trackController)
    {
        init = MonoBehaviour.FindObjectOfType<Init>();

        GameObject scoreboard = ViewController.GetPrefab("Prefab/UI/Scoreboard");
        scoreboard.GetComponent<Canvas>().worldCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
        pointsText = scoreboard.transform.GetChild(0).GetChild(0).GetComponent<Text>();
        timeText = scoreboard.transform.GetChild(0).GetChild(1).GetComponent<Text>();
        movementsText = scoreboard.transform.GetChild(0).GetChild(2).GetComponent<Text>();
        timeText.text = "Time: 00:00";
        movementsText.text = "Moves: 00";
        pointsText.text = "Score: 0";

        historyController.undoButton.onClick.AddListener(GenerateMovement);
        trackController.hints.onClick.AddListener(CalculatePoints);

        // ==== Time ====
        mode.GameCompleted += (o, e) => { if (timerCoroutine != null) init.StopCoroutine(timerCoroutine); };
    }

    private IEnumerator Timer()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);
            time++;
            timeText.text = "Time: " + TimeFormat(time);
        }
    }

    // ==== Movements ====

    public void GenerateMovement()
    {
        movements++;
        // Starts the timer only on the first move; the time stays zero until then.
        if (movements == 1) timerCoroutine = init.StartCoroutine(Timer());

        movementsText.text = "Moves: " + (movements < 10 ? "0" + movements : "" + movements);
        CalculatePoints();
    }

    // ==== Format ====

    public static string TimeFormat(int seconds)
    {
        int minutes = seconds / 60;
        // Abs keeps seconds positive for negative input: -5 gives minutes 0 and "00:05", while 125
        // gives "02:05".
        int second = Mathf.Abs(seconds - minutes * 60);

        string timeText = minutes < 10 ? "0" + minutes : "" + minutes;
        timeText += ":";
        timeText += second < 10 ? "0" + second : "" + second;

        return timeText;
    }

    // ==== Points ====

    public void CalculatePoints()
    {
        switch (GlobalSettings.currentModeType)
        {
            case TypePile.ModeType.FreeCell:
            case TypePile.ModeType.Klondike:
            case TypePile.ModeType.Spider:

                int countAzCards = 0;
                // After completion, the whole deck count is used in place of summing the columnsAz
                // piles.
                if (gameCompleted)
                    countAzCards = mode.deck.deck.Count;
                else
                {
                    for (int i = 0; i < mode.deck.columnsAz.Count; i++)
                        countAzCards += mode.deck.columnsAz[i].cards.Count;
                }

                // The score is recomputed only when the columnsAz total changes, so time and moves
                // alone leave it unchanged.
                if (currentAzCount == countAzCards)
                    return;

                currentAzCount = countAzCards;
                // Example: 60 seconds and 20 moves give 1000 - 60 - 40 = 900, and 10 cards make
                // 9000. A zero or negative result becomes 1.
                int result = 1000 - time - ((movements) * 2);
                result = result <= 0 ? 1 : result;
                points = result * countAzCards;
                break;
        }
        // Other mode types leave points unchanged but still refresh the text.
        pointsText.text = "Score: " + points;
	}
}
