using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Plays the pick-up effects of power-ups (collectPrefab) and balls (ballPrefab) where they were
/// picked up. Each effect object is shown for lifeTime seconds, then switched off for reuse.
/// </summary>
public class ParticleCollectGenerator : MonoBehaviour
{
	public static ParticleCollectGenerator instance;

	public GameObject collectPrefab;
	public GameObject ballPrefab;
	public float lifeTime = 1f;

	List<GameObject> collectParticles = new List<GameObject>();
	List<GameObject> ballParticles = new List<GameObject>();
	WaitForSeconds wfsLifeTime;

	void Awake()
	{
		instance = this;
		wfsLifeTime = new WaitForSeconds(lifeTime);
	}

	public void PlayParticle(Vector3 position, Vector3 rotation)
	{
		Play(collectPrefab, collectParticles, position, rotation);
	}

	public void PlayBallParticle(Vector3 position, Vector3 rotation)
	{
		Play(ballPrefab, ballParticles, position, rotation);
	}

	void Play(GameObject prefab, List<GameObject> pool, Vector3 position, Vector3 rotation)
	{
		GameObject particle = pool.Find(p => p != null && !p.activeSelf);
		if (particle == null)
		{
			particle = (GameObject)Instantiate(prefab, transform);
			pool.Add(particle);
		}

		particle.transform.position = position;
		particle.transform.eulerAngles = rotation;
		particle.SetActive(true);

		StartCoroutine(SwitchOff(particle));
	}

	IEnumerator SwitchOff(GameObject particle)
	{
		yield return wfsLifeTime;
		particle.SetActive(false);
	}
}
