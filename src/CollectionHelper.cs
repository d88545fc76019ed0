/*
 * Builds the fixed catalogue of card-back decks for sale once per run, along with lookups over it,
 * then answers ownership and reward queries from that shared static state. The static constructor
 * creates the simple and premium ItemCard lists, indexes every ItemBlock by code into two
 * dictionaries, and copies each dictionary's values into a private list for picks by index.
 * ItemBlock must be a class, since bought is assigned through a dictionary indexer, so the cards,
 * dictionaries and lists all point at the same block objects. A bought flag set by
 * AssociateInformation is therefore seen through the card lists that CountDeckActives and
 * allItemBlocks walk.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;

public static class CollectionHelper
{

    /// <summary>
    /// The dictionaries are built from the card lists and the private lists from the dictionaries,
    /// so each step needs the one before it. A code repeated inside one catalogue makes
    /// Dictionary.Add throw here, which fails the type's initialization and so every later use of
    /// CollectionHelper.
    /// </summary>
    static CollectionHelper()
    {
        simpleItemCards = GenerateSimpleItemCards();
        premiumItemCards = GeneratePremiumItemCards();

        simpleItemBlocks = GenerateItemBlocks(simpleItemCards);
        premiumItemBlocks = GenerateItemBlocks(premiumItemCards);

        // Values holds the same block objects as the dictionary, so these lists share their bought
        // flags with the cards and the dictionaries.
        simpleItemBlocksList = new List<ItemBlock>(simpleItemBlocks.Values);
        premiumItemBlocksList = new List<ItemBlock>(premiumItemBlocks.Values);
    }

    /// <summary>
    /// Simple catalogue in declaration order; GetRandomCode leaves the card styled Classic01 out of
    /// its Simple pool.
    /// </summary>
    public static List<ItemCard> simpleItemCards;
    public static List<ItemCard> premiumItemCards;
    /// <summary>
    /// The same ItemBlock objects as in simpleItemCards, keyed by code; AssociateInformation writes
    /// bought through this map.
    /// </summary>
    public static Dictionary<string, ItemBlock> simpleItemBlocks;
    /// <summary>
    /// Copy of the dictionary's values, kept as a list so GetRandomCode can pick by index.
    /// </summary>
    private static List<ItemBlock> simpleItemBlocksList;
    public static Dictionary<string, ItemBlock> premiumItemBlocks;
    /// <summary>
    /// GetRandomCode's Premium case uses this list as it is, without any filtering.
    /// </summary>
    private static List<ItemBlock> premiumItemBlocksList;

    /// <summary>
    /// Returns thirty decks, each tied to one Classic style and holding three blocks titled Ace,
    /// Reverse and Joker, which share one cost and reuse the same three image paths. Only Deck 01
    /// sets its blocks to bought at cost 0; the others leave bought unset, with costs from 3 up to
    /// 30 that do not rise with the deck number (Deck 12 costs 27, Deck 13 costs 12). Codes must
    /// stay unique across the list because GenerateItemBlocks and allItemBlocks use them as
    /// dictionary keys.
    /// </summary>
    private static List<ItemCard> GenerateSimpleItemCards()
    {
        List<ItemCard> list = new List<ItemCard>()
        {
            new ItemCard
            {
                // This deck's blocks start bought at cost 0, and because its style is Classic01,
                // GetRandomCode never offers them as Simple rewards.
                title = "Deck 01",
                styleDeck = StyleDeck.StyleCard.Classic01,
                items = new List<ItemBlock>()
                {
                    new ItemBlock{ code = "C_01",title = "Ace",bought = true,cost = 0, pathImage =  "Diamond/1"},
                    new ItemBlock{ code = "C_02",title = "Reverse",bought = true,cost = 0,pathImage = "naipe"  },
                    new ItemBlock{ code = "C_03",title = "Joker",bought = true, cost = 0,pathImage = "joker" }
                }
            },

            new ItemCard
            {
                title = "Deck 02",
                styleDeck = StyleDeck.StyleCard.Classic02,
                items = new List<ItemBlock>()
                {
                    new ItemBlock{ code = "C02_01",title = "Ace",cost = 3,pathImage = "Diamond/1"},
                    new ItemBlock{ code = "C02_02",title = "Reverse",cost = 3,pathImage =  "naipe"},
                    new ItemBlock{ code = "C02_03",title = "Joker",cost = 3,pathImage =  "joker" },
                }
            },

            new ItemCard
            {
                title = "Deck 03",
                styleDeck = StyleDeck.StyleCard.Classic03,
                items = new List<ItemBlock>()
                {
                    new ItemBlock{code = "C03_01",title = "Ace",cost = 6, pathImage =   "Diamond/1"},
                    new ItemBlock{ code = "C03_02",title = "Reverse",cost = 6, pathImage = "naipe" },
                    new ItemBlock{ code = "C03_03",title = "Joker",cost = 6,pathImage =  "joker"}
                }
            },

            new ItemCard
            {
                title = "Deck 04",
                styleDeck = StyleDeck.StyleCard.Classic04,
                items = new List<ItemBlock>()
                {
                    new ItemBlock{ code = "C04_01", title= "Ace",cost =9, pathImage =  "Diamond/1" },
                    new ItemBlock{ code = "C04_02",title= "Reverse",cost =9, pathImage =  "naipe" },
                    new ItemBlock{ code = "C04_03",title= "Joker",cost =9, pathImage =   "joker"}
                }
            },

            new ItemCard
            {
                title = "Deck 05",
                styleDeck = StyleDeck.StyleCard.Classic05,
                items = new List<ItemBlock>()
                {
                    new ItemBlock{ code = "C05_01",title= "Ace",cost =9,pathImage =  "Diamond/1"  },
                    new ItemBlock{ code = "C05_02",title= "Reverse",cost =9, pathImage = "naipe" },
                    new ItemBlock{ code = "C05_03",title= "Joker",cost =9,pathImage = "joker" }
                }
            },

            new ItemCard
            {
                title = "Deck 06",
                styleDeck = StyleDeck.StyleCard.Classic06,
                items = new List<ItemBlock>()
                {
                    new ItemBlock{ code = "C_06_01",title= "Ace",cost =9, pathImage =  "Diamond/1" },
                    new ItemBlock{ code = "C_06_02",title = "Reverse",cost =9, pathImage =  "naipe" },
                    new ItemBlock{ code = "C_06_03",title= "Joker",cost = 9, pathImage =  "joker" }
                }
            },

            new ItemCard
            {
                title = "Deck 07",
                styleDeck = StyleDeck.StyleCard.Classic07,
                items = new List<ItemBlock>()
                {
                    new ItemBlock{ code = "C_07_01",title= "Ace",cost =12,pathImage ="Diamond/1" },
                    new ItemBlock{ code = "C_07_02",title= "Reverse",cost = 12,pathImage =  "naipe" },
                    new ItemBlock{ code = "C_07_03",title= "Joker",cost = 12,pathImage = "joker" }
                }
            },

            new ItemCard
            {
                title = "Deck 08",
                styleDeck = StyleDeck.StyleCard.Classic08,
                items = new List<ItemBlock>()
                {
                    new ItemBlock{ code = "C_08_01",title= "Ace",cost =15, pathImage = "Diamond/1" },
                    new ItemBlock{ code = "C_08_02",title= "Reverse",cost = 15, pathImage = "naipe" },
                    new ItemBlock{ code = "C_08_03",title= "Joker",cost = 15,pathImage = "joker" }
                }
            },

            new ItemCard
            {
                title = "Deck 09",
                styleDeck = StyleDeck.StyleCard.Classic09,
                items = new List<ItemBlock>()
                {
                    new ItemBlock{ code = "C_09_01",title= "Ace",cost =18, pathImage =  "Diamond/1"  },
                    new ItemBlock{ code = "C_09_02",title= "Reverse",cost = 18, pathImage =  "naipe" },
                    new ItemBlock{ code = "C_09_03",title= "Joker",cost =18,pathImage =  "joker"  }
                }
            },

            new ItemCard
            {
                title = "Deck 10",
                styleDeck = StyleDeck.StyleCard.Classic10,
                items = new List<ItemBlock>()
                {
                    new ItemBlock{ code = "C_10_01",title= "Ace",cost =21, pathImage =  "Diamond/1" },
                    new ItemBlock{ code = "C_10_02",title= "Reverse",cost = 21, pathImage =  "naipe"},
                    new ItemBlock{ code = "C_10_03",title= "Joker",cost =21,pathImage =  "joker"}
                }
            },

            new ItemCard
            {
                title = "Deck 11",
                styleDeck = StyleDeck.StyleCard.Classic11,
                items = new List<ItemBlock>()
                {
                    new ItemBlock{ code = "C_11_01",title= "Ace",cost =24,pathImage =  "Diamond/1" },
                    new ItemBlock{ code = "C_11_02",title= "Reverse",cost = 24, pathImage =  "naipe" },
                    new ItemBlock{ code = "C_11_03",title= "Joker",cost =24,pathImage =  "joker" }
                }
            },

            new ItemCard
            {
                title = "Deck 12",
                styleDeck = StyleDeck.StyleCard.Classic12,
                items = new List<ItemBlock>()
                {
                    new ItemBlock{ code = "C_12_01",title= "Ace",cost =27, pathImage = "Diamond/1"  },
                    new ItemBlock{ code = "C_12_02",title= "Reverse",cost = 27, pathImage = "naipe" },
                    new ItemBlock{ code = "C_12_03",title= "Joker",cost =27, pathImage =  "joker"}
                }
            },

            new ItemCard
            {
                title = "Deck 13",
                styleDeck = StyleDeck.StyleCard.Classic13,
                items = new List<ItemBlock>()
                {
                    new ItemBlock{ code = "C_13_01",title= "Ace",cost =12,pathImage =  "Diamond/1"},
                    new ItemBlock{ code = "C_13_02",title= "Reverse",cost =12,pathImage =  "naipe"},
                    new ItemBlock{ code = "C_13_03",title= "Joker",cost =12,pathImage =  "joker" }
                }
            },

            new ItemCard
            {
                title = "Deck 14",
                styleDeck = StyleDeck.StyleCard.Classic14,
                items = new List<ItemBlock>()
                {
                    new ItemBlock{ code = "C_14_01",title= "Ace",cost =15, pathImage =  "Diamond/1" },
                    new ItemBlock{ code = "C_14_02",title= "Reverse",cost =15, pathImage =  "naipe"},
                    new ItemBlock{ code = "C_14_03",title= "Joker",cost =15,pathImage =  "joker" }
                }
            },

            new ItemCard
            {
                title = "Deck 15",
                styleDeck = StyleDeck.StyleCard.Classic15,
                items = new List<ItemBlock>()
                {
                    new ItemBlock{ code = "C_15_01",title= "Ace",cost =18, pathImage =  "Diamond/1"  },
                    new ItemBlock{ code = "C_15_02",title= "Reverse",cost =18,pathImage =  "naipe" },
                    new ItemBlock{ code = "C_15_03",title= "Joker",cost =18,pathImage =  "joker" }
                }
            },

            new ItemCard
            {
                title = "Deck 16",
                styleDeck = StyleDeck.StyleCard.Classic16,
                items = new List<ItemBlock>()
                {
                    new ItemBlock{ code = "C_16_01",title= "Ace",cost =21,pathImage =  "Diamond/1" },
                    new ItemBlock{ code = "C_16_02",title= "Reverse",cost =21, pathImage =  "naipe"  },
                    new ItemBlock{ code = "C_16_03",title= "Joker",cost =21, pathImage = "joker" }
                }
            },

            new ItemCard
            {
                title = "Deck 17",
                styleDeck = StyleDeck.StyleCard.Classic17,
                items = new List<ItemBlock>()
                {
                    new ItemBlock{ code = "C_17_01",title= "Ace",cost =24,pathImage =  "Diamond/1" },
                    new ItemBlock{ code = "C_17_02",title= "Reverse",cost =24,pathImage =  "naipe" },
                    new ItemBlock{ code = "C_17_03",title= "Joker",cost =24, pathImage =  "joker" }
                }
            },

            new ItemCard
            {
                title = "Deck 18",
                styleDeck = StyleDeck.StyleCard.Classic18,
                items = new List<ItemBlock>()
                {
                    new ItemBlock{ code = "C_18_01",title= "Ace",cost =27, pathImage =  "Diamond/1"  },
                    new ItemBlock{ code = "C_18_02",title= "Reverse",cost =27, pathImage =  "naipe" },
                    new ItemBlock{ code = "C_18_03",title= "Joker",cost =27, pathImage =  "joker" }
                }
            },

            new ItemCard
            {
                title = "Deck 19",
                styleDeck = StyleDeck.StyleCard.Classic19,
                items = new List<ItemBlock>()
                {
                    new ItemBlock{ code = "C_19_01",title= "Ace",cost =15, pathImage =  "Diamond/1" },
                    new ItemBlock{ code = "C_19_02",title= "Reverse",cost =15, pathImage =  "naipe" },
                    new ItemBlock{ code = "C_19_03",title= "Joker",cost =15,pathImage = "joker"  }
                }
            },

            new ItemCard
            {
                title = "Deck 20",
                styleDeck = StyleDeck.StyleCard.Classic20,
                items = new List<ItemBlock>()
                {
                    new ItemBlock{ code = "C_20_01",title= "Ace",cost =18, pathImage =  "Diamond/1" },
                    new ItemBlock{ code = "C_20_02",title= "Reverse",cost =18,pathImage =  "naipe"},
                    new ItemBlock{ code = "C_20_03",title= "Joker",cost =18,pathImage =  "joker"  }
                }
            },

            new ItemCard
            {
                title = "Deck 21",
                styleDeck = StyleDeck.StyleCard.Classic21,
                items = new List<ItemBlock>()
                {
                    new ItemBlock{ code = "C_21_01",title= "Ace",cost =21,pathImage =  "Diamond/1"},
                    new ItemBlock{ code = "C_21_02",title= "Reverse",cost =21,pathImage =  "naipe" },
                    new ItemBlock{ code = "C_21_03",title= "Joker",cost =21, pathImage = "joker" }
                }
            },

            new ItemCard
            {
                title = "Deck 22",
                styleDeck = StyleDeck.StyleCard.Classic22,
                items = new List<ItemBlock>()
                {
                    new ItemBlock{ code = "C_22_01",title= "Ace",cost =24, pathImage = "Diamond/1"  },
                    new ItemBlock{ code = "C_22_02",title= "Reverse",cost =24,pathImage =  "naipe" },
                    new ItemBlock{ code = "C_22_03",title= "Joker",cost =24, pathImage =  "joker"  }
                }
            },

            new ItemCard
            {
                title = "Deck 23",
                styleDeck = StyleDeck.StyleCard.Classic23,
                items = new List<ItemBlock>()
                {
                    new ItemBlock{ code = "C_23_01",title= "Ace",cost =27, pathImage = "Diamond/1"  },
                    new ItemBlock{ code = "C_23_02",title= "Reverse",cost =27,pathImage =  "naipe" },
                    new ItemBlock{ code = "C_23_03",title= "Joker",cost =27, pathImage =  "joker"  }
                }
            },

            new ItemCard
            {
                title = "Deck 24",
                styleDeck = StyleDeck.StyleCard.Classic24,
                items = new List<ItemBlock>()
                {
                    new ItemBlock{ code = "C_24_01",title= "Ace",cost =30,pathImage =  "Diamond/1" },
                    new ItemBlock{ code = "C_24_02",title= "Reverse",cost =30,pathImage =  "naipe"},
                    new ItemBlock{ code = "C_24_03",title= "Joker",cost =30,pathImage =  "joker" }
                }
            },

            new ItemCard
            {
                title = "Deck 25",
                styleDeck = StyleDeck.StyleCard.Classic25,
                items = new List<ItemBlock>()
                {
                    new ItemBlock{ code = "C_25_01",title= "Ace",cost =15,pathImage = "Diamond/1"},
                    new ItemBlock{ code = "C_25_02",title= "Reverse",cost =15,pathImage =  "naipe" },
                    new ItemBlock{ code = "C_25_03",title= "Joker",cost =15, pathImage = "joker"   }
                }
            },

            new ItemCard
            {
                title = "Deck 26",
                styleDeck = StyleDeck.StyleCard.Classic26,
                items = new List<ItemBlock>()
                {
                    new ItemBlock{ code = "C_26_01",title= "Ace",cost =18, pathImage =  "Diamond/1" },
                    new ItemBlock{ code = "C_26_02",title= "Reverse",cost =18, pathImage = "naipe" },
                    new ItemBlock{ code = "C_26_03",title= "Joker",cost =18, pathImage =  "joker" }
                }
            },

            new ItemCard
            {
                title = "Deck 27",
                styleDeck = StyleDeck.StyleCard.Classic27,
                items = new List<ItemBlock>()
                {
                    new ItemBlock{ code = "C_27_01",title= "Ace",cost =21, pathImage =  "Diamond/1" },
                    new ItemBlock{ code = "C_27_02",title= "Reverse",cost =21, pathImage =  "naipe" },
                    new ItemBlock{ code = "C_27_03",title= "Joker",cost =21,pathImage = "joker"   }
                }
            },

            new ItemCard
            {
                title = "Deck 28",
                styleDeck = StyleDeck.StyleCard.Classic28,
                items = new List<ItemBlock>()
                {
                    new ItemBlock{ code = "C_28_01",title= "Ace",cost =24,pathImage =  "Diamond/1" },
                    new ItemBlock{ code = "C_28_02",title= "Reverse",cost =24,pathImage =  "naipe"},
                    new ItemBlock{ code = "C_28_03",title= "Joker",cost =24,pathImage =  "joker" }
                }
            },

            new ItemCard
            {
                title = "Deck 29",
                styleDeck = StyleDeck.StyleCard.Classic29,
                items = new List<ItemBlock>()
                {
                    new ItemBlock{ code = "C_29_01",title= "Ace",cost =27, pathImage =  "Diamond/1"},
                    new ItemBlock{ code = "C_29_02",title= "Reverse",cost =27,pathImage =  "naipe" },
                    new ItemBlock{ code = "C_29_03",title= "Joker",cost =27, pathImage = "joker" }
                }
            },

            new ItemCard
            {
                title = "Deck 30",
                styleDeck = StyleDeck.StyleCard.Classic30,
                items = new List<ItemBlock>()
                {
                    new ItemBlock{ code = "C_30_01",title= "Ace",cost =30, pathImage =  "Diamond/1"},
                    new ItemBlock{ code = "C_30_02",title= "Reverse",cost =30, pathImage = "naipe"},
                    new ItemBlock{ code = "C_30_03",title= "Joker",cost =30, pathImage =  "joker"}
                }
            }
        };

        return list;
    }

    /// <summary>
    /// Two premium decks, each bound to its own style, with three blocks at cost 50. The Brown_ and
    /// RY_ code prefixes keep the codes distinct from each other and from the simple codes, which
    /// allItemBlocks needs because it merges both catalogues into one map.
    /// </summary>
    private static List<ItemCard> GeneratePremiumItemCards()
    {
        List<ItemCard> list = new List<ItemCard>()
        {
            new ItemCard
            {
                title = "Deck 01",
                styleDeck = StyleDeck.StyleCard.Brown,
                items = new List<ItemBlock>()
                {
                    new ItemBlock{ code = "Brown_01",title = "Ace",cost =50, pathImage = "Diamond/1"  },
                    new ItemBlock{ code = "Brown_02",title = "Reverse",cost =50, pathImage = "naipe" },
                    new ItemBlock{ code = "Brown_03",title = "Joker",cost  =50, pathImage = "joker" }
                }
            },
            new ItemCard
            {
                title = "Deck 02",
                styleDeck = StyleDeck.StyleCard.RedAndYellow,
                items = new List<ItemBlock>()
                {
                    new ItemBlock{ code = "RY_01",title = "Ace",cost =50, pathImage =  "Diamond/1" },
                    new ItemBlock{ code = "RY_02",title = "Reverse",cost =50, pathImage =  "naipe" },
                    new ItemBlock{ code = "RY_03",title = "Joker",cost  =50, pathImage =  "joker" }
                }
            }
        };
        return list;
    }

    /// <summary>
    /// Flattens one or more card lists into a code-to-block map. The params array lets callers
    /// merge several catalogues, though the constructor passes one list at a time. Example:
    /// simpleItemCards gives 30 cards × 3 blocks = 90 entries, and premiumItemCards gives 2 × 3 =
    /// 6.
    /// </summary>
    private static Dictionary<string, ItemBlock> GenerateItemBlocks(params List<ItemCard>[] list)
    {
        var dictionary = new Dictionary<string, ItemBlock>();

        for (int i = 0; i < list.Length; i++)
        {
            var cards = list[i];
            for (int j = 0; j < cards.Count; j++)
            {
                List<ItemBlock> itemBlocks = cards[j].items;

                // A card whose items list is null contributes nothing instead of throwing.
                if (itemBlocks == null) continue;

                for (int k = 0; k < itemBlocks.Count; k++)
                {
                    // Add rather than the indexer, so a repeated code raises ArgumentException
                    // instead of replacing the earlier block.
                    dictionary.Add(itemBlocks[k].code, itemBlocks[k]);
                }
            }
        }

        return dictionary;
    }

    /// <summary>
    /// Builds a new dictionary on every read that maps each code to its block, paired with the card
    /// that owns it. Simple cards go in first, then premium, for 90 + 6 = 96 entries. Because both
    /// catalogues share one map, a code used by both a simple and a premium block throws
    /// ArgumentException. Each read returns a separate dictionary, but the blocks and cards inside
    /// are the shared static objects.
    /// </summary>
    public static Dictionary<string, ItemBlockByCard> allItemBlocks
    {
        get
        {
            var dictionary = new Dictionary<string, ItemBlockByCard>();

            for (int i = 0; i < simpleItemCards.Count; i++)
            {
                for (int j = 0; j < simpleItemCards[i].items.Count; j++)
                {
                    dictionary.Add(simpleItemCards[i].items[j].code, new ItemBlockByCard
                    {
                        itemBlock = simpleItemCards[i].items[j],
                        itemCard = simpleItemCards[i]
                    });
                }
            }
            for (int i = 0; i < premiumItemCards.Count; i++)
            {
                for (int j = 0; j < premiumItemCards[i].items.Count; j++)
                {
                    dictionary.Add(premiumItemCards[i].items[j].code, new ItemBlockByCard
                    {
                        itemBlock = premiumItemCards[i].items[j],
                        itemCard = premiumItemCards[i]
                    });
                }
            }
            return dictionary;
        }
    }

    /// <summary>
    /// Marks as bought every block in itemBlocks whose code appears in codeCards. It only ever sets
    /// bought to true, so calling it again with a shorter list un-owns nothing, and a repeated code
    /// just sets the flag twice. Since the blocks are shared, the change also shows through
    /// simpleItemCards and premiumItemCards.
    /// </summary>
    public static void AssociateInformation(Dictionary<string, ItemBlock> itemBlocks, List<string> codeCards)
    {
        // An empty list returns here with nothing changed.
        if (codeCards.Count == 0)
            return;

        for (int i = 0; i < codeCards.Count; i++)
        {
            // A code missing from the map makes the indexer throw KeyNotFoundException; the catch
            // logs it and continues, so the remaining codes are still applied.
            try
            {
                itemBlocks[codeCards[i]].bought = true;
            }
            catch (Exception)
            {
                Debug.Log("ItemBlock[Code] - No encontrado");
            }
        }
    }

    /// <summary>
    /// Returns cant distinct block codes drawn at random from the pool for typeReward, or an empty
    /// list when cant is below 1 or larger than the pool. The pool ignores bought, so codes the
    /// player already owns can be returned.
    /// </summary>
    public static List<string> GetRandomCode(TypeReward typeReward,int cant = 1)
    {
        List<ItemBlock> list = null;
        switch (typeReward)
        {
            case TypeReward.Simple:
                // Simple pool: every simple block except those of the card styled Classic01,
                // leaving 90 − 3 = 87 candidates. The FirstOrDefault lookup runs again for each
                // block tested.
                list = simpleItemBlocksList.Where(p =>
                {            
                    
                    return  !simpleItemCards.FirstOrDefault(q => q.styleDeck == StyleDeck.StyleCard.Classic01).items.Contains(p);            
                }).ToList();
               
                break;
            case TypeReward.Premium:
                // Premium pool: all 6 premium blocks.
                list = premiumItemBlocksList;
                break;
            default:
                // Any other reward type gets an empty pool, so the count check below returns an
                // empty list whatever cant is.
                list = new List<ItemBlock>();
                break;
        }

        // Example: Premium with cant 7 exceeds the 6 blocks and returns empty, while cant 6
        // returns all six codes in random order.
        if (cant < 1 || cant > list.Count) return new List<string>();
        // Used only as a set of codes already chosen; the values are ignored.
        Dictionary<string, string> onlyKey = new Dictionary<string, string>();
        // Seeded from the millisecond component of the current time, a value from 0 to 999.
        System.Random random = new System.Random(System.DateTime.Now.Millisecond);
        List<string> returnList = new List<string>();

        // The loop ends because the codes are unique dictionary keys and cant is at most the pool
        // size, so enough distinct codes exist; a pick that hits a code already chosen is simply
        // retried. Example: Premium with cant 2, if the first pick is RY_02, a second RY_02 is
        // skipped, and a later Brown_01 ends the loop with [RY_02, Brown_01].
        while (returnList.Count != cant)
        {
            ItemBlock itemBlock = list[random.Next(0, list.Count)];
            if (onlyKey.ContainsKey(itemBlock.code)) continue;
            returnList.Add(itemBlock.code);
            onlyKey.Add(itemBlock.code, string.Empty);
        }
        // Codes come back in the order they were drawn.
        return returnList;
    }

    /// <summary>
    /// Applies the owned simple and premium codes to the shared blocks first, then counts the cards
    /// in both catalogues whose block flag is false. The marking persists after the call because it
    /// writes into the static blocks. Example: if no card in either list is blocked, the result is
    /// 30 + 2 = 32.
    /// </summary>
    public static int CountDeckActives(List<string> simpleCodeCards, List<string> premiumCodeCards)
    {
        AssociateInformation(CollectionHelper.simpleItemBlocks, simpleCodeCards);
        AssociateInformation(CollectionHelper.premiumItemBlocks, premiumCodeCards);

        int deckActives = 0;
        foreach (var simple in CollectionHelper.simpleItemCards)
        {
            // A card with block set adds nothing to the count.
            if (simple.block) continue;
            deckActives++;
        }

        foreach (var premium in CollectionHelper.premiumItemCards)
        {
            if (premium.block) continue;
            deckActives++;
        }
        return deckActives;
    }
    
}
