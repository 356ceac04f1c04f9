/*
 * Holds the player's shared boat state: wind, sail sizes and angles, steering and throttle,
 * berthing flags and a list of EventMessage records. setWindValues turns a wind heading in degrees
 * into a flat unit vector and stores it next to the raw values. swapShips and reset replace the
 * object tagged Player with a prefab chosen by currentShip, then broadcast shipSwapped to
 * RootObject, WeatherSystem and the new boat so they look it up again. Awake creates the event
 * list before Start sets the sail and control defaults.
 */
using UnityEngine;
using System.Collections;

public struct EventMessage
{
	public float EventTime;
	public string DetailMessage;
	public LogEventType Type;
	public Vector2 Pos;
	
	public EventMessage (float etime, string DMI, LogEventType logetype, Vector2 pos)
	{
		EventTime = etime;
		DetailMessage = DMI;
		Type = logetype;
		Pos = pos;
	}
}


public class Player : MonoBehaviour {
	
	//Player currentView
	public PlayerViews currentView;
	public PlayershipType currentShip;
	
	//current Windstuff
	public float currentTrueGlobalWinddirection;
	public Vector2 currentTrueGlobalWinddirectionVector;
	public float currentWindpower;
	
	//ShipsStuff
	public float currentmainSailSize;
	public float currentforeSailSize;
	public float currentmainSailAngle;
	public float currentforeSailAngle;
	public float steerFactor;
	public float throttleFactor;
	
	public bool areFendersFixed;
	public bool isBerthed;
	
	// event log data
	public ArrayList EventMessages;
	
	void Start () 
	{
		currentmainSailSize = 0.5f;
		currentforeSailSize = 0.5f;
		currentmainSailAngle = 0.0f;
		currentforeSailAngle = 20.0f;
		steerFactor = 0.0f;
		throttleFactor = 0.0f;
		currentTrueGlobalWinddirection = 0;
		isBerthed = false;
		areFendersFixed=false;
	}
	
	/// <summary>
	/// Runs before Start, so EventMessages exists before any other script's Start can add to it.
	/// </summary>
	void Awake()
	{
		EventMessages = new ArrayList();
	}	
	
	public void setWindValues (float windRot, float windPow)
	{
		// Rotates Vector3.forward about the up axis by windRot degrees; for example 90 gives
		// (1,0,0), which is stored as (1,0) with x and z as the 2D components.
		Quaternion windrotation = Quaternion.AngleAxis(windRot,Vector3.up);
		Vector3 currentTrueGlobalWinddirectionVector3 = windrotation*Vector3.forward;
		currentTrueGlobalWinddirectionVector3.y = 0;
		currentTrueGlobalWinddirectionVector3 = currentTrueGlobalWinddirectionVector3.normalized;
		Vector2 tmpwindvector2 = new Vector2(currentTrueGlobalWinddirectionVector3.x,currentTrueGlobalWinddirectionVector3.z);
		currentTrueGlobalWinddirection = windRot;
		currentTrueGlobalWinddirectionVector = tmpwindvector2;
		currentWindpower = windPow;
	}
	
	public void swapShips()
	{
		GameObject tmpPlayerPrefab = (GameObject)GameObject.FindWithTag("Player");
		// Deactivated first, as in reset, so the tag search below finds the new boat and not the
		// old one, whose Destroy waits for the end of the frame.
		tmpPlayerPrefab.active = false;
		Vector3 pos = tmpPlayerPrefab.transform.position;
		// Only the motorboat and the sailing boat toggle; for any other currentShip nothing is
		// destroyed or created, but the broadcasts below still run.
		if (currentShip == PlayershipType.Bert450_Motorboot)
		{
			Destroy(tmpPlayerPrefab);
			Instantiate(Resources.Load("Prefabs/Segel_Boot"), pos, Quaternion.identity);
			currentShip = PlayershipType.Segler;
		} 
		else
		{
			if (currentShip == PlayershipType.Segler)
			{
				Destroy(tmpPlayerPrefab);
				Instantiate(Resources.Load("Prefabs/Bert450_Boot"), pos, Quaternion.identity);
				currentShip = PlayershipType.Bert450_Motorboot;
			}
		}
		//Broadcast Messages to affected scripts
		GameObject.Find("RootObject").BroadcastMessage("shipSwapped");
		GameObject.Find("WeatherSystem").BroadcastMessage("shipSwapped");
		GameObject.FindWithTag("Player").BroadcastMessage("shipSwapped");
	}
	
	public void reset (bool checkPointMode, Vector3 pos, Quaternion startRot)
	{
		GameObject tmpPlayerPrefab = GameObject.FindWithTag("Player");
		tmpPlayerPrefab.active = false;
		Vector3 posi = tmpPlayerPrefab.transform.position;
		// Without checkpoint mode the boat is rebuilt where it stood, though startRot still sets
		// its heading.
		if (checkPointMode == true)
		{
			posi = pos;
		}
		// Unlike swapShips, the same ship type is recreated, so currentShip stays unchanged.
		if (currentShip == PlayershipType.Bert450_Motorboot)
		{
			Destroy(tmpPlayerPrefab);
			Instantiate(Resources.Load("Prefabs/Bert450_Boot"), posi, startRot);
		} 
		else
		{
			if (currentShip == PlayershipType.Segler)
			{
				Destroy(tmpPlayerPrefab);
				Instantiate(Resources.Load("Prefabs/Segel_Boot"), posi, startRot);
			}
		}
		//Broadcast Messages to affected scripts
		GameObject.Find("RootObject").BroadcastMessage("shipSwapped");
		GameObject.Find("WeatherSystem").BroadcastMessage("shipSwapped");
		GameObject.FindWithTag("Player").BroadcastMessage("shipSwapped");
	}
}
