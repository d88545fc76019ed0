/*
 * Holds one playing card's colour, suit, value, face and shadow flags; the name joins the suit and
 * value enum names. Clone copies only face-up state, leaving isShadow false.
 */
using UnityEngine;

public class Card
{
    public EnumCard.ColorCard color;
    public EnumCard.Suit suit;
    public EnumCard.Value value;
    public string name;
    public bool isFaceUp;
    public bool isShadow;

    public Card(EnumCard.ColorCard color, EnumCard.Suit suit, EnumCard.Value value)
    {
        name = (suit + " " + value);
        this.color = color;
        this.suit = suit;
        this.value = value;
    }

    public Card Clone()
    {
        return new Card(color, suit, value)
        {
            isFaceUp = isFaceUp,
        };
    }
}
