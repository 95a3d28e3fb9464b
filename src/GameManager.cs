using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Sits on the GameContainer prefab and survives scene loads. Keeps the game state, switches scenes
/// behind the scene transition, and holds the active cup and run, the pauses and the rank score.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager Instance;

    public enum GameState
    {
        MAIN_MENU,
        LOCKER_ROOM,
        CUP_RUN,
        INFINITY_RUN,
        TUTORIAL_RUN,
        TEST_RUN,
        GAME_OVER
    }

    #region Scene table
    // One scene per state; the host's scene table follows these indices. GAME_OVER has no scene:
    // the run that ended stays on screen until one of its buttons switches state again.
    const int SCENE_PRELOADER = 0;
    const int SCENE_MAIN_MENU = 1;
    const int SCENE_LOCKER_ROOM = 2;
    const int SCENE_CUP_RUN = 3;
    const int SCENE_INFINITY_RUN = 4;
    const int SCENE_TUTORIAL_RUN = 5;
    const int SCENE_TEST_RUN = 6;
    #endregion

    public static GameState curentGameState;

    /// <summary>The run type the locker room starts when its Go button is pressed.</summary>
    public static GameState PreselectedGameState;
    public static bool BenchInPreselectedRunMode;

    public static Cup ActiveCup;
    public static RunAbstract CurrentRun;

    /// <summary>Raised once a minute, and when a cup starts, while a cup is active.</summary>
    public static event Action OnCupTimeUpdate;

    public bool needToShowRateUsPopup;

    static bool tutorialPointPaused;
    WaitForSeconds waitMinute;

    public static void Log(string msg)
    {
        if (AppSettings._ == null || !AppSettings._.DEBUG)
            return;
        Debug.Log("GameManager | " + msg);
    }

    void Awake()
    {
        Instance = this;
        // The whole container (managers, cross-scene UI, transition) is kept across scene loads.
        DontDestroyOnLoad(transform.root.gameObject);
        waitMinute = new WaitForSeconds(60);
        DAO.OnDataLoaded += OnDataLoaded;
    }

    void Start()
    {
        StartCoroutine(CupTimeUpdate());
    }

    void OnDestroy()
    {
        DAO.OnDataLoaded -= OnDataLoaded;
    }

    /// <summary>
    /// The data is in, on the first start and after each reload (language change, server switch):
    /// the game goes to its first scene. While the tutorial run is still ahead that is the locker
    /// room, whose Go button then starts the tutorial run (its empty bench and first player are
    /// the tutorial's first steps); else the main menu. A cup saved in progress is active again
    /// after each load, with the loaded texts (its constructor makes it the active cup and keeps
    /// the runs of the one before).
    /// </summary>
    void OnDataLoaded()
    {
        if (DAO.ActiveRunID >= 0)
            new Cup(DAO.Cups[DAO.ActiveRunID], DAO.ActiveRunID);

        if (Tutorial.IsNeedToShowTutorialRun)
        {
            PreselectedGameState = GameState.TUTORIAL_RUN;
            SwitchState(GameState.LOCKER_ROOM);
        }
        else
        {
            SwitchState(GameState.MAIN_MENU);
        }
    }

    /// <summary>
    /// Sets the state and loads its scene behind the scene transition. The load is held
    /// (allowSceneActivation false) until the transition is fully shown; AnimationEvents then lets
    /// it in. Input stays locked until the transition has hidden again.
    /// </summary>
    public static void SwitchState(GameState state)
    {
        Log("SwitchState " + curentGameState + " -> " + state);
        curentGameState = state;

        int scene = GetSceneIndexByGameState(state);
        if (scene < 0)
            return;

        // Leaving the scene ends any pause, a tutorial point's too, so the transition plays.
        RequestUnpause(true);
        GM_Input._.Lock = true;

        SceneTransitionContainer.Instance.showTransition();

        UIManager.asyncLeveLoad = Application.LoadLevelAsync(scene);
        UIManager.asyncLeveLoad.allowSceneActivation = false;
    }

    static int GetSceneIndexByGameState(GameState state)
    {
        switch (state)
        {
            case GameState.MAIN_MENU:
                return SCENE_MAIN_MENU;
            case GameState.LOCKER_ROOM:
                return SCENE_LOCKER_ROOM;
            case GameState.CUP_RUN:
                return SCENE_CUP_RUN;
            case GameState.INFINITY_RUN:
                return SCENE_INFINITY_RUN;
            case GameState.TUTORIAL_RUN:
                return SCENE_TUTORIAL_RUN;
            case GameState.TEST_RUN:
                return SCENE_TEST_RUN;
        }
        return -1;
    }

    /// <summary>
    /// The preloader scene leads into the menu, so it counts as MAIN_MENU, as do scenes outside the
    /// table (the developer tools).
    /// </summary>
    public static GameState getGameStateBySceneIndex(int index)
    {
        switch (index)
        {
            case SCENE_PRELOADER:
            case SCENE_MAIN_MENU:
                return GameState.MAIN_MENU;
            case SCENE_LOCKER_ROOM:
                return GameState.LOCKER_ROOM;
            case SCENE_CUP_RUN:
                return GameState.CUP_RUN;
            case SCENE_INFINITY_RUN:
                return GameState.INFINITY_RUN;
            case SCENE_TUTORIAL_RUN:
                return GameState.TUTORIAL_RUN;
            case SCENE_TEST_RUN:
                return GameState.TEST_RUN;
        }
        return GameState.MAIN_MENU;
    }

    static bool IsRunState(GameState state)
    {
        return state == GameState.CUP_RUN || state == GameState.INFINITY_RUN
            || state == GameState.TUTORIAL_RUN || state == GameState.TEST_RUN;
    }

    #region Pause

    /// <summary>
    /// A pause screen or a popup over a run stops the run until it closes; outside runs nothing
    /// moves on its own, so nothing is stopped.
    /// </summary>
    public static void RequestPause()
    {
        if (IsRunState(curentGameState))
            Time.timeScale = 0f;
    }

    /// <summary>
    /// tutorialPoint is true only when a tutorial point lifts its own pause (or a scene switch ends
    /// it): a popup closing does not resume a run held at a tutorial point.
    /// </summary>
    public static void RequestUnpause(bool tutorialPoint)
    {
        if (tutorialPointPaused && !tutorialPoint)
            return;

        tutorialPointPaused = false;
        Time.timeScale = 1f;
    }

    public void TutorialPointPause()
    {
        tutorialPointPaused = true;
        Time.timeScale = 0f;
    }

    public void TutorialPointUnpause()
    {
        RequestUnpause(true);
    }

    #endregion

    #region Cups

    IEnumerator CupTimeUpdate()
    {
        while (true)
        {
            yield return waitMinute;
            RaiseCupTimeUpdate();
        }
    }

    static void RaiseCupTimeUpdate()
    {
        if (OnCupTimeUpdate != null && ActiveCup != null && ActiveCup.exist)
            OnCupTimeUpdate();
    }

    public void NewCupStarted()
    {
        Log("New cup started: " + ActiveCup.name);
        BI._.Flow_FTUE(BI.FLOW_STEP.STARTED_QUEST);
        RaiseCupTimeUpdate();
    }

    /// <summary>
    /// The active cup is lost: it ends (no cup in progress is saved any more) and, in the locker
    /// room, the cups list is refreshed and the ongoing cup hidden.
    /// </summary>
    public void HandleCupLoose()
    {
        if (ActiveCup == null || !ActiveCup.exist)
            return;

        Log("Cup lost: " + ActiveCup.name);
        ActiveCup.End();

        if (curentGameState == GameState.LOCKER_ROOM)
        {
            CupsManager.Instance.OngoingOBJ.SetActive(false);
            CupsManager.Instance.ResetCupsAvailability();
        }
    }

    #endregion

    /// <summary>
    /// The team changed (a player bought or granted). The rank score is the team's worth: the
    /// price of each of its players, in the order they join (the first player's price, the
    /// second's, ...). It is saved and posted to the leaderboard.
    /// </summary>
    public void HandleRankScoreChange()
    {
        int score = 0;
        for (int i = 0; i < DAO.NumOfPurchasedPlayers; i++)
            score += DAO.GetPlayersPrice(i);

        DAO.RankScore = score;
        DAO.Instance.LOCAL.SaveAll(true);

        Log("Rank score: " + score);
        NativeSocial._.PostScore(score);
    }
}
