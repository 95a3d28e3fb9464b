using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// The screens of a cup run, also used by the tutorial and test runs that share its HUD: the start
/// and pause screens, Save Me, the tutorial's failed screen, the won screen with medals and coins,
/// the red frame of a traffic light, the secret area panel, the power-up buttons and the rank
/// feedback of the progress bar. The won screen records the run's result in the active cup.
/// </summary>
public class CupRunController : SaveMeController
{
	public static CupRunController Instance;

	public GameObject startScreen;
	public GameObject pauseScreen;

	/// <summary>
	/// The tutorial run's failed screen; its buttons are Tutorial's.
	/// </summary>
	public GameObject failedScreen;

	public GameObject wonScreen;
	public GameObject goldMedal;
	public GameObject silverMedal;
	public GameObject failedMedal;
	public GameObject nextRunBtn;
	public GameObject retryBtn;
	/// <summary>
	/// The puzzle piece a run earns the first time it is completed.
	/// </summary>
	public GameObject puzzlePiece;
	public Text runCoinsTxt;
	public Text rewardCoinsTxt;
	public Text totalCoinsTxt;

	public GameObject redFrame;
	public float redFrameTime = 2f;

	public GameObject secretPanel;
	/// <summary>
	/// The parent of RunManager's power-up buttons.
	/// </summary>
	public GameObject powerUpButtons;

	public GameObject silverFeedback;
	public GameObject goldFeedback;
	public float feedbackTime = 2f;
	/// <summary>
	/// Where the sparkles of a reached rank burst, on the progress bar.
	/// </summary>
	public Transform rankBarFX;
	public Color rankSparksColor = Color.white;

	int medalsOnScreen;
	WaitForSeconds redFrameWait;
	WaitForSeconds feedbackWait;

	static void Log(string msg)
	{
		if (AppSettings._ == null || !AppSettings._.DEBUG)
			return;
		Debug.Log("CupRunController | " + msg);
	}

	void Awake()
	{
		Instance = this;
		redFrameWait = new WaitForSeconds(redFrameTime);
		feedbackWait = new WaitForSeconds(feedbackTime);
	}

	void Start()
	{
		startScreen.SetActive(true);
		pauseScreen.SetActive(false);
		saveMeScreen.SetActive(false);
		failedScreen.SetActive(false);
		wonScreen.SetActive(false);
		redFrame.SetActive(false);
		secretPanel.SetActive(false);
		silverFeedback.SetActive(false);
		goldFeedback.SetActive(false);

		if (GameManager.curentGameState == GameManager.GameState.CUP_RUN)
		{
			BI._.Flow_FTUE(BI.FLOW_STEP.ENTERED_QUEST_RUN);
		}
	}

	/// <summary>
	/// The failed and won screens go with the run's scene, and so does the flag that holds the
	/// swipes back while they show (a retry or the locker room comes next).
	/// </summary>
	void OnDestroy()
	{
		GM_Input._.CupRunLooseWon = false;
	}

	#region Start and pause

	/// <summary>
	/// Go button of the start screen. A cup run costs the runner the cup's fitness, which comes
	/// back over time.
	/// </summary>
	public void StartRun()
	{
		startScreen.SetActive(false);
		if (GameManager.curentGameState == GameManager.GameState.CUP_RUN)
		{
			PlayerController.instance.data.fitness -= GameManager.ActiveCup.cost;
			PlayerController.instance.data.Save();
			BI._.Inventory_Downgrade(GameManager.ActiveCup.cost, PlayerController.instance.data.player.playerName);
		}
		Run.Instance.running = true;
		PlayerController.instance.StartRunning();
	}

	/// <summary>
	/// Pause button of the HUD.
	/// </summary>
	public void PauseRun()
	{
		GameManager.RequestPause();
		pauseScreen.SetActive(true);
	}

	/// <summary>
	/// Keep running button of the pause screen.
	/// </summary>
	public void KeepRunning()
	{
		pauseScreen.SetActive(false);
		GameManager.RequestUnpause(false);
	}

	/// <summary>
	/// Stop button of the pause screen: back to the locker room, the run left unplayed.
	/// </summary>
	public void StopRun()
	{
		GameManager.RequestUnpause(false);
		GameManager.SwitchState(GameManager.GameState.LOCKER_ROOM);
	}

	#endregion

	#region Save Me

	protected override void OnSaved()
	{
		Log("Save Me");
		Run.Instance.runGoal.playerDie = false;
		Run.Instance.running = true;
		UIUpdater_cupRun.instance.ResetPBOnSaveMe();
	}

	/// <summary>
	/// Close button of Save Me, and the end of its time: the run is lost.
	/// </summary>
	public override void SaveMeDeclined()
	{
		CloseSaveMe();
		RunManager.instance.OnSaveMeDeclined();
	}

	#endregion

	#region Failed and won screens

	public void FailedScrn(bool show)
	{
		failedScreen.SetActive(show);
		GM_Input._.CupRunLooseWon = show;
		if (show)
		{
			AudioManager.Instance.OnGameLost();
		}
	}

	/// <summary>
	/// Fills the won screen: -1 is a run lost on the way, 0 a run finished without its goal, 1
	/// silver, 2 gold. The coins shown are the run's and the rewards that RunManager pays for the
	/// medals (50 for silver, 100 for gold) and the player's run bonus perk.
	/// </summary>
	public void SetWonScreen(int medals)
	{
		medalsOnScreen = medals;

		goldMedal.SetActive(medals == 2);
		silverMedal.SetActive(medals == 1);
		failedMedal.SetActive(medals <= 0);
		nextRunBtn.SetActive(medals > 0);
		retryBtn.SetActive(medals <= 0);

		int runCoins = Run.Instance.runGoal.coinsCollected;
		int reward = 0;
		if (medals == 1)
		{
			reward = 50;
		}
		else if (medals == 2)
		{
			reward = 100;
		}
		if (medals > 0)
		{
			reward += PlayerController.instance.Perk_MoneyBonusIfRunCompleted;
		}

		runCoinsTxt.text = runCoins.ToString();
		rewardCoinsTxt.text = "+" + reward;
		totalCoinsTxt.text = (runCoins + reward).ToString();

		if (GameManager.curentGameState == GameManager.GameState.CUP_RUN)
		{
			puzzlePiece.SetActive(medals > 0 && GameManager.CurrentRun.status != RunAbstract.RunStatus.COMPLETED);
			RecordRunResult(medals);
		}
		else
		{
			puzzlePiece.SetActive(false);
		}
	}

	/// <summary>
	/// A medal completes the run and keeps its best medal count; anything else counts as a fail,
	/// and two fails switch the run to its easy version next time. The player's medal and fail
	/// counts for the stats screen go up too.
	/// </summary>
	void RecordRunResult(int medals)
	{
		RunAbstract run = GameManager.CurrentRun;
		if (medals == 2)
		{
			DAO.TotalGoldMedals++;
		}
		else if (medals == 1)
		{
			DAO.TotalSilverMedals++;
		}
		else
		{
			DAO.TotalFailedRuns++;
		}
		if (medals > 0)
		{
			run.status = RunAbstract.RunStatus.COMPLETED;
			if (medals > run.GoalAchieved)
			{
				run.GoalAchieved = medals;
			}
		}
		else
		{
			run.NumOfFails++;
			if (run.status != RunAbstract.RunStatus.COMPLETED)
			{
				run.status = RunAbstract.RunStatus.FAILED;
			}
		}
		Log("Run " + run.id + ": " + run.status + ", medals " + run.GoalAchieved + ", fails " + run.NumOfFails);

		GameManager.ActiveCup.Save();
	}

	public void ShowWonScreen()
	{
		wonScreen.SetActive(true);
		GM_Input._.CupRunLooseWon = true;

		if (medalsOnScreen > 0)
		{
			CrossSceneUIHandler.Instance.sparklesOn = true;
		}
		else
		{
			AudioManager.Instance.OnGameLost();
		}
	}

	public void HideWonScreen()
	{
		wonScreen.SetActive(false);
		GM_Input._.CupRunLooseWon = false;
	}

	/// <summary>
	/// Next run button: the next run of the cup waits, selected, in the locker room; after the
	/// last run the locker room shows the cup's end.
	/// </summary>
	public void NextRun()
	{
		CrossSceneUIHandler.Instance.sparklesOn = false;

		int next = GameManager.CurrentRun.IndexInQuest + 1;
		if (next < GameManager.ActiveCup.selectedRuns.Count)
		{
			GameManager.CurrentRun = GameManager.ActiveCup.selectedRuns[next];
			GameManager.BenchInPreselectedRunMode = true;
			GameManager.PreselectedGameState = GameManager.GameState.CUP_RUN;
		}
		GameManager.SwitchState(GameManager.GameState.LOCKER_ROOM);
	}

	/// <summary>
	/// Locker room button of the won screen.
	/// </summary>
	public void GoToLockerRoom()
	{
		CrossSceneUIHandler.Instance.sparklesOn = false;
		GameManager.SwitchState(GameManager.GameState.LOCKER_ROOM);
	}

	#endregion

	#region Run HUD

	/// <summary>
	/// A traffic light the runner passed: the red frame shows for redFrameTime.
	/// </summary>
	public void RedFrameToggle()
	{
		StopCoroutine("HideRedFrame");
		redFrame.SetActive(true);
		StartCoroutine("HideRedFrame");
	}

	IEnumerator HideRedFrame()
	{
		yield return redFrameWait;
		redFrame.SetActive(false);
	}

	public void SecretPanelToggle(bool show)
	{
		secretPanel.SetActive(show);
	}

	public void PwrUpBtnsToggle(bool show)
	{
		powerUpButtons.SetActive(show);
	}

	public void ShowSilverAchieved()
	{
		ShowFeedback(silverFeedback, goldFeedback);
	}

	public void ShowGoldAchieved()
	{
		ShowFeedback(goldFeedback, silverFeedback);
	}

	void ShowFeedback(GameObject show, GameObject hide)
	{
		StopCoroutine("HideFeedback");
		hide.SetActive(false);
		show.SetActive(true);
		StartCoroutine("HideFeedback");
	}

	IEnumerator HideFeedback()
	{
		yield return feedbackWait;
		silverFeedback.SetActive(false);
		goldFeedback.SetActive(false);
	}

	/// <summary>
	/// Sparkles burst on the progress bar when a rank is reached.
	/// </summary>
	public void BarRankFX()
	{
		CrossSceneUIHandler.Instance.SparklesFX(1, rankBarFX.position, rankSparksColor, 4, 4);
	}

	#endregion
}
