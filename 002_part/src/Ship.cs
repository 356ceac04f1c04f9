using UnityEngine;
using System;

/// <summary>
/// Base for drivable boats; subclasses supply the views, input handling and visibility.
/// </summary>
public abstract class Ship : MonoBehaviour
{
	//Ship
	protected Transform myTransform; 								//Stores the Transform of the Object
	protected Rigidbody myRigidbody;								//Stores the Rigidbody of the Object
	public float motor;												//Stores the Factor by which the Motor of the Object is currently powered. Between 0-1
	public float steer; 											// Stores the Factor by which the Motor of the Object is currently steering. Between 0-1	
	
	protected Player _Player;										// Holds the Player Script Object
	
	
	protected Vector3 initialPosition;
	
	//Camera Controll
	protected float xAxis;
	protected float yAxis;
	protected float mouseViewX;
	protected float mouseViewY;
	
	//CheckpointArrow
	protected bool checkpointMode;
	protected Vector3 target;
	protected Transform checkpointArrow;
	
	//Follow
	protected float distance;
	
	public abstract void showMainView();
	public abstract void showHelicopterView();
	public abstract void processInput();
	protected abstract void showShip(bool val);
	
	//Methods
	
	//Called on Start
	public void Start() {	
		
		// Adds a Rigidbody when missing, so myRigidbody is set for subclasses.
		if(!rigidbody){															// Check if Rigidbody exist
			gameObject.AddComponent(typeof(Rigidbody));							// Add Rigidbody if not.
		}
		
		myTransform = transform;												// Store Transform
		myRigidbody = rigidbody;												// Store Rigidbody
		motor = 0.0f;															// Defaults Motor to 0
		steer = 0.0f;															// Defaults Steer to 0
		
		//Camera Temp Values
		xAxis = 0.0f;
		yAxis = 0.0f;
		mouseViewX =0;
		mouseViewY=0;
		distance=20f;
		
		// Needs an object named PlayerObject with a Player component.
		_Player=GameObject.Find("PlayerObject").GetComponent(typeof(Player)) as Player;					//Holt Player Script
		
		checkpointMode=false;
		
	}
	
	//Sets current throtteling
	public void setThrottle(float pMotor) {				
		// Throttle and steering live on Player; the wheel and lever scripts read them from there
		// every frame.
		_Player.throttleFactor=pMotor;
	}
	
	//Sets current steering
	public void setSteer(float pSteer) {							
		// The rudder pointer turns by the steer field times 90 degrees; steer 0.5 gives -45 about
		// Z.
		_Player.steerFactor = pSteer;
		//Fenster-GUI: Ruderzeiger rotieren
		GameObject.Find("Ruderzeiger").transform.localRotation=Quaternion.Euler(42, 0, (-steer)*(90));		
	}
	
	//Since Vector3.Angle has no negetive values
	public float ClampAngle(float angle,float min, float max) {
		// Wraps by only one turn: -400 becomes -40 before clamping, while -800 stays below -360.
		if (angle < -360F)
			angle += 360F;
		if (angle > 360F)
			angle -= 360F;
		return Mathf.Clamp (angle, min, max);
	}
	
	public void setCheckpointMode(bool val){
		//Checkpointarrow
		checkpointMode=val;
		// Looked up on every call; CheckpointArrow must exist and have a renderer.
		checkpointArrow=GameObject.Find("CheckpointArrow").transform;
		checkpointArrow.renderer.enabled=checkpointMode;
	}
	
}
