/*
 * A stack of balls that collapses the first time the Player-tagged object enters its trigger. The
 * child rigidbodies switch to physics and the dropper body is launched forward. If the player is
 * sliding, it collects a ball; otherwise it takes one damage unless its god flag is set.
 */
using UnityEngine;

public class BallsStack : Collectable
{

    private bool bSCollided;

    public Rigidbody ballDropper;
    public Transform balls;
    private Rigidbody[] bodies;

    void Start()
    {
        this.type = Collectable.CollectableTypes.BALL_STACK;

        bodies = balls.GetComponentsInChildren<Rigidbody>();
    }

    void OnTriggerEnter(Collider col)
    {

        if (!bSCollided && col.gameObject.tag == "Player")
        {

            // This flag is latched so that each stack reacts only once.
            bSCollided = true;

            foreach (Rigidbody body in bodies)
            {
                body.isKinematic = false;
            }

            ballDropper.velocity = this.transform.forward * 600 * Time.deltaTime;


            if(PlayerController.instance.sliding)
            {
                PlayerController.instance.CollectBall();

            }
            else
            {
                if (!PlayerController.instance.god)
                {
                    ParticleCloudeGenerator.instance.ParticleWhistle(this.transform.position, this.transform.eulerAngles);
                    PlayerController.instance.Damage(1);

                    AudioManager.Instance.OnSoftHit();
                }
            }

            // This call destroys the dropper's Rigidbody component after 0.3 s, not its
            // GameObject.
            Destroy(ballDropper, 0.3f);


        }

    }
}
