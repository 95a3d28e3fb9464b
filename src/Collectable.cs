/*
 * Base component for pickups that holds the category value subclasses assign in Start; it adds no
 * behavior itself.
 */
using UnityEngine;
 

public class Collectable : MonoBehaviour
{
	public CollectableTypes type;

	protected bool inDestroyProcess;
    private bool collided;

	protected float destroyOnHeight;
	protected Vector3 tempPos;

	public enum CollectableTypes
	{
        COIN,
        MAGNET,
        ENERGY,
        BALL_STACK,
        PLAYER_WITH_BALL,
        TUT,
		WHISTLE,
		SPEEDBOOSTER,
		X2COINS,
		STADIUM_PORTAL
	}

}
