/*
 * Lays out the Az piles: one placeholder spot per Az column, with every card of a column placed on
 * that column's spot. The constructor creates the spots and runs the first layout pass, and
 * UpdateView reruns it. Unlike the auxiliary and board layouts, this pass links no cards together
 * and clears each card's parent and child links. The top card of each pile is placed 0.001 lower
 * than the cards under it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AzController
{
    private Mode mode;
    private Dictionary<Card, GameObject> cardsView;
    public List<GameObject> spotCardView;
    public bool animationTransition;


    public AzController(Mode mode, Dictionary<Card, GameObject> cardsView, bool animationTransition)
    {
        this.mode = mode;
        this.cardsView = cardsView;
        this.animationTransition = animationTransition;

        GenerateSpotCard();
        ShowColumnsAz();
    }

    private void GenerateSpotCard()
    {
        spotCardView = new List<GameObject>();

        for (int i = 0; i < mode.deck.columnsAz.Count; i++)
        {
            spotCardView.Add(ViewController.GetPrefab("Prefab/SpotCard"));
            spotCardView[i].GetComponent<SpotCardView>().spotCard = new SpotCard(TypePile.PileType.Az, i);
            spotCardView[i].transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = ViewController.GetSprite("Sprites/Deck/Az Slot");
        }
    }
    public void ShowColumnsAz(bool ignoreAnimation = false)
    {
        FormatPositions formatPositions = ModePositions.positions[TypePile.PileType.Az];
        // Numbered across every Az card in column order starting at 1, so later columns and higher
        // cards get larger layers.
        int sortLayer = 0;

        for (int i = 0; i < spotCardView.Count; i++)
        {
            // Spot i is at (x + moveX*i, y - moveY*i, 0), the same point its column's cards use.
            spotCardView[i].transform.position = new Vector3(formatPositions.x + formatPositions.moveX * i, formatPositions.y - formatPositions.moveY * i, 0);
        }

        for (int i = 0; i < mode.deck.columnsAz.Count; i++)
        {
            for (int j = 0; j < mode.deck.columnsAz[i].cards.Count; j++)
            {
                sortLayer++;


                GameObject spriteCardView = cardsView[mode.deck.columnsAz[i].cards[j]];


                spriteCardView.name = mode.deck.columnsAz[i].cards[j].name;

                CardView cardView = spriteCardView.GetComponent<CardView>();

                cardView.enabledAutoLayer = true;

                cardView.lastSortLayer = sortLayer;

                if (animationTransition && !ignoreAnimation)
                {
                    // The last card of a pile is the top one, and j + 1 == Count picks it; for
                    // example, j = 3 in a pile of 4.
                    if (j + 1 == mode.deck.columnsAz[i].cards.Count)
                    {
                        // When animating, the top card's transform moves straight to the slightly
                        // lowered point and its targetPosition is not touched here, while the
                        // cards below only get a new target.
                        cardView.transform.position = new Vector3(formatPositions.x + formatPositions.moveX * i, formatPositions.y - formatPositions.moveY * i - 0.001f, 0);
                    }
                    else
                    {
                        cardView.targetPosition = new Vector3(formatPositions.x + formatPositions.moveX * i, formatPositions.y - formatPositions.moveY * i, 0);
                    }
                }
                else
                {
                    // Without animation, each card is snapped and its target is set to the same
                    // point, with z forced to 0, unlike the auxiliary layout, which keeps z.
                    if (j + 1 == mode.deck.columnsAz[i].cards.Count)
                    {
                        cardView.targetPosition = cardView.transform.position = new Vector3(formatPositions.x + formatPositions.moveX * i, formatPositions.y - formatPositions.moveY * i - 0.001f, 0);
                    }
                    else
                    {
                        cardView.targetPosition = cardView.transform.position = new Vector3(formatPositions.x + formatPositions.moveX * i, formatPositions.y - formatPositions.moveY * i, 0);
                    }
                }

                cardView.UpdateFlipCard();


                // Clears the link from whatever card this one sat on before, so no card elsewhere
                // keeps it as a child.
                if (cardView.parentCard != null)
                {
                    cardView.parentCard.childCard = null;
                }

                cardView.parentCard = null;
                cardView.childCard = null;
            }
        }
    }

    /// <summary>
    /// ignoreAnimation defaults to false, so a bare call animates whenever animationTransition is
    /// on.
    /// </summary>
    public void UpdateView(bool ignoreAnimation = false)
    {
        ShowColumnsAz(ignoreAnimation);
    }
}
