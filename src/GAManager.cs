using UnityEngine;
using GameAnalyticsSDK;

/// <summary>
/// Analytics events. No analytics service is in the project, so each event is a log line.
/// </summary>
public class GAManager : Singleton<GAManager>
{
    public void ProgressionEvent(GAProgressionStatus status, string world, string level)
    {
        Debug.Log("Analytics progression: " + status + " " + world + " " + level);
    }

    public void PurchaseEvent(string currency, int amount, string itemType, string itemId, string cartType)
    {
        Debug.Log("Analytics purchase: " + currency + " " + amount + " " + itemType + " " + itemId + " " + cartType);
    }
}
