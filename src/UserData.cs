using UnityEngine;

/// <summary>
/// The user's type for ads, notifications and analytics, saved in DAO.UserType; it only rises:
/// engaged by play time (settings EngagedBMinutes, EngagedAMinutes), paying after a purchase.
/// Also holds the user's picture for the stats screen.
/// </summary>
public class UserData : MonoBehaviour
{
    /// <summary>
    /// In rank order: Ads compares types by their order here.
    /// </summary>
    public enum UserType
    {
        NEW_USER,
        ENGAGED_B,
        ENGAGED_A,
        PAYING_USER
    }

    public static UserData Instance;

    public UserType userType;
    public Texture2D UserImageTexture;

    void Awake()
    {
        Instance = this;
        userType = (UserType)DAO.UserType;
    }

    public static void UpdateUserType(UserType type)
    {
        if (type <= Instance.userType)
            return;

        Instance.userType = type;
        DAO.UserType = (int)type;
        DAO.Instance.LOCAL.SaveAll(true);
    }

    /// <summary>
    /// Raises the type by the play time so far.
    /// </summary>
    public void CheckEngagement()
    {
        if (DAO.PlayTimeInMinutes >= DAO.Settings.EngagedAMinutes)
            UpdateUserType(UserType.ENGAGED_A);
        else if (DAO.PlayTimeInMinutes >= DAO.Settings.EngagedBMinutes)
            UpdateUserType(UserType.ENGAGED_B);
    }
}
