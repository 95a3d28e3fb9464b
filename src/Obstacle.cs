using UnityEngine;

/// <summary>
/// Base of the track obstacles: the type and move settings that the level data and the prefabs
/// give, the horn of the vehicles, and the hit on the runner.
/// </summary>
public class Obstacle : MonoBehaviour
{
	/// <summary>
	/// One value per obstacle that the level JSON names, in the order ObstacleAbstract maps them.
	/// BCNETA comes first, so it is the default for an unrecognised type string.
	/// </summary>
	public enum ObstacleTypes
	{
		BCNETA,
		STREET_LAMP,
		WHEELBARROW,
		WHEELBARROW2,
		UNDER_CONSTRACTION_1,
		UNDER_CONSTRACTION_2,
		BICYCLE,
		BICYCLE_ROW,
		BUS,
		BUS_STOP,
		CROWD,
		CAFE1,
		CAFE2,
		Cafe3,
		Cafe4,
		MAP_SIGN1,
		MAP_SIGN2,
		MINIBUS,
		MOPED,
		SEDAN,
		TRAFFIC_LIGHT1,
		TRASH_CAN_BIG,
		TRASH_CAN_BIG2,
		TRASH_CAN_BIG3,
		TRASH_CAN_SMALL,
		UNDER_CONSTRACTION_3,
		UNDER_CONSTRACTION_4,
		UNDER_CONSTRACTION_5,
		UNDER_CONSTRACTION_6,
		BUSH,
		Bush2,
		Bush3,
		Car_Hatchback,
		Car_Taxi,
		Enemy_Run,
		Enemy_Slide,
		Female,
		Male,
		Flower_Pot,
		Flower_Pot2,
		Flower_Pot3,
		Flower_Stall_1,
		Flower_Stall_2,
		Food_Stall_1,
		Food_Stall_2,
		Moped_Moving,
		People_With_Glass,
		Pillar,
		Truck_Food,
		Truck_Small,
		T_Sign,
		T_Sign2,
		Barrier1,
		Barrier2,
		Barrier3,
		Electric_Gate_Open,
		Electric_Gate_Close,
		FallingTree,
		Gate2,
		Blocking_Road,
		Door1,
		Door2,
		Half_Hanging1,
		Half_Hanging2,
		Hanging1,
		Hanging2,
		Side_Building,
		Sign1,
		Sign2,
		HuemanStatue1,
		HuemanStatue2,
		HuemanStatue3,
		Train,
		GuellTrunk,
		Guell_Boulder,
		Guell_Bush1,
		Guell_Bush2,
		Guell_Bush3,
		Guell_Trash,
		BenchMosaic1,
		BenchMosaic2,
		BenchMosaic3,
		BenchMosaic4,
		PalmTree,
		StoneBench
	}

	/// <summary>
	/// STATIC is the default. Only MOVE makes the moving obstacles (Train, TruckSmall) drive once
	/// triggered; level data reads "m" 1 as MOVING.
	/// </summary>
	public enum MoveTypes
	{
		STATIC,
		MOVING,
		MOVE
	}

	/// <summary>
	/// Set on the prefab; it picks the hit and horn sounds.
	/// </summary>
	public ObstacleTypes type;
	public MoveTypes move = MoveTypes.STATIC;
	public float moveSpeed = 10f;
	public float distanseToHorn = 20f;

	/// <summary>
	/// Hits the runner loses on contact: 1 for a soft obstacle, more for a hard one (as
	/// StaticObstacle's walls take 2).
	/// </summary>
	public int damage = 1;

	/// <summary>
	/// Set by the moving subclasses when the runner enters their trigger.
	/// </summary>
	protected bool moveTriggered;

	/// <summary>
	/// The runner's object, taken in Awake, so it is there before any subclass Start.
	/// </summary>
	protected GameObject player;

	private bool collided;

	void Awake()
	{
		player = PlayerController.instance.gameObject;
	}

	/// <summary>
	/// The horn that fits the vehicle type; a type that is no vehicle honks as a small car.
	/// </summary>
	protected void PlayHornSFX()
	{
		switch (type)
		{
			case ObstacleTypes.BUS:
			case ObstacleTypes.MINIBUS:
			case ObstacleTypes.Truck_Food:
			case ObstacleTypes.Truck_Small:
				AudioManager.Instance.OnHornBigCar();
				break;
			case ObstacleTypes.Car_Taxi:
				AudioManager.Instance.OnHornTaxi();
				break;
			case ObstacleTypes.BICYCLE:
			case ObstacleTypes.BICYCLE_ROW:
			case ObstacleTypes.MOPED:
			case ObstacleTypes.Moped_Moving:
				AudioManager.Instance.OnHornBike();
				break;
			case ObstacleTypes.Train:
				AudioManager.Instance.OnTrainHorn();
				break;
			default:
				AudioManager.Instance.OnHornSmallCar();
				break;
		}
	}

	/// <summary>
	/// The runner's body hits the obstacle once. A sliding runner tackles an enemy instead of being
	/// hit; in god mode the obstacle is blown away; otherwise the runner takes the damage.
	/// </summary>
	void OnCollisionEnter(Collision col)
	{
		if (collided || col.gameObject.tag != "Player")
		{
			return;
		}
		collided = true;

		if ((type == ObstacleTypes.Enemy_Run || type == ObstacleTypes.Enemy_Slide) && PlayerController.instance.sliding)
		{
			PlayerController.instance.TackleEnemy();
			gameObject.SetActive(false);
			return;
		}

		if (PlayerController.instance.god)
		{
			ParticleCloudeGenerator.instance.ParticleBoom(transform.position, transform.eulerAngles);
			PlayerController.instance.GodSphereFX();
			AudioManager.Instance.OnHitGod();
			gameObject.SetActive(false);
			return;
		}

		PlayHitSFX();
		ParticleCloudeGenerator.instance.ParticleWhistle(transform.position, transform.eulerAngles);
		PlayerController.instance.Damage(damage);
	}

	void PlayHitSFX()
	{
		switch (type)
		{
			case ObstacleTypes.Male:
			case ObstacleTypes.Enemy_Run:
			case ObstacleTypes.Enemy_Slide:
				AudioManager.Instance.OnHitMale();
				break;
			case ObstacleTypes.Female:
				AudioManager.Instance.OnHitFemale();
				break;
			case ObstacleTypes.People_With_Glass:
				AudioManager.Instance.OnBreakGlass();
				break;
			default:
				if (damage > 1)
				{
					AudioManager.Instance.OnHardHit();
				}
				else
				{
					AudioManager.Instance.OnSoftHit();
				}
				break;
		}
	}
}
