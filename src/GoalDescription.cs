using SimpleJSON;

/// <summary>
/// The texts of one run goal, from the language table's "goals": the tutorial's goal line, and
/// for each rank (A gold, B silver) its short goal and its full description.
/// </summary>
public class GoalDescription
{
    public string goal_A;
    public string Rank_A_Goal;
    public string Rank_B_Goal;
    public string Rank_A_Full;
    public string Rank_B_Full;

    public GoalDescription(JSONNode goal)
    {
        goal_A = goal["goal_A"].Value;
        Rank_A_Goal = goal["Rank_A_Goal"].Value;
        Rank_B_Goal = goal["Rank_B_Goal"].Value;
        Rank_A_Full = goal["Rank_A_Full"].Value;
        Rank_B_Full = goal["Rank_B_Full"].Value;
    }
}
