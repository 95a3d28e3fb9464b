using UnityEngine;

/// <summary>
/// No behaviour yet; both callbacks are empty.
/// </summary>
public class QuestMapController : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
