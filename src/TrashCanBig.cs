/*
 * Declares a large trash can obstacle that adds no own members.
 */
using UnityEngine;

public class TrashCanBig : Obstacle {

}
