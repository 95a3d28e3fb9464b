/*
 * Pickup that spins its mesh at 180 degrees per second. When the Player-tagged object enters, it
 * plays a collect particle, reports the energy to RunManager and deactivates itself.
 */
using UnityEngine;

public class EnergyDrink : Collectable
{
    public GameObject MeshObject;
    private Transform MeshTransform;

    void Start()
    {
        MeshTransform = MeshObject.transform;
    }

    void FixedUpdate()
    {
        MeshTransform.Rotate(0f, 0f, 180f * Time.deltaTime);
    }

    void OnTriggerEnter(Collider col)
    {

        if (col.transform.gameObject.tag == "Player")
        {
            ParticleCollectGenerator.instance.PlayParticle(this.transform.position, this.transform.eulerAngles);
            RunManager.OnEnergyCollected();
            this.gameObject.SetActive(false);
        }
    }
}
