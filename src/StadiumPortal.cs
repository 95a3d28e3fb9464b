/*
 * One-shot portal: the first Player entry tells SecterAreaHandler that the portal was entered, and
 * the portal deactivates itself two seconds later.
 */
using UnityEngine;
using System.Collections;

public class StadiumPortal : MonoBehaviour
{
	bool triggered;

	void OnTriggerEnter(Collider col)
	{
		if (!triggered)
		{
			if (col.transform.gameObject.tag == "Player")
			{
				triggered = true;

				SecterAreaHandler.instance.OnPortalEntered();

				StartCoroutine(DestroyPortal());
			}
		}
	}

	IEnumerator DestroyPortal()
	{
		yield return 	new WaitForSeconds(2);
		this.gameObject.SetActive(false);
	}
}
