/*
 * Pushes rigidbodies hit by hose particles along each particle's velocity and tells the struck
 * object to extinguish itself.
 */
using UnityEngine;

public class WaterHoseParticles : MonoBehaviour
{
	public static float lastSoundTime;
	public float force = 1f;
	private ParticleCollisionEvent[] collisionEvents = new ParticleCollisionEvent[16];
	
	void OnParticleCollision(GameObject other)
	{
		int safeLength = GetComponent<ParticleSystem>().GetSafeCollisionEventSize();
		// Grows the reused event buffer when more collisions are pending than it holds, so none
		// are dropped.
		if (collisionEvents.Length < safeLength)
		{
			collisionEvents = new ParticleCollisionEvent[safeLength];
		}
		int numCollisionEvents = GetComponent<ParticleSystem>().GetCollisionEvents(other, collisionEvents);
		for (int i = 0; i < numCollisionEvents; i++)
		{
			// The time is static, so this 0.2-second throttle is shared by every hose.
			if (Time.time > lastSoundTime + 0.2f) {
				lastSoundTime = Time.time;
			}
			Collider collider = collisionEvents[i].collider;
			if (collider.attachedRigidbody != null)
			{	
				Vector3 velo = collisionEvents[i].velocity;
				collider.attachedRigidbody.AddForce(velo * force, ForceMode.Impulse);
			}
			
			// Sent once per collision event; objects without an Extinguish method are ignored.
			other.BroadcastMessage("Extinguish", null, SendMessageOptions.DontRequireReceiver);
		}
	}
}
