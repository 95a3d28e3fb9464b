using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

/// <summary>
/// On the GameContainer: the social data kept on the data server. Once the Facebook profile is in
/// it loads the friends who play ("friends") and the gift cards sent to the player ("giftcards");
/// a friend's stats are fetched again when asked for, and shown on the stats screen.
/// </summary>
public class DDB : MonoBehaviour
{
    const string FRIENDS_DATA = "friends";
    const string GIFT_CARDS_DATA = "giftcards";

    public static DDB _;

    public List<Friend> Friends = new List<Friend>();
    public List<GiftCard> RecievedGiftCards = new List<GiftCard>();
    public List<GiftCard> RecievedGiftCardsRequests = new List<GiftCard>();

    [Serializable]
    public class Friend
    {
        public string id;
        public string name;
    }

    /// <summary>A gift card sent by a friend, or a friend's request for one.</summary>
    [Serializable]
    public class GiftCard
    {
        public string fromId;
        public string fromName;

        public GiftCard(JSONNode node)
        {
            fromId = node["id"].Value;
            fromName = node["name"].Value;
        }
    }

    public static void Log(string msg)
    {
        if (AppSettings._ == null || !AppSettings._.DEBUG)
            return;
        Debug.Log("DDB | " + msg);
    }

    void Awake()
    {
        _ = this;
    }

    void OnEnable()
    {
        FBModule.OnFacebookProfileRecieved += LoadSocialData;
    }

    void OnDisable()
    {
        FBModule.OnFacebookProfileRecieved -= LoadSocialData;
    }

    /// <summary>The same hosts as the game data, with the player's id.</summary>
    string DataUrl(string data)
    {
        return DAO.Instance.SERVER.GetUrl(data) + "&user=" + WWW.EscapeURL(FBModule.Instance.UserId);
    }

    IEnumerator Get(string data, Action<JSONNode> onReady)
    {
        WWW ajax = new WWW(DataUrl(data));
        while (!ajax.isDone)
            yield return null;

        if (ajax.error != null)
        {
            Log("Ajax Error (" + data + "): " + ajax.error);
            onReady(null);
            yield break;
        }

        Log(data + " recieved: " + ajax.text);
        onReady(JSON.Parse(ajax.text));
    }

    public void LoadSocialData()
    {
        StartCoroutine(Get(FRIENDS_DATA, OnFriendsReady));
        StartCoroutine(Get(GIFT_CARDS_DATA, OnGiftCardsReady));
    }

    void OnFriendsReady(JSONNode friends)
    {
        if (friends == null)
            return;

        Friends.Clear();
        for (int i = 0; i < friends.Count; i++)
        {
            Friend friend = new Friend();
            friend.id = friends[i]["id"].Value;
            friend.name = friends[i]["name"].Value;
            Friends.Add(friend);
        }

        // A friend list already open (it waited for the login) shows the friends now in.
        FriendChooseScreen screen = CrossSceneUIHandler.Instance.friendChooseScreen;
        if (screen.gameObject.activeSelf)
            screen.Show(screen.state);
    }

    void OnGiftCardsReady(JSONNode giftCards)
    {
        if (giftCards == null)
            return;

        RecievedGiftCards.Clear();
        for (int i = 0; i < giftCards["received"].Count; i++)
            RecievedGiftCards.Add(new GiftCard(giftCards["received"][i]));

        RecievedGiftCardsRequests.Clear();
        for (int i = 0; i < giftCards["requests"].Count; i++)
            RecievedGiftCardsRequests.Add(new GiftCard(giftCards["requests"][i]));

        if (GameManager.curentGameState == GameManager.GameState.MAIN_MENU && CardsScrn_Actions.instance != null)
            CardsScrn_Actions.instance.UpdateGiftCardsCount();
    }

    /// <summary>
    /// Fetches the friends' data again and shows the stats of the friend with this id; the
    /// preloader that covers the wait is then hidden.
    /// </summary>
    public void LoadFriendData(string id)
    {
        StartCoroutine(Get(FRIENDS_DATA, friends => OnFriendDataReady(friends, id)));
    }

    void OnFriendDataReady(JSONNode friends, string id)
    {
        CrossSceneUIHandler.Instance.HidePreloader();

        if (friends == null)
            return;

        for (int i = 0; i < friends.Count; i++)
        {
            if (friends[i]["id"].Value != id)
                continue;

            PlayerStatsStructure pss = new PlayerStatsStructure();
            pss.SetToFriend(ToUserData(friends[i]));
            StatsController.Instance.UpdateStats(pss);
            return;
        }

        Log("Friend not found: " + id);
    }

    /// <summary>
    /// A friend's entry of the friends data: the stats and the '|' records of the friend's
    /// players, in player id order.
    /// </summary>
    static UserDataStructure ToUserData(JSONNode friend)
    {
        UserDataStructure user = new UserDataStructure();
        user.rankScore = friend["rankScore"].AsInt;
        user.foundationDate = friend["foundationDate"].Value;
        user.NumOfPurchasedPlayers = friend["numOfPurchasedPlayers"].AsInt;
        user.NumOfWinnedCups = friend["numOfWinnedCups"].AsInt;
        user.highScore = friend["highScore"].AsInt;
        user.trainingTime = friend["trainingTime"].AsInt;
        user.totalGoldMedals = friend["totalGoldMedals"].AsInt;
        user.totalSilverMedals = friend["totalSilverMedals"].AsInt;
        user.totalFailedRuns = friend["totalFailedRuns"].AsInt;
        user.purchasedPlayers = friend["purchasedPlayers"].Value;
        user.players = new List<PlayerItem>();
        for (int i = 0; i < friend["players"].Count; i++)
        {
            PlayerItem player = new PlayerItem();
            player.data = friend["players"][i].Value;
            user.players.Add(player);
        }
        return user;
    }

    /// <summary>The received gift cards are collected: they go to the player's cards.</summary>
    public int CollectGiftCards()
    {
        int count = RecievedGiftCards.Count;
        RecievedGiftCards.Clear();
        return count;
    }
}
