/*
 * When the player's collider enters this trigger, AdvanceCheckpoint goes to the object tagged
 * MissionObject if one exists, and otherwise to RootObject.
 */
using UnityEngine;

public class CheckpointBehaviour : MonoBehaviour {


	private GameObject rootObject = null;
	private Collider target = null;
	private PlayStateGUI PSGUI;

	void Start()
	{
		target = GameObject.FindWithTag("Player").collider;
		rootObject = GameObject.Find("RootObject");
		PSGUI = rootObject.GetComponent(typeof(PlayStateGUI)) as PlayStateGUI;
	}

	void OnTriggerEnter(Collider col)
	{
		// Looked up again on every entry, so a replaced player object still matches.
		target = GameObject.FindWithTag("Player").collider;
		Debug.Log("Trigger entered");
		if(col == target)
		{
			// normal course
			if(GameObject.FindWithTag("MissionObject")==null)
			{
				rootObject.SendMessage("AdvanceCheckpoint");			
			} // mission course
			else {			
				GameObject.FindWithTag("MissionObject").SendMessage("AdvanceCheckpoint");
			}
		}
	}
	
}
