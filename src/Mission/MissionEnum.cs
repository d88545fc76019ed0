/*
 * Declares the mission identifiers and three kinds of mission period. PremiumRewardController adds
 * 1 to GeneralModel_Open10Envelopes for each premium reward. Neither enum sets explicit values, so
 * each member's number is its position.
 */
namespace Mission
{
    /// <summary>
    /// Members sit in ordinal alphabetical order; adding one in its sorted place renumbers every
    /// member after it.
    /// </summary>
    public enum MissionEnum
    {
        FreeCellMode_Win7Minutes,
        FreeCellMode_WinInLess120Moves,
        FreeCellMode_WinUsingOnly3Freecell,
        FreeCellModel_Win10GamesBeforeFinishWeekend,
        GeneralMode_Win20GamesBeforeFinishWeekend,
        GeneralMode_Win4TimesInARow,
        GeneralMode_WinWithoutHelp,
        GeneralModel_LevelUp,
        GeneralModel_Open10Envelopes,
        GeneralModel_Unlock3Decks,
        KlondikeMode_Win3Minutes,
        KlondikeMode_Win3TimesWithoutHelp,
        KlondikeMode_Win7Minutes,
        KlondikeMode_WinInLess150Moves,
        KlondikeMode_WinMode3Cards,
        SpiderMode_Win10GamesBeforeFinishWeekend,
        SpiderMode_Win7Minutes,
        SpiderMode_WinInLess200Moves,
        SpiderMode_WinMode2Suits,
        Tutorial_FreeCell_Use100Freecell,
        Tutorial_General_50NewColumnsInAnEmptySpace,
        Tutorial_General_Use100HintAndUndo,
        Tutorial_Klondike_Freecell_4AsesInTheFoundationSpaces,
        Tutorial_Klondike_Freecell_AllUpCardsInStock,
        Tutorial_Klondike_Play10MatchesInMode1Card,
        Tutorial_Klondike_Play10MatchesInMode3Cards,
        Tutorial_Spider_Complete100FullColumns,
        Tutorial_Spider_GamePlayWith_1_2_3_4_Types,
        Tutorial_Spider_Use100Stock,
        Tutorial_Spider_UseAllCardsInStock
    }

    /// <summary>
    /// By position, ThreeDay is 0, Weekly 1 and Tutorial 2.
    /// </summary>
    public enum ModeTypeEnum
    {
        ThreeDay,
        Weekly,
        Tutorial
    }
}
