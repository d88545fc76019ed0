/*
 * Turns the current deck into C# source text for a CreateDeck override that rebuilds the same
 * auxiliary, Az and board columns plus the discard and draw piles.
 */
using System.Collections.Generic;
using UnityEngine;

public class DebugController
{
    public DebugController(Mode mode)
    {
    }

    private string GenerateCode(Mode mode)
    {
        string debugGenerateCode = "public override Deck CreateDeck()"+
            "{return new Deck(){columnsAuxiliary="+GenerateListPileString(mode.deck.columnsAuxiliary) +
            ",columnsAz="+ GenerateListPileString(mode.deck.columnsAz)+
            ",columnsBoard="+ GenerateListPileString(mode.deck.columnsBoard)+
            ",discard="+ GeneratePileString(mode.deck.discard)+
            ",draw="+ GeneratePileString(mode.deck.draw)+"};}";
        return debugGenerateCode;
    }

    private string GenerateListPileString(List<Pile> list)
    {
        string str = "new List<Pile>(){";

        // A null list gives an empty list literal, and a comma follows each pile, which C#
        // initializers accept even after the last item.
        for(int i = 0; list != null && i < list.Count; i++)
        {
            str = str + GeneratePileString(list[i]) + ",";
        }

        str += "}";

        return str;
    }

    private string GeneratePileString(Pile list)
    {
        // A null pile becomes the literal null rather than an empty Pile.
        if (list == null)
        {
            return "null";
        }

        string str = "new Pile(){ cards = new List<Card>(){";

        List<Card> cardsList = list.cards;

        for (int i = 0; cardsList != null && i < cardsList.Count; i++)
        {
            // Each card becomes a constructor call built from its color, suit and value enum
            // names, with isFaceUp and name set in an object initializer.
            str = str + "new Card( EnumCard.ColorCard."+cardsList[i].color +
                ",EnumCard.Suit."+cardsList[i].suit + ",EnumCard.Value."+cardsList[i].value+
                "){ isFaceUp ="+ (cardsList[i].isFaceUp?"true":"false") +", name=\""+ cardsList[i].name+"\" },";
        }

        str += "}}";

        return str;
    }
}
