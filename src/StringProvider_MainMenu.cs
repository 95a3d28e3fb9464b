/*
 * Gives the main menu, settings, Facebook prompts, gift-card screens and stats panel their
 * localized text once, in Awake. Each key is read through DAO.Language.GetString into a Text field
 * assigned in the Inspector. Most fields take the string as returned, and a couple add punctuation
 * or a prefix. The stats block fills each on-screen stat label and its matching share-card label
 * from one lookup, so the two copies agree once Awake finishes. Any unassigned field makes Awake
 * throw at its line, and every later label, including all share labels, stays unset.
 */
using UnityEngine;

public class StringProvider_MainMenu : MonoBehaviour {

    public UnityEngine.UI.Text GiftCards, Wellcome, Play, Stats, RestorePurchases, WatchComics, Music, SFX, Notifications, RateUs,Leaderboard, Achievements, FBConnectOportunity,ConnectToFB, GetFreeGiftCard, FBInviteOportunity, InviteBtnTxt, SettingsHeaderTxt, HelloCoach,  ShareAndCompare,  SaveYourProgress, LogInWithFacebook, NotNow, Connect, Free,

	GC_CollectGiftsBtn,
	GC_AskGiftBtn,
	GC_SendGiftsBTn,
	GC_RequestGiftsBTn,
	GC_FromFriend,
	GC_ToFriend,
	GC_ClaimPrizeTxt,
	GC_NC_Text1,
	GC_NC_Text2,
	GC_NC_RequestBtn,
	GC_NC_CollectBtn,
	GC_Title,
	GC_YouScored,
	GC_NC_Title,
	GC_TutFillLuckyTitle,
	GC_GetFree,
	GC_SendReceive,
	GC_Get,
	GC_Request,
	GC_TutGetFreeTitle,
	GC_FillLucky,
	GC_GetThree,
	GC_WantMore,
	GC_GotIt_Lucky,
	GC_TutPowerUpsTitle,
	GC_UsePowerUps,
	GC_GotIt_PowerUps,
	GC_LastCard_header,

	SS_Rank,
	SS_FoundationD,
	SS_FCBTeam,
	SS_HighScore,
	SS_TrainingTime,
	SS_QuestsCompleted,
	SS_MyStats,
	SS_FriendsStats,
	SS_ShareBtn,
	SS_Runs,
	SS_Gold,
	SS_Silver,
	SS_Failed,
	SS_FavoritePlayer,
	SS_HighScoreFavorite,
	SS_Level,
	SS_Perks,
	SS_header,

	SS_ThisIsMyTeamShare,
	SS_RankShare,
	SS_FoundationDShare,
	SS_TeamSizeShare,
	SS_TotalMetersShare,
	SS_TotalPracticeShare,
	SS_QuestsCompletedShare,
	SS_RunsShare,
	SS_RankAShare,
	SS_RankBShare,
	SS_FailedShare,
	SS_FavoritePlayerShare,
	SS_TotalDistance,
	SS_TotalDistanceShare,
	SS_LevelShare,
	SS_PerksShare;


	// Use this for initialization
		void Awake () {
			GiftCards.text 					= DAO.Language.GetString("gift-box"); 
			// A comma is appended after the translation, so a "wellcome-back" value of "Welcome
			// back" shows as "Welcome back,".
			Wellcome.text 					=  DAO.Language.GetString("wellcome-back")+","; 
			Play.text 						= DAO.Language.GetString("play"); 
			Stats.text 						= DAO.Language.GetString("stats"); 
			RestorePurchases.text	 		= DAO.Language.GetString("restore-purchases"); 
			WatchComics.text 				= DAO.Language.GetString("watch-comics"); 
			Music.text 						= DAO.Language.GetString("music"); 
			SFX.text 						= DAO.Language.GetString("sfx"); 
			Notifications.text 				= DAO.Language.GetString("notifications"); 
			RateUs.text 					= DAO.Language.GetString("rate-us"); 
			Leaderboard.text 				= DAO.Language.GetString("leaderboard");
			Achievements.text 				= DAO.Language.GetString("achievements"); 
			FBConnectOportunity.text	 	= DAO.Language.GetString("fb-connect-oportunity"); 
			ConnectToFB.text	 			= DAO.Language.GetString("connect-to-fb"); 
			// The label is built as "+ " followed by the translation, so the plus sign appears in
			// every language.
			GetFreeGiftCard.text 			= "+ "+DAO.Language.GetString("get-free-gift-cards"); 
			FBInviteOportunity.text 		= DAO.Language.GetString("invite-oportunity"); 
			InviteBtnTxt.text 				= DAO.Language.GetString("invite-a-friend"); 
			SettingsHeaderTxt.text 			= DAO.Language.GetString("settings"); 
			HelloCoach.text 				= DAO.Language.GetString("hello-coach");
			ShareAndCompare.text			= DAO.Language.GetString("share-and-compare");
			SaveYourProgress.text			= DAO.Language.GetString("save-your-progress");
			LogInWithFacebook.text 			= DAO.Language.GetString("login-with"); 
			NotNow.text 					= DAO.Language.GetString("not-now"); 
			Connect.text 					= DAO.Language.GetString("connect");
			Free.text 						= DAO.Language.GetString("free"); 

			//GiftCards
			GC_FromFriend.text				= DAO.Language.GetString("gc-from-friend");
			GC_ToFriend.text				= DAO.Language.GetString("gc-to-friend");
			GC_CollectGiftsBtn.text			= DAO.Language.GetString("gc-collect-gift-btn");
			// GC_AskGiftBtn reads the same "gc-nc-request-btn" key as GC_NC_RequestBtn, so both
			// request buttons read alike.
			GC_AskGiftBtn.text				= DAO.Language.GetString("gc-nc-request-btn");
			GC_SendGiftsBTn.text			= DAO.Language.GetString("send");
			// The request-gifts button shows the "gift-requests-title" text, not a button-specific
			// key.
			GC_RequestGiftsBTn.text			= DAO.Language.GetString("gift-requests-title");
			GC_NC_Title.text				= DAO.Language.GetString("gc-nc-title");
			GC_NC_Text1.text				= DAO.Language.GetString("gc-nc-text1");
			GC_NC_Text2.text				= DAO.Language.GetString("gc-nc-text2");
			GC_NC_RequestBtn.text			= DAO.Language.GetString("gc-nc-request-btn");
			GC_NC_CollectBtn.text			= DAO.Language.GetString("gc-nc-collect-btn");
			// The claim-prize label reads "collect", while the collect buttons above use their own
			// "gc-" keys.
			GC_ClaimPrizeTxt.text			= DAO.Language.GetString("collect");
			GC_Title.text					= DAO.Language.GetString("gift-cards");
			// The last-card header and the three tutorial titles below all repeat the "gift-cards"
			// key used for GC_Title.
			GC_LastCard_header.text			= DAO.Language.GetString("gift-cards");
			GC_YouScored.text				= DAO.Language.GetString("gc-you-scored");
			GC_TutFillLuckyTitle.text		= DAO.Language.GetString("gift-cards");
			GC_TutGetFreeTitle.text			= DAO.Language.GetString("gift-cards");
			GC_TutPowerUpsTitle.text		= DAO.Language.GetString("gift-cards");
			GC_GetFree.text					= DAO.Language.GetString("get-free");
			GC_SendReceive.text				= DAO.Language.GetString("send-receive");
			GC_Get.text						= DAO.Language.GetString("get");
			GC_Request.text					= DAO.Language.GetString("request");
			GC_FillLucky.text				= DAO.Language.GetString("fill-lucky");
			GC_GetThree.text				= DAO.Language.GetString("get-three");
			GC_WantMore.text				= DAO.Language.GetString("want-more");
			GC_GotIt_Lucky.text				= DAO.Language.GetString("got-it");
			GC_UsePowerUps.text				= DAO.Language.GetString("use-power-ups");
			// Both got-it buttons read "got-it"; they are separate objects on the lucky and
			// power-up tutorials.
			GC_GotIt_PowerUps.text			= DAO.Language.GetString("got-it");

			//Stats
			SS_RankShare.text						= SS_Rank.text						= DAO.Language.GetString("rank");
			SS_FoundationDShare.text				= SS_FoundationD.text				= DAO.Language.GetString("f-date");
			// The on-screen team label is named SS_FCBTeam and the share copy SS_TeamSizeShare,
			// but both show the "t-size" text.
			SS_TeamSizeShare.text					= SS_FCBTeam.text					= DAO.Language.GetString("t-size");
			// SS_TotalMetersShare receives the "high-score" text, pairing it with SS_HighScore
			// rather than with the total-distance labels.
			SS_TotalMetersShare.text				= SS_HighScore.text					= DAO.Language.GetString("high-score");
			SS_TotalPracticeShare.text				= SS_TrainingTime.text				= DAO.Language.GetString("training-time");
			SS_QuestsCompletedShare.text			= SS_QuestsCompleted.text			= DAO.Language.GetString("quests-completed");
			// My-stats, friends-stats and the share button have no share-card copy, so they are
			// assigned singly.
			SS_MyStats.text							= DAO.Language.GetString("my-stats");
			SS_FriendsStats.text					= DAO.Language.GetString("friends-stats");
			SS_ShareBtn.text						= DAO.Language.GetString("share");
			SS_RunsShare.text						= SS_Runs.text						= DAO.Language.GetString("runs-title");
			// The rank A and rank B share labels carry the "gold" and "silver" texts of the
			// on-screen medal counts.
			SS_RankAShare.text						= SS_Gold.text						= DAO.Language.GetString("gold");
			SS_RankBShare.text						= SS_Silver.text					= DAO.Language.GetString("silver");
			SS_FailedShare.text						= SS_Failed.text					= DAO.Language.GetString("failed");
			SS_FavoritePlayerShare.text				= SS_FavoritePlayer.text			= DAO.Language.GetString("favorite-player");
			SS_TotalDistanceShare.text				= SS_TotalDistance.text				= DAO.Language.GetString("total-distance");
			SS_PerksShare.text						= SS_Perks.text						= DAO.Language.GetString("perks-str");
			SS_LevelShare.text						= SS_Level.text						= DAO.Language.GetString("level");
			// The favorite player's high score reuses "high-score" but has no share copy of its
			// own.
			SS_HighScoreFavorite.text				= DAO.Language.GetString("high-score");
			SS_ThisIsMyTeamShare.text				= DAO.Language.GetString("this-is-my-team");
			SS_header.text							= DAO.Language.GetString("stats");
	}
}
