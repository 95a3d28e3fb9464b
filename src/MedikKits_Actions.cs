using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The medikits screen: the selected bench player's fitness and the medikits owned. Using one
/// restores fitness up to the player's maximum; more medikits are bought in the store's energy
/// tab, and the screen refreshes when the store closes.
/// </summary>
public class MedikKits_Actions : MonoBehaviour
{
    public static MedikKits_Actions Instance;

    public Text medikKitsCountTXT;
    public Text fitnessTXT;
    public Image fitnessBar;
    public GameObject useBtn;

    /// <summary>
    /// Fitness that one medikit restores; the store shows its packs as h medikits times 30.
    /// </summary>
    private const int FITNESS_PER_MEDIKIT = 30;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// The use button shows while there is a medikit and the player is below full fitness.
    /// </summary>
    public void RefreshUI()
    {
        PlayerData data = CurrentPlayer.data;

        medikKitsCountTXT.text = DAO.TotalMedikKitsCollected.ToString();
        fitnessTXT.text = data.fitness + "/" + data.maxFitness;
        fitnessBar.fillAmount = (float)data.fitness / data.maxFitness;
        useBtn.SetActive(DAO.TotalMedikKitsCollected > 0 && data.fitness < data.maxFitness);
    }

    /// <summary>
    /// Heals the selected player with one medikit and saves; the bench's info, Go button and
    /// sitting pose follow the new fitness.
    /// </summary>
    public void OnUseClicked()
    {
        Player player = CurrentPlayer;
        if (DAO.TotalMedikKitsCollected <= 0 || player.data.fitness >= player.data.maxFitness)
            return;

        DAO.TotalMedikKitsCollected--;
        player.data.fitness = Mathf.Min(player.data.fitness + FITNESS_PER_MEDIKIT, player.data.maxFitness);
        player.data.UpdateHealthCondition();
        player.Save();
        DAO.Instance.LOCAL.SaveAll(true);

        RefreshUI();
        PlayerDataUIScreen.Instance.SetViewWithCurrentPlayer();
        LockerRoom_Actions.instance.RunBtnAnim(true);
        Bench.instance.CheckFitnessOfSelectedPlayer();
    }

    /// <summary>
    /// Opens the store's energy tab to buy medikits.
    /// </summary>
    public void OnGetClicked()
    {
        CrossSceneUIHandler.Instance.showStore(CrossSceneUIHandler.ShopStates.ENERGY);
    }

    private Player CurrentPlayer
    {
        get { return Bench.instance.currentBenchPlayer.GetComponent<Player>(); }
    }
}
