/*
 * Shades board cards that cannot currently be moved when GlobalSettings.inactiveCardShadow is set;
 * it runs at construction and on each UpdateView call, and does nothing in Klondike. Every board
 * card must be a key in cardsView.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class ShadowController
{
    private Mode mode;

    private Dictionary<Card, GameObject> cardsView;

    public ShadowController(Mode mode, Dictionary<Card, GameObject> cardsView)
    {
        this.mode = mode;

        this.cardsView = cardsView;

        // Must be set before ShadowCards runs, since ShadowFreeCell reads this field rather than
        // mode.deck.
        deck = mode.deck;

        if (GlobalSettings.inactiveCardShadow)
        {
            ShadowCards();
        }
    }

    Deck deck;

    void ShadowCards()
    {
        switch (GlobalSettings.currentModeType)
        {
            case TypePile.ModeType.Klondike:
                break;

            case TypePile.ModeType.FreeCell:

                double countFreeCells = ShadowFreeCell();

                for (int i = 0; i < mode.deck.columnsBoard.Count; i++)
                {
                    // Depth from the top of the column: the last card in the list has j = 1.
                    int j = 0;
                    for (int k = mode.deck.columnsBoard[i].cards.Count - 1; k >= 0; k--)
                    {
                        j++;
                        var cardController = cardsView[mode.deck.columnsBoard[i].cards[k]];
                        var card = cardController.GetComponent<CardView>();
                        card.UpdateShadow(true);

                        // Parsed as (capacity >= j && IntentTakeCard) || j == 1, so the top card
                        // always ends unshaded; a deeper card stays shaded unless the stack from
                        // it to the top fits the capacity and the mode accepts taking it.
                        if (countFreeCells >= j && mode.IntentTakeCard(card.card) || j == 1)
                        {
                            card.UpdateShadow(false);
                        }
                    }
                }
                break;

            case TypePile.ModeType.Spider:
                for (int i = 0; i < mode.deck.columnsBoard.Count; i++)
                {
                    for (int k = 0; k < mode.deck.columnsBoard[i].cards.Count; k++)
                    {
                        var cardController = cardsView[mode.deck.columnsBoard[i].cards[k]];
                        var card = cardController.GetComponent<CardView>();

                        card.UpdateShadow(!mode.IntentTakeCard(card.card));
                    }
                }
                break;
        }
    }



    /// <summary>
    /// Capacity is (1 + empty auxiliary columns) times 2 to the power of empty board columns; 2
    /// empty free cells and 1 empty column give 3 * 2 = 6.
    /// </summary>
    public double ShadowFreeCell()
    {
        int maxAux = 0;

        foreach (var item in deck.columnsAuxiliary)
        {
            if (item.cards.Count == 0)
            {
                maxAux++;
            }
        }

        int maxBoard = 0;
        foreach (var item in deck.columnsBoard)
        {
            if (item.cards.Count == 0)
            {
                maxBoard++;
            }
        }

        return (1 + maxAux) * System.Math.Pow(2, maxBoard);
    }


    public void UpdateView()
    {
        if (GlobalSettings.inactiveCardShadow)
        {
            ShadowCards();
        }
    }
}
