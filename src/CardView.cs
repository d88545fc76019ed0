/*
 * Moves a card on screen. While touched, it follows the pointer; otherwise it eases from
 * lastPosition to targetPosition. Listeners get ClickDown, ClickUp or MoveAutomatic and decide
 * where the card goes. Cards form a chain through parentCard and childCard. A dragged card shifts
 * every card below it by the same offset and lifts their sorting order by 1000, so the stack draws
 * above the rest. DownClick must come before UpClick, since it sets the grab offset and the touch
 * flag that LateUpdate and Update read.
 */
using System;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

/// <summary>
/// Event data for card clicks. colliderBoxes is filled only by the two-argument constructor, which
/// UpClick uses to pass the boxes the card overlaps on release.
/// </summary>
public class EventCardView : EventArgs
{
    public EventCardView(CardView origin, List<BoxCollisionPercentage> colliderBoxes)
    {
        this.origin = origin;
        this.colliderBoxes = colliderBoxes;
    }

    public EventCardView(CardView origin)
    {
        this.origin = origin;
    }

    public CardView origin { get; }
    public List<BoxCollisionPercentage> colliderBoxes;
    public bool isMove = false;
}


public class CardView : MonoBehaviour, ICommunication, IClick
{
    public Card card;
    public Sprite faceUp;
    public Sprite faceDown;
    public bool isTouch = false;
    public bool isMoving = false;
    /// <summary>
    /// Offset from the pointer to the card, captured in DownClick, so the card keeps its grab point
    /// while dragged.
    /// </summary>
    Vector3 centerPoint;
    private bool targetActive;
    private Vector3 _targetPosition;

    /// <summary>
    /// Setting a target restarts the ease: time goes back to 0, so LateUpdate lerps from
    /// lastPosition toward the new value over timeTransition seconds.
    /// </summary>
    public Vector3 targetPosition
    {
        get { return _targetPosition; }
        set
        {
            time = 0;
            _targetPosition = value;
            targetActive = true;
        }
    }

    /// <summary>
    /// Length of the ease in seconds. At time 0.1 the lerp factor is 0.1 / 0.2 = 0.5, so the card
    /// is halfway.
    /// </summary>
    private float timeTransition = 0.2f;
    private float time;
    public Vector3 lastPosition;

    public event EventHandler<EventCardView> ClickDown;
    public event EventHandler<EventCardView> ClickUp;
    public event EventHandler MoveAutomatic;

    public CardView parentCard;
    public CardView childCard;

    SkeletonRenderer skeletonRendererCard;
    public bool enabledAutoLayer;
    SpriteRenderer mainSprite;

    private int _lastSortLayer;

    private void Awake()
    {
        // Assumes the first child holds the card's SpriteRenderer. lastSortLayer and UpdateLayer
        // write its sorting order, so they rely on Awake having run.
        mainSprite = transform.GetChild(0).GetComponent<SpriteRenderer>();
    }

    public int lastSortLayer
    {
        get { return _lastSortLayer; }
        // Stores the base order and applies it directly, dropping any layerActive boost until
        // UpdateLayer runs again.
        set { mainSprite.sortingOrder = _lastSortLayer = value; }
    }

    /// <summary>
    /// Extra sorting order added on top of lastSortLayer: 1000 while the card or its stack is
    /// lifted, 0 at rest.
    /// </summary>
    public int layerActive = 0;

    private void LateUpdate()
    {
        if (isTouch)
        {
            // The old position is kept so the children can be shifted by the same delta as this
            // card.
            var memory = transform.position;
            //Touch is using this card
            var currentPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);

            //Update with new position
            var newPosition = new Vector3(
                centerPoint.x + currentPosition.x,
                centerPoint.y + currentPosition.y,
                0);

            // lastPosition follows the drag so that, once the card is released, the ease starts
            // from where it was dropped.
            transform.position = lastPosition = newPosition;
            UpdatePositionChildren(lastPosition - memory);
            ActiveLayerChildren(1000);
            return;
        }

        else
        {
            // Without touch the card eases toward targetPosition. Lerp clamps its factor at 1, so
            // 0.2 s after the last retarget the card sits on its target.
            time += Time.deltaTime;
            transform.position = Vector3.Lerp(lastPosition, targetPosition, time / timeTransition);

            // Within 0.001 units the move counts as finished. lastPosition catches up, and a card
            // that was moving drops its stack's boost back to 0.
            if (Vector3.Distance(transform.position, targetPosition) < 0.001f)
            {
                lastPosition = transform.position;
                if (isMoving)
                {
                    isMoving = false;
                    ActiveLayerChildren(0);
                }
            }

            return;
        }
    }

    /// <summary>
    /// Jumps straight to position with no ease. time is set to the full transition, so the next
    /// lerp factor is at least 1 and the card stays where it was put.
    /// </summary>
    public void ForcePosition(Vector3 position)
    {
        time = timeTransition;
        transform.position = _targetPosition = position;
        targetActive = true;
    }

    /// <summary>
    /// Clears the sorting boost once the card rests within 0.01 units of its target, and keeps it
    /// at 1000 while the card still travels. This is skipped while this card is touched or any card
    /// above it has isMoving set, so a dragged parent keeps the whole stack lifted.
    /// </summary>
    private void Update()
    {
        if (FindIsTouchParent() || isTouch)
        {
            return;
        }

        var distance = Vector3.Distance(transform.position, targetPosition);
        if (distance < 0.01f)
        {
            layerActive = 0;
            UpdateLayer();
        }
        else
        {
            ActiveLayerChildren(1000);
        }
    }

    public void DownClick(Vector3 position)
    {
        isTouch = true;
        isMoving = true;
        ActiveLayerChildren(1000);
        // Grab offset example: a card at (2, 3) clicked at (1.5, 2) gives centerPoint (0.5, 1),
        // which LateUpdate adds to the pointer's world position.
        centerPoint = new Vector3(transform.position.x - position.x, transform.position.y - position.y, 0);
        if (ClickDown != null)
        {
            ClickDown(this, new EventCardView(this));
        }
    }

    /// <summary>
    ///When a player deposits everything you can, take into account how close the card should be left.
    /// </summary>
    public void UpClick()
    {
        isTouch = false;
        targetActive = true;

        // Overlapped boxes are gathered before the decision and are handed on only with ClickUp.
        var colliders = this.gameObject.OverlapColliderBoxes();
        // Distance from the target picks the event. Farther than 0.1 units fires ClickUp with the
        // colliders; otherwise MoveAutomatic fires with empty args.
        var distance = Vector3.Distance(transform.position, targetPosition);

        //When it changes section
        if (transform.position != targetPosition && distance > 0.1f)
        {
            if (ClickUp != null)
            {
                ClickUp(this, new EventCardView(this, colliders));
            }
        }
        //When he doesn't change sections
        else
        {
            if (MoveAutomatic != null)
            {
                MoveAutomatic(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>
    /// Sets the same boost on this card and on every card down the childCard chain, re-applying
    /// each one's sorting order.
    /// </summary>
    void ActiveLayerChildren(int value)
    {
        layerActive = value;
        var item = childCard;
        UpdateLayer();
        while (item != null)
        {
            item.layerActive = value;
            item.UpdateLayer();
            item = item.childCard;
        }
    }

    /// <summary>
    /// Walks up the parentCard links and reports whether any ancestor has isMoving set; a card with
    /// no parent gets false.
    /// </summary>
    bool FindIsTouchParent()
    {
        CardView item = parentCard;
        while (item != null)
        {
            if (item == null) return false;
            if (item.isMoving) return true;
            item = item.parentCard;
        }

        return false;
    }

    void UpdateLayer()
    {
        // Sorting order is base plus boost, so a base of 5 lifted by 1000 draws at 1005.
        mainSprite.sortingOrder = lastSortLayer + layerActive;
    }


    public void UpdateFlipCard()
    {
        // Swaps the sprite on the child named Face to match the model's isFaceUp.
        transform.Find("Face").GetComponent<SpriteRenderer>().sprite = card.isFaceUp ? faceUp : faceDown;
    }

    public void UpdateShadow(bool isShadow)
    {
        // Tints a face-up card grey for shadow or back to white; a face-down card's colour is left
        // unchanged.
        if (card.isFaceUp)
            transform.Find("Face").GetComponent<SpriteRenderer>().color =
                isShadow ? new Color32(178, 182, 182, 255) : new Color32(255, 255, 255, 255);
    }

    public object GetModel()
    {
        return card;
    }

    /// <summary>
    /// Moves every card below this one by addPosition at once. Target, transform and lastPosition
    /// all get the same value, so no ease runs and the stack follows the drag without lag.
    /// </summary>
    public void UpdatePositionChildren(Vector3 addPosition)
    {
        CardView item = childCard;
        while (item != null)
        {
            var newPosition = item.targetPosition + addPosition;
            item.targetPosition = newPosition;
            item.transform.position = newPosition;
            item.lastPosition = newPosition;

            item = item.childCard;
        }
    }
}
