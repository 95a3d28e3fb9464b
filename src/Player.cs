using System.Collections;
using Assets.Scripts.GameplayScripts;
using UnityEngine;

/// <summary>
/// A player's model: on the locker-room bench (the bench player prefab) and in runs (the run
/// player prefab). On the bench, walks are moved here on the game clock; sitting down and the
/// stand poses are animator states whose clip events (OnSitDown, OnStandPoseEnd) come back to this
/// object, so the Animator sits on the same object.
/// </summary>
public class Player : MonoBehaviour
{
    public int PlayerID;
    public string playerName;
    public int playerNumber;
    public Perk.PerkType DefaultPerk;
    public PlayerStructure playerStructure;
    public PlayerData data;

    /// <summary>
    /// The bench cell this player sits in.
    /// </summary>
    public int placeInBench;

    /// <summary>
    /// 1: StandUp stands the player up when tapped; 4: StandUp plays the bought-perk pose, after
    /// which the player sits down again; 2 marks a previewed player, whose walk in ends by showing
    /// its card (Bench.StandIdle).
    /// </summary>
    public int standType;

    /// <summary>
    /// The run model's glove, where collected coins fly to.
    /// </summary>
    public GameObject glove;

    /// <summary>
    /// How far to the side a player walks in from and out to, and the walking speeds in units per
    /// second.
    /// </summary>
    public float walkDistance = 3f;
    public float walkSpeed = 2f;
    public float fastWalkSpeed = 4f;

    private Animator anim;
    private float currentWalkSpeed;
    private Coroutine walk;

    // Animator states.
    private const string SIT = "Sit";
    private const string SIT_IDLE = "SitIdle";
    private const string SIT_TIRED = "SitTired";
    private const string SIT_WOUNDED = "SitWounded";
    private const string STAND_IDLE = "StandIdle";
    private const string STAND_POSE = "Stand";
    private const string WALK = "Walk";
    private const string YESSS = "Yesss";

    void Awake()
    {
        anim = GetComponent<Animator>();
        currentWalkSpeed = walkSpeed;
    }

    /// <summary>
    /// Makes this the player whose id is given; ids index PrefabManager.PlayerStructures. The
    /// object takes the player's name, and the saved record (or a new one) is loaded.
    /// </summary>
    public void SetPlayerStructure(int playerIndex)
    {
        playerStructure = PrefabManager.instanse.PlayerStructures[playerIndex];
        PlayerID = playerStructure.PlayerID;
        playerName = playerStructure.PlayerName;
        playerNumber = playerStructure.PlayerNumber;
        DefaultPerk = playerStructure.DefaultPerk;
        name = playerName;
        data = new PlayerData(PlayerID, this);
    }

    /// <summary>
    /// Takes the seat in the cell. Immediately goes straight to the seated idle with no callback;
    /// otherwise the sit-down state plays and its end reports to Bench.OnPlayerSit.
    /// </summary>
    public void Sit(bool immediately)
    {
        StopWalk();
        transform.localPosition = Bench.instance.PlayerPositionInCell;

        if (immediately)
            SitIdle();
        else
            anim.Play(SIT);
    }

    /// <summary>
    /// The seated idle follows the player's health.
    /// </summary>
    public void SitIdle()
    {
        if (data.curHealthState == PlayerData.HealthState.WOUNDED)
            anim.Play(SIT_WOUNDED);
        else if (data.curHealthState == PlayerData.HealthState.TIRED)
            anim.Play(SIT_TIRED);
        else
            anim.Play(SIT_IDLE);
    }

    /// <summary>
    /// Plays the stand pose of standType ("Stand1", "Stand4").
    /// </summary>
    public void StandUp()
    {
        anim.Play(STAND_POSE + standType);
    }

    /// <summary>
    /// Walks in from the side to where the player was placed. Not mirrored comes from the right
    /// (+x) walking left; mirrored comes from the left.
    /// </summary>
    public void WalkIn(bool mirror)
    {
        Vector3 target = transform.position;
        Vector3 from = target;
        from.x += mirror ? -walkDistance : walkDistance;
        StartWalk(from, target, true);
    }

    /// <summary>
    /// Walks off to the side: right (+x) when not mirrored, left when mirrored.
    /// </summary>
    public void WalkOut(bool mirror)
    {
        Vector3 target = transform.position;
        target.x += mirror ? -walkDistance : walkDistance;
        StartWalk(transform.position, target, false);
    }

    /// <summary>
    /// The contract cheer, on the upper-body layer so that it plays over sitting down.
    /// </summary>
    public void Yesss()
    {
        anim.Play(YESSS, 1);
        AudioManager.Instance.PlayerPositive2();
    }

    /// <summary>
    /// Previewed players walk fast; players on the bench walk at the normal speed.
    /// </summary>
    public void ChangeWalkSpeed(bool fast)
    {
        currentWalkSpeed = fast ? fastWalkSpeed : walkSpeed;
        anim.speed = currentWalkSpeed / walkSpeed;
    }

    /// <summary>
    /// Writes the player's record into the saved data; the caller saves to disk.
    /// </summary>
    public void Save()
    {
        data.Save();
    }

    #region Animation events

    /// <summary>
    /// End of the sit-down state.
    /// </summary>
    public void OnSitDown()
    {
        SitIdle();
        Bench.instance.OnPlayerSit();
    }

    /// <summary>
    /// End of a stand pose: after the perk pose the player sits down again.
    /// </summary>
    public void OnStandPoseEnd()
    {
        if (standType == 4)
            Sit(false);
    }

    #endregion

    private void StartWalk(Vector3 from, Vector3 to, bool walkingIn)
    {
        StopWalk();
        walk = StartCoroutine(Walking(from, to, walkingIn));
    }

    private void StopWalk()
    {
        if (walk != null)
        {
            StopCoroutine(walk);
            walk = null;
        }
    }

    /// <summary>
    /// The player faces the way it walks and turns back to its starting rotation on arrival. A
    /// walk in ends standing idle, and a previewed player then shows its card through
    /// Bench.StandIdle.
    /// </summary>
    private IEnumerator Walking(Vector3 from, Vector3 to, bool walkingIn)
    {
        Quaternion faceRotation = transform.rotation;
        transform.position = from;
        transform.rotation = Quaternion.LookRotation(to - from);
        anim.Play(WALK);

        while (transform.position != to)
        {
            transform.position = Vector3.MoveTowards(transform.position, to, currentWalkSpeed * Time.deltaTime);
            yield return null;
        }

        walk = null;
        if (walkingIn)
        {
            transform.rotation = faceRotation;
            anim.Play(STAND_IDLE);
            if (standType == 2)
                Bench.instance.StandIdle();
        }
    }
}
