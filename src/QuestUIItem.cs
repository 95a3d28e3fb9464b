using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One cup in the cups list: name, fitness cost and prize, its runs' progress while it is in
/// progress, a mark once it has been won and a lock until the cup before it is won. A click on an
/// unlocked cup hands it to CupsManager.
/// </summary>
public class QuestUIItem : MonoBehaviour
{
    public Text nameTXT;
    public Text costTXT;
    public Text prizeTXT;
    public Text progressTXT;
    public GameObject inProgressOBJ;
    public GameObject completedOBJ;
    public GameObject lockedOBJ;

    private Cup cup;

    public void Set(Cup _cup)
    {
        cup = _cup;

        nameTXT.text = cup.name;
        costTXT.text = cup.cost.ToString();
        prizeTXT.text = cup.prize.ToString();

        bool inProgress = cup.status == Cup.CupStatus.IN_PROGRESS;
        inProgressOBJ.SetActive(inProgress);
        progressTXT.text = inProgress ? cup.NumOfCompletedRuns + "/" + cup.numOfRuns : string.Empty;
        completedOBJ.SetActive(cup.GetPrevCompleteRank() > -1);
        lockedOBJ.SetActive(cup.status == Cup.CupStatus.LOCKED);
    }

    public void OnClick()
    {
        if (cup.status == Cup.CupStatus.LOCKED)
            return;

        CupsManager.Instance.OnCupClicked(cup);
    }
}
