/*
 * Replays a child effect hierarchy on a fixed interval by switching every object under it off and
 * back on.
 */
using UnityEngine;

public class ExplosionDemoReactivator : MonoBehaviour 
{

	public float TimeDelayToReactivate=3;

	//Reactivate prefab after some delay
	void Start () 
	{
		// Fires at once, then repeats; the interval is read only here, so later edits have no
		// effect.
		InvokeRepeating("Reactivate", 0, TimeDelayToReactivate);
	}
	
	//Reactivate children particle systems
	void Reactivate ()
	{
		Transform[] children = GetComponentsInChildren<Transform>();
		foreach (var child in children)
		{
			child.gameObject.SetActive(false);
			child.gameObject.SetActive(true);
		}
	}
}
