// Stand-in for the Amplify Color grading effect: the camera effect and the volumes that blend it.
// Nothing is graded here; the game's components only derive from these.
using UnityEngine;

public class AmplifyColorBase : MonoBehaviour
{
}

public class AmplifyColorVolumeBase : MonoBehaviour
{
}
