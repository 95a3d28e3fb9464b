/*
 * Runs the secret area reached through a portal. Entering it sets a flag on the map builder for
 * the current game state, marks the player and the run manager, and shows a white plane.
 * CreateStadium then moves run sections forward. After 0.4 seconds it hides the plane, and in a
 * cup run it swaps the power-up buttons for the secret panel. Each header result advances
 * currentBall to mark the next entry of ballUIElements. A scored header also awards coins. A
 * tutorial pause can be opened and closed around the area.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class SecterAreaHandler : MonoBehaviour 
{
    public static SecterAreaHandler instance;

    /// <summary>
    /// Starts at -1, so the first HeaderGetCoins or LosePoint raises it to 0, the first ball
    /// element. Each later result moves one element along, so ballUIElements.Length results is the
    /// most it can hold.
    /// </summary>
    private int currentBall = -1;
    public int amountOfCoinForHeader = 10;
    public int didHeaderIndex;


    public GameObject whitePlane;
    public static int numOfSectionsToMove = 15;
    public GameObject[] ballUIElements;

    public GameObject tutUI;
    public bool tutorialOn;

    public Text coinsText;

    WaitForSeconds wfs_0_4;
    WaitForSeconds wfs_0_2;

    void Awake()
    {
        instance = this;

        wfs_0_4 = new WaitForSeconds(0.4f);
        wfs_0_2 = new WaitForSeconds(0.2f);
    }

    public void OnPortalEntered()
    {

        if(GameManager.curentGameState == GameManager.GameState.CUP_RUN)
        {
            CupMapBuilder.secretAreaPosOffset = true;
        }
        else if(GameManager.curentGameState == GameManager.GameState.TEST_RUN)
        {
            TutorialMapBuilder.secretAreaPosOffset = true;
        }

        whitePlane.SetActive(true);
        PlayerController.instance.sectionOf3 = true;
        PlayerController.instance.secretArea = true;
        RunManager.instance.wasSecretArea = true;

        AudioManager.Instance.SecretAreaEnter();
    }

    public void CreateStadium()
    {
        Run.Instance.MoveSectionsForwards(numOfSectionsToMove);

        StartCoroutine(BiuldStadiumSections());
    }

    IEnumerator BiuldStadiumSections()
    {
        yield return wfs_0_4;

        whitePlane.SetActive(false);

        if (GameManager.curentGameState == GameManager.GameState.CUP_RUN)
        {
            CupRunController.Instance.SecretPanelToggle(true);
            CupRunController.Instance.PwrUpBtnsToggle(false);
        }
    }

    public void HeaderGetCoins()
    {
        // Adds amountOfCoinForHeader times didHeaderIndex, for example 10 coins with index 3 adds
        // 30.
        DAO.TotalCoinsCollected = DAO.TotalCoinsCollected + amountOfCoinForHeader * didHeaderIndex;

        StartCoroutine(HeaderFeedback());

        // HeaderFeedback reads currentBall only after its 0.2 second wait, so it marks whichever
        // ball the counter points to at that moment.
        currentBall = currentBall + 1;
    }

    IEnumerator HeaderFeedback()
    {
        yield return wfs_0_2;
        CrossSceneUIHandler.Instance.UpdateMultiCoinsAmount(10);
        coinsText.text = "+" + amountOfCoinForHeader * didHeaderIndex;
        coinsText.gameObject.SetActive(true);

        // Child 0 of a ball element is the scored mark. Child 1, set in LosePoint, is the missed
        // mark.
        ballUIElements[currentBall].transform.GetChild(0).gameObject.SetActive(true);
    }

    public void LosePoint()
    {
        currentBall = currentBall + 1;
        ballUIElements[currentBall].transform.GetChild(1).gameObject.SetActive(true);
    }

    public void ActivateTutorial()
    {
        PlayerController.instance.ForceJumpEnd();
        GameManager.Instance.TutorialPointPause();
        tutorialOn = true;
        tutUI.SetActive(true);
    }

    public void FinishTutorial()
    {
        // Returns early when ActivateTutorial has not run, so the unpause and the DAO write happen
        // once per opened tutorial.
        if(!tutorialOn)
        {
            return;
        }

        tutUI.SetActive(false);
        GameManager.Instance.TutorialPointUnpause();
        PlayerController.instance.secretAreaTutPoint = false;
        DAO.FirstSecterAreaBall = 1;
        tutorialOn = false;
    }
}
