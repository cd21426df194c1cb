// Stand-in for Unity's Standard Assets image effect Vignetting: a camera behaviour the scripts switch on and off
// (enabled); nothing is drawn.
using UnityEngine;

public class Vignetting : MonoBehaviour
{
}
