/*
 * Holds the move rules for FreeCell, Klondike and Spider. Each overrides ValidationRules with
 * AddRule for placing cards on a pile type, TakeRule for picking them up and GameCompletedRule for
 * the end of a game. The checks chain base-class helpers with &&, so evaluation stops at the first
 * failure and later helpers only see states the earlier ones passed. When a game counts as
 * complete, each mode unlocks its own set of seven achievements before returning true.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ValidationRulesFreeCell : ValidationRules
{
    public ValidationRulesFreeCell()
    {
    }

    public override bool AddRule(Card cardTo, List<Card> cardToList, Card underCard, List<Card> underCardList,
        TypePile.PileType type, Deck deck)
    {
        switch (type)
        {
            case TypePile.PileType.Board:
                // Computed once and shared by both empty-target cases below.
                var freecellAmount = ValidateAmount(deck, cardToList, cardTo);
                // An empty column accepts any stack small enough to move through the free cells
                // and the other empty columns: the target is no column to pass through, so half.
                var fitsEmptyBoard = freecellAmount.result && cardToList.Count - cardToList.IndexOf(cardTo) <= freecellAmount.cantCards / 2;
                // The halved limit applies here. With two free cells and the target as the only
                // empty column, cantCards is (1 + 2) × 2 = 6, so at most 3 cards fit.
                if (ValidateFirstCard(underCardList) && fitsEmptyBoard)
                {
                    return true;
                }

                //Add on empty Board
                if (underCard == null && underCardList.Count == 0 && fitsEmptyBoard)
                {
                    return true;
                }

                // Past the empty cases, a missing under card leaves no legal target.
                if (underCard == null)
                {
                    return false;
                }


                // On a filled column the under card must pass FlipCard and ValidateLastCard. The
                // moving card must pass the value and colour checks against it, and its run must
                // fit the full cantCards limit.
                return FlipCard(underCard) && ValidateValue(cardTo, underCard) &&
                       ValidateLastCard(underCard, underCardList) && ValidateColor(cardTo, underCard) &&
                       ValidateAmount(deck, cardToList, cardTo).result;
            case TypePile.PileType.Az:
                // An empty foundation takes only a card ValidateIsAceCard accepts. Otherwise the
                // foundation's top card replaces the passed under card, and the colour check is
                // negated, the opposite of the Board case.
                if (ValidateFirstCard(underCardList))
                {
                    return ValidateIsAceCard(cardTo);
                }

                underCard = underCardList[underCardList.Count - 1];
                return !ValidateColor(cardTo, underCard) && ValidateValueAz(cardTo, underCard) &&
                       ValidateType(cardTo, underCard) && ValidateLastCard(underCard, underCardList) &&
                       ValidateLastCard(cardTo, cardToList);
            case TypePile.PileType.Auxiliary:
                // A free cell accepts when ValidateFirstCard passes for it and the moving card
                // passes ValidateLastCard on its own pile.
                return ValidateFirstCard(underCardList) && ValidateLastCard(cardTo, cardToList);
        }

        return false;
    }

    public override bool TakeRule(Card card, List<Card> cardList, TypePile.PileType type, Deck deck)
    {
        switch (type)
        {
            case TypePile.PileType.Board:
                // Board lifts need ValidateDescendingColumn from the picked card, free cells
                // always give up their card, and every other pile type refuses.
                return card == null ? false : ValidateDescendingColumn(card, cardList);
            case TypePile.PileType.Auxiliary:
                return true;
        }

        return false;
    }

    /// <summary>
    /// Counts empty free cells and empty board columns to get the largest movable stack, (1 + free
    /// cells) × 2 ^ empty columns; three free cells and one empty column give 8. result is true
    /// when card is in cardList and the run from it to the end holds at most that many cards. A
    /// card not in the list gives false.
    /// </summary>
    public FreecellAmount ValidateAmount(Deck deck, List<Card> cardList, Card card)
    {
        var freeCells = 0;
        for (var i = 0; i < deck.columnsAuxiliary.Count; i++)
        {
            if (deck.columnsAuxiliary[i].cards.Count == 0)
            {
                freeCells++;
            }
        }

        var emptyBoards = 0;
        for (var i = 0; i < deck.columnsBoard.Count; i++)
        {
            if (deck.columnsBoard[i].cards.Count == 0)
            {
                emptyBoards++;
            }
        }

        var cantCards = (1 + freeCells) * Math.Pow(2, emptyBoards);

        var freecell = new FreecellAmount() {cantCards = cantCards, emptyBoards = emptyBoards, freeCells = freeCells};
        for (var i = 0; i < cardList.Count; i++)
        {
            if (card == cardList[i])
            {
                if (cardList.Count - i <= cantCards)
                {
                    freecell.result = true;
                    return freecell;
                }
            }
        }

        freecell.result = false;
        return freecell;
    }

    public override bool GameCompletedRule(Deck deck)
    {
        // Completion only needs every board column to pass ValidateDescendingColumnMultiColor;
        // free cells and foundations are not checked.
        for (var i = 0; i < deck.columnsBoard.Count; i++)
        {
            if (!ValidateDescendingColumnMultiColor(deck.columnsBoard[i].cards))
            {
                return false;
            }
        }

        AchievementsController.UnlockAchievement("ACHIEVEMENT_ID_1");
        AchievementsController.UnlockAchievement("ACHIEVEMENT_ID_2");
        AchievementsController.UnlockAchievement("ACHIEVEMENT_ID_3");
        AchievementsController.UnlockAchievement("ACHIEVEMENT_ID_4");
        AchievementsController.UnlockAchievement("ACHIEVEMENT_ID_5");
        AchievementsController.UnlockAchievement("ACHIEVEMENT_ID_6");
        AchievementsController.UnlockAchievement("ACHIEVEMENT_ID_7");
        return true;
    }
}

public class ValidationRulesKlondike : ValidationRules
{
    public ValidationRulesKlondike()
    {
    }

    public override bool AddRule(Card cardTo, List<Card> cardToList, Card underCard, List<Card> underCardList,
        TypePile.PileType type, Deck deck)
    {
        switch (type)
        {
            case TypePile.PileType.Board:
                // An empty Klondike column only takes a card that ValidateIsKingCard accepts.
                if (ValidateFirstCard(underCardList))
                {
                    return ValidateIsKingCard(cardTo);
                }

                if (underCard == null)
                {
                    return false;
                }

                return FlipCard(underCard) && ValidateColor(cardTo, underCard) && ValidateValue(cardTo, underCard) &&
                       ValidateLastCard(underCard, underCardList);
            case TypePile.PileType.Az:
                if (ValidateFirstCard(underCardList))
                {
                    return ValidateIsAceCard(cardTo);
                }

                underCard = underCardList[underCardList.Count - 1];
                return !ValidateColor(cardTo, underCard) && ValidateValueAz(cardTo, underCard) &&
                       ValidateType(cardTo, underCard) && ValidateLastCard(underCard, underCardList) &&
                       ValidateLastCard(cardTo, cardToList);
        }

        return false;
    }

    public override bool TakeRule(Card card, List<Card> cardList, TypePile.PileType type, Deck deck)
    {
        switch (type)
        {
            case TypePile.PileType.Board:
                // Board needs only FlipCard, with no position check, while foundation and discard
                // piles also require ValidateLastCard.
                return card == null ? false : FlipCard(card);
            case TypePile.PileType.Az:
                return card == null ? false : ValidateLastCard(card, cardList);
            case TypePile.PileType.Discard:
                return card == null ? false : ValidateLastCard(card, cardList);
        }

        return false;
    }

    public override bool GameCompletedRule(Deck deck)
    {
        // Same column check as FreeCell; draw and discard piles are not examined.
        for (var i = 0; i < deck.columnsBoard.Count; i++)
        {
            if (!ValidateDescendingColumnMultiColor(deck.columnsBoard[i].cards))
            {
                return false;
            }
        }

        AchievementsController.UnlockAchievement("ACHIEVEMENT_ID_2");
        AchievementsController.UnlockAchievement("ACHIEVEMENT_ID_1");
        AchievementsController.UnlockAchievement("ACHIEVEMENT_ID_3");
        AchievementsController.UnlockAchievement("ACHIEVEMENT_ID_4");
        AchievementsController.UnlockAchievement("ACHIEVEMENT_ID_5");
        AchievementsController.UnlockAchievement("ACHIEVEMENT_ID_8");
        AchievementsController.UnlockAchievement("ACHIEVEMENT_ID_9");
        return true;
    }
}

public class ValidationRulesSpider : ValidationRules
{
    public ValidationRulesSpider()
    {
    }

    public override bool AddRule(Card cardTo, List<Card> cardToList, Card underCard, List<Card> underCardList,
        TypePile.PileType type, Deck deck)
    {
        switch (type)
        {
            case TypePile.PileType.Board:
                // An empty Spider column accepts anything. A filled one has no colour check, only
                // FlipCard, value and last-card checks on the under card.
                if (ValidateFirstCard(underCardList))
                {
                    return true;
                }

                if (underCard == null)
                {
                    return false;
                }

                return FlipCard(underCard) && ValidateValue(cardTo, underCard) &&
                       ValidateLastCard(underCard, underCardList);
        }

        // Any pile type other than Board is refused.
        return false;
    }

    public override bool TakeRule(Card card, List<Card> cardList, TypePile.PileType type, Deck deck)
    {
        switch (type)
        {
            case TypePile.PileType.Board:
                if (card == null)
                {
                    return false;
                }

                // A run is taken only if the picked card passes FlipCard and
                // RealDescendingColumnColor holds from it through cardList.
                return FlipCard(card) && RealDescendingColumnColor(card, cardList);
        }

        return false;
    }

    public override bool GameCompletedRule(Deck deck)
    {
        // Completion means the draw pile and every board column are empty.
        if (deck.draw.cards.Count != 0)
        {
            return false;
        }

        for (int i = 0; i < deck.columnsBoard.Count; i++)
        {
            if (deck.columnsBoard[i].cards.Count != 0)
            {
                return false;
            }
        }

        AchievementsController.UnlockAchievement("ACHIEVEMENT_ID_1");
        AchievementsController.UnlockAchievement("ACHIEVEMENT_ID_2");
        AchievementsController.UnlockAchievement("ACHIEVEMENT_ID_3");
        AchievementsController.UnlockAchievement("ACHIEVEMENT_ID_4");
        AchievementsController.UnlockAchievement("ACHIEVEMENT_ID_5");
        AchievementsController.UnlockAchievement("ACHIEVEMENT_ID_10");
        AchievementsController.UnlockAchievement("ACHIEVEMENT_ID_11");
        return true;
    }
}
