/*
 * Adds the inherited color volume to the component menu and requires a BoxCollider on the object.
 */
using UnityEngine;

[AddComponentMenu("Image Effects/Amplify Color Volume"), RequireComponent(typeof(BoxCollider))]
public class AmplifyColorVolume : AmplifyColorVolumeBase
{
}
