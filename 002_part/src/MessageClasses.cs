using UnityEngine;

using System.Xml.Serialization;


public class LevelLimitBehaviour: MonoBehaviour
{
	PlayStateGUI PSGUI;
	Collider target;
	
	void Start(){
		PSGUI = GameObject.Find("RootObject").GetComponent(typeof(PlayStateGUI)) as PlayStateGUI;
		if(GameObject.FindWithTag("Player") != null) //the player ship may be created later, OnCollisionStay looks it up then
			target = GameObject.FindWithTag("Player").collider;
	}
	
	/// <summary>
	/// Logs the message on every physics step while the player stays in contact, not once per
	/// touch.
	/// </summary>
	void OnCollisionStay (Collision collisionInfo){
		// Looked up again when missing because the player ship may be created after Start.
		if(target == null){
			target = GameObject.FindWithTag("Player").collider;
		}
			
		if(collisionInfo.collider == target){
			PSGUI.LogMessage(PSGUI.getGUIText(111));
		}
	}
}
public class Values2Pass
{
/// <summary>
/// Filled by the menu and carried across scene loads by LoadingScreenBehaviour.
/// </summary>
public int trafficDensity; // share across modules (traffic & weather)
public float dayTime; // share across module (time of day & weather)
public float rainDensity; // weather value
public float fogDensity; // weather value
public float windPower; // weather and ship value
public float windDirection; // pass to weather module
public PlayershipType shipType; // simply pass this value to ship module
public System.Collections.ArrayList waypoints; // pass to Traffic module
public int selectedLevelIndex; // menubutton-click value
}
