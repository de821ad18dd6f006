using System.Linq;
using UnityEngine;

/// <summary>
/// Applies the forces of its generators to its bodies. The transform and mask lists are kept beside
/// them; the generators and bodies give their own positions.
/// </summary>
public class ForceManager : MonoBehaviour {

    public ForceGenerator[] ForceGenerators;
    public Transform[] ForceGeneratorTransforms;
    public Rigidbody[] Rigidbodies;
    public Transform[] RigidbodyTransforms;
    public ForceMask[] ForceMasks;
    public Transform[] ForceMaskTransforms;

    /// <summary>
    /// Each physics step every enabled generator pushes every listed body that still exists.
    /// </summary>
    void FixedUpdate() {
        foreach (ForceGenerator generator in ForceGenerators) {
            if (generator == null || !generator.enabled) {
                continue;
            }
            foreach (Rigidbody body in Rigidbodies) {
                if (body != null) {
                    body.AddForce(generator.GetForce(body.transform.position), ForceMode.Force);
                }
            }
        }
    }

    /// <summary>
    /// Takes the body and its transform off the lists. New arrays are made, because the lists may be
    /// shared with the component that set them.
    /// </summary>
    public void RemoveRigidBody(Rigidbody body) {
        Rigidbodies = Rigidbodies.Where(b => b != body).ToArray();
        RigidbodyTransforms = RigidbodyTransforms.Where(t => t != body.transform).ToArray();
    }
}
