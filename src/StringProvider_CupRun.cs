/*
 * Fills the cup-run screen labels with localized text once, in Awake, by looking up each key
 * through DAO.Language.GetString and writing the result into a Text field assigned in the
 * Inspector. Several fields share one key, so the same word appears on more than one panel. The
 * save-me cost label is the exception: it shows the number DAO.Settings.RetryRunCost instead of a
 * translated string. Every field must be assigned, because an empty one makes Awake throw at that
 * line and leaves all later labels unset.
 */
using UnityEngine;


	public class StringProvider_CupRun : MonoBehaviour {

	public UnityEngine.UI.Text 	GoalsTxt, RunIsReady, GoBtn, PauseTitle,pauseRunStatus, KeepRunningBtn,StopBtn,NextRunBTN, LockerRoomBTN, SaveMeBTN,SaveMeHeader,RetryBTN,CollectTxt,TotalTxt,Gold2TXT,Silver2TXT,Failed2TXT,ChipsTxt,SilverTXT,GoldTXT,GoldFeedbackTXT,SilverFeedbackTXT,FailFeedbackTXT,medalTxtGold,medalTxtSilver,SaveMeCostTxt;

	// Use this for initialization
		void Awake () {
			GoalsTxt.text 						=  DAO.Language.GetString("goals"); 
			RunIsReady.text 					= DAO.Language.GetString("run-ready"); 
			GoBtn.text 							= DAO.Language.GetString("go"); 
			PauseTitle.text 					= DAO.Language.GetString("cr-pause-title");
			pauseRunStatus.text 				= DAO.Language.GetString("run-status"); 
			KeepRunningBtn.text 				= DAO.Language.GetString("keep-running"); 
			StopBtn.text 						= DAO.Language.GetString("stop-run"); 
			NextRunBTN.text 					= DAO.Language.GetString("next-run"); 
			SaveMeBTN.text 						= DAO.Language.GetString("save-me");
			SaveMeHeader.text 					= DAO.Language.GetString("save-me-header");
			LockerRoomBTN.text 					= DAO.Language.GetString("locker-room"); 
			RetryBTN.text 						= DAO.Language.GetString("retry"); 
			CollectTxt.text 					= DAO.Language.GetString("gc-nc-collect-btn"); 
			TotalTxt.text 						= DAO.Language.GetString("total"); 
			ChipsTxt.text 						= DAO.Language.GetString("chips"); 
			SilverTXT.text 						= DAO.Language.GetString("silver"); 
			GoldTXT.text 						= DAO.Language.GetString("gold"); 
			// Gold2TXT and GoldFeedbackTXT reuse the "gold" key of GoldTXT; the silver and failed
			// labels are repeated the same way.
			Gold2TXT.text 						= DAO.Language.GetString("gold"); 
			Silver2TXT.text 					= DAO.Language.GetString("silver"); 
			Failed2TXT.text 					= DAO.Language.GetString("failed"); 
			GoldFeedbackTXT.text 				= DAO.Language.GetString("gold"); 
			SilverFeedbackTXT.text 				= DAO.Language.GetString("silver"); 
			FailFeedbackTXT.text 				= DAO.Language.GetString("failed");  
			// Both medal labels read the same "medal" key, so they always show identical text.
			medalTxtGold.text 					= DAO.Language.GetString("medal");
			medalTxtSilver.text 				= DAO.Language.GetString("medal"); 
			// The cost is copied once here; a later change to RetryRunCost won't show until a new
			// instance of this component wakes.
			SaveMeCostTxt.text 					= DAO.Settings.RetryRunCost.ToString(); 
		}
	}
