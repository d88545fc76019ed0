public class EnumCard
{
    public enum ColorCard
    {
        Black,
        Red
    }

    /// <summary>
    /// The name is the sprite folder of the suit.
    /// </summary>
    public enum Suit
    {
        Heart,
        Diamond,
        Clubs,
        Spade
    }

    /// <summary>
    /// In rank order; the number is the sprite file of the card.
    /// </summary>
    public enum Value
    {
        Ace = 1,
        Two,
        Three,
        Four,
        Five,
        Six,
        Seven,
        Eight,
        Nine,
        Ten,
        Jack,
        Queen,
        King
    }
}
