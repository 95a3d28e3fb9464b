using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// On the GameContainer: attribution reporting of purchases and coin spending. Here the events are
/// recorded in Events and printed.
/// </summary>
public class AppsFlyerManager : MonoBehaviour
{
    public static AppsFlyerManager _;

    /// <summary>Every reported event, as "name {key: value, ...}".</summary>
    public List<string> Events = new List<string>();

    void Awake()
    {
        _ = this;
    }

    /// <summary>Coins spent in the game: what kind, on what, for how much, how many.</summary>
    public void ReportVirtualEconomy(string contentType, string contentId, string price, string quantity)
    {
        Dictionary<string, string> values = new Dictionary<string, string>();
        values.Add("af_content_type", contentType);
        values.Add("af_content_id", contentId);
        values.Add("af_price", price);
        values.Add("af_quantity", quantity);
        values.Add("af_currency", "CYRATIA Coins");
        TrackEvent("af_spent_credits", values);
    }

    public void ReportIAP(IAPProduct product)
    {
        Dictionary<string, string> values = new Dictionary<string, string>();
        values.Add("af_content_id", product.Sku);
        values.Add("af_revenue", product.PriceValue);
        values.Add("af_currency", product.CurrencyCode);
        values.Add("af_quantity", "1");
        TrackEvent("af_purchase", values);
    }

    void TrackEvent(string eventName, Dictionary<string, string> values)
    {
        List<string> pairs = new List<string>();
        foreach (KeyValuePair<string, string> pair in values)
            pairs.Add(pair.Key + ": " + pair.Value);

        string record = eventName + " {" + string.Join(", ", pairs.ToArray()) + "}";
        Events.Add(record);
        Debug.Log("AppsFlyer | " + record);
    }
}
