// Stand-in for the ad service's AdsController: plain stand-in that logs the banner shown and
// removed.
using UnityEngine;

public class AdsController
{
    /// <summary>
    /// Shows the banner.
    /// </summary>
    public AdsController()
    {
        Debug.Log("Ads: banner shown");
    }

    /// <summary>
    /// Removes the banner.
    /// </summary>
    public static void Destroy()
    {
        Debug.Log("Ads: banner removed");
    }
}
