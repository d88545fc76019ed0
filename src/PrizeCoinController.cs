/*
 * Awards up to four prize coins as cards reach the columnsAz piles during play. After a move,
 * GeneratePrizeCoin checks that the game is still running and that some board column lost cards
 * compared with the previous history state. It then asks ValidatePrizeCoin whether the next
 * threshold has been passed. A granted coin is spawned above the column that shrank, and
 * PrizeCoinEvent is raised.
 */
using System;
using UnityEngine;

public class PrizeCoinController
{
    public int countCoins { get; private set; }

    public event EventHandler PrizeCoinEvent;

    private Mode mode;
    private int cardCount;
    private bool gameCompleted;

    public PrizeCoinController(Mode mode, int cardCount)
    {
        this.mode = mode;
        this.cardCount = cardCount;
        this.mode.GameCompleted += (e, o) => gameCompleted = true;
    }

    public void GeneratePrizeCoin(HistoryMovement lastMove)
    {
        // The board check comes first: ValidatePrizeCoin counts the coin it allows.
        if (gameCompleted || lastMove.old == null || !ValidateVariationBoard(lastMove)) return;
        if (!ValidatePrizeCoin()) return;

        Vector3 pos = CalculatePosition(lastMove);
        CoinHelper.CreateCoinWithPanel(pos, null, !GlobalSettings.leftOrientation ? ModeView.Vertical : ModeView.Horizontal);

        if (PrizeCoinEvent != null) PrizeCoinEvent(this, EventArgs.Empty);
    }

    private bool ValidatePrizeCoin()
    {
        int countCardAz = 0;
        for (int j = 0; j < mode.deck.columnsAz.Count; j++)
            countCardAz += mode.deck.columnsAz[j].cards.Count;

        float percentage = ((float)countCardAz / cardCount) * 100f;

        // Thresholds are claimed in order, one per call. With 52 cards and 9 in columnsAz (17.3%),
        // the first coin is granted. Even at 35% with no coin yet, only the first coin is granted
        // on this call.
        if (percentage > 15f && countCoins == 0) { countCoins++; return true; }
        if (percentage > 30f && countCoins == 1) { countCoins++; return true; }
        if (percentage > 45f && countCoins == 2) { countCoins++; return true; }
        if (percentage > 60f && countCoins == 3) { countCoins++; return true; }
        return false;
    }

    private Vector3 CalculatePosition(HistoryMovement lastMove)
    {
        // Picks the first column that lost cards. An emptied column uses slot 1, and the coin is
        // lifted 0.3 units.
        for (int i = 0; i < mode.deck.columnsBoard.Count; i++)
            if (mode.deck.columnsBoard[i].cards.Count < lastMove.old.columnsBoard[i].cards.Count)
                return BoardController.CalculatePosition(i, mode.deck.columnsBoard[i].cards.Count == 0 ? 1 : mode.deck.columnsBoard[i].cards.Count) + new Vector3(0f, 0.3f, 0f);
        return Vector3.zero;
    }

    private bool ValidateVariationBoard(HistoryMovement lastMove)
    {
        for (int i = 0; i < mode.deck.columnsBoard.Count; i++)
            if (mode.deck.columnsBoard[i].cards.Count < lastMove.old.columnsBoard[i].cards.Count)
                return true;
        return false;
    }
}
