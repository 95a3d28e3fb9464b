/*
 * Drives a startup loading screen. Start registers the static Instance, records the bar's maximum
 * width, shows phase 1 and starts a coroutine. The coroutine plays a glow animation, instantiates
 * the GameContainer resource, then destroys the animation's parent object. Update reports phase 3
 * once GameManager.Instance exists. Each phase logs the time since the previous one, shows a name
 * from the dictionary and widens the bar.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Preloader : MonoBehaviour {

    public const string NOTIFICATION_ALLOWED = "NotificationsAllowed";

    public static Preloader Instance;

    /// <summary>
    /// Keyed by phase number. FillLoadingBar indexes it directly, so a number with no key, such as
    /// 2, throws KeyNotFoundException.
    /// </summary>
    public Dictionary<int, string> PlayersAtLoading = new Dictionary<int, string>()
    {
        {1, "Luis Enrique"},
        {3, "Lionel Messi"},
        {4, "Luis Suarez"},
        {5, "Neymar Jr."},
        {6, "Andres Iniesta"},
        {7, "Sergio Busquets"},
        {8, "Gerard Pique"},
        {9, "Claudio Bravo"},
        {10, "Marc Andre Ter Stegen"}
    };

    public Animator preloadAnimation;
    public GameObject LoadingBar;
    public RectTransform fillBar;
    public RectTransform fillLimitUI;
    public float gap;
    public float fillLimit = 0f;

    public Text debugText;
    public Text zivDebug;

    float lastTime;

    void Start()
    {
        Instance = this;
        // Read only once here, so later resizes of fillLimitUI are not picked up.
        fillLimit = fillLimitUI.rect.width;

        FillLoadingBar(1, "Start");
        StartCoroutine(WaitToLoad());
    }
    IEnumerator WaitToLoad()
    {
        preloadAnimation.Play("scene_transition_glow");
        // WaitUntil runs the lambda each frame and finishes once Instantiate returns a live
        // object.
        yield return new WaitUntil(() => Instantiate(Resources.Load("GameContainer")));
        Destroy(preloadAnimation.transform.parent.gameObject);
    }

    bool managersLoadedReported;
    float timer;

    // Update is called once per frame
    void Update ()
    {
        // The flag stops phase 3 from being reported again on every later frame.
        if (GameManager.Instance && !managersLoadedReported)
        {
            managersLoadedReported = true;
            Instance.FillLoadingBar(3, "ManagersLoaded");
        }		
	}
    public void FillLoadingBar(int phaseNumber, string phase)
    {
        // The time since the last phase.
        float elapsed = Time.time - lastTime;
        // lastTime starts at 0, so the first call reports the time since startup.
        lastTime = Time.time;

        print("******Loading bar phase: " + phase + "******");
        print("******Loading bar " + phaseNumber + "******");
        print("******Loading bar timer: " + elapsed + "******");

        debugText.text = PlayersAtLoading[phaseNumber] + "...";
        gap = timer;
        // The bar's width is fillLimit / scale.x / 10 * phaseNumber. With fillLimit 1000 and
        // scale 1, phase 3 gives 300 and phase 10 gives 1000. The height is fixed at 115.
        fillBar.sizeDelta = new Vector2((fillLimit / fillBar.transform.localScale.x / 10) * phaseNumber, 115);
    }
    public void PrintStatus(string message, bool isAdditive = true)
    {
        if (isAdditive)
            zivDebug.text += "\r\n*" + message;
        else
            zivDebug.text = message;
    }
}
