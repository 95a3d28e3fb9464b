/*
 * Spinning pickup: when the Player-tagged object enters its trigger, it plays a particle, credits
 * a ball to the player, plays a sound and hides itself.
 */
using UnityEngine;

public class Ball : Collectable
{
    public GameObject MeshObject;
    private Transform meshTransform;

    void Start()
    {

        this.type = Collectable.CollectableTypes.BALL_STACK;

        meshTransform = MeshObject.transform;
    }

    void FixedUpdate()
    {
        // This rotation is not scaled by time, so the mesh turns 5 degrees on every physics step.
        meshTransform.Rotate(0f, 0f, 5f);
    }

    void OnTriggerEnter(Collider col)
    {

        if (col.transform.gameObject.tag == "Player")
        {
            ParticleCollectGenerator.instance.PlayBallParticle(this.transform.position, this.transform.eulerAngles);
            PlayerController.instance.CollectBall();
            AudioManager.Instance.OnPowerUpPick();

            this.gameObject.SetActive(false);

        }

    }

}
