using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// The practice (endless) run: its start, pause and Save Me screens, the distance and level bar
/// of UIUpdater_PracticeRun while running, the level-up and high score popups, the red frame of a
/// traffic light, and the game over with its report and the player's saved progress.
/// </summary>
public class PracticeRunController : SaveMeController
{
	public static PracticeRunController Instance;

	/// <summary>
	/// True while the runner is on its way; RunManager clears it when the runner goes down.
	/// </summary>
	public bool running;
	/// <summary>
	/// Coins of this run, counted by RunManager.
	/// </summary>
	public int CoinsCollected;

	public GameObject startScreen;
	/// <summary>
	/// The panel UIUpdater_PracticeRun fills as pause or game over screen.
	/// </summary>
	public GameObject looseScreen;

	public GameObject redFrame;
	public float redFrameTime = 2f;

	/// <summary>
	/// The level-up popup; its clip's event (AnimationEvents.PlayerLevelUpFX) starts the icons.
	/// </summary>
	public Animator levelUpAnimator;
	public Animator levelUpIconsAnimator;
	public Text levelUpLevelTxt;
	public Text levelUpMaxFitnessTxt;

	public GameObject highScorePopup;
	public float popupTime = 3f;

	PlayerData data;
	int lastLevel;
	/// <summary>
	/// Seconds of running this run; its end adds them to the total practice time, in whole minutes.
	/// </summary>
	float runTime;
	bool gameOver;
	WaitForSeconds redFrameWait;
	WaitForSeconds popupWait;

	static void Log(string msg)
	{
		if (AppSettings._ == null || !AppSettings._.DEBUG)
			return;
		Debug.Log("PracticeRunController | " + msg);
	}

	void Awake()
	{
		Instance = this;
		redFrameWait = new WaitForSeconds(redFrameTime);
		popupWait = new WaitForSeconds(popupTime);
	}

	void Start()
	{
		data = PlayerController.instance.data;
		lastLevel = data.level;

		startScreen.SetActive(true);
		looseScreen.SetActive(false);
		saveMeScreen.SetActive(false);
		redFrame.SetActive(false);
		levelUpAnimator.gameObject.SetActive(false);
		highScorePopup.SetActive(false);

		BI._.Flow_FTUE(BI.FLOW_STEP.ENTERED_PRACTICE_GAMEPLAY);
	}

	/// <summary>
	/// At the top level there are no meters to the next level; the bar then shows the maximum.
	/// </summary>
	bool IsMaxLevel()
	{
		return data.NextLevelSetup.MetersToThisLevel <= 0;
	}

	/// <summary>
	/// The distance counter follows the run; the level bar is kept by PlayerData as the meters
	/// come in, and a level gained there shows the level-up popup here.
	/// </summary>
	void Update()
	{
		if (!running)
		{
			return;
		}

		UIUpdater_PracticeRun.Instance.updateDistanceCounter();
		runTime += Time.deltaTime;

		if (data.level > lastLevel)
		{
			OnLevelUp();
		}
	}

	#region Start and pause

	/// <summary>
	/// Go button of the start screen.
	/// </summary>
	public void StartRun()
	{
		startScreen.SetActive(false);
		if (IsMaxLevel())
		{
			UIUpdater_PracticeRun.Instance.SetProgressBarToMax();
		}
		running = true;
		PlayerController.instance.StartRunning();
	}

	/// <summary>
	/// Pause button of the HUD.
	/// </summary>
	public void PauseRun()
	{
		GameManager.RequestPause();
		UIUpdater_PracticeRun.Instance.SetLooseScreen(true);
		looseScreen.SetActive(true);
	}

	/// <summary>
	/// Keep running button of the pause screen.
	/// </summary>
	public void KeepRunning()
	{
		looseScreen.SetActive(false);
		GameManager.RequestUnpause(false);
	}

	/// <summary>
	/// Locker room button of the pause and game over screens. A run quit from the pause screen is
	/// reported and saved as a finished one.
	/// </summary>
	public void GoToLockerRoom()
	{
		GameManager.RequestUnpause(false);
		if (!gameOver)
		{
			FinishRun();
		}
		GameManager.SwitchState(GameManager.GameState.LOCKER_ROOM);
	}

	#endregion

	#region Level and high score

	/// <summary>
	/// The player's data moved up a level (PlayerData reports it and resets the bar): the popup
	/// shows the new level and max fitness.
	/// </summary>
	void OnLevelUp()
	{
		lastLevel = data.level;
		Log("Level up: " + data.level);

		levelUpLevelTxt.text = data.level.ToString();
		levelUpMaxFitnessTxt.text = data.maxFitness.ToString();
		levelUpAnimator.gameObject.SetActive(true);
		levelUpAnimator.Play("LevelUp");
		StartCoroutine(HidePopup(levelUpAnimator.gameObject));
	}

	/// <summary>
	/// Animation event of the level-up popup: the level and fitness icons pop.
	/// </summary>
	public void LevelUpIconsAnim()
	{
		levelUpIconsAnimator.Play("LevelUpIcons");
	}

	/// <summary>
	/// The run passed the best distance so far.
	/// </summary>
	public void NewHighScore()
	{
		highScorePopup.SetActive(true);
		AudioManager.Instance.PlayerWoohoo();
		StartCoroutine(HidePopup(highScorePopup));
	}

	IEnumerator HidePopup(GameObject popup)
	{
		yield return popupWait;
		popup.SetActive(false);
	}

	#endregion

	#region Save Me and game over

	protected override void OnSaved()
	{
		Log("Save Me");
		running = true;
	}

	/// <summary>
	/// Close button of Save Me, and the end of its time: game over.
	/// </summary>
	public override void SaveMeDeclined()
	{
		CloseSaveMe();
		GameOver();
	}

	/// <summary>
	/// The run is over: the game over screen shows the distance, the coins and the best distance,
	/// and the picture turns gray. Its Retry button is UIUpdater_PracticeRun.RestartScene.
	/// </summary>
	void GameOver()
	{
		gameOver = true;
		running = false;
		// The screen keeps the new best distance first, so that the save holds it.
		UIUpdater_PracticeRun.Instance.SetLooseScreen(false);
		FinishRun();

		looseScreen.SetActive(true);
		AudioManager.Instance.OnGameLost();
		CameraFollow.instance.GrayScale();
		GameManager.SwitchState(GameManager.GameState.GAME_OVER);
	}

	void FinishRun()
	{
		BI._.PracticeRun_Completed(RunManager.totalMeters, CoinsCollected);
		DAO.TotalPracticeTime += (int)(runTime / 60f + 0.5f);
		data.Save();
		DAO.Instance.LOCAL.SaveAll(true);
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

	#endregion
}
