// Stand-in for UniRate (the rate-this-app prompt): events are only logged.
using UnityEngine;

public class UniRate
{
    public static readonly UniRate Instance = new UniRate();

    public void LogEvent(bool canPromptRate) { Debug.Log("UniRate.LogEvent(" + canPromptRate + ")"); }
}
