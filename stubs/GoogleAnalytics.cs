// Stand-in for the Google Analytics plug-in: each screen and event is logged, nothing is sent.
using UnityEngine;

public class GoogleAnalytics
{
    public static readonly GoogleAnalytics Instance = new GoogleAnalytics();

    public void LogScreen(string title) => Debug.Log("Analytics screen: " + title);
    public void LogEvent(string category, string action) => Debug.Log("Analytics event: " + category + ", " + action);
}
