/*
 * Disables itself the first time a collider tagged Player enters its trigger, so later entries are
 * ignored.
 */
using UnityEngine;

public class PseudoWorldSection : MonoBehaviour
{
    public enum SectionTypes { G5, G3, G3T5, G5T3, G5B2, G3B2, G5B4, G5U, G5D, G3D, G3U, G5TR, G5TL, G3TR, G3TL, G5T, G3T };

    public SectionTypes type;

    void OnTriggerEnter(Collider col)
    {
        if (!enabled) return;
        if (!col.gameObject.tag.Equals("Player")) return;
        enabled = false;
    }



}
