/*
 * Holds parameterless public callbacks that each forward to one game-wide singleton or static
 * member. They play sounds, advance UI screens, release the input lock, request unpause, or hide
 * or destroy the GameObject this component sits on. A shared static event lets other code react
 * when the transition is shown. Only after those subscribers run is a pending scene load allowed
 * to activate.
 */
using UnityEngine;

public class AnimationEvents : MonoBehaviour {
    private WaitForSeconds waitASecond;

    /// <summary>
    /// Raised from OnSceneTransitionShown. It is static, so subscribers attach without a reference
    /// to any instance and stay attached until they unsubscribe.
    /// </summary>
    public static event System.Action OnSceneTransitionShownEvent;
	public void OnSceneTransitionShown()
    {
        // The null check skips the call when nobody is subscribed, since invoking a null delegate
        // would throw.
        if (OnSceneTransitionShownEvent != null)
        {
            OnSceneTransitionShownEvent();
        }

        // Subscribers run first, then the load UIManager keeps is allowed to switch scenes; with
        // no pending load, nothing more happens.
        if (UIManager.asyncLeveLoad != null)
        {
            UIManager.asyncLeveLoad.allowSceneActivation = true;
        }
    }

    public void OnSceneTransitionHidded()
    {
        // Input is unlocked before the object is hidden, so the player can act as soon as the
        // transition is gone.
        GM_Input._.Lock = false;
        gameObject.SetActive(false);
    }

    public void OnStoreHidden()
    {
        GameManager.RequestUnpause(false);
        gameObject.SetActive(false);

        // The medikit UI is refreshed only when the game is in the locker room and the MedikKits
        // flag on GM_Input is set.
        if (GameManager.curentGameState == GameManager.GameState.LOCKER_ROOM && GM_Input._.MedikKits)
        {
            MedikKits_Actions.Instance.RefreshUI();
        }
    }
    #region Generic popups

    public void onGenericMessageHidden()
    {
        GameManager.RequestUnpause(false);
        gameObject.SetActive(false);
    }

    public void onGenericAdHidden()
    {
        GameManager.RequestUnpause(false);
        gameObject.SetActive(false);
    }
    #endregion

    public void OnMainMenuClosed()
    {
        MainMenu_Actions.OnMenuCloseAnimationComplete();
    }

    public void ResetBenchAnimatorSpeed()
    {
        LockerRoom_Actions.instance.uiAnimator.speed = 1;
    }

    public void OnCupScreenShown()
    {
    }

    public void OnClaimScreenHidden()
    {
        
        CardsScrn_Actions.instance.OnPrizeClaimed();
    }

    public void CameraClickSFX()
    {
        AudioManager.Instance.OnContractSign();
    }

    public void Shwap()
    {
        AudioManager.Instance.OnHitGod();
    }

    public void ShowCardsTut()
    {
        CardsScrn_Actions.instance.ShowTutFillLuckyPopup();
    }

    public void PlayerBuyGeneral1()
    {
        Bench.instance.OnPlayerBuyGeneral1();
    }

    /// <summary>
    /// The inner call passes an argument, so it resolves to Object.Destroy rather than to this
    /// method, and removes the whole GameObject.
    /// </summary>
    public void Destroy()
    {
        Destroy(gameObject);
    }

    public void PlayerLevelUpFX()
    {
        PracticeRunController.Instance.LevelUpIconsAnim();
    }

    public void CreateSecretArea()
    {
        SecterAreaHandler.instance.CreateStadium();
    }

    public void ShowCardsHandTut()
    {
        CardsScrn_Actions.instance.ShowCardsHandTut();
    }

    public void ShowCoinsCounter()
    {
        LockerRoom_Actions.instance.ShowCoinsCounter();
    }
}
