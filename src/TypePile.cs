/// <summary>
/// Enumerates the three game modes and the five kinds of card pile.
/// </summary>
public class TypePile
{
    public enum ModeType
    {
        Klondike,
        FreeCell,
        Spider
    }

    public enum PileType
    {
        Draw,
        Discard,
        Az,
        Board,
        Auxiliary
    }
}
