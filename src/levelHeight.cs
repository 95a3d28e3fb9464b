/*
 * Each physics step, copies the player's local x onto this object. When followPlayerZ is set, it
 * also places the object's local z 1.5 units behind the pelvis bone found by name at Start. Local
 * y is never changed here.
 */
using UnityEngine;

public class levelHeight : MonoBehaviour {
	public static levelHeight Instance;

	public Transform player;

	public Transform Puppet;

	private Vector3 pos;

	private PlayerController pc;

	public bool followPlayerZ;

	// Use this for initialization
	void Start () {
		Instance = this;

		pc = player.parent.gameObject.GetComponent<PlayerController>();

		// GameObject.Find searches by name once, so the bone has to exist when Start runs.
		Puppet = GameObject.Find ("Bip001 Pelvis").transform; 
	}

	void FixedUpdate () {

		// get local pos
		pos = transform.localPosition;

        pos.x = player.localPosition.x;

		if (followPlayerZ) {
			pos.z = Puppet.localPosition.z - 1.5f;
		}

		// set new local pos
		transform.localPosition = pos;
	}
}
