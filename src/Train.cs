/*
 * Sets a train moving once the player enters its trigger and stops it after the player dies. It
 * plays a pass sound when the player leaves the trigger.
 */
using UnityEngine;
using System.Collections;

public class Train : Obstacle {
    private bool localMovingTriggered = false;
    /// <summary>
    /// Cached so the half-second poll reuses one wait object.
    /// </summary>
    private WaitForSeconds waitDeathCheck = new WaitForSeconds(0.5f);

    // Update is called once per frame
    void Update()
    {
        // check if our gameobject needs to move
        if (move == MoveTypes.MOVE && moveTriggered)
            transform.Translate(Vector3.back * moveSpeed * Time.deltaTime);
    }

    void OnTriggerEnter(Collider col)
    {
        // Guards the poll so a second trigger entry starts no extra coroutine.
        if (localMovingTriggered == false)
        {
            if (col.gameObject.tag == "Player")
            {
                localMovingTriggered = true;
                moveTriggered = true;

                StartCoroutine(CheckPlayerDeath());
            }
        }
    }

    /// <summary>
    /// Polls every 0.5 s by restarting itself. When the player is dead, it clears moveTriggered,
    /// which stops Update's movement.
    /// </summary>
    IEnumerator CheckPlayerDeath()
    {
        if (localMovingTriggered && PlayerController.instance.isDead)
        {
            moveTriggered = false;
            yield break;
        }
        yield return waitDeathCheck;
        StartCoroutine(CheckPlayerDeath());        
    }

    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
            // Only trains of the MOVE type play the pass sound.
            if (move == MoveTypes.MOVE) {
                AudioManager.Instance.OnTrainPass();
            }
        }
    }
}
