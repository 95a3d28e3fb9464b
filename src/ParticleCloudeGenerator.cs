using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays the hit effects: the whistle puff when the runner is hit (whistlePrefab), the boom when
/// god mode smashes an obstacle (boomPrefab) and the dust cloud of a box broken by a ball
/// (cloudPrefab).
/// </summary>
public class ParticleCloudeGenerator : ParticleGenerator
{
	public static ParticleCloudeGenerator instance;

	public GameObject whistlePrefab;
	public GameObject boomPrefab;
	public GameObject cloudPrefab;

	List<GameObject> whistleParticles = new List<GameObject>();
	List<GameObject> boomParticles = new List<GameObject>();
	List<GameObject> cloudParticles = new List<GameObject>();

	void Awake()
	{
		instance = this;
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
}
