/*
 * Flashes a red light when the player first enters this traffic light's trigger. It also toggles
 * the red screen frame on the controller for the current run mode.
 */
using UnityEngine;
using System.Collections;

public class TrafficLight1 : Obstacle {

    /// <summary>
    /// Never reset, so each traffic light reacts to the player only once.
    /// </summary>
    private bool triggered = false;
    public GameObject redLight;
    private int flickerIndex = 0;
	
    void OnTriggerEnter(Collider col) {
        if (triggered == false)
        {
            if (col.gameObject.tag == "Player")
            {
                triggered = true;
                StartCoroutine(RedLight());
                // In game states other than CUP_RUN and INFINITY_RUN, no frame is toggled.
                if (GameManager.curentGameState == GameManager.GameState.CUP_RUN)
                {
                    CupRunController.Instance.RedFrameToggle();
                }
                else if (GameManager.curentGameState == GameManager.GameState.INFINITY_RUN)
                {
                    PracticeRunController.Instance.RedFrameToggle();
                }
                
            }
        }
    }

    IEnumerator RedLight() {
        redLight.SetActive(true);
        yield return new WaitForSeconds(0.15f);
        redLight.SetActive(false);
        yield return new WaitForSeconds(0.15f);
        // flickerIndex goes from 0 up to 16, so the light flashes 17 times, 0.3 s per flash, about
        // 5.1 s in all.
        if (flickerIndex <= 15)
        {
            flickerIndex += 1;
            StartCoroutine(RedLight());
        }
    }
}
