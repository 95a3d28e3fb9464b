/*
 * Whistle pickup that spins its mesh at 180 degrees per second. When the Player-tagged object
 * enters, it plays a particle and a sound, calls the player's IncreaseHits and deactivates itself.
 */
using UnityEngine;

public class Whistle : Collectable
{

	public GameObject MeshObject;
	private Transform MeshTransform;

	// Use this for initialization
	void Start()
	{
		this.type = Collectable.CollectableTypes.WHISTLE;

		MeshTransform = MeshObject.transform;

	}

	// Update is called once per frame
	void Update()
	{
		MeshTransform.Rotate(0, 180 * Time.deltaTime, 0);
	}

	void OnTriggerEnter(Collider col)
	{

		if (col.transform.gameObject.tag == "Player")
		{
			ParticleCollectGenerator.instance.PlayParticle(this.transform.position, this.transform.eulerAngles);
			AudioManager.Instance.OnPowerUpPick();

			PlayerController.instance.IncreaseHits();

			this.gameObject.SetActive(false);
		}
	}
}
