using UnityEngine;

/// <summary>
/// On the GameContainer: holds the scene load that waits behind the scene transition.
/// GameManager.SwitchState starts it with activation held back; AnimationEvents lets it in once
/// the transition cover is fully shown.
/// </summary>
public class UIManager : MonoBehaviour
{
    public static AsyncOperation asyncLeveLoad;

    /// <summary>
    /// Once its scene is in, the load is dropped, so a later transition without a load (a data
    /// reload) finds none.
    /// </summary>
    void OnLevelWasLoaded(int level)
    {
        asyncLeveLoad = null;
    }
}
