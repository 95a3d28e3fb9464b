using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using SimpleJSON;

/// <summary>
/// A cup (quest) from the cups data set: its runs, played in order, are won once numOfRuns of
/// them are completed, for a coin prize; each run costs the player "cost" fitness. The cup in
/// progress is saved through DAO.ActiveRunID and DAO.ActiveRunData, and the cups won (with their
/// rank) through DAO.WinnedCups.
/// </summary>
public class Cup
{
    public enum CupStatus
    {
        LOCKED,
        OPEN,
        IN_PROGRESS,
        COMPLETED
    }

    private const char RUN_SEPARATOR = ',';

    public int id;
    public string name;
    public int prize;
    public int cost;
    public int numOfRuns;
    /// <summary>
    /// True while this is the cup in progress.
    /// </summary>
    public bool exist;
    public CupStatus status;
    public List<RunAbstract> selectedRuns;

    /// <summary>
    /// Indices of the cup's runs in the cup runs data set, in playing order.
    /// </summary>
    private JSONNode runs;

    /// <summary>
    /// The cup whose id is saved as in progress gets its runs back and becomes the active cup.
    /// </summary>
    public Cup(JSONNode cup, int index)
    {
        id = index;
        name = DAO.Language.GetString(cup["name"]);
        prize = cup["prize"].AsInt;
        cost = cup["cost"].AsInt;
        numOfRuns = cup["numOfRuns"].AsInt;
        runs = cup["runs"];
        selectedRuns = new List<RunAbstract>();

        if (DAO.ActiveRunID == id)
        {
            // A cup list built again (each locker room visit) shares the runs of the active cup,
            // which GameManager.CurrentRun points into.
            if (GameManager.ActiveCup != null && GameManager.ActiveCup.exist && GameManager.ActiveCup.id == id)
            {
                selectedRuns = GameManager.ActiveCup.selectedRuns;
            }
            else
            {
                foreach (string run in DAO.ActiveRunData.Split(new char[] { RUN_SEPARATOR }, StringSplitOptions.RemoveEmptyEntries))
                {
                    AddRun(new RunAbstract(run));
                }
            }
            exist = true;
            GameManager.ActiveCup = this;
        }

        CheckAndSetCupStatus();
    }

    public int NumOfCompletedRuns
    {
        get { return selectedRuns.Count(r => r.status == RunAbstract.RunStatus.COMPLETED); }
    }

    void AddRun(RunAbstract run)
    {
        run.IndexInQuest = selectedRuns.Count;
        selectedRuns.Add(run);
    }

    /// <summary>
    /// Starts the cup afresh with its runs, none played yet, and makes it the active cup.
    /// </summary>
    public void Start()
    {
        selectedRuns.Clear();
        for (int i = 0; i < runs.Count; i++)
        {
            AddRun(new RunAbstract(runs[i].AsInt));
        }

        exist = true;
        status = CupStatus.IN_PROGRESS;
        GameManager.ActiveCup = this;
        Save();
    }

    /// <summary>
    /// Leaves the cup: no cup is in progress any more.
    /// </summary>
    public void End()
    {
        exist = false;
        DAO.ActiveRunID = -1;
        DAO.ActiveRunData = string.Empty;
        DAO.Instance.LOCAL.SaveAll(true);
        CheckAndSetCupStatus();
    }

    /// <summary>
    /// Saves the selected runs (status, medals, fails) as the cup in progress.
    /// </summary>
    public void Save()
    {
        DAO.ActiveRunID = id;
        DAO.ActiveRunData = string.Join(RUN_SEPARATOR.ToString(), selectedRuns.Select(r => r.mEncode()).ToArray());
        DAO.Instance.LOCAL.SaveAll(true);
    }

    /// <summary>
    /// In progress, completed (won before), open (the first cup, or the one before it was won)
    /// or locked.
    /// </summary>
    public void CheckAndSetCupStatus()
    {
        if (exist)
            status = CupStatus.IN_PROGRESS;
        else if (GetPrevCompleteRank() > -1)
            status = CupStatus.COMPLETED;
        else if (id == 0 || GetCompleteRank(id - 1) > -1)
            status = CupStatus.OPEN;
        else
            status = CupStatus.LOCKED;
    }

    /// <summary>
    /// The best rank this cup was won with, -1 if it never was.
    /// </summary>
    public int GetPrevCompleteRank()
    {
        return GetCompleteRank(id);
    }

    static int GetCompleteRank(int cupId)
    {
        foreach (string entry in DAO.WinnedCups.Split(DAO.char_separator, StringSplitOptions.RemoveEmptyEntries))
        {
            string[] idAndRank = entry.Split(':');
            if (int.Parse(idAndRank[0]) == cupId)
                return int.Parse(idAndRank[1]);
        }
        return -1;
    }

    /// <summary>
    /// Records the win; the rank is the fewest medals won on any of its runs (2 gold, 1 silver),
    /// and a replay keeps the better rank.
    /// </summary>
    public void AddToWinnedCups()
    {
        int rank = selectedRuns.Count > 0 ? selectedRuns.Min(r => r.GoalAchieved) : 0;
        rank = Mathf.Max(rank, GetPrevCompleteRank());

        string winned = string.Empty;
        foreach (string entry in DAO.WinnedCups.Split(DAO.char_separator, StringSplitOptions.RemoveEmptyEntries))
        {
            if (int.Parse(entry.Split(':')[0]) != id)
                winned += entry + "|";
        }
        DAO.WinnedCups = winned + id + ":" + rank + "|";

        status = CupStatus.COMPLETED;
        BI._.Quest_Completed(name);
    }
}
