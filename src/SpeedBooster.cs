/*
 * Trigger pickup that notifies RunManager and plays the power-up sound on every Player entry, and
 * stays active afterwards.
 */
using UnityEngine;

public class SpeedBooster : Collectable
{
	bool triggered;

	void OnTriggerEnter (Collider col)
	{
		if (col.transform.gameObject.tag == "Player")
		{
			RunManager.OnSpeedBoostCollected();
			AudioManager.Instance.OnPowerUpPick();
		}
	}
}
