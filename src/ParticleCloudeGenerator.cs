using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Plays the hit effects: the whistle puff when the runner is hit (whistlePrefab), the boom when
/// god mode smashes an obstacle (boomPrefab) and the dust cloud of a box broken by a ball
/// (cloudPrefab). Each effect object is shown for lifeTime seconds, then switched off for reuse.
/// </summary>
public class ParticleCloudeGenerator : MonoBehaviour
{
	public static ParticleCloudeGenerator instance;

	public GameObject whistlePrefab;
	public GameObject boomPrefab;
	public GameObject cloudPrefab;
	public float lifeTime = 1f;

	List<GameObject> whistleParticles = new List<GameObject>();
	List<GameObject> boomParticles = new List<GameObject>();
	List<GameObject> cloudParticles = new List<GameObject>();
	WaitForSeconds wfsLifeTime;

	void Awake()
	{
		instance = this;
		wfsLifeTime = new WaitForSeconds(lifeTime);
	}

	public void ParticleWhistle(Vector3 position, Vector3 rotation)
	{
		Play(whistlePrefab, whistleParticles, position).transform.eulerAngles = rotation;
	}

	public void ParticleBoom(Vector3 position, Vector3 rotation)
	{
		Play(boomPrefab, boomParticles, position).transform.eulerAngles = rotation;
	}

	/// <summary>
	/// The cloud keeps its prefab's rotation.
	/// </summary>
	public void ParticleCloud(Vector3 position)
	{
		Play(cloudPrefab, cloudParticles, position);
	}

	GameObject Play(GameObject prefab, List<GameObject> pool, Vector3 position)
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
		yield return wfsLifeTime;
		particle.SetActive(false);
	}
}
