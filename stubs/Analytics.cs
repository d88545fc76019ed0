// Stand-in for the Google Analytics plugin's GoogleAnalyticsV4: plain stand-in that logs what it
// is given. The first one made is kept across scenes as `instance`.
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
    public static GoogleAnalyticsV4 instance;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }

    public void StartSession()
    {
        Debug.Log("Analytics: start session");
    }

    public void LogScreen(string title)
    {
        Debug.Log("Analytics: screen " + title);
    }

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        Debug.Log("Analytics: event " + eventCategory + " / " + eventAction + " / " + eventLabel + " / " + value);
    }
}
