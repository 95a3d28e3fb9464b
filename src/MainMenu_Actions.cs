using UnityEngine;

/// <summary>
/// Main menu: starts the ads for the menu placement and shows the coins; Play closes the menu and,
/// once its close clip has ended, goes to the locker room.
/// </summary>
public class MainMenu_Actions : MonoBehaviour
{
    public static MainMenu_Actions instance;

    public Animator uiAnimator;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        CrossSceneUIHandler.Instance.UpdateCoinsAmount();
        // Before the ads are loaded this starts their loading, which shows a menu ad at its end.
        Ads._.OnMainMenu();
    }

    /// <summary>Play button. The close clip ends in AnimationEvents.OnMainMenuClosed.</summary>
    public void OnPlayClicked()
    {
        AudioManager.Instance.OnBTNClick();
        uiAnimator.Play("main menu close");
    }

    public static void OnMenuCloseAnimationComplete()
    {
        GameManager.SwitchState(GameManager.GameState.LOCKER_ROOM);
    }
}
