/*
 * Keeps player settings as static properties over PlayerPrefs, reading on every get and writing on
 * every set with no cache. Flags are stored as the ints 1 or 0. A missing key reads as true for
 * every flag except leftOrientation, and cardAnimation is fixed at false. The three per-mode
 * tutorial flags feed the global tutorial flag, which drops to 0 once all three are off. The
 * unseen-card codes are stored as one JSON string.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;

public static class GlobalSettings
{
    /// <summary>
    /// A wrapper class is needed because JsonUtility cannot serialize a bare list.
    /// </summary>
    [Serializable]
	private class UnseenCards
	{
        // Named as the saved JSON has it.
        public List<string> unseedCards;
    
		public UnseenCards(List<string> unseenCards)
		{
			unseedCards = unseenCards;
		}
	}

	public static bool audio
	{
		get
		{
			return !PlayerPrefs.HasKey("Audio") || PlayerPrefs.GetInt("Audio") == 1;
		}
		set
		{
			PlayerPrefs.SetInt("Audio", value ? 1 : 0);
            // Applies the new value to the listener volume at once.
            loadConfiguration();
		}
	}

	public static bool cardAnimation
	{
		get
		{
			return false;
		}
		set
		{
		}
	}

	public static bool leftOrientation
	{
		get
		{
			return PlayerPrefs.HasKey("LeftOrientation") && PlayerPrefs.GetInt("LeftOrientation") == 1;
		}
		set
		{
			PlayerPrefs.SetInt("LeftOrientation", value ? 1 : 0);
		}
	}

	public static bool deckEstablished
	{
		get
		{
			return !PlayerPrefs.HasKey("DeckEstablished") || PlayerPrefs.GetInt("DeckEstablished") == 1;
		}
		set
		{
			PlayerPrefs.SetInt("DeckEstablished", value ? 1 : 0);
		}
	}

	public static bool hintsGame
    {
        get
        {
            return !PlayerPrefs.HasKey("Hints") || PlayerPrefs.GetInt("Hints") == 1;
        }
        set
        {
            PlayerPrefs.SetInt("Hints", value ? 1 : 0);
        }
    }

    public static StyleDeck.StyleCard styleDeck
    {
        get
        {
            // GetInt returns 0 for a missing key, so both an unset key and a stored 0 read as
            // Classic01.
            if (PlayerPrefs.GetInt("StyleDeck") == 0)
            {
                return StyleDeck.StyleCard.Classic01;
            }
            else
            {
                return (StyleDeck.StyleCard)PlayerPrefs.GetInt("StyleDeck");
            }
        }
        set
        {
            PlayerPrefs.SetInt("StyleDeck", (int)value);
        }
    }

    public static bool stealOneCard
    {
        get
        {
            return !PlayerPrefs.HasKey("StealOneCard") || PlayerPrefs.GetInt("StealOneCard") == 1;
        }
        set
        {
            PlayerPrefs.SetInt("StealOneCard", value ? 1 : 0);
        }
    }
    
     public static bool tutorial
    {
        get 
        {
            // Only the first read, while a per-mode tutorial is pending, writes the global flag off,
            // so a new install shows each mode's pages the first time only; a set value is kept.
            if(!PlayerPrefs.HasKey("Tutorial") && (tutorialFreeCell || tutorialKlondike || tutorialSpider))
            {
                tutorial = false;
            }

            return !PlayerPrefs.HasKey("Tutorial") || PlayerPrefs.GetInt("Tutorial") == 1; 
       }
       set 
       { 
           PlayerPrefs.SetInt("Tutorial",value? 1 : 0);
       }
    }

     public static bool vegasMode
    {
        get 
        {
            return !PlayerPrefs.HasKey("VegasMode") || PlayerPrefs.GetInt("VegasMode") == 1;
       }
       set 
       { 
           PlayerPrefs.SetInt("VegasMode",value? 1 : 0);
       }
    }

     public static int numberOfTypes
    {
        get
        {
            // As with the style, a 0 or a missing key reads as 2, so a stored 0 cannot be kept.
            if(PlayerPrefs.GetInt("NumberOfTypes") == 0)
            {
                return 2;
            }
            else
            {
                return PlayerPrefs.GetInt("NumberOfTypes");
            }
        }
        set
        {
             PlayerPrefs.SetInt("NumberOfTypes", value);
        }
    }

     /// <summary>
     /// Held in memory only; it is never written to PlayerPrefs.
     /// </summary>
     public static TypePile.ModeType currentModeType;

      public static bool inactiveCardShadow
    {
        get 
        {
            return !PlayerPrefs.HasKey("InactiveCardShadow") || PlayerPrefs.GetInt("InactiveCardShadow") == 1;
       }
       set 
       { 
           PlayerPrefs.SetInt("InactiveCardShadow",value? 1 : 0);
       }
    }

    public static void AddUnseenCards(List<string> codes)
    {
        List<string> newCodes = LoadUnseenCards();
        newCodes.AddRange(codes);

        // Distinct drops repeated codes and keeps each code's first position, so adding the same
        // code twice stores it once.
        newCodes = newCodes.Distinct().ToList();

        PlayerPrefs.SetString("UnseenCards", JsonUtility.ToJson(new UnseenCards(newCodes)));
    }

    public static void DeleteUnseenCards(List<string> codes)
    {
        List<string> newCodes = LoadUnseenCards();
        // Removes every stored copy of each given code; codes that are not stored are ignored.
        newCodes.RemoveAll(p => codes.Contains(p));

        PlayerPrefs.SetString("UnseenCards", JsonUtility.ToJson(new UnseenCards(newCodes)));
    }

    public static List<string> LoadUnseenCards()
    {
        // Seeds an empty JSON list on first use, so FromJson always has a value to parse.
        if(!PlayerPrefs.HasKey("UnseenCards"))
        {
            PlayerPrefs.SetString("UnseenCards", JsonUtility.ToJson(new UnseenCards(new List<string>())));
        }
        return JsonUtility.FromJson<UnseenCards>(PlayerPrefs.GetString("UnseenCards")).unseedCards;
    }

    public static bool tutorialKlondike
    {
       get 
       {

           return !PlayerPrefs.HasKey("TutorialKlondike") || PlayerPrefs.GetInt("TutorialKlondike") == 1; 
       }
       set 
       {
           PlayerPrefs.SetInt("TutorialKlondike",value? 1 : 0);
            // This check runs after the write and goes through the getters. Once all three flags
            // are off, the global flag becomes 0, but turning one back on does not restore it.
            if(!tutorialSpider && !tutorialKlondike && !tutorialFreeCell)
            {
                PlayerPrefs.SetInt("Tutorial",0);
            }
       }

    }
    
    public static bool tutorialSpider
     {
       get 
       {
           return !PlayerPrefs.HasKey("TutorialSpider") || PlayerPrefs.GetInt("TutorialSpider") == 1; 
       }
       set 
       { 
           PlayerPrefs.SetInt("TutorialSpider",value? 1 : 0);
           // Same rule as the Klondike setter.
           if(!tutorialSpider && !tutorialKlondike && !tutorialFreeCell)
            {
                PlayerPrefs.SetInt("Tutorial",0);
            }
       }
    }

    public static bool tutorialFreeCell
    {
       get 
       {
           return !PlayerPrefs.HasKey("TutorialFreeCell") || PlayerPrefs.GetInt("TutorialFreeCell") == 1; 
       }
       set 
       { 
           PlayerPrefs.SetInt("TutorialFreeCell",value? 1 : 0);
           // Same rule as the Klondike setter.
           if(!tutorialSpider && !tutorialKlondike && !tutorialFreeCell)
            {
                PlayerPrefs.SetInt("Tutorial",0);
            }
       }
    }

    public static void loadConfiguration()
    {

        // The volume is either full or muted, with nothing in between.
        AudioListener.volume = audio? 1 : 0;
    }


}
