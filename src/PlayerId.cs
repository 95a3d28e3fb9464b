using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A card of the recruit list: which player it shows and the price label.
/// </summary>
public class PlayerId : MonoBehaviour
{
    public int PlayerPrefabIndex;
    public Text priceText;

    /// <summary>
    /// A price of 0 shows the "free" text.
    /// </summary>
    public void SetPrice(int price)
    {
        priceText.text = price > 0 ? price.ToString() : DAO.Language.GetString("free");
    }
}
