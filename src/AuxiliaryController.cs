/*
 * Lays out the auxiliary piles: one placeholder spot per auxiliary column, with every card of a
 * column stacked on that column's spot. The constructor creates the spots and runs a first layout
 * pass, and UpdateView reruns the pass after the deck's columns change. Each pass rebuilds the
 * parent and child links between the cards of a column and renumbers sort layers across all
 * auxiliary cards. It also raises freecellMaxUsed to the largest number of occupied columns seen
 * so far.
 */
using System.Collections.Generic;
using UnityEngine;

public class AuxiliaryController
{
    private Mode mode;
    /// <summary>
    /// Maps each model card to its scene object and is shared with the caller, so every card in an
    /// auxiliary column must have an entry or the indexer throws.
    /// </summary>
    private Dictionary<Card, GameObject> cardsView;
    public List<GameObject> spotCardView;
    public bool animationTransition;
    /// <summary>
    /// High-water mark of non-empty auxiliary columns; this class never lowers it.
    /// </summary>
    public int freecellMaxUsed;

    public AuxiliaryController(Mode mode, Dictionary<Card, GameObject> cardsView, bool animationTransition)
    {
        this.mode = mode;
        this.cardsView = cardsView;
        this.animationTransition = animationTransition;

        // The spots must exist first, because the layout pass positions them by index.
        GenerateSpotCard();
        ShowColumnsAuxiliary();
    }

    private void GenerateSpotCard()
    {
        spotCardView = new List<GameObject>();

        for (int i = 0; i < mode.deck.columnsAuxiliary.Count; i++)
        {
            spotCardView.Add(ViewController.GetPrefab("Prefab/SpotCard"));
            spotCardView[i].transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = ViewController.GetSprite("Sprites/Deck/Auxiliar Slot");
            spotCardView[i].GetComponent<SpotCardView>().spotCard = new SpotCard(TypePile.PileType.Auxiliary, i);

        }

    }


    public void ShowColumnsAuxiliary(bool ignoreAnimation = false)
    {

        FormatPositions formatPositions = ModePositions.positions[TypePile.PileType.Auxiliary];

        // Counts up across all columns, so the first auxiliary card gets layer 1 and each later
        // card gets one more.
        int sortLayer = 0;

        for (int i = 0; i < spotCardView.Count; i++)
        {
            // Column i sits at (x + moveX*i, y - moveY*i); for example, x=1, moveX=2, y=5 and
            // moveY=0.5 put column 2 at (5, 4).
            spotCardView[i].transform.position = new Vector3(formatPositions.x + formatPositions.moveX * i, formatPositions.y - formatPositions.moveY * i, 0);
        }


        int auxUsed = 0;

        for (int j = 0; j < mode.deck.columnsAuxiliary.Count; j++)
        {

            for (int k = 0; k < mode.deck.columnsAuxiliary[j].cards.Count; k++)
            {
                // Counted once per column that holds at least one card, which gives the number of
                // occupied columns.
                if (k == 0) auxUsed++;
                sortLayer++;

                GameObject spriteCardView = cardsView[mode.deck.columnsAuxiliary[j].cards[k]];

                spriteCardView.name = mode.deck.columnsAuxiliary[j].cards[k].name;

                CardView cardView = spriteCardView.GetComponent<CardView>();

                cardView.enabledAutoLayer = true;

                cardView.lastSortLayer = sortLayer;

                // With animation on and not overridden, only the target changes and the transform
                // stays where it is; otherwise the card is snapped there as well. All cards of
                // column j share one point and keep their current z.
                if (animationTransition && !ignoreAnimation)
                {

                    cardView.targetPosition = new Vector3(formatPositions.x + formatPositions.moveX * j, formatPositions.y - formatPositions.moveY * j, spriteCardView.transform.position.z);
                }
                else
                {

                    cardView.targetPosition = cardView.transform.position = new Vector3(
                        formatPositions.x + formatPositions.moveX * j,
                        formatPositions.y - formatPositions.moveY * j, 
                        spriteCardView.transform.position.z);
                }

                cardView.UpdateFlipCard();
                // Cleared first; the next card in the same column sets it again, so only the last
                // card ends with no child.
                cardView.childCard = null;

                if (k != 0)
                {
                    cardView.parentCard = cardsView[mode.deck.columnsAuxiliary[j].cards[k - 1]].GetComponent<CardView>();
                    cardView.parentCard.childCard = cardView;
                }
                else
                {
                    // A bottom card may still be linked from a card it sat on before, so that old
                    // parent's child link is cut and no longer points here.
                    if (cardView.parentCard != null)
                    {
                        cardView.parentCard.childCard = null;
                    }

                    cardView.parentCard = null;
                }
            }
        }

        if (freecellMaxUsed < auxUsed)
        {
            freecellMaxUsed = auxUsed;
        }
    }

    public void UpdateView(bool ignoreAnimation)
    {
        ShowColumnsAuxiliary(ignoreAnimation);
    }

}
