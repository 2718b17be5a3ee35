/*
 * Gives the rest of the game one place to send analytics: a UI event with a category and name, a
 * gameplay score, and a named event with or without Firebase parameters. Each method body is
 * empty, so these calls return without recording anything.
 */
using UnityEngine;
using Firebase.Analytics;

public class FirebaseAnalyticsManager : Singleton<FirebaseAnalyticsManager>
{

    protected FirebaseAnalyticsManager() { }

    void Start()
    {
    }

    public void LogEvent_UI(string parameterItemCategory, string parameterItemName)
    {
    }

    public void LogEvent_GamePlay_Score(int score)
    {
    }

    public void LogEvent(string eventName)
    {
    }

    public void LogEvent(string eventName, params Parameter[] parameters)
    {
    }
}
