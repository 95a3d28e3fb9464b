/*
 * Builds the level sequence for the current run from JSON chosen by game state, counts play time,
 * shifts the built sections forward, stores each run's progress as a pipe-delimited string and
 * turns a finished run's counters into medals. Awake creates a RunGoal before ParseRun, because
 * ParseRun writes that goal's type and description and then fills sections, adding "preend" and
 * "end" at the tail. Start launches a one-second coroutine that adds to runGoal.playTime while
 * running is true. medalsWon then scores the RunGoal counters against its static thresholds, and
 * RunAbstract round-trips a run's id, status, medals and fail count through mEncode and mDecode.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using SimpleJSON;

[Serializable]
public class PracticeRun
{
    public List<WorldSectionAbstract> sections;
    public PracticeRun( JSONNode run)
	{
        sections = new List<WorldSectionAbstract>();
        
        // The node is read as an array by index, one section per element in JSON order; an empty
        // node leaves the list empty.
        for (int i = 0; i < run.Count;i++)
        {
            sections.Add(new WorldSectionAbstract(run[i])); 
        }
    }
}

public class Run : MonoBehaviour {

    /// <summary>
    /// Assigned in Awake, so when several Run components wake, the last one to do so is the
    /// instance kept.
    /// </summary>
    public static Run Instance = null;
    public string runName = "Test Run";
    public RunGoal runGoal = null;
    public List<WorldSectionAbstract> sections;
    /// <summary>
    /// Only gates the playTime counter; Awake sets it false and nothing in this class sets it true.
    /// </summary>
    public bool running;

    private WaitForSeconds pause_second;

    public GameObject secterArea;
    
    /// <summary>
    /// Forward axis of the last placed section, captured once so every object in the loop below
    /// moves the same way.
    /// </summary>
    Vector3 firstSectionDirection;

    void Awake ()
    {
        running = false;
        runGoal = new RunGoal();        //initialize run goal parameter
        // Set before ParseRun, so Instance is already valid if anything reached from ParseRun
        // reads it.
        Instance = this;
        ParseRun();
    }

	void Start () {

        // Must exist before the coroutine starts, since updateRunTime yields it; one cached
        // instance serves every tick.
        pause_second = new WaitForSeconds(1);
        StartCoroutine(updateRunTime());
    }

    void ParseRun()
    {
        // Fallback used when the state matches none of the three branches; then goal keeps its
        // initial COLLECT_COINS and goalDescription is not assigned here.
        JSONNode run = DAO.TutorialRun;

        if (GameManager.curentGameState == GameManager.GameState.CUP_RUN)
        {
            // Two or more recorded fails switch to the easy variant of the same cup run, e.g.
            // NumOfFails 2 loads the easy data and 1 loads the normal data.
            if (GameManager.CurrentRun.NumOfFails >= 2)
            {
                run = DAO.getEasyCupRunByIndex(GameManager.CurrentRun.id);
                Debug.Log("robin__________ParseRun() - NumOfFails >= 2 - run = DAO.getEasyCupRunByIndex");
            }
            else
            {
                run = DAO.getCupRunByIndex(GameManager.CurrentRun.id);
                Debug.Log("robin__________ParseRun() - NumOfFails < 2 - run = DAO.getCupRunByIndex");
            }
            
            // Reads the "goal" string of the chosen run; an unrecognised string yields
            // COLLECT_COINS.
            runGoal.goal = RunGoal.GetGoalTypeByGoalString(run["goal"].Value);
            runGoal.goalDescription = RunGoal.GetGoalDescriptionByRunGoalType(runGoal.goal);
        }
        else if (GameManager.curentGameState == GameManager.GameState.TUTORIAL_RUN)
        {
            run = DAO.TutorialRun;
            runGoal.goal = RunGoal.GetGoalTypeByGoalString(run["goal"].Value);
            runGoal.goalDescription = RunGoal.GetGoalDescriptionByRunGoalType(runGoal.goal);
        }
        else if (GameManager.curentGameState == GameManager.GameState.TEST_RUN)
        {
            run = DAO.TestRun;
            runGoal.goal = RunGoal.GetGoalTypeByGoalString(run["goal"].Value);
            runGoal.goalDescription = RunGoal.GetGoalDescriptionByRunGoalType(runGoal.goal);
        }

        sections = new List<WorldSectionAbstract>();
        for (int i = 0; i < run["run"].Count; i++)
        {
            sections.Add(new WorldSectionAbstract(run["run"][i]));
        }
        // The two closing sections are appended after the data sections, so the list holds at
        // least two entries even when "run" is empty.
        sections.Add(new WorldSectionAbstract("preend"));
        sections.Add(new WorldSectionAbstract("end"));
    }

    IEnumerator updateRunTime()
    {
        // Ticks continue while running is false but add nothing, so playTime counts whole seconds
        // of running time only.
        yield return pause_second;
        if (running)
        {
            runGoal.playTime++;
        }
        
        // Each tick starts a fresh coroutine and the current one then ends, giving an endless
        // once-a-second loop.
        StartCoroutine(updateRunTime());
    }

    public void MoveSectionsForwards(int numberOfSections)
    {
        // RunManager.LastSectionNumber is used as a 1-based position in sections, so it must be
        // between 1 and sections.Count.
        firstSectionDirection = sections[RunManager.LastSectionNumber - 1].ObjectOnScene.transform.forward;

        // secterArea takes the last section's pose before the move below, so it stays where that
        // section was.
        secterArea.transform.position = sections[RunManager.LastSectionNumber - 1].ObjectOnScene.transform.position;
        secterArea.transform.rotation = sections[RunManager.LastSectionNumber - 1].ObjectOnScene.transform.rotation;
        secterArea.SetActive(true);

        foreach (WorldSectionAbstract s in sections)
        {
            if (s.ObjectOnScene != null)
            {
                // Each section is 30 units long along that direction, e.g. numberOfSections 2
                // moves every object 60 units; sections with no scene object are skipped.
                s.ObjectOnScene.transform.position +=  firstSectionDirection * 30 * numberOfSections;
            }

            // A copy that is the same object as ObjectOnScene was already moved above, so it is
            // skipped to avoid moving it twice.
            if (s.ObjectOnSceneCopy != null && s.ObjectOnSceneCopy != s.ObjectOnScene)
            {
                s.ObjectOnSceneCopy.transform.position += firstSectionDirection * 30 * numberOfSections;
            }

        }
    }
}

[Serializable]
public class RunAbstract
{
    public int id; //the index of the run in the cup
    public int IndexInQuest;
	
	public int NumOfFails;
	
    public RunStatus status;
	public RunGoal.GoalType goal; 
	public int GoalAchieved; //the number of medals aquired on this particular run if it was played previously.

    public enum RunStatus
    {
        NOT_STARTED,
        FAILED,
        COMPLETED
    }

    public RunAbstract(int _id)
    {
        id = _id;
        status = RunStatus.NOT_STARTED;

    }
    public RunAbstract(string encodedRun)
    {
        mDecode(encodedRun);
    }

    /// <summary>
    /// Format is "id|status|GoalAchieved|NumOfFails" with status as 0, 1 or 2; e.g. id 3,
    /// COMPLETED, 2 medals, 1 fail gives "3|2|2|1".
    /// </summary>
    public string mEncode()
    {
        string s = string.Empty;

        s = s + id +"|";

        if (status == RunStatus.NOT_STARTED)
        {
            s += "0|";
        }

        if (status == RunStatus.FAILED)
        {
            s += "1|";
        }

        if (status == RunStatus.COMPLETED)
        {
            s += "2|";
        }
        s = s + GoalAchieved +"|";
        s = s + NumOfFails; 
        
        return s;
    }

    public void mDecode(string r)
    {
        // int.Parse throws on non-numeric fields, and fewer than three fields throws on the index;
        // a status code other than 0, 1 or 2 leaves status as it was.
        string[] abstractRun = r.Split('|');

        id = int.Parse(abstractRun[0]);

        if (abstractRun[1] == "0")
        {
            status = RunStatus.NOT_STARTED;
        }

        if (abstractRun[1] == "1")
        {
            status = RunStatus.FAILED;
        }

        if (abstractRun[1] == "2")
        {
            status = RunStatus.COMPLETED;
        }

        GoalAchieved = int.Parse(abstractRun[2]);
        
        // Three-field strings without a fail count are still accepted and decode with NumOfFails
        // 0.
        if (abstractRun.Length < 4)
        {
            NumOfFails = 0;
        }
        else
        {
            NumOfFails = int.Parse(abstractRun[3]);
        }
    }

}

[Serializable]
public class RunGoal
{
    public enum GoalType
    {
        COLLECT_COINS,
        COMPLETE_RUN,
        KICK_BALL_AT_TARGET,
        COLLECT_ENERGY_DRINKS,
        DONT_GET_HIT,
        TACKLE_ENEMIES,
        COMPLETE_TRACK_IN_LESS_THAN_X_SECONDS,
        TUTORIAL,
        TEST
    }

    public GoalType goal = GoalType.COLLECT_COINS;
    public GoalDescription goalDescription;

    public int coinsCollected = 0;
    public int hits = 0;
    public int targetsDown = 0;
    public int energyDrinksCollected = 0;
    public int playTime = 0;
    public int enemiesTackled = 0;

    public bool AdrenalineUsed = false;

    public bool playerDie = false;

    /// <summary>
    /// Thresholds are floats compared against the int counters with &gt;= or &lt;=, so a threshold
    /// of 100 is reached at exactly 100 coins.
    /// </summary>
    public static float COINS_COLECT_FOR_1_MEDALS = 100;
    public static float COINS_COLECT_FOR_2_MEDALS = 150;

    public static float COMPLETE_RUN_HITS_TO_2_MEDALS= 0;
    public static float COMPLETE_RUN_HITS_TO_1_MEDALS = 1;

    public static float KICK_BALL_AT_TARGET_FOR_1_MEDAL = 4;
    public static float KICK_BALL_AT_TARGET_FOR_2_MEDAL = 6;

    public static float COLLECT_ENERGY_DRINKS_FOR_1_MEDAL = 3;
    public static float COLLECT_ENERGY_DRINKS_FOR_2_MEDAL = 5;

    public static float TACKLE_ENEMIES_FOR_1_MEDAL = 3;
    public static float TACKLE_ENEMIES_FOR_2_MEDAL = 5;

    public static float COMPLETE_RUN_IN_LESS_THAN_X_SEC_FOR_1_MEDAL = 90;
    public static float COMPLETE_RUN_IN_LESS_THAN_X_SEC_FOR_2_MEDAL = 70;

    /// <summary>
    /// Matches exact lowercase strings only; anything else, including null, falls back to
    /// COLLECT_COINS.
    /// </summary>
    public static GoalType GetGoalTypeByGoalString(string goal)
    {
        if (goal == "collect_coins")
            return GoalType.COLLECT_COINS;
        else if (goal == "complete_run")
            return GoalType.COMPLETE_RUN;
        else if (goal == "kick_ball")
            return GoalType.KICK_BALL_AT_TARGET;
        else if (goal == "collect_energy")
            return GoalType.COLLECT_ENERGY_DRINKS;
        else if (goal == "dont_get_hit")
            return GoalType.DONT_GET_HIT;
        else if (goal == "tackle")
            return GoalType.TACKLE_ENEMIES;
        else if (goal == "less_than_x_sec")
            return GoalType.COMPLETE_TRACK_IN_LESS_THAN_X_SECONDS;
        else if (goal == "tutorial")
            return GoalType.TUTORIAL;
        else if (goal == "test")
            return GoalType.TEST;   

        return GoalType.COLLECT_COINS;
    }

    /// <summary>
    /// Looks up the localised text in DAO.Language, with the collect-coins text as the fallback for
    /// any unmatched type.
    /// </summary>
    public static GoalDescription GetGoalDescriptionByRunGoalType(GoalType type)
    {
        if (type == GoalType.COLLECT_COINS)
            return DAO.Language.RunGoal_CollectCoins;
        else if (type == GoalType.COLLECT_ENERGY_DRINKS)
            return DAO.Language.RunGoal_CollectEnergyDrinks;
        else if (type == GoalType.KICK_BALL_AT_TARGET)
            return DAO.Language.RunGoal_KickBallAtTarget;
        else if (type == GoalType.TACKLE_ENEMIES)
            return DAO.Language.RunGoal_TackleEnemies;
        else if (type == GoalType.COMPLETE_RUN)
            return DAO.Language.RunGoal_CompleteRun;
        else if (type == GoalType.COMPLETE_TRACK_IN_LESS_THAN_X_SECONDS)
            return DAO.Language.RunGoal_CompleteRunInLessXSec;
        else if (type == GoalType.DONT_GET_HIT)
            return DAO.Language.RunGoal_DontGetHit;
        else if (type == GoalType.TUTORIAL)
            return DAO.Language.RunGoal_Tutorial;
        else if (type == GoalType.TEST)
            return DAO.Language.RunGoal_Test;

        return DAO.Language.RunGoal_CollectCoins;
    }

    /**
     * This function returns the number of medals aquired 
     * @return int
     * */
    public int medalsWon()
    {
        int medalsWon = 0;

        // A death overrides every goal, including tutorial and test, and scores zero.
        if (playerDie)
        {
            return 0;
        }

        switch (goal)
        {
            case GoalType.COLLECT_COINS:
                // The two checks run in order so the higher threshold overwrites the lower, e.g.
                // 99 coins give 0, 120 give 1 and 160 give 2.
                if(coinsCollected >= COINS_COLECT_FOR_1_MEDALS){medalsWon = 1;}
                if(coinsCollected >= COINS_COLECT_FOR_2_MEDALS){medalsWon = 2;}
            break;
            case GoalType.COMPLETE_RUN:
                // Finishing alone earns one medal; a hit-free finish earns two.
                if (hits == 0)
                {
                    medalsWon = 2;
                }
                else
                {
                    medalsWon = 1;
                }
                
            break;
            case GoalType.KICK_BALL_AT_TARGET:
                if (targetsDown >= KICK_BALL_AT_TARGET_FOR_1_MEDAL) { medalsWon = 1; }
                if (targetsDown >= KICK_BALL_AT_TARGET_FOR_2_MEDAL) { medalsWon = 2; }
                
                break;
            case GoalType.COLLECT_ENERGY_DRINKS:
                if (energyDrinksCollected >= COLLECT_ENERGY_DRINKS_FOR_1_MEDAL) { medalsWon = 1; }
                if (energyDrinksCollected >= COLLECT_ENERGY_DRINKS_FOR_2_MEDAL) { medalsWon = 2; }
                break;
            case GoalType.DONT_GET_HIT:
                // Any hit scores zero; no hits scores two, or one if adrenaline was used.
                if (hits > 0)
                {
                    medalsWon = 0;
                }
                else
                {
                    if (AdrenalineUsed)
                    {
                        medalsWon = 1;
                    }
                    else
                    {
                        medalsWon = 2;
                    }
                }
                break;
            case GoalType.TACKLE_ENEMIES:
                if (enemiesTackled >= TACKLE_ENEMIES_FOR_1_MEDAL) { medalsWon = 1; }
                if (enemiesTackled >= TACKLE_ENEMIES_FOR_2_MEDAL) { medalsWon = 2; }
                break;
            case GoalType.COMPLETE_TRACK_IN_LESS_THAN_X_SECONDS:
                // playTime is in whole seconds, e.g. 70 gives 2, 80 gives 1 and 91 gives 0.
                if (playTime <= COMPLETE_RUN_IN_LESS_THAN_X_SEC_FOR_1_MEDAL && playTime > COMPLETE_RUN_IN_LESS_THAN_X_SEC_FOR_2_MEDAL) { medalsWon = 1; }
                else if (playTime <= COMPLETE_RUN_IN_LESS_THAN_X_SEC_FOR_2_MEDAL) { medalsWon = 2; }
                break;
            case GoalType.TUTORIAL:
            case GoalType.TEST:
                // Tutorial and test runs always score the maximum unless the player died.
                medalsWon = 2;
                break;
        }

        return medalsWon;
    }

    //reset all game vars
    public void ResetAll()
    {
        // Clears only the per-attempt counters and flags; goal and goalDescription are kept for
        // the next attempt.
        coinsCollected = 0;
        hits = 0;
        targetsDown = 0;
        energyDrinksCollected = 0;
        playTime = 0;
        enemiesTackled = 0;
        AdrenalineUsed = false;
        playerDie = false;
    }
}
