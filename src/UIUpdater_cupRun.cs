/*
 * Drives the cup run HUD: the medal progress bar, the collected-item counters, the remaining-hits
 * whistles and the replay recording buttons. Start calls SetProgressBar once, which lays out the
 * bars and markers for the run's goal type and subscribes one goal-specific handler to
 * OnProgressBarUpdate. FixedUpdate throttles UpdateUI, which refreshes the counters and whistles
 * and then invokes that handler. Each handler reads Run.Instance.runGoal, starts Lerp coroutines
 * that grow or drain the silver and gold bars, and calls the Handle methods once a threshold is
 * crossed; those pin a bar, set a flag and notify CupRunController and AudioManager. OnEnable and
 * OnDisable tie Everyplay recording to the component's lifetime.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UIUpdater_cupRun : MonoBehaviour
{

    /// <summary>
    /// Assigned in Awake, so it refers to the most recently awakened component of this type.
    /// </summary>
    public static UIUpdater_cupRun instance;

    /// <summary>
    /// Number of fixed steps counted down between UI refreshes; FixedUpdate shows how this becomes
    /// the refresh period.
    /// </summary>
    int FRAMERATE = 10;


    enum MedalTypes { NO, SILVER, GOLD };

    MedalTypes CurMedalType;

    /// <summary>
    /// Countdown for FixedUpdate. It starts at 0, so the very first fixed step refreshes the UI at
    /// once.
    /// </summary>
    int CUR_FRAME;

    public Text Whistles;
    public Text totalMagnetsTXT;
    public Text totalEnergyDrinksTXT;

    public GameObject BP_Parent;
    public RectTransform PB_Bar_Silver;
    public RectTransform PB_Bar_Gold;

    public RectTransform PB_SilverLine;
    public RectTransform PB_GoldenLine;

    public Text PB_Text;
    public Text AnimatedText;


    public Text Count_RunGoal_A, Count_RunGoal_B, RankA_TXT,
                RankB_TXT, RankA_Desc, RankB_Desc, PlayerNumberAndNameTXT,
                bottomGoalDiscritionTxt;
    // bottom goal description
    public GameObject ReplayVideoBTN, StopRecordingAndWatchVideoBTN;

    bool ThereISRecord = false;

    /// <summary>
    /// Marker x in bar units. HandleSilverAchieved and HandleDecreasedSilverAchieved also use it as
    /// the width the silver bar snaps to. In the timed goal it is set equal to GoldenLinePosition.
    /// </summary>
    float SilverLinePosition;
    float GoldenLinePosition;

    /// <summary>
    /// Full bar width, in the same units as sizeDelta and anchoredPosition. Markers are clamped to
    /// the MARKER_LIMIT range so they stay inside the bar, and fills never go below PB_MIN_WIDTH.
    /// </summary>
    float PB_WIDTH = 930;
    float MARKER_LIMIT_MAX = 877;
    float MARKER_LIMIT_MIN = 68;
    float PB_MIN_WIDTH = 110;

    /// <summary>
    /// Scratch vectors shared by the layout code and the Handle methods. The fill coroutines
    /// declare their own locals instead.
    /// </summary>
    Vector2 AncPos;
    Vector2 TMP_VECTOR;

    /// <summary>
    /// Captured in Start after SetProgressBar has run, so they hold the configured layout for the
    /// goal rather than the scene's original sizes; ResetPBOnSaveMe restores them.
    /// </summary>
    Vector2 PBGoldStartSize, PBSilverStartSize;
    Vector2 PBGoldLineStartPos, PBSilverLineStartPos;

    /// <summary>
    /// Whistle count last drawn. It starts at 0, so a HitsRemain of 0 never rewrites the text.
    /// </summary>
    int curWhistlesAmount;

    string PB_Text_prefix;
    /// <summary>
    /// Bar width per unit of goal progress, so the bar width for a given progress equals
    /// PB_updateStep times that progress.
    /// </summary>
    float PB_updateStep;

    /// <summary>
    /// Each flag is set once by its Handle method and never cleared in this class. The flags gate
    /// the Handle calls, and they stop the forward fills from overwriting a pinned bar.
    /// </summary>
    bool SilverAchieved = false;
    bool GoldAchieved = false;


    public Text pBCounterValue;

    /// <summary>
    /// One-shot guards so that each hit or adrenaline reaction starts its drain only once.
    /// ResetPBOnSaveMe clears them.
    /// </summary>
    bool firstHitOn = false;
    bool secondHitOn = false;
    bool adrenalineTook = false;
    bool gotHit = false;

    /// <summary>
    /// Holds the goal handler that SetProgressBar subscribed. Each call to SetProgressBar adds
    /// another handler, and nothing in this class removes one.
    /// </summary>
    event System.Action OnProgressBarUpdate;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Subscribes before starting, so a recording that starts at once still reaches OnRecordStart.
    /// Both replay buttons are shown only when the device supports recording.
    /// </summary>
    void OnEnable()
    {
        Everyplay.RecordingStarted += OnRecordStart;
        Everyplay.RecordingStopped += OnRecordEnd;

        if (Everyplay.IsRecordingSupported())
        {
            Everyplay.StartRecording();
            ReplayVideoBTN.SetActive(true);
            StopRecordingAndWatchVideoBTN.SetActive(true);
        }
    }

    /// <summary>
    /// Unsubscribes the static Everyplay events so they do not keep calling into a disabled
    /// component, then stops any recording that is still running.
    /// </summary>
    void OnDisable()
    {
        Everyplay.RecordingStarted -= OnRecordStart;
        Everyplay.RecordingStopped -= OnRecordEnd;
        if (Everyplay.IsRecording())
        {
            Everyplay.StopRecording();
        }
    }

    void OnRecordStart()
    {
        ThereISRecord = true;
    }

    void OnRecordEnd()
    {

    }

    public void WatchReplayVideo()
    {
        Everyplay.PlayLastRecording();
    }

    /// <summary>
    /// Hides both buttons before stopping, so neither can be pressed again while the last recording
    /// plays.
    /// </summary>
    public void StopRecordingAndPlayLastVideo()
    {
        ReplayVideoBTN.SetActive(false);
        StopRecordingAndWatchVideoBTN.SetActive(false);
        Everyplay.StopRecording();
        Everyplay.PlayLastRecording();
    }

    /// <summary>
    /// Trace: step 1 starts at 0, refreshes, and ends at -1. Step 2 resets the countdown to 10 and
    /// ends at 9. The value then falls by one each step until it is 0 again at step 12. So UpdateUI
    /// runs on steps 1, 12, 23 and so on, once every FRAMERATE + 1 fixed steps.
    /// </summary>
    void FixedUpdate()
    {
        if (CUR_FRAME < 0)
        {
            CUR_FRAME = FRAMERATE;
        }
        if (CUR_FRAME == 0)
        {
            UpdateUI();
        }
        CUR_FRAME--;
    }

    /// <summary>
    /// The counters and whistles are refreshed before the goal handler runs, so the handler sees
    /// the same tick's state.
    /// </summary>
    void UpdateUI()
    {
        totalMagnetsTXT.text = DAO.TotalMagnetsCollected.ToString();

        totalEnergyDrinksTXT.text = DAO.TotalEnergyDrinksCollected.ToString();

        UpdateWhistles();


        // Null until SetProgressBar subscribes a handler, and it stays null for a goal type that
        // the switch does not list.
        if (OnProgressBarUpdate != null)
        {
            OnProgressBarUpdate();
        }
    }

    public void RestartScene()
    {
        // Switching back to the cup run state reloads the event. The sparkles flag lives on a
        // cross-scene object, so it has to be cleared here. A runner short of the cup's fitness, as
        // the locker room checks it, goes back there with the run preselected, to heal first.
        if (PlayerController.instance.data.fitness < GameManager.ActiveCup.cost)
        {
            GameManager.BenchInPreselectedRunMode = true;
            GameManager.PreselectedGameState = GameManager.GameState.CUP_RUN;
            GameManager.SwitchState(GameManager.GameState.LOCKER_ROOM);
        }
        else
        {
            GameManager.SwitchState(GameManager.GameState.CUP_RUN);
        }
        CrossSceneUIHandler.Instance.sparklesOn = false;
    }

    /// <summary>
    /// SetProgressBar must run before the start sizes and positions are captured, so that
    /// ResetPBOnSaveMe restores the layout for this goal.
    /// </summary>
    void Start()
    {
        SetProgressBar();

        RankA_TXT.text = DAO.Language.GetString("rank_a");
        RankB_TXT.text = DAO.Language.GetString("rank_b");

        RankA_Desc.text = Run.Instance.runGoal.goalDescription.Rank_A_Goal;
        RankB_Desc.text = Run.Instance.runGoal.goalDescription.Rank_B_Goal;

        Count_RunGoal_A.text = Run.Instance.runGoal.goalDescription.Rank_A_Full;
        Count_RunGoal_B.text = Run.Instance.runGoal.goalDescription.Rank_B_Full;

        PlayerNumberAndNameTXT.text = PlayerController.instance.data.player.playerNumber + " " +
            PlayerController.instance.data.player.playerName;

        PBGoldStartSize = PB_Bar_Gold.sizeDelta;
        PBGoldLineStartPos = PB_GoldenLine.anchoredPosition;

        PBSilverStartSize = PB_Bar_Silver.sizeDelta;
        PBSilverLineStartPos = PB_SilverLine.anchoredPosition;
    }

    /// <summary>
    /// Chooses the bar layout by goal type. The count goals start both bars at minimum width and
    /// fill them forward. The hit goals start with gold full and silver at half, then drain them.
    /// The timed goal starts gold full and shrinks it as time passes. Every case sets the text
    /// prefix and PB_updateStep and subscribes its matching handler.
    /// </summary>
    public void SetProgressBar()
    {
        // Seeds the marker's y from the current silver line. The hit and timed cases read the line
        // again before setting x.
        AncPos = PB_SilverLine.anchoredPosition;

        switch (Run.Instance.runGoal.goal)
        {
            case RunGoal.GoalType.COLLECT_COINS:
                {
                    // Places the silver marker at the 1-medal share of the 2-medal target. For
                    // example, thresholds of 10 and 20 give 930 * 0.5 = 465.
                    SilverLinePosition = PB_WIDTH * (RunGoal.COINS_COLECT_FOR_1_MEDALS / RunGoal.COINS_COLECT_FOR_2_MEDALS);

                    // Clamps the marker into 68 to 877. A share of 0.05 would give 46.5, which is
                    // raised to 68.
                    if (SilverLinePosition > MARKER_LIMIT_MAX)
                    {
                        SilverLinePosition = MARKER_LIMIT_MAX;
                    }

                    if (SilverLinePosition < MARKER_LIMIT_MIN)
                    {
                        SilverLinePosition = MARKER_LIMIT_MIN;
                    }

                    AncPos.x = SilverLinePosition;
                    PB_SilverLine.anchoredPosition = AncPos;

                    PB_Text_prefix = DAO.Language.GetString("chips-collected") + " ";
                    PB_Text.text = PB_Text_prefix + "0";

                    // With the example target of 20, each coin adds 46.5 to the bar, so the bar is
                    // full at 20 coins.
                    PB_updateStep = PB_WIDTH / RunGoal.COINS_COLECT_FOR_2_MEDALS;

                    TMP_VECTOR = PB_Bar_Silver.sizeDelta;
                    TMP_VECTOR.x = PB_MIN_WIDTH;

                    // Both bars start at the minimum width. Silver fills up to the marker, and
                    // gold continues from there to full width.
                    PB_Bar_Silver.sizeDelta = PB_Bar_Gold.sizeDelta = TMP_VECTOR;

                    pBCounterValue.text = Run.Instance.runGoal.coinsCollected + "/" +
                        (int)RunGoal.COINS_COLECT_FOR_2_MEDALS;
                    bottomGoalDiscritionTxt.text = DAO.Language.RunGoal_CollectCoins.Rank_A_Goal;

                    OnProgressBarUpdate += updatePB_onCoinsCollect;
                    break;
                }

            case RunGoal.GoalType.COLLECT_ENERGY_DRINKS:
                {
                    SilverLinePosition = PB_WIDTH * (RunGoal.COLLECT_ENERGY_DRINKS_FOR_1_MEDAL / RunGoal.COLLECT_ENERGY_DRINKS_FOR_2_MEDAL);

                    if (SilverLinePosition > MARKER_LIMIT_MAX)
                    {
                        SilverLinePosition = MARKER_LIMIT_MAX;
                    }

                    if (SilverLinePosition < MARKER_LIMIT_MIN)
                    {
                        SilverLinePosition = MARKER_LIMIT_MIN;
                    }

                    AncPos.x = SilverLinePosition;
                    PB_SilverLine.anchoredPosition = AncPos;

                    PB_Text_prefix = DAO.Language.GetString("nrg-drinks-collected") + " ";
                    PB_Text.text = PB_Text_prefix + "0";

                    TMP_VECTOR = PB_Bar_Silver.sizeDelta;
                    TMP_VECTOR.x = PB_MIN_WIDTH;

                    PB_Bar_Silver.sizeDelta = PB_Bar_Gold.sizeDelta = TMP_VECTOR;

                    PB_updateStep = PB_WIDTH / RunGoal.COLLECT_ENERGY_DRINKS_FOR_2_MEDAL;

                    pBCounterValue.text = Run.Instance.runGoal.energyDrinksCollected + "/" +
                                          (int)RunGoal.COLLECT_ENERGY_DRINKS_FOR_2_MEDAL;
                    bottomGoalDiscritionTxt.text = DAO.Language.RunGoal_CollectEnergyDrinks.Rank_A_Goal;
                    OnProgressBarUpdate += updatePB_onEnergyCollect;
                    break;
                }

            case RunGoal.GoalType.COMPLETE_RUN:
                {
                    // With hits as the goal, the marker is fixed at half the bar, which is 465 and
                    // lies inside the clamp range.
                    SilverLinePosition = PB_WIDTH / 2;

                    if (SilverLinePosition > MARKER_LIMIT_MAX)
                    {
                        SilverLinePosition = MARKER_LIMIT_MAX;
                    }

                    if (SilverLinePosition < MARKER_LIMIT_MIN)
                    {
                        SilverLinePosition = MARKER_LIMIT_MIN;
                    }

                    AncPos = PB_SilverLine.anchoredPosition;
                    AncPos.x = SilverLinePosition;
                    PB_SilverLine.anchoredPosition = AncPos;

                    PB_Text_prefix = "Hits: ";
                    PB_Text.text = PB_Text_prefix + "0";

                    // Gold starts full and silver at half. The first qualifying hit drains gold,
                    // and a further hit drains silver.
                    TMP_VECTOR = PB_Bar_Silver.sizeDelta;
                    TMP_VECTOR.x = PB_WIDTH;
                    PB_Bar_Gold.sizeDelta = TMP_VECTOR;

                    TMP_VECTOR.x = PB_WIDTH / 2f;
                    PB_Bar_Silver.sizeDelta = TMP_VECTOR;

                    CurMedalType = MedalTypes.GOLD;

                    PB_updateStep = PB_WIDTH / 2f;

                    pBCounterValue.text = string.Empty;
                    bottomGoalDiscritionTxt.text = DAO.Language.RunGoal_CompleteRun.Rank_A_Goal;

                    OnProgressBarUpdate += updatePB_onCompleteRun;
                    break;
                }

            case RunGoal.GoalType.COMPLETE_TRACK_IN_LESS_THAN_X_SECONDS:
                {
                    // The golden marker sits where the shrinking gold bar will be when playTime
                    // reaches the 2-medal limit. For example, with limits of 40 and 60 it is at
                    // 930 - 930 * 40 / 60 = 310.
                    GoldenLinePosition = PB_WIDTH - PB_WIDTH * (RunGoal.COMPLETE_RUN_IN_LESS_THAN_X_SEC_FOR_2_MEDAL / RunGoal.COMPLETE_RUN_IN_LESS_THAN_X_SEC_FOR_1_MEDAL);

                    if (GoldenLinePosition > MARKER_LIMIT_MAX)
                    {
                        GoldenLinePosition = MARKER_LIMIT_MAX;
                    }

                    if (GoldenLinePosition < MARKER_LIMIT_MIN)
                    {
                        GoldenLinePosition = MARKER_LIMIT_MIN;
                    }

                    AncPos = PB_GoldenLine.anchoredPosition;
                    AncPos.x = GoldenLinePosition;
                    PB_GoldenLine.anchoredPosition = AncPos;

                    PB_Text_prefix = DAO.Language.GetString("seconds-remain") + " ";
                    PB_Text.text = PB_Text_prefix + RunGoal.COMPLETE_RUN_IN_LESS_THAN_X_SEC_FOR_1_MEDAL;

                    TMP_VECTOR = PB_Bar_Silver.sizeDelta;
                    TMP_VECTOR.x = PB_WIDTH;
                    PB_Bar_Gold.sizeDelta = TMP_VECTOR;

                    // The silver bar ends at the gold marker, so the gold bar shows through only
                    // past that point; losing gold snaps it back there.
                    TMP_VECTOR.x = SilverLinePosition = GoldenLinePosition;
                    PB_Bar_Silver.sizeDelta = TMP_VECTOR;

                    CurMedalType = MedalTypes.GOLD;

                    // The gold bar reaches zero width at the 1-medal limit. With a limit of 60 the
                    // step is 15.5, so at 40 seconds the bar is 930 - 620 = 310, exactly on the
                    // golden marker.
                    PB_updateStep = PB_WIDTH / RunGoal.COMPLETE_RUN_IN_LESS_THAN_X_SEC_FOR_1_MEDAL;

                    pBCounterValue.text = Run.Instance.runGoal.playTime + "/" +
                        (int)RunGoal.COMPLETE_RUN_IN_LESS_THAN_X_SEC_FOR_2_MEDAL;
                    bottomGoalDiscritionTxt.text = DAO.Language.RunGoal_CompleteRunInLessXSec.Rank_A_Goal;

                    OnProgressBarUpdate += updatePB_onCompleteRunLessXSec;

                    break;
                }

            case RunGoal.GoalType.KICK_BALL_AT_TARGET:
                {
                    // Same layout as the coin goal, using the target thresholds.
                    SilverLinePosition = PB_WIDTH * (RunGoal.KICK_BALL_AT_TARGET_FOR_1_MEDAL / RunGoal.KICK_BALL_AT_TARGET_FOR_2_MEDAL);

                    if (SilverLinePosition > MARKER_LIMIT_MAX)
                    {
                        SilverLinePosition = MARKER_LIMIT_MAX;
                    }

                    if (SilverLinePosition < MARKER_LIMIT_MIN)
                    {
                        SilverLinePosition = MARKER_LIMIT_MIN;
                    }

                    AncPos.x = SilverLinePosition;
                    PB_SilverLine.anchoredPosition = AncPos;

                    PB_Text_prefix = DAO.Language.GetString("targets-down") + " ";
                    PB_Text.text = PB_Text_prefix + "0";

                    TMP_VECTOR = PB_Bar_Silver.sizeDelta;
                    TMP_VECTOR.x = PB_MIN_WIDTH;

                    PB_Bar_Silver.sizeDelta =
                    PB_Bar_Gold.sizeDelta = TMP_VECTOR;

                    PB_updateStep = PB_WIDTH / RunGoal.KICK_BALL_AT_TARGET_FOR_2_MEDAL;

                    pBCounterValue.text = Run.Instance.runGoal.targetsDown + "/" +
                        RunGoal.KICK_BALL_AT_TARGET_FOR_2_MEDAL;
                    bottomGoalDiscritionTxt.text = DAO.Language.RunGoal_KickBallAtTarget.Rank_A_Goal;

                    OnProgressBarUpdate += updatePB_onKickTargets;
                    break;
                }

            case RunGoal.GoalType.DONT_GET_HIT:
                {
                    // Same starting layout as COMPLETE_RUN: gold full and silver at half. Only the
                    // handler differs.
                    SilverLinePosition = PB_WIDTH / 2;

                    if (SilverLinePosition > MARKER_LIMIT_MAX)
                    {
                        SilverLinePosition = MARKER_LIMIT_MAX;
                    }

                    if (SilverLinePosition < MARKER_LIMIT_MIN)
                    {
                        SilverLinePosition = MARKER_LIMIT_MIN;
                    }

                    AncPos = PB_SilverLine.anchoredPosition;
                    AncPos.x = SilverLinePosition;
                    PB_SilverLine.anchoredPosition = AncPos;

                    PB_Text_prefix = "Hits: ";
                    PB_Text.text = PB_Text_prefix + "0";

                    TMP_VECTOR = PB_Bar_Silver.sizeDelta;
                    TMP_VECTOR.x = PB_WIDTH;
                    PB_Bar_Gold.sizeDelta = TMP_VECTOR;

                    TMP_VECTOR.x = PB_WIDTH / 2f;
                    PB_Bar_Silver.sizeDelta = TMP_VECTOR;

                    CurMedalType = MedalTypes.GOLD;

                    PB_updateStep = PB_WIDTH / 2f;

                    pBCounterValue.text = string.Empty;
                    bottomGoalDiscritionTxt.text = DAO.Language.RunGoal_DontGetHit.Rank_A_Goal;

                    OnProgressBarUpdate += updatePB_onDontGetHit;
                    break;
                }

            case RunGoal.GoalType.TACKLE_ENEMIES:
                {
                    // Same layout as the coin goal, using the tackle thresholds.
                    SilverLinePosition = PB_WIDTH * (RunGoal.TACKLE_ENEMIES_FOR_1_MEDAL / RunGoal.TACKLE_ENEMIES_FOR_2_MEDAL);

                    if (SilverLinePosition > MARKER_LIMIT_MAX)
                    {
                        SilverLinePosition = MARKER_LIMIT_MAX;
                    }

                    if (SilverLinePosition < MARKER_LIMIT_MIN)
                    {
                        SilverLinePosition = MARKER_LIMIT_MIN;
                    }

                    AncPos.x = SilverLinePosition;
                    PB_SilverLine.anchoredPosition = AncPos;

                    PB_Text_prefix = DAO.Language.GetString("enemies-tackled") + " ";
                    PB_Text.text = PB_Text_prefix + "0";

                    TMP_VECTOR = PB_Bar_Silver.sizeDelta;
                    TMP_VECTOR.x = PB_MIN_WIDTH;

                    PB_Bar_Silver.sizeDelta = PB_Bar_Gold.sizeDelta = TMP_VECTOR;

                    PB_updateStep = PB_WIDTH / RunGoal.TACKLE_ENEMIES_FOR_2_MEDAL;
                    pBCounterValue.text = Run.Instance.runGoal.enemiesTackled + "/" +
                                          (int)RunGoal.TACKLE_ENEMIES_FOR_2_MEDAL;
                    bottomGoalDiscritionTxt.text = DAO.Language.RunGoal_TackleEnemies.Rank_A_Goal;
                    OnProgressBarUpdate += updatePB_onTackleEnemies;

                    break;
                }
        }
    }

    /// <summary>
    /// Lerps the silver width toward the target by speed * deltaTime per frame, floored at the
    /// minimum width. Once SilverAchieved is set, the loop keeps running but no longer writes the
    /// bar, so a snap by HandleSilverAchieved stays.
    /// </summary>
    IEnumerator UpdateSilverPBFill(float to, float speed)
    {
        // Each fill keeps its own vector, as the silver and gold fills can run at once.
        Vector2 TMP_VECTOR = PB_Bar_Silver.sizeDelta;
        while (TMP_VECTOR.x < to)
        {
            TMP_VECTOR.x = Mathf.Lerp(TMP_VECTOR.x, to, speed * Time.deltaTime);

            if (TMP_VECTOR.x < PB_MIN_WIDTH)
            {
                TMP_VECTOR.x = PB_MIN_WIDTH;
            }

            if (!SilverAchieved)
            {
                PB_Bar_Silver.sizeDelta = TMP_VECTOR;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Shrinks the silver bar toward the target. The coroutine stops as soon as the next width
    /// would fall below PB_MIN_WIDTH, and leaves the bar at the last width it wrote.
    /// </summary>
    IEnumerator UpdateSilverPBFillBackwards(float to, float speed)
    {
        Vector2 TMP_VECTOR = PB_Bar_Silver.sizeDelta;
        while (TMP_VECTOR.x > to)
        {
            TMP_VECTOR.x = Mathf.Lerp(TMP_VECTOR.x, to, speed * Time.deltaTime);

            if (TMP_VECTOR.x < PB_MIN_WIDTH)
            {
                TMP_VECTOR.x = PB_MIN_WIDTH;
                yield break;
            }

            PB_Bar_Silver.sizeDelta = TMP_VECTOR;

            yield return null;
        }
    }

    /// <summary>
    /// The gold counterpart of UpdateSilverPBFill, gated by GoldAchieved.
    /// </summary>
    IEnumerator UpdateGoldPBFill(float to, float speed)
    {
        Vector2 TMP_VECTOR = PB_Bar_Gold.sizeDelta;
        while (TMP_VECTOR.x < to)
        {
            TMP_VECTOR.x = Mathf.Lerp(TMP_VECTOR.x, to, speed * Time.deltaTime);

            if (TMP_VECTOR.x < PB_MIN_WIDTH)
            {
                TMP_VECTOR.x = PB_MIN_WIDTH;
            }

            if (!GoldAchieved)
            {
                PB_Bar_Gold.sizeDelta = TMP_VECTOR;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Shrinks the gold bar the same way as the silver drain. It writes only while GoldAchieved is
    /// false, and it stops at the first width that would fall below PB_MIN_WIDTH.
    /// </summary>
    IEnumerator UpdateGoldPBFillBackwards(float to, float speed)
    {
        Vector2 TMP_VECTOR = PB_Bar_Gold.sizeDelta;
        while (TMP_VECTOR.x > to)
        {
            TMP_VECTOR.x = Mathf.Lerp(TMP_VECTOR.x, to, speed * Time.deltaTime);

            if (TMP_VECTOR.x < PB_MIN_WIDTH)
            {
                TMP_VECTOR.x = PB_MIN_WIDTH;
                yield break;
            }

            if (!GoldAchieved)
            {
                PB_Bar_Gold.sizeDelta = TMP_VECTOR;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Runs only if a hit or adrenaline reaction has already drained a bar. It restores the
    /// captured start sizes and positions, repeats the hit-goal layout (gold full, silver and
    /// marker at half), and clears the one-shot flags so that later hits drain the bars again.
    /// </summary>
    public void ResetPBOnSaveMe()
    {
        if (secondHitOn || adrenalineTook || gotHit)
        {
            PB_Bar_Gold.sizeDelta = PBGoldStartSize;
            PB_GoldenLine.anchoredPosition = PBGoldLineStartPos;
            PB_Bar_Silver.sizeDelta = PBSilverStartSize;
            PB_SilverLine.anchoredPosition = PBSilverLineStartPos;

            SilverLinePosition = PB_WIDTH / 2;

            if (SilverLinePosition > MARKER_LIMIT_MAX)
            {
                SilverLinePosition = MARKER_LIMIT_MAX;
            }

            if (SilverLinePosition < MARKER_LIMIT_MIN)
            {
                SilverLinePosition = MARKER_LIMIT_MIN;
            }

            AncPos = PB_SilverLine.anchoredPosition;
            AncPos.x = SilverLinePosition;
            PB_SilverLine.anchoredPosition = AncPos;

            PB_Text_prefix = "Hits: ";
            PB_Text.text = PB_Text_prefix + "0";

            TMP_VECTOR = PB_Bar_Silver.sizeDelta;
            TMP_VECTOR.x = PB_WIDTH;
            PB_Bar_Gold.sizeDelta = TMP_VECTOR;

            TMP_VECTOR.x = PB_WIDTH / 2f;
            PB_Bar_Silver.sizeDelta = TMP_VECTOR;

            CurMedalType = MedalTypes.GOLD;

            PB_updateStep = PB_WIDTH / 2f;

            firstHitOn = false;
            secondHitOn = false;
            adrenalineTook = false;
            gotHit = false;
        }
    }

    /// <summary>
    /// Three bands. Below the 1-medal count the silver bar fills. Between the two counts silver is
    /// marked once and gold fills. At or above the 2-medal count gold is marked once. With
    /// thresholds 10 and 20, 5 coins fill silver to 232.5, and 15 coins fill gold to 697.5.
    /// </summary>
    void updatePB_onCoinsCollect()
    {
        pBCounterValue.text = Run.Instance.runGoal.coinsCollected + "/" +
            (int)RunGoal.COINS_COLECT_FOR_2_MEDALS;

        if (Run.Instance.runGoal.coinsCollected < RunGoal.COINS_COLECT_FOR_1_MEDALS)
        {
            StartCoroutine(UpdateSilverPBFill(PB_updateStep * Run.Instance.runGoal.coinsCollected, 4));
        }
        else if (Run.Instance.runGoal.coinsCollected < RunGoal.COINS_COLECT_FOR_2_MEDALS)
        {
            if (!SilverAchieved)
            {
                HandleSilverAchieved();
            }

            // The gold bar grows from the same origin as silver, so it shows only past the silver
            // bar's pinned width.
            StartCoroutine(UpdateGoldPBFill(PB_updateStep * Run.Instance.runGoal.coinsCollected, 4));
        }
        else
        {
            if (!GoldAchieved)
            {
                HandleGoldAchieved();
            }
        }

        PB_Text.text = PB_Text_prefix + Run.Instance.runGoal.coinsCollected;
    }

    /// <summary>
    /// Same three bands as the coin handler, applied to energy drinks.
    /// </summary>
    void updatePB_onEnergyCollect()
    {
        pBCounterValue.text = Run.Instance.runGoal.energyDrinksCollected + "/" +
                              (int)RunGoal.COLLECT_ENERGY_DRINKS_FOR_2_MEDAL;
        if (Run.Instance.runGoal.energyDrinksCollected < RunGoal.COLLECT_ENERGY_DRINKS_FOR_1_MEDAL)
        {
            StartCoroutine(UpdateSilverPBFill(PB_updateStep * Run.Instance.runGoal.energyDrinksCollected, 4));
        }
        else if (Run.Instance.runGoal.energyDrinksCollected < RunGoal.COLLECT_ENERGY_DRINKS_FOR_2_MEDAL)
        {
            if (!SilverAchieved)
            {
                HandleSilverAchieved();
            }

            StartCoroutine(UpdateGoldPBFill(PB_updateStep * Run.Instance.runGoal.energyDrinksCollected, 4));
        }
        else
        {
            if (!GoldAchieved)
            {
                HandleGoldAchieved();
            }
        }

        PB_Text.text = PB_Text_prefix + Run.Instance.runGoal.energyDrinksCollected;
    }

    void updatePB_onCompleteRun()
    {
        pBCounterValue.text = string.Empty;
        // The hit count has to equal the threshold exactly, so the reaction fires once, on the
        // tick where the count first shows that value.
        if (!firstHitOn && Run.Instance.runGoal.hits == RunGoal.COMPLETE_RUN_HITS_TO_1_MEDALS)
        {
            firstHitOn = true;
            if (PlayerController.instance.isDead)
            {
                // A dead runner gets no silver raise here. Instead hits is set to 2.
                Run.Instance.runGoal.hits = 2;
            }
            else
            {
                if (!SilverAchieved)
                {
                    HandleDecreasedSilverAchieved();
                }
            }

            // The gold drain starts in both cases, whether or not the runner is dead.
            StartCoroutine(UpdateGoldPBFillBackwards(0f, 4));
        }
        else if (!secondHitOn && Run.Instance.runGoal.hits > RunGoal.COMPLETE_RUN_HITS_TO_1_MEDALS)
        {
            secondHitOn = true;
            StartCoroutine(UpdateSilverPBFillBackwards(0f, 4));
        }

        PB_Text.text = PB_Text_prefix + Run.Instance.runGoal.hits;
    }

    void updatePB_onDontGetHit()
    {
        pBCounterValue.text = string.Empty;
        // Using adrenaline marks silver with the raised message and drains gold. Because this is
        // an else-if, a hit on the same tick is handled on a later tick.
        if (!adrenalineTook && Run.Instance.runGoal.AdrenalineUsed)
        {
            adrenalineTook = true;

            HandleDecreasedSilverAchieved();

            StartCoroutine(UpdateGoldPBFillBackwards(0f, 4));
        }
        else if (!gotHit && Run.Instance.runGoal.hits > 0)
        {
            // The first hit drains both bars and applies 10 damage. The gotHit flag keeps the
            // damage to once until ResetPBOnSaveMe clears it.
            gotHit = true;

            StartCoroutine(UpdateSilverPBFillBackwards(0f, 4));
            StartCoroutine(UpdateGoldPBFillBackwards(0f, 4));

            PlayerController.instance.Damage(10);
        }

        PB_Text.text = PB_Text_prefix + Run.Instance.runGoal.hits;
    }

    /// <summary>
    /// Gold width tracks PB_WIDTH - PB_updateStep * playTime. Past the 2-medal limit silver is also
    /// marked, and past the 1-medal limit the bars are no longer animated.
    /// </summary>
    void updatePB_onCompleteRunLessXSec()
    {
        pBCounterValue.text = Run.Instance.runGoal.playTime + "/" +
            (int)RunGoal.COMPLETE_RUN_IN_LESS_THAN_X_SEC_FOR_2_MEDAL;

        if (Run.Instance.runGoal.playTime < RunGoal.COMPLETE_RUN_IN_LESS_THAN_X_SEC_FOR_2_MEDAL)
        {
            StartCoroutine(UpdateGoldPBFillBackwards(PB_WIDTH - PB_updateStep * Run.Instance.runGoal.playTime, 4));
        }
        else if (Run.Instance.runGoal.playTime < RunGoal.COMPLETE_RUN_IN_LESS_THAN_X_SEC_FOR_1_MEDAL)
        {
            if (!SilverAchieved)
            {
                HandleDecreasedSilverAchieved();
            }
            StartCoroutine(UpdateGoldPBFillBackwards(PB_WIDTH - PB_updateStep * Run.Instance.runGoal.playTime, 4));
        }

        // Shows the seconds left to the 1-medal limit. For example, 60 - 25 gives 35.
        PB_Text.text = PB_Text_prefix + (RunGoal.COMPLETE_RUN_IN_LESS_THAN_X_SEC_FOR_1_MEDAL - Run.Instance.runGoal.playTime);
    }

    /// <summary>
    /// Same three bands as the coin handler, applied to targets knocked down.
    /// </summary>
    void updatePB_onKickTargets()
    {
        pBCounterValue.text = Run.Instance.runGoal.targetsDown + "/" +
            RunGoal.KICK_BALL_AT_TARGET_FOR_2_MEDAL;
        if (Run.Instance.runGoal.targetsDown < RunGoal.KICK_BALL_AT_TARGET_FOR_1_MEDAL)
        {
            StartCoroutine(UpdateSilverPBFill(PB_updateStep * Run.Instance.runGoal.targetsDown, 4));
        }
        else if (Run.Instance.runGoal.targetsDown < RunGoal.KICK_BALL_AT_TARGET_FOR_2_MEDAL)
        {
            if (!SilverAchieved)
            {
                HandleSilverAchieved();
            }

            StartCoroutine(UpdateGoldPBFill(PB_updateStep * Run.Instance.runGoal.targetsDown, 4));
        }
        else
        {
            if (!GoldAchieved)
            {
                HandleGoldAchieved();
            }
        }

        PB_Text.text = PB_Text_prefix + Run.Instance.runGoal.targetsDown;
    }

    /// <summary>
    /// Same three bands as the coin handler, applied to enemies tackled.
    /// </summary>
    void updatePB_onTackleEnemies()
    {
        pBCounterValue.text = Run.Instance.runGoal.enemiesTackled + "/" +
                              (int)RunGoal.TACKLE_ENEMIES_FOR_2_MEDAL;

        if (Run.Instance.runGoal.enemiesTackled < RunGoal.TACKLE_ENEMIES_FOR_1_MEDAL)
        {
            StartCoroutine(UpdateSilverPBFill(PB_updateStep * Run.Instance.runGoal.enemiesTackled, 4));
        }
        else if (Run.Instance.runGoal.enemiesTackled < RunGoal.TACKLE_ENEMIES_FOR_2_MEDAL)
        {
            if (!SilverAchieved)
            {
                HandleSilverAchieved();
            }

            StartCoroutine(UpdateGoldPBFill(PB_updateStep * Run.Instance.runGoal.enemiesTackled, 4));
        }
        else
        {
            if (!GoldAchieved)
            {
                HandleGoldAchieved();
            }
        }

        PB_Text.text = PB_Text_prefix + Run.Instance.runGoal.enemiesTackled;
    }

    /// <summary>
    /// The flag is set first so that running silver fills stop writing. The silver bar is then
    /// snapped to the marker, and the rank B sound, text, popup and bar effect are triggered.
    /// </summary>
    void HandleSilverAchieved()
    {
        SilverAchieved = true;

        AudioManager.Instance.OnRankB_Achieved();

        TMP_VECTOR = PB_Bar_Silver.sizeDelta;
        TMP_VECTOR.x = SilverLinePosition;
        PB_Bar_Silver.sizeDelta = TMP_VECTOR;

        AnimatedText.text = DAO.Language.GetString("rank-b-achieved");

        CupRunController.Instance.ShowSilverAchieved();
        CupRunController.Instance.BarRankFX();
    }

    /// <summary>
    /// The drain-goal counterpart of HandleSilverAchieved. It pins silver at the marker with the
    /// raised message, but plays no sound and no bar effect.
    /// </summary>
    void HandleDecreasedSilverAchieved()
    {
        SilverAchieved = true;

        TMP_VECTOR = PB_Bar_Silver.sizeDelta;
        TMP_VECTOR.x = SilverLinePosition;
        PB_Bar_Silver.sizeDelta = TMP_VECTOR;

        AnimatedText.text = DAO.Language.GetString("rank-b-raised");

        CupRunController.Instance.ShowSilverAchieved();
    }

    /// <summary>
    /// Sets the gold flag so running gold fills stop writing, snaps gold to full width, and
    /// triggers the rank A sound, text, popup and bar effect.
    /// </summary>
    void HandleGoldAchieved()
    {
        GoldAchieved = true;

        AudioManager.Instance.OnRankA_Achieved();

        TMP_VECTOR = PB_Bar_Gold.sizeDelta;
        TMP_VECTOR.x = PB_WIDTH;
        PB_Bar_Gold.sizeDelta = TMP_VECTOR;

        AnimatedText.text = DAO.Language.GetString("rank-a-achieved");

        CupRunController.Instance.ShowGoldAchieved();
        CupRunController.Instance.BarRankFX();
    }

    /// <summary>
    /// Rebuilds the text only when HitsRemain has changed since the last draw, which avoids
    /// rebuilding it on every refresh.
    /// </summary>
    public void UpdateWhistles()
    {
        if (curWhistlesAmount == PlayerController.instance.HitsRemain)
        {
            return;
        }

        curWhistlesAmount = PlayerController.instance.HitsRemain;

        Whistles.text = string.Empty;
        // Appends "E " once per remaining hit. For example, 3 hits give "E E E ".
        for (int i = 0; i < curWhistlesAmount; i++)
        {
            Whistles.text += "E ";
        }
    }
}
