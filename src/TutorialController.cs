/*
 * Shows a paged tutorial panel for the current solitaire mode when that mode's tutorial flag or
 * the general tutorial flag is set. The constructor decides whether to show it and clears only the
 * per-mode flag. A mode's tutorial therefore appears once, unless the general flag stays on.
 * GenerateUI instantiates the panel, finds its text and buttons by child position, and wires next,
 * back and close. SetTextContent draws the page chosen from the list that LoadTexts returns for
 * the mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class TutorialController {
    public TutorialController() {
        switch (GlobalSettings.currentModeType) {

            case TypePile.ModeType.Spider:
                // The Spider flag is cleared before showing, so later Spider games skip the
                // tutorial unless GlobalSettings.tutorial is set.
                if (GlobalSettings.tutorialSpider || GlobalSettings.tutorial) {

                    if (GlobalSettings.tutorialSpider) { GlobalSettings.tutorialSpider = false; }

                    this.GenerateUI();
                }
                break;

            case TypePile.ModeType.FreeCell:
                // Same rule for FreeCell: only its own flag is cleared.
                if (GlobalSettings.tutorialFreeCell || GlobalSettings.tutorial) {

                    if (GlobalSettings.tutorialFreeCell) { GlobalSettings.tutorialFreeCell = false; }

                    this.GenerateUI();
                }
                break;

            case TypePile.ModeType.Klondike:
                // Same rule for Klondike: only its own flag is cleared.
                if (GlobalSettings.tutorialKlondike || GlobalSettings.tutorial) {

                    if (GlobalSettings.tutorialKlondike) { GlobalSettings.tutorialKlondike = false; }

                    this.GenerateUI();
                }
                break;
        }

    }

    private void GenerateUI() {

        // The panel is rendered by the camera tagged MainCamera.
        GameObject tutorial = ViewController.GetPrefab("Prefab/UI/Tutorial/Tutorial");
        tutorial.GetComponent<Canvas>().worldCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();

        this.texts = this.LoadTexts();
        // Controls are found by child position, so reordering the prefab hierarchy breaks these
        // lookups. Child 1 holds a text group (page label, content) and a button group (close,
        // back, next).
        this.textPag = tutorial.transform.GetChild(1).GetChild(0).GetChild(1).GetComponent<Text>();
        this.textContent = tutorial.transform.GetChild(1).GetChild(0).GetChild(2).GetComponent<Text>();
        this.buttonNext = tutorial.transform.GetChild(1).GetChild(1).GetChild(2).GetComponent<Button>();
        this.buttonBack = tutorial.transform.GetChild(1).GetChild(1).GetChild(1).GetComponent<Button>();
        this.buttonClose = tutorial.transform.GetChild(1).GetChild(1).GetChild(0).GetComponent<Button>();
        // Starts on the first page; indexText holds the page currently shown.
        this.SetTextContent(this.indexText = 0);
        this.buttonNext.onClick.AddListener(() => {
            // Next wraps from the last page to the first; for example, on page 7 of 7 it shows
            // page 1.
            if (++this.indexText >= this.texts.Count) { this.indexText = 0; }
            this.SetTextContent(this.indexText);
        });

        this.buttonBack.onClick.AddListener(() => {
            // Back wraps from the first page to the last.
            if (--this.indexText < 0) { this.indexText = this.texts.Count - 1; }
            this.SetTextContent(this.indexText);
        });

        this.buttonClose.onClick.AddListener(() => {
            // Closing only destroys the panel object.
            GameObject.Destroy(tutorial);
        });
    }

    /// <summary>
    /// Writes the page label as "n / total", for example "1 / 7" on Spider's first page. With no
    /// pages, the label reads "1 / 0" and the content is cleared instead of indexing an empty list.
    /// </summary>
    private void SetTextContent(int indexText) {
        this.textPag.text = (indexText + 1) + " / " + this.texts.Count;

        if (this.texts.Count != 0) {
            this.textContent.text = this.texts[indexText];
        } else {
            this.textContent.text = string.Empty;
        }
    }

    /// <summary>
    /// Returns the pages for the current mode: 7 for Spider, 9 for Klondike, 10 for FreeCell and
    /// none for any other mode.
    /// </summary>
    private List<string> LoadTexts() {
        switch (GlobalSettings.currentModeType) {
            case TypePile.ModeType.Spider:
                return new List<string> {
                                "To win Spider Solitaire you must clean all the cards from the table by building stacks of cards. Each stack must be place in descending order, from king to ace.",
                                "To complete a stack of cards you must place each card of the same suit on top of the next one. Completed stacks would be removed automatically so you have more space on the table.",
                                "In Spider, the highest cards are kings and the lowest cards are aces. Each stack of cards must begin with a king and end with an ace, following a descending order.",
                                "If you are playing with more than one suit, you can mix different suits in the same sequence, but remember that a stack of cards would only be considered completed if it holds the same suit.",
                                "You can place any card or sequential stacks in empty columns. The number of cards you can move has no limitations!",
                                "If you have no movements left, just tap one of the stockpiles in the lower-right corner to deal another row of cards. Attention!! You can only deal a new row if there is no empty columns.",
                                "Remember, you can only play a card into a pile if it is the next card in the sequence. Follow the descending order, from king to ace."
                                };
            case TypePile.ModeType.Klondike:

                return new List<string> {
                                "To win Klondike Solitaire you must built all four suits up from ace to king. Each stack can only hold one suit.",
                                "In Klondike, the lowest card are aces and the highest are kings. Each foundation stack must begin with an ace and end with a king.",
                                "Below the foundation piles you can move cards from one column to another. But remember, you must place the cards in descending order and alternate them between colors.\n\nE.g. you can move a black 2 on a red 3, but not a black 2 on a black 3.",
                                "In Klondike, besides moving a single card, you can move sequential stacks of cards between columns. Just tap or drag the highest card in the sequence and place them all into another column.",
                                "If you find an empty column, you can place a king or any sequential stack that has a king at its head.",
                                "If you have no movements left, tap the deck in the upper-left corner to deal more cards. If you get to the end of the deck, you can deal it repeatedly by tapping the empty deck space until you have no cards left.",
                                "Remember to alternate the colors of the cards.",
                                "Remember, foundation piles must be built up following the same suit, from ace to king.",
                                "Remember, you can only play a card into a pile if it is the next card in the sequence. Follow the descending order, from king to ace."
                                         };
            case TypePile.ModeType.FreeCell:

                return new List<string> {
                                "To win Freecell you must build a stack of cards from the same suit following an ascending order and place them in each of the four foundation piles in the upper-right corner.",
                                "In Freecell, the highest cards are kings and the lowest are aces. Each foundation stack must begin with an ace and end with a king.",
                                "In Freecell you can move cards from one column to another. But remember, you must place the cards in descending order and alternate them between colors.\n\nE.g. you can move a black 2 on a red 3, but not a black 2 on a black 3.",
                                "The Free cells are placed in the upper-left corner. You can use these free cells to store temporarily any single card during the game.",
                                "Please be aware that once you have placed a card into the foundation stack, you can’t take it back. So be sure you won’t need that card before moving it to a foundation stack.",
                                "In Freecell, moving a sequential stack of cards is the same as moving a single card, just keep in mind that the number of cards in a sequence must be the same amount of free movements left on the table.\n\nE.g. If you have one free column and 2 free cells, you can move a sequential stack of cards that contains as much as 3 cards.",
                                "If you have an empty column you can place any card (or stack of cards if you have free spaces to make the move).\n\nE.g. If you have one free column and 2 free cells, you can move a sequential stack of cards that contains as much as 3 cards.",
                                "Remember to alternate the colors of the cards.",
                                "Remember, you can only play a card into a pile if it is the next card in the sequence. Follow the descending order, from king to ace.",
                                "Foundation piles must begin with an ace an built up following the same suit, from ace to king."
                            }; 
            default: return new List<string>();
        }



    }

    /// <summary>
    /// Pages of the open panel; the next field is the index of the page shown.
    /// </summary>
    private List<string> texts;
    private int indexText;
    private Button buttonNext;
    private Button buttonBack;
    private Button buttonClose;
    private Text textContent;
    private Text textPag;
}
