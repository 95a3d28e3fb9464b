/*
 * Serializable description of one world section. The JSON constructor reads the id and builds one
 * CollectableAbstract or ObstacleAbstract per entry of the "collectables" and "obstacles" arrays,
 * keeping their order. The string constructor makes an empty section.
 */
using System;
using SimpleJSON;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class WorldSectionAbstract
{
	public string id;

	public GameObject ObjectOnScene;
	public GameObject ObjectOnSceneCopy;


	public List<CollectableAbstract> collectables;
	public List<ObstacleAbstract> obstacles;
	public int sectionNumber;
	public WorldSectionAbstract (JSONNode section)
	{
		id = section ["id"];

		var collects = section ["collectables"];
		var obs = section ["obstacles"];

		collectables = new List<CollectableAbstract> ();

		// An empty array gives an empty list, because both lists are created before their loops.
		for (int i = 0; i < collects.Count; i++) {
			collectables.Add (new CollectableAbstract (collects [i]));
		}

		obstacles = new List<ObstacleAbstract> ();

		for (int i = 0; i < obs.Count; i++) {
			obstacles.Add (new ObstacleAbstract (obs [i]));

		}

	}

    /// <summary>
    /// This constructor leaves sectionNumber at 0 and both scene object fields null.
    /// </summary>
    public WorldSectionAbstract(string _id)
    {
        this.id = _id;
        this.collectables = new List<CollectableAbstract>();
        this.obstacles = new List<ObstacleAbstract>();
    }
}
