/*
 * Shows the tutorial run's collectible totals, refreshed on every eleventh FixedUpdate. After a
 * short delay it fills in the run goal and the player's number and name. The intro movie plays
 * only when the tutorial has not been retried.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIUpdater_TutorialRun : MonoBehaviour {	

    const int FRAMERATE = 10;
    int CUR_FRAME;

    public Text totalMagnetsTXT;
    public Text totalEnergyDrinksTXT;
    public Text RunGoalDescriptionTXT;
    public Text PlayerNumberAndNameTXT;

    Vector2 AncPos;

    /// <summary>
    /// Uses the same countdown as the practice HUD: UpdateUI runs on the first call, then on every
    /// 11th call.
    /// </summary>
    void FixedUpdate () {
        if (CUR_FRAME < 0) {
            CUR_FRAME = FRAMERATE;
        }
        if (CUR_FRAME == 0) {
            UpdateUI();
        }
        CUR_FRAME--;
    }

    void UpdateUI() {
        totalMagnetsTXT.text = DAO.TotalMagnetsCollected.ToString();
        totalEnergyDrinksTXT.text = DAO.TotalEnergyDrinksCollected.ToString();
    }

    public void RestartScene() {
        GameManager.SwitchState(GameManager.GameState.TEST_RUN);
    }

    void Start() {
        StartCoroutine(StartUIUpdate());
    }

    IEnumerator StartUIUpdate() {
        // Waits 0.3 s before reading Run.Instance, PlayerController.instance and
        // Tutorial.Instance.
        yield return new WaitForSeconds(0.3f);

        RunGoalDescriptionTXT.text = Run.Instance.runGoal.goalDescription.goal_A;
        PlayerNumberAndNameTXT.text = (PlayerController.instance.data.player.playerNumber + " " + PlayerController.instance.data.player.playerName);


        // A retried tutorial skips the movie; otherwise the movie plays until input cancels it.
        if (Tutorial.Instance.tutRetryed == false) {
            Handheld.PlayFullScreenMovie("intro.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFit);
        }
        
    }
}
