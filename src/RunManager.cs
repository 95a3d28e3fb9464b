/*
 * Runs the per-run gameplay state: timed power-ups (magnet, adrenaline god mode, double coins,
 * speed boost), coin, hit and distance tallies, section progress, and the end-of-run results flow.
 * Static On... hooks forward to the single instance stored in Awake, so a RunManager must have
 * woken before any of them fire. Each power-up pairs an Activate method with a string-named
 * Process coroutine that ticks every 0.1 s, rotates a fill image, emits a sparkle and, on expiry,
 * restores buttons through SetPowerUpBtns. Ends of run go through PreEndSectionAchieved,
 * EndSectionAchieved or OnSaveMeDeclined into showEndRunResults, which shows the result screen and
 * pays medal bonuses.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class RunManager : MonoBehaviour {

	/// <summary>
	/// Set in Awake; every static handler dereferences it, so calling one before a RunManager has
	/// woken throws a NullReferenceException.
	/// </summary>
	public static RunManager instance;
	
	/// <summary>
	/// Length of one countdown tick and the amount subtracted from a remaining time per tick, so a
	/// 10 s power-up runs for 100 ticks.
	/// </summary>
	private const float IMAGE_UPDATE_INTERVAL = 0.1f;

	public Button godModeBtn;
	public Button magnetsBtn;
	public Button x2CoinsBtn;
	/// <summary>
	/// Button slots filled left to right by SetPowerUpBtns according to which stored power-ups are
	/// above zero.
	/// </summary>
	public Transform powerUpBtnPos1;
	public Transform powerUpBtnPos2;
	public Transform powerUpBtnPos3;
	public Text godModeBtnValueTxt;
	public Text magnetsBtnValueTxt;
	public Text x2CoinsBtnValueTxt;
	/// <summary>
	/// Recomputed from the stored DAO counts on every SetPowerUpBtns call; they only drive button
	/// placement.
	/// </summary>
	bool haveGodMode;
	bool haveMagnets;
	bool haveX2;

	/// <summary>
	/// Initialised from DAO.Settings when the component is constructed, but as public fields a
	/// value serialized on the component replaces them.
	/// </summary>
	public int SpeedBoostActiveTime = DAO.Settings.SpeedBoostActiveTime;
	public int x2CoinsActiveTime = DAO.Settings.X2ActiveTime;
	/// <summary>
	/// When true, ProcessGodMode runs a fixed 3 s shield without the usual feedback; it is cleared
	/// when god mode ends or when ActivateGodMode restarts an already running god mode, so it must
	/// be set before calling ActivateGodMode on an inactive one.
	/// </summary>
	public bool saveMeOn = false;
	public bool wasSecretArea = false;

	/// <summary>
	/// Current z angles of the three fill images; each Process coroutine lowers its own angle once
	/// per tick.
	/// </summary>
	Vector3 powerUpMagnetFillRot;
	Vector3 powerUpGodFillRot;
	Vector3 powerUpX2FillRot;

	public RectTransform powerUpX2FillImage;
	public RectTransform powerUpGodFillImage;
	public RectTransform powerUpMagnetFillImage;
	public Image powerUpX2Icon;
	public Image powerUpAndrenalineIcon;
	public Image powerUpMagnetIcon;
	/// <summary>
	/// Fill image slots: the power-up activated most recently is moved to fillParent1 and the
	/// others shift to slots 2 and 3.
	/// </summary>
	public Transform fillParent1;
	public Transform fillParent2;
	public Transform fillParent3;
	public Transform sparklesParent;
	public Animator powerUpBarAnimator;
	private Transform tempSmallSparkle;

	public Transform godSparklePrefab;
	/// <summary>
	/// Sparkle pool: coroutines take from the front and reactivate; when it is empty a new
	/// godSparklePrefab instance is created under sparklesParent and recoloured for whichever
	/// power-up asked.
	/// </summary>
	public List<Transform> sparklesList;

	public Transform godSparklesParent;
	public Transform magnetSparklesParent;
	public Transform x2SparklesParent;
	public Color godSparkleColor;
	public Color magnetSparkleColor;
	public Color x2SparkleColor;

	/// <summary>
	/// Created once in Start and reused every tick rather than allocating a new wait each time.
	/// </summary>
	WaitForSeconds magnet_counter_interval;
	WaitForSeconds godmode_counter_interval;
	WaitForSeconds speed_boost_counter_interval;
	WaitForSeconds x2_coins_counter_interval;

	/// <summary>
	/// How long one CoinCounter call keeps coinsCounter raised.
	/// </summary>
	WaitForSeconds coinsCounterWait = new WaitForSeconds(2f);

	/// <summary>
	/// Remaining seconds and per-tick fraction for each timer; StopProcesses zeroes the Remain
	/// fields so the loops end.
	/// </summary>
	float GodModeTimeRemain = 0;
	float GodModeTimeStep = 0;

	float MagnetTimeRemain = 0;
	float MagnetTimeStep = 0;

	float SpeedBoostTimeRemain = 0;
	float SpeedBoostTimeStep = 0;

	float x2CoinsTimeRemain = 0;
	float x2CoinsTimeStep = 0;

	/// <summary>
	/// Coins gained during this run, counted on top of the mode-specific tallies in
	/// OnCoinCollected.
	/// </summary>
	public int coinsCollectedInThisRun;
	public static int DecreaseFitnessToPlayer = 0;

	/// <summary>
	/// One-shot flags for the current god mode: feedback 1 and StartGodEnd each fire once per
	/// activation, and both are reset on activation and at expiry.
	/// </summary>
	bool godModeFeedback;
	bool startGodEnd;

	bool magnetIsActive = false;
	bool godModeIsActive = false;
	bool speedBoostIsActive = false;
	bool x2CoinsIsActive = false;

	public bool MagnetIsActive { get { return magnetIsActive; } }
	public bool GodModeIsActive { get { return godModeIsActive; } }
	public bool SpeedBoostIsActive { get { return speedBoostIsActive; } }
	public bool X2CoinsIsActive { get { return x2CoinsIsActive; } }

	/// <summary>
	/// Set once per RunManager in cup runs by OnSectionAchieved to start the end-of-run crowd
	/// sound; nothing here clears it.
	/// </summary>
	public bool fiveSectionsToEnd = false;
	/// <summary>
	/// Number of CoinCounter calls in the last 2 s, with overlapping coroutines adding up;
	/// maxCoinsCounter keeps the peak seen while a magnet runs.
	/// </summary>
	public int coinsCounter = 0;
	public int maxCoinsCounter = 0;
	bool massiveCoinAchived = false;
	/// <summary>
	/// Static and set once when the practice best is beaten; this class never clears it, so the
	/// new-high-score popup fires at most once while the value persists.
	/// </summary>
	static bool highScoreAchived = false;
	/// <summary>
	/// Static distance total for the run, reset in Start and increased by OnDistancePassed.
	/// </summary>
	public static int totalMeters;

	/// <summary>
	/// When false, magnet, god mode and double coins refuse to start; speed boost does not check
	/// it. PreEndSectionAchieved sets it false.
	/// </summary>
	public bool PowerupsAvailable = true;

	public GameObject fakedWonScrnPanel;
	bool fakedWonScrnOn = false;

	/// <summary>
	/// Awake publishes the instance before any Start runs, so other components can call the static
	/// hooks from their own Start.
	/// </summary>
	void Awake(){
		instance = this;
		LastSectionNumber = 1;
	}

	public static int LastSectionNumber = 1;
	
	// Use this for initialization
	void Start () {
		// Statics survive scene reloads, so the section number, fitness value and meter total are
		// reset here for each new run, and the buttons are laid out from the stored counts.
		LastSectionNumber = 1;
		DecreaseFitnessToPlayer = 0;
		
		magnet_counter_interval = new WaitForSeconds (IMAGE_UPDATE_INTERVAL);
		godmode_counter_interval = new WaitForSeconds (IMAGE_UPDATE_INTERVAL);
		speed_boost_counter_interval = new WaitForSeconds (IMAGE_UPDATE_INTERVAL);
		x2_coins_counter_interval = new WaitForSeconds (IMAGE_UPDATE_INTERVAL);

		totalMeters = 0;

		SetPowerUpBtns();

		wasSecretArea = false;
	}

	/// <summary>
	/// Lets ProcessCoinCounter re-check coinsCounter once per frame.
	/// </summary>
	private readonly WaitForEndOfFrame _waitEndFrame = new WaitForEndOfFrame();

	/// <summary>
	/// The Test wrappers pass false, so they neither require nor spend a stored power-up.
	/// </summary>
	public void ActivateMagnetTest(){
		ActivateMagnet(false);
	}

	public void ActivateGodModeTest(){
		ActivateGodMode(false);
	}
	
	public void CollectWhistleTest()
	{
		PlayerController.instance.IncreaseHits();
	}
	
	public void ActivateSpeedBoostTest(){
		AudioManager.Instance.OnPowerUpBTN();
		ActivateSpeedBoost();
	}

	public void ActivateX2Test(){
		ActivateX2Coins(false);
	}

	/// <summary>
	/// Pick-up path: starts a magnet without spending a stored one, then counts the use.
	/// Achievements use equality, so each reports once when the count reaches exactly 10, 50 or
	/// 100.
	/// </summary>
	public static void OnMagnetCollected() {
		
		instance.ActivateMagnet(false);

		DAO.MagnetsUsed++;
		if (DAO.MagnetsUsed == 10)
			NativeSocial._.ReportAchievment("ACHIEVEMENT_ID_MAGNETS_10");
		else if (DAO.MagnetsUsed == 50)
			NativeSocial._.ReportAchievment("ACHIEVEMENT_ID_MAGNETS_50");
		else if (DAO.MagnetsUsed == 100)
			NativeSocial._.ReportAchievment("ACHIEVEMENT_ID_MAGNETS_100");

		BI._.Flow_FTUE(BI.FLOW_STEP.POWERUP_PICKED);
	}

	/// <summary>
	/// A call with no arguments binds to this overload rather than the optional-parameter one, and
	/// spends one stored magnet.
	/// </summary>
	public void ActivateMagnet(){
		ActivateMagnet(true);
	}

	public void ActivateMagnet(bool reduceAmount = true) {

		// A button activation needs at least one stored magnet; a pick-up (false) skips that
		// check, but either way nothing starts once PowerupsAvailable is false.
		if ((DAO.TotalMagnetsCollected < 1 && reduceAmount == true) || PowerupsAvailable == false)
			return;
		
		// Re-activating restarts the timer from full; StopCoroutine by name only stops coroutines
		// started by the same string, which is why StartCoroutine("ProcessMagnet") uses a string
		// too.
		if (magnetIsActive)
		{
			StopCoroutine("ProcessMagnet");
		}

		// The bar slides in only if it was empty; the check runs before magnetIsActive is set.
		if (!magnetIsActive && !godModeIsActive && !x2CoinsIsActive) {

			powerUpBarAnimator.Play("Run_PowerUpBar_in");
		}

		AudioManager.Instance.OnMagnetPowerUp();
		magnetIsActive = true;

		if(reduceAmount){

			AudioManager.Instance.OnPowerUpBTN();

			DAO.TotalMagnetsCollected--;

			// Only spent activations lock the button; ProcessMagnet removes the outline and
			// re-enables it at expiry.
			magnetsBtn.gameObject.GetComponent<Outline>().enabled = true;
			magnetsBtn.enabled = false;
		}
		PlayerController.instance.ActivateMagnet(true);

		powerUpMagnetFillImage.gameObject.SetActive(true);
		powerUpMagnetIcon.gameObject.SetActive(true);

		// New fill goes to slot 1 from zero rotation. If god mode and double coins are both
		// active, the double-coins branch runs last, so double coins ends in slot 2 and god mode
		// in slot 3.
		powerUpMagnetFillImage.transform.parent = fillParent1;
		powerUpMagnetFillRot.z = 0;
		powerUpMagnetFillImage.localEulerAngles = powerUpMagnetFillRot;

		powerUpAndrenalineIcon.gameObject.SetActive(false);

		powerUpX2Icon.gameObject.SetActive(false);

		if (godModeIsActive){
			powerUpGodFillImage.transform.parent = fillParent2;
			powerUpX2FillImage.transform.parent = fillParent3;

		}	
		if(x2CoinsIsActive){
				powerUpX2FillImage.transform.parent = fillParent2;
				powerUpGodFillImage.transform.parent = fillParent3;

		}

		StartCoroutine("ProcessMagnet");
	}
	
	IEnumerator ProcessMagnet()
	{
		// Step is the fraction of the duration per tick. With MagnetActiveTime 10 and perk factor
		// 1: step = 1/10 × 0.1 = 0.01, rotation drops 1.8° per tick and reaches −180° after 100
		// ticks.
		MagnetTimeStep = 1f / (DAO.Settings.MagnetActiveTime * PlayerController.instance.Perk_MagnetTimeFactor) * IMAGE_UPDATE_INTERVAL;
		MagnetTimeRemain = DAO.Settings.MagnetActiveTime * PlayerController.instance.Perk_MagnetTimeFactor;
		
		// Starts the coin-burst watcher, which runs only while magnetIsActive stays true.
		ActivateCoinCounter();
		while (MagnetTimeRemain > 0)
		{
			yield return magnet_counter_interval;
			
			MagnetTimeRemain -= IMAGE_UPDATE_INTERVAL;
			
			powerUpMagnetFillRot.z -= MagnetTimeStep * 180;
			powerUpMagnetFillImage.localEulerAngles = powerUpMagnetFillRot;

			// Reuses a pooled sparkle at the magnet anchor if one is free, otherwise creates one.
			if(sparklesList.Count > 0){

				tempSmallSparkle = sparklesList[0];
				sparklesList.RemoveAt(0);
				tempSmallSparkle.position = magnetSparklesParent.position;
				tempSmallSparkle.GetComponent<SmallSparkle>().startColor = magnetSparkleColor;
				tempSmallSparkle.gameObject.SetActive(true);
			}else{

				tempSmallSparkle = Instantiate(godSparklePrefab);
				tempSmallSparkle.SetParent(sparklesParent);
				tempSmallSparkle.GetComponent<SmallSparkle>().startColor = magnetSparkleColor;
				tempSmallSparkle.position = magnetSparklesParent.position;
			}

		}

		// Snaps to −180° so float drift in the per-tick steps leaves no gap at the end.
		powerUpMagnetFillRot.z = -180;
		powerUpMagnetFillImage.localEulerAngles = powerUpMagnetFillRot;
		
		powerUpMagnetFillImage.gameObject.SetActive(false);
		powerUpMagnetIcon.gameObject.SetActive(false);

		// Clearing the flag also ends ProcessCoinCounter on its next frame.
		magnetIsActive = false;
		PlayerController.instance.ActivateMagnet(false);
		
		magnetsBtn.gameObject.GetComponent<Outline>().enabled = false;
		magnetsBtn.enabled = true;
		SetPowerUpBtns();

		// The bar slides out only if neither god mode nor double coins still uses it.
		if (!godModeIsActive && !x2CoinsIsActive) {
			
			powerUpBarAnimator.Play("Run_PowerUpBar_out");
		}
	}

	/// <summary>
	/// Pick-up path for adrenaline: starts god mode without spending a stored drink, counts it
	/// toward a cup-run goal, and reports achievements at exactly 10, 50 and 100 uses.
	/// </summary>
	public static void OnEnergyCollected(){
		instance.ActivateGodMode(false);

		if(GameManager.curentGameState == GameManager.GameState.CUP_RUN){
			Run.Instance.runGoal.energyDrinksCollected++;
		}
		DAO.AdrenalineUsed++;
		if (DAO.AdrenalineUsed == 10)
			NativeSocial._.ReportAchievment("ACHIEVEMENT_ID_ADRENALINE_10");
		else if (DAO.AdrenalineUsed == 50)
			NativeSocial._.ReportAchievment("ACHIEVEMENT_ID_ADRENALINE_50");
		else if (DAO.AdrenalineUsed == 100)
			NativeSocial._.ReportAchievment("ACHIEVEMENT_ID_ADRENALINE_100");

		BI._.Flow_FTUE(BI.FLOW_STEP.POWERUP_PICKED);
	}

	public void ActivateGodMode(){
		ActivateGodMode(true);
	}

	public void ActivateGodMode(bool reduceAmount = true) {
		
		
		if ((DAO.TotalEnergyDrinksCollected < 1 && reduceAmount == true) || PowerupsAvailable == false)
			return;

		// A restart also drops save-me mode, so the new run of god mode gets the full perk-scaled
		// duration.
		if (godModeIsActive){
			StopCoroutine("ProcessGodMode");
			saveMeOn = false;
		}

		if (!magnetIsActive && !godModeIsActive && !x2CoinsIsActive) {
			
			powerUpBarAnimator.Play("Run_PowerUpBar_in");
		}

		godModeFeedback = false;
		startGodEnd = false;
		godModeIsActive = true;
		PlayerController.instance.God();

		AudioManager.Instance.OnPowerUpBTN();

		// A cup run records adrenaline use unless this is the save-me shield.
		if (GameManager.curentGameState == GameManager.GameState.CUP_RUN && !saveMeOn) {
			Run.Instance.runGoal.AdrenalineUsed = true;
		}

		if(reduceAmount){

			AudioManager.Instance.OnPowerUpBTN();

			DAO.TotalEnergyDrinksCollected--;

			godModeBtn.gameObject.GetComponent<Outline>().enabled = true;
			godModeBtn.enabled = false;

		}
		
		powerUpGodFillImage.gameObject.SetActive(true);
		powerUpAndrenalineIcon.gameObject.SetActive(true);

		// God fill takes slot 1; the other two fills shift as in ActivateMagnet, with the
		// double-coins branch winning when both are active.
		powerUpGodFillImage.transform.parent = fillParent1;
		powerUpGodFillRot.z = 0;
		powerUpGodFillImage.localEulerAngles = powerUpGodFillRot;

		powerUpMagnetIcon.gameObject.SetActive(false);
		
		powerUpX2Icon.gameObject.SetActive(false);
		
		if (magnetIsActive){
			powerUpMagnetFillImage.transform.parent = fillParent2;
			powerUpX2FillImage.transform.parent = fillParent3;
			
		}	
		if(x2CoinsIsActive){
			powerUpX2FillImage.transform.parent = fillParent2;
			powerUpMagnetFillImage.transform.parent = fillParent3;
			
		}

		StartCoroutine("ProcessGodMode");
	}

	
	IEnumerator ProcessGodMode()
	{
		if(!saveMeOn){
			// Normal duration is the setting scaled by the energy perk factor; with 8 s and factor
			// 1 the step is 0.0125 and the fill turns 2.25° per tick.
			GodModeTimeStep = 1f / (DAO.Settings.GodModeActiveTime * PlayerController.instance.Perk_EnergyTimeFactor) * IMAGE_UPDATE_INTERVAL;
			GodModeTimeRemain = DAO.Settings.GodModeActiveTime * PlayerController.instance.Perk_EnergyTimeFactor;
		}else{
			// Save-me shield: fixed 3 s, step 1/3 × 0.1 ≈ 0.033, so 6° per tick over 30 ticks.
			GodModeTimeStep = 1f / (3f) * IMAGE_UPDATE_INTERVAL;
			GodModeTimeRemain = 3;
		}

		while (GodModeTimeRemain > 0) {
			yield return godmode_counter_interval;
			
			GodModeTimeRemain -= IMAGE_UPDATE_INTERVAL;
			
			powerUpGodFillRot.z -= GodModeTimeStep * 180;
			powerUpGodFillImage.localEulerAngles = powerUpGodFillRot;
			
			// Tells the player the shield is ending once under 2 s remain; for the 3 s save-me
			// shield that is about 1 s in.
			if (!startGodEnd && GodModeTimeRemain < 2f) {
				startGodEnd = true;
				PlayerController.instance.StartGodEnd();
			}

			// Warning feedback under 3 s left, only for normal god mode; with save-me it never
			// fires because the remaining time starts at 3.
			if (!saveMeOn && !godModeFeedback && GodModeTimeRemain < 3f) {

				godModeFeedback = true;
				
				CrossSceneUIHandler.Instance.GodModeFeedback(1);
			}
			 
			if(sparklesList.Count > 0){
				
				tempSmallSparkle = sparklesList[0];
				sparklesList.RemoveAt(0);
				tempSmallSparkle.position = godSparklesParent.position;
				tempSmallSparkle.GetComponent<SmallSparkle>().startColor = godSparkleColor;
				tempSmallSparkle.gameObject.SetActive(true);
			}else{
				
				tempSmallSparkle = Instantiate(godSparklePrefab);
				tempSmallSparkle.transform.SetParent(sparklesParent);
				tempSmallSparkle.GetComponent<SmallSparkle>().startColor = godSparkleColor;
				tempSmallSparkle.transform.position = godSparklesParent.position;
			}

		}

		// End feedback is also skipped for the save-me shield.
		if (!saveMeOn) {
			CrossSceneUIHandler.Instance.GodModeFeedback(2);
		}
		
		powerUpGodFillRot.z = -180f;
		powerUpGodFillImage.localEulerAngles = powerUpGodFillRot;

		powerUpGodFillImage.gameObject.SetActive(false);
		powerUpAndrenalineIcon.gameObject.SetActive(false);
		
		PlayerController.instance.UnGod();
		godModeIsActive = false;
		godModeFeedback = false;
		startGodEnd = false;
		// All god-mode flags return to their idle state so the next activation starts clean.
		saveMeOn = false;
		
		godModeBtn.gameObject.GetComponent<Outline>().enabled = false;
		godModeBtn.enabled = true;

		SetPowerUpBtns();
		
		if (!magnetIsActive && !x2CoinsIsActive) {
			
			powerUpBarAnimator.Play("Run_PowerUpBar_out");
		}
	}

	/// <summary>
	/// Pick-up path: starts double coins without spending a stored one.
	/// </summary>
	public static void OnX2CoinsCollected(){
		instance.ActivateX2Coins(false);
	}

	public void ActivateX2Coins(){
		ActivateX2Coins(true);
	}

	/// <summary>
	/// Same guard and restart rules as ActivateMagnet.
	/// </summary>
	public void ActivateX2Coins(bool reduceAmount = true) {

		if((reduceAmount == true && DAO.TotalX2CoinsCollected < 1) || PowerupsAvailable == false)
			return;

		if (x2CoinsIsActive){
			StopCoroutine("ProcessX2Coins");
		}
		
		
		if (!magnetIsActive && !godModeIsActive && !x2CoinsIsActive) {
			
			powerUpBarAnimator.Play("Run_PowerUpBar_in");
		}

		x2CoinsIsActive = true;
		// Static flag read outside this class; it stays true until ProcessX2Coins finishes.
		Coin.isX2 = true;
		AudioManager.Instance.X2PowerUp();

		powerUpX2FillImage.gameObject.SetActive(true);
		powerUpX2Icon.gameObject.SetActive(true);
		
		powerUpX2FillImage.transform.parent = fillParent1;
		// Starts at 360° rather than 0; ProcessX2Coins turns it down to 180°, the same half-turn
		// sweep the other fills make from 0° to −180°.
		powerUpX2FillRot.z = 360;
		powerUpX2FillImage.localEulerAngles = powerUpX2FillRot;

		powerUpMagnetIcon.gameObject.SetActive(false);
		
		powerUpAndrenalineIcon.gameObject.SetActive(false);
		
		if (magnetIsActive){
			powerUpMagnetFillImage.transform.parent = fillParent2;
			powerUpGodFillImage.transform.parent = fillParent3;
		}
		
		if(godModeIsActive){
			
			powerUpGodFillImage.transform.parent = fillParent2;
			powerUpMagnetFillImage.transform.parent = fillParent3;
			
		}

		// Started before the stored count is spent; the coroutine only sets its timer fields
		// before its first yield, so the order has no visible effect.
		StartCoroutine("ProcessX2Coins");

		if(reduceAmount == true){

			AudioManager.Instance.OnPowerUpBTN();

			DAO.TotalX2CoinsCollected--;
			
			x2CoinsBtn.gameObject.GetComponent<Outline>().enabled = true;
			x2CoinsBtn.enabled = false;
		}
	}
	
	IEnumerator ProcessX2Coins()
	{
		// Uses the x2CoinsActiveTime field with no perk factor. With 10 s: step = 1/(10 × 0.1) =
		// 1, so 1.8° per tick and 100 ticks from 360° to 180°.
		x2CoinsTimeStep = 1f / (x2CoinsActiveTime * IMAGE_UPDATE_INTERVAL);
		x2CoinsTimeRemain = x2CoinsActiveTime;

		while (x2CoinsTimeRemain > 0) {
			yield return x2_coins_counter_interval;
			
			x2CoinsTimeRemain -= IMAGE_UPDATE_INTERVAL;
			
			powerUpX2FillRot.z -= x2CoinsTimeStep * 1.8f;
			powerUpX2FillImage.localEulerAngles = powerUpX2FillRot;
			
			if(sparklesList.Count > 0){
			
			tempSmallSparkle = sparklesList[0];
			sparklesList.RemoveAt(0);
			tempSmallSparkle.position = x2SparklesParent.position;
			tempSmallSparkle.GetComponent<SmallSparkle>().startColor = x2SparkleColor;
			tempSmallSparkle.gameObject.SetActive(true);
			}else{
				
				tempSmallSparkle = Instantiate(godSparklePrefab);
				tempSmallSparkle.transform.SetParent(sparklesParent);
				tempSmallSparkle.GetComponent<SmallSparkle>().startColor = x2SparkleColor;
				tempSmallSparkle.transform.position = x2SparklesParent.position;
			}
		}
		
		// Snaps to the final 180° to absorb float drift.
		powerUpX2FillRot.z = 180;
		powerUpX2FillImage.localEulerAngles = powerUpX2FillRot;
		
		powerUpX2FillImage.gameObject.SetActive(false);
		powerUpX2Icon.gameObject.SetActive(false);

		// The bar slides out only when neither other bar power-up is active; Coin.isX2 and the
		// flag are cleared after the buttons are restored.
		if (!godModeIsActive && !magnetIsActive) {
			
			powerUpBarAnimator.Play("Run_PowerUpBar_out");
		}

		x2CoinsBtn.gameObject.GetComponent<Outline>().enabled = false;
		x2CoinsBtn.enabled = true;
		SetPowerUpBtns();

		Coin.isX2 = false;
		x2CoinsIsActive = false;
	}

	/// <summary>
	/// Static hook per completed section: advances LastSectionNumber and passes the section to the
	/// map builder that matches the current game state; other states only count.
	/// </summary>
	public static void OnSectionAchieved(int direction, bool Is_T_Section, WorldSection.RegionType region) {

		LastSectionNumber ++;

		if(GameManager.curentGameState == GameManager.GameState.CUP_RUN){
			CupMapBuilder.OnSectionAchieved(direction, Is_T_Section, region);
		}else if(GameManager.curentGameState == GameManager.GameState.TUTORIAL_RUN
		 || GameManager.curentGameState == GameManager.GameState.TEST_RUN){
			
			TutorialMapBuilder.OnSectionAchieved(direction, Is_T_Section, region);

		}else if (GameManager.curentGameState == GameManager.GameState.INFINITY_RUN) {
			InfinityMapBuilder.OnSectionAchieved(direction, Is_T_Section,region);
		}

		if (GameManager.curentGameState == GameManager.GameState.CUP_RUN) {
			
			// Cup runs only: the crowd sound starts once when the section number reaches the
			// section count minus 10, e.g. section 30 of 40.
			if (!instance.fiveSectionsToEnd && (LastSectionNumber >= Run.Instance.sections.Count - 10)) {
				
				instance.fiveSectionsToEnd = true;
				
				AudioManager.Instance.OnEndRunCrowd(true);
			}
		}
	}

	/// <summary>
	/// Adds coins to the saved total at once, then to the cup or tutorial goal or the practice
	/// controller depending on mode, and always to this run's tally.
	/// </summary>
	public static void OnCoinCollected(int coinAmount) {
		DAO.TotalCoinsCollected += coinAmount;
		if (GameManager.curentGameState == GameManager.GameState.CUP_RUN || GameManager.curentGameState == GameManager.GameState.TUTORIAL_RUN) {
			Run.Instance.runGoal.coinsCollected += coinAmount;
		}else if (GameManager.curentGameState == GameManager.GameState.INFINITY_RUN) {
			PracticeRunController.Instance.CoinsCollected += coinAmount;
		}
		instance.coinsCollectedInThisRun += coinAmount;
		
		CrossSceneUIHandler.Instance.UpdateCoinsAmount();
	}

	/// <summary>
	/// Each call raises coinsCounter for 2 s; overlapping calls stack, so 15 coins within 2 s gives
	/// a count of 15.
	/// </summary>
	public void CoinCounter(){
		StartCoroutine(MassiveCoinCounter());
	}

	IEnumerator MassiveCoinCounter(){
		coinsCounter++;
		yield return coinsCounterWait;
		coinsCounter--;
	}

	/// <summary>
	/// Stop then start by name so at most one watcher runs even when a magnet is re-activated.
	/// </summary>
	public void ActivateCoinCounter(){
		StopCoroutine("ProcessCoinCounter");
		StartCoroutine("ProcessCoinCounter");
	}

	IEnumerator ProcessCoinCounter(){

		while (magnetIsActive) {

			// Hysteresis: the cheer plays when 15 or more coins fall in the 2 s window and cannot
			// play again until the count has dropped below 5.
			if(!massiveCoinAchived && coinsCounter >= 15){
				massiveCoinAchived = true;
				//crowd cheer short add
				AudioManager.Instance.PlayerWoohoo();
			}else if(massiveCoinAchived && coinsCounter < 5){
				massiveCoinAchived = false;

			}

			if(coinsCounter > maxCoinsCounter){
				maxCoinsCounter = coinsCounter;
			}

			yield return _waitEndFrame;
		}

		// Re-arms the cheer for the next magnet.
		massiveCoinAchived = false;
	}

	/// <summary>
	/// These goal hooks only count in cup runs; other modes ignore the event.
	/// </summary>
	public static void OnHitPlayer() {
		if (GameManager.curentGameState == GameManager.GameState.CUP_RUN) {
			Run.Instance.runGoal.hits++;
		}
	}

	public static void OnTargetShotByBall() {

		if (GameManager.curentGameState == GameManager.GameState.CUP_RUN) {
			Run.Instance.runGoal.targetsDown++;
		}
	}

	/// <summary>
	/// Practice runs feed meters to the player's level data and test for a new best.
	/// </summary>
	public static void OnDistancePassed(int meters) {

		if (GameManager.curentGameState == GameManager.GameState.INFINITY_RUN) {
			PlayerController.instance.data.UpdateMetersToNextLevel(meters);
			// The best-score test compares the total from before this call, because the meters are
			// added only afterwards.
			if(!highScoreAchived && totalMeters > DAO.BestPracticeScore && DAO.PlayPracticePopup != 0){
				highScoreAchived = true;
				GameManager.Instance.needToShowRateUsPopup = true;
				
				PracticeRunController.Instance.NewHighScore();
			}
		}
		
		totalMeters += meters;
	}

	public static void OnTackleEnemy() {
		if (GameManager.curentGameState == GameManager.GameState.CUP_RUN) {
			Run.Instance.runGoal.enemiesTackled++;
		}
	}

	/// <summary>
	/// Zeroing the timers does not stop the coroutines at once: each loop ends after its current
	/// 0.1 s wait and then runs its normal cleanup.
	/// </summary>
	public void StopProcesses() {
		GodModeTimeRemain = 0;
		MagnetTimeRemain = 0;
		x2CoinsTimeRemain = 0;
		SpeedBoostTimeRemain = 0;
	}

	/// <summary>
	/// Called as the run reaches its end: halts a cup run, winds down power-ups and blocks new
	/// ones.
	/// </summary>
	public void PreEndSectionAchieved() {
		if (GameManager.curentGameState == GameManager.GameState.CUP_RUN) {
			Run.Instance.running = false;
		}
		StopProcesses();

		PowerupsAvailable = false;

		// No medals ends the run now; showEndRunResults(false) then takes the non-crash branch and
		// logs a missed objective. With medals the player only prepares to end here.
		if (Run.Instance.runGoal.medalsWon() <= 0) {
			PlayerController.instance.EndRun(false);
			StartCoroutine(showEndRunResults(false));
			
		} else {
			PlayerController.instance.PrepareToEnd();
			

		}
	}

	/// <summary>
	/// Ends the run as completed and shows results after the non-crash 3 s delay.
	/// </summary>
	public void EndSectionAchieved() {

			PlayerController.instance.EndRun(true);
			StartCoroutine(showEndRunResults(false));
	}

	/// <summary>
	/// Cup and practice runs stop and offer a save-me screen; a tutorial shows its failure screen
	/// and logs hard or soft damage; any other state grays the camera and switches to game over.
	/// </summary>
	public void OnPlayerDie() {
		if(GameManager.curentGameState == GameManager.GameState.CUP_RUN)
		{
			Run.Instance.running = false;
			Run.Instance.runGoal.playerDie = true;
			CupRunController.Instance.ShowSaveMeScreen();
		} else if(GameManager.curentGameState == GameManager.GameState.INFINITY_RUN){
			PracticeRunController.Instance.running = false;
			PracticeRunController.Instance.ShowSaveMeScreen();
		} else if(GameManager.curentGameState == GameManager.GameState.TUTORIAL_RUN){
			CupRunController.Instance.FailedScrn(true);
			if(PlayerController.instance.hardDamage){
                    UnitedAnalytics.LogEvent("failed in tutorial", "hard", "", LastSectionNumber);
                }else{
                    UnitedAnalytics.LogEvent("failed in tutorial", "soft", "", LastSectionNumber);
                }
			BI._.Flow_FTUE(BI.FLOW_STEP.TUTORIAL_FAILED);
			BI._.Wallet_Deposit(Run.Instance.runGoal.coinsCollected, "Tutorial Failed", "CYRATIA Coins", "FTUE", "13",string.Empty);
		} else {
			CameraFollow.instance.GrayScale();
			GameManager.SwitchState(GameManager.GameState.GAME_OVER);
		}
	}

	/// <summary>
	/// Declining the save-me ends the run through the crash branch.
	/// </summary>
	public void OnSaveMeDeclined() {
		StartCoroutine(showEndRunResults(true));
	}

	IEnumerator showEndRunResults(bool crash = false) {
		// Tutorial runs only wait 1 s, log completion and show the finish message, with no result
		// screen or coin bonus.
		if(GameManager.curentGameState == GameManager.GameState.TUTORIAL_RUN){
			yield return new WaitForSeconds(1);
			BI._.Flow_FTUE(BI.FLOW_STEP.TUTORIAL_COMPLETED);
			BI._.Wallet_Deposit(Run.Instance.runGoal.coinsCollected, "Tutorial Completed", "CYRATIA Coins", "FTUE", "14",string.Empty);
		Tutorial.Instance.FinishMassage1();
		} else {
		
		// Crash branch: after 0.1 s the result screen gets −1 and the failure is logged with the
		// damage kind and section reached.
		if (crash == true) {
			//IF RUN FAILS
			yield return new WaitForSeconds(0.1f);
			CupRunController.Instance.SetWonScreen(-1);
			if(PlayerController.instance.hardDamage){
				BI._.QuestRun_Failed(GameManager.CurrentRun.id,
					Run.Instance.runGoal.coinsCollected, "hard", LastSectionNumber);
				}else{
				BI._.QuestRun_Failed(GameManager.CurrentRun.id,
					Run.Instance.runGoal.coinsCollected, "soft", LastSectionNumber);
			  }

		} else {
			//IF RUN SUCSEEDS
			
			yield return new WaitForSeconds(3f);
			// Non-crash branch: after 3 s the screen shows the medal count; zero medals is logged
			// as a missed objective.
			CupRunController.Instance.SetWonScreen(Run.Instance.runGoal.medalsWon());

			if(Run.Instance.runGoal.medalsWon() == 0){
				//failed in quest
				BI._.QuestRun_Failed(GameManager.CurrentRun.id,
					Run.Instance.runGoal.coinsCollected, "objective missed", LastSectionNumber);
				BI._.Wallet_Deposit(Run.Instance.runGoal.coinsCollected,
					"Quest Run Failed", "CYRATIA Coins");
			}else{
				//completed quest
				BI._.QuestRun_Completed(GameManager.CurrentRun.id, 
					Run.Instance.runGoal.coinsCollected, Run.Instance.runGoal.medalsWon() == 1? "Silver" : "Gold");
				Debug.Log("dev__________ IndexInQuest: "+GameManager.CurrentRun.IndexInQuest + "   CurrentRun.id: "+ GameManager.CurrentRun.id);
				Debug.Log("dev__________ ActiveCup.id: "+ GameManager.ActiveCup.id);
			}
			
			
		}
		
		// Reached by both non-tutorial branches, so crashed runs also pass the perk and medal
		// checks below.
		CupRunController.Instance.ShowWonScreen();

		// Perk bonus is paid only when at least one medal was won.
		if (PlayerController.instance.Perk_MoneyBonusIfRunCompleted > 0 && Run.Instance.runGoal.medalsWon() > 0) {
				DAO.TotalCoinsCollected += PlayerController.instance.Perk_MoneyBonusIfRunCompleted;
				BI._.Wallet_Deposit(PlayerController.instance.Perk_MoneyBonusIfRunCompleted,
					"Extra Coins For Player Skill", "CYRATIA Coins");
			}
		
			
		
		// Cup medal bonus: 1 medal adds 50 coins, 2 add 100. The saved total gains only the bonus,
		// since run coins were already added per coin in OnCoinCollected, but the logged deposit
		// includes both.
		if(GameManager.curentGameState == GameManager.GameState.CUP_RUN){
			
			if (Run.Instance.runGoal.medalsWon() == 1) {
						DAO.TotalCoinsCollected += 50;
						BI._.Wallet_Deposit(Run.Instance.runGoal.coinsCollected + 50,
							"Quest Run won Silver", "CYRATIA Coins");
					} else if (Run.Instance.runGoal.medalsWon() == 2) {
						DAO.TotalCoinsCollected += 100;
						BI._.Wallet_Deposit(Run.Instance.runGoal.coinsCollected + 100,
							"Quest Run won Gold", "CYRATIA Coins");
					}
		}
		}
	}

	/// <summary>
	/// Flips fakedWonScrnPanel on and off on each call.
	/// </summary>
	public void FakeWonScrnBtnToggle(){
		
		fakedWonScrnOn = !fakedWonScrnOn;
		
		if(fakedWonScrnOn){
			fakedWonScrnPanel.SetActive(true);
		}else{
			fakedWonScrnPanel.SetActive(false);
		}
		
	}

	/// <summary>
	/// Forces a goal type and one stat onto the current run goal and then ends the run through
	/// EndSectionAchieved; values outside 1 to 21 do nothing.
	/// </summary>
	public void ShowFakedWonScreen(int goal) {
		
		switch (goal) {
		case 1:
			Run.Instance.runGoal.goal = RunGoal.GoalType.COLLECT_COINS;
			Run.Instance.runGoal.coinsCollected = 150;
			EndSectionAchieved();
			break;
		case 2:
			Run.Instance.runGoal.goal = RunGoal.GoalType.COLLECT_COINS;
			Run.Instance.runGoal.coinsCollected = 100;
			EndSectionAchieved();
			break;
		case 3:
			Run.Instance.runGoal.goal = RunGoal.GoalType.COLLECT_ENERGY_DRINKS;
			Run.Instance.runGoal.energyDrinksCollected = 5;
			EndSectionAchieved();
			break;
		case 4:
			Run.Instance.runGoal.goal = RunGoal.GoalType.COLLECT_ENERGY_DRINKS;
			Run.Instance.runGoal.energyDrinksCollected = 3;
			EndSectionAchieved();
			break;
		case 5:
			Run.Instance.runGoal.goal = RunGoal.GoalType.COMPLETE_RUN;
			Run.Instance.runGoal.hits = 0;
			EndSectionAchieved();
			break;
		case 6:
			Run.Instance.runGoal.goal = RunGoal.GoalType.COMPLETE_RUN;
			Run.Instance.runGoal.hits = 1;
			EndSectionAchieved();
			break;
		case 7:
			Run.Instance.runGoal.goal = RunGoal.GoalType.COMPLETE_TRACK_IN_LESS_THAN_X_SECONDS;
			Run.Instance.runGoal.playTime = (int)RunGoal.COMPLETE_RUN_IN_LESS_THAN_X_SEC_FOR_2_MEDAL;
			EndSectionAchieved();
			break;
		case 8:
			Run.Instance.runGoal.goal = RunGoal.GoalType.COMPLETE_TRACK_IN_LESS_THAN_X_SECONDS;
			Run.Instance.runGoal.playTime = (int)RunGoal.COMPLETE_RUN_IN_LESS_THAN_X_SEC_FOR_1_MEDAL;
			EndSectionAchieved();
			break;
		case 9:
			Run.Instance.runGoal.goal = RunGoal.GoalType.DONT_GET_HIT;
			Run.Instance.runGoal.hits = 0;
			Run.Instance.runGoal.AdrenalineUsed = false;
			EndSectionAchieved();
			break;
		case 10:
			Run.Instance.runGoal.goal = RunGoal.GoalType.DONT_GET_HIT;
			Run.Instance.runGoal.hits = 1;
			Run.Instance.runGoal.AdrenalineUsed = false;
			EndSectionAchieved();
			break;
		case 11:
			Run.Instance.runGoal.goal = RunGoal.GoalType.KICK_BALL_AT_TARGET;
			Run.Instance.runGoal.targetsDown = (int)RunGoal.KICK_BALL_AT_TARGET_FOR_2_MEDAL;
			EndSectionAchieved();
			break;
		case 12:
			Run.Instance.runGoal.goal = RunGoal.GoalType.KICK_BALL_AT_TARGET;
			Run.Instance.runGoal.targetsDown = (int)RunGoal.KICK_BALL_AT_TARGET_FOR_1_MEDAL;
			EndSectionAchieved();
			break;
		case 13:
			Run.Instance.runGoal.goal = RunGoal.GoalType.TACKLE_ENEMIES;
			Run.Instance.runGoal.enemiesTackled = (int)RunGoal.TACKLE_ENEMIES_FOR_2_MEDAL;
			EndSectionAchieved();
			break;
		case 14:
			Run.Instance.runGoal.goal = RunGoal.GoalType.TACKLE_ENEMIES;
			Run.Instance.runGoal.enemiesTackled = (int)RunGoal.TACKLE_ENEMIES_FOR_1_MEDAL;
			EndSectionAchieved();
			break;
		case 15:
			Run.Instance.runGoal.goal = RunGoal.GoalType.COLLECT_COINS;
			Run.Instance.runGoal.coinsCollected = 0;
			EndSectionAchieved();
			break;
		case 16:
			Run.Instance.runGoal.goal = RunGoal.GoalType.COLLECT_ENERGY_DRINKS;
			Run.Instance.runGoal.energyDrinksCollected = 0;
			EndSectionAchieved();
			break;
		case 17:
			Run.Instance.runGoal.goal = RunGoal.GoalType.COMPLETE_RUN;
			Run.Instance.runGoal.hits = 10;
			EndSectionAchieved();
			break;
		case 18:
			Run.Instance.runGoal.goal = RunGoal.GoalType.COMPLETE_TRACK_IN_LESS_THAN_X_SECONDS;
			Run.Instance.runGoal.playTime = 120;
			EndSectionAchieved();
			break;
		case 19:
			Run.Instance.runGoal.goal = RunGoal.GoalType.DONT_GET_HIT;
			Run.Instance.runGoal.hits = 10;
			Run.Instance.runGoal.AdrenalineUsed = true;
			EndSectionAchieved();
			break;
		case 20:
			Run.Instance.runGoal.goal = RunGoal.GoalType.KICK_BALL_AT_TARGET;
			Run.Instance.runGoal.targetsDown = 0;
			EndSectionAchieved();
			break;
		case 21:
			Run.Instance.runGoal.goal = RunGoal.GoalType.TACKLE_ENEMIES;
			Run.Instance.runGoal.enemiesTackled = 0;
			EndSectionAchieved();
			break;
		}
	}
	/// <summary>
	/// Hides the result screen and clears the input flag and sparkles set while it showed.
	/// </summary>
	public void HideFakedWonScrn(){
		CupRunController.Instance.HideWonScreen();
		
		GM_Input._.CupRunLooseWon = false;
		

		CrossSceneUIHandler.Instance.sparklesOn = false;
		
	}

	/// <summary>
	/// Called by PowerUp gameobject when collected
	/// </summary>
	public static void OnSpeedBoostCollected() {
		// The sound plays after activation; speed boost ignores PowerupsAvailable and has no
		// button or stored count.
		instance.ActivateSpeedBoost();
		AudioManager.Instance.SpeedBoost();
	}

	/// <summary>
	/// Activates SpeedBoost for X seconds via ProcessSpeedBoost
	/// </summary>
	public void ActivateSpeedBoost() {
		// Re-activation restarts the full duration, using the same by-name stop as the other
		// power-ups.
		if (speedBoostIsActive){
			StopCoroutine("ProcessSpeedBoost");
		}
		
		speedBoostIsActive = true;
		PlayerController.instance.SpeedBoost(true);

		StartCoroutine("ProcessSpeedBoost");
	}

	IEnumerator ProcessSpeedBoost()
	{
		SpeedBoostTimeStep = 1f / (SpeedBoostActiveTime * IMAGE_UPDATE_INTERVAL);
		// Only the remaining time drives the loop; no fill image or sparkle is shown for speed
		// boost.
		SpeedBoostTimeRemain = SpeedBoostActiveTime;
		
		while (SpeedBoostTimeRemain > 0) {
			yield return speed_boost_counter_interval;
			
			SpeedBoostTimeRemain -= IMAGE_UPDATE_INTERVAL;
		}
		
		PlayerController.instance.SpeedBoost(false);

		speedBoostIsActive = false;
	}

	/// <summary>
	/// Shows a button with its count for each stored power-up above zero and hides the rest, then
	/// packs visible buttons into the slots.
	/// </summary>
	public void SetPowerUpBtns(){

		if(DAO.TotalEnergyDrinksCollected > 0){
			haveGodMode = true;
			godModeBtn.gameObject.SetActive(true);
			godModeBtnValueTxt.text = DAO.TotalEnergyDrinksCollected.ToString();
		}else{
			haveGodMode = false;
			godModeBtn.gameObject.SetActive(false);
		}

		if(DAO.TotalMagnetsCollected > 0){
			haveMagnets = true;
			magnetsBtn.gameObject.SetActive(true);
			magnetsBtnValueTxt.text = DAO.TotalMagnetsCollected.ToString();
		}else{
			haveMagnets = false;
			magnetsBtn.gameObject.SetActive(false);
		}

		if(DAO.TotalX2CoinsCollected > 0){
			haveX2 = true;
			x2CoinsBtn.gameObject.SetActive(true);
			x2CoinsBtnValueTxt.text = DAO.TotalX2CoinsCollected.ToString();
		}else{
			haveX2 = false;
			x2CoinsBtn.gameObject.SetActive(false);
		}

		// God mode always takes slot 1, magnets the next free slot, double coins after both. With
		// magnets and double coins but no drinks: magnets in slot 1, double coins in slot 2.
		if(haveGodMode){

			godModeBtn.transform.position = powerUpBtnPos1.position;
            godModeBtn.transform.parent = powerUpBtnPos1;
		}
		
		if(haveMagnets && !haveGodMode){
			magnetsBtn.transform.position = powerUpBtnPos1.position;
			magnetsBtn.transform.parent = powerUpBtnPos1;
		}else if(haveMagnets && haveGodMode){
			magnetsBtn.transform.position = powerUpBtnPos2.position;
			magnetsBtn.transform.parent = powerUpBtnPos2;
		}

		if(haveX2 && !haveGodMode && !haveMagnets){
			x2CoinsBtn.transform.position = powerUpBtnPos1.position;
			x2CoinsBtn.transform.parent = powerUpBtnPos1;
		}else if((haveX2 && haveGodMode && !haveMagnets) || (!haveGodMode && haveMagnets)){
			x2CoinsBtn.transform.position = powerUpBtnPos2.position;
			x2CoinsBtn.transform.parent = powerUpBtnPos2;
		}else if(haveX2 && haveGodMode && haveMagnets){
			x2CoinsBtn.transform.position = powerUpBtnPos3.position;
			x2CoinsBtn.transform.parent = powerUpBtnPos3;
		}

	}
}
