using UnityEngine;

public class Buffer : MonoBehaviour {

	// Update is called once per frame
	void Update () {

		// Clears colour and depth to black every frame.
		GL.Clear(true, true, Color.black);
	}
}
