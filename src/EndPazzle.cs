/*
 * End-of-line pickup that spins a puzzle piece and a fan of rays each frame until the
 * Player-tagged object touches it. The touch stops the spin and hides the puzzle. It then starts
 * one coroutine per ray that slides that ray backward for 200 frames and hides it. In a cup run
 * whose current run is already COMPLETED, Start hides the pickup and disables its collider so it
 * never fires.
 */
using UnityEngine;
using System.Collections;

public class EndPazzle : MonoBehaviour
{
    public GameObject puzzleObject;
    public GameObject particleObj;
    public GameObject collectPartcleFX;

    public GameObject yellowRaysParent;
    public GameObject[] yellowRays;

    Transform PuzzleTransform;
    Transform YellowRaysTransform;

    int frameIndex = 0;
    WaitForEndOfFrame _waitFrame = new WaitForEndOfFrame();

    bool triggered;

    void Start()
    {
        PuzzleTransform = puzzleObject.transform;
        YellowRaysTransform = yellowRaysParent.transform;

        if (GameManager.curentGameState == GameManager.GameState.CUP_RUN)
            if(GameManager.CurrentRun.status == RunAbstract.RunStatus.COMPLETED)
            {
                puzzleObject.SetActive(false);
                yellowRaysParent.gameObject.SetActive(false);

                this.GetComponent<BoxCollider>().enabled = false;
            }



    }

    // Update is called once per frame
    void Update()
    {

        if(!triggered)
        {
            // Both rotations are scaled by deltaTime: 120 degrees per second for the puzzle and 60
            // for the rays.
            PuzzleTransform.Rotate(0, 120 * Time.deltaTime, 0);
            YellowRaysTransform.Rotate(0, 0, 60 * Time.deltaTime);
        }

        



    }

    void OnTriggerEnter(Collider col)
    {
        if (col.transform.gameObject.tag == "Player")
        {
            EndLineEvent();
            AudioManager.Instance.OnPowerUpPick();
        }

    }

    public void EndLineEvent()
    {
        triggered = true;
        puzzleObject.SetActive(false);

        foreach(GameObject ray in yellowRays)
        {

            StartCoroutine(EndLineCoroutine(ray));
        }
    }

    /// <summary>
    /// Each ray counts its own 200 frames.
    /// </summary>
    IEnumerator EndLineCoroutine(GameObject ray)
    {
        int frameIndex = 0;
        while(frameIndex < 200)
        {
            // The loop counts frames rather than time, so the distance depends on frame rate. At
            // 60 fps the 200 frames last about 3.3 s and move a ray about 50 units; at 30 fps the
            // ray moves about 100 units.
            ray.transform.Translate(Vector3.forward * -15 * Time.deltaTime);
            frameIndex++;

            yield return _waitFrame;
        }

        ray.SetActive(false);
    }
}
