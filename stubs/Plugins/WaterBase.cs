// Stand-in for Standard Assets' WaterBase component (global namespace, as the curved-world water
// scripts name it): only the shared water material that SpecularLighting writes to.
using UnityEngine;

public class WaterBase : MonoBehaviour
{
    public Material sharedMaterial;
}
