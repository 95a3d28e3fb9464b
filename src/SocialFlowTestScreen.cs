/*
 * Refreshes the gift card buttons each time the screen is enabled, from the received gift card and
 * request counts held in DDB.
 */
using UnityEngine;
using UnityEngine.UI;

public class SocialFlowTestScreen : MonoBehaviour
{
    public Button RecievedBtn;
    public Button RequestsBtn;
    public GameObject RecievedGC;
    public GameObject RequestedGC;
    public Text RecievedGCCounter;
    public Text GCRequestsCounter;

    public void OnEnable()
    {
        // With zero cards the button is disabled and the badge hidden. The counter text keeps its
        // old value but isn't visible.
        if (DDB._.RecievedGiftCards.Count > 0)
        {
            RecievedBtn.interactable = true;
            RecievedGC.SetActive(true);
            RecievedGCCounter.text = DDB._.RecievedGiftCards.Count.ToString();
        }
        else
        {
            RecievedBtn.interactable = false;
            RecievedGC.SetActive(false);
        }

        if (DDB._.RecievedGiftCardsRequests.Count > 0)
        {
            RequestsBtn.interactable = true;
            RequestedGC.SetActive(true);
            GCRequestsCounter.text = DDB._.RecievedGiftCardsRequests.Count.ToString();
        }
        else
        {
            RequestsBtn.interactable = false;
            RequestedGC.SetActive(false);
        }        
    }

    public void OnDisable()
    {
        
    }
}
