/*
 * Sends gameplay and economy analytics through the Playscape Analytics Report service, reached by
 * other scripts through the static field _. On a first launch, Awake registers a first-time-user
 * flow whose named steps map to ids 1 to 22, starts it, and reports the LOADING step. Later
 * Flow_FTUE calls report further steps into that same flow, and they do nothing on later launches.
 * The other methods each wrap one Report call, packing their arguments into dictionaries with
 * fixed keys, and write a debug line when app settings enable it.
 */
using UnityEngine;
using Playscape.Analytics;
using System.Collections.Generic;

public class BI : MonoBehaviour {

    /// <summary>
    /// Steps are sent as their ToString text, so renaming a member changes both the reported step
    /// name and its key in the registered flow.
    /// </summary>
    public enum FLOW_STEP {
        LOADING,
        GPG_FAILED,
        GPG_SUCCESS,
        PRESS_BUY_PLAYER,
        BOUGHT_FREE_PLAYER,
        SWIPE_R,
        SWIPE_L,
        JUMP,
        SLIDE,
        KICK,
        SLIDE_2,
        POWERUP_PICKED,
        TUTORIAL_FAILED,
        TUTORIAL_COMPLETED,
        COLLECTED_COINS,
        LOCKER_ROOM_ENTERED,
        STARTED_PRACTICE,
        STARTED_QUEST,
        ENTERED_PRACTICE_GAMEPLAY,
        ENTERED_QUEST_RUN,
        ELIGIBLE_FOR_2ND_PLAYER,
        ACQUIRED_2ND_PLAYER
    }

    /// <summary>
    /// Rating dialog outcomes; ReporRateUs maps each of the three to its own Report call.
    /// </summary>
    public enum RateUsActions { 
        SHOWN,
        YES,
        NO
    }

    /// <summary>
    /// Set in Awake; callers use BI._ as the shared instance.
    /// </summary>
    public static BI _;

    /// <summary>
    /// Assigned only when Awake sees a launch count of at most one, the same condition under which
    /// Flow_FTUE reports into it.
    /// </summary>
    private FlowInstance flow;

    /// <summary>
    /// Stays silent unless an AppSettings instance exists and its DEBUG flag is on, so it also
    /// works before app settings are set up.
    /// </summary>
    private void Log(string msg) {
        if(AppSettings._ == null || !AppSettings._.DEBUG)
            return;
        Debug.Log("BI | " + msg);
    }

	void Awake () {
        _ = this;

        // A launch count of 0 or 1 both count as a first launch.
        if(DAO.AppLaunchCount <= 1) {
            Log("Initializing flow FTUE...");
            // Each key is the step's enum name and each value is its position counting from 1,
            // matching the enum's order.
            Report.Instance.RegisterFlow("FTUE", new Dictionary<string, int>() {
                {BI.FLOW_STEP.LOADING.ToString(), 1},
                {BI.FLOW_STEP.GPG_FAILED.ToString(), 2},
                {BI.FLOW_STEP.GPG_SUCCESS.ToString(), 3},
                {BI.FLOW_STEP.PRESS_BUY_PLAYER.ToString(), 4},
                {BI.FLOW_STEP.BOUGHT_FREE_PLAYER.ToString(), 5},
                {BI.FLOW_STEP.SWIPE_R.ToString(), 6},
                {BI.FLOW_STEP.SWIPE_L.ToString(), 7},
                {BI.FLOW_STEP.JUMP.ToString(), 8},
                {BI.FLOW_STEP.SLIDE.ToString(), 9},
                {BI.FLOW_STEP.KICK.ToString(), 10},
                {BI.FLOW_STEP.SLIDE_2.ToString(), 11},
                {BI.FLOW_STEP.POWERUP_PICKED.ToString(), 12},
                {BI.FLOW_STEP.TUTORIAL_FAILED.ToString(), 13},
                {BI.FLOW_STEP.TUTORIAL_COMPLETED.ToString(), 14},
                {BI.FLOW_STEP.COLLECTED_COINS.ToString(), 15},
                {BI.FLOW_STEP.LOCKER_ROOM_ENTERED.ToString(), 16},
                {BI.FLOW_STEP.STARTED_PRACTICE.ToString(), 17},
                {BI.FLOW_STEP.STARTED_QUEST.ToString(), 18},
                {BI.FLOW_STEP.ENTERED_PRACTICE_GAMEPLAY.ToString(), 19},
                {BI.FLOW_STEP.ENTERED_QUEST_RUN.ToString(), 20},
                {BI.FLOW_STEP.ELIGIBLE_FOR_2ND_PLAYER.ToString(), 21},
                {BI.FLOW_STEP.ACQUIRED_2ND_PLAYER.ToString(), 22}
            });

            // Starts the flow by the same name it was registered under just above.
            flow = Report.Instance.StartNewFlow("FTUE");

            Flow_FTUE(BI.FLOW_STEP.LOADING);
			Debug.Log("kai________________Flow_FTUE (FLOW_STEP.LOADING)");
        }
	}

    /// <summary>
    /// Every step is reported with status "achieved" and an empty metrics dictionary.
    /// </summary>
    public void Flow_FTUE(BI.FLOW_STEP step) {
        if(DAO.AppLaunchCount > 1)
            return;
        Report.Instance.ReportFlowStep(flow, step.ToString(), "achieved", new Dictionary<string, double>());
        Log("Reporting Flow Step: " + step.ToString());
		Debug.Log("kai________________Flow_FTUE(FLOW_STEP step)");
    }

    public void Player_GainNewLevel(int level) {
        Report.Instance.ReportEvent("LevelUp", new Dictionary<string, string> { 
            { "LevelNumber", level.ToString() }
        });
        Log("Reporting 'Player Gain New Level' event");
    }

    public void Quest_Completed(string quest_name) {

        Report.Instance.ReportEvent("AchievementReached", new Dictionary<string, string> {
            { "Achievement", "Quest '" + quest_name + "' Completed"}
        });
        Log("Reporting 'Quest Completed' event, quest name: " + quest_name);
    }

    /// <summary>
    /// gold_silver is appended to the result text; for example, an argument of Gold gives
    /// "Completed Gold".
    /// </summary>
    public void QuestRun_Completed(int run_id, int coins, string gold_silver) {
        Report.Instance.ReportEvent("MiniGame", new Dictionary<string, string>() {
            {"Type", "Quest Run"},
            {"Result", "Completed " + gold_silver},
            {"Outcome Type", "CYRATIA Coins"},
            {"Outcome Amount", coins.ToString()},
            {"Source", "Quests Menu"},
            {"TypeConfigID", run_id.ToString()}
        });

        Log("Reporting 'MiniGame' event, Quest run completed");
    }

    /// <summary>
    /// Same event and keys as a completed quest run, plus the failure reason and the section number
    /// where the run ended.
    /// </summary>
    public void QuestRun_Failed(int run_id, int coins, string reason, int section_num) {
        Report.Instance.ReportEvent("MiniGame", new Dictionary<string, string>() {
            {"Type", "Quest Run"},
            {"Result", "Failed"},
            {"Outcome Type", "CYRATIA Coins"},
            {"Outcome Amount", coins.ToString()},
            {"Source", "Quests Menu"},
            {"TypeConfigID", run_id.ToString()},
            {"Failure Type", reason},
            {"Section of failure", section_num.ToString()}
        });

        Log("Reporting 'MiniGame' event, Quest run failed");
    }
        
    /// <summary>
    /// Practice runs report the distance in meters instead of a config id.
    /// </summary>
    public void PracticeRun_Completed(int meters, int coins) {
        Report.Instance.ReportEvent("MiniGame", new Dictionary<string, string>() {
            {"Type", "Tain Run"},
            {"Result", "Completed"},
            {"Outcome Type", "CYRATIA Coins"},
            {"Outcome Amount", coins.ToString()},
            {"Source", "Locker Room Menu"},
            {"Distance", meters.ToString()}
        });

        Log("Reporting 'MiniGame' event, Practice Run Completed");
    }

    /// <summary>
    /// Always records an amount of 1 with item Player; sku defaults to empty and is sent as the
    /// transaction id.
    /// </summary>
    public void Inventory_Increase(string source, string itemId, string sku = "") {
        Report.Instance.ReportEvent("Inventory", new Dictionary<string, string>() {
            {"Operation", "Increase"},
            {"Amount", "1"},
            {"Item", "Player"},
            {"Source", source},
            {"ItemID", itemId},
            {"TransactionID", sku}
        });

        Log("Reporting 'Inventory Increase' event | Source: " + source + " , item id: " + itemId);
    }

	/// <summary>
	/// Unlike Inventory_Increase, the amount and item name come from the caller.
	/// </summary>
	public void Inventory_Upgrade(int amount, string item, string source, string itemId)
	{
		Report.Instance.ReportEvent("Inventory", new Dictionary<string, string>() {
			{"Operation", "Upgrade"},
			{"Amount", amount.ToString()},
			{"Item", item},
			{"Source", source},
			{"ItemID", itemId}
		});
		
		Log("Reporting 'Inventory Upgrade' event | Source: " + source + " , item: " + item);
	}

	/// <summary>
	/// Item and source are fixed, so this only reports energy spent when a run starts.
	/// </summary>
	public void Inventory_Downgrade(int amount, string itemId)
	{
		Report.Instance.ReportEvent("Inventory", new Dictionary<string, string>() {
			{"Operation", "Downgrade"},
			{"Amount", amount.ToString()},
			{"Item", "Player Energy"},
			{"Source", "Run Start"},
			{"ItemID", itemId}
		});
		
		Log("Reporting 'Inventory Downgrade' event | Amount: " + amount + " , item id: " + itemId);
		
	}

    /// <summary>
    /// Wallet operations are always reported as successful and in CYRATIA Coins; the empty strings
    /// fill the unused arguments.
    /// </summary>
    public void Wallet_Deposit(int amount, string source, string item, string flow = "", string step = "", string sku = "") {
        Report.Instance.ReportWalletOperation(Report.WalletOperation.Deposit, string.Empty, sku, amount, "CYRATIA Coins", source, flow, step, item, Report.WalletResult.Success, string.Empty);
        Log("Reporting 'Wallet Deposit' event | Amount: " + amount + " , item: " + item + " , source: " + source);
    }

    /// <summary>
    /// Same as Wallet_Deposit but with the withdrawal operation.
    /// </summary>
    public void Wallet_Withdraw(int amount, string source, string item, string flow = "", string step = "", string sku = "") {
        Report.Instance.ReportWalletOperation(Report.WalletOperation.Withdrawal, string.Empty, sku, amount, "CYRATIA Coins", source, flow, step, item, Report.WalletResult.Success, string.Empty);
        Log("Reporting 'Wallet Withdraw' event | Amount: " + amount + " , item: " + item + " , source: " + source);
    }

    public void ReporRateUs(RateUsActions _action) {
        if(_action == RateUsActions.SHOWN)
            Report.Instance.ReportRatingDialogShow();
        else if(_action == RateUsActions.YES)
            Report.Instance.ReportRatingDialogYes();
        else if(_action == RateUsActions.NO)
            Report.Instance.ReportRatingDialogNo();
    }
}
