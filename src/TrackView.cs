/*
 * Plays a ghost copy of a card, together with the cards chained under it, gliding toward a
 * destination, then removes it. ActiveTrack only records the request. The next Update clones the
 * chain, makes each copy semi-transparent and non-interactive on the Track sorting layer, and
 * starts Fade. While activeInterpolation is set, new requests are ignored, so only one ghost runs
 * at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TrackView : MonoBehaviour
{
    bool active = false;
    public bool activeInterpolation = false;
    GameObject card;
    GameObject cardDestiny;
    Vector3 positionDestiny;
    float time = 0;
    private float timeTransition;

    void Start()
    {
        timeTransition = 1.2f;
    }

    void Update()
    {
        if (!active)
        {
            return;
        }

        active = false;

        activeInterpolation = true;
        InstantiateElement(card);

        StartCoroutine(Fade());
    }

    public void ActiveTrack(GameObject card, GameObject destiny)
    {
        if (activeInterpolation)
        {
            return;
        }

        this.cardDestiny = destiny;
        this.card = card;
        active = true;
    }

    void InstantiateElement(GameObject card)
    {
        // The clone replaces the source in this.card, so from here on card refers to the ghost,
        // not the real card.
        this.card = InstantiateAll(card);
        this.card.transform.parent = this.transform;

        this.card.transform.position = card.transform.position;
        this.card.transform.localScale = card.transform.lossyScale;

        var renderer = this.card.transform.GetChild(0).GetComponent<SpriteRenderer>();
        renderer.sortingLayerName = "Track";
        this.card.name = "Track";

        ActiveTransparent(this.card);
        positionDestiny = cardDestiny.transform.position;
        // Aims 0.36 units below the destination card.
        positionDestiny += new Vector3(0, -0.36f, 0);
    }


    /// <summary>
    /// Clones the card, then clones each card down its childCard chain and parents every copy under
    /// the previous one, so the copies nest like the real stack.
    /// </summary>
    GameObject InstantiateAll(GameObject card)
    {
        CardView _cardView = card.GetComponent<CardView>();
        GameObject item = Instantiate(card);

        if (_cardView == null)
        {
            return item;
        }

        GameObject _new = item;
        while (_cardView != null)
        {
            if (_cardView.childCard == null)
            {
                break;
            }
            else
            {
                _cardView = _cardView.childCard;
                GameObject _new2 = Instantiate(_cardView.gameObject);
                _new2.transform.parent = _new.transform;
                _new = _new2;
            }
        }

        return item;
    }

    void ActiveTransparent(GameObject game)
    {
        game.GetComponent<BoxCollider2D>().enabled = false;
        game.GetComponent<CardView>().enabled = false;
        var renderer = game.transform.GetChild(0).GetComponent<SpriteRenderer>();
        renderer.color = new Color(1, 1, 1, 0.7f);
        renderer.sortingLayerName = "Track";
        // Recurses through child 1 at each level, where InstantiateAll nests the next card copy
        // after the sprite child at index 0.
        if (game.transform.childCount < 2)
        {
            return;
        }

        ActiveTransparent(game.transform.GetChild(1).gameObject);
    }

    IEnumerator Fade()
    {
        time += Time.deltaTime;
        while (Vector2.Distance(card.transform.position, positionDestiny) >= 0.01f)
        {
            // Each step covers a share of the remaining distance of about twice the frame time, so
            // the ghost slows as it nears the target and stops within 0.01 units.
            card.transform.position = Vector3.Lerp(card.transform.position, positionDestiny, Time.deltaTime * 2);
            yield return new WaitForSeconds(0.01f);
        }

        // Destroying the ghost and clearing activeInterpolation lets the next ActiveTrack call
        // through.
        Destroy(card);
        activeInterpolation = false;
    }
}
