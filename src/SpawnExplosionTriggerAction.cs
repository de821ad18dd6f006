/*
 * Builds a short-lived point force at SpawnPoint that acts on the listed rigidbodies and fades to
 * nothing over Duration seconds. ExecuteAction creates a new GameObject carrying a ForceManager
 * and a PointForce, wires the force, the rigidbodies and empty mask arrays into the manager, and
 * starts the timer. Update then recomputes the force's magnitude each frame.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Physics Tool Bag/Force Trigger Actions/Spawn Explosion Trigger Action")]
public class SpawnExplosionTriggerAction : TriggerAction{
    
    public Transform SpawnPoint;
    public float Magnitude = 50;
    public float Duration = 0.2f;
    public Rigidbody[] Rigidbodies;
    public Transform[] RigidbodyTransforms;
    public float StartDistance = 1;
    public float EndDistance = 5;

    private bool spawned;
    private float spawnTime;
    private GameObject triggerForceObject;
    private ForceManager triggerForceManager;
    private PointForce triggerForce;

    public void Awake() {
        if (Rigidbodies == null) {
            Rigidbodies = new Rigidbody[0];
        }
    }

    public void Update() {
        if (spawned) {
            float lerp = (Time.time - spawnTime) / Duration;
            // Negated and faded on a squared curve, so it drops slowly at first: with Magnitude 50
            // and Duration 0.2, lerp is 0.5 at 0.1 s and the force is -(50 - 50 * 0.25) = -37.5.
            triggerForce.Magnitude = -Mathf.Lerp(Magnitude, 0, lerp * lerp);
            // The temporary force object is removed once Duration has passed. A new ExecuteAction
            // call while one is still running removes the earlier object first.
            if (lerp >= 1) {
                Destroy(triggerForceObject);
                spawned = false;
            }
        }
    }

    public override void ExecuteAction(float amount = 1.0f) {
        if (spawned) {
            Destroy(triggerForceObject);
        }
        triggerForceObject = new GameObject();
        triggerForceManager = triggerForceObject.AddComponent<ForceManager>();
        triggerForce = triggerForceObject.AddComponent<PointForce>();
        triggerForce.transform.position = SpawnPoint.position;
        triggerForceManager.ForceGenerators = new ForceGenerator[1] { triggerForce };
        triggerForceManager.ForceGeneratorTransforms = new Transform[1] { triggerForceObject.transform };
        triggerForceManager.Rigidbodies = Rigidbodies;
        triggerForceManager.RigidbodyTransforms = RigidbodyTransforms;
        triggerForceManager.ForceMasks = new ForceMask[0];
        triggerForceManager.ForceMaskTransforms = new Transform[0];

        triggerForce.FalloffMode = FalloffModes.MinMax;
        triggerForce.FalloffMin = StartDistance;
        triggerForce.FalloffMax = EndDistance;
        // Matches the value Update computes at lerp 0.
        triggerForce.Magnitude = -Magnitude;
        spawnTime = Time.time;
        spawned = true;
    }
}
