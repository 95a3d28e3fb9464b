using UnityEngine;
using System.Collections;

/// <summary>
/// The runner. It runs forward on the game clock once a run screen starts it, changes lanes,
/// jumps, slides and kicks collected balls at targets. It holds the hits left (whistles), god mode,
/// magnet and speed boost, the perk factors of the chosen player, and reports distance, hits,
/// tackles and its death to RunManager. GM_Input calls MoveLeft, MoveRight, Jump, Slide and Kick.
/// The object carries the "Player" tag; its child playerBody takes the lane offset, as levelHeight
/// reads it.
/// </summary>
public class PlayerController : MonoBehaviour
{
	public static PlayerController instance;

	#region Tuning
	public float startSpeed = 12f;
	/// <summary>
	/// Added each time a section is entered, up to maxSpeed.
	/// </summary>
	public float speedIncrease = 0.1f;
	public float maxSpeed = 22f;
	public float speedBoostFactor = 1.6f;
	public float laneWidth = 2f;
	/// <summary>
	/// Sideways units per second while changing lanes.
	/// </summary>
	public float laneChangeSpeed = 14f;
	public float jumpHeight = 2.2f;
	public float jumpTime = 0.8f;
	public float slideTime = 0.8f;
	public int startHits = 3;
	public int maxHits = 5;
	public float ballSpeed = 35f;
	public float ballFlightTime = 1.2f;
	#endregion

	#region Scene references
	/// <summary>
	/// Child that carries the model; its local x is the lane offset.
	/// </summary>
	public Transform playerBody;
	/// <summary>
	/// Trigger tagged PlayerNearField; active only while the magnet is on, so coins inside it
	/// start moving when it turns on.
	/// </summary>
	public GameObject nearField;
	public GameObject godSphere;
	public GameObject godHitFX;
	public GameObject speedBoostFX;
	/// <summary>
	/// The kicked ball, tagged "Ball"; targets and boxes react to it.
	/// </summary>
	public GameObject ballPrefab;
	public Transform kickPoint;
	#endregion

	public PlayerData data;
	public Player playerScript;

	public int HitsRemain;

	public bool sectionOf3;
	public bool sliding;
	public bool isDead;
	/// <summary>
	/// True when the hit that ended the run was a hard one (more than one hit at once).
	/// </summary>
	public bool hardDamage;
	public bool god;
	public bool canJump = true;
	public bool secretArea;
	public bool secretAreaTutPoint;
	/// <summary>
	/// Set by a target the kicked ball broke; read when the ball's flight ends.
	/// </summary>
	public bool ballHitTheTarget;
	/// <summary>
	/// The ground height the runner stands on; jumps start and land here.
	/// </summary>
	public float staticMinYPos;

	public int Perk_MoneyBonusIfRunCompleted;
	public float Perk_MagnetTimeFactor = 1f;
	public float Perk_EnergyTimeFactor = 1f;
	public float Perk_ChanceToMeetMagnetFactor = 1f;

	Animator anim;

	bool running;
	bool ending;
	float speed;
	bool speedBoostOn;
	float distance;
	int lane;

	bool jumping;
	float jumpTimer;
	float slideTimer;

	int balls;
	GameObject kickedBall;
	float ballTimer;

	WaitForSeconds godBlinkWait = new WaitForSeconds(0.2f);
	WaitForSeconds godHitWait = new WaitForSeconds(0.5f);

	const string RUN = "Run";
	const string JUMP = "Jump";
	const string SLIDE = "Slide";
	const string KICK = "Kick";
	const string HIT = "Hit";
	const string FALL = "Fall";
	const string VICTORY = "Victory";
	const string SAD = "Sad";

	static void Log(string msg)
	{
		if (AppSettings._ == null || !AppSettings._.DEBUG)
			return;
		Debug.Log("PlayerController | " + msg);
	}

	/// <summary>
	/// The chosen player's model is made here, so its data is there before any run screen's
	/// Start reads it.
	/// </summary>
	void Awake()
	{
		instance = this;

		GameObject model = (GameObject)Instantiate(PrefabManager.instanse.PlayerPrefab, playerBody.position, playerBody.rotation);
		model.transform.parent = playerBody;
		playerScript = model.GetComponent<Player>();
		playerScript.SetPlayerStructure(PrefabManager.instanse.chosenPlayer.PlayerID);
		data = playerScript.data;
		anim = model.GetComponent<Animator>();

		SetPerkFactors();

		speed = startSpeed;
		HitsRemain = startHits;
		staticMinYPos = transform.position.y;

		nearField.SetActive(false);
		godSphere.SetActive(false);
		godHitFX.SetActive(false);
		speedBoostFX.SetActive(false);
	}

	/// <summary>
	/// Each perk factor is the settings value for the level of that perk the player holds; level 0
	/// (perk not held) gives the value without the perk.
	/// </summary>
	void SetPerkFactors()
	{
		Perk_MagnetTimeFactor = DAO.Settings.PerkFactors["MAGNETIC"][PerkLevel(Perk.PerkType.MAGNETIC)].AsFloat;
		Perk_ChanceToMeetMagnetFactor = DAO.Settings.PerkFactors["MAGNETIC_CHANCE"][PerkLevel(Perk.PerkType.MAGNETIC)].AsFloat;
		Perk_EnergyTimeFactor = DAO.Settings.PerkFactors["ENERGY_FIEND"][PerkLevel(Perk.PerkType.ENERGY_FIEND)].AsFloat;
		Perk_MoneyBonusIfRunCompleted = DAO.Settings.PerkFactors["FANS_FAVORITE"][PerkLevel(Perk.PerkType.FANS_FAVORITE)].AsInt;

		Log("Perks: magnet x" + Perk_MagnetTimeFactor + ", magnet chance " + Perk_ChanceToMeetMagnetFactor
			+ ", energy x" + Perk_EnergyTimeFactor + ", run bonus " + Perk_MoneyBonusIfRunCompleted);
	}

	int PerkLevel(Perk.PerkType type)
	{
		Perk[] perks = { data.Perk_1, data.Perk_2, data.Perk_3 };
		foreach (Perk p in perks)
		{
			if (p != null && p.type == type)
			{
				return p.level;
			}
		}
		return 0;
	}

	/// <summary>
	/// Called by the run screen's Go button.
	/// </summary>
	public void StartRunning()
	{
		running = true;
		anim.Play(RUN);
		AudioManager.Instance.OnRun();
	}

	void Update()
	{
		if (!running)
		{
			return;
		}

		float dt = Time.deltaTime;
		float step = (speedBoostOn ? speed * speedBoostFactor : speed) * dt;
		transform.Translate(Vector3.forward * step);

		// Distance goes to RunManager in whole meters; the rest is kept for the next frame.
		distance += step;
		if (distance >= 1f)
		{
			int meters = (int)distance;
			distance -= meters;
			RunManager.OnDistancePassed(meters);
		}

		UpdateLane(dt);
		UpdateJump(dt);
		UpdateSlide(dt);
		UpdateKickedBall(dt);
	}

	/// <summary>
	/// A three-lane section pushes a runner on an outer lane of five back onto the road.
	/// </summary>
	void UpdateLane(float dt)
	{
		int maxLane = sectionOf3 ? 1 : 2;
		lane = Mathf.Clamp(lane, -maxLane, maxLane);

		Vector3 body = playerBody.localPosition;
		body.x = Mathf.MoveTowards(body.x, lane * laneWidth, laneChangeSpeed * dt);
		playerBody.localPosition = body;
	}

	void UpdateJump(float dt)
	{
		Vector3 pos = transform.position;
		if (jumping)
		{
			jumpTimer += dt;
			float t = jumpTimer / jumpTime;
			if (t >= 1f)
			{
				Land();
				pos.y = staticMinYPos;
			}
			else
			{
				// A parabola that peaks at jumpHeight halfway through the jump.
				pos.y = staticMinYPos + 4f * jumpHeight * t * (1f - t);
			}
		}
		else
		{
			pos.y = staticMinYPos;
		}
		transform.position = pos;
	}

	void UpdateSlide(float dt)
	{
		if (!sliding)
		{
			return;
		}
		slideTimer -= dt;
		if (slideTimer <= 0f)
		{
			sliding = false;
			anim.Play(RUN);
		}
	}

	/// <summary>
	/// The kicked ball flies straight ahead; it goes when it breaks a target or its flight time is
	/// over. A broken target earns a cheer.
	/// </summary>
	void UpdateKickedBall(float dt)
	{
		if (kickedBall == null)
		{
			return;
		}

		kickedBall.transform.Translate(Vector3.forward * ballSpeed * dt);
		ballTimer += dt;

		if (ballHitTheTarget || ballTimer >= ballFlightTime)
		{
			if (ballHitTheTarget)
			{
				AudioManager.Instance.PlayerPositive2();
			}
			ballHitTheTarget = false;
			Destroy(kickedBall);
			kickedBall = null;
		}
	}

	bool CanMove()
	{
		return running && !isDead && !ending;
	}

	#region Input

	public void MoveLeft()
	{
		if (!CanMove())
		{
			return;
		}
		int maxLane = sectionOf3 ? 1 : 2;
		if (lane > -maxLane)
		{
			lane--;
			AudioManager.Instance.OnTurnLeft();
		}
	}

	public void MoveRight()
	{
		if (!CanMove())
		{
			return;
		}
		int maxLane = sectionOf3 ? 1 : 2;
		if (lane < maxLane)
		{
			lane++;
			AudioManager.Instance.OnTurnRight();
		}
	}

	/// <summary>
	/// Sections that forbid jumping clear canJump; a jump ends a slide.
	/// </summary>
	public void Jump()
	{
		if (!CanMove() || jumping || !canJump)
		{
			return;
		}
		sliding = false;
		jumping = true;
		jumpTimer = 0f;
		anim.Play(JUMP);
		AudioManager.Instance.OnJump();
	}

	/// <summary>
	/// A slide in the air drops the runner to the ground first.
	/// </summary>
	public void Slide()
	{
		if (!CanMove())
		{
			return;
		}
		ForceJumpEnd();
		sliding = true;
		slideTimer = slideTime;
		anim.Play(SLIDE);
		AudioManager.Instance.OnSlide();
	}

	/// <summary>
	/// Kicks one collected ball ahead; one ball flies at a time.
	/// </summary>
	public void Kick()
	{
		if (!CanMove() || balls < 1 || kickedBall != null)
		{
			return;
		}
		balls--;
		ballHitTheTarget = false;
		ballTimer = 0f;
		kickedBall = (GameObject)Instantiate(ballPrefab, kickPoint.position, transform.rotation);
		anim.Play(KICK);
		AudioManager.Instance.OnKick();
	}

	#endregion

	void Land()
	{
		jumping = false;
		if (!sliding && running)
		{
			anim.Play(RUN);
		}
	}

	/// <summary>
	/// Ends a jump at once, back on the ground.
	/// </summary>
	public void ForceJumpEnd()
	{
		if (!jumping)
		{
			return;
		}
		Land();
		Vector3 pos = transform.position;
		pos.y = staticMinYPos;
		transform.position = pos;
	}

	#region Hits

	/// <summary>
	/// Takes amount hits off the whistles left. The callers leave god mode out themselves. The
	/// last whistle ends the run; a blow of more than one hit counts as a hard one.
	/// </summary>
	public void Damage(int amount)
	{
		if (isDead || !running)
		{
			return;
		}

		HitsRemain -= amount;
		hardDamage = amount > 1;
		RunManager.OnHitPlayer();
		Log("Hit for " + amount + ", " + HitsRemain + " left");

		if (HitsRemain <= 0)
		{
			HitsRemain = 0;
			Die();
		}
		else
		{
			ForceJumpEnd();
			sliding = false;
			anim.Play(HIT);
		}
	}

	/// <summary>
	/// A whistle picked up gives one more hit, up to maxHits.
	/// </summary>
	public void IncreaseHits()
	{
		if (HitsRemain < maxHits)
		{
			HitsRemain++;
		}
	}

	void Die()
	{
		isDead = true;
		running = false;
		jumping = false;
		sliding = false;
		anim.Play(FALL);
		AudioManager.Instance.MuteRun();
		RunManager.instance.OnPlayerDie();
	}

	/// <summary>
	/// Save Me: the run goes on with full whistles; the screen that pays for it starts the short
	/// god mode.
	/// </summary>
	public void Revive()
	{
		isDead = false;
		hardDamage = false;
		HitsRemain = startHits;
		StartRunning();
	}

	/// <summary>
	/// A sliding runner brings an enemy down.
	/// </summary>
	public void TackleEnemy()
	{
		RunManager.OnTackleEnemy();
		AudioManager.Instance.PlayerPositive2();
	}

	#endregion

	#region Pick-ups and power-ups

	/// <summary>
	/// A ball caught from a stack or a pile, kept for kicking.
	/// </summary>
	public void CollectBall()
	{
		balls++;
	}

	public void SpeedBoost(bool on)
	{
		speedBoostOn = on;
		speedBoostFX.SetActive(on);
	}

	public void IncreaseSpeed()
	{
		speed = Mathf.Min(speed + speedIncrease, maxSpeed);
	}

	public void ActivateMagnet(bool on)
	{
		nearField.SetActive(on);
	}

	public void God()
	{
		god = true;
		StopCoroutine("BlinkGodSphere");
		godSphere.SetActive(true);
		if (running)
		{
			AudioManager.Instance.OnRunGodeMode();
		}
	}

	/// <summary>
	/// The sphere blinks through the last seconds of god mode.
	/// </summary>
	public void StartGodEnd()
	{
		StopCoroutine("BlinkGodSphere");
		StartCoroutine("BlinkGodSphere");
	}

	IEnumerator BlinkGodSphere()
	{
		while (god)
		{
			godSphere.SetActive(!godSphere.activeSelf);
			yield return godBlinkWait;
		}
	}

	public void UnGod()
	{
		god = false;
		StopCoroutine("BlinkGodSphere");
		godSphere.SetActive(false);
		if (running)
		{
			AudioManager.Instance.OnRun();
		}
	}

	/// <summary>
	/// The flash on the sphere when god mode blows an obstacle away.
	/// </summary>
	public void GodSphereFX()
	{
		StopCoroutine("ShowGodHit");
		StartCoroutine("ShowGodHit");
	}

	IEnumerator ShowGodHit()
	{
		godHitFX.SetActive(true);
		yield return godHitWait;
		godHitFX.SetActive(false);
	}

	#endregion

	#region Secret area

	/// <summary>
	/// Contacts that only the runner handles: in the stadium, a ball met in a jump is a header, one
	/// met on the ground is lost; the first time, a trigger tagged SecretAreaTutPoint opens the
	/// header tutorial. A section of another region after the stadium ends the secret area.
	/// </summary>
	void OnTriggerEnter(Collider col)
	{
		if (!secretArea || isDead)
		{
			return;
		}

		if (col.gameObject.tag == "Ball" && col.gameObject != kickedBall)
		{
			if (jumping)
			{
				SecterAreaHandler.instance.didHeaderIndex++;
				SecterAreaHandler.instance.HeaderGetCoins();
				AudioManager.Instance.OnKick();
			}
			else
			{
				SecterAreaHandler.instance.LosePoint();
			}
			col.gameObject.SetActive(false);
		}
		else if (col.gameObject.tag == "SecretAreaTutPoint" && DAO.FirstSecterAreaBall == 0 && !secretAreaTutPoint)
		{
			secretAreaTutPoint = true;
			SecterAreaHandler.instance.ActivateTutorial();
		}
		else
		{
			WorldSectionTrigger section = col.GetComponent<WorldSectionTrigger>();
			if (section != null && section.Region != WorldSection.RegionType.stadium)
			{
				secretArea = false;
				if (GameManager.curentGameState == GameManager.GameState.CUP_RUN)
				{
					CupRunController.Instance.SecretPanelToggle(false);
					CupRunController.Instance.PwrUpBtnsToggle(true);
				}
			}
		}
	}

	#endregion

	#region End of run

	/// <summary>
	/// The pre-end section of a won run: no more input, back to the middle lane, on to the end
	/// line.
	/// </summary>
	public void PrepareToEnd()
	{
		ending = true;
		lane = 0;
		ForceJumpEnd();
		sliding = false;
		anim.Play(RUN);
	}

	/// <summary>
	/// The runner stops: a finished run cheers with the crowd, any other end looks down.
	/// </summary>
	public void EndRun(bool completed)
	{
		running = false;
		ending = true;
		ForceJumpEnd();
		sliding = false;
		ActivateMagnet(false);
		SpeedBoost(false);

		AudioManager.Instance.MuteRun();
		AudioManager.Instance.OnEndRunCrowd(false);

		if (completed)
		{
			anim.Play(VICTORY);
			AudioManager.Instance.OnEndSection();
			AudioManager.Instance.RunCompleted();
		}
		else
		{
			anim.Play(SAD);
		}
	}

	#endregion
}
