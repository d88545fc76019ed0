// The game's ad banner. The ad network is not here: a plain stand-in whose banner is a log line.
using UnityEngine;

public class AdsController
{
    /// <summary>
    /// Shows the banner, unless no-ads has been bought.
    /// </summary>
    public AdsController()
    {
        if (ManagerStore.dataStore.isAds)
        {
            Debug.Log("Ads: banner shown");
        }
    }

    /// <summary>
    /// Removes the banner.
    /// </summary>
    public static void Destroy()
    {
        Debug.Log("Ads: banner removed");
    }
}
