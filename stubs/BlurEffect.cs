// Stand-in for the blur image effect on the camera: a renderer's part, not rebuilt. The game only
// turns it on and off.
using UnityEngine;

public class BlurEffect : MonoBehaviour
{
}
