using UnityEngine;

/// <summary>
/// Analytics event categories.
/// </summary>
public enum EventCategory
{
    LevelFailV6,
    LevelPassedV6
}

/// <summary>
/// Reports game events. No analytics package ships with the game, so events go to the log.
/// </summary>
public class GoogleAnalyticManager : Rooster.SingletonGame<GoogleAnalyticManager>
{
    public void ReportEvent(EventCategory category, string action)
    {
        Debug.Log("Analytics " + category + ": " + action);
    }
}
