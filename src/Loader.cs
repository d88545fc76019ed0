/*
 * Instantiates the assigned prefab in Awake, but only when GoogleAnalyticsV4.instance is null.
 */
using UnityEngine;

public class Loader: MonoBehaviour
{
    public GameObject googleAnalytics;
    private void Awake() {
        if (GoogleAnalyticsV4.instance == null)
         {Instantiate(googleAnalytics);}

    }
}
