using System.Collections.Generic;
using Playscape.Analytics;
using UnityEngine;

/// <summary>
/// Game events for the analytics services, in one call: category, action, label and a value.
/// </summary>
public static class UnitedAnalytics
{
    public static void Log(string msg)
    {
        if (AppSettings._ == null || !AppSettings._.DEBUG)
            return;
        Debug.Log("UnitedAnalytics | " + msg);
    }

    public static void LogEvent(string category, string action, string label, int value = 0)
    {
        Report.Instance.ReportEvent(category, new Dictionary<string, string>()
        {
            {"Action", action},
            {"Label", label},
            {"Value", value.ToString()}
        });
        Log("Event: " + category + " | " + action + " | " + label + " | " + value);
    }
}
