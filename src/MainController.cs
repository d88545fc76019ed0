/*
 * Wires one game session: from the mode it builds a card-to-view map shared by the pile
 * controllers, creates the view, score, history, prize, menu and ad controllers, and connects them
 * through events. Model updates from the moderator redraw the piles, check tutorial missions and
 * then update history, score and prize coins; track updates and orientation changes only redraw.
 * On game completion it saves a record, grants bonus coins, counts a win and credits win missions
 * for the current mode type. Construction order matters because later controllers take earlier
 * ones as arguments.
 */
using System.Collections.Generic;
using UnityEngine;

public class MainController {
	//  View Controllers
	public ModeratorController moderatorController;
	public BoardController boardController;
	public DrawController drawController;
	public AzController azController;
	public DiscardController discardController;
	public AuxiliaryController auxiliaryController;
	public TrackController trackController;
	public ScreenController screenController;
	public PrizeCoinController prizeCoinController;
	public MenuController menuController;
	public HistoryController historyController;
	public ScoreboardController scoreboardController;
	public TutorialController tutorialController;
    WinController winController;
    ShadowController shadowController;
	HelperGameController helperGameController;
	RateUsController rateUsController;
	AdsController adsController;
	public InputController inputController;
	public DebugController debugController;


	/// <summary>
	/// Set once the stock is first found empty, so each of these two stock tutorial missions is
	/// credited at most once per instance.
	/// </summary>
	public bool blockMission_Tutorial_Klondike_Freecell_AllUpCardsInStock = false;
	public bool blockMission_Tutorial_Spider_UseAllCardsInStock = false;

	public MainController(Mode mode) {
		AchievementsController.UnlockAchievement ("ACHIEVEMENT_ID_1");
		SoundsMenuController.Initialize ();
		// Built once and passed to each card-view controller, so every card maps to one view
		// object across all piles.
		Dictionary<Card, GameObject> deckViewMap = CardViewHelper.CreateDeckViewMap (mode.deck.deck, GlobalSettings.styleDeck);
		inputController = new InputController ();
		debugController = new DebugController (mode);
		// Create view Controllers
		boardController = new BoardController (mode, deckViewMap, GlobalSettings.cardAnimation);
		drawController = new DrawController (mode, deckViewMap, GlobalSettings.cardAnimation);
		discardController = new DiscardController (mode, deckViewMap, GlobalSettings.cardAnimation);
		azController = new AzController (mode, deckViewMap, GlobalSettings.cardAnimation);
		auxiliaryController = new AuxiliaryController (mode, deckViewMap, false);
		helperGameController = new HelperGameController ();
		// The moderator and track controllers receive the spot views of the board, draw, Az and
		// auxiliary piles, so those four controllers must already exist; the draw pile gives a
		// single spot, wrapped in a list.
		moderatorController = new ModeratorController (mode, deckViewMap, new Dictionary<TypePile.PileType, List<GameObject>> () {
			{ TypePile.PileType.Board, boardController.spotCardView },
			{ TypePile.PileType.Draw, new List<GameObject>{ drawController.spotCardView } },
			{ TypePile.PileType.Az, azController.spotCardView },
            { TypePile.PileType.Auxiliary, auxiliaryController.spotCardView }
		});


		trackController = new TrackController (mode, deckViewMap, new Dictionary<TypePile.PileType, List<GameObject>> () {
			{ TypePile.PileType.Board, boardController.spotCardView },
			{ TypePile.PileType.Draw, new List<GameObject>{ drawController.spotCardView } },
			{ TypePile.PileType.Az, azController.spotCardView },
			{ TypePile.PileType.Auxiliary, auxiliaryController.spotCardView }
		}, helperGameController);

		prizeCoinController = new PrizeCoinController (mode, deckViewMap.Count);
        shadowController = new ShadowController(mode, deckViewMap);
		adsController = new AdsController ();
		historyController = new HistoryController (mode, helperGameController);
		// The scoreboard depends on the history, track and ads controllers, and rate-us depends on
		// the screen controller, so those are built first.
		scoreboardController = new ScoreboardController (mode, historyController, trackController, adsController);
        winController = new WinController();
        menuController = new MenuController (mode, winController);
		screenController = new ScreenController();
		tutorialController = new TutorialController ();
		rateUsController = new RateUsController (screenController);

		trackController.UpdatedModel += (object o, System.EventArgs e) => UpdateView();
		screenController.ChangedOrientation += (object o, EventOrientation e) => UpdateView();
        // Handlers on one event run in the order they were added, so the piles are redrawn and
        // missions checked before the second handler updates history, score and prize coins.
        moderatorController.UpdatedModel+= (object o, System.EventArgs e) => {
            UpdateView();
			Missions (mode);
		};
		moderatorController.UpdatedModel += (object o, System.EventArgs e) => {
			UpdateDataScoreBoardandPrize();
		};
		prizeCoinController.PrizeCoinEvent += (object o, System.EventArgs e) => { 
			ManagerStore.dataStore.coins ++;
			ManagerStore.SaveStore ();
		};
		menuController.ResetOption += (object o, System.EventArgs e) => { 			
			AdsController.Destroy ();
		};
		menuController.HomeOption += (object o, System.EventArgs e) => { 			
			AdsController.Destroy ();
		};

		inputController.EscapeTouch += (object o, System.EventArgs e) => {
			menuController.Menu ();
		};

		mode.GameCompleted += (object o, System.EventArgs e) => {
			AdsController.Destroy ();
			UpdateDataScoreBoardandPrize();
			winController.GenerateUI (scoreboardController);
			rateUsController.GenerateUI ();

			// Tops coin prizes up to four per win, e.g. 1 prize coin taken gives 3 bonus coins;
			// with 4 or more taken the bonus is zero.
			int bonusPrizeCoin = Mathf.Max(0, 4 - prizeCoinController.countCoins);
			 
			// The record, the bonus coins and the won-game count are all written by the one
			// SaveStore call that follows.
			ManagerStore.SaveGameRecord (new GamePlayRecord () { date = TimeManager.instance.getTime (), score = scoreboardController.points });
			ManagerStore.dataStore.coins += bonusPrizeCoin;
			ManagerStore.AddOneAccountWonGames ();
			ManagerStore.SaveStore ();

			int time = scoreboardController.time;
			int movements = scoreboardController.movements;
			int hintsUsed = trackController.hintsUsed;
			
			// Win missions by mode type. Time is compared against 180 and 420, so a Klondike win
			// at time 150 credits both time missions, and a win at 300 credits only the 420 one.
			switch(GlobalSettings.currentModeType){
				case TypePile.ModeType.Klondike : 
					if (time <= 3 * 60) 
						Mission.MissionHelper.AddValueMission (Mission.MissionEnum.KlondikeMode_Win3Minutes, 1);

					if (time <= 7 * 60) 
						Mission.MissionHelper.AddValueMission (Mission.MissionEnum.KlondikeMode_Win7Minutes, 1);
					
					if (movements <= 150)
						Mission.MissionHelper.AddValueMission (Mission.MissionEnum.KlondikeMode_WinInLess150Moves, 1);
					if (hintsUsed == 0)
						Mission.MissionHelper.AddValueMission (Mission.MissionEnum.KlondikeMode_Win3TimesWithoutHelp, 1);
					if (GlobalSettings.stealOneCard == false)
						Mission.MissionHelper.AddValueMission (Mission.MissionEnum.KlondikeMode_WinMode3Cards, 1);
					break;
				case TypePile.ModeType.Spider:
					if (time <= 7 * 60)
						Mission.MissionHelper.AddValueMission (Mission.MissionEnum.SpiderMode_Win7Minutes, 1);
					if (movements <= 200)
						Mission.MissionHelper.AddValueMission (Mission.MissionEnum.SpiderMode_WinInLess200Moves, 1);
					// Credited on every Spider win, with no condition.
					Mission.MissionHelper.AddValueMission (Mission.MissionEnum.SpiderMode_Win10GamesBeforeFinishWeekend, 1);	
					if(GlobalSettings.numberOfTypes == 2)
						Mission.MissionHelper.AddValueMission (Mission.MissionEnum.SpiderMode_WinMode2Suits, 1);
					break;
				case TypePile.ModeType.FreeCell:
					if (time <= 7 * 60)
						Mission.MissionHelper.AddValueMission (Mission.MissionEnum.FreeCellMode_Win7Minutes, 1);
					
					if (movements <= 120)
						Mission.MissionHelper.AddValueMission (Mission.MissionEnum.FreeCellMode_WinInLess120Moves, 1);
					
					Mission.MissionHelper.AddValueMission (Mission.MissionEnum.FreeCellModel_Win10GamesBeforeFinishWeekend, 1);	
					// freecellMaxUsed is tracked by the auxiliary controller during play; a value
					// of 3 or less credits the mission.
					if (auxiliaryController.freecellMaxUsed <= 3)
						Mission.MissionHelper.AddValueMission (Mission.MissionEnum.FreeCellMode_WinUsingOnly3Freecell, 1);	
					break;
			}	

			// General
			Mission.MissionHelper.AddValueMission (Mission.MissionEnum.GeneralMode_Win20GamesBeforeFinishWeekend, 1);	
			Mission.MissionHelper.AddValueMission (Mission.MissionEnum.GeneralMode_Win4TimesInARow, 1);
			if (hintsUsed == 0)
				Mission.MissionHelper.AddValueMission (Mission.MissionEnum.GeneralMode_WinWithoutHelp, 1);
		};
	}

    /// <summary>
    /// Redraws every pile controller plus the shadows. ignoreAnimation is passed only to the pile
    /// controllers, and every caller here uses the default false.
    /// </summary>
    void UpdateView(bool ignoreAnimation = false) {
		AchievementsController.UnlockAchievement ("ACHIEVEMENT_ID_2");
		AchievementsController.UnlockAchievement ("ACHIEVEMENT_ID_3");
        boardController.UpdateView(ignoreAnimation);
        drawController.UpdateView(ignoreAnimation);
        azController.UpdateView(ignoreAnimation);
        discardController.UpdateView(ignoreAnimation);
        auxiliaryController.UpdateView(ignoreAnimation);
        shadowController.UpdateView();
    }

	private void UpdateDataScoreBoardandPrize(){
		// The movement count and prize coin are generated only when the history reports that it
		// stored a new status, while points are recalculated on every call.
		bool addMovement = historyController.AddMemoryStatus ();

		if(addMovement)
		{
			scoreboardController.GenerateMovement ();
			prizeCoinController.GeneratePrizeCoin (historyController.LastMove ());
		}

		scoreboardController.CalculatePoints();
	}

	/// <summary>
	/// The last history entries already examined by the board and free-cell checks in Missions.
	/// </summary>
	public HistoryMovement lastHistoryBoard = null;
	public HistoryMovement lastHistoryFreeCell = null;

	void Missions(Mode mode){

		// For Klondike, the flag ends true only when every foundation column holds at least one
		// card: the loop resets it to false and stops at the first empty column, and it stays
		// false if there are no columns.
		if(GlobalSettings.currentModeType == TypePile.ModeType.Klondike)
		{
			bool empty = false;
			for(int i = 0; i < mode.deck.columnsAz.Count; i++)
			{
				if(mode.deck.columnsAz[i].cards.Count == 0)
				{
					empty = false;
					break;
				}
				empty = true;
			}
			if(empty)
				Mission.MissionHelper.AddValueMission (Mission.MissionEnum.Tutorial_Klondike_Freecell_4AsesInTheFoundationSpaces, 1);

			
			if(mode.deck.draw.cards.Count == 0 && blockMission_Tutorial_Klondike_Freecell_AllUpCardsInStock == false)
			{
				blockMission_Tutorial_Klondike_Freecell_AllUpCardsInStock = true;
				Mission.MissionHelper.AddValueMission (Mission.MissionEnum.Tutorial_Klondike_Freecell_AllUpCardsInStock, 1);
			}
		}

		// The latest history entry is used by both the board check and the free-cell check below.
		var history = historyController.LastMove ();
		// Handles each history entry once: lastHistoryBoard remembers the last entry checked so
		// repeated updates do not credit the same move twice.
		if((history != null && lastHistoryBoard == null) || (history != null && lastHistoryBoard.last != null && lastHistoryBoard.last != history.last))
		{
			lastHistoryBoard = history;
			Deck _new = history.last;
			Deck old = history.old;

			// Credits at most one board mission per move, because the loop stops at the first
			// board column that was empty before the move and has cards after it.
			for(int i = 0; i < old.columnsBoard.Count; i ++){
				if(old.columnsBoard[i].cards.Count == 0 && _new.columnsBoard[i].cards.Count != 0)
				{
					Mission.MissionHelper.AddValueMission (Mission.MissionEnum.Tutorial_General_50NewColumnsInAnEmptySpace, 1);
					break;
				}
			}	
		}

			
		switch(GlobalSettings.currentModeType){
			case TypePile.ModeType.Klondike : 
			break;
			case TypePile.ModeType.Spider:
				// stock
				if(mode.deck.draw.cards.Count == 0 && blockMission_Tutorial_Spider_UseAllCardsInStock == false)
				{
					Mission.MissionHelper.AddValueMission (Mission.MissionEnum.Tutorial_Spider_UseAllCardsInStock, 1);
					blockMission_Tutorial_Spider_UseAllCardsInStock = true;
				}
				break;

			case TypePile.ModeType.FreeCell:

				// A separate marker from lastHistoryBoard, so the board check above does not stop
				// this free-cell check.
				if((history != null && lastHistoryFreeCell == null) || (history != null && lastHistoryFreeCell.last != null && lastHistoryFreeCell.last != history.last))
				{
					lastHistoryFreeCell = history;
					Deck _new = history.last;
					Deck old = history.old;

					// There is no break here, so each free cell whose card count grew between the
					// old and new deck adds one; if two cells grew, it adds 2.
					for(int i = 0; i < old.columnsAuxiliary.Count; i ++){
						if(old.columnsAuxiliary[i].cards.Count < _new.columnsAuxiliary[i].cards.Count)
						{
							Mission.MissionHelper.AddValueMission (Mission.MissionEnum.Tutorial_FreeCell_Use100Freecell, 1);
						}
					}	
				}

			break;
		}
	}

}
