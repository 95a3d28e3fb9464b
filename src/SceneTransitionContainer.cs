/*
 * Keeps a static reference to the scene-transition overlay and plays its show and hide animations.
 * The overlay is turned on in Awake. showTransition puts a random tip in the overlay and plays the
 * show clip. When any scene other than index 0 loads, GameManager is asked to unpause at once, and
 * the hide runs half a second later, after the preloader bar is filled and turned off.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SceneTransitionContainer : MonoBehaviour {

	public StringProvider_CrossScene cssp;
	public GameObject transitionObject;

	public Animator transitionAnimator;

	public Text PreloaderTips;
    
    /// <summary>
    /// Cached once, so each scene load reuses the same half-second wait instead of allocating a new
    /// one.
    /// </summary>
    private WaitForSeconds waitSecond = new WaitForSeconds(0.5f);
    private bool ccShown;
    
	public Text loading;
	public static Text staticLoading;

    // PROPERTIES
    static SceneTransitionContainer _instance;

    public static SceneTransitionContainer Instance
    {
        get { return _instance; }
    }

    // MONOBEHEVIOUR METHODS
    void Awake()
    {
        _instance = this;

        transitionObject.SetActive(true);

		// Copies the inspector Text into the static field, so code without an instance reference
		// can reach the loading label.
		staticLoading = loading;
    }

	void OnLevelWasLoaded(int level)
	{
		// Scene index 0 is skipped, so neither the delayed hide nor the unpause request happens
		// there.
		if(level!=0)
		{
            StartCoroutine(hideTransitionAfterSecond());
			GameManager.RequestUnpause(false);
		}
	}

    IEnumerator hideTransitionAfterSecond()
    {
        yield return waitSecond;
        hideTransition();
    }

    // PUBLIC METHODS
    public void showTransition()
    {
        PreloaderTips.text = string.Empty;
        PreloaderTips.text = DAO.Language.GetRandomTip();

		transitionObject.SetActive(true);

        transitionAnimator.Play("scene_transition_show");
    }

    public void hideTransition()
    {
        Preloader.Instance.FillLoadingBar(10, "end");

        Preloader.Instance.LoadingBar.SetActive(false);

        transitionAnimator.Play("scene_transition_hide");
    }
}
