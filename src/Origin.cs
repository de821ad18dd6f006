/*
 * Runs a level-driven visual effect through a child UV scroller and rotator, which start disabled
 * and turn on at level 1. Each NextLevel call compounds scroll rate, spin and alpha. At level 6 it
 * dissolves, hides and later deactivates the object. Reset restores the captured parent, position
 * and dissolve state.
 */
using System.Collections;
using UnityEngine;

public class Origin : MonoBehaviour
{
	public MoveUV moveUVScript;

	public Rotate rotateScript;

	private float t;

	private float randomTime;

	private bool isTornado;

	private Transform parent;

	private Vector3 startPosition;

	private void Start()
	{
		parent = base.transform.parent;
		// Captured once in Start; Reset returns here, so Start must run before Reset.
		startPosition = base.transform.position;
		if (moveUVScript == null)
		{
			moveUVScript = GetComponentInChildren<MoveUV>();
		}
		if (rotateScript == null)
		{
			rotateScript = GetComponentInChildren<Rotate>();
		}
		moveUVScript.enabled = false;
		rotateScript.enabled = false;
	}

	public void Reset()
	{
		StopAllCoroutines();
		moveUVScript.Reset();
		rotateScript.Reset();
		t = 0f;
		randomTime = 0f;
		isTornado = false;
		base.transform.parent = parent;
		base.transform.position = startPosition;
		base.transform.localRotation = Quaternion.Euler(90f, 0f, 0f);
		DissolveObject component = GetComponent<DissolveObject>();
		component.DissolveObj(component.valueAtStart, 1f);
	}

	public void NextLevel(float level)
	{
		if (level == 1f)
		{
			moveUVScript.enabled = true;
			rotateScript.enabled = true;
		}
		// Compounds per call: level 1 divides by 0.6 (divisor grows about 1.67×), level 2 by 1.2,
		// level 3 by 1.8.
		moveUVScript.offsetDivisor /= level * 0.6f;
		if (level == 6f)
		{
			isTornado = true;
			GetComponent<DissolveObject>().DissolveObj(1f, 2f);
			moveUVScript.renderColor = new Color(moveUVScript.renderColor.r, moveUVScript.renderColor.g, moveUVScript.renderColor.b, 0f);
			StartCoroutine(DeactivateAfter(7f));
			rotateScript.speed += level * 4f;
			return;
		}
		// Also compounds: level 2 multiplies speed by 1.5, level 3 by 2.25.
		rotateScript.speed *= level * 0.75f;
		// Alpha rises by 0.125 per level, so level 2 adds 0.25.
		moveUVScript.renderColor = new Color(moveUVScript.renderColor.r, moveUVScript.renderColor.g, moveUVScript.renderColor.b, moveUVScript.renderColor.a + 0.25f * level / 2f);
	}

	private IEnumerator DeactivateAfter(float afterT)
	{
		yield return new WaitForSeconds(afterT / 2f);
		moveUVScript.renderColor = new Color(moveUVScript.renderColor.r, moveUVScript.renderColor.g, moveUVScript.renderColor.b, 0f);
		yield return new WaitForSeconds(afterT / 2f);
		// With afterT 7, alpha is zeroed at 3.5 s and both objects deactivate at 7 s.
		moveUVScript.gameObject.SetActive(false);
		base.gameObject.SetActive(false);
	}

	public void Stop()
	{
		// Only Reset stops a pending DeactivateAfter; Stop leaves it running.
		isTornado = false;
		moveUVScript.renderColor = new Color(moveUVScript.renderColor.r, moveUVScript.renderColor.g, moveUVScript.renderColor.b, 0f);
		rotateScript.speed = 0f;
	}
}
