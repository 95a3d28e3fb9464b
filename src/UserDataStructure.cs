using System.Collections.Generic;

/// <summary>
/// A user's stats as kept by the online database: the friend stats screen shows them.
/// </summary>
public class UserDataStructure
{
    public int rankScore;
    public string foundationDate;
    public int NumOfPurchasedPlayers;
    public int NumOfWinnedCups;
    public int highScore;
    public int trainingTime;
    public int totalGoldMedals;
    public int totalSilverMedals;
    public int totalFailedRuns;
    public string purchasedPlayers;
    public List<PlayerItem> players;
}
