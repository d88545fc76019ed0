/*
 * Builds a paged grid of ItemCard tiles from a prefab. Once items and singleRow are set, Generate
 * creates one numbered page button per page and shows page 0. Menu, Next and Back switch pages,
 * each rebuilding the visible tiles through GenerateDecks. A page holds three tiles in one row
 * when singleRow is true, otherwise six, split three per row. Clicking a tile raises SelectItem
 * with its ItemCard, and UpdateView redraws the current page.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using System;

public class PanelCollection
{
    public bool singleRow { get; set; }

    public List<ItemCard> items { get; set; }

    public Vector3 localScale
    {
        set
        {
            collection.transform.localScale = value;
        }
    }

    public GameObject parent
    {
        set
        {
            collection.transform.SetParent(value.transform);
           
        }
    }

    public Sprite spriteTitle
    {
        set
        {
            collection.transform.GetChild(4).GetComponent<Image>().sprite = value;
            collection.transform.GetChild(4).GetComponent<Image>().SetNativeSize();
        }
    }

    public event System.EventHandler<ItemCardEvent> SelectItem;

    private Button buttonNext;

    private Button buttonBack;

    private GameObject collection;

    private GameObject content;

    private int currentIndexMenu;

    private List<GameObject> menuList;

    /// <summary>
    /// padding goes to the layout group that holds both tile rows. The next and back buttons are
    /// wired before any pages exist.
    /// </summary>
    public PanelCollection(RectOffset padding)
    {
        this.collection = ViewController.GetPrefab("Prefab/UI/Collection/Panel Collection");
        collection.transform.GetChild(2).GetComponent<VerticalLayoutGroup>().padding = padding;
        buttonNext = collection.transform.GetChild(1).GetChild(0).GetComponent<Button>();
        buttonBack = collection.transform.GetChild(1).GetChild(1).GetComponent<Button>();
        buttonNext.onClick.AddListener(Next);
        buttonBack.onClick.AddListener(Back);
    }

    public void Generate()
    {
        if (singleRow)
        {
            collection.GetComponent<Image>().sprite = ViewController.GetSprite("Sprites/UI Menu/Collection/Panel Premium");
            collection.GetComponent<Image>().SetNativeSize();
            RectTransform title = collection.transform.GetChild(4).GetComponent<RectTransform>();
            // Moves the title 50 units right of wherever it currently sits, each time this branch
            // runs.
            title.localPosition += new Vector3(50, 0); 
        }
        Transform first = this.collection.transform.GetChild(2).GetChild(0);
        Transform second = this.collection.transform.GetChild(2).GetChild(1);
        if (singleRow)
            second.gameObject.SetActive(false);
        Transform menu = this.collection.transform.GetChild(0);
        // The page count rounds up: 7 items at six per page gives Ceiling(7/6) = 2 pages, and at
        // three per page it gives 3. An empty list gives 0 pages.
        double qtyMenu = System.Math.Ceiling((double)items.Count / (singleRow ? 3 : 6));
        menuList = new List<GameObject>();
        for (int i = 0; i < qtyMenu; i++)
        {
            GameObject menuSelect = ViewController.GetPrefab("Prefab/UI/Collection/Menu Select");
            menuSelect.transform.SetParent(menu);
            menuSelect.transform.localScale = Vector3.one;
            // Copied per iteration so each button opens its own page rather than the final value
            // of i.
            int index = i;
            menuSelect.GetComponent<Button>().onClick.AddListener(() =>
            {
                Menu(index);
            });
            menuSelect.transform.GetChild(0).GetComponent<Text>().text = (i + 1).ToString();
            if (i != 0)
            {
                SetActiveMenu(menuSelect, false);
            }
            menuList.Add(menuSelect);
        }
        // With no items, menuList stays empty and Menu returns without drawing.
        Menu(0);
    }

    /// <summary>
    /// Deactivates the previous button before activating the new one. When both are the same, as on
    /// the first call with currentIndexMenu 0, that button ends up active.
    /// </summary>
    private void Menu(int index)
    {
        if (menuList.Count == 0)
            return;
        SetActiveMenu(menuList[currentIndexMenu], false);
        SetActiveMenu(menuList[index], true);
        currentIndexMenu = index;
        GenerateDecks(index);
    }

    /// <summary>
    /// Next wraps to page 0 after the last page, and Back wraps to the last page before page 0.
    /// With 3 pages, Next from 2 goes to 0 and Back from 0 goes to 2.
    /// </summary>
    private void Next()
    {
        if (currentIndexMenu + 1 < menuList.Count)
        {
           Menu(currentIndexMenu + 1);
            
        }
        else
            Menu(0);
    }

    private void Back()
    {
        if (currentIndexMenu - 1 < 0)
        {

            Menu(menuList.Count - 1);

        }
        else
            Menu(currentIndexMenu - 1);
    }

    /// <summary>
    /// The active page button uses the Pag sprite at height 51, and inactive ones use Pag Back at
    /// height 38.
    /// </summary>
    private void SetActiveMenu(GameObject gameObject, bool status)
    {
        if (status)
        {
            gameObject.GetComponent<Image>().sprite = ViewController.GetSprite("Sprites/UI Menu/Collection/Pag");
            gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(80.5f, 51f);
        }
        else
        {
            gameObject.GetComponent<Image>().sprite = ViewController.GetSprite("Sprites/UI Menu/Collection/Pag Back");
            gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(80.5f,38f);
        }
    }

    private void GenerateDecks(int index)
    {
        int qntCards = singleRow ? 3 : 6;
        int start = index * qntCards;
        // end is clamped to items.Count, so the last page may be partial: page 1 of 7 items at six
        // per page covers only index 6.
        int end = start + qntCards < items.Count ? start + qntCards : items.Count;
        Transform first = this.collection.transform.GetChild(2).GetChild(0);
        Transform second = this.collection.transform.GetChild(2).GetChild(1);
        List<string> unLockCardsValue = GlobalSettings.LoadUnseenCards();
        DeleteChildsGameObject(first);
        DeleteChildsGameObject(second);
        for (int i = start, cont = 0; i < end; i++, cont++)
        {
            ItemCard item = this.items[i];
            GameObject card = ViewController.GetPrefab("Prefab/UI/Collection/Item Card");
            Transform naipe = card.transform.GetChild(1);
            naipe.GetComponent<Image>().sprite = ViewController.GetSprite(CardViewHelper.GetStringPath(item.styleDeck) + "/naipe");

            // Counts the unseen codes that match any ItemBlock code of this card. A count of zero
            // hides both badge children.
            int qtyNew = unLockCardsValue.Where(x => item.items.Select(y => y.code).Contains(x)).ToList().Count;
            if (qtyNew != 0)
            {
                card.transform.GetChild(4).GetChild(0).GetComponent<Text>().text = qtyNew.ToString();   
            }
            else
            {
                card.transform.GetChild(3).gameObject.SetActive(false);
                card.transform.GetChild(4).gameObject.SetActive(false);
            }
           

            card.GetComponent<Button>().onClick.AddListener(() =>
            {
                if (SelectItem != null)
                    SelectItem(this, new ItemCardEvent() { item = item });
            });
            // Unlocked cards get their title, a light text colour, the Unlocked background, a
            // white naipe image and a hidden child 2. Locked cards keep the prefab look.
            if (!item.block)
            {
                card.transform.GetChild(0).GetComponent<Text>().text = item.title;
                card.transform.GetChild(0).GetComponent<Text>().color = new Color32(222, 186, 151, 255);
                card.GetComponent<Image>().sprite = ViewController.GetSprite("Sprites/UI Menu/Collection/Unlocked");
                naipe.GetComponent<Image>().sprite = ViewController.GetSprite(CardViewHelper.GetStringPath(item.styleDeck) + "/naipe");
                naipe.GetComponent<Image>().color = Color.white;
                card.transform.GetChild(2).gameObject.SetActive(false);
            }
            // cont counts tiles within the page: the first three go to the first row and the rest
            // to the second, which Generate hides in single-row mode.
            if (cont < 3)
            {
                card.transform.SetParent(first.transform);
            }
            else
            {
                card.transform.SetParent(second.transform);
            }
            card.transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Each child is detached before Destroy because Destroy takes effect only at frame end.
    /// Without detaching, childCount would never drop and the loop would not end.
    /// </summary>
    private void DeleteChildsGameObject(Transform transform)
    {
        while (transform.childCount > 0)
        {
            Transform child = transform.GetChild(0);
            child.SetParent(null);
            GameObject.Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// Rebuilds the current page so lock state and badges reflect the latest data.
    /// </summary>
    public void UpdateView()
    {
       Menu(currentIndexMenu);
    }
}

public class ItemCardEvent : System.EventArgs
{
    public ItemCard item { get; set; }

}
