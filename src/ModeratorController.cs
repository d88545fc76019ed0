using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Turns card input into moves of the mode: a drop tries what the card overlaps, a tap tries the
/// foundations, then the board columns, then the free cells. UpdatedModel is raised on every change
/// of the mode and on every refused move, so the views lay the cards out again.
/// </summary>
public class ModeratorController
{
    private Mode mode;
    private Dictionary<TypePile.PileType, List<GameObject>> spots;

    public event EventHandler UpdatedModel;

    public ModeratorController(Mode mode, Dictionary<Card, GameObject> cards, Dictionary<TypePile.PileType, List<GameObject>> spots)
    {
        this.mode = mode;
        this.spots = spots;

        foreach (KeyValuePair<Card, GameObject> c in cards)
        {
            CardView cardView = c.Value.GetComponent<CardView>();
            cardView.ClickUp += DropCard;
            cardView.MoveAutomatic += (object o, EventArgs e) => MoveCard(((CardView)o).card);
        }

        this.mode.ChangedInformation += (object o, EventArgs e) => NotifyUpdatedModel();
    }

    /// <summary>
    /// False when the mode refuses the item, or handles it itself (a tap on the stock draws).
    /// </summary>
    public bool IsTake(ICommunication c)
    {
        return mode.IntentTakeCard(c.GetModel());
    }

    /// <summary>
    /// Tries the overlapped objects from the largest overlap down, skipping the cards carried along
    /// with the dropped one.
    /// </summary>
    private void DropCard(object o, EventCardView e)
    {
        List<BoxCollisionPercentage> colliderBoxes = new List<BoxCollisionPercentage>(e.colliderBoxes);
        colliderBoxes.Sort((a, b) => b.CompareTo(a));

        List<GameObject> carried = new List<GameObject>();
        for (CardView item = e.origin.childCard; item != null; item = item.childCard)
        {
            carried.Add(item.gameObject);
        }

        for (int i = 0; i < colliderBoxes.Count; i++)
        {
            if (carried.Contains(colliderBoxes[i].gameObject))
            {
                continue;
            }

            ICommunication communication = colliderBoxes[i].gameObject.GetComponent<ICommunication>();

            if (communication == null)
            {
                continue;
            }

            // A move accepted by the mode raises UpdatedModel through ChangedInformation.
            if (mode.IntentContentChange(e.origin.card, communication.GetModel()))
            {
                return;
            }
        }

        NotifyUpdatedModel();
    }

    /// <summary>
    /// Each pile is offered its top card, or its spot when empty; the card's own pile is skipped,
    /// and so are the free cells when the card already sits in one.
    /// </summary>
    private void MoveCard(Card card)
    {
        DeckInformation deckInformation = ModeHelper.DeckInformation(mode.deck, card, null);

        if (TryPiles(card, deckInformation, mode.deck.columnsAz, TypePile.PileType.Az)
            || TryPiles(card, deckInformation, mode.deck.columnsBoard, TypePile.PileType.Board)
            || (deckInformation.pileTypeOrigin != TypePile.PileType.Auxiliary
                && TryPiles(card, deckInformation, mode.deck.columnsAuxiliary, TypePile.PileType.Auxiliary)))
        {
            return;
        }

        NotifyUpdatedModel();
    }

    private bool TryPiles(Card card, DeckInformation deckInformation, List<Pile> piles, TypePile.PileType pileType)
    {
        for (int i = 0; i < piles.Count; i++)
        {
            List<Card> cards = piles[i].cards;

            if (cards == deckInformation.origin)
            {
                continue;
            }

            object target = cards.Count != 0
                ? (object)cards[cards.Count - 1]
                : spots[pileType][i].GetComponent<SpotCardView>().spotCard;

            if (mode.IntentContentChange(card, target))
            {
                return true;
            }
        }

        return false;
    }

    private void NotifyUpdatedModel()
    {
        if (UpdatedModel != null)
        {
            UpdatedModel(this, EventArgs.Empty);
        }
    }
}
