// Stand-in for the BloomFlares image effect (not the effect): a behaviour that draws nothing.
using UnityEngine;

/// <summary>
/// Stand-in for the BloomFlares image effect on the overlay camera. UnityCamera.Init only enables
/// or disables it; nothing is drawn.
/// </summary>
public class BloomFlares : MonoBehaviour {
}
