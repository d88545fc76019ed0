/*
 * Shows the coin balance in a panel that slides in from one side while the count changes and
 * slides back out once it stays still. Update moves the displayed number toward
 * ManagerStore.dataStore.coins and keeps status true until timerDisabled seconds pass with no
 * change. The Animation coroutine, started once in Start, reads status every 0.01 s of real time.
 * It steps the panel toward 0 or toward the hidden edge, fading it by position. Show holds the
 * panel open longer by pushing the timer below zero.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PanelCoinAnimationView : MonoBehaviour
{
    TextMeshProUGUI text;

    CanvasGroup canvasGroup;

    float targetCoins;
    public bool RightMode = false;

    GameObject panelBase;
    public bool status = false;
    public float timerDisabled = 2f;

    public float timer = 0;


    void Awake()
    {
        // Assumes this hierarchy: child 0 carries the CanvasGroup, its child 0 is the sliding
        // panel, and that panel's child 0 holds the text.
        panelBase = transform.GetChild(0).GetChild(0).gameObject;
        text = panelBase.transform.GetChild(0).GetComponent<TextMeshProUGUI>();

        canvasGroup = transform.GetChild(0).GetComponent<CanvasGroup>();
        // Starting the timer at the limit makes status false on the first Update, so the panel
        // starts hidden instead of showing for two seconds.
        timer = timerDisabled;
        
        targetCoins = ManagerStore.dataStore.coins;
        text.text = targetCoins + "";
    }

    void Start()
    {
        StartCoroutine(Animation());
    }

    private void Update()
    {
        float coins = ManagerStore.dataStore.coins;
        // The shown value moves 10 coins per real second, unaffected by timeScale; going from 100
        // to 105 takes half a second.
        float increment = (10 * Time.unscaledDeltaTime);

        // Once caught up, idle time accumulates, and status stays true until it exceeds
        // timerDisabled.
        if (targetCoins == coins)
        {
            timer += Time.unscaledDeltaTime;
            status = timer <= timerDisabled;
            return;
        }

        if (targetCoins < coins)
        {
            // Snaps to the exact total when the next step would pass it, so the float never
            // overshoots.
            if (targetCoins + increment >= coins)
            {
                targetCoins = coins;
            }
            else
            {
                targetCoins += increment;
            }
        }
        else
        {
            if (targetCoins - increment <= coins)
            {
                targetCoins = coins;
            }
            else
            {
                targetCoins -= increment;
            }
        }


        // Any change restarts the idle timer, which keeps the panel open.
        timer = 0;
        text.text = ((int) targetCoins) + "";
    }


    IEnumerator Animation()
    {
        // The hidden position is 395 units right or left of 0 in local space.
        var value = RightMode ? 395 : -395;
        var increment = 30f;
        panelBase.transform.localPosition = new Vector3(value, panelBase.transform.localPosition.y,
            panelBase.transform.localPosition.z);
        while (true)
        {
            var positionParent = panelBase.transform.localPosition;
            // Alpha is the fraction of the way from the hidden edge to 0. In left mode (395 + x) /
            // 395 gives 0.5 at x = -197.5 and 1 at x = 0.
            canvasGroup.alpha = RightMode ? (value - positionParent.x) / value : (-value + positionParent.x) / -value;
            yield return new WaitForSecondsRealtime(0.01f);

            // Already at the goal for the current status, so this tick only refreshes alpha.
            if (positionParent.x == 0 && status)
            {
                continue;
            }

            if (panelBase.transform.localPosition.x == value && !status)
            {
                continue;
            }

            if (RightMode)
            {
                if (status)
                {
                    // Steps 30 units per tick and clamps at the goal. From 395 it reaches 5 after
                    // 13 ticks, then snaps to 0 on the 14th.
                    if (positionParent.x - increment > 0)
                    {
                        panelBase.transform.localPosition -= new Vector3(increment, 0, 0);
                    }
                    else
                    {
                        panelBase.transform.localPosition = new Vector3(0, positionParent.y, positionParent.z);
                    }
                }
                else
                {
                    if (positionParent.x + increment < value)
                    {
                        panelBase.transform.localPosition += new Vector3(increment, 0, 0);
                    }
                    else
                    {
                        panelBase.transform.localPosition = new Vector3(value, positionParent.y, positionParent.z);
                    }
                }
            }
            else
            {
                if (status)
                {
                    if (positionParent.x + increment < 0)
                    {
                        panelBase.transform.localPosition += new Vector3(increment, 0, 0);
                    }
                    else
                    {
                        panelBase.transform.localPosition = new Vector3(0, positionParent.y, positionParent.z);
                    }
                }
                else
                {
                    if (positionParent.x - increment > value)
                    {
                        panelBase.transform.localPosition -= new Vector3(increment, 0, 0);
                    }
                    else
                    {
                        panelBase.transform.localPosition = new Vector3(value, positionParent.y, positionParent.z);
                    }
                }
            }
        }
    }

    public void Show()
    {
        // A timer of -1 keeps status true for timerDisabled + 1 seconds once the count is steady,
        // which is three seconds with the default.
        timer = -1;
        status = true;
    }
}
