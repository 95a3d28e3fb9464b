using UnityEngine;

/// <summary>
/// The run camera, a child of the CameraFollow rig. Each region frames the runner its own way:
/// SetCameraPosition gives the height above and the distance behind the runner, and how far below
/// its own height the camera looks; the camera then glides there.
/// </summary>
public class CameraLookAt : MonoBehaviour
{
	public static CameraLookAt instance;

	/// <summary>
	/// What the camera frames: the rig, which stands where the runner is.
	/// </summary>
	public Transform target;
	/// <summary>
	/// How fast a new framing is reached, as a share per second.
	/// </summary>
	public float moveSpeed = 2f;

	Vector3 wantedPosition;
	float wantedLookHeight;
	float lookHeight;

	void Awake()
	{
		instance = this;
		wantedPosition = transform.localPosition;
	}

	void LateUpdate()
	{
		float t = moveSpeed * Time.deltaTime;
		transform.localPosition = Vector3.Lerp(transform.localPosition, wantedPosition, t);
		lookHeight = Mathf.Lerp(lookHeight, wantedLookHeight, t);
		transform.LookAt(target.position + target.up * lookHeight);
	}

	/// <summary>
	/// For example (4, -4.5, 18.45) puts the camera 4 above and 18.45 behind the runner, looking at
	/// the point 0.5 below the runner's feet.
	/// </summary>
	public void SetCameraPosition(float height, float lookOffset, float distance)
	{
		wantedPosition = new Vector3(0f, height, -distance);
		wantedLookHeight = height + lookOffset;
	}
}
