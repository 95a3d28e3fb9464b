using UnityEngine;

/// <summary>
/// The first-time tutorial. The static flags say which tutorial steps and popups are still to be
/// shown, from the saved values (1 = done). The instance lives in the tutorial run scene (and the
/// test run scene, which shares its HUD): it holds the run at each tutorial point until the
/// player makes the gesture shown, and shows the finish messages.
/// </summary>
public class Tutorial : MonoBehaviour
{
    public static Tutorial Instance;

    /// <summary>True when this tutorial run is a retry after a fail: no stops, no intro movie.</summary>
    public bool tutRetryed;
    /// <summary>True while the run is held at a tutorial point.</summary>
    public bool tutorialPointOn;

    public Animator tutAnimator;
    public GameObject finishMessage1;
    public GameObject finishMessage2;

    // The tutorial points come in this order along the tutorial run, one gesture each, matching
    // the FTUE flow steps.
    static readonly GM_Input.Gesture[] STEP_GESTURES =
    {
        GM_Input.Gesture.RIGHT, GM_Input.Gesture.LEFT, GM_Input.Gesture.UP,
        GM_Input.Gesture.DOWN, GM_Input.Gesture.TAP, GM_Input.Gesture.DOWN
    };
    static readonly BI.FLOW_STEP[] STEP_FLOWS =
    {
        BI.FLOW_STEP.SWIPE_R, BI.FLOW_STEP.SWIPE_L, BI.FLOW_STEP.JUMP,
        BI.FLOW_STEP.SLIDE, BI.FLOW_STEP.KICK, BI.FLOW_STEP.SLIDE_2
    };
    static readonly string[] STEP_CLIPS =
    {
        "tut_swipe_right", "tut_swipe_left", "tut_jump", "tut_slide", "tut_kick", "tut_slide"
    };

    // A retry reloads the scene; this carries the retry over to the new instance.
    static bool retryRequested;

    int step;

    #region Flags

    public static bool IsNeedToShowTutorialRun
    {
        get { return DAO.TutorialRunCompleted == 0; }
    }

    /// <summary>
    /// The locker room part of the tutorial before its run: recruiting the first player (the
    /// tutorial bench starts empty).
    /// </summary>
    public static bool IsNeedToShowRunLockerRoomTutorial
    {
        get { return IsNeedToShowTutorialRun && DAO.NumOfPurchasedPlayers == 0; }
    }

    /// <summary>
    /// The locker room part of the tutorial once the first player sits: Go to the tutorial run,
    /// which can still be skipped there.
    /// </summary>
    public static bool IsNeedToShowRunLockerRoomSkipTutorial
    {
        get { return IsNeedToShowTutorialRun && DAO.NumOfPurchasedPlayers > 0; }
    }

    public static bool IsNeedToShowHealPopup
    {
        get { return DAO.HealPopup == 0; }
    }

    public static bool IsNeedToShowBuySecondPlayer1Popup
    {
        get { return DAO.BuySecondPlayerPopup1 == 0; }
    }

    public static bool IsNeedToShowBuySecondPlayer2Popup
    {
        get { return DAO.BuySecondPlayerPopup2 == 0; }
    }

    public static bool IsNeedToShowBuyThirdPlayerPopup
    {
        get { return DAO.BuyThirdPlayerPopup == 0; }
    }

    public static bool IsNeedToShowPlayPracticePopup
    {
        get { return DAO.PlayPracticePopup == 0; }
    }

    public static bool IsNeedToShowPlayCupPopup
    {
        get { return DAO.PlayCupPopup == 0; }
    }

    /// <summary>The swiping hand on the player preview is shown the first time only.</summary>
    public static bool IsNeedToShowSwipingHand
    {
        get { return LocalDataInterface.Instance.swipingHand < 1; }
    }

    #endregion

    void Awake()
    {
        Instance = this;
        tutRetryed = retryRequested;
        retryRequested = false;
    }

    /// <summary>
    /// Shows the hint for the gesture this tutorial point waits for.
    /// </summary>
    public void PlayTutAnim()
    {
        tutAnimator.gameObject.SetActive(true);
        tutAnimator.Play(STEP_CLIPS[Mathf.Min(step, STEP_CLIPS.Length - 1)]);
    }

    /// <summary>
    /// Called by GM_Input while the run is held at a tutorial point. The expected gesture lets the
    /// run go on (true, and the gesture is then carried out); any other is ignored.
    /// </summary>
    public bool OnTutorialGesture(GM_Input.Gesture gesture)
    {
        int index = Mathf.Min(step, STEP_GESTURES.Length - 1);
        if (gesture != STEP_GESTURES[index])
            return false;

        BI._.Flow_FTUE(STEP_FLOWS[index]);
        step++;
        tutorialPointOn = false;
        tutAnimator.gameObject.SetActive(false);
        GameManager.Instance.TutorialPointUnpause();
        return true;
    }

    /// <summary>
    /// The tutorial run is complete: it is saved as done and the first finish message (the coin
    /// bonus) is shown.
    /// </summary>
    public void FinishMassage1()
    {
        DAO.TutorialRunCompleted = 1;
        DAO.Instance.LOCAL.SaveAll(true);

        finishMessage1.SetActive(true);
    }

    #region Buttons

    /// <summary>Collect button of the first finish message: pays the tutorial bonus.</summary>
    public void CollectBonus()
    {
        DAO.TotalCoinsCollected += DAO.Settings.TutorialBonus;
        BI._.Wallet_Deposit(DAO.Settings.TutorialBonus, "Tutorial Bonus", "CYRATIA Coins", "FTUE", "15", string.Empty);
        BI._.Flow_FTUE(BI.FLOW_STEP.COLLECTED_COINS);
        DAO.Instance.LOCAL.SaveAll(true);
        CrossSceneUIHandler.Instance.UpdateCoinsAmount();

        finishMessage1.SetActive(false);
        finishMessage2.SetActive(true);
    }

    /// <summary>Locker room button of the second finish message.</summary>
    public void GoToLockerRoom()
    {
        GameManager.SwitchState(GameManager.GameState.LOCKER_ROOM);
    }

    /// <summary>Retry button of the tutorial failed screen: the run starts again without stops.</summary>
    public void RetryTutorial()
    {
        retryRequested = true;
        GameManager.SwitchState(GameManager.GameState.TUTORIAL_RUN);
    }

    /// <summary>Skip button of the tutorial pause and failed screens.</summary>
    public void SkipTutorial()
    {
        DAO.TutorialRunCompleted = 1;
        DAO.Instance.LOCAL.SaveAll(true);

        GameManager.SwitchState(GameManager.GameState.LOCKER_ROOM);
    }

    #endregion
}
