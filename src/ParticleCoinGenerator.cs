using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays the coin pick-up effect (particlePrefab) where a coin was collected.
/// </summary>
public class ParticleCoinGenerator : ParticleGenerator
{
	public static ParticleCoinGenerator instance;

	public GameObject particlePrefab;

	List<GameObject> particles = new List<GameObject>();

	void Awake()
	{
		instance = this;
	}

	public void PlayParticle(Vector3 position, Vector3 rotation)
	{
		Play(particlePrefab, particles, position).transform.eulerAngles = rotation;
	}
}
