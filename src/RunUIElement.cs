using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One run in the active cup's runs screen: its number (the shared Index, which CupsManager
/// advances as it adds the runs), its goal, the medals won on it, and a lock until the run
/// before it is completed. A click asks CupsManager to start the run.
/// </summary>
public class RunUIElement : MonoBehaviour
{
    /// <summary>
    /// The number of the run being added, from 1.
    /// </summary>
    public static int Index;

    public Text runNumberTXT;
    public Text goalTXT;
    public GameObject medal1, medal2;
    public GameObject completedOBJ;
    public GameObject lockedOBJ;

    private RunAbstract run;

    public void SetView(RunAbstract _run)
    {
        run = _run;

        runNumberTXT.text = Index.ToString();
        goalTXT.text = RunGoal.GetGoalDescriptionByRunGoalType(run.goal).goal_A;
        medal1.SetActive(run.GoalAchieved >= 1);
        medal2.SetActive(run.GoalAchieved >= 2);
        completedOBJ.SetActive(run.status == RunAbstract.RunStatus.COMPLETED);
        lockedOBJ.SetActive(run.IndexInQuest > 0 && GameManager.ActiveCup.selectedRuns[run.IndexInQuest - 1].status != RunAbstract.RunStatus.COMPLETED);
    }

    public void OnClick()
    {
        CupsManager.Instance.StartRun(run);
    }
}
