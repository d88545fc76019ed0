/*
 * Turns Card data into card GameObjects. The list, dictionary and stack builders each call
 * CreateCardView once per card, in deck order. CreateCardView fills the CardView component with
 * the card and with its face-up and face-down sprites, which it loads from folders that
 * GetStringPath derives from the deck style.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class CardViewHelper
{
    /// <summary>
    /// File name of the card-back sprite inside each style folder.
    /// </summary>
    static string backCardName = "naipe";
    public static List<GameObject> CreateDeckView(List<Card> deck, StyleDeck.StyleCard style = StyleDeck.StyleCard.Classic01)
    {
		List<GameObject> cards = new List<GameObject> (deck.Count);

		for (int x = 0; x < deck.Count; x++) {
                cards.Add (CreateCardView (deck [x], style));
		}

		return cards;
    }

    /// <summary>
    /// Keys are the Card objects themselves, so two equal cards in the deck make Dictionary.Add
    /// throw an ArgumentException.
    /// </summary>
    public static Dictionary<Card, GameObject> CreateDeckViewMap(List<Card> deck, StyleDeck.StyleCard style = StyleDeck.StyleCard.Classic01)
    {
		Dictionary<Card, GameObject> cards = new Dictionary<Card, GameObject> (deck.Count);

		for (int x = 0; x < deck.Count; x++) {
			cards.Add (deck [x], CreateCardView (deck [x], style));
		}

		return cards;
    }

    /// <summary>
    /// Enumerating a Stack goes from top to bottom, so the views are pushed from the bottom card
    /// up, and each view lies where its card lies.
    /// </summary>
    public static Stack<GameObject> CreateDeckView(Stack<Card> deck, StyleDeck.StyleCard style = StyleDeck.StyleCard.Classic01)
    {
		Stack<GameObject> cards = new Stack<GameObject> (deck.Count);

		foreach (Card card in deck.Reverse()) {
			cards.Push (CreateCardView (card, style));
		}
		
		return cards;
    }

    public static GameObject CreateCardView(Card card, StyleDeck.StyleCard style = StyleDeck.StyleCard.Classic01)
    {
		GameObject cardGO = ViewController.GetPrefab("Prefab/CardView");
		CardView cardView = cardGO.GetComponent<CardView>();
        cardView.card = card;
		
        // The face path is the style folder, then the suit's enum name, then the card's numeric
        // value. For example, a style whose int value is 3 gives Sprites/Deck/Style_3/suit
        // name/value.
        cardView.faceUp = ViewController.GetSprite(GetStringPath(style) + "/" + Enum.GetName (card.suit.GetType (), card.suit) + "/" + (int)card.value);  
		
        // Only Brown and RedAndYellow keep their own face art. Every other style swaps in the
        // Classic01 faces, while the card back still comes from the chosen style.
        if(style != StyleDeck.StyleCard.Brown && style != StyleDeck.StyleCard.RedAndYellow)
        {
            cardView.faceUp = ViewController.GetSprite(GetStringPath(StyleDeck.StyleCard.Classic01) + "/" + Enum.GetName (card.suit.GetType (), card.suit) + "/" + (int)card.value);
        }
        cardView.faceDown = ViewController.GetSprite(GetStringPath(style) + "/" + backCardName);
		
		cardGO.name = "CardView";

		return cardGO;
    }

    public static string GetStringPath(StyleDeck.StyleCard style)
    {
       return "Sprites/Deck/Style_" + (int)style;
    }


}
