using UnityEngine;

/// <summary>
/// One seat of the locker-room bench.
/// </summary>
public class CellOrginaizer : MonoBehaviour
{
    public int cellNumber;
    public GameObject ledgentStarsFX;
}
