/*
 * Resolves collisions by this obstacle's own tag. When the player hits it, a Wall deals 2 damage,
 * a Pile hit while sliding is collected as a ball, and anything else deals 1 damage. The obstacle
 * is turned off in every player case. A Ball only removes Walls and Piles.
 */
using UnityEngine;
using System.Collections;

public class StaticObstacle : MonoBehaviour
{
	void OnEnable() {
    }

    void OnCollisionEnter(Collision collision)
    {
        // FOR COLLECT
        if (collision.gameObject.tag == "Player")
        {
            if(this.gameObject.tag == "Wall")
            {
                PlayerController.instance.Damage(2);
            this.gameObject.SetActive(false);

            }
            else if(this.gameObject.tag == "Pile" && PlayerController.instance.sliding)
            {
                this.gameObject.SetActive(false);
            PlayerController.instance.CollectBall();
            }
            else
            {
                PlayerController.instance.Damage(1);
                this.gameObject.SetActive(false);
            }

            
        }
        else if (collision.gameObject.tag == "Ball")
        {
            if (this.gameObject.tag == "Wall" || this.gameObject.tag == "Pile")
            {
                this.gameObject.SetActive(false);
            }
        }
    }

    IEnumerator BringObsticleBack()
    {
        yield return new WaitForSeconds(5f);

        this.gameObject.SetActive(true);
    }
}
