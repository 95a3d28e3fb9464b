/*
 * Moves this object with the arrow keys. Each key sets a flag on press and clears it on release,
 * and every frame each set flag translates the object one moveSpeed step along its local axis.
 */
using UnityEngine;

public class PseudoPlayerController: MonoBehaviour
{
    bool moveForward;
    bool moveBack;
    bool moveLeft;
    bool moveRight;
    float moveSpeed = 1f;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            moveForward = true;
        }
        if (Input.GetKeyUp(KeyCode.UpArrow))
        {
            moveForward = false;
        }
        if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            moveBack = true;
        }
        if (Input.GetKeyUp(KeyCode.DownArrow))
        {
            moveBack = false;
        }
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            moveLeft = true;
        }
        if (Input.GetKeyUp(KeyCode.LeftArrow))
        {
            moveLeft = false;
        }
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            moveRight = true;
        }
        if (Input.GetKeyUp(KeyCode.RightArrow))
        {
            moveRight = false;
        }

        // Directions add up: holding Up and Down together cancels out, while Up plus Right moves
        // one unit forward and one unit right each frame.
        if (moveForward)
        {
            transform.Translate(Vector3.forward * moveSpeed);
        }
        if (moveBack)
        {
            transform.Translate(Vector3.back * moveSpeed);
        }
        if (moveLeft)
        {
            transform.Translate(Vector3.left * moveSpeed);
        }
        if(moveRight)
        {
            transform.Translate(Vector3.right * moveSpeed);
        }
    }
}
