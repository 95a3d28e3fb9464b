using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The locker room's buttons, screens and popups around the bench. An element is shown by
/// switching its object on and hidden by switching it off; the contract and the player info swap
/// are states of the locker-room UI animator.
/// </summary>
public class LockerRoom_Actions : MonoBehaviour
{
    public static LockerRoom_Actions instance;

    /// <summary>
    /// The locker-room UI animator. Its object carries AnimationEvents, so the contract clip's
    /// events (CameraClickSFX, PlayerBuyGeneral1) reach the bench.
    /// </summary>
    public Animator uiAnimator;

    // Bench navigation.
    public GameObject leftArrow;
    public GameObject rightArrow;
    public GameObject goToPlusBtn;

    /// <summary>
    /// The selected player's info panel and the practice and cup buttons under it. In a
    /// preselected run the Go button (Bench.GoBTNImage) stands in for the two buttons.
    /// </summary>
    public GameObject playerInfo;
    public GameObject runButtons;
    public GameObject coinsCounter;

    // Tutorial hints.
    public GameObject swipingHand;
    public GameObject tutorialPointer;
    public GameObject recruitBounce;

    // Screens.
    public GameObject medikKitsScreen;
    public GameObject cupsScreen;
    public GameObject winScreen;

    // Popups.
    public GameObject healPopup;
    public GameObject recruitSecondPopup;
    public GameObject recruitThirdPopup;
    public Text recruitThirdCoinsTXT;
    public GameObject practicePopup;
    public GameObject cupPopup;
    public GameObject lowEnergyPopup;
    public GameObject rateUsPopup;
    public GameObject rateUsThanks;

    private const string RATE_US_URL = "https://play.google.com/store/apps/details?id=com.example.rundash";

    private const string CONTRACT_STATE = "Contract";
    private const string PLAYER_INFO_SWAP_IN_STATE = "PlayerInfoSwapIn";
    private const string PLAYER_INFO_SWAP_OUT_STATE = "PlayerInfoSwapOut";

    void Awake()
    {
        instance = this;
    }

    #region Bench navigation

    public void LeftArrow(bool show)
    {
        leftArrow.SetActive(show);
    }

    public void RightArrow(bool show)
    {
        rightArrow.SetActive(show);
    }

    /// <summary>
    /// A negative value hides both arrows; otherwise each arrow is shown where the bench can move
    /// that way, and only on a bench of more than four cells, as the bench itself does.
    /// </summary>
    public void ArrowsToggle(int state)
    {
        Bench bench = Bench.instance;
        if (state < 0 || bench.cellCount <= 4)
        {
            LeftArrow(false);
            RightArrow(false);
            return;
        }

        LeftArrow(bench.currentCell > 1);
        RightArrow(bench.currentCell < bench.cellCount - 1);
    }

    public void GoToPlusToggle(bool show)
    {
        goToPlusBtn.SetActive(show);
    }

    /// <summary>
    /// The add button on the empty seat.
    /// </summary>
    public void AddBtnAnimation(bool show)
    {
        Bench.instance.addBtn.SetActive(show);
    }

    #endregion

    #region Player info and run buttons

    public void PlayerInfoAnim(bool show)
    {
        playerInfo.SetActive(show);
    }

    /// <summary>
    /// While the bench moves the info swaps out; when it stops on a player, the info of the new
    /// current player swaps in.
    /// </summary>
    public void PlayerInfoSwapAnim(bool show)
    {
        if (show)
        {
            PlayerDataUIScreen.Instance.SetViewWithCurrentPlayer();
            uiAnimator.Play(PLAYER_INFO_SWAP_IN_STATE);
        }
        else
        {
            uiAnimator.Play(PLAYER_INFO_SWAP_OUT_STATE);
        }
    }

    /// <summary>
    /// When a run waits for a player (a preselected cup run, or the tutorial run before it was
    /// played) the Go button shows, coloured by whether the selected player has the fitness for
    /// it; otherwise the practice and cup buttons show.
    /// </summary>
    public void RunBtnAnim(bool show)
    {
        Bench bench = Bench.instance;
        bool preselected = GameManager.BenchInPreselectedRunMode || Tutorial.IsNeedToShowTutorialRun;

        runButtons.SetActive(show && !preselected);
        bench.GoBTNImage.gameObject.SetActive(show && preselected);

        if (show && preselected)
            bench.GoBTNImage.color = bench.IsSelectedPlayerCanRunCup() ? bench.GoBTNPositiveColor : bench.GoBTNNegativeColor;
    }

    public void ShowCoinsCounter()
    {
        coinsCounter.SetActive(true);
        CrossSceneUIHandler.Instance.UpdateCoinsAmount();
    }

    #endregion

    #region Recruiting

    public void PlayerToBuyCardAnimToggle(bool show)
    {
        Bench.instance.playerToBuyInfo.SetActive(show);
    }

    public void PlayerChooseScrnAnim(bool show)
    {
        Bench.instance.playerChooseScreen.SetActive(show);
    }

    /// <summary>
    /// The contract signing; the clip's events sound the signing and record the purchase.
    /// </summary>
    public void ContractAnim()
    {
        uiAnimator.Play(CONTRACT_STATE);
    }

    public void SwipingHand(bool show)
    {
        swipingHand.SetActive(show);
    }

    public void TutorialPointerToggle(bool show)
    {
        tutorialPointer.SetActive(show);
    }

    /// <summary>
    /// The recruit button bounces only while the bench is still empty, to lead to the first
    /// player.
    /// </summary>
    public void TutorialRecruitBounce(bool show)
    {
        recruitBounce.SetActive(show && Bench.instance.playersOnBench.Count == 0);
    }

    #endregion

    #region Screens

    /// <summary>
    /// The medikits screen; GM_Input.MedikKits tells the rest of the game that it is open.
    /// </summary>
    public void MidekKitsScreenToggle(bool show)
    {
        medikKitsScreen.SetActive(show);
        GM_Input._.MedikKits = show;
        if (show)
            MedikKits_Actions.Instance.RefreshUI();
    }

    /// <summary>
    /// The runs screen is the cups manager's; the bench is locked while it is open.
    /// </summary>
    public void RunsScrnAnimToggle(bool show)
    {
        CupsManager.Instance.CupRunsScreen.SetActive(show);
        if (show)
            Bench.instance.swiping = true;
    }

    public void CloseCupsAndRuns()
    {
        cupsScreen.SetActive(false);
        CupsManager.Instance.CupRunsScreen.SetActive(false);
    }

    public void WinScrnToggle()
    {
        winScreen.SetActive(!winScreen.activeSelf);
    }

    /// <summary>
    /// Starts the run that the bench was opened for, with the selected player; the preselection is
    /// used up.
    /// </summary>
    public void StartPreselectedRun()
    {
        GameManager.BenchInPreselectedRunMode = false;
        GameManager.SwitchState(GameManager.PreselectedGameState);
    }

    #endregion

    #region Popups

    public void HealPopup(bool show)
    {
        TogglePopup(healPopup, show);
    }

    public void RecruitSecondPopup(bool show)
    {
        TogglePopup(recruitSecondPopup, show);
    }

    public void RecruitThirdPopup(bool show, int coinsMissing)
    {
        recruitThirdCoinsTXT.text = coinsMissing.ToString();
        TogglePopup(recruitThirdPopup, show);
    }

    public void PracticePopup(bool show)
    {
        TogglePopup(practicePopup, show);
    }

    public void CupPopup(bool show)
    {
        TogglePopup(cupPopup, show);
    }

    /// <summary>
    /// GM_Input.LowEnergy tells the rest of the game that the popup is open.
    /// </summary>
    public void LowEnergyPopup(bool show)
    {
        TogglePopup(lowEnergyPopup, show);
        GM_Input._.LowEnergy = show;
    }

    public void ShowRateUsPopup()
    {
        rateUsThanks.SetActive(false);
        TogglePopup(rateUsPopup, true);
        BI._.ReporRateUs(BI.RateUsActions.SHOWN);
    }

    private void TogglePopup(GameObject popup, bool show)
    {
        if (show && !popup.activeSelf)
            AudioManager.Instance.OnGenericPopup();
        popup.SetActive(show);
    }

    #endregion

    #region Buttons

    public void OnPracticeClicked()
    {
        BI._.Flow_FTUE(BI.FLOW_STEP.STARTED_PRACTICE);
        GameManager.PreselectedGameState = GameManager.GameState.INFINITY_RUN;
        StartPreselectedRun();
    }

    /// <summary>
    /// Opens the cups list; the bench is locked until it closes.
    /// </summary>
    public void OnCupClicked()
    {
        cupsScreen.SetActive(true);
        Bench.instance.swiping = true;
    }

    public void OnCloseCupsClicked()
    {
        CloseCupsAndRuns();
        Bench.instance.swiping = false;
    }

    /// <summary>
    /// The Go button of a preselected run: a player short of fitness gets the low-energy popup.
    /// </summary>
    public void OnGoClicked()
    {
        if (Bench.instance.IsSelectedPlayerCanRunCup())
            StartPreselectedRun();
        else
            LowEnergyPopup(true);
    }

    public void OnHomeClicked()
    {
        GameManager.SwitchState(GameManager.GameState.MAIN_MENU);
    }

    /// <summary>
    /// The heal popup's heal button opens the medikits screen; once healing was taken up, the
    /// popup is not offered again.
    /// </summary>
    public void OnHealPopupHealClicked()
    {
        DAO.HealPopup = 1;
        DAO.Instance.LOCAL.SaveAll(true);
        HealPopup(false);
        MidekKitsScreenToggle(true);
    }

    public void OnLowEnergyHealClicked()
    {
        LowEnergyPopup(false);
        MidekKitsScreenToggle(true);
    }

    /// <summary>
    /// Low-energy popup: the user picks another player, so the bench is unlocked and the Go
    /// button of the waiting run shows.
    /// </summary>
    public void OnChooseAnotherPlayerClicked()
    {
        LowEnergyPopup(false);
        Bench.instance.swiping = false;
        RunBtnAnim(true);
    }

    /// <summary>
    /// The recruit buttons of the recruit popups move to the empty seat to preview players.
    /// </summary>
    public void OnRecruitClicked()
    {
        RecruitSecondPopup(false);
        Bench.instance.StartBackToPlus();
    }

    /// <summary>
    /// The third-player popup's Get button opens the coin store for the missing coins.
    /// </summary>
    public void OnGetCoinsClicked()
    {
        RecruitThirdPopup(false, 0);
        CrossSceneUIHandler.Instance.showStore(CrossSceneUIHandler.ShopStates.COINS);
    }

    public void OnPracticePopupClicked()
    {
        DAO.PlayPracticePopup = 1;
        DAO.Instance.LOCAL.SaveAll(true);
        PracticePopup(false);
        OnPracticeClicked();
    }

    public void OnCupPopupClicked()
    {
        CupPopup(false);
        OnCupClicked();
    }

    /// <summary>
    /// Every "not now" button closes the popups.
    /// </summary>
    public void OnNotNowClicked()
    {
        healPopup.SetActive(false);
        recruitSecondPopup.SetActive(false);
        recruitThirdPopup.SetActive(false);
        practicePopup.SetActive(false);
        cupPopup.SetActive(false);
        AudioManager.Instance.OnClosePopup();
    }

    /// <summary>
    /// Rating is answered for good; the popup then thanks the user.
    /// </summary>
    public void OnRateUsClicked()
    {
        DAO.RateUsPopup = 1;
        DAO.Instance.LOCAL.SaveAll(true);
        BI._.ReporRateUs(BI.RateUsActions.YES);
        Application.OpenURL(RATE_US_URL);
        rateUsThanks.SetActive(true);
    }

    /// <summary>
    /// "Not now" on the rate-us popup asks again after DAO.RateUsTimeFactor minutes.
    /// </summary>
    public void OnRateUsNotNowClicked()
    {
        DAO.RateUsPopupDate = DateTime.Now;
        DAO.Instance.LOCAL.SaveAll(true);
        BI._.ReporRateUs(BI.RateUsActions.NO);
        CloseRateUsPopup();
    }

    public void CloseRateUsPopup()
    {
        rateUsPopup.SetActive(false);
        AudioManager.Instance.OnClosePopup();
    }

    #endregion
}
