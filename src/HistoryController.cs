/*
 * Records snapshots of the deck so moves can be undone. Each snapshot holds the pile contents plus
 * pairs of original and cloned cards that keep their face-up state. indexHistory points at the
 * snapshot matching the current board. Undo steps back, copies that snapshot into mode.deck,
 * restores the face-up flags and notifies the mode. A new move made after an undo drops the
 * snapshots that came after it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HistoryController {

    private Mode mode;
    /// <summary>
    /// history and associatedCards run in parallel: entry i of each belongs to the same snapshot.
    /// </summary>
    private List<Deck> history;
    private List<List<AssociatedCard>> associatedCards;
    private int indexHistory;
    public Button undoButton;

    public HistoryController(Mode mode, HelperGameController helperGameController) {

        this.mode = mode;
        history = new List<Deck>();
        associatedCards = new List<List<AssociatedCard>>();
        indexHistory = 0;
        // Snapshot 0 is the starting deck, which is why undo is disabled whenever the index
        // returns to 0.
        history.Add(DeckHelper.CloneReference(mode.deck));
        associatedCards.Add(DeckHelper.CloneListCardAssociate(mode.deck.deck));
        GenerateVisualController(helperGameController);

    }

    private void GenerateVisualController(HelperGameController helperGameController) {

        undoButton = helperGameController.undoButton;

        undoButton.onClick.AddListener(Undo);
        undoButton.interactable = false;

    }

    private void Undo() {

        SoundsMenuController.MenuButton();
        // Undo does not check the range itself; it can only be reached while indexHistory > 0,
        // because the button is made non-interactable at 0.
        indexHistory--;
        
        Mission.MissionHelper.AddValueMission(Mission.MissionEnum.Tutorial_General_Use100HintAndUndo, 1);
        
        if (indexHistory == 0) { undoButton.interactable = false; }
        DeckHelper.TransferContent(history[indexHistory], mode.deck);

        // TransferContent restores which card sits in which pile; face-up state is copied back
        // separately, from each clone to its original card.
        for (int index = 0; index < associatedCards[indexHistory].Count; index++) {

            associatedCards[indexHistory][index].origin.isFaceUp = associatedCards[indexHistory][index].clone.isFaceUp;

        }

        mode.NotifyChangedContent();

    }

    /// <summary>
    /// Moves one snapshot forward, with the same restore steps as Undo, and turns undo back on.
    /// </summary>
    private void Redo() {

        SoundsMenuController.MenuButton();
        indexHistory++;
        undoButton.interactable = true;
        DeckHelper.TransferContent(history[indexHistory], mode.deck);

        for (int index = 0; index < associatedCards[indexHistory].Count; index++) {

            associatedCards[indexHistory][index].origin.isFaceUp = associatedCards[indexHistory][index].clone.isFaceUp;

        }

        mode.NotifyChangedContent();
    }

    public bool AddMemoryStatus() {

        // No snapshot is recorded when the deck matches the current one, and the method reports
        // this by returning false.
        if (DeckHelper.EqualContent(history[indexHistory], mode.deck)) {
            return false;
        }

        // The index is increased first, and entries up to the old index are kept. Example: with
        // five snapshots and index 2 after two undos, three are kept, the new one makes four, and
        // the index becomes 3.
        history = history.GetRange(0, indexHistory += 1);
        associatedCards = associatedCards.GetRange(0, indexHistory);
        history.Add(DeckHelper.CloneReference(mode.deck));
        associatedCards.Add(DeckHelper.CloneListCardAssociate(mode.deck.deck));

        undoButton.interactable = true;

        return true;

    }

    /// <summary>
    /// Get last movement and penultimate movement. Notes: Return null, if not have last movement.
    /// </summary>
    /// <returns></returns>
    public HistoryMovement LastMove() {

        // Reads the two newest entries in the list, whatever indexHistory currently is.
        if (history.Count < 2) { return null; }
        return new HistoryMovement { last = history[history.Count - 1], old = history[history.Count - 2] };

    }

}

public class HistoryMovement {

    public Deck last;
    public Deck old;

}
