/*
 * Shows player statistics for either the local player or a friend, filling every on-screen widget
 * and its matching Share copy used by the share camera object. PlayerStatsStructure gathers the
 * values as display strings, from DAO for the local player or from a UserDataStructure for a
 * friend, and UpdateStats writes them out. The friend and share paths first make sure Facebook is
 * logged in, subscribing a one-shot handler to an FBModule event before calling Login. Picking a
 * friend hides the chooser, shows a preloader and hands the id to DDB.LoadFriendData.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;
using Assets.Scripts.GameplayScripts;

public class StatsController : MonoBehaviour 
{
    public static StatsController Instance;

    public GameObject statsScreen;
    public Animator uiAnimator;
    private bool statsScrnOn = false;

    public GameObject shareCameraObj;

    //stats
    public GameObject         favoritePlayerParent;
    public GameObject         favoritePlayerShareParent;
    public RawImage           userImageShare;

    public Button             MyStatsBtn;
    public Button             FriendStatsBtn;
    public Button             ShareBtn;

    public Text               rankText;
    public Text               rankTextShare;
    public Text               foundationDateText;
    public Text               foundationDateTextShare;
    public Text               teamSizeText;
    public Text               teamSizeTextShare;
    public Text               teamMaxSizeText;
    public Text               teamMaxSizeTextShare;
    public Image[]            littleMen;
    public Image[]            littleMenShare;
    public Color              littleManFillColor;
    public Text               totalMetersText;
    public Text               totalMetersTextShare;
    public Text               totalPractiseText;
    public Text               totalPractiseTextShare;
    public GameObject[]       cupItems;
    public GameObject[]       cupItemsShare;
    public Text               rankAValueText;
    public Text               rankAValueTextShare;
    public Text               rankBValueText;
    public Text               rankBValueTextShare;
    public Text               rankFailedValueText;
    public Text               rankFailedValueTextShare;
    public Image              favoritePlayerImage;
    public Image              favoritePlayerImageShare;
    public Text               favoritePlayerNameText;
    public Text               favoritePlayerNameTextShare;
    public Text               totalDistanceText;
    public Text               totalDistanceTextShare;
    public Text               levelText;
    public Text               levelTextShare;
    public Text               perk1;
    public Text               perk2;
    public Text               perk3;
    public Text               perk1Share;
    public Text               perk2Share;
    public Text               perk3Share;

    private int teamSize = 0;
    /// <summary>
    /// Fixed capacity shown beside the team size.
    /// </summary>
    private const int teamMaxSize = 21;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// The screen is activated before the in animation so the animation can play. On closing,
    /// deactivation waits a second in DeActivateStatsScrn so the out animation finishes first.
    /// </summary>
    public void StatsScrnAnimTogge(bool on)
	{
		if (on && !statsScrnOn)
		{
            statsScreen.SetActive(true);
			uiAnimator.Play("stats scrn in", 0); 
			statsScrnOn= true;
			GM_Input._.Stats = true;
		}

		else if (!on && statsScrnOn)
		{
			uiAnimator.Play("stats scrn out", 0); 
            StartCoroutine(DeActivateStatsScrn());
			statsScrnOn = false;
			GM_Input._.Stats = false;
		}
	}

    IEnumerator DeActivateStatsScrn()
    {
        yield return new WaitForSeconds(1f);
        // Opened again meanwhile, the screen stays.
        if (!statsScrnOn)
            statsScreen.SetActive(false);
    }

	public void BigImage(bool on)
	{
		if (on)
		{
			// Opens or closes the enlarged picture only by animation state name.
			uiAnimator.Play("big_picture_open");

		}
		else
		{
			uiAnimator.Play("big_picture_close");
		}
	}

    public void UpdateStats(PlayerStatsStructure pss)
    {
        // The view being shown has its own tab disabled, and sharing is possible only for local
        // stats.
        MyStatsBtn.interactable = !pss.IsLocalStats;
        FriendStatsBtn.interactable = pss.IsLocalStats;
        ShareBtn.interactable = pss.IsLocalStats;

        if (pss.IsLocalStats)
        {
            // The active tab is marked by its child named line and by text in the fill color.
            MyStatsBtn.transform.FindChild("line").gameObject.SetActive(true);
            MyStatsBtn.GetComponentInChildren<Text>().color = littleManFillColor;
            FriendStatsBtn.transform.FindChild("line").gameObject.SetActive(false);
            FriendStatsBtn.GetComponentInChildren<Text>().color = Color.white;
        }
        else
        {
            MyStatsBtn.transform.FindChild("line").gameObject.SetActive(false);
            MyStatsBtn.GetComponentInChildren<Text>().color = Color.white;
            FriendStatsBtn.transform.FindChild("line").gameObject.SetActive(true);
            FriendStatsBtn.GetComponentInChildren<Text>().color = littleManFillColor;
        }

        // Only the share copy receives the user photo.
        userImageShare.texture = pss.UserPhoto;
        rankText.text = rankTextShare.text = pss.Rank;
        foundationDateText.text = foundationDateTextShare.text = pss.InstallDate;

        teamSize = pss.TeamSize;
        teamSizeText.text = teamSizeTextShare.text = teamSize.ToString();
        teamMaxSizeText.text = teamMaxSizeTextShare.text = teamMaxSize.ToString();

        //all list items become white on default (need this because can re-use list elements!)
        for (int i = 0; i < littleMen.Length; i++)
        {
            littleMen[i].color = Color.white;
            littleMenShare[i].color = Color.white;
        }

        //set colors accordingly for filled little men
        for (int i = 0; i < teamSize; i++)
            {
                littleMen[i].color = littleManFillColor;
                littleMenShare[i].color = littleManFillColor;
            }

        totalMetersText.text = totalMetersTextShare.text = pss.TotalMeters;
        totalPractiseText.text = totalPractiseTextShare.text = pss.TotalPracticeTime;

        // Every cup starts masked with its share copy hidden, then the first CompletedCups are
        // unmasked and shown. cupItemsShare must be at least as long as cupItems.
        for (int i = 0; i < cupItems.Length; i++)
        {
            cupItems[i].GetComponent<CupCompleted>().yellowMask.SetActive(true);
            cupItemsShare[i].SetActive(false);
            Debug.Log("dev_______ cups first loop - cup Item: " + i + " yellow mask becoming: " + cupItems[i].GetComponent<CupCompleted>().yellowMask.activeSelf);
        }

        Debug.Log("dev_______ cup items length: " + cupItems.Length);

        for (int i = 0; i < pss.CompletedCups; i++)
        {
            cupItems[i].GetComponent<CupCompleted>().yellowMask.SetActive(false);
            cupItemsShare[i].SetActive(true);
            Debug.Log("dev_______ cups second loop - cup Item: " + i + " yellow mask becoming: " + cupItems[i].GetComponent<CupCompleted>().yellowMask.activeSelf);
        }

        Debug.Log("dev_______ pss.CompletedCups length: " + pss.CompletedCups);

        rankAValueText.text = rankAValueTextShare.text = pss.TotalGoldMedals;
        rankBValueText.text = rankBValueTextShare.text = pss.TotalSilverMedals;
        rankFailedValueText.text = rankFailedValueTextShare.text = pss.TotalFailedRuns;

        // With no purchased players there is no favorite player to show, so both blocks are
        // hidden.
        if (teamSize < 1)
        {
            favoritePlayerParent.SetActive(false);
            favoritePlayerShareParent.SetActive(false);
        }
        else
        {
            favoritePlayerParent.SetActive(true);
            favoritePlayerShareParent.SetActive(true);

            favoritePlayerImageShare.sprite = favoritePlayerImage.sprite = pss.FavoritePlayer.img;
            favoritePlayerNameTextShare.text = favoritePlayerNameText.text = pss.FavoritePlayer.name;
            totalDistanceTextShare.text = totalDistanceText.text = pss.FavoritePlayer.totalDistance + " m";
            // The level is prefixed with the localized word for level.
            levelTextShare.text = levelText.text = DAO.Language.GetString("level") + " " + pss.FavoritePlayer.level;
            perk1Share.text = perk1.text = pss.FavoritePlayer.perk1;
            perk2Share.text = perk2.text = pss.FavoritePlayer.perk2;
            perk3Share.text = perk3.text = pss.FavoritePlayer.perk3;
        }
    }

    public void OnFriendForStatsClicked(string id)
    {
        // The id comes from the friend chooser, and the data load itself is left to DDB while the
        // preloader shows.
        CrossSceneUIHandler.Instance.HideFriendChooseScreen();
        CrossSceneUIHandler.Instance.ShowPreloader();
        DDB._.LoadFriendData(id);
    }

    public void Share()
    {
        if (FB.IsLoggedIn)
        {
            shareCameraObj.SetActive(true);
        }
        else
        {
            // Subscribed before Login so the handler is in place when the event fires. It removes
            // itself, so it runs once per attempt.
            FBModule.OnFacebookLoggedIn += OnAfterLogInShare;
            FBModule.Instance.Login();
        }
    }

    public void OnAfterLogInShare()
    {
        // Removes itself first, so a later login doesn't open the share camera again.
        FBModule.OnFacebookLoggedIn -= OnAfterLogInShare;
        shareCameraObj.SetActive(true);
    }

    public void OnAfterLogInFriendStats()
    {
        // Unlike the share path, this waits for the profile-received event, not the logged-in
        // event.
        FBModule.OnFacebookProfileRecieved -= OnAfterLogInFriendStats;
        CrossSceneUIHandler.Instance.ShowFriendChooseScreen(FriendChooseScreen.ScreenStates.CHOOSE_FRIEND);
    }

    public void FriendStatsClicked()
    {
        if (FB.IsLoggedIn)
        {
            CrossSceneUIHandler.Instance.ShowFriendChooseScreen(FriendChooseScreen.ScreenStates.CHOOSE_FRIEND);
        }
        else
        {
            FBModule.OnFacebookProfileRecieved += OnAfterLogInFriendStats;
            FBModule.Instance.Login();
        }
    }

    public void MyStatsClicked()
    {
        // A fresh structure is built each time and filled from DAO.
        PlayerStatsStructure pss = new PlayerStatsStructure();

        pss.SetToLocalPlayer();
        Instance.UpdateStats(pss);

    }

}

public class FavoritePlayerStructure
{
    public Sprite img;
    public string name;
    public string totalDistance;
    public string level;
    public string perk1, perk2, perk3;

    /// <summary>
    /// Builds from a split player record: field 13 is total distance, field 4 is level, and fields
    /// 7, 9 and 11 are perk types turned into icons. The photo and name come from PrefabManager's
    /// PlayerStructures at the numeric playerId.
    /// </summary>
    public FavoritePlayerStructure(string[] plData, string playerId)
    {
        PlayerStructure ps = PrefabManager.instanse.PlayerStructures[int.Parse(playerId)];
        img = ps.PlayerPhoto;
        name = ps.PlayerName;
        totalDistance = plData[13];
        level = plData[4];
        perk1 = Perk.GetIconByStringType(plData[7]);
        perk2 = Perk.GetIconByStringType(plData[9]);
        perk3 = Perk.GetIconByStringType(plData[11]);
    }
}

public class PlayerStatsStructure
{
    /// <summary>
    /// All display values are strings already formatted for the text fields, except the photo, the
    /// counts and the favorite player.
    /// </summary>
    public bool     IsLocalStats     = false;
    public Texture2D UserPhoto;
    public string   Rank;
    public string   InstallDate;
    public int      TeamSize         = 0;
    public int      CompletedCups    = 0;
    public string   TotalMeters;
    public string   TotalPracticeTime;
    public string   TotalGoldMedals;
    public string   TotalSilverMedals;
    public string   TotalFailedRuns;
    public FavoritePlayerStructure    FavoritePlayer;

    /// <summary>
    /// Marks the stats as local, which UpdateStats uses to pick the tab and enable sharing.
    /// </summary>
    public void SetToLocalPlayer()
    {
        Debug.Log("dev_______setting local data!");

        IsLocalStats = true;

        Rank = GetRankByScore(DAO.RankScore);        
        UserPhoto = UserData.Instance.UserImageTexture;
        InstallDate = DAO.InstallDate.ToShortDateString();
        TeamSize = DAO.NumOfPurchasedPlayers;
        CompletedCups = DAO.NumOfCompletedCups;
        Debug.Log("dev_______local completed cups: " + CompletedCups);
        // TotalMeters shows the best practice score with an m suffix.
        TotalMeters = DAO.BestPracticeScore.ToString() + " m";
        TotalPracticeTime = DAO.TotalPracticeTime + " m";
        TotalGoldMedals = DAO.TotalGoldMedals.ToString();
        TotalSilverMedals = DAO.TotalSilverMedals.ToString();
        TotalFailedRuns = DAO.TotalFailedRuns.ToString();
        FavoritePlayer = FindLocalFavoritePlayer();
    }

    public void SetToFriend(UserDataStructure fd)
    {
        Debug.Log("dev_______setting data to friend!");

        // Friend stats make UpdateStats disable the share button.
        IsLocalStats = false;

        Rank = GetRankByScore(fd.rankScore);
        InstallDate = fd.foundationDate;
        TeamSize = fd.NumOfPurchasedPlayers;
        CompletedCups = fd.NumOfWinnedCups;
        Debug.Log("dev_______friend completed cups: " + CompletedCups);
        TotalMeters = fd.highScore + " m";
        TotalPracticeTime = fd.trainingTime + " m";
        TotalGoldMedals = fd.totalGoldMedals.ToString();
        TotalSilverMedals = fd.totalSilverMedals.ToString();
        TotalFailedRuns = fd.totalFailedRuns.ToString();
        // The favorite is chosen from the friend's player records, filtered by their purchased id
        // list.
        FavoritePlayer = FindFriendsFavoritePlayer(fd.players, fd.purchasedPlayers);
    }

    /// <summary>
    /// Each threshold overwrites the previous rank, so the highest one strictly exceeded wins. For
    /// example, 2500 passes 2000 but not 3000 and gives C+, exactly 30 stays D, and anything above
    /// 10000 is A+.
    /// </summary>
    string GetRankByScore(int score)
    {
        string rank = "D";

        if (score > 30)
        {
            rank = "D+";
        }
        if (score > 100)
        {
            rank = "C-";
        }
        if (score > 1000)
        {
            rank = "C";
        }
        if (score > 2000)
        {
            rank = "C+";
        }
        if (score > 3000)
        {
            rank = "B-";
        }
        if (score > 4000)
        {
            rank = "B";
        }
        if (score > 5000)
        {
            rank = "B+";
        }
        if (score > 6000)
        {
            rank = "A-";
        }
        if (score > 8000)
        {
            rank = "A";
        }
        if (score > 10000)
        {
            rank = "A+";
        }

        return rank;
    }

    public FavoritePlayerStructure FindLocalFavoritePlayer()
    {
        // Player 0 is the starting favorite with id 0. Records are split on '|' with empty fields
        // dropped, so index 13 counts non-empty fields only.
        string[] favoritePlayer = DAO.GetPlayerData(0).Split(new char[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries);
        string[] tempPlayer;
        string favoritePlayerId = "0";

        // Ids come from the '|'-separated purchased list, and each is parsed as an index into DAO
        // player data.
        foreach (string id in DAO.PurchasedPlayers.Split(new char[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries))
        {
            tempPlayer = DAO.GetPlayerData(int.Parse(id)).Split(new char[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries);
            // Field 13 is compared as an integer. Strict greater keeps the earlier player on a
            // tie, so if ids 2 and 5 both reach 900 and beat player 0, id 2 stays favorite.
            if (int.Parse(tempPlayer[13]) > int.Parse(favoritePlayer[13]))
            {
                favoritePlayer = tempPlayer;
                favoritePlayerId = id;
            }
        }

        return new FavoritePlayerStructure(favoritePlayer, favoritePlayerId);
    }

    public FavoritePlayerStructure FindFriendsFavoritePlayer(List<PlayerItem> players, string purchased_players)
    {
        // Runs the same search over the friend's player list, starting from its first entry.
        string[] favoritePlayer = players[0].data.Split(new char[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries);
        string[] tempPlayer;
        string favoritePlayerId = "0";

        foreach (string id in purchased_players.Split(new char[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries))
        {
            // The scan stops at the first negative id, and later ids are not examined.
            if (int.Parse(id) < 0) break;
            tempPlayer = players[int.Parse(id)].data.Split(new char[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries);
            if (int.Parse(tempPlayer[13]) > int.Parse(favoritePlayer[13]))
            {
                favoritePlayer = tempPlayer;
                favoritePlayerId = id;
            }
        }

        return new FavoritePlayerStructure(favoritePlayer, favoritePlayerId);
    }
}
