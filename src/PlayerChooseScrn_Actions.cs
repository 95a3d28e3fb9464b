using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The list of players that can be recruited: one card (PlayerId) per player under the bench's
/// playersCardsContent. Cards of owned players are removed, so the list holds only players still
/// for sale. The cards are collected from the active hierarchy, which is why the bench switches
/// this screen on around these calls.
/// </summary>
public class PlayerChooseScrn_Actions : MonoBehaviour
{
    public static PlayerChooseScrn_Actions instance;

    private List<PlayerId> playersIds = new List<PlayerId>();

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Collects the cards and gives them the current player price.
    /// </summary>
    public void CreatePlayersIdsList()
    {
        playersIds.Clear();
        playersIds.AddRange(Bench.instance.playersCardsContent.GetComponentsInChildren<PlayerId>());
        Bench.instance.UpdatePlayerPrices();
    }

    /// <summary>
    /// Takes the card of an owned player off the list.
    /// </summary>
    public void RemovePlayerId(int playerId)
    {
        PlayerId card = playersIds.Find(p => p.PlayerPrefabIndex == playerId);
        if (card == null)
            return;

        playersIds.Remove(card);
        Destroy(card.gameObject);
    }
}
