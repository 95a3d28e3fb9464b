using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Cross-scene list of the player's friends. In CHOOSE_FRIEND a tap on a friend opens that
/// friend's stats; in INVITE_FRIENDS a tap (or the invite button) shares an invitation.
/// </summary>
public class FriendChooseScreen : MonoBehaviour
{
    public enum ScreenStates { CHOOSE_FRIEND, INVITE_FRIENDS }

    public ScreenStates state;

    public Text title;
    public Transform content;
    public GameObject noFriends;
    public GameObject inviteButton;

    List<GameObject> items = new List<GameObject>();

    public void Show(ScreenStates newState)
    {
        state = newState;
        gameObject.SetActive(true);

        title.text = DAO.Language.GetString(state == ScreenStates.CHOOSE_FRIEND ? "friends-stats" : "invite-a-friend");
        inviteButton.SetActive(state == ScreenStates.INVITE_FRIENDS);

        FillList();
    }

    public void Hide()
    {
        ClearList();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// One item per friend who plays, from the friends data; each item is named after the friend's
    /// id and its button opens that friend.
    /// </summary>
    void FillList()
    {
        ClearList();

        foreach (DDB.Friend friend in DDB._.Friends)
        {
            GameObject item = Instantiate(PrefabManager.instanse.FriendItemElement) as GameObject;
            item.transform.SetParent(content);
            item.name = friend.id;
            item.GetComponentInChildren<Text>().text = friend.name;

            string id = friend.id;
            item.GetComponentInChildren<Button>().onClick.AddListener(() => OnFriendClicked(id));
            items.Add(item);
        }

        noFriends.SetActive(items.Count == 0);
    }

    void ClearList()
    {
        foreach (GameObject item in items)
            Destroy(item);
        items.Clear();
    }

    public void OnFriendClicked(string id)
    {
        if (state == ScreenStates.CHOOSE_FRIEND)
            StatsController.Instance.OnFriendForStatsClicked(id);
        else
            OnInviteClicked();
    }

    public void OnInviteClicked()
    {
        FBModule.Instance.Invite();
    }

    public void OnCloseClicked()
    {
        Hide();
    }
}
