/*
 * Base class for modals opened from the menu bar. Init binds to content, using its CanvasGroup,
 * its first child as the body and its second child as the close button. It clears the body and
 * lets the subclass fill it through StartingModal, then shows the content. CloseModal lets the
 * subclass cancel through ClosingModal; otherwise it hides the content, empties the body and
 * raises CloseModalEvent. content must be set before Init.
 */
using System;
using UnityEngine;

public abstract class ViewMenuBarModal
{
    public event EventHandler CloseModalEvent;

    public GameObject content;

    private GameObject modal;

    private CanvasGroup canvasGroup;

    private UnityEngine.UI.Button buttonClose;

    public bool blockModal
    {
        set
        {
            canvasGroup.interactable = !value;
        }
    }

    public void Init()
    {
        canvasGroup = content.GetComponent<CanvasGroup>();

        modal = content.transform.GetChild(0).gameObject;

        buttonClose = content.transform.GetChild(1).GetComponent<UnityEngine.UI.Button>();

        // The same button is reused by every modal, so old listeners are removed; otherwise
        // earlier instances would also receive the click.
        buttonClose.onClick.RemoveAllListeners();

        buttonClose.onClick.AddListener(CloseModal);

        buttonClose.interactable = false;

        buttonClose.GetComponent<UnityEngine.UI.Image>().color = new Color32(0, 0, 0, 0);

        while (modal.transform.childCount > 0)
        {
            var transformChild = modal.transform.GetChild(0);

            // Each child is detached before Destroy, because Destroy takes effect only at frame
            // end; without the detach childCount would never drop and the loop would not end.
            transformChild.SetParent(null);

            UnityEngine.GameObject.Destroy(transformChild.gameObject);
        }

        // A true result skips making the content visible and interactive, leaving the CanvasGroup
        // as it was.
        if (StartingModal(modal))
        {
            return;
        }

        canvasGroup.alpha = 1;

        canvasGroup.interactable = canvasGroup.blocksRaycasts = true;
    }

    public void CloseModal()
    {
        // A true result cancels the close entirely, including CloseModalEvent.
        if (ClosingModal())
        {
            return;
        }

        canvasGroup.alpha = 0;

        canvasGroup.interactable = canvasGroup.blocksRaycasts = false;

        while (modal.transform.childCount > 0)
        {
            var transformChild = modal.transform.GetChild(0);

            transformChild.SetParent(null);

            UnityEngine.GameObject.Destroy(transformChild.gameObject);
        }

        if(CloseModalEvent != null)
        {
            CloseModalEvent(this, EventArgs.Empty);
        }
    }

    public virtual bool ClosingModal()
    {
        return false;
    }

    public abstract bool StartingModal(GameObject modal);
}
