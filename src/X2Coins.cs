/*
 * Double-coin pickup that spins its mesh at 180 degrees per second. When the Player-tagged object
 * enters, it plays a particle, reports to RunManager and deactivates itself.
 */
using UnityEngine;

public class X2Coins : Collectable
{
	public GameObject MeshObject;
	private Transform MeshTrans;
	// Use this for initialization
	void Start ()
	{
		MeshTrans = MeshObject.transform;

	}

	// Update is called once per frame
	void Update ()
	{
		MeshTrans.Rotate(0,0,180 * Time.deltaTime);
	}

	void OnTriggerEnter(Collider col)
	{

		if (col.transform.gameObject.tag == "Player")
		{
			ParticleCollectGenerator.instance.PlayParticle(this.transform.position, this.transform.eulerAngles);
			RunManager.OnX2CoinsCollected();
			this.gameObject.SetActive(false);
		}
	}
}
