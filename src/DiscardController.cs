/*
 * Positions the discard pile's card objects and decides which of them can be clicked.
 * showColumnDiscard walks the pile from top to bottom, giving each card a sort layer and a target
 * position and cutting any stacking links. ConfigureCollider then turns on the collider of the top
 * card only. The constructor runs both steps once, and UpdateView repeats them in the same order
 * after the pile changes.
 */
using System.Collections.Generic;
using UnityEngine;

public class DiscardController {
    private Mode mode;
    private Dictionary<Card, GameObject> cardsView;
    private GameObject discardList;
    public bool animationTransition;
    private bool oneCard;
    public DiscardController(Mode mode, Dictionary<Card, GameObject> cardsView, bool animationTransition) {

        this.mode = mode;
        this.cardsView = cardsView;
        this.animationTransition = animationTransition;
        oneCard = GlobalSettings.stealOneCard;

        discardList = new GameObject("DiscardList");
        //Generar configuración lista principal.
        showColumnDiscard();
        ConfigureCollider();

    }

    private void showColumnDiscard(bool ignoreAnimation = false) {

        GameObject card;
        CardView cardView;

        int schema = 0;
        FormatPositions format = ModePositions.positions[TypePile.PileType.Discard];

        if (mode.deck.discard == null) { return; }

        // indexView starts at 899 and drops by one per card, so the top card gets 899 % 3 = 2
        // moveX steps, the next 898 % 3 = 1, the next 897 % 3 = 0, and older cards repeat that
        // cycle underneath.
        for (int index = mode.deck.discard.cards.Count - 1, indexView = 899; index >= 0; index--) {

            card = cardsView[mode.deck.discard.cards[index]];
            // Sort layers follow pile order: the bottom card gets 1 and the top card gets Count.
            schema = index + 1;

            card.name = mode.deck.discard.cards[index].name;
            cardView = card.GetComponent<CardView>();

            cardView.lastSortLayer = schema;
            // Only the top card keeps automatic layering; every card below it stays on its fixed
            // lastSortLayer.
            cardView.enabledAutoLayer = (mode.deck.discard.cards.Count - 1 == index);
            // When only one card is drawn at a time, every card sits one moveX step to the right
            // instead of cycling through three offsets; z is left unchanged.
            cardView.targetPosition = new Vector3(format.x + (oneCard ? format.moveX : (indexView % 3) * format.moveX), format.y, card.transform.position.z);

            //Clear Paramters Card.
            if (!this.animationTransition || ignoreAnimation) {
                cardView.transform.position = cardView.targetPosition;
            }
            cardView.UpdateFlipCard();
            // A card moved onto the discard pile must not stay linked to a stack, so both
            // directions of the parent and child link are cleared.
            if (cardView.parentCard != null) { cardView.parentCard.childCard = null; }
            cardView.childCard = null;
            cardView.parentCard = null;

            indexView--;

        }

    }

    public void ConfigureCollider() {

        if (mode.deck.discard == null) { return; }

        for (int index = 0; index < mode.deck.discard.cards.Count; index++) {

            GameObject card = cardsView[mode.deck.discard.cards[index]];

            // Only the last card in the list, the top of the pile, keeps an enabled collider, so
            // it is the only discard card that receives clicks.
            if (index < mode.deck.discard.cards.Count - 1) {

                card.GetComponent<BoxCollider2D>().enabled = false;

            } else {

                card.GetComponent<BoxCollider2D>().enabled = true;

            }

        }

    }

    public void UpdateView(bool ignoreAnimation = false) {

        showColumnDiscard(ignoreAnimation);
        ConfigureCollider();

    }

}
