/*
 * Breakable cargo box in a level section; Start reads the parent's name to choose the cargo model,
 * the materials and the animator. A Player-tagged collision damages the player and hides the box,
 * or, when the player's god flag is set, plays a boom effect instead. A Ball-tagged trigger breaks
 * the box: it reveals the collectable, plays the explode animation and hides the target 1.5 s
 * later. The Rigidbody turns kinematic 1.5 s after Awake. The shared collided flag lets only the
 * first of these events act.
 */
using UnityEngine;
 using System.Collections;

public class CollectableBox : MonoBehaviour
{
	public GameObject collectable;
	public GameObject target;

    public GameObject genericCargo;
    public GameObject ramblaCargo;

    public Renderer[] genericParts;
    public Renderer[] ramblaParts;

    private bool collided;

	protected float destroyOnHeight;
	protected Vector3 tempPos;

    public Animator genericCargoAnim;
    public Animator ramblaCargoAnim;

    Animator anim;

    BoxCollider[] targetColliders;

    public Material genericMat;
    public Material gothicMat;
    public Material guellMat;
    public Material subwayMat;
    public Material ramblaMat;
    public Material whiteMat;

    private string sectionType;


    static WaitForSeconds _wfs;
    /// <summary>
    /// This one 1.5 s wait serves both the kinematic switch and the delayed hiding of the target.
    /// </summary>
    private static WaitForSeconds wfs { get { if (_wfs == null) _wfs = new WaitForSeconds(1.5f); return _wfs; } }

    void Awake()
    {
        StartCoroutine(BeKinematic());
    }

    void Start()
    {
        targetColliders = target.GetComponentsInChildren<BoxCollider>();

        // The parent's name selects the theme, so the box must sit directly under a container
        // named as in these cases. Any other name gets the generic model with the white material.
        sectionType = this.transform.parent.name;

        switch (sectionType)
        {
			case "objectsContainer_generic":
                genericCargo.SetActive(true);
                foreach(Renderer rend in genericParts)
                {
                    rend.material = genericMat;
                }
                // anim must be assigned here before DestroyTarget runs, because DestroyTarget
                // plays the explode animation on it.
                anim = genericCargoAnim;
            break;


			case "objectsContainer_gothic":
			genericCargo.SetActive(true);
			foreach(Renderer rend in genericParts)
			{
				rend.material = gothicMat;
			}
			anim = genericCargoAnim;
			break;


			case "objectsContainer_guell":
			genericCargo.SetActive(true);
			foreach(Renderer rend in genericParts)
			{
				rend.material = guellMat;
			}
			anim = genericCargoAnim;
			break;


			case "objectsContainer_subway":
			genericCargo.SetActive(true);
			foreach(Renderer rend in genericParts)
			{
				rend.material = subwayMat;
			}
			anim = genericCargoAnim;
			break;


			case "objectsContainer_rambla":
                ramblaCargo.SetActive(true);
                foreach(Renderer rend in ramblaParts)
                {
                    rend.material = ramblaMat;
                }
                anim = ramblaCargoAnim;
            break;


            default:
                genericCargo.SetActive(true);
                foreach (Renderer rend in genericParts)
                {
                    rend.material = whiteMat;
                }
                anim = genericCargoAnim;
                break;


        }
    }

    IEnumerator BeKinematic()
    {
        yield return wfs;
        // Until this point the box moves under physics; once it is kinematic, collisions no longer
        // push it.
        GetComponent<Rigidbody>().isKinematic = true;
    }
	
    void OnCollisionEnter(Collision col)
    {

        if (col.gameObject.tag == "Player" && !collided)
        {
            collided = true;

            if (!PlayerController.instance.god)
            {
                foreach (BoxCollider col1 in targetColliders)
                {
                    col1.enabled = false;
                }
                PlayerController.instance.Damage(1);
				AudioManager.Instance.OnSoftHit();
				ParticleCloudeGenerator.instance.ParticleWhistle(this.transform.position, this.transform.eulerAngles);
                this.gameObject.SetActive(false);
            }
            else
            {
                ParticleCloudeGenerator.instance.ParticleBoom(this.transform.position, this.transform.eulerAngles);
                PlayerController.instance.GodSphereFX();

                AudioManager.Instance.OnHitGod();

                this.gameObject.SetActive(false);
            }

        }


    }


    void OnTriggerEnter(Collider col)
    {

        if (col.gameObject.tag == "Ball" && !collided)
        {
            collided = true;
            DestroyTarget();
            PlayerController.instance.ballHitTheTarget = true;

            foreach (BoxCollider col1 in targetColliders)
            {
                col1.enabled = false;
            }
        }


    }

    /// <summary>
    /// This method is reached only from the Ball trigger. It reveals whatever object collectable
    /// holds at that moment, which StadiumPortalManager may have swapped.
    /// </summary>
    void DestroyTarget()
    {
        AudioManager.Instance.OnBallSmash();
        ParticleCloudeGenerator.instance.ParticleCloud(transform.position);

		RunManager.OnTargetShotByBall();

        collectable.SetActive(true);
        anim.Play("cargo_explode");
        StartCoroutine(DeActivateCargo());

    }

    /// <summary>
    /// This uses the same shared 1.5 s wait, so the target stays visible while cargo_explode plays.
    /// </summary>
    IEnumerator DeActivateCargo()
    {
        yield return wfs;
        target.SetActive(false);
    }
}
