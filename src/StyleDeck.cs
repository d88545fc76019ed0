/// <summary>
/// Lists the card styles a player can pick, as numbered values of an enum nested in an otherwise
/// empty class.
/// </summary>
public class StyleDeck
{
    /// <summary>
    /// The number names the sprite folder Style_N.
    /// </summary>
    public enum StyleCard
    {
        /// <summary>
        /// Numbering starts at 1 and each later member adds one, so Classic30 is 30, Brown is 31
        /// and RedAndYellow is 32.
        /// </summary>
        Classic01 = 1,
        Classic02,
        Classic03,
        Classic04,
        Classic05,
        Classic06,
        Classic07,
        Classic08,
        Classic09,
        Classic10,
        Classic11,
        Classic12,
        Classic13,
        Classic14,
        Classic15,
        Classic16,
        Classic17,
        Classic18,
        Classic19,
        Classic20,
        Classic21,
        Classic22,
        Classic23,
        Classic24,
        Classic25,
        Classic26,
        Classic27,
        Classic28,
        Classic29,
        Classic30,
        Brown,
        RedAndYellow
    }
}
