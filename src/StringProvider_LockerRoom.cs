/*
 * Gives every locker-room panel its localized text once, in Awake. These include the runs and
 * medikit screens, player choice and recruiting, the cup-won screen, the onboarding popups, the
 * low-energy prompt, upgrades and the rate-us popup. Each Text field, assigned in the Inspector,
 * receives the string DAO.Language.GetString returns for its key, with nothing added. Many keys
 * are shared: "not-now" alone feeds six popup buttons plus the rate-us one. Changing a key's
 * translation therefore changes every label bound to it. A field left unassigned makes Awake throw
 * at its line, and every label after it stays unset.
 */
using UnityEngine;

public class StringProvider_LockerRoom : MonoBehaviour {

    /// <summary>
    /// The prefixes group labels by panel, and the numbered NotNow and RecruitPlayer fields are
    /// separate copies because each popup has its own button object.
    /// </summary>
    public UnityEngine.UI.Text RS_Title, RS_Prize, MK_Title, MK_UseBtn,MK_GetBtn, PCS_Title, PTBIS_CancelBtn, PTBIS_RecruitBtn, CW_Title, CW_GreatWork, CW_YouFinished, CW_Announcment, CW_SendGiftBTn, CW_ConnectToFBBtn,CW_AlreadyCompleted,
	OngiongTXT,
	RecruitPlayerTXT,
	PickPlayerTXT,
	PracticeBTN,
	CupBTN,
	GoBTN,
	SwipeLeftOrRight,
	NotNow1,
	Heal,
	HealBtn,
	YourPlayerIsTired,
	NotNow2,
	RecruitAnother,
	RecruitPlayer,
	YouHaveEnoughFBC,
	NotNow3,
	RecruitPlayer2,
	Get,
	AnotherPlayerIsJust,
	NotNow4,
	Practice,
	PracticeBtn,
	PracticeToRaiseYour,
	NotNow5,
	StartACup,
	StartCup,
	PlayCupsToGet,
	NotNow6,
	WelcomeOfferTitle,
	GetIt,
	WelcomeOfferOfer,
	LowEnergy_Title,
	LowEnergy_Body,
	LowEnergy_HealBtn,
	LowEnergy_ChoosePlayerBtn,
	perks_UpgradeTitle,
	perks_GetMoreSkills,
	rs_title,
	rs_loveOurGame,
	rs_rateUsAndGet,
	rs_rateUsBtn,
	rs_notNowBtn,
	rs_thankYou,
	rs_feelFree,
	rs_closeBtn,
	questMapHeader,
	skillsHeader;

	// Use this for initialization
	void Awake () {
		// RS_Title reads "runs-title", the same key the main-menu stats use for their runs label.
		RS_Title.text 					= DAO.Language.GetString("runs-title"); 
		RS_Prize.text 					= DAO.Language.GetString("prize"); 
		MK_Title.text 					= DAO.Language.GetString("medikits-title"); 
		MK_UseBtn.text 					= DAO.Language.GetString("use"); 
		MK_GetBtn.text 					= DAO.Language.GetString("get");
		PCS_Title.text 					= DAO.Language.GetString("player-choose-title"); 
		PTBIS_CancelBtn.text 			= DAO.Language.GetString("cancel"); 
		PTBIS_RecruitBtn.text 			= DAO.Language.GetString("recruit"); 
		CW_Title.text 					= DAO.Language.GetString("cup-won-title");
		CW_GreatWork.text 				= DAO.Language.GetString("great-work"); 
		CW_YouFinished.text 			= DAO.Language.GetString("you-finished"); 
		CW_Announcment.text 			= DAO.Language.GetString("send-free-gift"); 
		CW_SendGiftBTn.text 			= DAO.Language.GetString("send-gift-btn"); 
		CW_ConnectToFBBtn.text 			= DAO.Language.GetString("connect-to-fb"); 
		CW_AlreadyCompleted.text 		= DAO.Language.GetString("already-completed");

		// The popups below follow one pattern: a title, a body, an action button and a not-now
		// button, each filled from its own key or a shared one.
		OngiongTXT.text										= DAO.Language.GetString("ongoing");
		// RecruitPlayerTXT reads the key "reqruit-player", which is distinct from the
		// "recruit-player" read by RecruitPlayer and RecruitPlayer2, so the two can show different
		// text.
		RecruitPlayerTXT.text										= DAO.Language.GetString("reqruit-player");
		PickPlayerTXT.text										= DAO.Language.GetString("pick-player");
		// PracticeBTN reads "endless", while Practice and PracticeBtn read "practice", so the mode
		// button and the practice popup can be worded differently.
		PracticeBTN.text										= DAO.Language.GetString("endless");
		CupBTN.text										= DAO.Language.GetString("cup");
		GoBTN.text										= DAO.Language.GetString("go");
		SwipeLeftOrRight.text										= DAO.Language.GetString("swipe-left-or-right");
		NotNow1.text										= DAO.Language.GetString("not-now");
		// The heal title and the heal button both use "heal", as does the low-energy heal button
		// further down.
		Heal.text										= DAO.Language.GetString("heal");
		HealBtn.text										= DAO.Language.GetString("heal");
		YourPlayerIsTired.text										= DAO.Language.GetString("player-is-tired");
		NotNow2.text										= DAO.Language.GetString("not-now");
		RecruitAnother.text										= DAO.Language.GetString("recruit-another");
		RecruitPlayer.text										= DAO.Language.GetString("recruit-player");
		YouHaveEnoughFBC.text										= DAO.Language.GetString("you-have-enough");
		NotNow3.text										= DAO.Language.GetString("not-now");
		RecruitPlayer2.text										= DAO.Language.GetString("recruit-player");
		Get.text										= DAO.Language.GetString("get");
		AnotherPlayerIsJust.text										= DAO.Language.GetString("another-player-is-just");
		NotNow4.text										= DAO.Language.GetString("not-now");
		Practice.text										= DAO.Language.GetString("practice");
		PracticeBtn.text										= DAO.Language.GetString("practice");
		PracticeToRaiseYour.text										= DAO.Language.GetString("practice-to-raise");
		NotNow5.text										= DAO.Language.GetString("not-now");
		StartACup.text										= DAO.Language.GetString("start-a-cup");
		StartCup.text										= DAO.Language.GetString("start-cup");
		PlayCupsToGet.text										= DAO.Language.GetString("play-cups-to-get");
		NotNow6.text										= DAO.Language.GetString("not-now");
		// The welcome-offer labels read the underscored keys "starter_pack_title" and
		// "starter_pack_text"; any lookup must match that spelling exactly.
		WelcomeOfferTitle.text										= DAO.Language.GetString("starter_pack_title");
		GetIt.text										= DAO.Language.GetString("get-it");
		WelcomeOfferOfer.text										= DAO.Language.GetString("starter_pack_text");
		LowEnergy_Title.text										= DAO.Language.GetString("low-energy-title");
		LowEnergy_Body.text										= DAO.Language.GetString("low-energy-body");
		LowEnergy_HealBtn.text										= DAO.Language.GetString("heal");
		LowEnergy_ChoosePlayerBtn.text										= DAO.Language.GetString("low-energy-choose-player");
		perks_UpgradeTitle.text										= DAO.Language.GetString("upgrades");
		perks_GetMoreSkills.text										= DAO.Language.GetString("get-more-skills");
		// rs_title and rs_rateUsBtn share "rate-us", which the main menu settings button also
		// reads.
		rs_title.text										= DAO.Language.GetString("rate-us");
		rs_loveOurGame.text										= DAO.Language.GetString("love-our-game");
		rs_rateUsAndGet.text										= DAO.Language.GetString("rate-us-text");
		rs_rateUsBtn.text										= DAO.Language.GetString("rate-us");
		rs_notNowBtn.text										= DAO.Language.GetString("not-now");
		rs_thankYou.text										= DAO.Language.GetString("thank-you");
		rs_feelFree.text										= DAO.Language.GetString("rate-pop-up");
		// The rate-us close button reads "back", not a close-specific key.
		rs_closeBtn.text										= DAO.Language.GetString("back");
		questMapHeader.text										= DAO.Language.GetString("choose-quest");
		// The skills header reads "perks-str", the same key as the stats perks labels.
		skillsHeader.text										= DAO.Language.GetString("perks-str");

	}
}
