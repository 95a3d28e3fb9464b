/*
 * Runs in-app purchases through OpenIAB against the Google store: it maps the SKUs, starts
 * billing, queries the catalog and turns each completed purchase into a game reward. When billing
 * is supported, a catalog query fills the IAPProduct fields and sets IsReady. The click handlers
 * start purchases and show the status panel. OnPurchaseSucceededEvent then credits coins or
 * unlocks a legend player, fires the listeners and queued ad callbacks, and consumes the purchase.
 * Progress is kept in DAO's static fields and saved through DAO.Instance.LOCAL.SaveAll. Restore
 * works from the inventory cached by the last successful query.
 */
using UnityEngine;
using OnePF;
using System.Collections.Generic;
using System;
using EasyMobile;


/// <summary>
/// Kept as a scene MonoBehaviour so that Unity's lifecycle controls event subscription
/// (OnEnable/OnDisable) and store setup (Start).
/// </summary>
public class IAP : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the most recently awakened IAP component is the one other code reaches
    /// through Instance.
    /// </summary>
    public static IAP Instance = null;

	/// <summary>
	/// Becomes true only after a catalog query succeeds. RestoreAndroid relies on it to know that
	/// myInventory has been assigned.
	/// </summary>
	public static bool IsReady;
	
	/// <summary>
	/// Registered in Start under the Google store name, for use with VERIFY_ONLY_KNOWN
	/// verification.
	/// </summary>
	public const string GOOGLE_PUBLIC_KEY = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

    #region Skus

    /// <summary>
    /// Store SKU strings. Start maps each one to an identical SKU on the Google store, and the
    /// purchase handlers switch on them.
    /// </summary>
    public const string SKU_CYRATIA_MEGA_PACK = "privivio_mega_pack";
    public const string SKU_CYRATIA_PACK = "privivio_pack";
    public const string SKU_STARTER_DEAL = "starter_deal_special";

    public const string SKU_QUICK_FIX = "quick_fix";
    public const string SKU_LOCAL_CLUB = "local_club_funds";
    public const string SKU_NATIONAL_FUND = "national_fund";

    public const string SKU_WORLD_DOMINATOR = "world_dominator";
    public const string SKU_CYRATIA_PRESIDENT = "cyratia_president";
    public const string SKU_CHAMPIONS_PACK = "champions_pack";

    public const string SKU_LEGEND_RONALDINHO="legend_ronaldinho";
    public const string SKU_LEGEND_PUYOL="legend_puyol";
    public const string SKU_LEGEND_PEP="legend_guardiola";
    public const string SKU_LEGEND_STOICHKOV="legend_stoichkov";
    public const string SKU_LEGEND_RIVALDO="legend_rivaldo";
    public const string SKU_LEGEND_KOEMAN="legend_koeman";

    

    /// <summary>
    /// These SKUs are mapped and queried like the rest, but OnPurchaseSucceededEvent grants nothing
    /// for them directly; only AdditionalIAPCallback listeners see them.
    /// </summary>
    public const string SKU_STARTER_PACK = "euro001";
    public const string SKU_CYRATIA_MEGA_DEAL = "euro002";
    public const string SKU_COLLECTOR_PACK = "euro003";
    public const string SKU_EURO_PACK = "euro004";
    public const string SKU_TEN_GIFT_CARDS="scr001";

    #endregion

    #region Items Value

    /// <summary>
    /// Coin amounts passed to OnCoinsPurchased. Packs 1 to 6 go in order to quick fix, local club,
    /// national fund, world dominator, president and champions.
    /// </summary>
    public static int Pack_1_Value = 30000;
	public static int Pack_2_Value = 100000;
	public static int Pack_3_Value = 300000;

	public static int Pack_4_Value = 1000000;
	public static int Pack_5_Value = 3000000;
	public static int Pack_6_Value = 10000000;

    /// <summary>
    /// The starter value is credited for SKU_STARTER_DEAL, the cyratia value for SKU_CYRATIA_PACK
    /// and the fcbmega value for SKU_CYRATIA_MEGA_PACK.
    /// </summary>
    public static int Pack_starter_Value=110000;
	public static int Pack_cyratia_Value=1500000;
	public static int Pack_fcbmega_Value=6000000;
	#endregion


    #region IAP items

    /// <summary>
    /// Actions queued by other code to run after the next successful purchase. They are invoked and
    /// cleared on success and cleared without running on failure.
    /// </summary>
    public List<AdCTA> AdModuleCallBacks ;

    public IAPProduct Product_CYRATIA_MEGA_PACK;
    public IAPProduct Product_CYRATIA_PACK;
    public IAPProduct Product_STARTER_DEAL;

    public IAPProduct Product_QUICK_FIX;
    public IAPProduct Product_LOCAL_CLUB;
    public IAPProduct Product_NATIONAL_FUND;

    public IAPProduct Product_WORLD_DOMINATOR;
    public IAPProduct Product_CYRATIA_PRESIDENT;
    public IAPProduct Product_CHAMPIONS_PACK;

    public IAPProduct Product_LEGEND_RONALDINHO;
    public IAPProduct Product_LEGEND_PUYOL;
    public IAPProduct Product_LEGEND_PEP;
    public IAPProduct Product_LEGEND_RIVALDO;
    public IAPProduct Product_LEGEND_STOICHKOV;
    public IAPProduct Product_LEGEND_KOEMAN;
    
    public IAPProduct Product_STARTER_PACK;
    public IAPProduct Product_CYRATIA_MEGA_DEAL;
    public IAPProduct Product_COLLECTOR_PACK;
    public IAPProduct Product_EURO_PACK;
    public IAPProduct Product_TEN_GIFT_CARDS;

    /// <summary>
    /// Receives the SKU of every successful purchase once the built-in rewards are granted. Being
    /// static, it outlives this component until ClearAdditionalIAPCallback resets it.
    /// </summary>
    public static event Action<string> AdditionalIAPCallback;

    #endregion

    private bool LOCKED;
	/// <summary>
	/// The inventory from the last successful query, which RestoreAndroid reads for owned SKUs and
	/// pending purchases.
	/// </summary>
	private Inventory myInventory;

	private static Dictionary<string, int> agc = new Dictionary<string, int>();


    /// <summary>
    /// Sets up state before any Start runs. A new list is created here, so callbacks queued on an
    /// earlier instance do not carry over.
    /// </summary>
    private void Awake()
    {
        Instance = this;
        IsReady = false;
        LOCKED = false;
        AdModuleCallBacks = new List<AdCTA>();
    }

    /// <summary>
    /// Prints only when AppSettings._ exists and its DEBUG flag is set; otherwise the message is
    /// dropped without output.
    /// </summary>
    public static void Log(string msg)
    {
        if (AppSettings._ == null || !AppSettings._.DEBUG)
            return;

        Debug.Log("IAP | " + msg);
    }    

	/// <summary>
	/// Every handler attached here is detached in OnDisable. Keeping the two lists matched stops
	/// duplicate handlers from piling up each time the component is re-enabled.
	/// </summary>
	void OnEnable()        
	{
		OpenIABEventManager.billingSupportedEvent += OnBillingSupportedEvent;
		OpenIABEventManager.billingNotSupportedEvent += OnBillingNotSupportedEvent;
		OpenIABEventManager.queryInventorySucceededEvent += OnQueryInventorySucceededEvent;
		OpenIABEventManager.queryInventoryFailedEvent += OnQueryInventoryFailedEvent;
		OpenIABEventManager.purchaseSucceededEvent += OnPurchaseSucceededEvent;
		OpenIABEventManager.purchaseFailedEvent += OnPurchaseFailedEvent;
		OpenIABEventManager.consumePurchaseSucceededEvent += OnConsumeSucceededEvent;
		OpenIABEventManager.consumePurchaseFailedEvent += OnConsumeFailedEvent;
		OpenIABEventManager.restoreSucceededEvent += OnRestoreSuccess;
		OpenIABEventManager.restoreFailedEvent += OnRestoreFailed;
		OpenIABEventManager.transactionRestoredEvent += OnTransactionRestored;
    }

    void OnDisable()
	{
		OpenIABEventManager.billingSupportedEvent -= OnBillingSupportedEvent;
		OpenIABEventManager.billingNotSupportedEvent -= OnBillingNotSupportedEvent;
		OpenIABEventManager.queryInventorySucceededEvent -= OnQueryInventorySucceededEvent;
		OpenIABEventManager.queryInventoryFailedEvent -= OnQueryInventoryFailedEvent;
		OpenIABEventManager.purchaseSucceededEvent -= OnPurchaseSucceededEvent;
		OpenIABEventManager.purchaseFailedEvent -= OnPurchaseFailedEvent;
		OpenIABEventManager.consumePurchaseSucceededEvent -= OnConsumeSucceededEvent;
		OpenIABEventManager.consumePurchaseFailedEvent -= OnConsumeFailedEvent;
		OpenIABEventManager.restoreSucceededEvent -= OnRestoreSuccess;
		OpenIABEventManager.restoreFailedEvent -= OnRestoreFailed;
		OpenIABEventManager.transactionRestoredEvent -= OnTransactionRestored;    
    }

    /// <summary>
    /// Runs the setup order OpenIAB needs: SKU mapping first, then the options, then init. Init
    /// later raises billingSupportedEvent or billingNotSupportedEvent, and the first of these
    /// starts the catalog query.
    /// </summary>
    void Start()
	{
		OpenIAB.mapSku (IAP.SKU_CYRATIA_MEGA_PACK, OpenIAB_Android.STORE_GOOGLE, IAP.SKU_CYRATIA_MEGA_PACK);
		OpenIAB.mapSku(IAP.SKU_CYRATIA_PACK, OpenIAB_Android.STORE_GOOGLE, IAP.SKU_CYRATIA_PACK);
		OpenIAB.mapSku (IAP.SKU_STARTER_DEAL, OpenIAB_Android.STORE_GOOGLE, IAP.SKU_STARTER_DEAL);

		OpenIAB.mapSku(IAP.SKU_QUICK_FIX, OpenIAB_Android.STORE_GOOGLE, IAP.SKU_QUICK_FIX);
		OpenIAB.mapSku(IAP.SKU_LOCAL_CLUB, OpenIAB_Android.STORE_GOOGLE, IAP.SKU_LOCAL_CLUB);
		OpenIAB.mapSku(IAP.SKU_NATIONAL_FUND, OpenIAB_Android.STORE_GOOGLE, IAP.SKU_NATIONAL_FUND);

		OpenIAB.mapSku(IAP.SKU_WORLD_DOMINATOR, OpenIAB_Android.STORE_GOOGLE, IAP.SKU_WORLD_DOMINATOR);
		OpenIAB.mapSku(IAP.SKU_CYRATIA_PRESIDENT, OpenIAB_Android.STORE_GOOGLE, IAP.SKU_CYRATIA_PRESIDENT);
		OpenIAB.mapSku(IAP.SKU_CHAMPIONS_PACK, OpenIAB_Android.STORE_GOOGLE, IAP.SKU_CHAMPIONS_PACK);

		OpenIAB.mapSku(IAP.SKU_LEGEND_RONALDINHO, OpenIAB_Android.STORE_GOOGLE, IAP.SKU_LEGEND_RONALDINHO);
		OpenIAB.mapSku(IAP.SKU_LEGEND_PUYOL, OpenIAB_Android.STORE_GOOGLE, IAP.SKU_LEGEND_PUYOL);
		OpenIAB.mapSku(IAP.SKU_LEGEND_PEP, OpenIAB_Android.STORE_GOOGLE, IAP.SKU_LEGEND_PEP);
		OpenIAB.mapSku(IAP.SKU_LEGEND_STOICHKOV, OpenIAB_Android.STORE_GOOGLE, IAP.SKU_LEGEND_STOICHKOV);
		OpenIAB.mapSku(IAP.SKU_LEGEND_RIVALDO, OpenIAB_Android.STORE_GOOGLE, IAP.SKU_LEGEND_RIVALDO);
		OpenIAB.mapSku(IAP.SKU_LEGEND_KOEMAN, OpenIAB_Android.STORE_GOOGLE, IAP.SKU_LEGEND_KOEMAN);

		OpenIAB.mapSku(IAP.SKU_STARTER_PACK, OpenIAB_Android.STORE_GOOGLE, IAP.SKU_STARTER_PACK);
		OpenIAB.mapSku(IAP.SKU_CYRATIA_MEGA_DEAL, OpenIAB_Android.STORE_GOOGLE, IAP.SKU_CYRATIA_MEGA_DEAL);
		OpenIAB.mapSku(IAP.SKU_COLLECTOR_PACK, OpenIAB_Android.STORE_GOOGLE, IAP.SKU_COLLECTOR_PACK);
		OpenIAB.mapSku(IAP.SKU_EURO_PACK, OpenIAB_Android.STORE_GOOGLE, IAP.SKU_EURO_PACK);
        OpenIAB.mapSku(IAP.SKU_TEN_GIFT_CARDS, OpenIAB_Android.STORE_GOOGLE, IAP.SKU_TEN_GIFT_CARDS);

		//parse my public key to Options
		Options o = new Options();
		// The options do not ask for an inventory check during init, so the inventory is fetched
		// only by the explicit query in OnBillingSupportedEvent.
		o.checkInventory = false;
		
		//store we want 
		o.availableStoreNames = new string[]{OpenIAB_Android.STORE_GOOGLE,OpenIAB_iOS.STORE};
		o.availableStoreNames = new string[]{OpenIAB_Android.STORE_GOOGLE};
		//if we find more than one we use this strategy
		o.prefferedStoreNames = new string[] { OpenIAB_Android.STORE_GOOGLE};
		//if we find one or more than we use this strategy
		o.storeSearchStrategy = SearchStrategy.INSTALLER_THEN_BEST_FIT;
		// Purchases are verified only for stores with a key in storeKeys, which here is the Google
		// store with GOOGLE_PUBLIC_KEY.
		o.verifyMode = OptionsVerifyMode.VERIFY_ONLY_KNOWN;
		//add key to dictionary
		o.storeKeys.Add(OpenIAB_Android.STORE_GOOGLE, GOOGLE_PUBLIC_KEY);
    
		
		//init on our billing service
		OpenIAB.init(o);


    }    

    #region Event Handlers

    /// <summary>
    /// Entry point of the load chain: a successful billing check requests details for every SKU,
    /// and OnQueryInventorySucceededEvent handles the reply.
    /// </summary>
    private void OnBillingSupportedEvent()
	{
		Log("Billing Supported Event Triggered, quering inventory...");
		// A SKU left out of this list gets no IAPProduct from the query, so GetIAPProducatBySKU
		// would return an unfilled value for it.
		OpenIAB.queryInventory(new string[]{
		    SKU_CYRATIA_MEGA_PACK,
		    SKU_CYRATIA_PACK,
		    SKU_STARTER_DEAL,

		    SKU_QUICK_FIX,
		    SKU_LOCAL_CLUB,
		    SKU_NATIONAL_FUND,

		    SKU_WORLD_DOMINATOR,
		    SKU_CYRATIA_PRESIDENT,
		    SKU_CHAMPIONS_PACK,

		    SKU_LEGEND_RONALDINHO,
		    SKU_LEGEND_PUYOL,
		    SKU_LEGEND_PEP,
		    SKU_LEGEND_STOICHKOV,
		    SKU_LEGEND_RIVALDO,
		    SKU_LEGEND_KOEMAN,

		    SKU_STARTER_PACK,
		    SKU_CYRATIA_MEGA_DEAL,
		    SKU_COLLECTOR_PACK,
		    SKU_EURO_PACK,
            SKU_TEN_GIFT_CARDS
		});
	}

	/// <summary>
	/// Only logs. IsReady stays false, so RestoreAndroid later returns at once.
	/// </summary>
	private void OnBillingNotSupportedEvent(string error)
	{
		Log("Billing NOT Supported Event Triggered, error: "+error);
	}
	
	/// <summary>
	/// Turns the query reply into IAPProduct fields, then stores the inventory and marks the class
	/// ready.
	/// </summary>
	private void OnQueryInventorySucceededEvent(Inventory i)
	{
		Log("Query Inventory Success!");
		// Each available SKU is matched to its field. A SKU the store returns that is not in the
		// chain is only logged, and a field whose SKU is missing from the reply keeps its earlier
		// value.
		foreach (SkuDetails item in i.GetAllAvailableSkus()) {
			if (item.Sku == SKU_QUICK_FIX) {
				Product_QUICK_FIX = new IAPProduct(item);
			} else if (item.Sku == SKU_LOCAL_CLUB) {
				Product_LOCAL_CLUB = new IAPProduct(item);
			} else if (item.Sku == SKU_NATIONAL_FUND) {
				Product_NATIONAL_FUND = new IAPProduct(item);
			} else if (item.Sku == SKU_WORLD_DOMINATOR) {
				Product_WORLD_DOMINATOR = new IAPProduct(item);
			} else if (item.Sku == SKU_CYRATIA_MEGA_PACK) {
				Product_CYRATIA_MEGA_PACK = new IAPProduct(item);
			} else if (item.Sku == SKU_CYRATIA_PACK) {
				Product_CYRATIA_PACK = new IAPProduct(item);
			} else if (item.Sku == SKU_STARTER_DEAL) {
				Product_STARTER_DEAL = new IAPProduct(item);
			} else if (item.Sku == SKU_CYRATIA_PRESIDENT) {
				Product_CYRATIA_PRESIDENT = new IAPProduct(item);
			} else if (item.Sku == SKU_CHAMPIONS_PACK) {
				Product_CHAMPIONS_PACK = new IAPProduct(item);
			} else if (item.Sku == SKU_LEGEND_RONALDINHO) {
				Product_LEGEND_RONALDINHO = new IAPProduct(item);
			} else if (item.Sku == SKU_LEGEND_PUYOL) {
				Product_LEGEND_PUYOL = new IAPProduct(item);
			} else if (item.Sku == SKU_LEGEND_PEP) {
				Product_LEGEND_PEP = new IAPProduct(item);
			} else if (item.Sku == SKU_LEGEND_STOICHKOV) {
				Product_LEGEND_STOICHKOV = new IAPProduct(item);
			} else if (item.Sku == SKU_LEGEND_RIVALDO) {
				Product_LEGEND_RIVALDO = new IAPProduct(item);
			} else if (item.Sku == SKU_LEGEND_KOEMAN) {
				Product_LEGEND_KOEMAN = new IAPProduct(item);
			} else if (item.Sku == SKU_STARTER_PACK) {
				Product_STARTER_PACK = new IAPProduct(item);
			} else if (item.Sku == SKU_CYRATIA_MEGA_DEAL) {
				Product_CYRATIA_MEGA_DEAL = new IAPProduct(item);
			} else if (item.Sku == SKU_COLLECTOR_PACK) {
				Product_COLLECTOR_PACK = new IAPProduct(item);
			} else if (item.Sku == SKU_EURO_PACK) {
				Product_EURO_PACK = new IAPProduct(item);
			} else if (item.Sku == SKU_TEN_GIFT_CARDS) {
				Product_TEN_GIFT_CARDS = new IAPProduct(item);
			}
			Log("Item Found: " + item.Sku + " curency code: " + item.CurrencyCode + " price: " + item.Price);

		}


		// Set only after every product is assigned, so code that checks IsReady sees a full
		// catalog and a non-null myInventory.
		IsReady = true;
		myInventory = i;
	}

    #region Restore For Android

    /// <summary>
    /// Restores from the cached inventory without a new store call. Each owned legend SKU maps to a
    /// player ID (for example legend_puyol to 12) and is recorded with its perks. Pending purchases
    /// of the listed coin SKUs are then consumed. Apart from the mega pack, which also sets
    /// DAO.CYRATIAMegaDealBought, this second loop credits no coins.
    /// </summary>
    public void RestoreAndroid()    {        if (!IsReady)            return;        foreach (string item in myInventory.GetAllOwnedSkus())        {	        if(item == SKU_LEGEND_RONALDINHO)	        {		        AddPlayerToPurchased(19);		        updateLegendPlayerPerks(19);	        }	        else if(item == SKU_LEGEND_PUYOL)	        {		        AddPlayerToPurchased(12);		        updateLegendPlayerPerks(12);	        }	        else if (item == SKU_LEGEND_PEP)	        {		        AddPlayerToPurchased(14);		        updateLegendPlayerPerks(14);	        }	        else if (item == SKU_LEGEND_STOICHKOV)	        {		        AddPlayerToPurchased(15);		        updateLegendPlayerPerks(15);	        }	        else if (item == SKU_LEGEND_RIVALDO)	        {		        AddPlayerToPurchased(20);		        updateLegendPlayerPerks(20);	        }	        else if (item == SKU_LEGEND_KOEMAN)	        {		        AddPlayerToPurchased(17);		        updateLegendPlayerPerks(17);	        }        }        foreach (Purchase p in myInventory.GetAllPurchases())        {            if (p.Sku == SKU_QUICK_FIX)            {                OpenIAB.consumeProduct(p);            }            else if (p.Sku == SKU_LOCAL_CLUB)            {                OpenIAB.consumeProduct(p);            }            else if (p.Sku == SKU_NATIONAL_FUND)            {                OpenIAB.consumeProduct(p);            }            else if (p.Sku == SKU_WORLD_DOMINATOR)            {                OpenIAB.consumeProduct(p);            }            else if (p.Sku == SKU_CYRATIA_PRESIDENT)            {                OpenIAB.consumeProduct(p);            }            else if (p.Sku == SKU_CHAMPIONS_PACK)            {                OpenIAB.consumeProduct(p);            }            else if (p.Sku == SKU_CYRATIA_MEGA_PACK)            {                DAO.CYRATIAMegaDealBought = true;                OpenIAB.consumeProduct(p);            }            else if (p.Sku == SKU_CYRATIA_PACK)            {                OpenIAB.consumeProduct(p);            }        }

        // Shows the success panel no matter what the loops found, including an inventory with no
        // owned SKUs.
        OnRestoreSuccess();
    }

    #endregion

    private void OnQueryInventoryFailedEvent(string error)
	{
		Log ("Query Inventory Failed, error: " + error);
	}
	
	/// <summary>
	/// Handles a completed purchase in this order: result panel, analytics, attribution report, a
	/// reward based on the SKU, listeners, paying-user state, queued ad callbacks and consumption.
	/// </summary>
	private void OnPurchaseSucceededEvent(Purchase p)
	{
		Log("Purchase "+p.Sku+" success!");
        CrossSceneUIHandler.Instance.iapMessage.ShowResult("success");
        LOCKED = false;

        // IAPPoints counts earlier purchases and is only incremented further down, so zero or less
        // marks the first purchase. With IAPPoints at 2, the event instead logs "Total Purchases:
        // 3".
        if (DAO.IAPPoints <= 0)
        {
			UnitedAnalytics.LogEvent ("First IAP made in game", p.Sku, UserData.Instance.userType.ToString(), DAO.NumOfPurchasedPlayers);
        }
        else
        {
			UnitedAnalytics.LogEvent ("IAP made", p.Sku, 
				"Total Purchases: " + (DAO.IAPPoints + 1), 
				DAO.NumOfPurchasedPlayers);
        }

		// If the catalog did not load this SKU, the report gets whatever the field holds (or a new
		// empty IAPProduct for unknown SKUs).
		AppsFlyerManager._.ReportIAP (GetIAPProducatBySKU (p.Sku));

        // Each coin SKU credits its fixed amount through OnCoinsPurchased. For example, quick_fix
        // adds Pack_1_Value, 30000, to DAO.TotalCoinsCollected.
        if (p.Sku == SKU_QUICK_FIX)
        {
            OnCoinsPurchased(Pack_1_Value, p.Sku);
            OpenIAB.consumeProduct(p);   
        }
        else if (p.Sku == SKU_LOCAL_CLUB)
        {
            OnCoinsPurchased(Pack_2_Value, p.Sku);
            OpenIAB.consumeProduct(p);   
        }
        else if (p.Sku == SKU_NATIONAL_FUND)
        {
            OnCoinsPurchased(Pack_3_Value, p.Sku);
            OpenIAB.consumeProduct(p);   
        }
        else if (p.Sku == SKU_WORLD_DOMINATOR)
        {
            OnCoinsPurchased(Pack_4_Value, p.Sku);
            OpenIAB.consumeProduct(p);   
        }
        else if (p.Sku == SKU_CYRATIA_PRESIDENT)
        {
            OnCoinsPurchased(Pack_5_Value, p.Sku);
            OpenIAB.consumeProduct(p);   
        }
        else if (p.Sku == SKU_CHAMPIONS_PACK)
        {
            OnCoinsPurchased(Pack_6_Value, p.Sku);
            OpenIAB.consumeProduct(p);   
        }
        else if (p.Sku == SKU_CYRATIA_MEGA_PACK)
        {
            // Besides the coins, the mega pack sets a persistent flag that RestoreAndroid also
            // sets when it consumes this SKU.
            OnCoinsPurchased(Pack_fcbmega_Value, p.Sku);
            DAO.CYRATIAMegaDealBought = true;
            OpenIAB.consumeProduct(p);   
        }
        else if (p.Sku == SKU_CYRATIA_PACK)
        {
            OnCoinsPurchased(Pack_cyratia_Value, p.Sku);
            OpenIAB.consumeProduct(p);   
        }
        else if (p.Sku == SKU_STARTER_DEAL)
        {
            // Besides the coins, the starter deal reports an achievement and sets
            // DAO.StarterPackBought, then logs a conversion event.
            NativeSocial._.ReportAchievment ("YOUR_STARTER_ACHIEVEMENT_ID");
            OnCoinsPurchased(Pack_starter_Value, p.Sku);
            OpenIAB.consumeProduct(p);  
            DAO.StarterPackBought = true;
			UnitedAnalytics.LogEvent ("Buy starter pop up", "IAP Made", UserData.Instance.userType.ToString());
        }//LEGENDS
		else
		{
			
				// The bundle SKUs get an empty branch here. Any other SKU, including an unknown
				// one, goes to OnLegendPurchased, which grants a player only for the six legend
				// SKUs.
				if( p.Sku == SKU_STARTER_PACK
				|| p.Sku == SKU_CYRATIA_MEGA_DEAL
				|| p.Sku == SKU_COLLECTOR_PACK
				|| p.Sku == SKU_EURO_PACK
                || p.Sku == SKU_TEN_GIFT_CARDS
				){}else
			{OnLegendPurchased(p.Sku);}
           
         }


		// Listeners run after the built-in reward and before IAPPoints is incremented, so during
		// the callback DAO.IAPPoints does not yet count this purchase.
		if(AdditionalIAPCallback!=null)
			AdditionalIAPCallback(p.Sku);

        // Every successful purchase marks the user as paying, whatever the SKU.
        UserData.UpdateUserType(UserData.UserType.PAYING_USER);
        DAO.IAPPoints += 1;

        ProcessAdModuleCallBacks();

        OpenIAB.consumeProduct(p);
	}

    /// <summary>
    /// Runs each queued ad action once, in the order it was queued, then empties the list so the
    /// next purchase does not run it again.
    /// </summary>
    private void ProcessAdModuleCallBacks()
    {
        Log("Checking AdModule Callbacks...");
        foreach (AdCTA mCTA in AdModuleCallBacks)
        {
            mCTA.Invoke();
            Log("Invoking " + mCTA.CTAType + " Param: " + mCTA.Param);
        }
        AdModuleCallBacks.Clear();
    }

    /// <summary>
    /// Resets the UI and drops queued ad callbacks, so an action queued before a failed attempt
    /// never fires later.
    /// </summary>
    private void OnPurchaseFailedEvent(int code, string message)
	{
        CrossSceneUIHandler.Instance.iapMessage.ShowResult("failed");	
		LOCKED = false;
		Log("Purchase failed! error code: " + code + " error messgae: " + message);

        if(AdModuleCallBacks!=null)
            AdModuleCallBacks.Clear();
	}
	
	private void OnConsumeSucceededEvent(Purchase p)
	{
		Log ("Consume " + p.Sku + " success!");
	}
	
	private void OnConsumeFailedEvent(string error)
	{
		Log ("Consume failed, error: " + error);
	}
	
	/// <summary>
	/// Also called directly at the end of RestoreAndroid, so the store event and the local restore
	/// show the same panel.
	/// </summary>
	private void OnRestoreSuccess()
	{
		CrossSceneUIHandler.Instance.iapMessage.ShowResult("success");
		Log ("Transaction Restore Successfully completed");
	}
	
	private void OnRestoreFailed(string error)
	{
		CrossSceneUIHandler.Instance.iapMessage.ShowResult("failed");
		Log ("Error Restoring Transaction: " + error);
	}
	
	/// <summary>
	/// Every restored SKU goes to the legend path. SKUs outside the six legends only update the
	/// analytics counters and DAO.IsLegendPurchased.
	/// </summary>
	private void OnTransactionRestored(string sku)
	{	
		Log ("Transaction Restored: " + sku);

		OnLegendPurchased (sku);
	}

	#endregion

	/// <summary>
	/// Maps a SKU string to the product loaded by the catalog query. The comparison is exact and
	/// case-sensitive.
	/// </summary>
	public IAPProduct GetIAPProducatBySKU(string sku)
	{
		if (sku == SKU_QUICK_FIX) {
			return Product_QUICK_FIX;
		}else if (sku == SKU_LOCAL_CLUB) {
			return Product_LOCAL_CLUB;
		}else if (sku == SKU_NATIONAL_FUND) {
			return Product_NATIONAL_FUND;
		}else if (sku == SKU_WORLD_DOMINATOR) {
			return Product_WORLD_DOMINATOR;
		}else if (sku == SKU_CYRATIA_MEGA_PACK) {
			return Product_CYRATIA_MEGA_PACK;
		}else if (sku == SKU_CYRATIA_PACK) {
			return Product_CYRATIA_PACK;
		}else if (sku == SKU_STARTER_DEAL) {
			return Product_STARTER_DEAL;
		}else if (sku == SKU_CYRATIA_PRESIDENT) {
			return Product_CYRATIA_PRESIDENT;
		}else if (sku == SKU_CHAMPIONS_PACK) {
			return Product_CHAMPIONS_PACK;
		}else if (sku == SKU_LEGEND_RONALDINHO) {
			return Product_LEGEND_RONALDINHO;
		}else if (sku == SKU_LEGEND_PUYOL) {
			return Product_LEGEND_PUYOL;
		}else if (sku == SKU_LEGEND_PEP) {
			return Product_LEGEND_PEP;
		}else if (sku == SKU_LEGEND_STOICHKOV) {
			return Product_LEGEND_STOICHKOV;
		}else if (sku == SKU_LEGEND_RIVALDO) {
			return Product_LEGEND_RIVALDO;
		}else if (sku == SKU_LEGEND_KOEMAN) {
			return Product_LEGEND_KOEMAN;
		}else if (sku == SKU_STARTER_PACK) {
			return Product_STARTER_PACK;
		}else if (sku == SKU_CYRATIA_MEGA_DEAL) {
			return Product_CYRATIA_MEGA_DEAL;
		}else if (sku == SKU_COLLECTOR_PACK) {
			return Product_COLLECTOR_PACK;
		}else if (sku == SKU_EURO_PACK) {
			return Product_EURO_PACK;
		}else if (sku == SKU_TEN_GIFT_CARDS) {
			return Product_TEN_GIFT_CARDS;
		}

		// For an unrecognised SKU, callers receive a new, unfilled IAPProduct instead of one of
		// the fields.
		return new IAPProduct ();
	}

    /// <summary>
    /// Shows the status panel before RestoreAndroid runs. If IsReady is false, RestoreAndroid
    /// returns early and no result is shown.
    /// </summary>
    public void OnRestorePurchasesClicked()
	{
		Log ("Restore Transaction Clicked");
        OpenIAPStatus();

        RestoreAndroid();

        Debug.Log("dev________ trying to restore Purchases on android");


	}
	/// <summary>
	/// Credits the coins, records the deposit when a SKU is given, refreshes the coin display,
	/// plays the purchase sound, saves and closes the store.
	/// </summary>
	private void OnCoinsPurchased(int amount,string sku)
	{
        DAO.TotalCoinsCollected += amount;
		// Passing string.Empty credits the coins but skips the BI wallet deposit record.
		if (sku != string.Empty) {
			BI._.Wallet_Deposit (amount, sku, "CYRATIA Coins", string.Empty, string.Empty, sku);
		}

        CrossSceneUIHandler.Instance.UpdateCoinsAmount();
        AudioManager.Instance.OnPurchase();
		// Saves right after the credit, so the added coins are stored before the store UI closes.
		DAO.Instance.LOCAL.SaveAll (true);
        CrossSceneUIHandler.Instance.hideStore();
    }

	/// <summary>
	/// Grants a legend player. It first sets the legend flag and the BI counters for any SKU; only
	/// then does the game state pick the path.
	/// </summary>
	private void OnLegendPurchased(string sku)
	{
        DAO.IsLegendPurchased = true;
        BI._.Inventory_Upgrade(30, "Player Energy", "Player Bought", sku);
		BI._.Inventory_Upgrade (1, "Player Level", "Player Bought", sku);
		BI._.Inventory_Upgrade (1, "Player ", "IAP", sku);

        int playerID= -1;

        // In the locker room the Bench object handles the unlock, and this method maps no ID and
        // does not call AddPlayerToPurchased.
        if (GameManager.curentGameState == GameManager.GameState.LOCKER_ROOM)
        {
			Bench.instance.OnLegendPurchaseSuccess ();
			BI._.Inventory_Increase ("Locker Room IAP", sku, sku);
        }
        else
        {
            // Same SKU-to-ID table as RestoreAndroid; the two must stay in step. For example,
            // legend_rivaldo maps to 20.
            switch (sku)
            {
                case IAP.SKU_LEGEND_KOEMAN:
                    playerID = 17;
                    break;
                case IAP.SKU_LEGEND_PEP:
                    playerID = 14;
                    break;
                case IAP.SKU_LEGEND_PUYOL:
                    playerID = 12;
                    break;
                case IAP.SKU_LEGEND_RIVALDO:
                    playerID = 20;
                    break;
                case IAP.SKU_LEGEND_RONALDINHO:
                    playerID = 19;
                    break;
                case IAP.SKU_LEGEND_STOICHKOV:
                    playerID = 15;
                    break;
            }

            // An unknown SKU leaves playerID at -1, so nothing is added and the rank score is not
            // recalculated.
            if (playerID > 0)
            {
				AddPlayerToPurchased (playerID);
				GameManager.Instance.HandleRankScoreChange ();
                updateLegendPlayerPerks(playerID);
            }
        }
	}
	
	/// <summary>
	/// Writes the fixed three-perk setup for a legend ID, each perk at value "3", and saves it
	/// under that ID. An ID not in the table is stored with the perks PlayerData starts with.
	/// </summary>
	public void updateLegendPlayerPerks(int playerID)
    {
        // Starts from a new Player, so any stored data for this ID is replaced, not merged, once
        // SetPlayerData runs.
        PlayerData legend = new PlayerData(playerID, new Player());

        if (playerID == 12)
        {
            // Perk values are passed as strings, so 3 + "" becomes "3".
            legend.Perk_1 = new Perk(Perk.PerkType.ENERGY_FIEND.ToString(), 3 + "");
            legend.Perk_2 = new Perk(Perk.PerkType.EXELLENT_FITNESS.ToString(), 3 + "");
            legend.Perk_3 = new Perk(Perk.PerkType.FANS_FAVORITE.ToString(), 3 + "");            
        }
        else if (playerID == 19)
        {
            legend.Perk_1 = new Perk(Perk.PerkType.GAMBLER.ToString(), 3 + "");
            legend.Perk_2 = new Perk(Perk.PerkType.JUMPER.ToString(), 3 + "");
            legend.Perk_3 = new Perk(Perk.PerkType.FANS_FAVORITE.ToString(), 3 + "");
        }
        else if (playerID == 14)
        {
            legend.Perk_1 = new Perk(Perk.PerkType.MANAGER.ToString(), 3 + "");
            legend.Perk_2 = new Perk(Perk.PerkType.MAGNETIC.ToString(), 3 + "");
            legend.Perk_3 = new Perk(Perk.PerkType.EXELLENT_FITNESS.ToString(), 3 + "");
        }
        else if (playerID == 17)
        {
            legend.Perk_1 = new Perk(Perk.PerkType.ENERGY_FIEND.ToString(), 3 + "");
            legend.Perk_2 = new Perk(Perk.PerkType.DODGER.ToString(), 3 + "");
            legend.Perk_3 = new Perk(Perk.PerkType.MAGNETIC.ToString(), 3 + "");
        }
        else if (playerID == 20)
        {
            legend.Perk_1 = new Perk(Perk.PerkType.MAGNETIC.ToString(), 3 + "");
            legend.Perk_2 = new Perk(Perk.PerkType.GAMBLER.ToString(), 3 + "");
            legend.Perk_3 = new Perk(Perk.PerkType.FANS_FAVORITE.ToString(), 3 + "");
        }
        else if (playerID == 15)
        {
            legend.Perk_1 = new Perk(Perk.PerkType.DODGER.ToString(), 3 + "");
            legend.Perk_2 = new Perk(Perk.PerkType.EXELLENT_FITNESS.ToString(), 3 + "");
            legend.Perk_3 = new Perk(Perk.PerkType.FANS_FAVORITE.ToString(), 3 + "");
        }

		// The player record is stored in its encoded form from mEncode, keyed by the numeric ID.
		DAO.SetPlayerData(playerID, legend.mEncode());

		DAO.Instance.LOCAL.SaveAll(true);
    }	

	/// <summary>
	/// Adds the ID to DAO.PurchasedPlayers, a string of IDs each followed by "|". With "12|"
	/// stored, adding 19 gives "12|19|".
	/// </summary>
	private void AddPlayerToPurchased(int id)
	{

		// The ownership check keeps an ID from being added twice when restore and purchase both
		// grant the same legend.
		if (!DAO.Instance.IsPlayerAllReadyPurchased (id.ToString ()))
		{
			DAO.PurchasedPlayers = DAO.PurchasedPlayers + id + "|";
			DAO.Instance.LOCAL.SaveAll(true);
		}
	}

    /// <summary>
    /// Drops every listener at once, including ones added by other objects.
    /// </summary>
    public void ClearAdditionalIAPCallback()
    {
        AdditionalIAPCallback = null;
    }

	#region Click Handlers

	/// <summary>
	/// Purchase flow: request the SKU with an empty developer payload, then show the waiting panel.
	/// The outcome arrives later through OnPurchaseSucceededEvent or OnPurchaseFailedEvent.
	/// </summary>
	public void OnQuickFixClicked()
	{

		LOCKED = true;
		OpenIAB.purchaseProduct(SKU_QUICK_FIX, "");
        OpenIAPStatus();
	}

	public void OnLocalClubClicked()
	{

		LOCKED = true;
		OpenIAB.purchaseProduct(SKU_LOCAL_CLUB, "");
        OpenIAPStatus();
	}

	public void OnNationalFundClicked()
	{

		LOCKED = true;
		OpenIAB.purchaseProduct(SKU_NATIONAL_FUND, "");
        OpenIAPStatus();
	}

	public void OnWorldDominatorClicked()
	{

		OpenIAB.purchaseProduct(SKU_WORLD_DOMINATOR, "");
        OpenIAPStatus();
	}

	public void OnCyratiaPresidentClicked()
	{

		OpenIAB.purchaseProduct(SKU_CYRATIA_PRESIDENT, "");
        OpenIAPStatus();
	}

	public void OnChampionsPackClicked()
	{

		OpenIAB.purchaseProduct(SKU_CHAMPIONS_PACK, "");
        OpenIAPStatus();
	}

	public void OnStarterPackClicked()
	{
		LOCKED = true;
		OpenIAB.purchaseProduct(SKU_STARTER_DEAL, "");
        OpenIAPStatus();
	}

	public void OnCYRATIAPackClicked()
	{
		
		LOCKED = true;
		OpenIAB.purchaseProduct(SKU_CYRATIA_PACK, "");
        OpenIAPStatus();
	}

	public void OnEuroPackClicked()
	{
		
		LOCKED = true;
		OpenIAB.purchaseProduct(SKU_EURO_PACK, "");
        OpenIAPStatus();
	}

	public void OnCYRATIAMegaPackClicked()
	{
		LOCKED = true;
		OpenIAB.purchaseProduct(SKU_CYRATIA_MEGA_PACK, "");
        OpenIAPStatus();
	}


	public void OnPuyolClciked()
	{
		LOCKED = true;
		OpenIAB.purchaseProduct(SKU_LEGEND_PUYOL, "");		
        OpenIAPStatus();
	}

	public void OnRonaldinhoClciked()
	{
		LOCKED = true;
        OpenIAB.purchaseProduct(SKU_LEGEND_RONALDINHO, "");
        OpenIAPStatus();
	}

	public void OnPepClciked()
	{
		LOCKED = true;
		OpenIAB.purchaseProduct(SKU_LEGEND_PEP, "");
        OpenIAPStatus();
	}

	public void OnStoichkovClciked()
	{
		LOCKED = true;
		OpenIAB.purchaseProduct(SKU_LEGEND_STOICHKOV, "");
        OpenIAPStatus();
	}

	public void OnRivaldoClciked()
	{
		LOCKED = true;
		OpenIAB.purchaseProduct(SKU_LEGEND_RIVALDO, "");
        OpenIAPStatus();
	}

	public void OnKoemanClciked()
	{
		LOCKED = true;
		OpenIAB.purchaseProduct(SKU_LEGEND_KOEMAN, "");
        OpenIAPStatus();
	}
	#endregion




    /// <summary>
    /// Opens the shared in-progress panel. The purchase and restore handlers later replace it
    /// through ShowResult.
    /// </summary>
    public void OpenIAPStatus()
    {
        CrossSceneUIHandler.Instance.iapMessage.Show();
    }

}
