/*
 * Freezes the game by setting Time.timeScale to zero.
 */
using UnityEngine;

public class Trigger : MonoBehaviour {

	public void ScaleStop()
	{
		Time.timeScale = 0f;
	}
	
}
