using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The perks (skills) screen of the selected bench player: three perk slots, each with its icon,
/// level and an upgrade button up to level 3, and the perk choices to buy while a slot is free.
/// Buying and upgrading are the bench's; on closing, the bench plays its perk effect.
/// </summary>
public class PerksScrn_Actions : MonoBehaviour
{
    public static PerksScrn_Actions Instance;

    public Text perk1TXT, perk2TXT, perk3TXT;
    public Text perk1LevelTXT, perk2LevelTXT, perk3LevelTXT;
    public GameObject perk1UpgradeBtn, perk2UpgradeBtn, perk3UpgradeBtn;
    public Text perk1UpgradePriceTXT, perk2UpgradePriceTXT, perk3UpgradePriceTXT;
    public GameObject buyPerkPanel;
    public Text buyPerkPriceTXT;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Shows the screen for the selected player; the bench stays locked until it closes.
    /// </summary>
    public void Open()
    {
        Bench.instance.swiping = true;
        gameObject.SetActive(true);
        OnBeforeShow();
    }

    public void Close()
    {
        gameObject.SetActive(false);
        Bench.instance.PerkGlowFX();
    }

    /// <summary>
    /// Fills the slots from the selected player's perks. The buy price follows the bench: the
    /// second perk costs Perk2Cost and the third Perk3Cost.
    /// </summary>
    public void OnBeforeShow()
    {
        PlayerData data = CurrentPlayer.data;

        SetSlot(data.Perk_1, perk1TXT, perk1LevelTXT, perk1UpgradeBtn, perk1UpgradePriceTXT);
        SetSlot(data.Perk_2, perk2TXT, perk2LevelTXT, perk2UpgradeBtn, perk2UpgradePriceTXT);
        SetSlot(data.Perk_3, perk3TXT, perk3LevelTXT, perk3UpgradeBtn, perk3UpgradePriceTXT);

        int numOfPerks = data.GetNumOfPurchasedPerks();
        buyPerkPanel.SetActive(numOfPerks < 3);
        buyPerkPriceTXT.text = (numOfPerks == 1 ? DAO.Settings.Perk2Cost : DAO.Settings.Perk3Cost).ToString();
    }

    /// <summary>
    /// A perk choice button; the type is a Perk.PerkType name. A new perk starts at level 1.
    /// </summary>
    public void OnBuyPerkClicked(string perkType)
    {
        Bench.instance.OnPerkBuyClicked(new Perk(perkType, "1"));
    }

    /// <summary>
    /// An upgrade button of slot 1, 2 or 3.
    /// </summary>
    public void OnUpgradePerkClicked(int slot)
    {
        PlayerData data = CurrentPlayer.data;
        Perk perk = slot == 1 ? data.Perk_1 : slot == 2 ? data.Perk_2 : data.Perk_3;
        Bench.instance.OnPerkUpgradeClicked(perk);
    }

    private Player CurrentPlayer
    {
        get { return Bench.instance.currentBenchPlayer.GetComponent<Player>(); }
    }

    /// <summary>
    /// An empty slot shows nothing; the upgrade price follows the bench: PerkUpgrade2Cost from
    /// level 1 and PerkUpgrade3Cost from level 2.
    /// </summary>
    private void SetSlot(Perk perk, Text icon, Text level, GameObject upgradeBtn, Text upgradePrice)
    {
        icon.text = PlayerDataUIScreen.PerkIcon(perk);
        level.text = perk == null ? string.Empty : perk.level.ToString();
        upgradeBtn.SetActive(perk != null && perk.level < Perk.MAX_LEVEL);
        if (perk != null)
            upgradePrice.text = (perk.level == 1 ? DAO.Settings.PerkUpgrade2Cost : DAO.Settings.PerkUpgrade3Cost).ToString();
    }
}
