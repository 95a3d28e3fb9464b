using UnityEngine;

public class SpecialEffectsCamera : MonoBehaviour {

    public GameObject player;

    private Vector3 offset;
    
	void Awake () {
        // Set in Awake, so it is set for the first OnEnable too, when the object starts active.
        offset = new Vector3(0, -200, -2);
	}

    void OnEnable()
    {
        // Subtracting the offset places the camera 200 units above and 2 units ahead of the
        // player.
        transform.position = player.transform.position  - offset; 
    }
}
