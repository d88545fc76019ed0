/*
 * Builds a bar of tiles from a prefab and opens a modal for whichever tile is selected. Callers
 * fill tiles and may set background before GenerateBar. GenerateBar moves each tile into the
 * scroll content, wires its button to OnClick, and widens the scroll area when the tiles overflow.
 * OnClick creates a new ViewMenuBarModal of the tile's type inside the bar's second child and
 * disables that tile's button while the modal is open. The button is re-enabled when the modal
 * closes. ViewElementBar pairs a tile object with its modal type and a function that finds its
 * button.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MenuBarUICanvas
{
    public event EventHandler SelectTile;

    private Sprite _background;

    private GameObject bar;

    public List<ViewElementBar> tiles;

    public event EventHandler CloseModal;

    public float ratioSeparation = 1;

    public int currentIndex { get; private set; }

    /// <summary>
    /// Write-only. Before GenerateBar the value is only stored; GenerateBar reapplies it to the
    /// Image on the bar's first child.
    /// </summary>
    public Sprite background
    {
        set
        {
            if (bar != null)
            {
                bar.transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().sprite = value;
            }

            _background = value;
        }
    }

    private ViewElementBar viewElementBarSelected;

    public MenuBarUICanvas()
    {
        tiles = new List<ViewElementBar>();
    }

    public void GenerateBar()
    {
        bar = ViewController.GetPrefab("Prefab/UI/MenuBar");

        bar.GetComponent<Canvas>().worldCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();

        this.background = _background;

        Transform childScroll = bar.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0);

        RectTransform rectScroll = childScroll.parent.GetComponent<RectTransform>();

        RectTransform rectBar = bar.GetComponent<RectTransform>();

        float sum = 0;

        for (int i = 0; i < tiles.Count; i++)
        {
            tiles[i].mainContent.transform.SetParent(childScroll);

            // 27 units of spacing are added per tile; e.g. three tiles 200 wide sum to 681.
            sum += tiles[i].mainContent.GetComponent<RectTransform>().sizeDelta.x + 27;

            // A copy of i, so each listener captures its own index instead of the final loop
            // value.
            var index = i;

            tiles[i].button.onClick.AddListener(() =>
            {
                OnClick(tiles[index]);
                SoundsMenuController.MenuButton();
            });
        }

        // The total is compared with the bar's smaller side; e.g. a 1000x150 bar with a sum of 681
        // widens the scroll by (681 - 150) * ratioSeparation = 531.
        if (sum >= Mathf.Min(rectBar.sizeDelta.x, rectBar.sizeDelta.y))
        {
            rectScroll.sizeDelta += new Vector2(Mathf.Abs(Mathf.Min(rectBar.sizeDelta.x, rectBar.sizeDelta.y) - sum) * ratioSeparation, 0);
        }
    }

    public void SelectByIndex(int index)
    {
        OnClick(tiles[index]);
    }

    void OnClick(ViewElementBar view)
    {
        // Clicking the tile that is already open does nothing, so no second modal is created.
        if(viewElementBarSelected != null && viewElementBarSelected == view)
        {
            return;
        }

        // SelectTile fires with the tile as sender, before the previous selection's button is
        // re-enabled.
        if (SelectTile != null)
        {
            SelectTile.Invoke(view, EventArgs.Empty);
        }

        if(viewElementBarSelected != null)
        {
            viewElementBarSelected.button.interactable = true;
        }

        viewElementBarSelected = view;

        this.currentIndex = this.tiles.IndexOf(view);

        // contentModal must be a concrete ViewMenuBarModal subclass with a public parameterless
        // constructor; otherwise the creation or the cast throws.
        var instanceModal = (ViewMenuBarModal)Activator.CreateInstance(view.contentModal);

        instanceModal.content = bar.transform.GetChild(1).gameObject;

        instanceModal.Init();

        view.button.interactable = false;

        instanceModal.CloseModalEvent += (object o, EventArgs e) =>
        {
            // Clearing the selection on close lets the same tile be opened again.
            viewElementBarSelected.button.interactable = true;

            viewElementBarSelected = null;

            if (CloseModal != null)
            {
                CloseModal.Invoke(this, EventArgs.Empty);
            }
        };
    }
}

public class ViewElementBar
{
    public ViewElementBar(GameObject mainContent, Type contentModal)
    {
        this.contentModal = contentModal;

        this.mainContent = mainContent;
    }

    public Type contentModal { get; private set; }

    public Func<GameObject, UnityEngine.UI.Button> buttonAction;

    public UnityEngine.UI.Button button
    {
        get
        {
            // buttonAction must be set before button is read, including by GenerateBar; it runs
            // again on every access.
            return buttonAction(this.mainContent);
        }
    }

    public GameObject mainContent;
}
