using SimpleJSON;
using UnityEngine;

/// <summary>
/// The language table of the app language: texts by key, preloader tips and the run goals'
/// texts (keyed by the goal strings of the run data).
/// </summary>
public class Language
{
    private JSONNode strings;
    private JSONNode tips;

    public GoalDescription RunGoal_CollectCoins;
    public GoalDescription RunGoal_CollectEnergyDrinks;
    public GoalDescription RunGoal_KickBallAtTarget;
    public GoalDescription RunGoal_TackleEnemies;
    public GoalDescription RunGoal_CompleteRun;
    public GoalDescription RunGoal_CompleteRunInLessXSec;
    public GoalDescription RunGoal_DontGetHit;
    public GoalDescription RunGoal_Tutorial;
    public GoalDescription RunGoal_Test;

    public Language(JSONNode language)
    {
        strings = language["strings"];
        tips = language["tips"];

        JSONNode goals = language["goals"];
        RunGoal_CollectCoins = new GoalDescription(goals["collect_coins"]);
        RunGoal_CollectEnergyDrinks = new GoalDescription(goals["collect_energy"]);
        RunGoal_KickBallAtTarget = new GoalDescription(goals["kick_ball"]);
        RunGoal_TackleEnemies = new GoalDescription(goals["tackle"]);
        RunGoal_CompleteRun = new GoalDescription(goals["complete_run"]);
        RunGoal_CompleteRunInLessXSec = new GoalDescription(goals["less_than_x_sec"]);
        RunGoal_DontGetHit = new GoalDescription(goals["dont_get_hit"]);
        RunGoal_Tutorial = new GoalDescription(goals["tutorial"]);
        RunGoal_Test = new GoalDescription(goals["test"]);
    }

    /// <summary>
    /// The text of a key; a key the table lacks gives the key itself.
    /// </summary>
    public string GetString(string key)
    {
        string text = strings[key].Value;
        if (text == string.Empty)
        {
            DAO.Log("No text for key: " + key);
            return key;
        }
        return text;
    }

    public string GetRandomTip()
    {
        if (tips.Count == 0)
            return string.Empty;
        return tips[Random.Range(0, tips.Count)].Value;
    }
}
