using UnityEngine;

/// <summary>
/// Pulls bodies toward this transform with Magnitude; a negative Magnitude pushes them away.
/// </summary>
public class PointForce : ForceGenerator {

    public float Magnitude = 1;
    public FalloffModes FalloffMode = FalloffModes.None;
    public float FalloffMin = 0;
    public float FalloffMax = 1;

    /// <summary>
    /// None keeps the full force everywhere. MinMax keeps it inside FalloffMin and fades it linearly to
    /// nothing at FalloffMax. ExponentialDecay scales it by e^-distance.
    /// </summary>
    public override Vector3 GetForce(Vector3 position) {
        Vector3 offset = transform.position - position;
        float distance = offset.magnitude;
        float falloff = 1;
        if (FalloffMode == FalloffModes.MinMax) {
            falloff = 1 - Mathf.Clamp01((distance - FalloffMin) / (FalloffMax - FalloffMin));
        } else if (FalloffMode == FalloffModes.ExponentialDecay) {
            falloff = (float)System.Math.Exp(-distance);
        }
        return offset.normalized * Magnitude * falloff;
    }
}
