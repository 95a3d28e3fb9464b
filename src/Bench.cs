/*
 * Runs the locker-room bench. Saved players sit in a row of cells along x, a camera moves one cell
 * per swipe, and a preview state lets players for sale walk into the empty cell at the right end.
 * Start builds the first cell, seats each id stored in DAO.PurchasedPlayers and then plays the
 * camera intro; the shared swiping flag blocks input during the intro and during each move or
 * purchase. A purchase charges coins (or goes through IAP for some players), plays a timed
 * contract sequence in a coroutine, and then OnPlayerBuyGeneral2 returns to bench state and
 * refreshes prices, while OnPlayerBuyGeneral1 records the player and grows the bench by one cell.
 * Perk buys and upgrades charge coins against the selected bench player and leave the glow effect
 * to PerkGlowFX.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// This class implements the behavior for the locker / preview / perk scene.
/// </summary>
public class Bench : MonoBehaviour
{


	// Static reference for easy access of this class:
	public static Bench instance;



    // Bench related vars:
    private Vector3 newCellPosition;
	private Vector3 plusBtnPosition;
    private Vector3 currentCameraPosition;
    /// <summary>
    /// Shared destination for camera moves; several coroutines overwrite it, so the input entry
    /// points check swiping before they start a move.
    /// </summary>
    private Vector3 targetCameraPosition;
    /// <summary>
    /// One bench width left of the bench origin, set in Start; the extra cell placed there is the
    /// one reached as currentCell 0.
    /// </summary>
    private Vector3 additionPlusCellPosition;
    /// <summary>
    /// Scratch vector used to change only the x of cameraOriginalPosition.
    /// </summary>
    private Vector3 voz;
	private int playerToAdd = 1;
	/// <summary>
	/// Number of cells built, including the empty cell at the right end while the bench is not
	/// full; with N seated players below the limit it equals N + 1, so 3 players give 4.
	/// </summary>
	public int cellCount = 1;
	/// <summary>
	/// 1-based cell the camera faces: cellCount is the empty end cell and 0 is the extra cell left
	/// of cell 1.
	/// </summary>
	public int currentCell = 1; 
    /// <summary>
    /// Cell limit: once the player in cell 21 is seated, no further cell is built and fullPlayers
    /// is set.
    /// </summary>
    private int maxSits = 21;
    /// <summary>
    /// Spacing between cell centres along x, and also the camera step for one swipe.
    /// </summary>
    private float benchWidth = .85f;
	/// <summary>
	/// Spawn point for new and previewed players; its x moves one bench width each time a seat is
	/// added, in step with the end cell.
	/// </summary>
	private Vector3 newPlayerPosition = new Vector3 (0f, 0f, -7.9f);
    private Vector3 newPlayerScale = new Vector3(1, 1, 1);
    private Quaternion newPlayerRotation = Quaternion.Euler(0, -180, 0);

    /// <summary>
    /// BENCH lets swipes move the camera between cells; PREVIEW sends them to SwipePlayerPreview to
    /// cycle through players for sale.
    /// </summary>
    public BenchState benchState;
    public GameObject playerChooseScreen;
	public GameObject addBtn;
	public GameObject[] cellPrefabs;
	private GameObject newPlayer;
    private GameObject currentPreviewPlayer;
	public  GameObject currentBenchPlayer;
	/// <summary>
	/// Holds the newest cell, the empty one at the right end; new and previewed players are
	/// parented to it or its temp player child.
	/// </summary>
	private GameObject cell;
	/// <summary>
	/// Extra cell at additionPlusCellPosition, created the first time cellCount passes 2 and hidden
	/// when the bench fills.
	/// </summary>
	private GameObject cellExtra;
	public GameObject myCamera;
	public GameObject playerToBuyInfo; 
	public GameObject playerTapBtn;
	public GameObject homeBtn;
    public GameObject CancelBtn;
    public GameObject starGlowParent;

    /// <summary>
    /// True once the cell limit is reached; hides the go-to-plus control and makes StartBackToPlus
    /// return at once.
    /// </summary>
    private bool fullPlayers = false;
	/// <summary>
	/// Set to true during the time that something is swiping
	/// </summary>
	public bool swiping = false;
    public bool inPreselectdRunMode = false;
    /// <summary>
    /// True while the extra cell exists and is shown; it lets a left swipe go from cell 1 to cell
    /// 0.
    /// </summary>
    public bool additionCell;
	/// <summary>
	/// Set by TapOnPlayer when the selected player stands; OnPlayerSit clears it instead of running
	/// its normal sit handling.
	/// </summary>
	public bool playerIsStanding = false;
	/// <summary>
	/// Raised by TapOnPlayer and lowered again at the end of OnPlayerSit.
	/// </summary>
	public bool playingAnim = false;
    /// <summary>
    /// True from Start until CameraStartAnimation finishes; OnPlayerSit skips its control updates
    /// while it is set.
    /// </summary>
    public bool startAnimation;
    /// <summary>
    /// When set, CheckTutorialPopups still logs the locker-room step but shows none of its popups.
    /// </summary>
    public bool tutPopupsDisabled;

    public Vector3 PlayerPositionInCell;
    /// <summary>
    /// Price of the next regular player, taken from DAO for the current count of purchased players
    /// and refreshed by UpdatePlayerPrices.
    /// </summary>
    public int CurrentPlayerPrice;
    /// <summary>
    /// Position in playersToBuyCards of the player being previewed; preview swipes wrap it around
    /// both ends.
    /// </summary>
    public int currentPlayerCardIndex;
    public Image GoBTNImage;
    public Text GoBTNText;
    public Color GoBTNPositiveColor;
    public Color GoBTNNegativeColor;
    public GameObject PlayerCardsParent;
    public GameObject motionBlurPlane;
    public Animator motionPlaneAnim;
    public Transform playersCardsContent;
    public Transform cameraOriginalPosition;
    /// <summary>
    /// Player component of the last created or previewed player; many methods read it, so it refers
    /// to whichever of them ran most recently.
    /// </summary>
    private Player np;
    private WaitForSeconds _wfs_0_75;
    private WaitForEndOfFrame _weof;

    public GameObject previewCancelBtn;
    /// <summary>
    /// Set by a successful perk buy or upgrade and cleared by PerkGlowFX, so the glow plays once
    /// per purchase.
    /// </summary>
    private bool perkBought;
    public Color sparksColor;
    public Transform sparkTransform1;
    public Transform sparkTransform2;
    public Transform sparkTransform3;
    public Transform sparkTransform4;
    public Transform sparkTransform5;

    /// <summary>
    /// Seated players in the order they were added; seat lookups compare placeInBench rather than
    /// the list index.
    /// </summary>
    public List<GameObject> playersOnBench = new List<GameObject>(); 
	/// <summary>
	/// Carousel of PlayerId cards taken from the children of playersCardsContent; rebuilt from
	/// those cards and cleared when a preview ends or a purchase completes.
	/// </summary>
	public List<PlayerId> playersToBuyCards = new List<PlayerId>();

    /// <summary>
    /// How far short of the player price the coins may be for the third-player popup in
    /// CheckTutorialPopups.
    /// </summary>
    private int minCoinsAmountToThirdPlayer = 500;
    /// <summary>
    /// One 0.25 s wait shared by every gap between sparkle bursts.
    /// </summary>
    private WaitForSeconds waitPerkSparksFX = new WaitForSeconds(0.25f);
    public enum BenchState{BENCH, PREVIEW}

	/// <summary>
	/// Writes only when AppSettings._ exists and its DEBUG flag is on; the null test comes first in
	/// the ||, so DEBUG is never read on a missing object.
	/// </summary>
	public static void Log(string msg)
	{
		if(AppSettings._ == null || !AppSettings._.DEBUG)
			return;
		Debug.Log("Bench | " + msg);
	}


	void Awake ()
	{
        // Each bench that wakes overwrites the static reference with itself.
        instance = this;
        PlayerPositionInCell = new Vector3(0, -.2f, -.9f);
        // A pending tutorial run starts with no purchased players: the stored list is emptied and
        // saved at once, and the home button is hidden.
        if (Tutorial.IsNeedToShowTutorialRun)
        {
            DAO.PurchasedPlayers = string.Empty;
            DAO.Instance.LOCAL.SaveAll(true);
            homeBtn.SetActive(false);
        }
        // Priced after the possible wipe above, so a tutorial run is priced as for zero purchased
        // players.
        CurrentPlayerPrice = DAO.GetPlayersPrice(GetNumOfPurchasedPlayers());
    }

	
	void Start ()
	{
        // startAnimation and swiping stay true until CameraStartAnimation finishes, so sit
        // handling and swipe input wait for the intro to end.
        startAnimation = true;
        swiping = true;
        // The choose screen stays active until CameraStartAnimation hides it after its first 0.5
        // s.
        playerChooseScreen.SetActive(true);
        PlayerChooseScrn_Actions.instance.CreatePlayersIdsList();

        // The end cell starts at the bench origin; newCellPosition then follows each new end cell
        // as players are seated.
        newCellPosition = transform.position;
        additionPlusCellPosition = transform.position;
        additionPlusCellPosition.x -= benchWidth;

        // Order matters: seating a player parents it to cell, so the first cell must exist before
        // InstantiatePurchasedPlayers runs.
        CreateFirstCell();
        InstantiatePurchasedPlayers();

        // All navigation controls start hidden; CameraStartAnimation shows the ones that apply
        // when the intro ends.
        playerTapBtn.SetActive(false);
        LockerRoom_Actions.instance.LeftArrow(false);
        LockerRoom_Actions.instance.RightArrow(false);
        LockerRoom_Actions.instance.GoToPlusToggle(false);
        // Coin achievements are checked against the balance each time the scene starts.
        CheckCoinsCollected();
        Ads._.OnBench();
    }

	public void CreateFirstCell()
	{
		// Guard against building past the limit; with the field defaults cellCount is 1 here, so
		// the first cell is built at startup.
		if (cellCount == maxSits)
			return;

		cell = Instantiate(cellPrefabs[0], transform.position, transform.rotation) as GameObject;
		cell.transform.parent = transform;
		cell.transform.position = newCellPosition;
        // The first cell gets number 1 and sits at newCellPosition, which is still the bench
        // origin.
        cell.GetComponent<CellOrginaizer>().cellNumber = cellCount;
    }

	/// <summary>
	/// Linear search by PlayerID; with no match it falls back to the first seated player, so it
	/// returns a player as long as the list is not empty.
	/// </summary>
	public GameObject GetPlayerOnBenchByPlayerId(int id)
	{
		foreach (GameObject player in playersOnBench) 
		{
			if (player.GetComponent<Player> ().PlayerID == id)
				return player;
		}

		return playersOnBench [0];
	}

	// Initialize purchased players from save
	public void InstantiatePurchasedPlayers()
	{
        // With no saved players the intro runs without a selected player and ends with the add
        // button and tutorial pointer shown.
        if (DAO.PurchasedPlayers.Length <= 0)
        {
            StartCoroutine(CameraStartAnimation(false));
            return;
        }

        // Ids are seated in stored order, so seats follow purchase order; each call fills the end
        // cell and builds the next empty one.
        string[] stringArr = DAO.PurchasedPlayers.Split(DAO.char_separator, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < stringArr.Length; i++)
        {
            AddNewPlayerImideately(int.Parse(stringArr[i]));
        }
        
        // The selected player is the one PrefabManager has chosen, or the first seated player if
        // that id is not on the bench.
        currentBenchPlayer = GetPlayerOnBenchByPlayerId(PrefabManager.instanse.chosenPlayer.PlayerID);
        PlayerDataUIScreen.Instance.SetViewWithCurrentPlayer();

        // The camera's rest point keeps its y and z but takes the x of the selected player's cell,
        // so the intro ends facing that seat.
        voz = cameraOriginalPosition.position;
        voz.x = currentBenchPlayer.transform.parent.position.x;
        cameraOriginalPosition.position= voz;
        // currentCell becomes the selected player's seat, matching where the camera comes to rest.
        currentCell = currentBenchPlayer.GetComponent<Player>().placeInBench;
        
        PrefabManager.instanse.ChoosePlayer(currentBenchPlayer.GetComponent<Player>().PlayerID);

		currentCameraPosition = myCamera.transform.position;
        // The intro starts over the empty end cell when there are fewer than six cells, otherwise
        // at x 5; with 3 players cellCount is 4, so the camera starts over cell 4 and glides to
        // the selected seat.
        if (cellCount < 6)
        {
            currentCameraPosition.x = newCellPosition.x;
        }
        else
        {
            currentCameraPosition.x = 5f;
        }
		myCamera.transform.position = currentCameraPosition;
        StartCoroutine(CameraStartAnimation(true));
    }

	/// <summary>
	/// Seats a saved player at once, without walking in or the contract sequence. placeInBench
	/// takes cellCount before it is raised, so the first player gets seat 1 and cellCount then
	/// becomes 2.
	/// </summary>
	public void AddNewPlayerImideately(int playerId)
	{
		newPlayer = Instantiate(PrefabManager.instanse.BenchPlayerPrefab, newPlayerPosition, newPlayerRotation) as GameObject;
		newPlayer.transform.parent = cell.transform;
		np = newPlayer.GetComponent<Player>();
        np.SetPlayerStructure(playerId);
        np.placeInBench = cellCount;
        np.data.UpdateHealthCondition();
        np.Sit(true);
        np.ChangeWalkSpeed(false);
		playersOnBench.Add (newPlayer);
		
		// An occupied cell hides its shirt01 child and, for a legend, turns on the cell's star
		// effect.
		cell.transform.FindChild("shirt01").gameObject.SetActive (false);
        if (np.playerStructure.isLedgend)
            cell.GetComponent<CellOrginaizer>().ledgentStarsFX.SetActive(true);

        // Below the limit a new empty cell is built one bench width to the right and numbered with
        // the raised count, and the spawn point moves with it.
        if (cellCount < maxSits)
        {
            newCellPosition.x += benchWidth;
            cell = Instantiate(cellPrefabs[0], transform.position, transform.rotation) as GameObject;
            cell.transform.parent = transform;
            cell.transform.position = newCellPosition;
            cellCount++;
            cell.GetComponent<CellOrginaizer>().cellNumber = cellCount;
            plusBtnPosition.x += benchWidth;
            newPlayerPosition.x += benchWidth;
            // When cellCount first passes 2, which happens as the second player is seated, the
            // extra cell left of cell 1 is built once.
            if (cellCount > 2 && !additionCell)
            {
                cellExtra = Instantiate(cellPrefabs[0], transform.position, transform.rotation) as GameObject;
                cellExtra.transform.parent = transform;
                cellExtra.transform.position = additionPlusCellPosition;
                additionCell = true;
            }
        }
        else
        {
            // At the limit the bench is marked full, the add and go-to-plus controls are hidden
            // and the extra cell is switched off, so cell 0 can no longer be reached.
            fullPlayers = true;
            LockerRoom_Actions.instance.AddBtnAnimation(false);
            LockerRoom_Actions.instance.GoToPlusToggle(false);
            cellExtra.SetActive(false);
            additionCell = false;
        }
        // The seated id is taken off the choose screen's list, with the screen active during the
        // call and left inactive afterwards.
        playerChooseScreen.SetActive(true);
        PlayerChooseScrn_Actions.instance.RemovePlayerId(playerId);
        playerChooseScreen.SetActive(false);
    }

	// Add a new player
	public void AddPlayer(int playerNum)
	{
 		// Input stays locked through the contract sequence; OnPlayerSit releases it once the new
 		// player sits after the intro has ended.
 		swiping = true;
		PrefabManager.instanse.ChoosePlayer (playerNum);
        
        // The player spawns at newPlayerPosition and walks into the empty end cell; ContractSigned
        // seats it 3.8 s later (1.5 + 1.0 + 1.3).
        newPlayer = Instantiate(PrefabManager.instanse.BenchPlayerPrefab, newPlayerPosition, newPlayerRotation) as GameObject;
        newPlayer.transform.localScale = newPlayerScale;
        newPlayer.transform.parent = cell.transform;
		np = newPlayer.GetComponent<Player> ();
        np.SetPlayerStructure(playerNum);
        np.placeInBench = cellCount;
        np.WalkIn(false);

        StartCoroutine(ContractSigned());
	}

    // when buying from preivew
    public void BuyPlayerFromPreveiw(bool isIAP)
    {
        // The previewed player moves from the cell's temp player holder to the cell itself, and
        // its seat is currentCell, which BringPlayerToPreview set to cellCount.
        newPlayer.transform.parent = cell.transform;
        np = newPlayer.GetComponent<Player>();
        np.placeInBench = currentCell;
        np.Yesss();
        np.Sit(false);
        np.ChangeWalkSpeed(false);
        playersOnBench.Add(newPlayer);

        currentBenchPlayer = newPlayer;
        PrefabManager.instanse.ChoosePlayer(currentBenchPlayer.GetComponent<Player>().PlayerID);

        OnPlayerBuyGeneral2();

        // playersOnBench already includes the new player here, so the counts are the new bench
        // size: the third player bought reports the 3-player achievement and the twelfth the
        // 12-player one.
        if (playersOnBench.Count == 1)
            UnitedAnalytics.LogEvent("First player picked ", "purchased", np.name);
        else if (playersOnBench.Count == 3)
            NativeSocial._.ReportAchievment("YOUR_ACHIEVEMENT_ID_SQUAD_ROOKIE");
        else if (playersOnBench.Count == 10)
            NativeSocial._.ReportAchievment("YOUR_ACHIEVEMENT_ID_SQUAD_CHAMPION");
        else if (playersOnBench.Count == 12)
            NativeSocial._.ReportAchievment("YOUR_ACHIEVEMENT_ID_TWELVE_PLAYERS");

        if (np.playerStructure.isLedgend)
            NativeSocial._.ReportAchievment("YOUR_ACHIEVEMENT_ID_LEGENDARY");

        if (np.PlayerID == 23)
            NativeSocial._.ReportAchievment("YOUR_ACHIEVEMENT_ID_PLAYER_23");

        BI._.Inventory_Increase("Locker Room", np.playerName);
    }

    // Contract sign event (time, effects) preview version
    private IEnumerator ContractSignedPreview(bool isIAP = false)
    {
        // Hides the swipe hint, price card and go-to-plus control, waits 0.2 s before the contract
        // clip and 2.3 s more before seating the player, 2.5 s in all; the caller has already set
        // swiping, which stays true throughout.
        LockerRoom_Actions.instance.SwipingHand(false);
        LockerRoom_Actions.instance.PlayerToBuyCardAnimToggle(false);
        LockerRoom_Actions.instance.GoToPlusToggle(false);

        yield return new WaitForSeconds(0.2f);
        LockerRoom_Actions.instance.ContractAnim();
        yield return new WaitForSeconds(2.3f);

        previewCancelBtn.SetActive(false);
        BuyPlayerFromPreveiw(isIAP);
	}

	// Contract sign event (time, effects)
	private  IEnumerator ContractSigned()
	{
        // Waits 1.5 s, plays the contract clip, then waits 2.3 s more before the player celebrates
        // and sits; the seat number was already set in AddPlayer.
        yield return new WaitForSeconds (1.5f);
        LockerRoom_Actions.instance.ContractAnim();
        yield return new WaitForSeconds (1.0f);

        yield return new WaitForSeconds (1.3f);
		np.Yesss();
		np.Sit(false);
		// The player joins playersOnBench only now, so seat lookups during the wait do not find
		// it.
		playersOnBench.Add (newPlayer);
        
        currentBenchPlayer = newPlayer;

        OnPlayerBuyGeneral2();
    }

    // When a new player sit 
	public void OnPlayerSit()
	{
        // A sit that follows a tap-to-stand only clears playerIsStanding; the full handling below
        // runs for every other sit.
        if (playerIsStanding)
        {
            playerIsStanding = false;
        }
        else
        {
            // During the intro the controls are left for CameraStartAnimation to show, but fitness
            // is still refreshed below.
            if (!startAnimation)
            {
                if (currentBenchPlayer != null)
                {
                    LockerRoom_Actions.instance.PlayerInfoAnim(true);
                    LockerRoom_Actions.instance.PlayerInfoSwapAnim(true);
                }
                playerTapBtn.SetActive(true);

                if (!fullPlayers)
                    LockerRoom_Actions.instance.GoToPlusToggle(true);
                else
                    LockerRoom_Actions.instance.GoToPlusToggle(false);

                LockerRoom_Actions.instance.RunBtnAnim(true);

                swiping = false;

                if (IsNeedToShowRateUsPopup)
                    LockerRoom_Actions.instance.ShowRateUsPopup();
            }
            // Needs currentBenchPlayer to be set, as it is read without a null check.
            CheckFitnessOfSelectedPlayer();

            // Any such sit ends preview state and tells GM_Input that the preview is over.
            if (benchState == BenchState.PREVIEW)
            {
                benchState = BenchState.BENCH;
                GM_Input._.PlayerPreview = false;
            }
        }

		playingAnim = false;
	}

    /// <summary>
    /// Looks up the card whose prefab index matches; if several match the last one wins, and if
    /// none matches currentPlayerCardIndex keeps its old value.
    /// </summary>
    public void WatchPlayerInfo(int index, bool mirror)
    {
        swiping = true;

        foreach (PlayerId playerId in playersToBuyCards)
        {
            if (playerId.PlayerPrefabIndex == index)
                currentPlayerCardIndex = playersToBuyCards.IndexOf(playerId);
        }

        PreviewPlayerEnter(index, mirror);

        LockerRoom_Actions.instance.GoToPlusToggle(false);
    }

    private void PreviewPlayerEnter(int index, bool mirror)
    {
        PrefabManager.instanse.ChoosePlayer(index);

        // Builds a walking copy of the player under the end cell's temp player child, so a
        // purchase can later move it onto the cell itself.
        newPlayer = Instantiate(PrefabManager.instanse.BenchPlayerPrefab, newPlayerPosition, newPlayerRotation) as GameObject;
        
        np = newPlayer.GetComponent<Player>();
        np.SetPlayerStructure(index);
        newPlayer.transform.localScale = newPlayerScale;

        newPlayer.transform.parent = cell.transform.Find("temp player").transform;
        np.ChangeWalkSpeed(true);
        np.standType = 2;
        np.WalkIn(mirror);
        LockerRoom_Actions.instance.GoToPlusToggle(false);

        // The end cell's legend stars follow the previewed player, so swiping from a legend to a
        // regular player turns them off.
        if (np.playerStructure.isLedgend)
            cell.GetComponent<CellOrginaizer>().ledgentStarsFX.SetActive(true);
        else
            cell.GetComponent<CellOrginaizer>().ledgentStarsFX.SetActive(false);
    }

    /// <summary>
    /// Finishes a preview entrance: shows the price card and cancel button, destroys the player
    /// that walked out on the last swipe, and releases input.
    /// </summary>
    public void StandIdle()
    {
        PlayerToBuyInfoUIScreen.Instance.SetViewFromChoosenPlayer();
        LockerRoom_Actions.instance.PlayerToBuyCardAnimToggle(true);
        previewCancelBtn.SetActive(true);

        if (!fullPlayers)
            LockerRoom_Actions.instance.GoToPlusToggle(true);
        else
            LockerRoom_Actions.instance.GoToPlusToggle(false);

        if (currentPreviewPlayer != null)
        {
            Destroy(currentPreviewPlayer);
        }

        LockerRoom_Actions.instance.TutorialRecruitBounce(true);

        swiping = false;
    }

    /// <summary>
    /// Clicking the card of the player already in preview only closes the choose screen; any other
    /// id swaps the previewed player.
    /// </summary>
    public void OnPlayerInfoClicked(int index)
	{
		ClosePlayerChooseScreen ();
        if (index == np.PlayerID)
            return;

        swiping = true;
		StartCoroutine (OnPlayerInfoClickedCoroutine (index));
	}

	private IEnumerator OnPlayerInfoClickedCoroutine(int index)
	{
        // The old player walks out for 1 s before it is destroyed, and the card list is rebuilt
        // from playersCardsContent so the new player's index is found against the current cards.
        yield return new WaitForSeconds(.25f);

        LockerRoom_Actions.instance.PlayerToBuyCardAnimToggle(false);
		np.WalkOut(true);
		yield return new WaitForSeconds( 1f);
		playersToBuyCards.Clear();
		Destroy(newPlayer);
		newPlayer = null;
		foreach (Transform playerCard in playersCardsContent)
		{
			playersToBuyCards.Add (playerCard.GetComponent<PlayerId> ());
		}

        WatchPlayerInfo(index, false);
    }

    /// <summary>
    /// Index 24 is charged the coach price and any other index CurrentPlayerPrice. With a price of
    /// 1000 and 800 coins the coin store opens; with 1200 coins, 1000 is deducted and 200 remain.
    /// </summary>
    public void OnPlayerBuyClicked(int index)
    {
        swiping = true;

        int price = CurrentPlayerPrice;

        if (index == 24)
            price = DAO.GetCoachPrice();

        if (price > DAO.TotalCoinsCollected)
        {
            CrossSceneUIHandler.Instance.showStore(CrossSceneUIHandler.ShopStates.COINS);
            IAP.AdditionalIAPCallback -= OnIAPMAdeAfterPlayerBuyClicked;
            IAP.AdditionalIAPCallback += OnIAPMAdeAfterPlayerBuyClicked;
        }
        else
        {
            DAO.TotalCoinsCollected -= price;
            CrossSceneUIHandler.Instance.UpdateCoinsAmount();

            LockerRoom_Actions.instance.PlayerChooseScrnAnim(false);
            LockerRoom_Actions.instance.AddBtnAnimation(false);

            AddPlayer(index);
        }
    }

    /// <summary>
    /// Hooked once however often the store opens, and unhooked on its first call, so a purchase
    /// logs one event.
    /// </summary>
    void OnIAPMAdeAfterPlayerBuyClicked(string sku)
    {
        IAP.AdditionalIAPCallback -= OnIAPMAdeAfterPlayerBuyClicked;
        UnitedAnalytics.LogEvent("IAP from players", sku, UserData.Instance.userType.ToString(), DAO.NumOfPurchasedPlayers);
    }

    void OnDestroy()
    {
        // A store closed without a purchase leaves no handler behind on a bench that is gone.
        IAP.AdditionalIAPCallback -= OnIAPMAdeAfterPlayerBuyClicked;
        IAP.AdditionalIAPCallback -= OnIAPMadeAfterPerkClicked;
    }

    /// <summary>
    /// Ignored while another action holds swiping; swiping is set before the contract sequence, so
    /// a second tap during it does nothing.
    /// </summary>
    public void OnPlayerBuyClickedFromPreview ()
	{
        if (swiping)
            return;

        // Six player ids are not sold for coins: each is handed to its own IAP.Instance method and
        // the coin logic below is skipped. OnLegendPurchaseSuccess runs the same contract sequence
        // without charging coins.
        if (np.PlayerID == 12)
        {
            IAP.Instance.OnPuyolClciked();
            return;
        }
        else if (np.PlayerID == 19)
        {
            IAP.Instance.OnRonaldinhoClciked();
            return;
        }
        else if (np.PlayerID == 15)
        {
            IAP.Instance.OnStoichkovClciked();
            return;
        }
        else if (np.PlayerID == 20)
        {
            IAP.Instance.OnRivaldoClciked();
            return;
        }
        else if (np.PlayerID == 17)
        {
            IAP.Instance.OnKoemanClciked();
            return;
        }
        else if (np.PlayerID == 14)
        {
            IAP.Instance.OnPepClciked();
            return;
        }

        int price = CurrentPlayerPrice;

        // playerNumber 0 is charged the coach price.
        if (np.playerNumber == 0)
            price = DAO.GetCoachPrice();

        if (price > DAO.TotalCoinsCollected)
        {
            CrossSceneUIHandler.Instance.showStore(CrossSceneUIHandler.ShopStates.COINS);
            IAP.AdditionalIAPCallback -= OnIAPMAdeAfterPlayerBuyClicked;
            IAP.AdditionalIAPCallback += OnIAPMAdeAfterPlayerBuyClicked;
        }
        else
        {
            swiping = true;
            DAO.TotalCoinsCollected -= price;
            if (np.playerNumber == 0)
                AppsFlyerManager._.ReportVirtualEconomy("Manager Bought", np.playerName, price.ToString(), "1");
            else
                AppsFlyerManager._.ReportVirtualEconomy("Players", np.playerName, price.ToString(), "1");

            // A zero price records no wallet withdrawal, but the three inventory events are still
            // sent.
            if (price > 0)
                BI._.Wallet_Withdraw(price, "Player Bought", np.playerName);
            BI._.Inventory_Upgrade(30, "Player Energy", "Player Bought", np.playerName);
            BI._.Inventory_Upgrade(1, "Player ", "Bench", np.playerName);
            BI._.Inventory_Upgrade(1, "Player Level", "Player Bought", np.playerName);
            AudioManager.Instance.OnLevelUp();

            // The coroutine runs on after this method returns, so the lines below run before the
            // player is seated.
            StartCoroutine(ContractSignedPreview());

            // The purchase is recorded, and the rank score counted, when the contract clip ends, so
            // DAO.NumOfPurchasedPlayers here is 0 for the free first player and 1 for the second.
            if (DAO.NumOfPurchasedPlayers == 1)
                BI._.Flow_FTUE(BI.FLOW_STEP.ACQUIRED_2ND_PLAYER);
            else if (DAO.NumOfPurchasedPlayers == 0)
                BI._.Flow_FTUE(BI.FLOW_STEP.BOUGHT_FREE_PLAYER);

            CrossSceneUIHandler.Instance.UpdateCoinsAmount();
        }
    }

    public void OnLegendPurchaseSuccess()
    {
        swiping = true;
        StartCoroutine(ContractSignedPreview(true));
    } 

	public void OpenPlayerChooseScreen ()
	{
        // Input stays locked while the choose screen is open; ClosePlayerChooseScreen releases it.
        LockerRoom_Actions.instance.PlayerChooseScrnAnim(true);
		swiping = true;
	}

	public void ClosePlayerChooseScreen()
	{
        LockerRoom_Actions.instance.PlayerChooseScrnAnim(false);
        swiping = false;
    }

    public void CancelPlayerPreview ()
	{
        // State returns to BENCH at once, so RemovePlayerToWatch takes its PREVIEW branch only if
        // preview is entered again during its 0.7 s wait.
        benchState = BenchState.BENCH;
		np.ChangeWalkSpeed (false);

        LockerRoom_Actions.instance.SwipingHand(false);
        LockerRoom_Actions.instance.TutorialRecruitBounce(false);
        LockerRoom_Actions.instance.GoToPlusToggle(false);

        StartCoroutine (RemovePlayerToWatch ());
        GM_Input._.PlayerPreview = false;
	}

	private IEnumerator RemovePlayerToWatch()
	{
        // The preview player walks out and is destroyed 1 s later, after the card list is cleared
        // and the add button shown again.
        LockerRoom_Actions.instance.PlayerToBuyCardAnimToggle(false);
        newPlayer.GetComponent<Player>().WalkOut(false);
        cell.GetComponent<CellOrginaizer>().ledgentStarsFX.SetActive(false);
        yield return new WaitForSeconds(.7f);

        playersToBuyCards.Clear();

        if (benchState == BenchState.PREVIEW)
        {
            LockerRoom_Actions.instance.PlayerChooseScrnAnim(true);
            LockerRoom_Actions.instance.AddBtnAnimation(false);
        }
        else
        {
            previewCancelBtn.SetActive(false);
            LockerRoom_Actions.instance.AddBtnAnimation(true);
        }

        yield return new WaitForSeconds(0.3f);
        Destroy(newPlayer);
        newPlayer = null;


        if (cellCount > 4)
            LockerRoom_Actions.instance.LeftArrow(true);

        // During any of the three locker-room tutorials swiping stays true after a cancel, so
        // bench input remains locked.
        if (!Tutorial.IsNeedToShowTutorialRun && !Tutorial.IsNeedToShowRunLockerRoomTutorial && !Tutorial.IsNeedToShowRunLockerRoomSkipTutorial)
            swiping = false;
    }

    /// <summary>
    /// Created on first use and then reused for every yield.
    /// </summary>
    private WaitForSeconds wfs_0_75
    {
        get
        {
            if (_wfs_0_75 == null)
                _wfs_0_75 = new WaitForSeconds(.75f);
            return _wfs_0_75;
        }
    }
    
    /// <summary>
    /// Shows the price card 0.75 s after it starts.
    /// </summary>
    private IEnumerator PlayerToBuyCardShow()
    {
        yield return wfs_0_75;
        LockerRoom_Actions.instance.PlayerToBuyCardAnimToggle(true);
    }
    
    /// <summary>
    /// A negative direction steps back through the cards and a positive one forward, wrapping at
    /// both ends: with 5 cards, back from 0 gives 4 and forward from 4 gives 0. The outgoing player
    /// is kept in currentPreviewPlayer so StandIdle can destroy it once the new one arrives.
    /// </summary>
    private void SwipePlayerPreview(int direction)
    {
        if (swiping)
            return;
        
        if (direction < 0)
        {
            swiping = true;
            currentPreviewPlayer = newPlayer;
            LockerRoom_Actions.instance.PlayerToBuyCardAnimToggle(false);
            // On a back swipe the leaving player walks out unmirrored and the new one enters
            // mirrored; a forward swipe reverses both.
            currentPreviewPlayer.GetComponent<Player>().WalkOut(false);

            currentPlayerCardIndex--;
            if (currentPlayerCardIndex < 0)
                currentPlayerCardIndex = playersToBuyCards.Count - 1;

            PreviewPlayerEnter(playersToBuyCards[currentPlayerCardIndex].PlayerPrefabIndex, true);
        }
        else if (direction > 0)
        {
            swiping = true;
            currentPreviewPlayer = newPlayer;
            LockerRoom_Actions.instance.PlayerToBuyCardAnimToggle(false);
            currentPreviewPlayer.GetComponent<Player>().WalkOut(true);
            
            currentPlayerCardIndex++;
            if (currentPlayerCardIndex > playersToBuyCards.Count - 1)
                currentPlayerCardIndex = 0;

            PreviewPlayerEnter(playersToBuyCards[currentPlayerCardIndex].PlayerPrefabIndex, false);

        }

        LockerRoom_Actions.instance.SwipingHand(false);
    }

    /// <summary>
    /// Swipe method
    /// </summary>
    /// <param name="direction">The sign gives the swipe direction</param>
    public void Swipe(int direction)
	{
        if (swiping)
            return;

        // In BENCH state swiping is set before the coroutine starts, so a second swipe in the same
        // frame is ignored; the preview path sets it itself.
        if (benchState == BenchState.BENCH)
        {
            swiping = true;
            StartCoroutine(SwipeEnumerator(direction));
        }
        else if (benchState == BenchState.PREVIEW)
        {
            SwipePlayerPreview(direction);
        }
	}

    /// <summary>
    /// One WaitForEndOfFrame reused by every per-frame camera loop.
    /// </summary>
    private WaitForEndOfFrame weof
    {
        get
        {
            if (_weof == null)
                _weof = new WaitForEndOfFrame();
            return _weof;
        }
    } 

	// Swipe locker room
	IEnumerator SwipeEnumerator(int direction)
	{
        LockerRoom_Actions.instance.MidekKitsScreenToggle(false);

		// Both camera fields start at the camera's present position; CameraCantMove later returns
		// to currentCameraPosition after its nudge.
		currentCameraPosition = myCamera.transform.position;
		targetCameraPosition = currentCameraPosition;

		// A right swipe moves one cell while a cell exists to the right; with cellCount 4 and
		// currentCell 2 the camera moves to cell 3.
		if (direction > 0 && cellCount > currentCell)
		{
            if (playerIsStanding)
                playerSit();

            LockerRoom_Actions.instance.AddBtnAnimation(false);
            LockerRoom_Actions.instance.PlayerInfoSwapAnim(false);

            targetCameraPosition.x += benchWidth;
			// Each frame lerps from where the camera is by a factor growing 2 × deltaTime, so the
			// motion slows near the target; once the factor reaches 0.5 the loop ends after that
			// frame and the camera is snapped onto the target, about 16 frames at 60 fps.
			for (float i = 0; i <= 1.0f; i += 2 * Time.deltaTime) 
			{
				myCamera.transform.position = Vector3.Lerp (myCamera.transform.position, targetCameraPosition, i);
                if (i >= 0.5f) 
					i = 1;
                yield return weof;
            }

			myCamera.transform.position = targetCameraPosition;
			currentCell++;
			// Arriving on the empty end cell while the bench is not full clears the selected
			// player and shows the add button instead of player info.
			if (currentCell == cellCount && !fullPlayers)
			{
				currentBenchPlayer = null;

                LockerRoom_Actions.instance.PlayerInfoAnim (false);
				LockerRoom_Actions.instance.AddBtnAnimation (true);
                LockerRoom_Actions.instance.GoToPlusToggle(false);
                playerTapBtn.SetActive(false);
                LockerRoom_Actions.instance.RunBtnAnim (false);

                swiping = false;

                if (cellCount > 4)
                    LockerRoom_Actions.instance.LeftArrow(true);
                LockerRoom_Actions.instance.RightArrow(false);
            }
            else
            {
                // If no seated player has placeInBench equal to currentCell, currentBenchPlayer
                // keeps its previous value.
                foreach (GameObject player in playersOnBench)
                {
                    if (player.GetComponent<Player>().placeInBench == currentCell)
                    {
                        currentBenchPlayer = player;
                        PrefabManager.instanse.ChoosePlayer(currentBenchPlayer.GetComponent<Player>().PlayerID);
                    }
                }

                LockerRoom_Actions.instance.PlayerInfoAnim(true);
                LockerRoom_Actions.instance.RunBtnAnim(true);
                
                CheckFitnessOfSelectedPlayer();

                swiping = false;

                LockerRoom_Actions.instance.PlayerInfoSwapAnim(true);

                playerTapBtn.SetActive(true);

                if (Tutorial.IsNeedToShowHealPopup)
                {
                    if (currentBenchPlayer.GetComponent<Player>().data.curHealthState == PlayerData.HealthState.WOUNDED)
                        LockerRoom_Actions.instance.HealPopup(true);
                    else
                        LockerRoom_Actions.instance.HealPopup(false);
                }

                // Arrows appear only with more than 4 cells; the right arrow is hidden on the last
                // seated cell and the left one on cell 1.
                if (currentCell == cellCount - 1)
                {
                    if (cellCount > 4)
                        LockerRoom_Actions.instance.LeftArrow(true);
                    LockerRoom_Actions.instance.RightArrow(false);
                }
                else if (currentCell == 1)
                {
                    LockerRoom_Actions.instance.LeftArrow(false);
                    if (cellCount > 4)
                        LockerRoom_Actions.instance.RightArrow(true);
                }
                else if (currentCell == cellCount && fullPlayers)
                {
                    LockerRoom_Actions.instance.RightArrow(false);
                }
                else
                {
                    if (cellCount > 4)
                        LockerRoom_Actions.instance.LeftArrow(true);
                    if (cellCount > 4)
                        LockerRoom_Actions.instance.RightArrow(true);
                }

                if (!fullPlayers)
                    LockerRoom_Actions.instance.GoToPlusToggle(true);
                else
                    LockerRoom_Actions.instance.GoToPlusToggle(false);
            }
		}
		else if (direction > 0 && currentCell == cellCount)
		{
			// A right swipe on the end cell plays the bump instead of moving.
			StartCoroutine (CameraCantMove (1));
		}
		else if (direction < 0 && (currentCell > 1 || currentCell == 1 && additionCell))
		{
            if (playerIsStanding)
                playerSit();

            LockerRoom_Actions.instance.PlayerInfoSwapAnim(false);
            LockerRoom_Actions.instance.AddBtnAnimation (false);

			targetCameraPosition.x -= benchWidth;
            for (float i = 0; i <= 1.0f; i += 2 * Time.deltaTime)
            {
                myCamera.transform.position = Vector3.Lerp(myCamera.transform.position, targetCameraPosition, i);
                if (i >= 0.5f)
                    i = 1;
                yield return weof;
            }

            myCamera.transform.position = targetCameraPosition;
			currentCell--;
			// Cell 0 is the extra cell left of the bench; like the end cell it has no player and
			// shows the add button.
			if (currentCell == 0)
			{
				currentBenchPlayer = null;

                LockerRoom_Actions.instance.PlayerInfoAnim (false);
				LockerRoom_Actions.instance.AddBtnAnimation (true);
                LockerRoom_Actions.instance.GoToPlusToggle(false);
                playerTapBtn.SetActive(false);
                LockerRoom_Actions.instance.RunBtnAnim(false);

                swiping = false;

                LockerRoom_Actions.instance.LeftArrow(false);
                if (cellCount > 4)
                    LockerRoom_Actions.instance.RightArrow(true);
            }
            else
            {
                foreach (GameObject player in playersOnBench)
                {
                    if (player.GetComponent<Player>().placeInBench == currentCell)
                    {
                        currentBenchPlayer = player;
                        PrefabManager.instanse.ChoosePlayer(currentBenchPlayer.GetComponent<Player>().PlayerID);
                    }
                }

                LockerRoom_Actions.instance.AddBtnAnimation(false);
                swiping = false;

                LockerRoom_Actions.instance.PlayerInfoAnim(true);
                LockerRoom_Actions.instance.RunBtnAnim(true);

                CheckFitnessOfSelectedPlayer();

                LockerRoom_Actions.instance.PlayerInfoSwapAnim(true);

                playerTapBtn.SetActive(true);

                if (Tutorial.IsNeedToShowHealPopup)
                {
                    if (currentBenchPlayer.GetComponent<Player>().data.curHealthState == PlayerData.HealthState.WOUNDED)
                        LockerRoom_Actions.instance.HealPopup(true);
                    else
                        LockerRoom_Actions.instance.HealPopup(false);
                }

                if (currentCell == 1)
                {
                    LockerRoom_Actions.instance.LeftArrow(false);
                    if (cellCount > 4)
                        LockerRoom_Actions.instance.RightArrow(true);
                }
                else if (currentCell == cellCount - 1)
                {
                    if (cellCount > 4)
                        LockerRoom_Actions.instance.LeftArrow(true);
                    LockerRoom_Actions.instance.RightArrow(false);
                }
                else
                {
                    if (cellCount > 4)
                        LockerRoom_Actions.instance.LeftArrow(true);

                    if (cellCount > 4)
                        LockerRoom_Actions.instance.RightArrow(true);
                }

                if (!fullPlayers)
                    LockerRoom_Actions.instance.GoToPlusToggle(true);
                else
                    LockerRoom_Actions.instance.GoToPlusToggle(false);
            }
		}
		else if ((direction < 0 && currentCell == 1 && !additionCell) || currentCell == 0)
		{
			// Bumps to the left from cell 1 with no extra cell, or from cell 0.
			StartCoroutine (CameraCantMove (-1));
		}
	}

    // Show sqizing effect if player can't swipe further
	IEnumerator CameraCantMove(int direction)
	{
		// Nudges the camera 0.3 units in the given direction, then eases it back to
		// currentCameraPosition, holding swiping through both halves; it relies on SwipeEnumerator
		// having set both camera fields first.
		swiping = true;
		targetCameraPosition.x += 0.3f * direction;
		for (float i = 0; i <= 1.0f; i += 2*Time.deltaTime) {
			myCamera.transform.position = Vector3.Lerp (myCamera.transform.position, targetCameraPosition, i);
			if (i >= 0.5f) {
				i = 1;
			}
			yield return weof;
		}

		for (float i = 0; i <= 1.0f; i += 2*Time.deltaTime) {
			myCamera.transform.position = Vector3.Lerp (myCamera.transform.position, currentCameraPosition, i);
			if (i >= 0.5f) {
				i = 1;
			}
            yield return weof;
		}

		swiping = false;
	}
		
	private void UpdateCurrentPlayer()
	{
        // Re-selects the player seated at currentCell after a jump and restores player info, run
        // button, tap button and go-to-plus control.
        LockerRoom_Actions.instance.PlayerInfoAnim (true);
		foreach (GameObject player in playersOnBench)
		{
			if (player.GetComponent<Player>().placeInBench == currentCell)
			{
				currentBenchPlayer = player;
				PrefabManager.instanse.ChoosePlayer (currentBenchPlayer.GetComponent<Player>().PlayerID);
			}
		}
        LockerRoom_Actions.instance.RunBtnAnim (true);
        CheckFitnessOfSelectedPlayer();
        LockerRoom_Actions.instance.PlayerInfoSwapAnim(true);
        if (!fullPlayers)
            LockerRoom_Actions.instance.GoToPlusToggle(true);
        else
            LockerRoom_Actions.instance.GoToPlusToggle(false);

        playerTapBtn.SetActive(true);
        LockerRoom_Actions.instance.PlayerInfoSwapAnim(true);
    }

    public void CheckFitnessOfSelectedPlayer()
    {
        // Health is refreshed first; a sitting player then switches to its sit idle after the next
        // physics step.
        currentBenchPlayer.GetComponent<Player>().data.UpdateHealthCondition();
        if (!playerIsStanding)
            StartCoroutine(UpdateSitAnimation());
    }

    private IEnumerator UpdateSitAnimation()
    {
        yield return new WaitForFixedUpdate();
        currentBenchPlayer.GetComponent<Player>().SitIdle();
    }

    public bool IsSelectedPlayerCanRunCup()
    {
        // Infinite and tutorial runs need no fitness; otherwise fitness must reach the active
        // cup's cost, so fitness 3 against a cost of 3 passes and 2 fails.
        if (GameManager.PreselectedGameState == GameManager.GameState.INFINITY_RUN || GameManager.PreselectedGameState == GameManager.GameState.TUTORIAL_RUN)
            return true;
        
        return currentBenchPlayer.GetComponent<Player>().data.fitness >= GameManager.ActiveCup.cost;

    }

	public int GetNumOfPurchasedPlayers()
	{
		// Empty entries are dropped, so a list holding three ids and a trailing separator counts
		// as 3, and an empty string as 0.
		return DAO.PurchasedPlayers.Split(DAO.char_separator, StringSplitOptions.RemoveEmptyEntries).Length;
	}

	public void UpdatePlayerPrices()
	{
		// Every PlayerId card under PlayerCardsParent gets the new price; GetComponentsInChildren
		// is called without includeInactive, so cards on inactive objects are skipped.
		CurrentPlayerPrice = DAO.GetPlayersPrice(GetNumOfPurchasedPlayers());
		foreach (PlayerId playerCard in PlayerCardsParent.GetComponentsInChildren<PlayerId>())
		{
			playerCard.SetPrice(CurrentPlayerPrice);
		}
	}
    //calling for camera animation at the satrt of the game
    IEnumerator CameraStartAnimation(bool havePlayer)
    {
        // Runs the intro: after 0.5 s the choose screen is hidden and the camera moves to
        // cameraOriginalPosition, then the controls for the bench shown are revealed.
        targetCameraPosition = myCamera.transform.position;
        targetCameraPosition.x = 0;
        yield return new WaitForSeconds(0.5f);

        playerChooseScreen.SetActive(false);
        // The camera moves toward its rest point at 4 units per second while it is short of it
        // along z, then snaps onto it; starting at or beyond that z skips the loop and snaps at
        // once.
        while (myCamera.transform.position.z < cameraOriginalPosition.position.z)
        {
            myCamera.transform.position = Vector3.MoveTowards(myCamera.transform.position, cameraOriginalPosition.position, 4f * Time.deltaTime);
            yield return weof;
        }
        myCamera.transform.position = cameraOriginalPosition.position;
        // From here on OnPlayerSit runs its full handling.
        startAnimation = false;
        if (havePlayer)
        {
            LockerRoom_Actions.instance.PlayerInfoAnim(true);
            LockerRoom_Actions.instance.RunBtnAnim(true);
            if (cellCount > 4)
                LockerRoom_Actions.instance.RightArrow(true);
            playerTapBtn.SetActive(true);
            if (!fullPlayers)
                LockerRoom_Actions.instance.GoToPlusToggle(true);
            else
                LockerRoom_Actions.instance.GoToPlusToggle(false);
            // When GM_Input reports low energy, input stays locked after the intro.
            if (!GM_Input._.LowEnergy)
                swiping = false;
            CheckTutorialPopups();
        }
        else
        {
            LockerRoom_Actions.instance.AddBtnAnimation(true);
            LockerRoom_Actions.instance.TutorialPointerToggle(true);
            swiping = false;
        }
        
        // The rate-us popup shows here only when GameManager also asks for it, and that request is
        // then cleared.
        if (IsNeedToShowRateUsPopup && GameManager.Instance.needToShowRateUsPopup)
        {
            LockerRoom_Actions.instance.ShowRateUsPopup();
            GameManager.Instance.needToShowRateUsPopup = false;
        }
    }

    /// <summary>
    /// Arrows jump to the ends of the bench: left to cell 1, right to the last seated cell. A jump
    /// of more than 4 cells teleports under the motion-blur plane; a shorter one glides. With
    /// cellCount 10 and currentCell 3 going right, 10 - 3 = 7 &gt; 4, so it fast-scrolls to cell 9.
    /// </summary>
    public void LeftRightArrows(int direction)
    {
        if (swiping)
            return;
        
        if (playerIsStanding)
            playerSit();

        swiping = true;
        if (direction < 0)
        {
            if (currentCell > 4)
                StartCoroutine(FastScrollEffect(direction));
            else
            {
                targetCameraPosition = myCamera.transform.position;
                targetCameraPosition.x = 0f;
                currentCell = 1;
                StartCoroutine(MoveCameraToPoint());
            }
            LockerRoom_Actions.instance.LeftArrow(false);
            if (cellCount > 4)
                LockerRoom_Actions.instance.RightArrow(true);
        }
        else if (direction > 0)
        {
            if (cellCount - currentCell > 4)
                StartCoroutine(FastScrollEffect(direction));
            else
            {
                targetCameraPosition = myCamera.transform.position;
                // newCellPosition is the empty end cell, so one bench width less is the last
                // seated cell.
                targetCameraPosition.x = newCellPosition.x - benchWidth;
                currentCell = cellCount - 1;
                StartCoroutine(MoveCameraToPoint());
            }
            if (cellCount > 4)
                LockerRoom_Actions.instance.LeftArrow(true);
            LockerRoom_Actions.instance.RightArrow(false);
        }

        LockerRoom_Actions.instance.AddBtnAnimation(false);
        LockerRoom_Actions.instance.PlayerInfoSwapAnim(false);

    }

	/// <summary>
	/// The camera jumps 0.3 s into the blur clip and the blur plane is hidden 0.4 s later, so the
	/// jump happens while the plane is showing.
	/// </summary>
	IEnumerator FastScrollEffect (int direction) 
	{
        motionBlurPlane.SetActive(true);

        if(direction > 0)
        {
            motionPlaneAnim.Play("motion plane r");
            yield return new WaitForSeconds(0.3f);
            targetCameraPosition = myCamera.transform.position;
            targetCameraPosition.x = newCellPosition.x - benchWidth;
            myCamera.transform.position = targetCameraPosition;
            currentCell = cellCount - 1;
            yield return new WaitForSeconds(0.4f);
            motionBlurPlane.SetActive(false);
            UpdateCurrentPlayer();
            swiping = false;
        }
        else if (direction < 0)
        {
            motionPlaneAnim.Play("motion plane l");
            yield return new WaitForSeconds(0.3f);
            targetCameraPosition = myCamera.transform.position;
            targetCameraPosition.x = 0f;
            myCamera.transform.position = targetCameraPosition;
            currentCell = 1;
            yield return new WaitForSeconds(0.4f);
            motionBlurPlane.SetActive(false);
            UpdateCurrentPlayer();
            swiping = false;
        }
    }

    private IEnumerator MoveCameraToPoint()
    {
        // Same easing as the swipe loops but with a 1.5 × deltaTime step, about 21 frames at 60
        // fps.
        for (float i = 0; i <= 1.0f; i += 1.5f * Time.deltaTime)
        {
            myCamera.transform.position = Vector3.Lerp(myCamera.transform.position, targetCameraPosition, i);
            if (i >= 0.5f)
                i = 1;
            yield return weof;
        }
        myCamera.transform.position = targetCameraPosition;
        motionBlurPlane.SetActive(false);
        UpdateCurrentPlayer();
        swiping = false;
    }

	public void StartBackToPlus()
	{
        // Moves to the empty end cell and opens the preview. From the end cell the preview opens
        // at once; with fewer than 5 cells or fewer than 4 cells to go the camera glides there
        // first; otherwise only the blur clip starts here, and BackToPlusEffect and
        // FinishBackToPlus move the camera and open the preview. With cellCount 10 and currentCell
        // 2 the blur path is used.
        if (swiping || fullPlayers)
			return;

		swiping = true;
		LockerRoom_Actions.instance.TutorialPointerToggle (false);
		playerTapBtn.SetActive(false);
		LockerRoom_Actions.instance.AddBtnAnimation (false);

        if (playerIsStanding)
            playerSit();

        LockerRoom_Actions.instance.RunBtnAnim (false);
		LockerRoom_Actions.instance.PlayerInfoAnim (false);
        LockerRoom_Actions.instance.PlayerInfoSwapAnim(false);

        if (currentCell == cellCount)
		{
			BringPlayerToPreview ();
		}
        else if (cellCount < 5 || cellCount - currentCell < 4)
        {
            StartCoroutine(ScrollAllCells());
        }
        else
		{
            motionBlurPlane.SetActive(true);
            motionPlaneAnim.Play("motion plane");
        }
		LockerRoom_Actions.instance.ArrowsToggle (-1);
        LockerRoom_Actions.instance.LeftArrow(false);
        LockerRoom_Actions.instance.RightArrow(false);
    }

    private IEnumerator ScrollAllCells()
    {
        // Glides to the end cell's x, then opens the preview.
        targetCameraPosition = myCamera.transform.position;
        targetCameraPosition.x = newCellPosition.x;
        for (float i = 0; i <= 1.0f; i += 1.5f * Time.deltaTime)
        {
            myCamera.transform.position = Vector3.Lerp(myCamera.transform.position, targetCameraPosition, i);
            if (i >= 0.5f)
                i = 1;
            yield return weof;
        }
        myCamera.transform.position = targetCameraPosition;
        BringPlayerToPreview();
    }

    public void BackToPlusEffect()
    {
        // Jumps the camera to the end cell's x in one step, keeping y and z.
        targetCameraPosition = myCamera.transform.position;
        targetCameraPosition.x = newCellPosition.x;
        myCamera.transform.position = targetCameraPosition;
    }

    public void FinishBackToPlus()
    {
        motionBlurPlane.SetActive(false);
        BringPlayerToPreview();
    }
        
    private void BringPlayerToPreview()
    {
        // Enters preview state on the end cell, appends the current cards to playersToBuyCards and
        // previews the first one, so at least one card must exist. The swiping-hand hint is shown
        // and counted while the tutorial asks for it.
        currentCell = cellCount;
		currentBenchPlayer = null;

		benchState = BenchState.PREVIEW;
        GM_Input._.PlayerPreview = true;

		foreach (Transform playerCard in playersCardsContent)
		{
			playersToBuyCards.Add (playerCard.GetComponent<PlayerId> ());
		}
        

        WatchPlayerInfo(playersToBuyCards[0].PlayerPrefabIndex, false);
        if (Tutorial.IsNeedToShowSwipingHand)
        {
            LockerRoom_Actions.instance.SwipingHand(true);
            LocalDataInterface.Instance.swipingHand++;
            BI._.Flow_FTUE(BI.FLOW_STEP.PRESS_BUY_PLAYER);
        }
    }

    public void TapOnPlayer()
    {
        // Toggles the selected player: a sitting player stands with stand type 1 and a standing
        // one sits again; a selected player is required.
        playingAnim = true;
        if (!playerIsStanding)
        {
            playerIsStanding = true;
            currentBenchPlayer.GetComponent<Player>().standType = 1;
            currentBenchPlayer.GetComponent<Player>().StandUp();
        }
        else
        {
            currentBenchPlayer.GetComponent<Player>().Sit(false);
        }
    }

    public void playerSit()
    {
        // Used before camera moves so a standing player sits first; does nothing on the end or
        // extra cell, where no player is selected.
        if (currentBenchPlayer != null)
            currentBenchPlayer.GetComponent<Player>().Sit(false);
    }

    public void OnPerkBuyClicked(Perk perk)
    {
        // New perks fill slot 2 when the player has one perk and slot 3 otherwise, priced
        // Perk2Cost or Perk3Cost. A player holding only its first perk pays Perk2Cost and gets the
        // new perk in Perk_2.
        Player player = currentBenchPlayer.GetComponent<Player>();
        // A perk type the player already has is not sold a second time.
        if (Array.Exists(player.data.Perks, p => p != null && p.type == perk.type))
            return;

        int numOfPerks = player.data.GetNumOfPurchasedPerks();
        int price = 0;
        if (numOfPerks == 1)
            price = DAO.Settings.Perk2Cost;
        else
            price = DAO.Settings.Perk3Cost;

        if (DAO.TotalCoinsCollected >= price)
        {
            // On success input stays locked until PerkGlowFX plays the glow or releases it.
            swiping = true;
            DAO.TotalCoinsCollected -= price;
            CrossSceneUIHandler.Instance.UpdateCoinsAmount();
            AppsFlyerManager._.ReportVirtualEconomy("Skill", perk.type.ToString(), price.ToString(), "1");
            BI._.Wallet_Withdraw(price, "Skill Bought", perk.type.ToString());

            if (numOfPerks == 1)
            {
                player.data.Perk_2 = perk;
                NativeSocial._.ReportAchievment("YOUR_ACHIEVEMENT_ID_FIRST_PERK");
            }
            else
                player.data.Perk_3 = perk;

            PerksScrn_Actions.Instance.OnBeforeShow();

            // The player's data is saved, then the whole local store.
            player.Save();

            DAO.Instance.LOCAL.SaveAll(true);
            PlayerDataUIScreen.Instance.SetViewWithCurrentPlayer();

            // Manager and gambler perks change the timed perk bonus, so its timer is updated.
            if (perk.type == Perk.PerkType.MANAGER || perk.type == Perk.PerkType.GAMBLER)
                TimeEventsManager.Instance.SetPerksBonusTime(false);

            perkBought = true;

            AudioManager.Instance.OnLevelUp();
            UnitedAnalytics.LogEvent("Perk Upgraded or Added", "added", perk.type.ToString(), perk.level);
        }
        else
        {
            CrossSceneUIHandler.Instance.showStore(CrossSceneUIHandler.ShopStates.COINS);
            IAP.AdditionalIAPCallback -= OnIAPMadeAfterPerkClicked;
            IAP.AdditionalIAPCallback += OnIAPMadeAfterPerkClicked;
        }
    }

    public void OnPerkUpgradeClicked(Perk perk)
    {
        // A level 1 perk costs PerkUpgrade2Cost and any other level PerkUpgrade3Cost; LevelUpPerk
        // raises the level and the player and local store are saved.
        Player player = currentBenchPlayer.GetComponent<Player>();

        int price = 0;
        if (perk.level == 1)
            price = DAO.Settings.PerkUpgrade2Cost;
        else
            price = DAO.Settings.PerkUpgrade3Cost;


        if (DAO.TotalCoinsCollected >= price)
        {
            swiping = true;
            DAO.TotalCoinsCollected -= price;
            CrossSceneUIHandler.Instance.UpdateCoinsAmount();
            BI._.Wallet_Withdraw(price, "Skill Upgraded", perk.type.ToString());
            player.data.LevelUpPerk(perk.type);

            PerksScrn_Actions.Instance.OnBeforeShow();

            player.Save();

            DAO.Instance.LOCAL.SaveAll(true);
            perkBought = true;

            AudioManager.Instance.OnLevelUp();
        }
        else
        {
            CrossSceneUIHandler.Instance.showStore(CrossSceneUIHandler.ShopStates.COINS);
            IAP.AdditionalIAPCallback -= OnIAPMadeAfterPerkClicked;
            IAP.AdditionalIAPCallback += OnIAPMadeAfterPerkClicked;
        }
    }

    void OnIAPMadeAfterPerkClicked(string sku)
    {
        // Same one-shot pattern as the player-store handler, logged as an IAP from perks.
        IAP.AdditionalIAPCallback -= OnIAPMadeAfterPerkClicked;
        UnitedAnalytics.LogEvent("IAP from Perks", sku, UserData.Instance.userType.ToString(), DAO.NumOfPurchasedPlayers);
    }

    public void PerkGlowFX()
    {
        // Plays the glow once after a purchase and clears perkBought; with no purchase it only
        // releases input, so either way swiping ends false.
        if (perkBought)
        {
            perkBought = false;
            playerTapBtn.SetActive(false);
            StartCoroutine(PerkGlowFxCoroutine());
        }
        else
        {
            swiping = false;
        }
    }

    private IEnumerator PerkGlowFxCoroutine()
    {
        // Stands the player up, waits 1 s, moves the star glow to the player, fires five sparkle
        // bursts 0.25 s apart at the five spark points, and waits 1 s more before releasing input,
        // about 3 s in all.
        currentBenchPlayer.GetComponent<Player>().standType = 4;
        currentBenchPlayer.GetComponent<Player>().StandUp();

        yield return new WaitForSeconds(1f);

        starGlowParent.SetActive(false);
        starGlowParent.transform.position = currentBenchPlayer.transform.position;
        starGlowParent.SetActive(true);

        CrossSceneUIHandler.Instance.SparklesFX(1, sparkTransform1.position, sparksColor, 4, 4);
        yield return waitPerkSparksFX;

        CrossSceneUIHandler.Instance.SparklesFX(1, sparkTransform2.position, sparksColor, 4, 4);
        yield return waitPerkSparksFX;

        CrossSceneUIHandler.Instance.SparklesFX(1, sparkTransform3.position, sparksColor, 4, 4);
        yield return waitPerkSparksFX;

        CrossSceneUIHandler.Instance.SparklesFX(1, sparkTransform4.position, sparksColor, 4, 4);
        yield return waitPerkSparksFX;

        CrossSceneUIHandler.Instance.SparklesFX(1, sparkTransform5.position, sparksColor, 4, 4);
        yield return new WaitForSeconds(1f);

        swiping = false;
    }

    public void OnPlayerBuyGeneral1()
    {
        // Records a bought player and grows the bench. Six ids arrive fully upgraded: the first
        // perk at Perk.MAX_LEVEL and two extra perks at level 3, saved at once.
        Player player = newPlayer.GetComponent<Player>();

        if (player.DefaultPerk == Perk.PerkType.MANAGER || newPlayer.GetComponent<Player>().DefaultPerk == Perk.PerkType.GAMBLER)
            TimeEventsManager.Instance.SetPerksBonusTime(false);

        if (player.data.PlayerID == 12)
        {
            player.data.Perk_1.level = Perk.MAX_LEVEL;
            player.data.Perk_2 = new Perk(Perk.PerkType.EXELLENT_FITNESS.ToString(), "3");
            player.data.Perk_3 = new Perk(Perk.PerkType.FANS_FAVORITE.ToString(), "3");
            player.Save();
        }

        if (player.data.PlayerID == 19)
        {
            player.data.Perk_1.level = Perk.MAX_LEVEL;
            player.data.Perk_2 = new Perk(Perk.PerkType.JUMPER.ToString(), "3");
            player.data.Perk_3 = new Perk(Perk.PerkType.FANS_FAVORITE.ToString(), "3");
            player.Save();
        }

        if (player.data.PlayerID == 14)
        {
            player.data.Perk_1.level = Perk.MAX_LEVEL;
            player.data.Perk_2 = new Perk(Perk.PerkType.MAGNETIC.ToString(), "3");
            player.data.Perk_3 = new Perk(Perk.PerkType.EXELLENT_FITNESS.ToString(), "3");
            player.Save();
        }

        if (player.data.PlayerID == 17)
        {
            player.data.Perk_1.level = Perk.MAX_LEVEL;
            player.data.Perk_2 = new Perk(Perk.PerkType.DODGER.ToString(), "3");
            player.data.Perk_3 = new Perk(Perk.PerkType.MAGNETIC.ToString(), "3");
            player.Save();
        }

        if (player.data.PlayerID == 20)
        {
            player.data.Perk_1.level = Perk.MAX_LEVEL;
            player.data.Perk_2 = new Perk(Perk.PerkType.GAMBLER.ToString(), "3");
            player.data.Perk_3 = new Perk(Perk.PerkType.FANS_FAVORITE.ToString(), "3");
            player.Save();
        }

        if (player.data.PlayerID == 15)
        {
            player.data.Perk_1.level = Perk.MAX_LEVEL;
            player.data.Perk_2 = new Perk(Perk.PerkType.EXELLENT_FITNESS.ToString(), "3");
            player.data.Perk_3 = new Perk(Perk.PerkType.FANS_FAVORITE.ToString(), "3");
            player.Save();
        }
        // The id is appended with a trailing | only if not already stored, so a repeated call does
        // not count the player twice.
        if (!DAO.Instance.IsPlayerAllReadyPurchased(player.PlayerID.ToString()))
        {
            Debug.Log("dev_________ player is not exist - adding to PurchasedPlayers");
            DAO.PurchasedPlayers += newPlayer.GetComponent<Player>().PlayerID + "|";
        }
        // The rank score counts the player just recorded.
        GameManager.Instance.HandleRankScoreChange();
        DAO.Instance.LOCAL.SaveAll(true);

        // From here the steps match the seat growth in AddNewPlayerImideately: the filled cell
        // hides its shirt and, for a legend, shows its stars.
        cell.transform.FindChild("shirt01").gameObject.SetActive(false);
        if (newPlayer.GetComponent<Player>().playerStructure.isLedgend)
            cell.GetComponent<CellOrginaizer>().ledgentStarsFX.SetActive(true);

        // Same seat growth as in AddNewPlayerImideately: cellCount is raised before the new cell is
        // numbered, so the new cell gets the new count.
        if (cellCount < maxSits)
        {
            newPlayerPosition.x += benchWidth;
            cellCount++;
            newCellPosition.x += benchWidth;
            cell = Instantiate(cellPrefabs[0], transform.position, transform.rotation) as GameObject;
            cell.transform.parent = transform;
            cell.transform.position = newCellPosition;
            cell.GetComponent<CellOrginaizer>().cellNumber = cellCount;

            if (cellCount > 2 && !additionCell)
            {
                cellExtra = Instantiate(cellPrefabs[0], transform.position, transform.rotation) as GameObject;
                cellExtra.transform.parent = transform;
                cellExtra.transform.position = additionPlusCellPosition;
                additionCell = true;
            }
        }
        else
        {
            fullPlayers = true;
            LockerRoom_Actions.instance.AddBtnAnimation(false);
            LockerRoom_Actions.instance.GoToPlusToggle(false);
            cellExtra.SetActive(false);
            additionCell = false;
        }
    }

    public void OnPlayerBuyGeneral2()
    {
        // Ends a purchase: back to BENCH, cup availability and prices refreshed, recruit popups
        // marked, the bought id removed from the choose list and the cards cleared.
        // currentBenchPlayer must be the bought player, which both contract paths set beforehand.
        benchState = BenchState.BENCH;
        GM_Input._.PlayerPreview = false;

        LockerRoom_Actions.instance.PlayerToBuyCardAnimToggle(false);
        
        if (cellCount > 4)
            LockerRoom_Actions.instance.LeftArrow(true);


        CupsManager.Instance.ResetCupsAvailability();
        UpdatePlayerPrices();
        LockerRoom_Actions.instance.TutorialRecruitBounce(false);
        

        // With two players the second-player popups are marked done, and with three the
        // third-player popup as well.
        if (playersOnBench.Count >= 2)
        {
            DAO.BuySecondPlayerPopup1 = 1;
            DAO.BuySecondPlayerPopup2 = 1;
        }
        if (playersOnBench.Count >= 3)
            DAO.BuyThirdPlayerPopup = 1;

        playerChooseScreen.SetActive(true);
        PlayerChooseScrn_Actions.instance.RemovePlayerId(currentBenchPlayer.GetComponent<Player>().PlayerID);
        playerChooseScreen.SetActive(false);

        playersToBuyCards.Clear();
        UnitedAnalytics.LogEvent("Player bought " + playersOnBench.Count.ToString(), "buy", UserData.Instance.userType.ToString(), DAO.PlayTimeInMinutes);

        DAO.Instance.LOCAL.SaveAll(true);
    }

    void CheckTutorialPopups ()
    {
        // The locker-room step is logged on every call, before the popup checks.
        BI._.Flow_FTUE(BI.FLOW_STEP.LOCKER_ROOM_ENTERED);

        // At most one popup shows: the first condition in order that holds. The third needs
        // exactly 2 players and coins short of the price by at most 500; with a price of 1200 and
        // 800 coins, 800 + 500 ≥ 1200, so the popup shows the 400 still needed. The second popup's
        // later variant needs 1.25 × price, 1250 coins at a price of 1000.
        if (tutPopupsDisabled)
            return;
        else if (Tutorial.IsNeedToShowHealPopup && currentBenchPlayer.GetComponent<Player>().data.fitness <= 1)
            LockerRoom_Actions.instance.HealPopup(true);
        else if (Tutorial.IsNeedToShowBuySecondPlayer1Popup && DAO.TotalCoinsCollected >= CurrentPlayerPrice)
        {
            LockerRoom_Actions.instance.RecruitSecondPopup(true);
            BI._.Flow_FTUE(BI.FLOW_STEP.ELIGIBLE_FOR_2ND_PLAYER);
        }
        else if (Tutorial.IsNeedToShowBuySecondPlayer2Popup && DAO.TotalCoinsCollected >= CurrentPlayerPrice * 1.25f)
            LockerRoom_Actions.instance.RecruitSecondPopup(true);
        else if (playersOnBench.Count == 2 && Tutorial.IsNeedToShowBuyThirdPlayerPopup && DAO.TotalCoinsCollected < CurrentPlayerPrice && DAO.TotalCoinsCollected + minCoinsAmountToThirdPlayer >= CurrentPlayerPrice)
            LockerRoom_Actions.instance.RecruitThirdPopup(true, CurrentPlayerPrice - DAO.TotalCoinsCollected);
        else if (Tutorial.IsNeedToShowPlayPracticePopup)
            LockerRoom_Actions.instance.PracticePopup(true);
        else if (Tutorial.IsNeedToShowPlayCupPopup && !GameManager.BenchInPreselectedRunMode)
            LockerRoom_Actions.instance.CupPopup(true);
    }

    public static bool IsNeedToShowRateUsPopup
    {
        get
        {
            // True while the popup has not been marked shown and at least RateUsTimeFactor minutes
            // have passed since DAO.RateUsPopupDate.
            return DAO.RateUsPopup == 0 && (DateTime.Now - DAO.RateUsPopupDate).TotalMinutes >= DAO.RateUsTimeFactor;
        }
    }

    public void CheckCoinsCollected()
    {
        // Each threshold is tested on its own with a strict greater-than, so 6000 coins reports
        // the 1K and 5K achievements, and exactly 1000 reports none.
        if (DAO.TotalCoinsCollected > 1000)
            NativeSocial._.ReportAchievment("YOUR_ACHIEVEMENT_ID_COINS_1K");
        if (DAO.TotalCoinsCollected > 5000)
            NativeSocial._.ReportAchievment("YOUR_ACHIEVEMENT_ID_COINS_5K");
        if (DAO.TotalCoinsCollected > 10000)
            NativeSocial._.ReportAchievment("YOUR_ACHIEVEMENT_ID_COINS_10K");
        if (DAO.TotalCoinsCollected > 15000)
            NativeSocial._.ReportAchievment("YOUR_ACHIEVEMENT_ID_COINS_15K");
        if (DAO.TotalCoinsCollected > 25000)
            NativeSocial._.ReportAchievment("YOUR_ACHIEVEMENT_ID_COINS_25K");
        if (DAO.TotalCoinsCollected > 50000)
            NativeSocial._.ReportAchievment("YOUR_ACHIEVEMENT_ID_COINS_50K");
    }
}
