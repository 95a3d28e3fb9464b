/*
 * Sets the endless-run screen labels once, in Awake, by looking up each key with
 * DAO.Language.GetString and writing it into a Text field assigned in the Inspector. An unassigned
 * field makes Awake throw at that line and leaves the remaining labels unset.
 */
using UnityEngine;

public class StringProvider_InfinityRun : MonoBehaviour {

	public UnityEngine.UI.Text 	GoBtn,
									LevelTxt,
									LevelUpTxt,
									PauseTitle,
									PracticePause,
									YouHaveAchieved,
									YouMaxFitnessIs,
									KeepRunning,
									QuitRun,
									PSGoToLockerRoom,
									GOSGoToLockerRoom,
									TrainOver,
									LockerRoomBtn,
									RetryBtn,
									ShareBtn,
									highScore,
									SaveMeCostTxt,
									saveMeHeaderTxt,
									saveMeBtnTxt,
									BigHighScoreTxt,
									BigLevelUpTxt;

	// Use this for initialization
	void Awake () {
		GoBtn.text 					= DAO.Language.GetString("go"); 
		LevelTxt.text 				= DAO.Language.GetString("level"); 
		LevelUpTxt.text 			= DAO.Language.GetString("level-up"); 
		PauseTitle.text 			= DAO.Language.GetString("ir-pause-title"); 
		PracticePause.text 			= DAO.Language.GetString("train-paused"); 
		YouHaveAchieved.text 		= DAO.Language.GetString("you-have-reached"); 
		YouMaxFitnessIs.text 		= DAO.Language.GetString("you-max-fitness-now"); 
		KeepRunning.text 			= DAO.Language.GetString("keep-running"); 
		QuitRun.text 				= DAO.Language.GetString("quit-run"); 
		// Both go-to-locker-room buttons read the "stop-run" key, not "locker-room"; only
		// LockerRoomBtn uses that one.
		PSGoToLockerRoom.text 		= DAO.Language.GetString("stop-run");
		GOSGoToLockerRoom.text 		= DAO.Language.GetString("stop-run"); 
		TrainOver.text 				= DAO.Language.GetString("train-over"); 
		LockerRoomBtn.text 			= DAO.Language.GetString("locker-room");
		RetryBtn.text 				= DAO.Language.GetString("retry"); 
		ShareBtn.text 				= DAO.Language.GetString("share"); 
		highScore.text 				= DAO.Language.GetString("total-distance"); 
		// This is a number, not a translation: the retry cost is copied once from settings as
		// text.
		SaveMeCostTxt.text 			= DAO.Settings.RetryRunCost.ToString(); 
		saveMeHeaderTxt.text 		= DAO.Language.GetString("save-me-header"); 
		saveMeBtnTxt.text 			= DAO.Language.GetString("save-me");
		// BigLevelUpTxt shares the "level-up" key with LevelUpTxt, so the small and big banners
		// match.
		BigHighScoreTxt.text 					= DAO.Language.GetString("new-highscore"); 
		BigLevelUpTxt.text 					= DAO.Language.GetString("level-up"); 
	}
}
