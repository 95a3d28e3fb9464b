/*
 * Starts a share by turning on the share camera object, whose next render captures and sends the
 * picture.
 */
using UnityEngine;

public class ShareManager : MonoBehaviour {

    public GameObject shareCameraObj; 

    public void Share()
    {
        shareCameraObj.SetActive(true);
    }
}
