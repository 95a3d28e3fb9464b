using Assets.Scripts.GameplayScripts;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The card of the player previewed for recruiting (PrefabManager's chosen player): photo, number
/// and name, default perk and price. Coins buy ordinary players and the coach; legends are sold in
/// the store, so their card shows the store price. The bench asks for it before the card is first
/// shown, so this component is awake from the scene's start.
/// </summary>
public class PlayerToBuyInfoUIScreen : MonoBehaviour
{
    public static PlayerToBuyInfoUIScreen Instance;

    public Image playerPhoto;
    public Text playerNumberAndNameTXT;
    public Text defaultPerkTXT;
    public Text priceTXT;
    public GameObject coinIcon;

    void Awake()
    {
        Instance = this;
    }

    public void SetViewFromChoosenPlayer()
    {
        PlayerStructure player = PrefabManager.instanse.chosenPlayer;

        playerPhoto.sprite = player.PlayerPhoto;
        playerNumberAndNameTXT.text = player.PlayerNumber + " " + player.PlayerName;
        defaultPerkTXT.text = Perk.GetIconByStringType(player.DefaultPerk.ToString());

        coinIcon.SetActive(!player.isLedgend);
        if (player.isLedgend)
            priceTXT.text = IAP.IsReady ? IAP.Instance.GetIAPProducatBySKU(LegendSku(player.PlayerID)).GetPriceLabel() : string.Empty;
        else if (player.PlayerNumber == 0)
            priceTXT.text = DAO.GetCoachPrice().ToString();
        else
            priceTXT.text = Bench.instance.CurrentPlayerPrice.ToString();
    }

    /// <summary>
    /// The store product of each legend, as the bench sells them.
    /// </summary>
    private static string LegendSku(int playerID)
    {
        switch (playerID)
        {
            case 12: return IAP.SKU_LEGEND_PUYOL;
            case 14: return IAP.SKU_LEGEND_PEP;
            case 15: return IAP.SKU_LEGEND_STOICHKOV;
            case 17: return IAP.SKU_LEGEND_KOEMAN;
            case 19: return IAP.SKU_LEGEND_RONALDINHO;
            case 20: return IAP.SKU_LEGEND_RIVALDO;
            default: return string.Empty;
        }
    }
}
