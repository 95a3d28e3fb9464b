using UnityEngine;

/// <summary>
/// On each cup item of the stats screen: the yellow mask covers the cup until it is completed.
/// </summary>
public class CupCompleted : MonoBehaviour
{
    public GameObject yellowMask;
}
