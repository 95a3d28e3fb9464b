/*
 * Serializable record for one collectable read from level JSON: the "type" string is kept as id
 * and mapped to a category, and the position comes from "x" and "y".
 */
using System;
using SimpleJSON;
using UnityEngine;

[System.Serializable]
public class CollectableAbstract
{
	public string id;

	public GameObject ObjectOnScene;

	public Collectable.CollectableTypes type;
	public float x;
    public float z;

	public CollectableAbstract (JSONNode collectable)
	{
		id = collectable ["type"];
        // Matching is exact and case-sensitive. A string that is not listed leaves type at its
        // default, the first enum member, COIN.
        if (id.Equals("magnet"))
        {
            type = Collectable.CollectableTypes.MAGNET;
        }
        else if (id.Equals("coin"))
        {
            type = Collectable.CollectableTypes.COIN;
        }
        else if (id.Equals("energy_drink"))
        {
            type = Collectable.CollectableTypes.ENERGY;
        }
        else if (id.Equals("balls_stack"))
        {
            type = Collectable.CollectableTypes.BALL_STACK;
        }
        else if (id.Equals("whistle"))
        {
            type = Collectable.CollectableTypes.WHISTLE;
        }
        else if (id.Equals("sbooster"))
        {
            type = Collectable.CollectableTypes.SPEEDBOOSTER;
        }
        else if (id.Equals("x2"))
        {
            type = Collectable.CollectableTypes.X2COINS;
        }
        else if (id.Equals("sPortal"))
        {
            type = Collectable.CollectableTypes.STADIUM_PORTAL;
        }
        else if (id.Equals("tut"))
        {
            type = Collectable.CollectableTypes.TUT;
        }

        x = collectable["x"].AsFloat;
		// The JSON y value becomes the world z coordinate; for example, {"x":1.5,"y":40} gives x =
		// 1.5 and z = 40.
		z = collectable["y"].AsFloat;

	}
}
