/*
 * Drives the practice-run HUD and its pause and game-over panels, and records the run with
 * Everyplay while the component is enabled. Awake resets the run distance and publishes the
 * singleton, and Start caches the player's data, then fills the progress bar and shows the pause
 * panel. FixedUpdate refreshes the collectible counts and whistles on every eleventh call and
 * resizes the progress bar on every call while updatePB is set. The public methods update the bar,
 * the distance counter and the panels, and SetLooseScreen also raises the stored best practice
 * score when the current distance beats it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIUpdater_PracticeRun : MonoBehaviour {

    public static UIUpdater_PracticeRun Instance;

    /// <summary>
    /// CUR_FRAME counts down from 10 to 0 and is reset once it reaches -1, so UpdateUI runs on the
    /// first FixedUpdate and then on every 11th call.
    /// </summary>
    const int FRAMERATE = 10;
    int CUR_FRAME;

    public Text Whistles;
    public Text totalMagnetsTXT;
    public Text totalEnergyDrinksTXT;
    public Text PB_Text;
    public RectTransform PB_Bar;
    public Text LevelStringTXT;
    public Text LevelIntTXT;

    public PlayerData curPlayerData;

    /// <summary>
    /// Full bar width in layout units; PB_MIN_WIDTH is the smallest width the shrinking bar may
    /// reach.
    /// </summary>
    const float PB_WIDTH = 696.0f;
    const float PB_MIN_WIDTH = 110.0f;

    public Text PS_PlayerNumberAndName;
    public Text PS_Level;
    public Text PS_MaxFitness;
    public Text PS_MetersTXT;
    public Text PS_MetersToNextLevelTXT;

    public Text LS_PlayerNumberAndName;
    public Text LS_Level;
    public Text LS_MaxFitness;
    public Text LS_ScoreMeters;
    public Text LS_CollectedCoins;
    public Text LS_BestScoreMeters;

    public GameObject LS_RetryBtn;
    public GameObject PS_ContinueBtn;

    public GameObject LS_BtnsParent;
    public GameObject PS_BtnsParent;
    public GameObject PS_Header;
    public GameObject GOS_Header;

    public GameObject ReplayVideoBTN;
    public GameObject StopRecordingAndWatchVideoBTN;
    bool ThereISRecord;

    public Text DistanceCounter;
    public Outline DCOutline;
    public Color DCHSOColor;

    Vector2 TMP_Vector;

    /// <summary>
    /// True while the bar should follow metersPassedToNextLevel; it is cleared at max level, so the
    /// bar keeps its last size.
    /// </summary>
    bool updatePB;

    float PB_UpdateStep;
    string PB_Prefix;

    /// <summary>
    /// Last whistle count drawn; it starts at 0, so a first HitsRemain of 0 leaves Whistles as it
    /// was set in the scene.
    /// </summary>
    int curWhistlesAmount;

    /// <summary>
    /// Makes the outline colour change happen only once per component instance.
    /// </summary>
    bool DCChangedColor;

    void Awake() {
        // Reset before any Start reads the distance, so the panels and counter begin at 0.
        RunManager.totalMeters = 0;
        Instance = this;

        PB_Prefix = DAO.Language.GetString("meters-to-next-level");
    }

    void OnEnable() {
        Everyplay.RecordingStarted += OnRecordStart;
        Everyplay.RecordingStopped += OnRecordEnd;

        // When recording is unsupported, both video buttons stay in their scene state.
        if (Everyplay.IsRecordingSupported()) {
            Everyplay.StartRecording();

            ReplayVideoBTN.SetActive(true);
            StopRecordingAndWatchVideoBTN.SetActive(true);
        }
    }

    void OnDisable() {
        Everyplay.RecordingStarted -= OnRecordStart;
        Everyplay.RecordingStopped -= OnRecordEnd;

        if (Everyplay.IsRecording()) {
            Everyplay.StopRecording();
        }
    }

    void OnRecordStart() {
        ThereISRecord = true;
    }

    void OnRecordEnd() {
    }

    public void WatchReplayVideo() {
        Everyplay.PlayLastRecording();
    }

    public void StopRecordingAndPlayLastVideo() {
        ReplayVideoBTN.SetActive(false);
        Everyplay.StopRecording();
        Everyplay.PlayLastRecording();
        StopRecordingAndWatchVideoBTN.SetActive(false);
    }

    // Use this for initialization
    void Start () {
        curPlayerData = PlayerController.instance.data;
        SetProgressBar();

        // Shows the pause layout at start; SetScore runs inside it, so the best-score check also
        // happens here.
        SetLooseScreen(true);
        // Copied after SetProgressBar so that FixedUpdate keeps the bar's height and only rewrites
        // x.
        TMP_Vector = PB_Bar.sizeDelta;
    }
	
	void FixedUpdate () {
        if (CUR_FRAME < 0) {
            CUR_FRAME = FRAMERATE;
        }
        if (CUR_FRAME == 0) {
            UpdateUI();
        }
        CUR_FRAME--;

        if (updatePB) {
            // The bar shrinks as progress grows. With MetersToThisLevel at 1000 the step is 0.696,
            // so 500 m gives 696 - 348 = 348, and 900 m gives 69.6, which is clamped to 110 below.
            TMP_Vector.x = (PB_WIDTH - (PB_UpdateStep * curPlayerData.metersPassedToNextLevel));

            if (TMP_Vector.x < PB_MIN_WIDTH) {
                TMP_Vector.x = PB_MIN_WIDTH;
            }

            PB_Bar.sizeDelta = TMP_Vector;
        }
    }

    /// <summary>
    /// Every button and header is hidden first, then only the pause set (pauseOn true) or the
    /// game-over set (false) is shown; the texts are filled in both cases.
    /// </summary>
    public void SetLooseScreen(bool pauseOn = false) {
        PS_ContinueBtn.SetActive(false);
        LS_RetryBtn.SetActive(false);
        PS_BtnsParent.SetActive(false);
        LS_BtnsParent.SetActive(false);

        PS_Header.SetActive(false);
        GOS_Header.SetActive(false);

        // Runs before the best-score text is written, so a new record is shown as the best.
        SetScore();

        LS_PlayerNumberAndName.text = (curPlayerData.player.playerNumber + " " + curPlayerData.player.playerName);
        LS_Level.text = "LVL " + curPlayerData.level;
        LS_MaxFitness.text = curPlayerData.maxFitness.ToString() + DAO.Language.GetString("fitness");
        LS_ScoreMeters.text = RunManager.totalMeters.ToString("#,0") + "m";
        LS_CollectedCoins.text = RunManager.instance.coinsCollectedInThisRun.ToString();
        LS_BestScoreMeters.text = DAO.BestPracticeScore.ToString("#,0") + "m";

        if (pauseOn) {
            PS_ContinueBtn.SetActive(true);
            PS_BtnsParent.SetActive(true);
            PS_Header.SetActive(true);
        } else {
            LS_RetryBtn.SetActive(true);

            LS_BtnsParent.SetActive(true);
            GOS_Header.SetActive(true);
        }
    }

    void SetScore() {
        if (RunManager.totalMeters > DAO.BestPracticeScore) {
            DAO.BestPracticeScore = RunManager.totalMeters;
        }
    }

    void UpdateUI() {
        totalMagnetsTXT.text = DAO.TotalMagnetsCollected.ToString();
        totalEnergyDrinksTXT.text = DAO.TotalEnergyDrinksCollected.ToString();

        UpdateWhistles();
    }

    public void RestartScene() {
        GameManager.SwitchState(GameManager.GameState.INFINITY_RUN);
    }

    public void SetProgressBar() {
        LevelIntTXT.text = curPlayerData.level.ToString();

        // Width per meter, which FixedUpdate uses to turn meters passed into units removed from
        // the bar.
        PB_UpdateStep = PB_WIDTH / curPlayerData.NextLevelSetup.MetersToThisLevel;
        // Remaining meters: for example, 1000 to the level with 300 passed shows the prefix
        // followed by 700.
        PB_Text.text = PB_Prefix + " " + (curPlayerData.NextLevelSetup.MetersToThisLevel - curPlayerData.metersPassedToNextLevel);

        updateDistanceCounter();

        updatePB = true;
    }
    
    public void SetProgressBarToMax() {
        LevelIntTXT.text = curPlayerData.level.ToString();
        PB_Text.text = DAO.Language.GetString("max-lvl");

        updateDistanceCounter();

        updatePB = false;
    }

    public void UpdateProgressBar() {
        PB_Text.text = PB_Prefix + " " + (curPlayerData.NextLevelSetup.MetersToThisLevel - curPlayerData.metersPassedToNextLevel);
    }

    public void updateDistanceCounter() {
        // The "##,#" format turns zero into an empty string, so zero is written explicitly; 12345
        // becomes "12,345 m".
        if (RunManager.totalMeters == 0) {
            DistanceCounter.text = "0m";
        } else {
            DistanceCounter.text = RunManager.totalMeters.ToString("##,#") + " m";
        }

        // Once the distance beats the stored best, the outline switches to the highlight colour
        // and stays that way.
        if (RunManager.totalMeters > DAO.BestPracticeScore && DCChangedColor == false) {
            DCChangedColor = true;
            DCOutline.effectColor = DCHSOColor;
        }
    }

    public void UpdateWhistles() {
        // Rebuilds the text only when HitsRemain has changed since the last draw.
        if (curWhistlesAmount == PlayerController.instance.HitsRemain) {
            return;
        }

        curWhistlesAmount = PlayerController.instance.HitsRemain;

        Whistles.text = string.Empty;
        // Adds one "E " per remaining hit, so 3 hits give "E E E ".
        for (int i = 0; i < curWhistlesAmount; i++) {
            Whistles.text += "E ";
        }
        
    }
}
