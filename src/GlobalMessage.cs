/*
 * Shows a text overlay on a camera-bound canvas and steps through a list of messages. Callers
 * chain Message to load the list before Show. Show hides every other GlobalMessage, fades this one
 * in, can pulse its alpha, and advances the text by each message's duration. Destroy fades the
 * overlay out and removes its game object. Show can schedule Destroy after a number of seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GlobalMessage : MonoBehaviour
{
    private List<Message> messages;

    private CanvasGroup canvas;

    private bool loop;

    private Text text;

    private bool effectTransparent;

    private void Awake()
    {
        // Binds the canvas to the camera tagged MainCamera.
        this.GetComponent<Canvas>().worldCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();

        canvas = transform.GetChild(0).GetComponent<CanvasGroup>();

        // This depends on a fixed child layout: the first child holds the CanvasGroup, and the
        // Text sits three levels under it.
        text = transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>();
    }

    public void Show(bool modal = true, int time = 0, bool effectTransparent = true)
    {
        // Other overlays are made invisible and click-through rather than destroyed, so only this
        // one is seen and can take input.
        foreach(var g in FindObjectsOfType<GlobalMessage>())
        {
            if(g == this)
            {
                continue;
            }

            var canvas = g.transform.GetChild(0).GetComponent<CanvasGroup>();

            canvas.alpha = 0;

            canvas.blocksRaycasts = false;

            g.transform.GetChild(0).GetComponent<Image>().raycastTarget = false;
        }

        // modal decides whether this overlay blocks clicks aimed at whatever lies behind it.
        this.canvas.blocksRaycasts = modal;

        this.effectTransparent = effectTransparent;

        if (messages != null)
        {
            StartCoroutine(ShowMessage(true, 0.001f));

            StartCoroutine(ExecuteMessage());

            if (time > 0)
            {
                // time is in whole seconds; 0 or less keeps the overlay up until Destroy is
                // called.
                Invoke("Destroy", time);
            }
        }
        else
        {
            throw new System.Exception("Mensajes no cargados - Usar Método Message");
        }
    }

    public GlobalMessage Message(List<Message> messages, bool loop = false, int fontSize = 65)
    {
        this.messages = messages;
        this.loop = loop;
        this.text.fontSize = fontSize;
        return this;
    }

    public void Destroy()
    {
        // The message cycle and the fade-in or pulse are stopped first; otherwise the pulse would
        // keep resetting alpha while the fade-out lowers it.
        StopAllCoroutines();

        StartCoroutine(ShowMessage(false, 0.001f));
    }

    IEnumerator ExecuteMessage()
    {

        do
        {

            for (int i = 0; i < this.messages.Count; i++)
            {
                text.text = this.messages[i].text;
                // Realtime waits keep the cycle running while Time.timeScale is 0.
                yield return new WaitForSecondsRealtime(this.messages[i].duration);
            }

        } while (loop);
    }

    IEnumerator ShowMessage(bool status, float inter)
    {
        if (status)
        {
            // Alpha rises by 0.05 per wait, so it takes about 20 waits to reach full opacity.
            while (canvas.alpha < 1)
            {
                canvas.alpha += 0.05f;

                yield return new WaitForSecondsRealtime(inter);
            }

            // The pulse repeats while effectTransparent stays true, so in practice it ends only
            // through StopAllCoroutines.
            while (effectTransparent)
            {
                for (var i = 1.6f; i < 7.8f; i += 0.05f)
                {
                    // i runs from 1.6 to 7.8, roughly one sine period, so the value ranges from
                    // 0.7 to 1.7; e.g. i = 4.7 gives about 0.7, which is the single dip per pass.
                    canvas.alpha = 1.2f + (Mathf.Sin(i) / 2);
                    yield return new WaitForSecondsRealtime(inter);
                }
            }
        }
        else
        {
            while (canvas.alpha > 0)
            {
                canvas.alpha -= 0.05f;

                yield return new WaitForSecondsRealtime(inter);
            }

            // This is Unity's static Object.Destroy on the game object, not this class's
            // parameterless Destroy.
            Destroy(this.gameObject);
        }
    }
}

/// <summary>
/// One line of overlay text and the seconds it stays before the next line replaces it.
/// </summary>
public class Message
{
    public string text;

    public float duration;
}
