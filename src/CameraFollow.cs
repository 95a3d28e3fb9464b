using UnityEngine;

/// <summary>
/// The camera rig of a run: it keeps to the runner's position and heading. Its height stays at
/// staticYPos, the level the road is on, except where downUp lets it follow the runner up or down a
/// ramp; CameraBackToPlace then eases it back to that level. The camera itself is a child with
/// CameraLookAt.
/// </summary>
public class CameraFollow : MonoBehaviour
{
	public static CameraFollow instance;

	/// <summary>
	/// The runner.
	/// </summary>
	public Transform target;
	/// <summary>
	/// How fast height and heading catch up, as a share per second.
	/// </summary>
	public float followSpeed = 5f;
	/// <summary>
	/// The gray full-screen look of a lost run, off until GrayScale.
	/// </summary>
	public GameObject grayScaleFilter;

	/// <summary>
	/// True on ramps: the height follows the runner instead of staticYPos.
	/// </summary>
	public bool downUp;
	public float staticYPos;

	bool backToPlace;

	void Awake()
	{
		instance = this;
		staticYPos = transform.position.y;
		grayScaleFilter.SetActive(false);
	}

	void LateUpdate()
	{
		float dt = Time.deltaTime;
		Vector3 pos = target.position;

		if (downUp)
		{
			pos.y = Mathf.Lerp(transform.position.y, target.position.y, followSpeed * dt);
		}
		else if (backToPlace)
		{
			pos.y = Mathf.Lerp(transform.position.y, staticYPos, followSpeed * dt);
			if (Mathf.Abs(pos.y - staticYPos) < 0.01f)
			{
				pos.y = staticYPos;
				backToPlace = false;
			}
		}
		else
		{
			pos.y = staticYPos;
		}

		transform.position = pos;
		transform.rotation = Quaternion.Slerp(transform.rotation, target.rotation, followSpeed * dt);
	}

	/// <summary>
	/// Leaving a ramp: the height eases back to staticYPos instead of jumping there.
	/// </summary>
	public void CameraBackToPlace()
	{
		backToPlace = true;
	}

	/// <summary>
	/// The run is over: the picture turns gray.
	/// </summary>
	public void GrayScale()
	{
		grayScaleFilter.SetActive(true);
	}
}
