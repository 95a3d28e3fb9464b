/*
 * Pooled coin that spins on a 0.04 s coroutine and shows a single or a double mesh according to
 * the static isX2 flag. While a magnet is active, it can also be pulled toward the player's glove.
 * Touching the Player-tagged object reports 2 or 1 to RunManager.OnCoinCollected, plays effects
 * and deactivates the coin. OnDisable then resets its per-coin state and returns it to CoinPool.
 * The near-field trigger starts the pull, and the coroutine then moves the coin at most one unit
 * toward the glove on each tick.
 */
using UnityEngine;
using System.Collections;

public class Coin : Collectable
{
	public GameObject meshParent;
	public GameObject meshObject;
	public GameObject x2MeshParent;
	public Transform x2Mesh1;
	public Transform x2Mesh2;
	public GameObject FlarePlane;
	private float rotateFactor = 5.0f;

	private bool moveToPlayer;

	private bool coinCollided;

    /// <summary>
    /// Because this flag is static, the last coin to run Start sets the look and the value of every
    /// coin at once.
    /// </summary>
    public static bool isX2;
    public bool x2Test;

    Vector3 coinPos;


    /// <summary>
    /// Each Awake overwrites this field, so it points at the most recently awakened coin.
    /// </summary>
    public static Coin instance = null;
    public Animator coinAnimator;

    static WaitForSeconds _wfs;
	/// <summary>
	/// The wait is created once and shared by all coins, so the rotate loop does not allocate a new
	/// wait on each tick.
	/// </summary>
	private static WaitForSeconds wfs { get { if (_wfs == null) _wfs = new WaitForSeconds(0.04f); return _wfs; } }

    Transform glove;

    Transform meshTransform;

    void Awake()
    {
       instance = this;
    }

    void Start()
    {
        glove = PlayerController.instance.playerScript.glove.transform;
        meshTransform = meshObject.transform;

        coinPos = this.transform.position;


        if (x2Test)
        {
            isX2 = true;
        }
        else
        {
            isX2 = false;
        }

        this.type = Collectable.CollectableTypes.COIN;

		// This check overrides the x2Test result above, so the final value depends only on
		// RunManager's X2 state.
		if (RunManager.instance.X2CoinsIsActive)
		{
			isX2 = true;
		}
		else
		{
			isX2 = false;
		}

    }

    void OnDisable()
    {
		coinCollided = false;
        rotateFactor = 5.0f;
        moveToPlayer = false;
        x2Test = false;

        meshParent.transform.localScale = Vector3.one;
        meshParent.SetActive(true);
        CoinPool._.ReturnCoin(this.gameObject);  

    }

    private void OnEnable()
    {
		FlarePlane.SetActive(true);

        StartCoroutine (Rotate ());
    }

	IEnumerator Rotate()
	{
		for(;;)
		{
            yield return wfs;
            if (moveToPlayer)
            {
				if(FlarePlane.activeSelf)
				{
					FlarePlane.SetActive(false);
				}

                this.transform.position = Vector3.MoveTowards(this.transform.position, glove.position, 1);
            }

			if(isX2)
			{
				x2MeshParent.SetActive(true);
				meshObject.SetActive(false);

				x2Mesh1.Rotate(0,rotateFactor,0);
				x2Mesh2.Rotate(0,rotateFactor,0);
			}
			else
			{
				meshObject.SetActive(true);
				x2MeshParent.SetActive(false);

                meshTransform.Rotate(0, rotateFactor, 0);
            }

		}
	}

    void OnTriggerEnter(Collider col)
    {
        if (!coinCollided && col.transform.gameObject.tag == "Player")
        {

            coinCollided = true;
            rotateFactor = 4;
            if (isX2)
            {
				RunManager.OnCoinCollected(2);
                AudioManager.Instance.DoubleCoin();
            }
            else
            {
				RunManager.OnCoinCollected(1);
                AudioManager.Instance.OnCoinPick();
            }

			if(moveToPlayer)
			{
				RunManager.instance.CoinCounter();
			}

			ParticleCoinGenerator.instance.PlayParticle(this.transform.position, this.transform.eulerAngles);
            this.gameObject.SetActive(false);
        }

        if (RunManager.instance.MagnetIsActive && !moveToPlayer && col.transform.gameObject.tag == "PlayerNearField")
        {
            moveToPlayer = true;
            coinAnimator.Play("coin_anim");
        }
    }

}
