/*
 * Moves an object toward the point where a touch ray hits tapOnLayer, either through its Rigidbody
 * or by setting its transform. It exposes distance, speed and state to a manager. While a finger
 * is down, the target is re-picked every frame, so dragging steers. ExternalDriven sends the
 * object to a given point at an overridden speed and ignores touches meanwhile. On arrival the old
 * maxSpeed comes back, and movement stays disabled until EnableMovement is called.
 */
using UnityEngine;

public class TapToMoveSimple : MonoBehaviour {

    public LayerMask tapOnLayer;
    private Vector3 distanceFromTarget;
    private float _speed;

    //added
    public float stopMovingMagnitude = 1.0f;
    public float maxSpeed= 2.0f;
    public float stepPerSpeedMultiplier = 10.0f;
    public float acceleration = 2.0f;
    public float deceleration = 2.0f;
    public float dampingRotation = 1.0f;
    public bool isRigidbodyDriven=true;
    //end

    private bool enableMovement= true;
    private bool isMoving;
    private Vector3 target;
    private bool isExternalDriven=false;
    private float restoreMaxSpeed;

    //properties for manager
    public Vector3 DistanceFromTarget {
        get { return distanceFromTarget; }
    }
    public float speed {
        get { return _speed; }
    }
    public bool IsMoving {
        get { return isMoving; }
    }
    public bool IsEnabledMovement {
        get { return enableMovement; }
    }

    // Use this for initialization
    void Awake () {
        target= transform.position;

        // Without a Rigidbody the transform path is used instead, so MovePosition is never called
        // on a missing component.
        if(!this.GetComponent<Rigidbody>() && isRigidbodyDriven == true) {
            isRigidbodyDriven=false;
            Debug.LogError("RigidBody not found on " + this.name + "! isRigidbodyDriven set to false.");
        }
    }

    // Update is called once per frame
    void Update () {
        if(enableMovement) {
            if(!isExternalDriven) {
                if(Input.touchCount>0) {
                    // Began, Moved and Stationary all retarget, so a held finger keeps re-aiming;
                    // Ended and Canceled do not.
                    if(Input.touches[0].phase==TouchPhase.Began ||
                       Input.touches[0].phase==TouchPhase.Moved ||
                       Input.touches[0].phase==TouchPhase.Stationary) {
                        OnTouchDown(Input.touches[0].position);
                    }
                }
            }

            distanceFromTarget= target-transform.position;
            // Speed falls with distance, and the lerp fraction below multiplies it by that
            // distance again. So each step covers about deltaTime*maxSpeed*stepPerSpeedMultiplier:
            // with 2 and 10, roughly 20 units per second until the fraction reaches 1.
            _speed= maxSpeed/distanceFromTarget.magnitude;

            if(isMoving) {
                MoveToTarget(target);
            }
        }

    }

    void MoveToTarget(Vector3 targetPoint) {
        if(isRigidbodyDriven==true) {
            transform.GetComponent<Rigidbody>().MovePosition(Vector3.Lerp(transform.position, 
                                                                  targetPoint, 
                                                                  Time.deltaTime*_speed*stepPerSpeedMultiplier));
        }
        else {
            // The target is faced at the object's own height, so it turns level.
            Vector3 offs = new Vector3(targetPoint.x, transform.position.y, targetPoint.z);
            Quaternion newRotation= Quaternion.LookRotation(offs-transform.position);
            // The turn rate also scales with _speed, so turning quickens as the target nears.
            transform.rotation= Quaternion.Slerp(transform.rotation, newRotation, Time.deltaTime*_speed*dampingRotation);

            transform.position = Vector3.Lerp(transform.position,
                                              targetPoint,
                                              Time.deltaTime*_speed*stepPerSpeedMultiplier);
        }

        // This uses the distance measured in Update before this frame's step, so arrival registers
        // one frame after the object comes within stopMovingMagnitude.
        if(distanceFromTarget.magnitude<=stopMovingMagnitude) {
            if(DistanceFromTarget.magnitude>=0.0f) {
                if(isExternalDriven==true) {
                    isExternalDriven=false;
                    enableMovement=false;
                    maxSpeed=restoreMaxSpeed;
                }
                StopMoving();
			}
		}
	}

    void OnTouchDown(Vector3 touch) {
        Ray ray= Camera.main.ScreenPointToRay(touch);
        RaycastHit hit;

        if(Physics.Raycast(ray, out hit, Mathf.Infinity, tapOnLayer)) {
            target = hit.point;
            isMoving=true;
        }
    }

    //methods for TapToMoveManager
    public void StopMoving() {
        isMoving=false;
        // Retargets onto the current position so no leftover target pulls the object on later
        // frames.
        target= transform.position;
        distanceFromTarget= Vector3.zero;
        _speed=0.0f;
    }

    public void EnableMovement() {
        enableMovement=true;
    }

    public void DisableMovement() {
        enableMovement=false;
        // isMoving is left as it was; only the target and the readouts are reset.
        distanceFromTarget=Vector3.zero;
        target= transform.position;
        _speed=0.0f;
    }

    public void ExternalDriven(Vector3 destination, float speedOverride) {
        // maxSpeed is saved on the first drive and restored only on arrival.
        if(!isExternalDriven) restoreMaxSpeed= maxSpeed;
        isExternalDriven=true;
        enableMovement=true;
        target=destination;
        isMoving=true;
        maxSpeed=speedOverride;
    }
}
