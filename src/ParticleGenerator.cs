using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// What the effect generators share: an effect object is taken from its pool (or made from its
/// prefab under this object), placed and shown for lifeTime seconds, then switched off for reuse.
/// </summary>
public class ParticleGenerator : MonoBehaviour
{
	public float lifeTime = 1f;

	WaitForSeconds wfsLifeTime;

	protected GameObject Play(GameObject prefab, List<GameObject> pool, Vector3 position)
	{
		GameObject particle = pool.Find(p => p != null && !p.activeSelf);
		if (particle == null)
		{
			particle = (GameObject)Instantiate(prefab, transform);
			pool.Add(particle);
		}

		particle.transform.position = position;
		particle.SetActive(true);

		StartCoroutine(SwitchOff(particle));
		return particle;
	}

	IEnumerator SwitchOff(GameObject particle)
	{
		if (wfsLifeTime == null)
		{
			wfsLifeTime = new WaitForSeconds(lifeTime);
		}
		yield return wfsLifeTime;
		particle.SetActive(false);
	}
}
