/*
 * Adds the inherited color image effect to the component menu, running in edit mode too.
 */
using UnityEngine;

[ExecuteInEditMode]
[ImageEffectTransformsToLDR]
[AddComponentMenu("Image Effects/Amplify Color")]
public sealed class AmplifyColorEffect : AmplifyColorBase
{
}
