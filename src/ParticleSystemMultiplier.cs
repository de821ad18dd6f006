using UnityEngine;

/// <summary>
/// Multiply the starting size, speed, and lifetime of a particle system.
/// </summary>
public class ParticleSystemMultiplier : MonoBehaviour
{
	public float multiplier = 1f;

	void Start()
	{
		ParticleSystem[] systems = GetComponentsInChildren<ParticleSystem>();
		foreach (ParticleSystem system in systems)
		{
			system.startSize *= multiplier;
			system.startSpeed *= multiplier;
			// Lifetime grows half as much as size and speed: Lerp(3, 1, 0.5) is 2, so a multiplier
			// of 3 doubles it.
			system.startLifetime *= Mathf.Lerp(multiplier, 1f, 0.5f);
			system.Clear();
			system.Play();
		}
	}
}
