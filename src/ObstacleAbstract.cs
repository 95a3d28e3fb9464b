/*
 * Serializable record for one obstacle in level JSON. The constructor maps the "type" string, kept
 * as id, onto an obstacle category through a chain of exact string tests. It then reads the move
 * flag, the position and the rotation. WorldSectionAbstract builds one of these for each entry in
 * a section's obstacles array.
 */
using System;
using SimpleJSON;
using UnityEngine;

[System.Serializable]
public class ObstacleAbstract
{
	/// <summary>
	/// This holds the raw type string as read, even when it matches no case below.
	/// </summary>
	public string id;

	/// <summary>
	/// The constructor does not set this field, so it stays null until it is assigned from outside.
	/// </summary>
	public GameObject ObjectOnScene;

	public Obstacle.ObstacleTypes type;
    public Obstacle.MoveTypes move;
    public float x;
    public float z;
    /// <summary>
    /// The rotation is copied as an integer from "r"; this class does not interpret its unit.
    /// </summary>
    public int rotate;

	public ObstacleAbstract (JSONNode obstacle)
	{
		id = obstacle ["type"];

        // Each test compares the whole string, case-sensitively, in order, and the first match
        // wins. For example, "trashbig2" reaches only its own branch, not the one for "trashbig".
        // A string with no match, or with different casing such as "Bus", leaves type at the
        // enum's default value of zero.
        if (id.Equals ("bcneta")) {
			type = Obstacle.ObstacleTypes.BCNETA;
		} else if (id.Equals ("streetlamp")) {
			type = Obstacle.ObstacleTypes.STREET_LAMP;
		} else if (id.Equals ("wheelbarrow")) {
			type = Obstacle.ObstacleTypes.WHEELBARROW;
		} else if (id.Equals ("wheelbarrow2")) {
			type = Obstacle.ObstacleTypes.WHEELBARROW2;
		} else if (id.Equals ("uc1")) {
			// The uc keys run from uc1 to uc6, with uc3 and later further down the chain. Every
			// key must stay unique: a duplicate makes the later branch unreachable.
			type = Obstacle.ObstacleTypes.UNDER_CONSTRACTION_1;
		} else if (id.Equals ("uc2")) {
			type = Obstacle.ObstacleTypes.UNDER_CONSTRACTION_2;
		} else if (id.Equals ("bic")) {
			type = Obstacle.ObstacleTypes.BICYCLE;
		} else if (id.Equals ("bicrow")) {
			type = Obstacle.ObstacleTypes.BICYCLE_ROW;
		} else if (id.Equals ("bus")) {
			type = Obstacle.ObstacleTypes.BUS;
		} else if (id.Equals ("bustop")) {
			type = Obstacle.ObstacleTypes.BUS_STOP;
		} else if (id.Equals ("crowd")) {
			type = Obstacle.ObstacleTypes.CROWD;
		} else if (id.Equals ("cafe1")) {
			type = Obstacle.ObstacleTypes.CAFE1;
		} else if (id.Equals ("cafe2")) {
			type = Obstacle.ObstacleTypes.CAFE2;
		} else if (id.Equals ("cafe3")) {
			// The category is not derived from the string itself. A new obstacle kind therefore
			// needs both a new Obstacle.ObstacleTypes member and a new branch here; a member
			// without a branch can never come from JSON.
			type = Obstacle.ObstacleTypes.Cafe3;
		} else if (id.Equals ("cafe4")) {
			type = Obstacle.ObstacleTypes.Cafe4;
		} else if (id.Equals ("map1")) {
			type = Obstacle.ObstacleTypes.MAP_SIGN1;
		} else if (id.Equals ("map2")) {
			type = Obstacle.ObstacleTypes.MAP_SIGN2;
		} else if (id.Equals ("minibus")) {
			type = Obstacle.ObstacleTypes.MINIBUS;
		} else if (id.Equals ("moped")) {
			type = Obstacle.ObstacleTypes.MOPED;
		} else if (id.Equals ("sedan")) {
			type = Obstacle.ObstacleTypes.SEDAN;
		} else if (id.Equals ("tlight")) {
			type = Obstacle.ObstacleTypes.TRAFFIC_LIGHT1;
		} else if (id.Equals ("trashbig")) {
			type = Obstacle.ObstacleTypes.TRASH_CAN_BIG;
		} else if (id.Equals ("trashbig2")) {
			type = Obstacle.ObstacleTypes.TRASH_CAN_BIG2;
		} else if (id.Equals ("trashbig3")) {
			type = Obstacle.ObstacleTypes.TRASH_CAN_BIG3;
		} else if (id.Equals ("trashsmall")) {
			type = Obstacle.ObstacleTypes.TRASH_CAN_SMALL;
		} else if (id.Equals ("uc3")) {
			type = Obstacle.ObstacleTypes.UNDER_CONSTRACTION_3;
		} else if (id.Equals ("uc4")) {
			type = Obstacle.ObstacleTypes.UNDER_CONSTRACTION_4;
        }
        else if (id.Equals("uc5"))
        {
            type = Obstacle.ObstacleTypes.UNDER_CONSTRACTION_5;
        }
        else if (id.Equals("uc6"))
        {
            type = Obstacle.ObstacleTypes.UNDER_CONSTRACTION_6;
        }
        else if (id.Equals("bush"))
        {
            type = Obstacle.ObstacleTypes.BUSH;
        }
        else if (id.Equals("bush2"))
        {
            type = Obstacle.ObstacleTypes.Bush2;
        }
        else if (id.Equals("bush3"))
        {
            type = Obstacle.ObstacleTypes.Bush3;
        }
        else if (id.Equals("hatchback"))
        {
            type = Obstacle.ObstacleTypes.Car_Hatchback;
        }
        else if (id.Equals("taxi"))
        {
            type = Obstacle.ObstacleTypes.Car_Taxi;
        }
        else if (id.Equals("enemyrun"))
        {
            type = Obstacle.ObstacleTypes.Enemy_Run;
        }
        else if (id.Equals("enemyslide"))
        {
            type = Obstacle.ObstacleTypes.Enemy_Slide;
        }
        else if (id.Equals("female"))
        {
            type = Obstacle.ObstacleTypes.Female;
        }
        else if (id.Equals("male"))
        {
            type = Obstacle.ObstacleTypes.Male;
        }
        else if (id.Equals("flowers"))
        {
            type = Obstacle.ObstacleTypes.Flower_Pot;
        }
        else if (id.Equals("flowers2"))
        {
            type = Obstacle.ObstacleTypes.Flower_Pot2;
        }
        else if (id.Equals("flowers3"))
        {
            type = Obstacle.ObstacleTypes.Flower_Pot3;
        }
        else if (id.Equals("flowerstall1"))
        {
            type = Obstacle.ObstacleTypes.Flower_Stall_1;
        }
        else if (id.Equals("flowerstall2"))
        {
            type = Obstacle.ObstacleTypes.Flower_Stall_2;
        }
        else if (id.Equals("foodstall1"))
        {
            type = Obstacle.ObstacleTypes.Food_Stall_1;
        }
        else if (id.Equals("foodstall2"))
        {
            type = Obstacle.ObstacleTypes.Food_Stall_2;
        }
        else if (id.Equals("mopedmoving"))
        {
            type = Obstacle.ObstacleTypes.Moped_Moving;
        }
        else if (id.Equals("glasspeople"))
        {
            type = Obstacle.ObstacleTypes.People_With_Glass;
        }
        else if (id.Equals("pillar"))
        {
            type = Obstacle.ObstacleTypes.Pillar;
        }
        else if (id.Equals("truckfood"))
        {
            type = Obstacle.ObstacleTypes.Truck_Food;
        }
        else if (id.Equals("trucksmall"))
        {
            type = Obstacle.ObstacleTypes.Truck_Small;
        }
        else if (id.Equals("tsign"))
        {
            type = Obstacle.ObstacleTypes.T_Sign;
        }
        else if (id.Equals("tsign2"))
        {
            type = Obstacle.ObstacleTypes.T_Sign2;
        }
        else if (id.Equals("barrier1"))
        {
            type = Obstacle.ObstacleTypes.Barrier1;
        }
        else if (id.Equals("barrier2"))
        {
            type = Obstacle.ObstacleTypes.Barrier2;
        }
        else if (id.Equals("barrier3"))
        {
            type = Obstacle.ObstacleTypes.Barrier3;
        }
        else if (id.Equals("gateopen"))
        {
            type = Obstacle.ObstacleTypes.Electric_Gate_Open;
        }
        else if (id.Equals("gateclose"))
        {
            type = Obstacle.ObstacleTypes.Electric_Gate_Close;
        }
        else if (id.Equals("fallingtree"))
        {
            type = Obstacle.ObstacleTypes.FallingTree;
        }
        else if (id.Equals("gate2"))
        {
            type = Obstacle.ObstacleTypes.Gate2;
        }
        else if (id.Equals("blockingroad"))
        {
            type = Obstacle.ObstacleTypes.Blocking_Road;
        }
        else if (id.Equals("door1"))
        {
            type = Obstacle.ObstacleTypes.Door1;
        }
        else if (id.Equals("door2"))
        {
            type = Obstacle.ObstacleTypes.Door2;
        }
        else if (id.Equals("halfh1"))
        {
            type = Obstacle.ObstacleTypes.Half_Hanging1;
        }
        else if (id.Equals("halfh2"))
        {
            type = Obstacle.ObstacleTypes.Half_Hanging2;
        }
        else if (id.Equals("hang1"))
        {
            type = Obstacle.ObstacleTypes.Hanging1;
        }
        else if (id.Equals("hang2"))
        {
            type = Obstacle.ObstacleTypes.Hanging2;
        }
        else if (id.Equals("sideb"))
        {
            type = Obstacle.ObstacleTypes.Side_Building;
        }
        else if (id.Equals("sign1"))
        {
            type = Obstacle.ObstacleTypes.Sign1;
        }
        else if (id.Equals("sign2"))
        {
            type = Obstacle.ObstacleTypes.Sign2;
        }
        else if (id.Equals("statue1"))
        {
            type = Obstacle.ObstacleTypes.HuemanStatue1;
        }
        else if (id.Equals("statue2"))
        {
            type = Obstacle.ObstacleTypes.HuemanStatue2;
        }
        else if (id.Equals("statue3"))
        {
            type = Obstacle.ObstacleTypes.HuemanStatue3;
        }
        else if (id.Equals("train"))
        {
            type = Obstacle.ObstacleTypes.Train;
        }
        else if (id.Equals("guelltrunk"))
        {
            type = Obstacle.ObstacleTypes.GuellTrunk;
        }
        else if (id.Equals("boulder"))
        {
            type = Obstacle.ObstacleTypes.Guell_Boulder;
        }
        else if (id.Equals("guellbush1"))
        {
            type = Obstacle.ObstacleTypes.Guell_Bush1;
        }
        else if (id.Equals("guellbush2"))
        {
            type = Obstacle.ObstacleTypes.Guell_Bush2;
        }
        else if (id.Equals("guellbush3"))
        {
            type = Obstacle.ObstacleTypes.Guell_Bush3;
        }
        else if (id.Equals("guelltrash"))
        {
            type = Obstacle.ObstacleTypes.Guell_Trash;
        }
        else if (id.Equals("mosaic1"))
        {
            type = Obstacle.ObstacleTypes.BenchMosaic1;
        }
        else if (id.Equals("mosaic2"))
        {
            type = Obstacle.ObstacleTypes.BenchMosaic2;
        }
        else if (id.Equals("mosaic3"))
        {
            type = Obstacle.ObstacleTypes.BenchMosaic3;
        }
        else if (id.Equals("mosaic4"))
        {
            type = Obstacle.ObstacleTypes.BenchMosaic4;
        }
        else if (id.Equals("palmtree"))
        {
            type = Obstacle.ObstacleTypes.PalmTree;
        }
        else if (id.Equals("stonebench"))
        {
            // After this last test, an unmatched id falls through silently, with no error and no
            // log.
            type = Obstacle.ObstacleTypes.StoneBench;
        }
         


        // Only an "m" value of 1 yields MOVING. For example, "m":1 gives MOVING, while "m":0 or
        // "m":2 give STATIC.
        move = obstacle ["m"].AsInt == 1 ? Obstacle.MoveTypes.MOVING : Obstacle.MoveTypes.STATIC;
		x = obstacle ["x"].AsFloat;
		// The JSON y value becomes the world z coordinate: {"x":-2,"y":120} gives x = -2 and z =
		// 120.
		z = obstacle ["y"].AsFloat;

		rotate = obstacle ["r"].AsInt;

	}
}
