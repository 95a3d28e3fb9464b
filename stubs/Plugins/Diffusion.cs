// Stand-in for the Diffusion native sharing plug-in's component: ShareCamera holds a reference to
// one and calls none of its members, so it is an empty component here.
using UnityEngine;

public class Diffusion : MonoBehaviour
{
}
