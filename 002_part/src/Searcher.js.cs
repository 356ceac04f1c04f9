using UnityEngine;
using System.Collections;

/// <summary>
/// Rolls a ball from the arrow keys and, when pathfind is set, pushes it along a node list or
/// straight at the clicked goal.
/// </summary>
public class Searcher : MonoBehaviour {
	
	public float ballTorque = 1.0f;
	public float pathFindForce = 1.0f;
	
	public float nodeRecognizeDistance = 5.0f;
	public float directPathAttemptDistance = 100.0f;
	
	public Vector3 goalPosition;
	
	// just because there is a goal position doesn't mean that 
	//I want to change the direction of the pathfinder. so use a flag to override
	public bool pathfind;
	
	public Transform goalMarker;
	
	public Pathfinding pathfinder;
	
	private bool goDirect = false;

	private ArrayList path;
	
	void Start()
	{
		GameObject pathfindingObject = GameObject.FindGameObjectWithTag("pathfinding");
		pathfinder = (Pathfinding)pathfindingObject.GetComponent(typeof(Pathfinding));
	}
	
	void FixedUpdate () 
	{
		rigidbody.AddTorque(Vector3.right * Input.GetAxis("Horizontal") * ballTorque);
		rigidbody.AddTorque(Vector3.forward * Input.GetAxis("Vertical") * ballTorque);
		
		float directDistance;
		
		// The straight line is tried only within directPathAttemptDistance, and only one raycast
		// is needed to switch to it.
		Vector3 offset = transform.position - goalPosition;
		directDistance = offset.magnitude;
		
		// close enough to check for obstruction
		if ( directDistance < directPathAttemptDistance )
		{
			// no obstruction
			if(!Physics.Raycast(transform.position, goalPosition - transform.position, directDistance))
			{
				// Once set, goDirect stays true until a new click clears it, even if something
				// later moves into the way.
				goDirect = true;
			}
		}
		
		if( path != null && pathfind == true )
		{
			

			if(path.Count > 0 && goDirect == false)
			{
				Node node = (Node)path[0];
				
				// recognizing whether we're close to a node
				if((transform.position - node.transform.position).magnitude < nodeRecognizeDistance)
				{
					// Drops a reached node only; the push toward the next node starts on the next
					// physics step.
					path.RemoveAt(0);
				}
				else
				{
					Vector3 driveDirection = Vector3.Normalize(node.transform.position - transform.position);
					rigidbody.AddForce(driveDirection * pathFindForce);
				}
			}
			else // no nodes left, go for the goal.
			{
				Vector3 driveDirection = Vector3.Normalize(goalPosition - transform.position);
				rigidbody.AddForce(driveDirection * pathFindForce);
			}
		}
		
	}
	 
	void  Update (){
		
		// Clicking any collider sets the goal at the hit point.
		if (Input.GetMouseButtonDown (0)){
			
			Ray cameraRay = Camera.mainCamera.ScreenPointToRay (Input.mousePosition);//get the ray doodad
			
			RaycastHit hitInfo;
			
			if (Physics.Raycast (cameraRay, out hitInfo)){
				
				goalPosition = hitInfo.point;
				
				if(goalMarker){
					
					goalMarker.position = goalPosition;
					
				}//if
				
				// New goal, lets give that direct path another chance.
				goDirect = false;
				
			}//if
		}		
		/*
		 Input.mousePosition is the vector3 position of the cursor within your current resolution.
		Again, Camera.mainCamera is a global function of Unity that grabs the first camera tagged in
		the inspector(which ideally should be the camera following the ball).
		We then set the cameraRay position equal to the mouse position. So if you move
			your mouse into the top left, we set the ray to the top left.
		This will be used later to determine where the ball is going to move towards.
		AKA, where you click with your mouse.
		Input.GetMouseButtonDown(0) checks if you have pressed the mouse button with the
			index of 0, which just means the first numerical mouse button. So on a mouse, that
		is left click, right is, you guessed it, index 1, middle mouse, index 2
		*/
		// draw the path
		if (goDirect && pathfind && path != null)
		{
			Debug.DrawLine(transform.position + Vector3.up, goalPosition + Vector3.up, Color.red);
		}
		else if(pathfind && path != null)
		{
			if(path.Count > 0)
			{
				// Starts the line at the ball and joins each remaining node in order before ending
				// at the goal.
				Node lastNode = (Node)path[0];
				
				// the following attempts to draw out the path
				Debug.DrawLine(transform.position + Vector3.up, lastNode.transform.position + Vector3.up, Color.red);
				
				foreach( Node nextNode in path)
				{
					Debug.DrawLine(lastNode.transform.position + Vector3.up, nextNode.transform.position + Vector3.up, Color.red);
					lastNode = nextNode;
				}
				
				Debug.DrawLine(lastNode.transform.position + Vector3.up, goalPosition + Vector3.up, Color.red);
			}
		}
	}

}
