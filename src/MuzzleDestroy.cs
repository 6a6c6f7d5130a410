/*
 * Destroys its own object once the accumulated time, starting from the inspector value, passes 0.3
 * seconds.
 */
using UnityEngine;

public class MuzzleDestroy : MonoBehaviour 
{
	public float time;
	void Update () 
	{
		time = time + Time.deltaTime;
		if(time > 0.3)
		{
			Destroy(this.gameObject);
		}
	}
}
