/*
 * Sets the tutorial-run labels once, in Awake, from DAO.Language.GetString keys, except the coin
 * amount, which comes from DAO.Settings.TutorialBonus. An unassigned Text field makes Awake throw
 * at its line, leaving the later labels unset.
 */
using UnityEngine;

public class StringProvider_TutorialRun : MonoBehaviour {

	public UnityEngine.UI.Text 	GoBtn,	YouReadyTitle, YouReadyText, CoinsCollectAmount, CollectBtn, YouReayTitle2, YourJourneyTxt, YouReadyText2, LockerRoomBtn, PauseTitle, PauseSubTitle, KeepRunningBtn, SkipTutorialBtn,TutFailedTitle,TutFailedSubTitle, TutRetryBtn, TutSkipTutorialBtn;

	// Use this for initialization
	void Awake () {
		GoBtn.text 						= DAO.Language.GetString("go");
		YouReadyTitle.text 				= DAO.Language.GetString("you-ready");
		YouReadyText.text 				= DAO.Language.GetString("here-are");
		// The bonus is concatenated after "x", so a TutorialBonus of 50 shows as "x50".
		CoinsCollectAmount.text 		= "x"+DAO.Settings.TutorialBonus;
		CollectBtn.text 				= DAO.Language.GetString("collect");
		// The second ready title repeats "you-ready", so both ready screens share one heading.
		YouReayTitle2.text 				= DAO.Language.GetString("you-ready");
		YourJourneyTxt.text 			= DAO.Language.GetString("journey-begins");
		YouReadyText2.text 				= DAO.Language.GetString("build-up");
		LockerRoomBtn.text 				= DAO.Language.GetString("locker-room");
		PauseTitle.text 				= DAO.Language.GetString("tutorial-paused"); 
		PauseSubTitle.text 				= DAO.Language.GetString("tutorial-status"); 
		KeepRunningBtn.text 			= DAO.Language.GetString("keep-running-tutorial"); 
		SkipTutorialBtn.text 			= DAO.Language.GetString("skip-tutorial"); 
		TutFailedTitle.text 			= DAO.Language.GetString("oh-no"); 
		TutFailedSubTitle.text 			= DAO.Language.GetString("tutorial-failed"); 
		TutRetryBtn.text 				= DAO.Language.GetString("retry"); 
		// The failed-screen skip button reads the same key as the pause screen's skip button.
		TutSkipTutorialBtn.text 		= DAO.Language.GetString("skip-tutorial"); 
	}
}
