/*
 * Drives the settings screen: three slide toggles for music, sound effects and notifications, plus
 * Facebook login or invite controls. On start, the handle of each disabled setting is shifted 75
 * units left and its disabled overlay shown. Each toggle then animates its handle with HandleAnim
 * using the value read before the flip, updates the DAO flag and calls into AudioManager. Closing
 * the screen through SettingsScrnToggle triggers a full local save.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Facebook.Unity;

public class SettingsSrn_Actions : MonoBehaviour
{
	public static SettingsSrn_Actions Instance;

    public RectTransform musicHandle;
    public RectTransform sFXHandle;
    public RectTransform notificationsHandle;

    public Image musicSliderDisabled;
    public Image musicSliderEnabled;
    public Image SFXSliderDisabled;
    public Image SFXSliderEnabled;
    public Image notificationSliderDisabled;
    public Image notificationSliderEnabled;

    /// <summary>
    /// Tracks whether the screen is open, so repeated in or out requests don't replay the
    /// animation.
    /// </summary>
    private bool settingsScrnOn = false;
    public Animator uiAnimator;

    private bool notificationsOn = true;

    /// <summary>
    /// Scratch positions reused by LoadSettingsState and HandleAnim.
    /// </summary>
    private Vector2 targetHandlePosition;
    private Vector2 currentHandlePosition;

    public GameObject FBBtn, FBText, InviteBtn, InviteText;

    void Start()
    {
        Instance = this;

        LoadSettingsState();
        ResetFBState();
    }

    void LoadSettingsState()
    {
        if (!DAO.IsMusicEnabled)
        {
            currentHandlePosition = musicHandle.anchoredPosition;
            currentHandlePosition.x -= 75f;
            musicHandle.anchoredPosition = currentHandlePosition;

            musicSliderDisabled.color = Color.white;
        }

        if (!DAO.IsSFXEnabled)
        {
            currentHandlePosition = sFXHandle.anchoredPosition;
            currentHandlePosition.x -= 75f;
            sFXHandle.anchoredPosition = currentHandlePosition;

            SFXSliderDisabled.color = Color.white;
        }

        if (!DAO.IsNotificationsEnabled)
        {
            currentHandlePosition = notificationsHandle.anchoredPosition;
            currentHandlePosition.x -= 75f;
            notificationsHandle.anchoredPosition = currentHandlePosition;

            notificationSliderDisabled.color = Color.white;
        }
    }

    public void MusicToggle()
    {
        // The animation gets the value before it is flipped below, so it knows which way to slide.
        StartCoroutine(HandleAnim(musicHandle, musicSliderEnabled, musicSliderDisabled, DAO.IsMusicEnabled));

        AudioManager.Instance.OnBTNClick(); //VERY IMPORTANT

        if (DAO.IsMusicEnabled)
        {
            AudioManager.Instance.MuteMusic();
            DAO.IsMusicEnabled = false;
        }
        else
        {
            DAO.IsMusicEnabled = true;
            AudioManager.Instance.switchMusicOnLevelLoad(GameManager.curentGameState);
        }
    }

    public void SFXToggle()
    {
        StartCoroutine(HandleAnim(sFXHandle, SFXSliderEnabled, SFXSliderDisabled, DAO.IsSFXEnabled));

        // The click plays while effects are still on when disabling, and only after enabling when
        // turning them on.
        if (DAO.IsSFXEnabled)
        {
            AudioManager.Instance.OnBTNClick();//VERY IMPORTANT
            DAO.IsSFXEnabled = false;
        }
        else
        {
            DAO.IsSFXEnabled = true;
            AudioManager.Instance.OnBTNClick();//VERY IMPORTANT
        }
    }

    public void NotificationsToggle()
    {
        StartCoroutine(HandleAnim(notificationsHandle, notificationSliderEnabled, notificationSliderDisabled, DAO.IsNotificationsEnabled));

		AudioManager.Instance.OnBTNClick(); //VERY IMPORTANT

        if (DAO.IsNotificationsEnabled)
        {
            DAO.IsNotificationsEnabled = false;
        }
        else
        {
            DAO.IsNotificationsEnabled = true;
        }
    }
	/// <summary>
	/// Cached WaitForEndOfFrame, created on first use and yielded on every frame of each handle
	/// animation instead of a new one per frame.
	/// </summary>
	WaitForEndOfFrame _weof;
	WaitForEndOfFrame weof
	{ get { return _weof ?? (_weof = new WaitForEndOfFrame ()); } }
    /// <summary>
    /// Slides the handle 75 units right when state was false and left when it was true, and fades
    /// the disabled overlay from the enabled image's color toward clear or white. t grows by 3 ×
    /// deltaTime per frame, so the loop lasts about a third of a second: at 60 fps that is steps of
    /// 0.05 over about 21 frames. Each step lerps from the handle's current position with a growing
    /// t, so it closes in on the target faster as it goes.
    /// </summary>
    IEnumerator HandleAnim(RectTransform handle, Image enabled, Image disbled, bool state)
    {
        currentHandlePosition = handle.anchoredPosition;
        targetHandlePosition = handle.anchoredPosition;

        if (!state)
        {
            targetHandlePosition.x += 75;
        }
        else
        {
            targetHandlePosition.x -= 75;
        }

        for (float i = 0; i <= 1; i += 3 * Time.deltaTime)
        {
            handle.anchoredPosition = Vector2.Lerp(handle.anchoredPosition, targetHandlePosition, i);

            if (!state)
            {
                disbled.color = Color.Lerp(enabled.color, Color.clear, i);
            }
            else
            {
                disbled.color = Color.Lerp(enabled.color, Color.white, i);
            }

            yield return weof;

        }
    }

    public void SettingsScrnToggle(bool on)
    {
        if (on && !settingsScrnOn)
        {
            uiAnimator.Play("settings scrn in", 0);
            settingsScrnOn = true;
            GM_Input._.Settings = true;
        }
        else if (!on && settingsScrnOn)
        {
            uiAnimator.Play("settings scrn out", 0);
            settingsScrnOn = false;
            GM_Input._.Settings = false;
            // Closing the screen triggers a full local save.
            DAO.Instance.LOCAL.SaveAll(true);
        }
    }

    public void ResetFBState()
    {
        // Logged in shows only the invite controls, otherwise only the login controls, never both.
        if (FB.IsLoggedIn)
        {
            FBBtn.SetActive(false);
            FBText.SetActive(false);
            InviteBtn.SetActive(true);
            InviteText.SetActive(true);
        }
        else
        {
            FBBtn.SetActive(true);
            FBText.SetActive(true);
            InviteBtn.SetActive(false);
            InviteText.SetActive(false);
        }
    }
}
