/*
 * Drives a small truck forward once the player enters its trigger. When it comes within
 * distanseToHorn of the player, it honks once and flashes its lights until it stops moving.
 */
using UnityEngine;
using System.Collections;

public class TruckSmall : Obstacle {
    private bool flickering = false;
    public GameObject carLight1, carLight2;
    private Transform PlayerTransform;

    // Use this for initialization
    void Start () {
        // Update reads this cached transform, so Start must run first.
        PlayerTransform = player.transform;
    }
    private static WaitForSeconds _wfs;
    /// <summary>
    /// Created on first use and shared by every truck.
    /// </summary>
    private static WaitForSeconds wfs
    {
        get
        {
            return _wfs ?? (_wfs = new WaitForSeconds(0.2f));
        }
    }
    // Update is called once per frame
    void Update () {
        if(move == MoveTypes.MOVE && moveTriggered) {
            transform.Translate(Vector3.back * moveSpeed * Time.deltaTime);
            // The flickering flag makes the horn and Flicker start only once per moving stretch.
            if (!flickering && Vector3.Distance(transform.position, PlayerTransform.position) <= distanseToHorn)
            {
                flickering = true;
                StartCoroutine(Flicker());
                PlayHornSFX();
            }
        } else {
            // Clearing the flag ends Flicker and lets the horn play again if movement resumes.
            flickering = false;
        }
    }

    IEnumerator Flicker() {
        carLight1.SetActive(true);
        carLight2.SetActive(true);
        yield return wfs;
        carLight1.SetActive(false);
        carLight2.SetActive(false);
        yield return wfs;
        // Each cycle lasts 0.4 s; the loop stops after the cycle in which Update cleared
        // flickering.
        if(flickering)
            StartCoroutine(Flicker());
	}


    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Player")
            moveTriggered = true;
    }
}
