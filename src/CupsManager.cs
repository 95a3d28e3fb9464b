/*
 * Drives the quest (cup) list and its runs screen. At start it builds a Cup for each entry in
 * DAO.Cups, binds the cups to the quest UI items by index, and checks whether the active cup
 * already has enough completed runs to count as won. Clicking a cup may first ask for
 * confirmation, then starts that cup and fills the runs screen from GameManager.ActiveCup.
 * StartRun makes runs be played in order and chooses between starting the run and a low-energy
 * popup. A win pays the prize only for a first completion, then clears the active run data and
 * saves.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;

public class CupsManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake to the instance that is waking, and used by other code to reach this
    /// manager.
    /// </summary>
    public static CupsManager Instance;
    private JSONNode cupsSetup;
    public List<Cup> cups;
    private JSONNode tmpRunJSON;

    public Text CS_CupName, CS_CupPize, CS_PuzzlesCollected;

    public GameObject CS_CupPrizeContainer, CS_CupPrizeClaimedContainer;

    public GameObject OngoingOBJ;
    public Text OG_OgTXT, Og_CupName;

    public GameObject CupRunsScreen;


    private WaitForSeconds waitMinute;

    public bool cupUIElementInitialized;
    private bool shouldScroll;

    public List<QuestUIItem> QuestUIItems;

    //WIN SCREEN
    public GameObject WS_AlreadyCompletedTXT, WS_PrizeCoinIcon, WS_PrizeX, WS_PrizeCoinsAmount;
    
	private void Awake ()
	{
        Instance = this;
        shouldScroll = false;

        waitMinute = new WaitForSeconds(60);
    }

    /// <summary>
    /// The handler stays subscribed only while this component is enabled, because OnDisable removes
    /// it. The ongoing panel is shown only when an active cup exists.
    /// </summary>
    private void OnEnable()
    {
        GameManager.OnCupTimeUpdate += UpdateOngoingCup;

        if(GameManager.ActiveCup != null && GameManager.ActiveCup.exist)
            UpdateOngoingCup();
        else
            OngoingOBJ.SetActive(false);
    }


    private void OnDisable()
    {
        GameManager.OnCupTimeUpdate -= UpdateOngoingCup;
    }

    /// <summary>
    /// Order matters here. Cups must be built before InitializeQuestUIElements indexes into them,
    /// and the completion check reads the active cup after the UI has been bound.
    /// </summary>
    void Start ()
    {
        BuildCups();
        InitializeQuestUIElements();
        CheckIfCupIsCompleted();
    }

    public void UpdateOngoingCup()
    {
        OngoingOBJ.SetActive(true);
        Og_CupName.text = GameManager.ActiveCup.name;
    }

    void CheckIfCupIsCompleted()
    {
        // Nothing happens when there is no active cup, when it no longer exists, or when it has no
        // selected runs.
        if (GameManager.ActiveCup == null || !GameManager.ActiveCup.exist || GameManager.ActiveCup.selectedRuns.Count < 1)
            return;

        int completedRuns = 0;
        foreach (RunAbstract ra in GameManager.ActiveCup.selectedRuns)
        {
            if (ra.status == RunAbstract.RunStatus.COMPLETED)
                completedRuns++;
        }

        // For example, with numOfRuns 5, five COMPLETED runs trigger the win, while four do not.
        if(completedRuns >= GameManager.ActiveCup.numOfRuns)
            HandleCupWon();
    }

    public void HandleCupWon()
    {

        // A previous rank of -1 or below means the cup was never completed before, so coins are
        // credited, the deposit is recorded and the coin display is refreshed. A repeat win only
        // shows the already-completed text.
        if (GameManager.ActiveCup.GetPrevCompleteRank() <= -1)
        {
            WS_AlreadyCompletedTXT.SetActive(false);
            WS_PrizeCoinIcon.SetActive(true);
            WS_PrizeX.SetActive(true);
            WS_PrizeCoinsAmount.SetActive(true);
            DAO.TotalCoinsCollected += GameManager.ActiveCup.prize;
            BI._.Wallet_Deposit(GameManager.ActiveCup.prize, "Quest completed", GameManager.ActiveCup.name);
            CrossSceneUIHandler.Instance.UpdateCoinsAmount();
        }
        else
        {
            WS_AlreadyCompletedTXT.SetActive(true);
            WS_PrizeCoinIcon.SetActive(false);
            WS_PrizeX.SetActive(false);
            WS_PrizeCoinsAmount.SetActive(false);
        }

        LockerRoom_Actions.instance.WinScrnToggle();
        GameManager.ActiveCup.AddToWinnedCups();
        LockerRoom_Actions.instance.RunsScrnAnimToggle(false);
        AudioManager.Instance.OnCupWon();

        ResetCupsUIElements();

        // The cup is marked gone and the active run ID is reset to -1 before SaveAll, so the saved
        // state holds no active run.
        GameManager.ActiveCup.exist = false;
        DAO.ActiveRunData = string.Empty;
        DAO.ActiveRunID = -1;

        DAO.Instance.LOCAL.SaveAll(true);

        DAO.PlayCupPopup = 1;
    }

    void BuildCups()
    {
        cupsSetup = DAO.Cups;

        // Each cup receives its position in DAO.Cups as its index.
        for (int i = 0; i < cupsSetup.Count; i++)
        {
            cups.Add(new Cup(cupsSetup[i], i));
        }
    }

    public void InitializeQuestUIElements()
    {
        // The loop runs over QuestUIItems, so cups must hold at least as many entries as there are
        // UI items, or the cups indexer throws.
        for (int i = 0; i < QuestUIItems.Count; i++)
        {
            QuestUIItems[i].Set(cups[i]);
        }
    }

    public void ResetCupsUIElements()
    {
        cupUIElementInitialized = false;
        InitializeQuestUIElements();
    }

    public void OnCupClicked(Cup cup)
    {
        // Confirmation is asked only when a different cup is still in progress. The "im-sure"
        // button then proceeds to ShowCupScreen, and "back" just closes the message.
        if (GameManager.ActiveCup != null && GameManager.ActiveCup.exist && GameManager.ActiveCup.status == Cup.CupStatus.IN_PROGRESS && cup.status != Cup.CupStatus.IN_PROGRESS)
        {
            GenericUIMessage msg = new GenericUIMessage();
            msg.Title = DAO.Language.GetString("are-you-sure");
            msg.Message = DAO.Language.GetString("cup-in-progress-msg");
            msg.PositiveButtonText = DAO.Language.GetString("back");
            msg.PositiveBTNAction = () =>
            {
                CrossSceneUIHandler.Instance.hideGenericMessage();
            };
            msg.NegativeButtonText = DAO.Language.GetString("im-sure");
            msg.NegativeBTNAction = () =>
            {
                CrossSceneUIHandler.Instance.hideGenericMessage();
                ShowCupScreen(cup);
            };
            CrossSceneUIHandler.Instance.showGennericMessage(msg);
        }
        else
        {
            ShowCupScreen(cup);
        }

    }

    public void ShowCupScreen(Cup cup)
    {
        // Opening the cup that is already in progress only shows its runs. Any other cup first
        // ends the existing active cup, then starts and rebinds the UI.
        if (cup.status != Cup.CupStatus.IN_PROGRESS)
        {
            if (GameManager.ActiveCup != null && GameManager.ActiveCup.exist)
            {
                GameManager.ActiveCup.End();
            }

            cup.Start();
            GameManager.Instance.NewCupStarted();

            ResetCupsUIElements();
        }

        SetCupScreenRuns();

        LockerRoom_Actions.instance.RunsScrnAnimToggle(true);
    }

    public void SetCupScreenRuns()
    {
        CupRunsScreen.SetActive(true);
        RunsScrn_Actions.Instance.Reset();
        CS_CupName.text = GameManager.ActiveCup.name;
        CS_PuzzlesCollected.text = GameManager.ActiveCup.NumOfCompletedRuns + "/" + GameManager.ActiveCup.numOfRuns;
        CS_CupPize.text = GameManager.ActiveCup.prize.ToString();

        if (GameManager.ActiveCup.GetPrevCompleteRank() <= -1)
        {
            CS_CupPrizeContainer.SetActive(true);
            CS_CupPrizeClaimedContainer.SetActive(false);
        }
        else
        {
            CS_CupPrizeContainer.SetActive(false);
            CS_CupPrizeClaimedContainer.SetActive(true);
        }

        // This static counter starts at 1 and goes up after each run element is added.
        RunUIElement.Index = 1;
        foreach (RunAbstract ra in GameManager.ActiveCup.selectedRuns)
        {
            tmpRunJSON = DAO.getCupRunByIndex(ra.id);
            ra.goal = RunGoal.GetGoalTypeByGoalString(tmpRunJSON["goal"]);
            RunsScrn_Actions.Instance.AddRunUiEllement(ra);
            // Each completed run with IndexInQuest above 2 sets the scroll target two positions
            // back, and later runs override earlier ones. For example, completed runs at 3 and 5
            // leave the target at 3.
            if (ra.IndexInQuest > 2 && ra.status == RunAbstract.RunStatus.COMPLETED)
            {
                RunsScrn_Actions.Instance.DefineScrollPosition(ra.IndexInQuest - 2);
                Debug.Log("dev___ (ra.IndexInQuest > 3 && ra.status == RunAbstract.RunStatus.COMPLETED)");
            }
            RunUIElement.Index++;
        }

        RunsScrn_Actions.Instance.ScrollTo();
    }

    public void StartRun(RunAbstract run)
    {
        // A run with IndexInQuest above 0 is refused unless the previous entry in selectedRuns is
        // completed. For example, IndexInQuest 2 checks selectedRuns[1].
        if(run.IndexInQuest > 0 && GameManager.ActiveCup.selectedRuns[run.IndexInQuest - 1].status != RunAbstract.RunStatus.COMPLETED)
        {
            GameManager.Log("Prev Run Not Completed");
            return;
        }

        GameManager.CurrentRun = run;
        GameManager.BenchInPreselectedRunMode = true;
        GameManager.PreselectedGameState = GameManager.GameState.CUP_RUN;
        Bench.instance.swiping = false;
        LockerRoom_Actions.instance.CloseCupsAndRuns();
        // The preselected-run state is set before this check. The run starts only if the bench
        // player's fitness is at least the cup cost; otherwise the low-energy popup is shown.
        if (Bench.instance.currentBenchPlayer.GetComponent<Player>().data.fitness >= GameManager.ActiveCup.cost)
        {
            LockerRoom_Actions.instance.StartPreselectedRun();
        }
        else
        {
            LockerRoom_Actions.instance.LowEnergyPopup(true);
        }
    }

    public void SetActiveCup(Cup cup)
    {
        GameManager.ActiveCup = cup;
    }

    public void ResetCupsAvailability()
    {
        // Recomputes the status of each cup, then rebinds every quest UI item.
        foreach (Cup cup in cups)
        {
            cup.CheckAndSetCupStatus();
        }

        ResetCupsUIElements();
    }

    //TEST
    public void TestCupLoose()
    {
        // Delegates straight to GameManager's cup-loss handling.
        GameManager.Instance.HandleCupLoose();
    }
}
