/*
 * Builds and drives the pop-up for one ItemCard. The constructor instantiates the prefab and wires
 * closing, activation and the title, then GenerateContent adds one row per ItemBlock with a buy
 * button. Buy clicks go out through BuyItemEvent. ChangeStatusBuyItem puts a row into its bought
 * state, raises the n/3 counter and shows the activate button once the card is no longer locked.
 * Activating copies the card's style into GlobalSettings.styleDeck and closes the panel, which
 * destroys the prefab and raises Close.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ModalCollection
{
    private GameObject modal;
    public GameObject parent
    {
        set
        {
            // SetParent keeps the world position by default, so the local position is zeroed to
            // place the modal at the new parent's origin.
            modal.transform.SetParent(value.transform);
            modal.GetComponent<RectTransform>().localPosition = Vector3.zero;
        }
    }

    public Vector3 localScale
    {
        set
        {
            modal.transform.localScale = value;
        }
    }

    public int priorityFocus
    {
        set
        {
            modal.GetComponent<FocusInstance>().priorityFocus = value;
        }
    }

    private ItemCard card;
    private Button activateButton;
    private Text amountText;
    private int amountBuyed;

    private GoogleAnalyticsV4 googleAnalytics;

    public ModalCollection(ItemCard card)
    {
        this.card = card;
        this.modal = ViewController.GetPrefab("Prefab/UI/Collection/Modal/PopUp Collection");
        FocusInstance focus = modal.AddComponent<FocusInstance>();
        amountText = modal.transform.GetChild(0).GetChild(4).GetComponent<Text>();
        googleAnalytics = GameObject.FindGameObjectWithTag("GoogleAnalytics").GetComponent<GoogleAnalyticsV4>();
        amountText.text = "0/3";
        googleAnalytics.StartSession();
        // A FocusEvent from the added FocusInstance closes the panel the same way the close button
        // does.
        focus.FocusEvent += (object o, System.EventArgs e) =>
        {
            ClosePanel();
        };

        Button closeButton = modal.transform.GetChild(0).GetChild(1).GetComponent<Button>();
        closeButton.onClick.AddListener(ClosePanel);
        
        activateButton = modal.transform.GetChild(0).GetChild(0).GetComponent<Button>();
        // Enabled only when this card's style differs from the active one, so the current deck
        // cannot be activated again.
        activateButton.interactable = !(card.styleDeck == GlobalSettings.styleDeck);
        activateButton.onClick.AddListener(() =>
        {
            Debug.Log(this.card.title + " " + this.card.styleDeck.ToString());
            googleAnalytics.LogEvent("Deck more used", card.title.ToString(), card.styleDeck.ToString(), 1);
            SoundsMenuController.MenuButton();
            GlobalSettings.styleDeck = card.styleDeck;
            activateButton.interactable = false;
            ClosePanel();
        });

        Text textTitle = modal.transform.GetChild(0).GetChild(2).GetComponent<Text>();
        textTitle.text = this.card.title;

        // Runs last because ChangeStatusBuyItem reads amountText and activateButton, which must
        // already be assigned.
        GenerateContent();
    }

    public event System.EventHandler Close;
    public event System.EventHandler<ItemBlockEvent> BuyItemEvent;
    public event System.EventHandler<ActiveDeckEvent> ActiveDeckEvent;

    private void GenerateContent()
    {
        Transform scrollView = modal.transform.GetChild(0).GetChild(3);
        if (this.card.items != null)
        {
            for (int i = 0; i < this.card.items.Count; i++)
            {
                GameObject item = ViewController.GetPrefab("Prefab/UI/Collection/Modal/ItemModal");
                item.transform.SetParent(scrollView);
                item.transform.localScale = Vector3.one;
                Text text = item.transform.GetChild(0).GetChild(0).GetComponent<Text>();
                text.text = this.card.items[i].title;
                Image image = item.transform.GetChild(1).GetComponent<Image>();
                image.sprite = ViewController.GetSprite(CardViewHelper.GetStringPath(this.card.styleDeck) + "/" + this.card.items[i].pathImage);
                Transform pay = item.transform.GetChild(2);
                pay.GetChild(0).GetComponent<Text>().text = this.card.items[i].cost.ToString();
                // This is a per-iteration copy, as is pay, so each listener captures its own row
                // and not the loop index shared by all closures.
                ItemBlock itemBlock = this.card.items[i];
                pay.transform.GetComponent<Button>().onClick.AddListener(() =>
                {
                    if (BuyItemEvent != null)
                    {
                        BuyItemEvent.Invoke(this, new ItemBlockEvent { item = itemBlock, buyItem = pay.gameObject });
                        // Checked after the handlers have run: if every item of the card is now
                        // bought, the unlock mission gains one.
                        if (!card.block)
                            Mission.MissionHelper.AddValueMission(Mission.MissionEnum.GeneralModel_Unlock3Decks, 1);
                    }
                });
                // Bought items enter their finished state here, so the counter starts at the
                // number already bought, while unbought items keep a live button. For example, two
                // of three bought gives 2/3.
                ChangeStatusBuyItem(pay.gameObject, !this.card.items[i].bought);
            }
        }
    }

    private void ClosePanel()
    {
        GameObject.Destroy(modal);
        SoundsMenuController.MenuButton();
        if (Close != null) Close(this, System.EventArgs.Empty);
    }

    /// <summary>
    /// A status of false means bought: the button is disabled, the price hidden, the ready sprite
    /// set and the counter raised, with the denominator fixed at 3. Either way, the activate button
    /// shows only when card.block is false.
    /// </summary>
    public void ChangeStatusBuyItem(GameObject pay, bool status = false)
    {
        pay.GetComponent<Button>().interactable = status;
        pay.transform.GetChild(0).gameObject.SetActive(status);
        if (!status)
        {
            pay.GetComponent<Button>().image.sprite = ViewController.GetSprite("Sprites/UI Menu/Collection/boton_ready");
            amountBuyed++;
            amountText.text = amountBuyed.ToString() + "/3";
        }
        activateButton.gameObject.SetActive(!card.block);
    }
}

public class ItemBlockEvent:System.EventArgs
{
    public ItemBlock item { get; set; }
    public GameObject buyItem { get; set; }
}

public class ActiveDeckEvent : System.EventArgs
{
    public ItemCard item { get; set; }
    public bool status { get; set; }
}
