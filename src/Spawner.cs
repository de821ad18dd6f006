/*
 * Places numObjToSpawn copies of the prefab one at a time at random points in a circle around
 * spawnCenter, retrying for up to four seconds to find a spot clear of colliders on
 * checkCollisionOnLayer. Copies are named from 1 upward and parented to this object; ResetSpawn
 * stops spawning and sends Reset to the children.
 */
using UnityEngine;
using System.Collections;
using System.Diagnostics;

public class Spawner : IZSingleton<Spawner>
{
	public GameObject prefab;
	public Transform spawnCenter;
	public LayerMask checkCollisionOnLayer;
	
	public bool spawnOnStart = true;
	
	public int numObjToSpawn;
	
	public float spawnCircleRadius = 10f;
	public float scaleFactor = 0.2f;
	public float waitForNextSpawn = 0.2f;
	
	private float prefabRadius;
	
	void Start()
	{
		
		// The prefab's largest bounds dimension serves as the clearance radius for the overlap
		// test.
		prefabRadius = Mathf.Max(prefab.GetComponent<Renderer>().bounds.size.x, prefab.GetComponent<Renderer>().bounds.size.y);
		prefabRadius = Mathf.Max(prefabRadius, prefab.GetComponent<Renderer>().bounds.size.z);
		
		if (spawnOnStart)
			Spawn(numObjToSpawn);
	}
	
	public void Spawn(int numObjToSpawn)
	{
		// Calling Spawn again cancels any spawn still in progress before starting anew.
		StopAllCoroutines();
		StartCoroutine(SpawnCoroutine(numObjToSpawn));
	}
	
	IEnumerator SpawnCoroutine(int numObjToSpawn)
	{
		int counter = 0;
		while(counter < numObjToSpawn)
		{
			Stopwatch s = Stopwatch.StartNew();
			Vector3 targetPosition;
			Collider[] checkResult;
			do
			{
				Vector2 myPosition = Random.insideUnitCircle*spawnCircleRadius;
				// The circle point, raised by this spawner's height, is where the copy will stand.
				targetPosition = spawnCenter.position + new Vector3(myPosition.x, transform.position.y, myPosition.y);
				checkResult = Physics.OverlapSphere(targetPosition, prefabRadius, checkCollisionOnLayer);
				
			}while(checkResult.Length > 0 && s.ElapsedMilliseconds < 4000);
			
			var go = Instantiate(prefab, targetPosition, Quaternion.identity) as GameObject;
			go.name = (counter+1).ToString();
			go.transform.parent = this.transform;
			
			go.transform.localScale = Vector3.one*scaleFactor;
			
			s.Stop();
			// ElapsedMilliseconds/1000 is integer division, so less than a second of searching
			// counts as 0 and the full wait applies.
			if (s.ElapsedMilliseconds/1000 < waitForNextSpawn)
				yield return new WaitForSeconds(waitForNextSpawn - (s.ElapsedMilliseconds/1000));
			else
				yield return null;
			
			++counter;
		}
	}
	
	public void ResetSpawn()
	{
		StopAllCoroutines();
		// Reaches every component under this object with a Reset method, such as MoveUV; none is
		// required.
		BroadcastMessage("Reset", SendMessageOptions.DontRequireReceiver);
	}
}
