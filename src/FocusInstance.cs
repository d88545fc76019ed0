/*
 * Lets objects declare a focus priority and notify listeners when Focus is called. The helper
 * scans every live instance and returns the one with the highest priority, or null when none is
 * above -1.
 */
using System;
using UnityEngine;

public class FocusInstance : MonoBehaviour
{
    public event EventHandler FocusEvent;

    public int priorityFocus = -1;

    public void Focus()
    {
        if(FocusEvent != null)
        {
            FocusEvent(this, EventArgs.Empty);
        }
    }
}

public static class FocusInstanceHelper
{
    public static FocusInstance GetFocusInstance()
    {
        var instances = UnityEngine.GameObject.FindObjectsOfType<FocusInstance>();

        if(instances == null || instances.Length == 0)
        {
            return null;
        }

        var bestInstance = instances[0];

        for(int i = 0; i < instances.Length; i++)
        {
            if(bestInstance.priorityFocus < instances[i].priorityFocus)
            {
                bestInstance = instances[i];
            }
        }

        // -1 means no focus; e.g. priorities -1 and -1 give null, while -1 and 2 give the second.
        // Ties keep the earlier instance.
        return bestInstance.priorityFocus == -1 ? null : bestInstance;
    }
}
