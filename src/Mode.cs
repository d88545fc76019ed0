/*
 * Base for a game mode. A subclass supplies the deck layout and a ValidationRules set.
 * IntentTakeCard and IntentContentChange are the entry points when a card is picked up or dropped:
 * they locate the card through ModeHelper, let the TakeCardEvent and PutCardEvent hooks intercept,
 * ask the rules, move cards and sound feedback. NotifyChangedContent then runs the ChangedContent
 * hook, checks completion and raises events.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public abstract class Mode
{

    private Deck _deck;

    /// <summary>
    /// Guards GameCompleted so it is raised at most once per Mode instance.
    /// </summary>
    private bool gameCompleted;

    public int amountColumnsAz;
    public int amountColumnsBoard;
    public int amountDeck;

    public Mode(int amountColumnsAz, int amountColumnsBoard, int amountDeck)
    {
        this.amountColumnsAz = amountColumnsAz;
        this.amountColumnsBoard = amountColumnsBoard;
        this.amountDeck = amountDeck;
    }

    public Deck deck
    {
        // Built by CreateDeck on first access, then cached for the life of the instance.
        get { return _deck == null ? _deck = CreateDeck() : _deck; }
    }

    public abstract Deck CreateDeck();
    public abstract ValidationRules ValidationRules();

    public event EventHandler ChangedInformation;
    public event EventHandler GameCompleted;

    /// <param name="element">Card or SpotCard</param>
    /// <returns>Returns true if the card may be taken, otherwise returns false</returns>
    public bool IntentTakeCard(object element)
    {
        Card card = element as Card;
        DeckInformation deckInformation = null;

        // For a SpotCard the card variable is null, so the hook and TakeRule receive a null card
        // with the spot's pile.
        if (element.GetType() == typeof(SpotCard))
        {
            deckInformation = ModeHelper.DeckInformation(deck, (SpotCard)element);
        }
        else
        {
            deckInformation = ModeHelper.DeckInformation(deck, card);
        }

        // A hook that handles the take itself cancels the drag but still triggers a change
        // notification.
        if (TakeCardEvent(card, deckInformation.origin, deckInformation.pileTypeOrigin))
        {
            NotifyChangedContent();
            return false;
        }

        return ValidationRules().TakeRule(
                        card,
                        deckInformation.origin,
                        deckInformation.pileTypeOrigin,
                        deck);
    }

    public bool IntentContentChange(Card cardTo, object underCard)
    {
        Card card = underCard as Card;
        bool b = false;
        ValidationRules validationRules = ValidationRules();
        // underCard may be a SpotCard, in which case card is null and the rules see only the
        // destination pile.
        DeckRelationshipInformation deckInformation = ModeHelper.DeckInformation(deck, cardTo, underCard);

        if (validationRules.AddRule(cardTo,
             deckInformation.origin,
             card,
             deckInformation.destiny,
             deckInformation.pileTypeDestiny,
             deck))
        {
            // When PutCardEvent cancels the move, no cards transfer, yet the method still returns
            // true and notifies, because the rule accepted the drop.
            if (!PutCardEvent(cardTo,
                       deckInformation.origin,
                       card,
                       deckInformation.destiny,
                       deckInformation.pileTypeDestiny))
            {
                ModeHelper.TransferCards(
                                cardTo,
                                deckInformation.origin,
                                card,
                                deckInformation.destiny);

                if(deckInformation.pileTypeDestiny == TypePile.PileType.Az){
                    SoundsMenuController.ToStack();
                } else {
                    SoundsMenuController.PositiveMove();
                }

                // Turns the newly exposed last card of the source face up; an emptied source is
                // skipped.
                if (deckInformation.origin.Count != 0)
                {
                    deckInformation.origin[deckInformation.origin.Count - 1].isFaceUp = true;
                }
            }

            b = true;
            NotifyChangedContent();
        }

        return b;
    }


    /// <summary>
    /// Returns true to cancel the movement of the content, false otherwise
    /// </summary>
    public virtual bool TakeCardEvent(Card card, List<Card> cardList, TypePile.PileType type)
    {
        return false;
    }

    /// <summary>
    /// Returns true to cancel the movement of the content, false otherwise
    /// </summary>
    public virtual bool PutCardEvent(Card card, List<Card> originList, Card underCard, List<Card> destinyList, TypePile.PileType destinytype)
    {
        return false;
    }

    public virtual void ChangedContent()
    {

    }

    /// <summary>
    /// GameCompleted and ChangedInformation are invoked without a null check, so each needs a
    /// subscriber before the first notification.
    /// </summary>
    public void NotifyChangedContent()
    {
        ChangedContent();
        if (!gameCompleted && ValidationRules().GameCompletedRule(deck))
        {
            gameCompleted = true;
            GameCompleted(this, EventArgs.Empty);
        }

        ChangedInformation(this, EventArgs.Empty);
    }
}
