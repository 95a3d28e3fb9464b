using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays the pick-up effects of power-ups (collectPrefab) and balls (ballPrefab) where they were
/// picked up.
/// </summary>
public class ParticleCollectGenerator : ParticleGenerator
{
	public static ParticleCollectGenerator instance;

	public GameObject collectPrefab;
	public GameObject ballPrefab;

	List<GameObject> collectParticles = new List<GameObject>();
	List<GameObject> ballParticles = new List<GameObject>();

	void Awake()
	{
		instance = this;
	}

	public void PlayParticle(Vector3 position, Vector3 rotation)
	{
		Play(collectPrefab, collectParticles, position).transform.eulerAngles = rotation;
	}

	public void PlayBallParticle(Vector3 position, Vector3 rotation)
	{
		Play(ballPrefab, ballParticles, position).transform.eulerAngles = rotation;
	}
}
