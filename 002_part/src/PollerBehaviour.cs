using UnityEngine;

public class PollerBehaviour : MonoBehaviour {
	
	// Use this for initialization
	void Start () 
	{
		// Hides the capsule only visually; its collider and the object stay active.
		transform.Find("Capsule").renderer.enabled = false;
		
	}
	
}
