/*
 * Magnet pickup that spins its mesh and, when the Player-tagged object enters, plays a particle,
 * notifies RunManager and deactivates itself.
 */
using UnityEngine;

public class Magnet : Collectable
{

    public GameObject MeshObject;
    private Transform MeshTransform;

    // Use this for initialization
    void Start()
    {
        this.type = Collectable.CollectableTypes.MAGNET;

        MeshTransform = MeshObject.transform;

    }

    // Update is called once per frame
    void Update()
    {
        // The rotation is scaled by deltaTime, so the mesh turns 180 degrees per second regardless
        // of frame rate.
        MeshTransform.Rotate(0, 180 * Time.deltaTime, 0);
    }

    void OnTriggerEnter(Collider col)
    {

        if (col.transform.gameObject.tag == "Player")
        {
            ParticleCollectGenerator.instance.PlayParticle(this.transform.position, this.transform.eulerAngles);
            RunManager.OnMagnetCollected();
            this.gameObject.SetActive(false);
        }
    }
}
