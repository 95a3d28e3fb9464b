/*
 * Replaces a cargo box's reward with the alternative collectable once RunManager reports a secret
 * area. It checks at Start and then polls once a second.
 */
using System.Collections;
using UnityEngine;
 

public class StadiumPortalManager : MonoBehaviour
{

	public CollectableBox collectableBox;
	public GameObject alternativeCollectable;

	WaitForSeconds waitForSec_1 = new WaitForSeconds(1);

	// Use this for initialization
	void Start ()
	{


		if(RunManager.instance.wasSecretArea)
		{
			collectableBox.collectable = alternativeCollectable;
		}
		else
		{
			StartCoroutine(CheckSecretArea());
		}

	}

	IEnumerator CheckSecretArea ()
	{
		yield return 	waitForSec_1;

		if(RunManager.instance.wasSecretArea)
		{
			collectableBox.collectable = alternativeCollectable;
		}
		else
		{
			// Each failed check starts a fresh coroutine, so polling ends only when the flag turns
			// true or this object is disabled.
			StartCoroutine (CheckSecretArea ());
		}

	}


}
