/*
 * When the player's collider enters this trigger, the parent object is sent AdvanceCheckpoint,
 * which advances the mission it carries.
 */
using UnityEngine;

public class MissionCheckpointBehaviour : MonoBehaviour
{
	GameObject rootObject;
	Collider target;
	PlayStateGUI PSGUI;
	
	void Start()
	{
		target = GameObject.FindWithTag("Player").collider;
		rootObject = GameObject.Find("RootObject");
		PSGUI = rootObject.GetComponent(typeof(PlayStateGUI)) as PlayStateGUI;
	}
	
	void OnTriggerEnter (Collider col){
		if(col == target){
			transform.parent.SendMessage("AdvanceCheckpoint");
		}
	}
}
