using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The UI canvas of the GameContainer, kept across scenes: the store, the generic message and
/// generic ad popups, the purchase status message, the coin counters, sparkles, the god-mode
/// feedback, the friend choose screen, the small preloader and the hidden console. Popups hold a
/// run while they are open.
/// </summary>
public class CrossSceneUIHandler : MonoBehaviour
{
    public static CrossSceneUIHandler Instance;

    public enum ShopStates { COINS, ENERGY, DEALS }

    public StringProvider_CrossScene stringProvider;

    public GameObject store;
    public Animator storeAnimator;
    public GameObject storeCoinsPage;
    public GameObject storeEnergyPage;
    public GameObject storeDealsPage;

    public GameObject genericMessage;
    public Animator genericMessageAnimator;
    public Text genericMessageTitle;
    public Text genericMessageText;
    public Text genericMessagePositiveText;
    public Text genericMessageNegativeText;
    public GameObject genericMessageNegativeButton;

    public GameObject genericAd;
    public Animator genericAdAnimator;
    public Text genericAdTitle;
    public Text genericAdText;
    public Text genericAdCTAText;
    public Text genericAdCancelText;
    public GameObject genericAdCancelButton;
    public Text genericAdPrice;
    public RawImage genericAdImage;

    public IAPMessage iapMessage;
    public GameObject iapMessagePanel;
    public Text iapMessageText;
    public GameObject iapMessageCloseButton;

    public Text[] coinsCounters;
    public Animator coinsAnimator;

    public Transform sparklePrefab;
    public Transform sparklesParent;
    /// <summary>On while a won screen shows: sparkles keep bursting over the screen.</summary>
    public bool sparklesOn;
    public Color screenSparklesColor = Color.white;
    public Animator godModeFeedbackAnimator;

    public FriendChooseScreen friendChooseScreen;
    public GameObject preloader;
    public GameObject console;

    GenericUIMessage currentMessage;
    WaitForSeconds multiCoinsStep = new WaitForSeconds(0.05f);
    WaitForSeconds sparklesStep = new WaitForSeconds(0.1f);
    float nextSparkles;

    const float SCREEN_SPARKLES_INTERVAL = 0.3f;
    const int SCREEN_SPARKLES_AMOUNT = 6;
    const float SCREEN_SPARKLES_RADIUS = 400f;

    public static void Log(string msg)
    {
        if (AppSettings._ == null || !AppSettings._.DEBUG)
            return;
        Debug.Log("CrossSceneUI | " + msg);
    }

    void Awake()
    {
        Instance = this;
        iapMessage = new IAPMessage(this);
        DAO.OnDataLoaded += OnDataLoaded;
    }


    void OnDestroy()
    {
        DAO.OnDataLoaded -= OnDataLoaded;
    }

    /// <summary>
    /// The language is in (first load or a reload): the store texts are set. They also show the
    /// store's own prices, so they wait until the store has answered.
    /// </summary>
    void OnDataLoaded()
    {
        StartCoroutine(SetStringsWhenStoreReady());
    }

    IEnumerator SetStringsWhenStoreReady()
    {
        while (!IAP.IsReady)
            yield return null;

        stringProvider.SetStrings();
        UpdateCoinsAmount();
    }

    #region Store

    public void showStore(ShopStates state)
    {
        Log("Show store: " + state);
        GameManager.RequestPause();
        store.SetActive(true);
        SetStoreState(state);
        storeAnimator.Play("store_show");
    }

    /// <summary>The hide clip ends in AnimationEvents.OnStoreHidden, which unpauses.</summary>
    public void hideStore()
    {
        storeAnimator.Play("store_hide");
    }

    /// <summary>Tab buttons of the store: 0 coins, 1 energy, 2 deals.</summary>
    public void OnStoreTabClicked(int state)
    {
        SetStoreState((ShopStates)state);
    }

    void SetStoreState(ShopStates state)
    {
        storeCoinsPage.SetActive(state == ShopStates.COINS);
        storeEnergyPage.SetActive(state == ShopStates.ENERGY);
        storeDealsPage.SetActive(state == ShopStates.DEALS);
    }

    /// <summary>
    /// Pack buttons of the energy page: pack 0 to 2 of the settings' MedikKits, h medikits for p
    /// coins; without the coins the coins page opens.
    /// </summary>
    public void OnMedikKitsPackClicked(int pack)
    {
        int price = DAO.Settings.MedikKits[pack]["p"].AsInt;
        if (DAO.TotalCoinsCollected < price)
        {
            showStore(ShopStates.COINS);
            return;
        }

        DAO.TotalCoinsCollected -= price;
        DAO.TotalMedikKitsCollected += DAO.Settings.MedikKits[pack]["h"].AsInt;
        BI._.Wallet_Withdraw(price, "Medikits Bought", "Medikits Pack " + (pack + 1));
        UpdateCoinsAmount();
        DAO.Instance.LOCAL.SaveAll(true);
    }

    #endregion

    #region Generic message

    public void showGennericMessage(GenericUIMessage msg)
    {
        currentMessage = msg;

        genericMessageTitle.text = msg.Title;
        genericMessageText.text = msg.Message;
        genericMessagePositiveText.text = msg.PositiveButtonText;
        genericMessageNegativeText.text = msg.NegativeButtonText;
        genericMessageNegativeButton.SetActive(!string.IsNullOrEmpty(msg.NegativeButtonText));

        GameManager.RequestPause();
        genericMessage.SetActive(true);
        genericMessageAnimator.Play("generic_message_show");
    }

    /// <summary>As the store: the clip ends in AnimationEvents.onGenericMessageHidden.</summary>
    public void hideGenericMessage()
    {
        genericMessageAnimator.Play("generic_message_hide");
    }

    public void OnGenericMessagePositiveClicked()
    {
        if (currentMessage != null && currentMessage.PositiveBTNAction != null)
            currentMessage.PositiveBTNAction();
    }

    public void OnGenericMessageNegativeClicked()
    {
        if (currentMessage != null && currentMessage.NegativeBTNAction != null)
            currentMessage.NegativeBTNAction();
    }

    #endregion

    #region Generic ad

    /// <summary>
    /// The ad's buttons call Ads._.OnAdClicked and Ads._.OnAdClosed. An ad with no cancel text has
    /// no cancel button, and the price shows only for an ad that sells a store product.
    /// </summary>
    public void showGennericAd(Ad ad)
    {
        genericAdTitle.text = ad.Title;
        genericAdText.text = ad.PromoTXT;
        genericAdCTAText.text = ad.CATTXT;
        genericAdCancelText.text = ad.CancelTXT;
        genericAdCancelButton.SetActive(!string.IsNullOrEmpty(ad.CancelTXT));
        genericAdPrice.text = ad.IAPPrice;
        genericAdPrice.gameObject.SetActive(!string.IsNullOrEmpty(ad.IAPSKU));
        genericAdImage.texture = ad.ImageTexture;

        GameManager.RequestPause();
        genericAd.SetActive(true);
        genericAdAnimator.Play("generic_ad_show");
    }

    /// <summary>As the store: the clip ends in AnimationEvents.onGenericAdHidden.</summary>
    public void hideGenericAd()
    {
        genericAdAnimator.Play("generic_ad_hide");
    }

    #endregion

    #region Purchase status

    /// <summary>Close button of the purchase status message.</summary>
    public void OnIAPMessageClosed()
    {
        iapMessage.Hide();
    }

    #endregion

    #region Coins

    public void UpdateCoinsAmount()
    {
        foreach (Text counter in coinsCounters)
            counter.text = DAO.TotalCoinsCollected.ToString();
    }

    /// <summary>
    /// Counts the shown amount up to the new total in the given number of steps, pulsing the
    /// counter on each.
    /// </summary>
    public void UpdateMultiCoinsAmount(int steps)
    {
        StartCoroutine(MultiCoins(steps));
    }

    IEnumerator MultiCoins(int steps)
    {
        int shown;
        int.TryParse(coinsCounters.Length > 0 ? coinsCounters[0].text : string.Empty, out shown);
        int total = DAO.TotalCoinsCollected;

        for (int i = 1; i <= steps; i++)
        {
            int value = shown + (total - shown) * i / steps;
            foreach (Text counter in coinsCounters)
                counter.text = value.ToString();
            coinsAnimator.Play("coins_pulse");
            yield return multiCoinsStep;
        }

        UpdateCoinsAmount();
    }

    #endregion

    #region Effects

    /// <summary>
    /// A burst of small sparkles of the given colour around a point: bursts times, amount sparkles
    /// each, spread over radius units around it.
    /// </summary>
    public void SparklesFX(int bursts, Vector3 position, Color color, int amount, int radius)
    {
        StartCoroutine(Sparkles(bursts, position, color, amount, radius));
    }

    IEnumerator Sparkles(int bursts, Vector3 position, Color color, int amount, int radius)
    {
        for (int b = 0; b < bursts; b++)
        {
            Burst(position, color, amount, radius);
            yield return sparklesStep;
        }
    }

    void Burst(Vector3 position, Color color, int amount, float radius)
    {
        for (int i = 0; i < amount; i++)
        {
            Transform sparkle = GetSparkle();
            sparkle.position = position + new Vector3(UnityEngine.Random.Range(-radius, radius), UnityEngine.Random.Range(-radius, radius), 0f);
            sparkle.GetComponent<SmallSparkle>().startColor = color;
            sparkle.gameObject.SetActive(true);
        }
    }

    /// <summary>A sparkle that has switched itself off is used again; else a new one is made.</summary>
    Transform GetSparkle()
    {
        foreach (Transform child in sparklesParent)
        {
            if (!child.gameObject.activeSelf)
                return child;
        }

        Transform sparkle = Instantiate(sparklePrefab);
        sparkle.SetParent(sparklesParent);
        return sparkle;
    }

    /// <summary>
    /// While sparklesOn is set (a won screen), sparkles keep bursting over the screen.
    /// </summary>
    void Update()
    {
        if (!sparklesOn || Time.time < nextSparkles)
            return;

        nextSparkles = Time.time + SCREEN_SPARKLES_INTERVAL;
        Burst(sparklesParent.position, screenSparklesColor, SCREEN_SPARKLES_AMOUNT, SCREEN_SPARKLES_RADIUS);
    }

    /// <summary>1: god mode is about to end; 2: it has ended.</summary>
    public void GodModeFeedback(int stage)
    {
        godModeFeedbackAnimator.gameObject.SetActive(true);
        godModeFeedbackAnimator.Play(stage == 1 ? "godmode_ending" : "godmode_ended");
    }

    #endregion

    #region Screens

    public void ShowFriendChooseScreen(FriendChooseScreen.ScreenStates state)
    {
        friendChooseScreen.Show(state);
    }

    public void HideFriendChooseScreen()
    {
        friendChooseScreen.Hide();
    }

    public void ShowPreloader()
    {
        preloader.SetActive(true);
    }

    public void HidePreloader()
    {
        preloader.SetActive(false);
    }

    /// <summary>The hidden button that opens the credits console.</summary>
    public void ConsoleShow()
    {
        console.SetActive(true);
    }

    public void ConsoleHide()
    {
        console.SetActive(false);
    }

    #endregion

    /// <summary>
    /// The purchase status popup: a waiting text while the store works, then the result with a
    /// close button.
    /// </summary>
    public class IAPMessage
    {
        readonly CrossSceneUIHandler ui;

        public IAPMessage(CrossSceneUIHandler ui)
        {
            this.ui = ui;
        }

        public void Show()
        {
            ui.iapMessagePanel.SetActive(true);
            ui.iapMessageCloseButton.SetActive(false);
            ui.iapMessageText.text = DAO.Language.GetString("iap-processing");
        }

        /// <summary>result is "success" or "failed".</summary>
        public void ShowResult(string result)
        {
            ui.iapMessagePanel.SetActive(true);
            ui.iapMessageCloseButton.SetActive(true);
            ui.iapMessageText.text = DAO.Language.GetString("iap-" + result);
        }

        public void Hide()
        {
            ui.iapMessagePanel.SetActive(false);
        }
    }
}
