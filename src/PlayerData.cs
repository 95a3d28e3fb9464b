using System;
using System.Linq;
using UnityEngine;
using SimpleJSON;

/// <summary>
/// A player's saved progress: fitness and its recovery, level, perks and distance. Saved through
/// DAO.SetPlayerData as a '|'-separated record (see mEncode), which StatsController and
/// LocalNotifications also read field by field.
/// </summary>
public class PlayerData
{
    public enum HealthState
    {
        HEALTHY,
        TIRED,
        WOUNDED
    }

    /// <summary>
    /// What the next level asks and gives; MetersToThisLevel is 0 past the last level.
    /// </summary>
    public class LevelSetup
    {
        public int MetersToThisLevel;
        public int MaxFitnessBonus;

        public LevelSetup(JSONNode setup)
        {
            MetersToThisLevel = setup["meters"].AsInt;
            MaxFitnessBonus = setup["bonus"].AsInt;
        }
    }

    public int PlayerID;
    public Player player;

    private int _fitness;
    public int maxFitnessBonus;
    public HealthState curHealthState;
    /// <summary>
    /// Fitness recovery is counted from this time.
    /// </summary>
    public DateTime lastFitnessUpdate;
    public int level;
    public int metersPassedToNextLevel;
    public Perk Perk_1;
    public Perk Perk_2;
    public Perk Perk_3;
    public int totalDistance;

    public PlayerData(int playerID, Player player)
    {
        PlayerID = playerID;
        this.player = player;
        mDecode(DAO.GetPlayerData(playerID));

        // A new player starts with the perk its prefab gives.
        if (Perk_1 == null && player != null)
            Perk_1 = new Perk(player.DefaultPerk.ToString(), "1");
    }

    /// <summary>
    /// Lowering a full fitness starts the recovery clock.
    /// </summary>
    public int fitness
    {
        get { return _fitness; }
        set
        {
            if (_fitness >= maxFitness && value < maxFitness)
                lastFitnessUpdate = DateTime.Now;
            _fitness = value;
        }
    }

    public int maxFitness
    {
        get { return DAO.Settings.DefaultMaxFitness + maxFitnessBonus; }
    }

    public LevelSetup NextLevelSetup
    {
        get { return new LevelSetup(DAO.Settings.Levels[level - 1]); }
    }

    /// <summary>
    /// The three perk slots; an empty slot is null.
    /// </summary>
    public Perk[] Perks
    {
        get { return new Perk[] { Perk_1, Perk_2, Perk_3 }; }
    }

    public int GetNumOfPurchasedPerks()
    {
        return Perks.Count(p => p != null);
    }

    public void LevelUpPerk(Perk.PerkType type)
    {
        foreach (Perk p in Perks)
        {
            if (p != null && p.type == type && p.level < Perk.MAX_LEVEL)
                p.level++;
        }
    }

    /// <summary>
    /// Adds the fitness recovered since lastFitnessUpdate (FitnessPerMinute, up to maxFitness),
    /// sets the health state from it and saves.
    /// </summary>
    public void UpdateHealthCondition()
    {
        float perMinute = DAO.Settings.FitnessPerMinute;
        int gained = (int)((DateTime.Now - lastFitnessUpdate).TotalMinutes * perMinute);
        if (_fitness >= maxFitness)
        {
            lastFitnessUpdate = DateTime.Now;
        }
        else if (gained > 0)
        {
            // The clock moves on only by the time the whole points took, so fractions carry over.
            lastFitnessUpdate = lastFitnessUpdate.AddMinutes(gained / perMinute);
            _fitness = Mathf.Min(_fitness + gained, maxFitness);
        }

        if (_fitness > maxFitness / 2)
            curHealthState = HealthState.HEALTHY;
        else if (_fitness > DAO.Settings.WoundedFitness)
            curHealthState = HealthState.TIRED;
        else
            curHealthState = HealthState.WOUNDED;

        Save();
    }

    /// <summary>
    /// Practice runs raise the player's level: meters count toward the next level, which adds its
    /// max-fitness bonus. Keeps the practice run's progress bar in step.
    /// </summary>
    public void UpdateMetersToNextLevel(int meters)
    {
        totalDistance += meters;
        LevelSetup next = NextLevelSetup;
        if (next.MetersToThisLevel <= 0)
        {
            Save();
            return;
        }

        metersPassedToNextLevel += meters;
        if (metersPassedToNextLevel >= next.MetersToThisLevel)
        {
            metersPassedToNextLevel = 0;
            maxFitnessBonus += next.MaxFitnessBonus;
            level++;
            BI._.Player_GainNewLevel(level);
            AudioManager.Instance.OnLevelUp();

            if (NextLevelSetup.MetersToThisLevel <= 0)
                UIUpdater_PracticeRun.Instance.SetProgressBarToMax();
            else
                UIUpdater_PracticeRun.Instance.SetProgressBar();
        }
        else
        {
            UIUpdater_PracticeRun.Instance.UpdateProgressBar();
        }

        Save();
    }

    public void Save()
    {
        DAO.SetPlayerData(PlayerID, mEncode());
    }

    /// <summary>
    /// Fields: 0 fitness, 1 max-fitness bonus, 2 health state, 3 recovery time (ticks), 4 level,
    /// 5 meters toward the next level, 6 player id, 7-12 the three perks (type, level), 13 total
    /// distance.
    /// </summary>
    public string mEncode()
    {
        return string.Join("|", new string[]
        {
            _fitness.ToString(), maxFitnessBonus.ToString(), ((int)curHealthState).ToString(),
            lastFitnessUpdate.Ticks.ToString(), level.ToString(), metersPassedToNextLevel.ToString(),
            PlayerID.ToString(), EncodePerk(Perk_1), EncodePerk(Perk_2), EncodePerk(Perk_3),
            totalDistance.ToString()
        });
    }

    public void mDecode(string record)
    {
        string[] f = record.Split('|');
        _fitness = int.Parse(f[0]);
        maxFitnessBonus = int.Parse(f[1]);
        curHealthState = (HealthState)int.Parse(f[2]);
        lastFitnessUpdate = new DateTime(long.Parse(f[3]));
        level = int.Parse(f[4]);
        metersPassedToNextLevel = int.Parse(f[5]);
        Perk_1 = DecodePerk(f[7], f[8]);
        Perk_2 = DecodePerk(f[9], f[10]);
        Perk_3 = DecodePerk(f[11], f[12]);
        totalDistance = int.Parse(f[13]);
    }

    static string EncodePerk(Perk p)
    {
        return p == null ? "NONE|0" : p.type + "|" + p.level;
    }

    static Perk DecodePerk(string type, string level)
    {
        return type == "NONE" ? null : new Perk(type, level);
    }

    /// <summary>
    /// The record of a player never saved: full fitness, level 1, no perks.
    /// </summary>
    public static string NewRecord(int playerID)
    {
        return new PlayerData(playerID).mEncode();
    }

    private PlayerData(int playerID)
    {
        PlayerID = playerID;
        _fitness = DAO.Settings.DefaultMaxFitness;
        lastFitnessUpdate = DateTime.Now;
        level = 1;
    }
}
