using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The info panel of the selected bench player: photo, number and name, level, fitness and perks.
/// The bench asks for it before the panel is first shown, so this component is awake from the
/// scene's start.
/// </summary>
public class PlayerDataUIScreen : MonoBehaviour
{
    public static PlayerDataUIScreen Instance;

    public Image playerPhoto;
    public Text playerNumberAndNameTXT;
    public Text levelTXT;
    public Text fitnessTXT;
    public Image fitnessBar;
    public Text perk1TXT, perk2TXT, perk3TXT;

    void Awake()
    {
        Instance = this;
    }

    public void SetViewWithCurrentPlayer()
    {
        Player player = Bench.instance.currentBenchPlayer.GetComponent<Player>();
        PlayerData data = player.data;

        playerPhoto.sprite = player.playerStructure.PlayerPhoto;
        playerNumberAndNameTXT.text = player.playerNumber + " " + player.playerName;
        levelTXT.text = "LVL " + data.level;
        fitnessTXT.text = data.fitness + "/" + data.maxFitness;
        fitnessBar.fillAmount = (float)data.fitness / data.maxFitness;

        perk1TXT.text = PerkIcon(data.Perk_1);
        perk2TXT.text = PerkIcon(data.Perk_2);
        perk3TXT.text = PerkIcon(data.Perk_3);
    }

    /// <summary>
    /// An empty perk slot shows nothing.
    /// </summary>
    public static string PerkIcon(Perk perk)
    {
        if (perk == null)
            return string.Empty;
        return Perk.GetIconByStringType(perk.type.ToString());
    }
}
