/*
 * Plays the game's music tracks and sound effects from AudioSource fields set in the inspector.
 * Other scripts reach it through the static Instance assigned in Awake. Nearly every effect method
 * first checks DAO.IsSFXEnabled and returns silently when effects are off, and several pick at
 * random between two or three variants of a sound. On each scene load, OnLevelWasLoaded maps the
 * scene index to a game state, and switchMusicOnLevelLoad cross-fades between the menu and run
 * tracks through the fade coroutines, gated on DAO.IsMusicEnabled. OnApplicationPause pauses the
 * playing tracks and records them in pausedMusicFlags, so resuming restores the same set.
 */
using UnityEngine;
using System.Collections;

public class AudioManager : MonoBehaviour {
	
	//Sigliton instance
	public static AudioManager Instance;
	
	// Sources of Audio
	public AudioSource MUS_Menu;
	public AudioSource MUS_Run1;
	public AudioSource MUS_Run2;
	public AudioSource MUS_Bench;
	
	/// <summary>
	/// Effect sources, each played by a matching method below; numbered pairs and triples are
	/// variants chosen at random.
	/// </summary>
	public AudioSource SFX_Kick;
	public AudioSource SFX_Jump;
	public AudioSource SFX_TurnLeft;
	public AudioSource SFX_TurnRight;
	public AudioSource SFX_Slide;
	public AudioSource SFX_BreakGlass;
	public AudioSource SFX_CoinPick;
	public AudioSource SFX_CoinCounter;
	public AudioSource SFX_HardHit1;
	public AudioSource SFX_HardHit2;
	public AudioSource SFX_GodHit;
	public AudioSource SFX_SoftHit1;
	public AudioSource SFX_SoftHit2;
	public AudioSource SFX_HornBigCar;
	public AudioSource SFX_HornCar1;
	public AudioSource SFX_HornCar2;
	public AudioSource SFX_HornBike;
	public AudioSource SFX_HornTaxi;
	public AudioSource SFX_PowerUpBTN;
	public AudioSource SFX_PowerUpPick;
	public AudioSource SFX_MagnetPowerUpPick;
	public AudioSource SFX_RankA_Achieved;
	public AudioSource SFX_RankB_Achieved;
	public AudioSource SFX_Whistle;
	public AudioSource SFX_Run;
	public AudioSource SFX_RunGodMode;
	public AudioSource SFX_EndRun1;
	public AudioSource SFX_EndRun2;	
	public AudioSource SFX_PlayerPositive2;
	public AudioSource SFX_PlayerWoohoo;
	public AudioSource SFX_X2PowerUp;
	public AudioSource SFX_DoubleCoin;
	public AudioSource SFX_RunCompleted;
	public AudioSource SFX_SpeedBoost;
	public AudioSource SFX_ScratchFX;
	public AudioSource SFX_ClosePopup;
	public AudioSource SFX_GameLost;	
	public AudioSource SFX_GenericPopup;
	public AudioSource SFX_Purchase;
	public AudioSource SFX_BTNClick;
	public AudioSource SFX_SettingsBTN;
	public AudioSource SFX_CupWonPopup;
	public AudioSource SFX_HitMale1;
	public AudioSource SFX_HitMale2;
	public AudioSource SFX_HitFemale1;
	public AudioSource SFX_HitFemale2;
	public AudioSource SFX_Applause1;
	public AudioSource SFX_Applause2;
	public AudioSource SFX_Smash1;
	public AudioSource SFX_Smash2;
	public AudioSource SFX_Smash3;
	public AudioSource SFX_TrainHorn;
	public AudioSource SFX_TrainPass;
	public AudioSource SFX_CameraClick;
	public AudioSource SFX_LevelUp;
	public AudioSource SFX_StopWatch;
	public AudioSource SFX_SecretAreaEnter;
	
	//global variables
	private int randomNum;
	/// <summary>
	/// Becomes true on the first ScratchFX(true) and is not reset in this class, so later calls
	/// only unpause the clip instead of restarting it.
	/// </summary>
	private bool scratchStarted = false;
	/// <summary>
	/// Bit set of the music tracks paused on app pause: 1 bench, 2 menu, 4 first run track, 8
	/// second run track.
	/// </summary>
	private int pausedMusicFlags;
	
	/// <summary>
	/// Unity calls this after a scene loads; the scene index is turned into a game state so the
	/// music follows the screen.
	/// </summary>
	private void OnLevelWasLoaded(int level) {
		switchMusicOnLevelLoad(GameManager.getGameStateBySceneIndex(level));
	}
	
	void Awake() {
		Instance = this;	
	}
			
	public void OnJump() {
		
		if(!DAO.IsSFXEnabled){
			return;
		}
		SFX_Jump.Play();
	}
	
	public void OnKick() {
		if(!DAO.IsSFXEnabled){
			return;
		}
		SFX_Kick.Play();
	}
	
	public void OnTurnLeft() {
		if(!DAO.IsSFXEnabled){
			return;
		}
		SFX_TurnLeft.Play();
	}
	
	public void OnTurnRight() {
		if(!DAO.IsSFXEnabled){
			return;
		}
		SFX_TurnRight.Play();
	}
	
	public void OnSlide() {
		if(!DAO.IsSFXEnabled){
			return;
		}
		SFX_Slide.Play();
	}
	
	public void OnBreakGlass() {
		if(!DAO.IsSFXEnabled){
			return;
		}
		SFX_BreakGlass.Play();
	}
	
	public void OnCoinPick() {
		if(!DAO.IsSFXEnabled){
			return;
		}
		SFX_CoinPick.Play();
	}
	
	/// <summary>
	/// With effects disabled the counter sound does not start, but one already playing still stops.
	/// </summary>
	public void CoinCounter(bool play) {
		if(!DAO.IsSFXEnabled && play){
			return;
		}
		if(play) {
			SFX_CoinCounter.Play();
		} else {
			SFX_CoinCounter.Stop();	
		}
	}
	
	public void OnHardHit() {
		if(!DAO.IsSFXEnabled){
			return;
		}
		// Random.Range with int arguments excludes the upper bound, so it yields 0 to 9; values 5
		// to 9 pick the first clip, which makes an even split.
		if(Random.Range(0, 10) >= 5) {
			SFX_HardHit1.Play();
		} else {
			SFX_HardHit2.Play();
		}
	}
	
	public void OnSoftHit() {
		if(!DAO.IsSFXEnabled){
			return;
		}
		if(Random.Range(0, 10) >= 5) {
			SFX_SoftHit1.Play();
		} else {
			SFX_SoftHit2.Play();
		}
		
		// The whistle has its own enable check, which always passes here because this method has
		// already returned when effects are off.
		OnWhistle();
	}
	
	public void OnHitGod() {
		if(!DAO.IsSFXEnabled){
			return;
		}
		SFX_GodHit.Play();
	}
	
	public void OnHornBigCar() {
		if(!DAO.IsSFXEnabled){
			return;
		}
		SFX_HornBigCar.Play();
	}
	
	public void OnHornSmallCar() {
		if(!DAO.IsSFXEnabled){
			return;
		}
		if(Random.Range(0, 10) >= 5) {
			SFX_HornCar1.Play();
		} else {
			SFX_HornCar2.Play();
		}
	}
	
	public void OnHornBike() {
		if(!DAO.IsSFXEnabled){
			return;
		}
		SFX_HornBike.Play();
	}
	
	public void OnHornTaxi() {
		if(!DAO.IsSFXEnabled){
			return;
		}
		SFX_HornTaxi.Play();
	}
	
	public void OnPowerUpBTN() {
		if(!DAO.IsSFXEnabled){
			return;
		}
		SFX_PowerUpBTN.Play();
	}
	
	public void OnMagnetPowerUp() {
		if(!DAO.IsSFXEnabled){
			return;
		}
		SFX_MagnetPowerUpPick.Play();
	}
	
	public void OnPowerUpPick() {
		if(!DAO.IsSFXEnabled){
			return;
		}
		SFX_PowerUpPick.Play();
	}
	
	public void OnRankA_Achieved() {
		if(!DAO.IsSFXEnabled){
			return;
		}
		SFX_RankA_Achieved.Play();
	}
	
	public void OnRankB_Achieved() {
		if(!DAO.IsSFXEnabled){
			return;
		}
		SFX_RankB_Achieved.Play();
	}
	
	public void OnWhistle() {
		if(!DAO.IsSFXEnabled){
			return;
		}
		SFX_Whistle.Play();
	}
	
	/// <summary>
	/// Stops the god-mode loop first, so switching between the two run loops through these methods
	/// leaves only one of them playing.
	/// </summary>
	public void OnRun() {
		if(!DAO.IsSFXEnabled){
			return;
		}
		if(SFX_RunGodMode.isPlaying) {
			SFX_RunGodMode.Stop();	
		}	
		SFX_Run.Play();
	}
	
	public void OnRunGodeMode() {
		if(!DAO.IsSFXEnabled){
			return;
		}
		if(SFX_Run.isPlaying) {
			SFX_Run.Stop();	
		}
		SFX_RunGodMode.Play();
	}
	
	/// <summary>
	/// Ignores the effects setting, so the run loops can still be silenced after effects were
	/// turned off mid-run.
	/// </summary>
	public void MuteRun() {
		if(SFX_Run.isPlaying) {
			SFX_Run.Stop();	
		}
		if(SFX_RunGodMode.isPlaying) {
			SFX_RunGodMode.Stop();	
		}
	}
	
	public void OnClosePopup() {
		if(!DAO.IsSFXEnabled){
			return;
		}
		SFX_ClosePopup.Play();
	}
	
	/// <summary>
	/// Run music stops whether or not effects are enabled; only the loss sound needs them.
	/// </summary>
	public void OnGameLost() {
		if(MUS_Run1.isPlaying) {
			MUS_Run1.Stop();	
		}
		if(MUS_Run2.isPlaying) {
			MUS_Run2.Stop();
		}
		if(!DAO.IsSFXEnabled){
			return;
		}
		SFX_GameLost.Play();
	}
	
	public void OnGenericPopup() {
		if(!DAO.IsSFXEnabled){
			return;
		}
		SFX_GenericPopup.Play();
	}
	
	public void OnPurchase() {
		if(!DAO.IsSFXEnabled){
			return;
		}
		SFX_Purchase.Play();
	}
	
	public void OnBTNClick() {
		if(!DAO.IsSFXEnabled){
			return;
		}
		SFX_BTNClick.Play();
	}
	
	public void OnSettingsBTN() {
		if(!DAO.IsSFXEnabled){
			return;
		}
		SFX_SettingsBTN.Play();
	}
	
	
	public void OnCupWon() {
		if(!DAO.IsSFXEnabled){
			return;
		}
		SFX_CupWonPopup.Play();
	}
	
	public void OnHitMale() {
		if(!DAO.IsSFXEnabled){
			return;
		}
		if(Random.Range(0, 10) >= 5) {
			SFX_HitMale1.Play();
		} else {
			SFX_HitMale2.Play();
		}
	}
	
	public void OnHitFemale() {
		if(!DAO.IsSFXEnabled){
			return;
		}
		if(Random.Range(0, 10) >= 5) {
			SFX_HitFemale1.Play();
		} else {
			SFX_HitFemale2.Play();
		}
	}
	
	public void OnEndSection(){
		if(!DAO.IsSFXEnabled){
			return;
		}
		if(Random.Range(0, 10) >= 5) {
			SFX_Applause1.Play();
		} else {
			SFX_Applause2.Play();
		}
	}
	
	public void OnBallSmash() {
		if(!DAO.IsSFXEnabled){
			return;
		}
		
		// Integer Random.Range(0,9) yields 0 to 8. Values 0–3 pick the first smash (4 in 9), 4–6
		// the second (3 in 9) and 7–8 the third (2 in 9).
		int rand = Random.Range(0,9);
		if(rand <= 3) {
			SFX_Smash1.Play();
		} else if(rand <=6) {
			SFX_Smash2.Play();
		} else {
			SFX_Smash3.Play();
		}
	}
	
	public void OnContractSign() {
		if(!DAO.IsSFXEnabled){
			return;
		}
		SFX_CameraClick.Play();
	}
	
	public void OnLevelUp() {
		if(!DAO.IsSFXEnabled){
			return;
		}
		SFX_LevelUp.Play();
	}
	
	public void OnTrainHorn() {
		// Returns while the horn is already sounding, so repeated triggers don't restart the clip
		// from its beginning.
		if(!DAO.IsSFXEnabled || SFX_TrainHorn.isPlaying){
			return;
		}
		SFX_TrainHorn.Play();
	}
	
	public void OnTrainPass() {
		if(!DAO.IsSFXEnabled){
			return;
		}
		SFX_TrainPass.Play();
	}
	
	/// <summary>
	/// Turning on picks one of two crowd clips, because Random.Range(0,2) gives 0 or 1. Turning off
	/// pauses rather than stops, and acts on whichever clip randomNum last recorded.
	/// </summary>
	public void OnEndRunCrowd(bool on) {
		if(!DAO.IsSFXEnabled){
			return;
		}
		if(on) {
			randomNum = Random.Range(0,2);
			if(randomNum == 0) {
				SFX_EndRun1.Play();
			} else {
				SFX_EndRun2.Play();
			}
		} else {
			if(randomNum == 0) {
				SFX_EndRun1.Pause();
			} else {
				SFX_EndRun2.Pause();
			}
		}
	}

	public void PlayerPositive2() {
		if(!DAO.IsSFXEnabled){
			return;
		}
		SFX_PlayerPositive2.Play();		
	}
	
	public void PlayerWoohoo() {
		if(!DAO.IsSFXEnabled){
			return;
		}
		SFX_PlayerWoohoo.Play();		
	}
	
	public void X2PowerUp() {
		if(!DAO.IsSFXEnabled){
			return;
		}
		SFX_X2PowerUp.Play();		
	}
	
	public void DoubleCoin() {
		if(!DAO.IsSFXEnabled){
			return;
		}
		SFX_DoubleCoin.Play();		
	}
	
	public void RunCompleted() {
		if(!DAO.IsSFXEnabled){
			return;
		}
		SFX_RunCompleted.Play();
	}
	
	public void SpeedBoost() {
		if(!DAO.IsSFXEnabled){
			return;
		}
		SFX_SpeedBoost.Play();
	}
	
	/// <summary>
	/// UnPause runs even before the first Play. The first call with play set starts the clip; after
	/// that, play only toggles between UnPause and Pause, so the scratch resumes where it left off.
	/// </summary>
	public void ScratchFX(bool play) {
		if(!DAO.IsSFXEnabled){
			return;
		}
		if(play) {
			SFX_ScratchFX.UnPause();
			if(!scratchStarted) {
				scratchStarted = true;
				SFX_ScratchFX.Play();
			}
		} else {
			SFX_ScratchFX.Pause();	
		}
	}
	
	/// <summary>
	/// Unlike CoinCounter, this also returns early on a stop request when effects are off.
	/// </summary>
	public void StopWatch(bool on) {
		if(!DAO.IsSFXEnabled){
			return;
		}
		if(on) {
			SFX_StopWatch.Play();
		} else {
			SFX_StopWatch.Stop();	
		}
	}
	
	public void SecretAreaEnter() {
		if(!DAO.IsSFXEnabled){
			return;
		}
		SFX_SecretAreaEnter.Play();
	}
	
	/// <summary>
	/// Fades out each playing music track regardless of the music setting; the bench track is not
	/// touched here.
	/// </summary>
	public void MuteMusic() {
		if(MUS_Menu.isPlaying){
			StartCoroutine(FadeStop(MUS_Menu));	
		}
		
		if(MUS_Run1.isPlaying){
			StartCoroutine(FadeStop(MUS_Run1));	
		}
		
		if(MUS_Run2.isPlaying){
			StartCoroutine(FadeStop(MUS_Run2));	
		}
	}	

	/// <summary>
	/// The bench track and both run loops are stopped before the music check, so they end on every
	/// scene change even with music off.
	/// </summary>
	public void switchMusicOnLevelLoad(GameManager.GameState gs) {
		if(MUS_Bench.isPlaying)
		{
			MUS_Bench.Stop();			
		}
		
		if(SFX_Run.isPlaying)
		{
			SFX_Run.Stop();			
		}
		
		if(SFX_RunGodMode.isPlaying)
		{
			SFX_RunGodMode.Stop();			
		}
		
		if(!DAO.IsMusicEnabled) {
			return;	
		}
		
		// The menu and locker room share the menu track. A playing run track is cross-faded into
		// it, otherwise the menu track fades in from silence; if it is already playing, nothing
		// restarts.
		switch(gs) {
		case GameManager.GameState.MAIN_MENU:
		case GameManager.GameState.LOCKER_ROOM:
			if(!MUS_Menu.isPlaying) {
				if(MUS_Run1.isPlaying){
					StartCoroutine(FadeSwitch(MUS_Run1, MUS_Menu));	
				} else if(MUS_Run2.isPlaying) {
					StartCoroutine(FadeSwitch(MUS_Run2, MUS_Menu));	
				} else {
					StartCoroutine(FadePlay(MUS_Menu));
				}
				
			}
			
			// The locker room plays the bench track on top of the menu music.
			if(gs == GameManager.GameState.LOCKER_ROOM && !MUS_Bench.isPlaying) {
				MUS_Bench.Play();
			}
			
			break;
		case GameManager.GameState.CUP_RUN:
		case GameManager.GameState.INFINITY_RUN:
		case GameManager.GameState.TUTORIAL_RUN:
			// A run keeps whichever run track is already playing. Otherwise one of the two is
			// chosen evenly, and FadeSwitch first lowers the menu volume to zero, even when the
			// menu track is silent, so the run track starts about a second later.
			if(MUS_Run1.isPlaying || MUS_Run2.isPlaying) {
				return;	
			}
			
			if(Random.Range(0, 10) >= 5) { 
				StartCoroutine(FadeSwitch(MUS_Menu, MUS_Run1));	
			} else {
				StartCoroutine(FadeSwitch(MUS_Menu, MUS_Run2));	
			}
			break;
		}
	}

	/// <summary>
	/// Lowers the volume by deltaTime each frame, so a track at full volume reaches zero in about
	/// one second at any frame rate, roughly 60 frames at 60 fps. It then stops the track and
	/// restores volume 1 for the next Play.
	/// </summary>
	private IEnumerator FadeStop(AudioSource src) {
		while(src.volume > 0) {
			src.volume -= 1 * Time.deltaTime;
			yield return null;
		}
		src.Stop();
		src.volume = 1f;
	}
	
	/// <summary>
	/// Starts at zero and rises at the same rate of one per second; the last assignment clamps the
	/// final frame's overshoot back to exactly 1.
	/// </summary>
	private IEnumerator FadePlay(AudioSource src) {
		src.volume = 0f;
		src.Play();
		
		while(src.volume < 1f) {
			src.volume += 1 * Time.deltaTime;
			yield return null;
		}
		src.volume = 1f;
	}
	
	/// <summary>
	/// Fade-out and fade-in run one after the other, not overlapped: the target starts only once
	/// the source is silent, so a full switch takes about two seconds.
	/// </summary>
	private IEnumerator FadeSwitch(AudioSource from, AudioSource to) {
		while(from.volume > 0) {
			from.volume -= 1 * Time.deltaTime;
			yield return null;
		}
		
		from.Stop();
		from.volume = 1f;
		
		to.volume = 0f;
		to.Play();
				
		while(to.volume < 1f) {
			to.volume += 1 * Time.deltaTime;
			yield return null;
		}
		to.volume = 1f;
	}
		
	/// <summary>
	/// Records each track that was paused, one bit a track, so all of them, and only they, resume.
	/// </summary>
	private void OnApplicationPause(bool pauseStatus) {
		
		// Pausing happens only with music enabled. The bits are OR-ed in, so a second pause before
		// any resume keeps the bits already set.
		if(pauseStatus && DAO.IsMusicEnabled) {
			Debug.Log("kai_______ music sould be Paused");
			if(MUS_Bench.isPlaying) {
				MUS_Bench.Pause();
				pausedMusicFlags |= 1;
			}
			if(MUS_Menu.isPlaying) {
				MUS_Menu.Pause();
				pausedMusicFlags |= 2;
			}
			if(MUS_Run1.isPlaying) {
				MUS_Run1.Pause();
				pausedMusicFlags |= 4;
			}
			if(MUS_Run2.isPlaying) {
				MUS_Run2.Pause();
				pausedMusicFlags |= 8;
			}
			Debug.Log("kai_______ music sould be Paused");
		}
		
		// Flags are cleared after unpausing; if music is disabled at resume time, they stay set
		// until a later resume with music on.
		if(!pauseStatus && DAO.IsMusicEnabled) {
			Debug.Log("kai_______ music sould be unpaused");
			if((pausedMusicFlags & 1) != 0) MUS_Bench.UnPause();
			if((pausedMusicFlags & 2) != 0) MUS_Menu.UnPause();
			if((pausedMusicFlags & 4) != 0) MUS_Run1.UnPause();
			if((pausedMusicFlags & 8) != 0) MUS_Run2.UnPause();
			pausedMusicFlags = 0;
			Debug.Log("kai_______ music sould be unpaused");
		}
	}
}
