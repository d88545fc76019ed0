using System.Linq;
using Xunit;

public class StartTests
{
    [Fact]
    public void LoadingOpensMainWithTheGameModes()
    {
        Isolated.Run(() =>
        {
            string screen = Play.ToMain();
            Assert.Contains("ModeGame(Clone)/Klondike", screen);
            Assert.Contains("ModeGame(Clone)/FreeCell", screen);
            Assert.Contains("ModeGame(Clone)/Spider", screen);
            Assert.Contains("Social: signed in", Play.Log);
        });
    }

    [Fact]
    public void KlondikeDeal()
    {
        Isolated.Run(() =>
        {
            Play.NewGame("Klondike");
            Deck deck = Play.Deck;
            Assert.Equal(52, deck.deck.Count);
            Assert.Equal(24, deck.draw.cards.Count);
            Assert.All(deck.draw.cards, c => Assert.False(c.isFaceUp));
            for (int i = 0; i < 7; i++)
            {
                Assert.Equal(i + 1, deck.columnsBoard[i].cards.Count);
                Assert.Equal(1, deck.columnsBoard[i].cards.Count(c => c.isFaceUp));
                Assert.True(deck.columnsBoard[i].cards[i].isFaceUp);
            }
            Assert.Contains("text=\"Score: 0\"", Play.Run("show"));
        });
    }
}
