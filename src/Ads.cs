using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using Facebook.Unity;
using Assets.Scripts.GameplayScripts;

/// <summary>
/// Flow: country code, then the ads request, then filter by country, then pick an ad per placement
/// and show it once its image has loaded.
/// </summary>
public class Ads : MonoBehaviour
{
    // hosts
    private const string LIVE_DATA_URL_BASE = "https://data.example/data/get.php?data=ads";  // live server
    private const string STAGING_DATA_URL_BASE = "https://staging.example/data/get.php?data=ads";  // staging server
    private const string LOCAL_DATA_URL_BASE = "http://local.example/data/get.php?data=ads";  // local server
    private const string IP_INFO_URL = "http://api.ipinfodb.com/v3/ip-country/?key=YOUR_IPINFODB_API_KEY&format=json";

    /// <summary>
    /// Set in Awake; the last instance to wake wins, so only one should exist in a scene.
    /// </summary>
    public static Ads _;

    private WWW ajax;
    private string ADS_URL;

    // for internal calculation.
    private List<Ad> TMPAds;
    private Ad TMPAd;
    private JSONNode TMP_JSONNode;
    private bool IsMatch;

    // raw data.
    public List<Ad> ads;

    // current ad to show.
    public Ad CurrentAd;

    // current placement we are on.
    public string CurrentPlacement;

    // user country code to show ads from this country.
    public string CountryCode;

    // bool to show that ads are loaded and initialized.
    public bool Initialized;

    void Awake()
    {
        _ = this;
    }

    public static void Log(string msg) {
        // Logging is silent until AppSettings exists and DEBUG is on.
        if(AppSettings._ == null || !AppSettings._.DEBUG)
            return;
        Debug.Log("Ads Module | " + msg);
    }

    // should be called from somewhere to init the process
    public void Init()
    {
        TMPAds = new List<Ad>();
        GetCountryCode();
    }

    // set the url hosts
    void SetHosts()
    {
        // The local server overrides both staging and live; debug mode picks staging.
        if (!AppSettings._.LOAD_DATA_FROM_LOCAL_SERVER)
        {
            if (DAO.IsInDebugMode)
            {
                ADS_URL = STAGING_DATA_URL_BASE;
            }
            else
            {
                ADS_URL = LIVE_DATA_URL_BASE;
            }
        }
        else
        {
            ADS_URL = LOCAL_DATA_URL_BASE;
        }

        // add the cc and language to the data server url.
        ADS_URL += "&cc=" + CountryCode + "&lang=" + DAO.AppLanguage;
    }

    void GetCountryCode() {
	    // "WW" means no stored country yet, so it is looked up by IP; any other stored value skips
	    // the lookup.
	    if (DAO.CountryCode != "WW")
        {
            CountryCode = DAO.CountryCode;
            OnCountryCodeReady();
        }
        else
        {
            StartCoroutine(GetCountryCodeAjax());
        }
    }

    IEnumerator GetCountryCodeAjax()
    {
        ajax = new WWW(IP_INFO_URL);
        while (!ajax.isDone)
        {
            yield return null;
        }

        if (ajax.error == null)
        {
            // A reply without a countryCode field (the service's error status) leaves the country
            // unknown ("WW"), so the next Init looks it up again.
            CountryCode = JSON.Parse(ajax.text)["countryCode"].Value;
            if (CountryCode == string.Empty)
                CountryCode = "WW";
            OnCountryCodeReady();
			Log ("country code ajax recieved: " + CountryCode);
        }
        else
        {
			// On error the chain stops here: no ads load and Initialized stays false until Init is
			// called again.
			Log ("Country Code Ajax Error: " + ajax.error);
        }
    }

    IEnumerator GetAdsSetup()
    {
		Log ("Calling Ads AJAX from: " + ADS_URL);
		ajax = new WWW (ADS_URL);
		while (!ajax.isDone) {
			yield return null;
		}

		if (ajax.error == null) {
			Log ("Ads Recieved: " + ajax.text);
			OnAdsDataReady(ajax.text);
		} else {
			Log ("Ajax Error: " + ajax.error);
		}
    }

    void OnCountryCodeReady() {
        // Stores the code so the next Init skips the IP lookup.
        DAO.CountryCode = CountryCode;
        SetHosts();
        StartCoroutine(GetAdsSetup());
    }

    void OnAdsDataReady(string ads_setup) {
        // parse all the data to ad array of all ads.
        TMP_JSONNode = JSON.Parse(ads_setup);
        ads = new List<Ad>();
        for (int i = 0; i < TMP_JSONNode.Count; i++)
        {
            // each ad from JSON
            TMPAd = new Ad(TMP_JSONNode[i]);

            // add it only if country codes include user country code.
            if (TMPAd.countries.Contains(CountryCode) || TMPAd.countries.Count == 0)
            {
                ads.Add(TMPAd);
            }
        }
        Initialized = true;
        // Shows a menu ad right away, even if the menu was already handled before loading
        // finished.
        OnMainMenu();
    }

    // from list of ads, filter this list to the ads that should be shown in the current situation
    // those qualified ads should be put in the temporary list.
    // from this list we should filter again based on ads with min priority number
    // and the chosen ad saved in current ad to be shown.
    private void FindAd()
    {
        // cleare ads that were filtered in previous call to FindAd()
        TMPAd = null;

        if (TMPAds != null)
        {
            TMPAds.Clear();
        }
        else
        {
            TMPAds = new List<Ad>();
        }

        CurrentAd = null;
        // An ad qualifies only if it lists the current placement, its interval has passed, and all
        // its conditions hold; an empty condition list qualifies.
        foreach (Ad ad in ads)
        {
            IsMatch = true;
            if (ad.Placements.Contains(CurrentPlacement) && ad.CanBeShown()) {
                foreach (AdCondition condition in ad.Conditions)
                {
                    IsMatch = condition.IsTrue();

                    // if one of the conditions is not true - we will break,
                    if (!IsMatch)
                        break;
                }
            } else {
                IsMatch = false;
            }

            // if all conditions are true and this ad fits to the current placement,
            // add this ad to the temporary list.
            if (IsMatch)
            {
                TMPAds.Add(ad);
            }
        }

		Debug.Log ("dana______________ TMPAds.Count " + TMPAds.Count);

        if (TMPAds.Count == 0)
        {
			Debug.Log ("dana______________ TMPAds.Count - TMPAds.Count == 0" + TMPAds.Count);
            return;
        }

        // The lowest Priority number wins; on a tie the earliest ad in server order is kept, since
        // only a strictly lower value replaces it.
        TMPAd = TMPAds[0];
        // now from the temporary list - find the ad to show by its priority
        if (TMPAds.Count > 1)
        {
            foreach (Ad ad in TMPAds)
            {
                if (ad.Priority < TMPAd.Priority) {
                    TMPAd = ad;
                }
            }
        }

        CurrentAd = TMPAd;
    }

    public void OnMainMenu() {
        // Before loading finishes, the main menu starts the whole load chain, unless one is on its
        // way; it ends by calling this method again.
        if (!Initialized) {
            if (ajax == null || ajax.isDone)
                Init();
            return;
        }

		CurrentPlacement = "MENU";
		FindAd ();
		if (CurrentAd != null) {
			StartCoroutine (PrepareAdAndShow (CurrentAd));
		}
    }

    public void OnBench() {
        // The bench does not start loading; it simply shows nothing until ads are ready.
        if (!Initialized)
            return;

        CurrentPlacement = "BENCH";
		FindAd ();
		if (CurrentAd != null) {
			StartCoroutine(PrepareAdAndShow(CurrentAd));
		}
    }

	/// <summary>
	/// The image is fetched on every show, and replaces (destroys) the one of the last show; on
	/// failure the ad is skipped and not marked as shown, so its interval does not start.
	/// </summary>
	public IEnumerator PrepareAdAndShow(Ad ad){
		WWW www = new WWW(ad.ImageUrl);
		while (!www.isDone) {
			yield return null;
		}
		if (www.error != null) {
			Debug.Log ("dana_________________ ad wont shoe - NO INTERNET");
		} else
        {
            if (ad.ImageTexture != null)
                Destroy(ad.ImageTexture);
            ad.ImageTexture = www.texture;
			ad.Show ();
			Debug.Log ("dana_________________ ad sould be shown");
		}
		www.Dispose();
	}

    public void OnAdClicked() {
        // Throws if no ad is current, for example after OnAdClosed.
        CurrentAd.OnClicked();
    }

    public void OnAdClosed() {
        CurrentAd = null;
        CrossSceneUIHandler.Instance.hideGenericAd();
    }
}

[Serializable]
public class Ad {
    public string Title;
    public string CancelTXT;
    public string CATTXT;
    public string ImageUrl;
    public string PromoTXT;
    public string HashName;
    public string IAPPrice;
    public Texture ImageTexture;
    public string IAPSKU;
    public int Interval;
    public int Priority;

    public List<string> countries;
    public List<string> Placements;
    public List<AdCTA> CTAs;
    public List<AdCondition> Conditions;

    public Ad(JSONNode _ad) {
        Title = DAO.Language.GetString(_ad["Title"].Value);
        CATTXT = DAO.Language.GetString(_ad["CTA_TXT"].Value);
        PromoTXT = DAO.Language.GetString(_ad["Text"].Value);
        if (_ad["CANCEL_TXT"].Value != string.Empty)
        {
            CancelTXT = DAO.Language.GetString(_ad["CANCEL_TXT"].Value);
        }
        else {
            CancelTXT = string.Empty;
        }
        ImageUrl = _ad["Image"].Value;
        Interval = _ad["Interval"].AsInt;
        Priority = _ad["Priority"].AsInt;
        // A stable key from title and image URL, used as the PlayerPrefs key for the last-shown
        // time; ads with the same title and image share one interval.
        HashName = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(Title + ImageUrl));

        // add countries
        countries = new List<string>();
        for (int i = 0; i < _ad["Country"].Count; i++) {
            countries.Add(_ad["Country"][i].Value);
        }

        // add CTAs
        CTAs = new List<AdCTA>();
        for (int i = 0; i < _ad["CTA"].Count; i++) {
            CTAs.Add(new AdCTA(_ad["CTA"][i]));
        }

        // add Conditions
        Conditions = new List<AdCondition>();
        for (int i = 0; i < _ad["Conditions"].Count; i++)
        {
            Conditions.Add(new AdCondition(_ad["Conditions"][i]));
        }

        // add Placements
        Placements = new List<string>();
        for (int i = 0; i < _ad["Placement"].Count; i++)
        {
            Placements.Add(_ad["Placement"][i].Value);
        }

        // set the IAP Label while the data is loading.
		foreach (AdCTA cta in CTAs) {
			if (cta.CTAType == AdCTA.Types.TRIGGER_IAP){
				IAPSKU = cta.Param;
				IAPProduct curIAPProd = IAP.Instance.GetIAPProducatBySKU(IAPSKU);
				IAPPrice = curIAPProd.GetPriceLabel();
				break;
			}
		}
    }

    public void Show() {
        // Placement and game state must agree, since the state can change while the image loads; a
        // skipped show is not recorded.
        if (Ads._.CurrentPlacement == "BENCH" && GameManager.curentGameState != GameManager.GameState.LOCKER_ROOM)
        {
            return;
        }

        if (Ads._.CurrentPlacement == "MENU" && GameManager.curentGameState != GameManager.GameState.MAIN_MENU)
        {
            return;
        }

        // Recording the time here starts the Interval wait used by CanBeShown.
        PlayerPrefs.SetString(HashName, DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture));
        CrossSceneUIHandler.Instance.showGennericAd(this);
    }

    /// <summary>
    /// Interval is in minutes; for example, shown at 10:00 with Interval 30, the ad qualifies again
    /// at 10:30. Interval 0 or below always qualifies.
    /// </summary>
    public bool CanBeShown() {
        if (!PlayerPrefs.HasKey(HashName))
            return true;

        // Show saves the time in the invariant culture, so it parses whatever the device's culture.
        return (DateTime.Now - DateTime.Parse(PlayerPrefs.GetString(HashName), System.Globalization.CultureInfo.InvariantCulture)).TotalMinutes >= Interval;
    }

    public void OnClicked() {
		// check if there is an IAP call back ...
		bool hasIAPCB = false;
        // being used if the CTA is remove coins for lower bench player, lowering from main app currency instead of previous system of coins to buy the player.
        int coinsToRemove = 0;

        // check if it's a player purchase from the bench...
        for (int i = 0; i < CTAs.Count; i++)
        {
            if(CTAs[i].CTAType == AdCTA.Types.PLAYER_TO_BENCH)
            {
                continue;
            }
            else if (CTAs[i].CTAType == AdCTA.Types.REMOVE_X_COINS)
            {
                // With several remove-coins CTAs, only the last one's amount is checked here,
                // though all of them run later.
                coinsToRemove = int.Parse(CTAs[i].Param);
            }
        }

        // Without enough coins the coin store opens and no CTA runs; the ad stays current.
        if (coinsToRemove > DAO.TotalCoinsCollected)
        {
            CrossSceneUIHandler.Instance.showStore(CrossSceneUIHandler.ShopStates.COINS);
            return;
        }

        int index = 0;
		for (; index < CTAs.Count; index++) {
			if (CTAs [index].CTAType == AdCTA.Types.TRIGGER_IAP) {
				hasIAPCB = true;
				break; 
			}
		}
        
		// we will not run call backs here
        // when IAP is success, ads class will call the calback in IAP module
		if (hasIAPCB) {
			AdCTA cta = CTAs [index];
			// This removes the IAP entry from the ad's own list, so a second tap on this ad runs
			// no purchase.
			CTAs.RemoveAt (index);
			IAP.Instance.AdModuleCallBacks = CTAs;
			// invoke only the call back of IAP
			cta.Invoke ();
		} else {
			// run all call backs (if it's not IAP).
			foreach (AdCTA cta in CTAs)
            {
				cta.Invoke ();
			}
		}
        
        // The ad closes right after the tap, whatever the CTAs did.
        Ads._.OnAdClosed();
    }
}

[Serializable]
public class AdCTA {
    public Types CTAType;
    public string Param;

    public AdCTA(JSONNode cta) {
        // Unknown codes leave the defaults, ADD_X_COINS with a null Param, which int.Parse then
        // rejects on Invoke. An empty code means add coins.
        switch (cta[0].Value) {
            case "AXC" : CTAType = Types.ADD_X_COINS;
                Param = cta[1].Value;
                break;
            case "AXG": CTAType = Types.ADD_X_GIFTCARDS;
                Param = cta[1].Value;
                break;
            case "IAP": CTAType = Types.TRIGGER_IAP;
                Param = cta[1].Value;
                break;
            case "TRU": CTAType = Types.TRIGGER_RATEUS;
                break;
			case "": CTAType = Types.ADD_X_COINS;
                Param = cta[1].Value;
                break;
            case "AXX2": CTAType = Types.ADD_X_X2;
                Param = cta[1].Value;
                break;
            case "AXM": CTAType = Types.ADD_X_MAGNETS;
                Param = cta[1].Value;
                break;
            case "AXGM": CTAType = Types.ADD_X_GODMODE;
                Param = cta[1].Value;
                break;
            case "AXED": CTAType = Types.ADD_X_ENERGYDRINKS;
                Param = cta[1].Value;
                break;
            case "TIF": CTAType = Types.TRIGGER_INVITEFRIEND;
                break;
            case "RXC": CTAType = Types.REMOVE_X_COINS;
                Param = cta[1].Value;
                break;
            case "URL": CTAType = Types.OPEN_URL;
                Param = cta[1].Value;
                break;
            case "CFB": CTAType = Types.TRIGGER_FB_LOGIN;
                break;
            case "PTB": CTAType = Types.PLAYER_TO_BENCH;
                Param = cta[1].Value;
                break;
        }
    }

    /// <summary>
    /// Most cases save right away so a grant survives the app closing.
    /// </summary>
    public void Invoke() {
        switch (CTAType) {
            case Types.ADD_X_COINS:
                DAO.TotalCoinsCollected += int.Parse(Param);
                // The number shown to UpdateMultiCoinsAmount is always 10, whatever amount was
                // granted.
                CrossSceneUIHandler.Instance.UpdateMultiCoinsAmount(10);
                BI._.Wallet_Deposit(int.Parse(Param),"Ads Module Prize", "CYRATIA Coins", String.Empty, String.Empty, String.Empty);
                DAO.Instance.LOCAL.SaveAll(true);
                break;
            case Types.ADD_X_ENERGYDRINKS:
                DAO.TotalMedikKitsCollected += int.Parse(Param);
                DAO.Instance.LOCAL.SaveAll(true);
                break;
            case Types.ADD_X_GIFTCARDS:
                DAO.TotalGiftCardsCollected += int.Parse(Param);
                if (GameManager.curentGameState == GameManager.GameState.MAIN_MENU)
                {
                    CardsScrn_Actions.instance.UpdateGiftCardsCount();
                }
                DAO.Instance.LOCAL.SaveAll(true);
                break;
            // Godmode adds to the energy drink count, and energy drinks add to the medikit count.
            case Types.ADD_X_GODMODE:
                DAO.TotalEnergyDrinksCollected += int.Parse(Param);
                DAO.Instance.LOCAL.SaveAll(true);
                break;
            case Types.ADD_X_MAGNETS:
                DAO.TotalMagnetsCollected += int.Parse(Param);
                DAO.Instance.LOCAL.SaveAll(true);
                break;
            case Types.ADD_X_X2:
                DAO.TotalX2CoinsCollected += int.Parse(Param);
                DAO.Instance.LOCAL.SaveAll(true);
                break;
            case Types.OPEN_URL:
                Application.OpenURL(Param);
                DAO.Instance.LOCAL.SaveAll(true);
                break;
            case Types.REMOVE_X_COINS:
                // The balance was checked against this amount in OnClicked before any CTA runs.
                DAO.TotalCoinsCollected -= int.Parse(Param);
                CrossSceneUIHandler.Instance.UpdateCoinsAmount();
                BI._.Wallet_Withdraw(int.Parse(Param), "Ad Module Price", "CYRATIA Coins", String.Empty, String.Empty, String.Empty);
                DAO.Instance.LOCAL.SaveAll(true);
                break;
            case Types.TRIGGER_IAP:
                IAP.Instance.OpenIAPStatus();
                OnePF.OpenIAB.purchaseProduct(Param, String.Empty);
                break;
            case Types.TRIGGER_INVITEFRIEND:
                CrossSceneUIHandler.Instance.ShowFriendChooseScreen (FriendChooseScreen.ScreenStates.INVITE_FRIENDS);
                break;
            case Types.TRIGGER_FB_LOGIN:
                FBModule.Instance.Login ();
                break;
            case Types.TRIGGER_RATEUS:
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.rundash");
                break;
            case Types.PLAYER_TO_BENCH:
                {
                    // Already owned players are skipped, so they are not granted or logged twice.
                    if (!DAO.Instance.IsPlayerAllReadyPurchased(Param.Trim()))
                    {
                        // PurchasedPlayers is a list ending in "|"; the split below drops empty
                        // entries.
                        DAO.PurchasedPlayers += Param + "|";
                        DAO.Instance.LOCAL.SaveAll(true);

                            // This fallback name is kept only if no PlayerStructure has a matching
                            // PlayerID.
                            string playerName = "Arda Turan";
                            foreach (PlayerStructure ps in PrefabManager.instanse.PlayerStructures)
                        {
                            if (ps.PlayerID.ToString() == Param)
                                playerName = ps.PlayerName;
                        }

                            BI._.Inventory_Upgrade(1, "Player ", "Bench", playerName);
                        string[] tmp = DAO.PurchasedPlayers.Split(DAO.char_separator, StringSplitOptions.RemoveEmptyEntries);
						UnitedAnalytics.LogEvent ("Player bought " + tmp.Length.ToString (), "buy", UserData.Instance.userType.ToString(), DAO.PlayTimeInMinutes);
                    }
                }
                break;
        }
    }
    
    public enum Types { 
        ADD_X_COINS, ADD_X_GIFTCARDS, TRIGGER_IAP,
        TRIGGER_RATEUS, ADD_X_X2, ADD_X_MAGNETS,
        ADD_X_GODMODE, ADD_X_ENERGYDRINKS, TRIGGER_INVITEFRIEND,
        REMOVE_X_COINS, OPEN_URL, TRIGGER_FB_LOGIN, PLAYER_TO_BENCH
    };
}

[Serializable]
public class AdCondition {
    public Types type;
    public bool TheBool;
    public string Param;

    public AdCondition(JSONNode cond) {
        // Unknown codes leave type at its default, MIN_PLAYTIME, which compares against Param.
        this.TheBool = cond[1].AsBool;
        this.Param = cond[2].Value;
        switch (cond[0].Value)
        {
            case "MINPT": type = Types.MIN_PLAYTIME;
                break;
            case "MAXPT": type = Types.MAX_PLAYTIME;
                break;
            case "UT": type = Types.USER_TYPE;
                break;
            case "COA": type = Types.COINS_AMOUNT;
                break;
            case "IFB": type = Types.IS_CONNECTED_TO_FB;
                break;
            case "ISP": type = Types.IS_STARTERPACK_PURCHASED;
                break;
            case "ILP": type = Types.IS_LEGEND_PURCHASED;
                break;
            case "IPP": type = Types.IS_SPECIFIC_PLAYER_PURCHASED;
                break;
        }
    }

    // return if the condition is true or false
    public bool IsTrue() {
        switch (type)
        {
            case Types.COINS_AMOUNT:
                // TheBool picks the direction: true needs at least Param coins, false needs fewer.
                if (TheBool)
                    return DAO.TotalCoinsCollected >= int.Parse(Param);
                else
                    return DAO.TotalCoinsCollected < int.Parse(Param);

            case Types.IS_CONNECTED_TO_FB:
                if (TheBool)
                    return FB.IsLoggedIn;
                else
                    return !FB.IsLoggedIn;

            case Types.IS_LEGEND_PURCHASED:
                if (TheBool)
                    return DAO.IsLegendPurchased;
                else
                    return !DAO.IsLegendPurchased;

            case Types.IS_SPECIFIC_PLAYER_PURCHASED:
                bool contains = DAO.Instance.IsPlayerAllReadyPurchased(Param.Trim());
                if (TheBool)
                    return contains;
                else
                    return !contains;

            case Types.IS_STARTERPACK_PURCHASED:
                if (TheBool)
                    return DAO.StarterPackBought;
                else
                    return !DAO.StarterPackBought;

            // Both playtime bounds are strict and ignore TheBool; for Param 10, MAX needs under 10
            // minutes and MIN needs over 10.
            case Types.MAX_PLAYTIME:
                return DAO.PlayTimeInMinutes < int.Parse(Param);

            case Types.MIN_PLAYTIME:
                return DAO.PlayTimeInMinutes > int.Parse(Param);

            case Types.USER_TYPE:
                {
                    UserData.UserType UT;
                    // Any unrecognised user type counts as NEW_USER. Ranking depends on the enum's
                    // declaration order.
                    if ("PAYING_USER" == Param.ToUpper())
                        UT = UserData.UserType.PAYING_USER;
                    else if ("ENGAGED_A" == Param.ToUpper())
                        UT = UserData.UserType.ENGAGED_A;
                    else if ("ENGAGED_B" == Param.ToUpper())
                        UT = UserData.UserType.ENGAGED_B;
                    else
                        UT = UserData.UserType.NEW_USER;

                    if (TheBool)
                        return UserData.Instance.userType >= UT;
                    else
                        return UserData.Instance.userType < UT;
                }
            default:
                return false;
        }


    }
    public enum Types
    {
        MIN_PLAYTIME, MAX_PLAYTIME, USER_TYPE,
        COINS_AMOUNT, IS_CONNECTED_TO_FB,
        IS_STARTERPACK_PURCHASED, IS_LEGEND_PURCHASED,
        IS_SPECIFIC_PLAYER_PURCHASED
    };
}
