using UnityEngine;

/// <summary>
/// On the GameContainer: reads swipes and taps (mouse drags and clicks) and the arrow keys and
/// space, and hands them to the bench in the locker room and to the runner in runs (a tap or space
/// is a kick). The flags tell which screen is open: any of them
/// except PlayerPreview holds the swipes back, Lock holds all input during scene transitions, and
/// the back key (Escape) closes the open screen.
/// </summary>
public class GM_Input : MonoBehaviour
{
    public static GM_Input _;

    public bool Lock;
    public bool MedikKits;
    public bool PlayerPreview;
    public bool Stats;
    public bool Settings;
    public bool LowEnergy;
    public bool CupRunLooseWon;

    /// <summary>Shortest drag, in pixels, that counts as a swipe.</summary>
    const float MIN_SWIPE_DISTANCE = 50f;

    Vector3 dragStart;
    bool dragging;

    public enum Gesture { NONE, LEFT, RIGHT, UP, DOWN, TAP }

    void Awake()
    {
        _ = this;
    }

    /// <summary>
    /// The screens the flags tell of belong to the scene left behind: a new scene opens with none
    /// of them open.
    /// </summary>
    void OnLevelWasLoaded(int level)
    {
        MedikKits = false;
        PlayerPreview = false;
        Stats = false;
        Settings = false;
        LowEnergy = false;
        CupRunLooseWon = false;
    }

    void Update()
    {
        if (Lock)
        {
            dragging = false;
            return;
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnBack();
            return;
        }

        Gesture gesture = ReadGesture();
        if (gesture == Gesture.NONE || IsScreenOpen())
            return;

        if (GameManager.curentGameState == GameManager.GameState.LOCKER_ROOM)
        {
            RouteToBench(gesture);
        }
        else if (GameManager.curentGameState == GameManager.GameState.CUP_RUN
            || GameManager.curentGameState == GameManager.GameState.INFINITY_RUN
            || GameManager.curentGameState == GameManager.GameState.TUTORIAL_RUN
            || GameManager.curentGameState == GameManager.GameState.TEST_RUN)
        {
            RouteToRunner(gesture);
        }
    }

    bool IsScreenOpen()
    {
        return MedikKits || Stats || Settings || LowEnergy || CupRunLooseWon;
    }

    /// <summary>
    /// Arrow keys and space, or a mouse drag: its longer axis gives the direction; a short one is a
    /// tap.
    /// </summary>
    Gesture ReadGesture()
    {
        if (Input.GetKeyDown(KeyCode.LeftArrow))
            return Gesture.LEFT;
        if (Input.GetKeyDown(KeyCode.RightArrow))
            return Gesture.RIGHT;
        if (Input.GetKeyDown(KeyCode.UpArrow))
            return Gesture.UP;
        if (Input.GetKeyDown(KeyCode.DownArrow))
            return Gesture.DOWN;
        if (Input.GetKeyDown(KeyCode.Space))
            return Gesture.TAP;

        if (Input.GetMouseButtonDown(0))
        {
            dragStart = Input.mousePosition;
            dragging = true;
        }

        if (dragging && Input.GetMouseButtonUp(0))
        {
            dragging = false;
            Vector3 delta = Input.mousePosition - dragStart;

            if (Mathf.Abs(delta.x) < MIN_SWIPE_DISTANCE && Mathf.Abs(delta.y) < MIN_SWIPE_DISTANCE)
                return Gesture.TAP;

            if (Mathf.Abs(delta.x) >= Mathf.Abs(delta.y))
                return delta.x > 0 ? Gesture.RIGHT : Gesture.LEFT;

            return delta.y > 0 ? Gesture.UP : Gesture.DOWN;
        }

        return Gesture.NONE;
    }

    /// <summary>
    /// A swipe to the left brings the next seat on the right into view, as on a touch screen; the
    /// arrow keys move the same way as their swipes.
    /// </summary>
    void RouteToBench(Gesture gesture)
    {
        if (Bench.instance == null)
            return;

        if (gesture == Gesture.LEFT)
            Bench.instance.Swipe(1);
        else if (gesture == Gesture.RIGHT)
            Bench.instance.Swipe(-1);
    }

    /// <summary>
    /// At a tutorial point the run waits for its gesture; any other time the gesture moves the
    /// runner.
    /// </summary>
    void RouteToRunner(Gesture gesture)
    {
        if (PlayerController.instance == null)
            return;

        if (Tutorial.Instance != null && Tutorial.Instance.tutorialPointOn)
        {
            if (!Tutorial.Instance.OnTutorialGesture(gesture))
                return;
        }
        else if (Time.timeScale == 0f)
        {
            return;
        }

        switch (gesture)
        {
            case Gesture.LEFT:
                PlayerController.instance.MoveLeft();
                break;
            case Gesture.RIGHT:
                PlayerController.instance.MoveRight();
                break;
            case Gesture.UP:
                PlayerController.instance.Jump();
                break;
            case Gesture.DOWN:
                PlayerController.instance.Slide();
                break;
            case Gesture.TAP:
                PlayerController.instance.Kick();
                break;
        }
    }

    /// <summary>
    /// The back key closes the screen on top; the flags are cleared by the screens themselves.
    /// </summary>
    void OnBack()
    {
        if (Settings && SettingsSrn_Actions.Instance != null)
            SettingsSrn_Actions.Instance.SettingsScrnToggle(false);
        else if (Stats && StatsController.Instance != null)
            StatsController.Instance.StatsScrnAnimTogge(false);
        else if (PlayerPreview && Bench.instance != null)
            Bench.instance.CancelPlayerPreview();
    }
}
