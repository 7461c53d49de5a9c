// Stand-in for the vehicle physics package's Skidmarks (on "Skidmarks"): only its enabled flag is used.
using UnityEngine;

// Nothing is drawn: there is no screen, so the marks have nowhere to go.
public class Skidmarks : MonoBehaviour
{
}
