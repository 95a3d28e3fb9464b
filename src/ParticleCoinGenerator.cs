using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Plays the coin pick-up effect where a coin was collected. Effect objects are made from
/// particlePrefab under this object, shown for lifeTime seconds and then switched off for reuse.
/// </summary>
public class ParticleCoinGenerator : MonoBehaviour
{
	public static ParticleCoinGenerator instance;

	public GameObject particlePrefab;
	public float lifeTime = 1f;

	List<GameObject> particles = new List<GameObject>();
	WaitForSeconds wfsLifeTime;

	void Awake()
	{
		instance = this;
		wfsLifeTime = new WaitForSeconds(lifeTime);
	}

	public void PlayParticle(Vector3 position, Vector3 rotation)
	{
		GameObject particle = particles.Find(p => p != null && !p.activeSelf);
		if (particle == null)
		{
			particle = (GameObject)Instantiate(particlePrefab, transform);
			particles.Add(particle);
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
