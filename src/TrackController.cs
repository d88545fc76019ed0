/*
 * Finds the legal moves for the current solitaire mode, scores and ranks them, and shows them one
 * at a time as an animated track between two scene objects. FindTrack picks a per-mode list of
 * source and target pile types. Execute walks that list, and FindSolution pairs each movable card
 * with every other pile's top card or empty slot. OrderSolutions then scores, filters and sorts
 * the result. The ranked list is rebuilt on construction and on every mode change, and ExecuteHint
 * cycles through it with indexHint. With hints enabled, a one-second coroutine shows a hint after
 * twelve idle seconds, and card presses pause or restart that count.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class TrackController : RootChild {
    public Button hints { get; set; }
    private Mode mode;
    /// <summary>
    /// Maps each model card to its scene object, which the track animation runs between.
    /// </summary>
    private Dictionary<Card, GameObject> cards;
    private TrackView trackView;
    /// <summary>
    /// Pile lists keyed by pile type, taken from the deck. Before searching,
    /// HintHelper.CastListPile turns each value into a list of piles.
    /// </summary>
    private Dictionary<TypePile.PileType, object> deckProperties;
    /// <summary>
    /// Scene objects for each pile slot, by pile type. FindSolution relies on index k here matching
    /// pile k of the same type.
    /// </summary>
    private Dictionary<TypePile.PileType, List<GameObject>> deckSpotView;
    /// <summary>
    /// Empty-slot description for each slot object, looked up when a target pile has no cards.
    /// </summary>
    public Dictionary<GameObject, SpotCard> deckSpot;

    public event System.EventHandler UpdatedModel;

    //TrackController Independent 
    public TrackController(Mode mode, Dictionary<Card, GameObject> cards, Dictionary<TypePile.PileType, List<GameObject>> deckSpotView, HelperGameController helperGameController) {
        // Game-screen setup: loads the pile data, builds the first hint list and wires the hint
        // button. It needs a scene object tagged Track that carries a TrackView.
        this.deckProperties = mode.deck.GetPropertiesByPileTypeAttribute();
        this.deckSpotView = deckSpotView;
        this.hintSolutions = new List<HintSolution>();
        this.deckSpot = HintHelper.DeckSpotLoad(deckSpotView, mode);
        this.mode = mode;
        this.cards = cards;
        this.trackView = GameObject.FindGameObjectWithTag("Track").GetComponent<TrackView>();

        // With hints on, releasing or auto-moving any card restarts the idle count and pressing
        // one pauses it. As a result, the automatic hint only fires while the player is idle.
        if (GlobalSettings.hintsGame) {
            foreach (KeyValuePair<Card, GameObject> c in cards) {
                c.Value.GetComponent<CardView>().ClickUp += PlayTrack;
                c.Value.GetComponent<CardView>().MoveAutomatic += PlayTrack;
                c.Value.GetComponent<CardView>().ClickDown += StopTrack;
            }
            StartCoroutine(TimerHint());
        }

        // Any model change makes the old hints stale, so they are rebuilt and cycling starts again
        // from the best-ranked move.
        this.mode.ChangedInformation += (object o, System.EventArgs e) => {
            this.indexHint = 0;
            this.hintSolutions = FindTrack();
        };

        hints = helperGameController.hintButton;
        hintSolutions = FindTrack();
        // Each press shows the next hint at once, resets the idle count through ActiveHint, adds
        // to hintsUsed and adds one to the hint-and-undo mission.
        hints.onClick.AddListener(() => {
            SoundsMenuController.MenuButton();
            ActiveHint();
            this.hintsUsed++;
            Mission.MissionHelper.AddValueMission(Mission.MissionEnum.Tutorial_General_Use100HintAndUndo, 1);
        });
    }

    //UnDo Hint TrackController
    public TrackController(Mode mode, Dictionary<TypePile.PileType, List<GameObject>> deckSpotView, Dictionary<Card, GameObject> cards, Card card) {
        // Undo setup: no view, button or timer is wired. The stored card limits Execute to sources
        // of the pile type that holds that card. hintSolutions stays empty, so results come only
        // from calling FindTrack.
        this.deckProperties = mode.deck.GetPropertiesByPileTypeAttribute();
        this.deckSpotView = deckSpotView;
        this.hintSolutions = new List<HintSolution>();
        this.deckSpot = HintHelper.DeckSpotLoad(deckSpotView, mode);
        this.card = card;
        this.mode = mode;
        this.cards = cards;
    }

    /// <summary>
    /// Ticks once per second for as long as the coroutine runs. When hints are active and at least
    /// twelve seconds have passed, ActiveHint shows a hint and zeroes time, so an idle player gets
    /// a hint every twelve seconds. While a card is held, time keeps counting, and PlayTrack zeroes
    /// it on release.
    /// </summary>
    private IEnumerator TimerHint() {
        hintStatus = true;
        while (true) {
            yield return new WaitForSeconds(1);
            time += 1;
            if (this.hintStatus && GlobalSettings.hintsGame) {
                if (time >= 12) {
                    ActiveHint();
                }
            }

        }
    }

    /// <summary>
    /// Seconds since the last hint or the last card release.
    /// </summary>
    private float time = 0;
    /// <summary>
    /// False between a card press and its release.
    /// </summary>
    private bool hintStatus;

    /// <summary>
    /// Current ranked hints, best first.
    /// </summary>
    private List<HintSolution> hintSolutions;
    /// <summary>
    /// Position of the next hint to show; it wraps to 0 after the last one.
    /// </summary>
    private int indexHint;
    /// <summary>
    /// Count of hint-button presses.
    /// </summary>
    public int hintsUsed;

    /// <summary>
    /// Each mode lists its source pile types in search order, each with its allowed target types.
    /// For example, Klondike searches Discard, then Board, then Az, and Az may only move to Board.
    /// With filterSolutions false, every scored candidate is returned instead of the pruned list.
    /// Unknown modes get no hints.
    /// </summary>
    public List<HintSolution> FindTrack(bool filterSolutions = true) {

        switch (GlobalSettings.currentModeType) {

            case TypePile.ModeType.Klondike:
                return Execute(new List<OrderExecute>
                {
                new OrderExecute ( ){type = TypePile.PileType.Discard, toTypes = new List<TypePile.PileType>{TypePile.PileType.Az, TypePile.PileType.Board} },
                new OrderExecute (){type = TypePile.PileType.Board, toTypes = new List<TypePile.PileType>{TypePile.PileType.Az, TypePile.PileType.Board} },
                new OrderExecute (){type = TypePile.PileType.Az, toTypes = new List<TypePile.PileType>{ TypePile.PileType.Board} }
                }
                , filterSolutions);

            case TypePile.ModeType.FreeCell:
                return Execute(new List<OrderExecute>
                {
                new OrderExecute (){type = TypePile.PileType.Board, toTypes = new List<TypePile.PileType>{TypePile.PileType.Az, TypePile.PileType.Board, TypePile.PileType.Auxiliary} },
                new OrderExecute (){type = TypePile.PileType.Auxiliary, toTypes = new List<TypePile.PileType>{ TypePile.PileType.Az, TypePile.PileType.Board} }
                }
                , filterSolutions);

            case TypePile.ModeType.Spider:
                return Execute(new List<OrderExecute>
                {
                new OrderExecute (){type = TypePile.PileType.Board, toTypes = new List<TypePile.PileType>{ TypePile.PileType.Board} }
                }
                , filterSolutions);

            default:
                return new List<HintSolution>();

        }

    }

    /// <summary>
    /// For each source type and each of its target types, collects candidates from FindSolution,
    /// then scores and orders them all at once. In undo mode, a source type is skipped unless it is
    /// the pile type where the stored card currently sits.
    /// </summary>
    private List<HintSolution> Execute(List<OrderExecute> orderExecute, bool filterSolutions) {
        List<HintSolution> ListMovement = new List<HintSolution>();
        for (int i = 0; i < orderExecute.Count; i++) {

            object ListObjectA = deckProperties[orderExecute[i].type];

            //UnDo Hint
            if (this.card != null) {

                DeckRelationshipInformation relationship = ModeHelper.DeckInformation(mode.deck, this.card, null);
                TypePile.PileType oPile = relationship.pileTypeOrigin;

                if (oPile != orderExecute[i].type) {
                    continue;
                }
            }
            for (int j = 0; j < orderExecute[i].toTypes.Count; j++) {

                object ListObjectB = deckProperties[orderExecute[i].toTypes[j]];

                ListMovement.AddRange(this.FindSolution(
                    HintHelper.CastListPile(ListObjectA),
                    orderExecute[i].type,
                    HintHelper.CastListPile(ListObjectB),
                    orderExecute[i].toTypes[j]));



            }

        }

        return OrderSolutions(ListMovement, filterSolutions);
    }

    /// <summary>
    /// Pairs every card that HintHelper.FindMovement allows to move in each source pile with each
    /// target pile. An empty target is checked against its SpotCard and recorded with toCard null
    /// and spot set. A non-empty target is checked against its top card. fromIndex marks where the
    /// moved run starts, so scoring treats the cards from fromIndex to the end as moving together.
    /// </summary>
    private List<HintSolution> FindSolution(
                                List<Pile> segment,
                                TypePile.PileType segmentType,
                                List<Pile> segmentExplorer,
                                TypePile.PileType segmentExplorerType, Card card = null) {
        List<HintSolution> ListMovement = new List<HintSolution>();

        for (int i = 0; i < segment.Count; i++) {

            List<Card> FromListCards = segment[i].cards;
            for (int j = 0; j < FromListCards.Count; j++) {

                if (HintHelper.FindMovement(FromListCards[j])) {
                    for (int k = 0; k < segmentExplorer.Count; k++) {
                        List<Card> ListHeaderCards = segmentExplorer[k].cards;
                        if (ListHeaderCards.Count == 0) {
                            // The slot lookup depends on deckSpotView listing slots in the same
                            // order as the piles.
                            SpotCard spot = this.deckSpot[this.deckSpotView[segmentExplorerType][k]];
                            // Same type and same index means source and target are the same pile,
                            // so that pairing is skipped.
                            if (segmentType != segmentExplorerType || k != i) {

                                if (HintHelper.IsCorrectMovement(FromListCards[j], spot)) {
                                    ListMovement.Add(new HintSolution {
                                        fromIndex = j,
                                        fromCardObject = this.cards[FromListCards[j]],
                                        toCardObject = this.deckSpotView[segmentExplorerType][k],
                                        fromListCards = FromListCards,
                                        toListCards = ListHeaderCards,
                                        toType = segmentExplorerType,
                                        fromType = segmentType,
                                        fromCard = FromListCards[j],
                                        toCard = null,
                                        spot = spot

                                    });
                                }

                            }

                        } else {
                            if (segmentType != segmentExplorerType || k != i) {

                                if (HintHelper.IsCorrectMovement(FromListCards[j], ListHeaderCards[ListHeaderCards.Count - 1])) {
                                    ListMovement.Add(new HintSolution {
                                        fromIndex = j,
                                        fromCardObject = this.cards[FromListCards[j]],
                                        fromListCards = FromListCards,
                                        toListCards = ListHeaderCards,
                                        toCardObject = this.cards[ListHeaderCards[ListHeaderCards.Count - 1]],
                                        toType = segmentExplorerType,
                                        fromType = segmentType,
                                        fromCard = FromListCards[j],
                                        toCard = ListHeaderCards[ListHeaderCards.Count - 1],
                                        spot = null

                                    });
                                }
                            }
                        }
                    }
                }
            }
        }
        return ListMovement;
    }

    /// <summary>
    /// Scores the candidates for the current mode, drops the zero-score and redundant ones, and
    /// sorts the rest by value, highest first. ListMovement copies the list before any removal but
    /// holds the same HintSolution objects. So with filterSolutions false, every candidate is
    /// returned carrying the scores set here.
    /// </summary>
    public List<HintSolution> OrderSolutions(List<HintSolution> solutions, bool filterSolutions) {

        List<HintSolution> ListMovement = new List<HintSolution>(solutions);

        switch (GlobalSettings.currentModeType) {

            case TypePile.ModeType.Klondike:
                this.AddPointByMoveKlondike(solutions);
                // Drops a move to Board when a higher-scored Board move exists from the same
                // source list with a card of the same suit and colour. This keeps only the best
                // such move per source column.
                solutions.RemoveAll(p =>
                solutions.FirstOrDefault(q => q.value > p.value && p.fromCard.suit == q.fromCard.suit && p.fromCard.color == q.fromCard.color && q.toType == TypePile.PileType.Board && p.fromListCards == q.fromListCards) != null
                && p.toType == TypePile.PileType.Board);

                solutions.RemoveAll(p => p.value == 0);

                break;

            case TypePile.ModeType.FreeCell:

                this.AddPointByMoveFreecell(solutions);
                solutions.RemoveAll(p => p.value == 0);

                // Keeps only the first of several foundation moves for the same card. The j--
                // re-checks the element that shifts into the removed position.
                for (int i = 0; i < solutions.Count; i++) {
                    for (int j = i + 1; j < solutions.Count; j++) {
                        if (solutions[i].fromCard == solutions[j].fromCard
                        && solutions[i].toType == solutions[j].toType && solutions[i].toType == TypePile.PileType.Az) {
                            solutions.Remove(solutions[j]);
                            j--;
                        }
                    }
                }

                // Sets fixed scores: 5 for a move to a free cell and 4 for a move to an empty
                // column. The objects are shared with solutions, so surviving entries of these
                // kinds carry these values in the filtered result too.
                for (int i = 0; i < ListMovement.Count; i++) {

                    if (ListMovement[i].toType == TypePile.PileType.Auxiliary) { ListMovement[i].value = 5; }
                    if (ListMovement[i].toType == TypePile.PileType.Board && ListMovement[i].toCard == null) { ListMovement[i].value = 4; }

                }

                break;

            case TypePile.ModeType.Spider:

                this.AddPointByMoveSpider(solutions);
                solutions.RemoveAll(p =>
solutions.FirstOrDefault(q => q.value > p.value && p.fromCard.suit == q.fromCard.suit && p.fromCard.color == q.fromCard.color && q.toType == TypePile.PileType.Board && p.fromListCards == q.fromListCards) != null
&& p.toType == TypePile.PileType.Board);
                solutions.RemoveAll(p => p.value == 0);

                break;

            default:
                break;

        }
        return filterSolutions ? solutions.OrderByDescending(o => o.value).ToList() : ListMovement.OrderByDescending(o => o.value).ToList();
    }

    /// <summary>
    /// Spider scoring: builds the column as it would look after the move (target cards plus the
    /// moved run) and scores it by both same-colour and alternating-colour runs. Moves to an empty
    /// column score 0. When the moved card matches the target's suit and colour, the move earns
    /// 5000 plus the new column score, but only if it lengthens the same-colour run. Any other move
    /// scores the new column value, and only when that beats the source column.
    /// </summary>
    public void AddPointByMoveSpider(List<HintSolution> solutions) {

        for (int i = 0; i < solutions.Count; i++) {
            List<Card> copyListCards = new List<Card>();
            copyListCards.AddRange(solutions[i].toListCards);
            for (int j = solutions[i].fromIndex; j < solutions[i].fromListCards.Count; j++) {
                copyListCards.Add(solutions[i].fromListCards[j]);
            }


            int valueCopyListCard = this.CalculatePointColumnReal(copyListCards) + this.CalculatePointColumn(copyListCards);
            int valueFromCard = this.CalculatePointColumnReal(solutions[i].fromListCards) + this.CalculatePointColumn(solutions[i].fromListCards);

            if (solutions[i].fromType == TypePile.PileType.Board && solutions[i].toType == TypePile.PileType.Board && solutions[i].toCard == null) {
                solutions[i].value = 0;
            } else if (solutions[i].fromCard.suit == solutions[i].toCard.suit && solutions[i].fromCard.color == solutions[i].toCard.color) {
                if (CalculatePointColumnReal(solutions[i].fromListCards) < CalculatePointColumnReal(copyListCards)) {
                    solutions[i].value = 5000 + valueCopyListCard;
                } else {
                    solutions[i].value = 0;
                }
            } else if (valueFromCard < valueCopyListCard) {
                solutions[i].value = valueCopyListCard;
            } else {
                solutions[i].value = 0;

            }

        }
    }

    /// <summary>
    /// Klondike scoring: a move to Az gets 5000 added, any other move from Discard is fixed at 50,
    /// and a move to an empty Board column scores 0 when it moves the whole pile (fromIndex 0).
    /// </summary>
    public void AddPointByMoveKlondike(List<HintSolution> solutions) {
        for (int i = 0; i < solutions.Count; i++) {
            List<Card> copyListCards = new List<Card>();
            copyListCards.AddRange(solutions[i].toListCards);

            for (int j = solutions[i].fromIndex; j < solutions[i].fromListCards.Count; j++) {
                copyListCards.Add(solutions[i].fromListCards[j]);
            }

            // Example: a red 6 moved onto a face-up black 7 that sits on a face-up red 8 gives two
            // alternating pairs at the top, so 200 points become 500.
            int valueCopyListCard = this.CalculatePointColumn(copyListCards);
            int valueFromCard = this.CalculatePointColumn(solutions[i].fromListCards);

            if (solutions[i].fromType == TypePile.PileType.Az) {
                solutions[i].value = 0;  //Eliminate moves from AZ to Board
            } else if (solutions[i].fromType == TypePile.PileType.Board && solutions[i].toType == TypePile.PileType.Board && solutions[i].toCard == null) {
                // A partial run moved to an empty column scores its own run value. If the moved
                // cards form no scored run, as with a single card, it scores 100.
                solutions[i].value = ((solutions[i].fromIndex == 0) ? 0 : (valueCopyListCard == 0 ? 100 : valueCopyListCard)); // FromBoard to Board with null card
            } else if (solutions[i].fromType == TypePile.PileType.Discard && solutions[i].toType != TypePile.PileType.Az) {
                solutions[i].value = 50;
            } else if (solutions[i].toType == TypePile.PileType.Az) {
                solutions[i].value += 5000;//Max Movement
            } else if (valueFromCard < valueCopyListCard) {

                solutions[i].value = valueCopyListCard; //Best Movement between Columns
            } else {
                solutions[i].value = 0;
            }

        }
    }

    /// <summary>
    /// FreeCell scoring: a move out of a free cell gets 5000 added, even when it goes to a
    /// foundation, except to an empty column, which scores 0. Other foundation moves get 10000
    /// added. Column moves score the new column value when it beats the source column, and 0
    /// otherwise.
    /// </summary>
    private void AddPointByMoveFreecell(List<HintSolution> solutions) {

        for (int i = 0; i < solutions.Count; i++) {
            List<Card> copyListCards = new List<Card>();
            copyListCards.AddRange(solutions[i].toListCards);
            for (int j = solutions[i].fromIndex; j < solutions[i].fromListCards.Count; j++) {
                copyListCards.Add(solutions[i].fromListCards[j]);
            }


            int valueCopyListCard = this.CalculatePointColumn(copyListCards);
            int valueFromCard = this.CalculatePointColumn(solutions[i].fromListCards);

            if ((solutions[i].fromType == TypePile.PileType.Auxiliary && solutions[i].toType == TypePile.PileType.Board && solutions[i].toCard == null)) {
                solutions[i].value = 0;  //Eliminate moves from Auxiliary to Board to an empty column
            } else if (solutions[i].fromType == TypePile.PileType.Auxiliary) {
                solutions[i].value += 5000;//Max Movement
            } else if (solutions[i].toType == TypePile.PileType.Az) {
                solutions[i].value += 10000; //Max Movement
            } else if (valueFromCard < valueCopyListCard) {
                solutions[i].value = valueCopyListCard; //Best Movement between Columns
            } else {
                solutions[i].value = 0;
            }
        }
    }

    /// <summary>
    /// Scores the run at the end of a list. It walks down from the last card while each card has
    /// the other colour, is one lower than the card beneath it, and that card is face up, adding
    /// 100 per pair. A non-zero total becomes twice itself plus 100. For example, one pair gives
    /// 300, two pairs give 500, and fewer than two cards give 0.
    /// </summary>
    private int CalculatePointColumn(List<Card> cards) {

        int points = 0;
        for (int i = cards.Count - 1; i > 0; i--) {

            if (cards[i].color != cards[i - 1].color && cards[i].value == cards[i - 1].value - 1 && cards[i - 1].isFaceUp) {
                points += 100;
            } else {
                break;
            }
        }

        return (points == 0) ? points : points + points + 100;
    }

    /// <summary>
    /// Same walk as CalculatePointColumn but requires equal colours, so it measures the same-colour
    /// run that Spider scoring uses.
    /// </summary>
    private int CalculatePointColumnReal(List<Card> cards) {

        int points = 0;
        for (int i = cards.Count - 1; i > 0; i--) {

            if (cards[i].color == cards[i - 1].color && cards[i].value == cards[i - 1].value - 1 && cards[i - 1].isFaceUp) {
                points += 100;
            } else {
                break;
            }
        }

        return (points == 0) ? points : points + points + 100;
    }


    /// <summary>
    /// Bound to card presses: pauses the automatic hint.
    /// </summary>
    private void StopTrack(object o, System.EventArgs e) {
        this.hintStatus = false;
    }

    /// <summary>
    /// Bound to card releases and automatic moves: resumes the automatic hint and restarts the
    /// twelve-second count.
    /// </summary>
    private void PlayTrack(object o, System.EventArgs e) {
        this.hintStatus = true;
        this.time = 0;

    }
    private void ActiveHint() {
        this.time = 0;
        this.ExecuteHint();
    }
    /// <summary>
    /// Builds a mode-specific advice text from the empty free cells and empty columns. The text is
    /// shown only when no hint exists.
    /// </summary>
    private void ExecuteHint() {
        try {
            string complementMessage = string.Empty;
            switch (GlobalSettings.currentModeType) {
                case TypePile.ModeType.FreeCell:
                    if (mode.deck.columnsAuxiliary.FirstOrDefault(p => p.cards.Count == 0) != null) {
                        complementMessage += "Use the free cells to unlock more movements";
                    }
                    if (mode.deck.columnsBoard.FirstOrDefault(p => p.cards.Count == 0) != null) {
                        complementMessage += (complementMessage == string.Empty) ? "Move a card or stack of cards to an empty column" : " or move a card or stack of cards to an empty column";
                    }
                    break;
                case TypePile.ModeType.Spider:
                    if (mode.deck.columnsBoard.FirstOrDefault(p => p.cards.Count == 0) != null) {
                        complementMessage += "Move a card or stack of cards to an empty column";
                    }
                    break;
            }

            // With no hints, shows the advice for three seconds, or "No movements left" when there
            // is no advice.
            if (hintSolutions.Count == 0) {
                ViewController.GenerateGlobalMessage().Message(new List<Message> { new Message { text = complementMessage == string.Empty ? "No movements left" : complementMessage, duration = 3 } }).Show(false, 3);
                return;
            }

            // While a track animation runs, the request is ignored and indexHint does not advance.
            if (trackView.activeInterpolation) {
                return;
            }
            trackView.ActiveTrack(hintSolutions[indexHint].fromCardObject, hintSolutions[indexHint].toCardObject);
            // Wraps after the last hint; for example, with 3 hints the shown order is 0, 1, 2, 0.
            indexHint = (this.hintSolutions.Count == indexHint + 1) ? 0 : indexHint + 1;

        } catch (System.Exception) {
            // Any failure restarts cycling from the first hint.
            this.indexHint = 0;

        }
    }



    //UndoTrack
    private Card card;
}
