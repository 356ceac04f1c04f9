using UnityEngine;

public class TurnCameraScript : MonoBehaviour {

	
	// Update is called once per frame
	void Update () {		
		// Turns 0.1 degree per frame, so speed depends on frame rate: 6 degrees per second at 60
		// fps.
		transform.Rotate(new Vector3(0.0f,.1f, 0.0f));
	}
	
	
}
