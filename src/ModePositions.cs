/*
 * Holds fixed layout tables of FormatPositions per game mode and pile type, with one table for
 * each pairing of screen shape (portrait or landscape) and handedness
 * (GlobalSettings.leftOrientation). The static constructor fills all four tables once, before
 * positions is first read. positions picks a table from the current screen shape and handedness,
 * then indexes it by GlobalSettings.currentModeType, so the result follows live settings on every
 * read. Callers then look up a pile type in the returned dictionary.
 */
using UnityEngine;
using System.Collections.Generic;

public static class ModePositions
{

    /// <summary>
    /// Portrait tables: in every mode the Board sits at y 2 and all other pile types share a top
    /// row at y 3.6.
    /// </summary>
    private static Dictionary<TypePile.ModeType, Dictionary<TypePile.PileType, FormatPositions>> mainVerticalRight;
    private static Dictionary<TypePile.ModeType, Dictionary<TypePile.PileType, FormatPositions>> mainVerticalLeft;

      /// <summary>
      /// Landscape tables: Board and the other piles share one y value per mode, 1.4 for Klondike
      /// (1.5 for its Auxiliary) and 1.8 for FreeCell and Spider.
      /// </summary>
      private static Dictionary<TypePile.ModeType, Dictionary<TypePile.PileType, FormatPositions>> mainHorizontalRight;
    private static Dictionary<TypePile.ModeType, Dictionary<TypePile.PileType, FormatPositions>> mainHorizontalLeft;

    /// <summary>
    /// Each setter assigns a fresh dictionary to its own field. The four are independent, so their
    /// order here does not matter. Running them in the static constructor guarantees the tables
    /// exist before positions is read.
    /// </summary>
    static ModePositions()
    {
      SetHorizontalRight();
      SetHorizontalLeft();

      SetVerticalRight();
      SetVerticalLeft();
    }

    /// <summary>
    /// The returned inner dictionary is the stored table itself, so any change a caller makes to it
    /// persists for every later read of the same mode and layout.
    /// </summary>
    public static Dictionary<TypePile.PileType, FormatPositions> positions
    {
        get
        {
            // Only a strictly taller screen counts as portrait, so a square screen uses the
            // landscape tables. Example: 1080 wide by 1920 high, with leftOrientation false and
            // mode Spider, returns mainVerticalRight[Spider], whose Draw entry is x 3.6, y 3.6.
            if (Screen.height > Screen.width)
            {
                // Each table holds exactly Klondike, FreeCell and Spider, so any other
                // currentModeType makes the indexer throw KeyNotFoundException.
                if (GlobalSettings.leftOrientation) return mainVerticalLeft[GlobalSettings.currentModeType];
                return mainVerticalRight[GlobalSettings.currentModeType];
            }
            else{
                // Example: a 1920 by 1080 screen in FreeCell with leftOrientation true returns
                // mainHorizontalLeft[FreeCell], whose Auxiliary entry is x -4.8, y 1.8, moveY 1.1.
                if (GlobalSettings.leftOrientation) return mainHorizontalLeft[GlobalSettings.currentModeType];
                return mainHorizontalRight[GlobalSettings.currentModeType];
            }
        }
    }

    /// <summary>
    /// Left-handed landscape layout. Compared with the right-handed table, Klondike's side piles
    /// swap sides: Az is at x 4.5 instead of -4.5, Draw at -4.5 instead of 4.5, and Discard at -3.7
    /// with moveX 0.2 instead of 3.7 with -0.2, while Board keeps x -2.3. FreeCell moves Az to x
    /// 4.8 and Auxiliary to -4.8, and Spider moves Az to 4.8 and Draw to -4.8.
    /// </summary>
    private static void SetHorizontalLeft()
    {
        // Every mode entry lists all five pile types: Board, Az, Discard, Draw and Auxiliary.
        // Members left out of an initializer, such as moveX and moveY on Draw, keep
        // FormatPositions' default. Board uses moveY -0.34 in every mode, with moveX 0.78 for
        // Klondike and 0.8 otherwise.
        mainHorizontalLeft = new Dictionary<TypePile.ModeType, Dictionary<TypePile.PileType, FormatPositions>>
        {
            {
                TypePile.ModeType.Klondike,
                new Dictionary<TypePile.PileType, FormatPositions>
                {
                    {
                        TypePile.PileType.Board,
                        new FormatPositions{ x = -2.3f, y = 1.4f, moveX = 0.78f, moveY= -0.34f}
                    },
                    {
                        TypePile.PileType.Az,
                        new FormatPositions { x = 4.5f, y = 1.4f, moveX = 0f, moveY = 1.1f }
                    },
                    {
                        TypePile.PileType.Discard,
                        new FormatPositions { x = -3.7f, y = 1.4f, moveX = 0.2f }
                    },
                    {
                        TypePile.PileType.Draw,
                        new FormatPositions { x = -4.5f, y = 1.4f }
                    },
                    {
                        TypePile.PileType.Auxiliary,
						new FormatPositions{ x = 0.4f, y = 1.5f, moveX = 0.8f, moveY= 0f}
                    }
                }
            },
            {
                TypePile.ModeType.FreeCell,
                new Dictionary<TypePile.PileType, FormatPositions>
                {
                    {
                        TypePile.PileType.Board,
                        new FormatPositions{ x = -2.8f, y = 1.8f, moveX = 0.8f, moveY= -0.34f}
                    },
                    {
                        TypePile.PileType.Az,
                        new FormatPositions { x = 4.8f, y = 1.8f, moveX = 0f, moveY = 1.1f }
                    },
                    {
                        TypePile.PileType.Discard,
                        new FormatPositions { x = 3.97f, y = 1.8f }
                    },
                    {
                        TypePile.PileType.Draw,
                        new FormatPositions { x = 4.8f, y = 1.8f }
                    },
                    {
                        TypePile.PileType.Auxiliary,
						new FormatPositions{ x = -4.8f, y = 1.8f, moveX = 0f, moveY= 1.1f}
                    }
                }
            },
            {
                TypePile.ModeType.Spider,
                new Dictionary<TypePile.PileType, FormatPositions>
                {
                    {
                        TypePile.PileType.Board,
                        new FormatPositions{ x = -3.6f, y = 1.8f, moveX = 0.8f, moveY= -0.34f}
                    },
                    {
                        TypePile.PileType.Az,
                        new FormatPositions { x = 4.8f, y = 1.8f, moveX = 0f, moveY = 0f }
                    },
                    {
                        TypePile.PileType.Discard,
                        new FormatPositions { x = 3.97f, y = 1.8f }
                    },
                    {
                        TypePile.PileType.Draw,
                        new FormatPositions { x = -4.8f, y = 1.8f }
                    },
                    {
                        TypePile.PileType.Auxiliary,
						new FormatPositions{ x = 4.8f, y = 1.8f, moveX = 0f, moveY= 0f}
                    }
                }
            }
    };
    }

    /// <summary>
    /// Left-handed portrait layout. Board entries match the right-handed table (Klondike x -2.35
    /// with step 0.78, FreeCell -2.8, Spider -3.6, each with moveY -0.34), so only the top row
    /// changes. Klondike puts Draw at -2.33 and Discard at -1.53 on the left, with Az from x 0. The
    /// right-handed table puts Az at -2.35, Discard at 1 and Draw at 2.35.
    /// </summary>
    private static void SetVerticalLeft()
    {


        // FreeCell here starts Auxiliary at x -2.8 and Az at 0.4, the reverse of the right-handed
        // table, and keeps Discard 1.5 and Draw 2.33. Spider swaps Az and Draw between x 3.6 and
        // -3.6 and moves Auxiliary from 0.4 to -0.4, keeping Discard at 2.5.
        mainVerticalLeft = new Dictionary<TypePile.ModeType, Dictionary<TypePile.PileType, FormatPositions>>
        {
            {
                TypePile.ModeType.Klondike,
                new Dictionary<TypePile.PileType, FormatPositions>
                {
                    {
                        TypePile.PileType.Board,
                        new FormatPositions{ x = -2.35f, y = 2f, moveX = 0.78f, moveY= -0.34f}
                    },
                    {
                        TypePile.PileType.Az,
                        new FormatPositions { x = 0f, y = 3.6f, moveX = 0.78f, moveY = 0f }
                    },
                    {
                        TypePile.PileType.Discard,
                        new FormatPositions { x = -1.53f, y = 3.6f, moveX = 0.27f }
                    },
                    {
                        TypePile.PileType.Draw,
                        new FormatPositions { x = -2.33f, y = 3.6f }
                    },
                    {
                        TypePile.PileType.Auxiliary,
						new FormatPositions{ x = 0.4f, y = 3.6f, moveX = 0.8f, moveY= 0f}
                    }
                }
            },
            {
                TypePile.ModeType.FreeCell,
                new Dictionary<TypePile.PileType, FormatPositions>
                {
                    {
                        TypePile.PileType.Board,
                        new FormatPositions{ x = -2.8f, y = 2f, moveX = 0.8f, moveY= -0.34f}
                    },
                    {
                        TypePile.PileType.Az,
                        new FormatPositions { x = 0.4f, y = 3.6f, moveX = 0.8f, moveY = 0f }
                    },
                    {
                        TypePile.PileType.Discard,
                        new FormatPositions { x = 1.5f, y = 3.6f }
                    },
                    {
                        TypePile.PileType.Draw,
                        new FormatPositions { x = 2.33f, y = 3.6f }
                    },
                    {
                        TypePile.PileType.Auxiliary,
						new FormatPositions{ x = -2.8f, y = 3.6f, moveX = 0.8f, moveY= 0f}
                    }
                }
            },
            {
                TypePile.ModeType.Spider,
                new Dictionary<TypePile.PileType, FormatPositions>
                {
                    {
                        TypePile.PileType.Board,
                        new FormatPositions{ x = -3.6f, y = 2f, moveX = 0.8f, moveY= -0.34f}
                    },
                    {
                        TypePile.PileType.Az,
                        new FormatPositions { x = 3.6f, y = 3.6f, moveX = 0.8f, moveY = 0f }
                    },
                    {
                        TypePile.PileType.Discard,
                        new FormatPositions { x = 2.5f, y = 3.6f }
                    },
                    {
                        TypePile.PileType.Draw,
                        new FormatPositions { x = -3.6f, y = 3.6f }
                    },
                    {
                        TypePile.PileType.Auxiliary,
						new FormatPositions{ x = -0.4f, y = 3.6f, moveX = 0.8f, moveY= 0f}
                    }
                }
            }
        };
    }

    
    /// <summary>
    /// Right-handed landscape layout: Az is on the left edge (x -4.5 for Klondike, -4.8 for
    /// FreeCell and Spider) and Draw on the right (4.5 or 4.8). Klondike's Discard at 3.7 uses
    /// moveX -0.2, the negative of the left table's 0.2.
    /// </summary>
    private static void SetHorizontalRight()
    {
       // FreeCell and Spider Auxiliary entries share Draw's x 4.8 and y 1.8 here. FreeCell's
       // Auxiliary and Az both use moveY 1.1, while Spider's use 0.
       mainHorizontalRight = new Dictionary<TypePile.ModeType, Dictionary<TypePile.PileType, FormatPositions>>
        {
            {
                TypePile.ModeType.Klondike,
                new Dictionary<TypePile.PileType, FormatPositions>
                {
                    {
                        TypePile.PileType.Board,
                        new FormatPositions{ x = -2.3f, y = 1.4f, moveX = 0.78f, moveY= -0.34f}
                    },
                    {
                        TypePile.PileType.Az,
                        new FormatPositions { x = -4.5f, y = 1.4f, moveX = 0f, moveY = 1.1f }
                    },
                    {
                        TypePile.PileType.Discard,
                        new FormatPositions { x = 3.7f, y = 1.4f, moveX = -0.2f }
                    },
                    {
                        TypePile.PileType.Draw,
                        new FormatPositions { x = 4.5f, y = 1.4f }
                    },
                    {
                        TypePile.PileType.Auxiliary,
                        new FormatPositions{ x = 0.4f, y = 1.5f, moveX = 0.8f, moveY= 0f}
                    }
                }
            },
            {
                TypePile.ModeType.FreeCell,
                new Dictionary<TypePile.PileType, FormatPositions>
                {
                    {
                        TypePile.PileType.Board,
                        new FormatPositions{ x = -2.8f, y = 1.8f, moveX = 0.8f, moveY= -0.34f}
                    },
                    {
                        TypePile.PileType.Az,
                        new FormatPositions { x = -4.8f, y = 1.8f, moveX = 0f, moveY = 1.1f }
                    },
                    {
                        TypePile.PileType.Discard,
                        new FormatPositions { x = 3.97f, y = 1.8f }
                    },
                    {
                        TypePile.PileType.Draw,
                        new FormatPositions { x = 4.8f, y = 1.8f }
                    },
                    {
                        TypePile.PileType.Auxiliary,
                        new FormatPositions{ x = 4.8f, y = 1.8f, moveX = 0f, moveY= 1.1f}
                    }
                }
            },
            {
                TypePile.ModeType.Spider,
                new Dictionary<TypePile.PileType, FormatPositions>
                {
                    {
                        TypePile.PileType.Board,
                        new FormatPositions{ x = -3.6f, y = 1.8f, moveX = 0.8f, moveY= -0.34f}
                    },
                    {
                        TypePile.PileType.Az,
                        new FormatPositions { x = -4.8f, y = 1.8f, moveX = 0f, moveY = 0f }
                    },
                    {
                        TypePile.PileType.Discard,
                        new FormatPositions { x = 3.97f, y = 1.8f }
                    },
                    {
                        TypePile.PileType.Draw,
                        new FormatPositions { x = 4.8f, y = 1.8f }
                    },
                    {
                        TypePile.PileType.Auxiliary,
                        new FormatPositions{ x = 4.8f, y = 1.8f, moveX = 0f, moveY= 0f}
                    }
                }
            }
    };
    }

    /// <summary>
    /// Right-handed portrait layout: in each mode Az starts at the same x as Board (-2.35, -2.8,
    /// -3.6) and steps by moveX 0.78 or 0.8. Auxiliary sits at x 0.4, and Draw is the rightmost
    /// entry of the top row.
    /// </summary>
    private static void SetVerticalRight()
    {
        // Klondike's Discard is the only Discard with a moveX, 0.27, the same step the left-handed
        // portrait table uses.
        mainVerticalRight = new Dictionary<TypePile.ModeType, Dictionary<TypePile.PileType, FormatPositions>>
        {
            {
                TypePile.ModeType.Klondike,
                new Dictionary<TypePile.PileType, FormatPositions>
                {
                    {
                        TypePile.PileType.Board,
                        new FormatPositions{ x = -2.35f, y = 2f, moveX = 0.78f, moveY= -0.34f}
                    },
                    {
                        TypePile.PileType.Az,
                        new FormatPositions { x = -2.35f, y = 3.6f, moveX = 0.78f, moveY = 0f }
                    },
                    {
                        TypePile.PileType.Discard,
                        new FormatPositions { x = 1f, y = 3.6f, moveX = 0.27f }
                    },
                    {
                        TypePile.PileType.Draw,
                        new FormatPositions { x = 2.35f, y = 3.6f }
                    },
                    {
                        TypePile.PileType.Auxiliary,
                        new FormatPositions{ x = 0.4f, y = 3.6f, moveX = 0.8f, moveY= 0f}
                    }
                }
            },
            {
                TypePile.ModeType.FreeCell,
                new Dictionary<TypePile.PileType, FormatPositions>
                {
                    {
                        TypePile.PileType.Board,
                        new FormatPositions{ x = -2.8f, y = 2f, moveX = 0.8f, moveY= -0.34f}
                    },
                    {
                        TypePile.PileType.Az,
                        new FormatPositions { x = -2.8f, y = 3.6f, moveX = 0.8f, moveY = 0f }
                    },
                    {
                        TypePile.PileType.Discard,
                        new FormatPositions { x = 1.5f, y = 3.6f }
                    },
                    {
                        TypePile.PileType.Draw,
                        new FormatPositions { x = 2.33f, y = 3.6f }
                    },
                    {
                        TypePile.PileType.Auxiliary,
                        new FormatPositions{ x = 0.4f, y = 3.6f, moveX = 0.8f, moveY= 0f}
                    }
                }
            },
            {
                TypePile.ModeType.Spider,
                new Dictionary<TypePile.PileType, FormatPositions>
                {
                    {
                        TypePile.PileType.Board,
                        new FormatPositions{ x = -3.6f, y = 2f, moveX = 0.8f, moveY= -0.34f}
                    },
                    {
                        TypePile.PileType.Az,
                        new FormatPositions { x = -3.6f, y = 3.6f, moveX = 0.8f, moveY = 0f }
                    },
                    {
                        TypePile.PileType.Discard,
                        new FormatPositions { x = 2.5f, y = 3.6f }
                    },
                    {
                        TypePile.PileType.Draw,
                        new FormatPositions { x = 3.6f, y = 3.6f}
                    },
                    {
                        TypePile.PileType.Auxiliary,
                        new FormatPositions{ x = 0.4f, y = 3.6f, moveX = 0.8f, moveY= 0f}
                    }
                }
            }
    };
    }
}
