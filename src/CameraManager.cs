using UnityEngine;

/// <summary>
/// Keeps exactly one of the two cameras active and records which one it is.
/// </summary>
public class CameraManager : MonoBehaviour {
	public enum Cameras
	{
		PLAYER_FOLLOW_CAMERA,
		SPECIAL_EFFECTS_CAMERA
	}
	
	// Instance of the Camera Manager.
	public static CameraManager instance;

	// 3rd person camera that will follow the player.
	public GameObject playerFollowCamera;

	// Camera used for special effects pointing at the player from a distance.
	public GameObject specialEffectsCamera;
	
	/// <summary>
	/// This starts as the effects camera but is not applied to the objects until switchCamera is
	/// called.
	/// </summary>
	public Cameras activeCamera = Cameras.SPECIAL_EFFECTS_CAMERA;

	void Awake()
	{
		// Initialize instance.
		instance = this;
	}

	// Changes the active camera.
	public void switchCamera(Cameras cam)
	{
		switch(cam)
		{
			case Cameras.PLAYER_FOLLOW_CAMERA:
				// The new camera is enabled before the old one is disabled, so there is never a
				// moment with no active camera.
				playerFollowCamera.SetActive(true);

				specialEffectsCamera.SetActive(false);
				
				activeCamera = Cameras.PLAYER_FOLLOW_CAMERA;
				break;
			case Cameras.SPECIAL_EFFECTS_CAMERA:
				specialEffectsCamera.SetActive(true);
				
				playerFollowCamera.SetActive(false);
				
				activeCamera = Cameras.SPECIAL_EFFECTS_CAMERA;
				break;
		}
	}
}
