/*
 * Lays out the main board columns as fanned piles: one placeholder spot per column along a single
 * row, with each column's cards stepped from that spot by a vertical gap. The gap widens for long
 * piles, depending on the screen orientation. The constructor creates the spots and runs a first
 * pass, and UpdateView reruns it. Each pass renumbers sort layers across all board cards and
 * rebuilds parent and child links down every column. CalculatePosition gives a board point from a
 * column and a row without the widening.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BoardController
{
    private Mode mode;
    private Dictionary<Card, GameObject> cardsView;
    public List<GameObject> spotCardView;
    public bool animationTransition;

    public BoardController(Mode mode, Dictionary<Card, GameObject> cardsView, bool animationTransition)
    {
        this.mode = mode;
        this.cardsView = cardsView;
        this.animationTransition = animationTransition;
        GenerateSpotCard();
        ShowColumnsBoard();
    }

    private void GenerateSpotCard()
    {
        spotCardView = new List<GameObject>();

        for (int i = 0; i < mode.deck.columnsBoard.Count; i++)
        {
            spotCardView.Add(ViewController.GetPrefab("Prefab/SpotCard"));
            spotCardView[i].GetComponent<SpotCardView>().spotCard = new SpotCard(TypePile.PileType.Board, i);
            spotCardView[i].transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = ViewController.GetSprite("Sprites/Deck/K Slot");
        }
    }
    public void ShowColumnsBoard(bool ignoreAnimation = false)
    {

        FormatPositions formatPositions = ModePositions.positions[TypePile.PileType.Board];

        int sortLayer = 0;

        float coef= 0;

        for (int i = 0; i < spotCardView.Count; i++)
        {
            // Spots sit on one row at height y; only the cards use moveY.
            spotCardView[i].transform.position = new Vector3(formatPositions.x + formatPositions.moveX * i, formatPositions.y, 0);
        }

        for (int j = 0; j < mode.deck.columnsBoard.Count; j++)
        {
            for (int k = 0; k < mode.deck.columnsBoard[j].cards.Count; k++)
            {
                sortLayer++;

                GameObject spriteCardView = cardsView[mode.deck.columnsBoard[j].cards[k]];

                CardView cardView = spriteCardView.GetComponent<CardView>();

                cardView.enabledAutoLayer = true;

                spriteCardView.name = mode.deck.columnsBoard[j].cards[k].name;

                // The value is the same for every card in a column because it depends only on the
                // pile size; for example, 14 cards in landscape give 0.035 + 14*0.005 = 0.105.
                coef = calculateCoeficiente(mode.deck.columnsBoard[j].cards.Count, cardView);

                // The animationTransition field is not read here; only ignoreAnimation chooses
                // between setting a target and ForcePosition. Card k of column j goes to (x +
                // moveX*j, y + (moveY + coef)*k) and keeps its current z.
                if (!ignoreAnimation)
                {

                    cardView.targetPosition = new Vector3(formatPositions.x + formatPositions.moveX * j, formatPositions.y + (formatPositions.moveY + coef) * k, spriteCardView.transform.position.z);
                }
                else
                {
                    cardView.ForcePosition(new Vector3(formatPositions.x + formatPositions.moveX * j, formatPositions.y + (formatPositions.moveY +  coef) * k, spriteCardView.transform.position.z));
                }

                // Layers keep rising down a column, so a card fanned lower gets a higher layer
                // than the card it covers.
                cardView.lastSortLayer = sortLayer;


                cardView.UpdateFlipCard();
                cardView.childCard = null;

                // Chains each card to the one beneath it in the same column; for the bottom card,
                // a stale link from its previous parent is cut instead.
                if (k != 0)
                {
                    cardView.parentCard = cardsView[mode.deck.columnsBoard[j].cards[k - 1]].GetComponent<CardView>();
                    cardView.parentCard.childCard = cardView;
                }
                else
                {
                    if (cardView.parentCard != null)
                    {
                        cardView.parentCard.childCard = null;
                    }

                    cardView.parentCard = null;
                }

            }
        }
    }

    /// <summary>
    /// The base gap is 0.035, plus 0.005 per card once a pile passes 12 cards in landscape or 17 in
    /// portrait. For example, 15 cards give 0.11 in landscape but 0.035 in portrait, and any other
    /// orientation keeps the base.
    /// </summary>
    private float calculateCoeficiente(int count, CardView cardView)
    {
        float coef = .035f;

        if (count > 12 && (Screen.orientation == ScreenOrientation.LandscapeLeft || Screen.orientation == ScreenOrientation.Landscape || Screen.orientation == ScreenOrientation.LandscapeRight))
        {
            coef = coef + (count * .005f);
        }
        else if (count > 17 && (Screen.orientation == ScreenOrientation.Portrait || Screen.orientation == ScreenOrientation.PortraitUpsideDown))
        {
            coef = coef + (count * .005f);
        }

        return coef;
    }

    public void UpdateView(bool ignoreAnimation = false)
    {
        ShowColumnsBoard(ignoreAnimation);
    }

    /// <summary>
    /// i is the column and j the row; unlike the layout pass, this uses moveY alone, with no
    /// widening, and z 0.
    /// </summary>
    public static Vector3 CalculatePosition(int i, int j)
    {
        FormatPositions formatPositions = ModePositions.positions[TypePile.PileType.Board];

        return new Vector3(formatPositions.x + formatPositions.moveX * i, formatPositions.y + formatPositions.moveY * j, 0);
    }
}
