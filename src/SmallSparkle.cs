using UnityEngine;
using System.Collections;

/// <summary>
/// A short sparkle burst. Whoever shows it sets startColor first (RunManager's power-up bar
/// sparkles); the colour is applied on the next frame, so a freshly made sparkle whose colour is
/// set right after Instantiate gets it too. After lifeTime the sparkle switches itself off, and a
/// sparkle of RunManager's sparklesParent goes back to RunManager.sparklesList for reuse.
/// </summary>
public class SmallSparkle : MonoBehaviour
{
	public Color startColor = Color.white;
	public float lifeTime = 1f;

	void OnEnable()
	{
		StartCoroutine(Sparkle());
	}

	IEnumerator Sparkle()
	{
		yield return null;

		foreach (Renderer rend in GetComponentsInChildren<Renderer>())
		{
			rend.material.color = startColor;
		}

		yield return new WaitForSeconds(lifeTime);

		gameObject.SetActive(false);

		if (RunManager.instance != null && transform.parent == RunManager.instance.sparklesParent)
		{
			RunManager.instance.sparklesList.Add(transform);
		}
	}
}
