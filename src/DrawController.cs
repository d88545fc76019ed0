/*
 * Stacks every draw-pile card at one spot and puts a clickable SpotCard marker at that spot. The
 * constructor must call GenerateSpotCard before showColumnDraw, because showColumnDraw moves
 * spotCardView. Both steps return early when the mode has no draw pile. UpdateView only lays out
 * the cards again, and it moves the existing marker without creating a new one.
 */
using System.Collections.Generic;
using UnityEngine;

public class DrawController {

    private Mode mode;
    private Dictionary<Card, GameObject> cardsView;
    private GameObject drawList;
    public GameObject spotCardView;
    public bool animationTransition;
    public DrawController(Mode mode, Dictionary<Card, GameObject> cardsView, bool animationTransition) {
        this.mode = mode;
        this.cardsView = cardsView;
        this.animationTransition = animationTransition;

        drawList = new GameObject("DrawList");
        //Generar configuración lista mazo.
        GenerateSpotCard();
        showColumnDraw();

    }

    private void GenerateSpotCard() {

        if (mode.deck.draw == null) { return; }

        // The marker is a SpotCard of pile type Draw with index 0, and it gets its own Click
        // component, so clicks on the spot where the draw pile lies are received even when the
        // pile is empty.
        spotCardView = ViewController.GetPrefab("Prefab/SpotCard");
        spotCardView.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = ViewController.GetSprite("Sprites/Deck/Reset Slot");

        spotCardView.GetComponent<SpotCardView>().spotCard = new SpotCard(TypePile.PileType.Draw, 0);
        spotCardView.AddComponent<Click>();

    }

    private void showColumnDraw(bool ignoreAnimation = false) {

        if (mode.deck.draw == null) { return; }

        GameObject card;
        CardView cardView;

        FormatPositions format = ModePositions.positions[TypePile.PileType.Draw];

        // The marker sits at z 0 under the pile's x and y.
        spotCardView.transform.position = new Vector3(format.x, format.y, 0);

        int schema = 0;

        // The cards are walked bottom to top, so schema gives the first card layer 1 and the last
        // card layer Count.
        for (int index = 0; index < mode.deck.draw.cards.Count; index++) {

            card = cardsView[mode.deck.draw.cards[index]];
            schema++;

            card.name = mode.deck.draw.cards[index].name;
            cardView = card.GetComponent<CardView>();

            cardView.lastSortLayer = schema;
            // Unlike the discard pile, every draw card keeps automatic layering.
            cardView.enabledAutoLayer = true;

            // When animating, only the target is set; otherwise the transform and the target
            // receive the same position in one assignment.
            if (this.animationTransition && !ignoreAnimation) {
                cardView.targetPosition = new Vector3(format.x, format.y, card.transform.position.z);
            } else {
                cardView.transform.position = cardView.targetPosition = new Vector3(format.x, format.y, card.transform.position.z);
            }

            //Clear Paramters Card.
            if (cardView.parentCard != null) { cardView.parentCard.childCard = null; }
            cardView.childCard = null;
            cardView.parentCard = null;

            cardView.UpdateFlipCard();

        }

    }

    public void UpdateView(bool ignoreAnimation = false) {

        showColumnDraw(ignoreAnimation);

    }

}
