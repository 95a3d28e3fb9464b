using UnityEngine;

/// <summary>
/// Build switches, set in the inspector of the GameContainer prefab: DEBUG turns the modules' logs
/// on, LOAD_DATA_FROM_LOCAL_SERVER makes DAO and Ads read their data from the local server.
/// </summary>
public class AppSettings : MonoBehaviour
{
    public static AppSettings _;

    public bool DEBUG;
    public bool LOAD_DATA_FROM_LOCAL_SERVER;

    void Awake()
    {
        _ = this;
        // A debug build's hidden console offers the staging and live servers instead of the credits.
        cr_handler.IsDebug = DEBUG;
    }
}
