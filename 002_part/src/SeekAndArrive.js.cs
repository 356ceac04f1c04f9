using UnityEngine;

/// <summary>
/// Steers a computer boat toward each waypoint in turn, slows to a stop at the last one, and
/// removes the boat when it is done or stuck.
/// </summary>
public class SeekAndArrive : MonoBehaviour {
	public float maxSpeed;
	//turn speed and the steering velocity
	public Vector3 steeringVelocity;
	
	public Vector3 stopPoint;
	public Vector3 endPoint;
	public Vector3 startPoint;
	
	public float stopRadius;
	
	//arriveButReal variables
	public float str;		//maximum steering force
	public float rotationSpeed;
	public float deceleration;

	//pathfinding stuff
	public GameObject Pathfinder;
	
	public Material[] MaterialPool;
	
	public Vector3[] Path;
	private int currentPathStation;
	
	//The final rotation the ship will face when the thruster is applied
	private Quaternion targetRotation;
	
	//pathfindingvars
	private bool needNewPath = false;
	private int neednewpathcount = 0;
	public float stuckTime = 0.0f;
	private float rpmPitch;
	
	public void Start()
	{
		Pathfinder = GameObject.Find("WayPoints");
		neednewpathcount = 0;
		stuckTime = 0;
		spawn();
	}
	
	public void Update(){
		
		// Outside stopRadius the boat seeks; inside it, the station moves on, or the boat arrives
		// at the last one.
		if(Vector3.Distance(transform.position, stopPoint) > stopRadius )
		{
			Locomotion(Seek(stopPoint));
		}
		else if( currentPathStation < Path.Length-1 && Vector3.Distance(transform.position, stopPoint) < stopRadius) //got to an end point
		{
			currentPathStation++;
			// Each stop gets its own random offset within stopRadius so boats do not stack on one
			// point.
			stopPoint = Path[currentPathStation] + getRandomPosition(stopRadius);
		} 
		else
		{
			Locomotion(Arrive(stopPoint));
			
			// At the last station but away from endPoint, a fresh route is asked for from the
			// current position.
			if(Vector3.Distance(transform.position, endPoint) > stopRadius )
			{
				needNewPath = true;
			}
			else
			{
				// The controller is told before this boat is destroyed.
				GameObject.Find("RootObject").GetComponent(typeof(NPCShipController)).SendMessage("InstanceDestroyed");
				Destroy(gameObject);
			}
		}
		
		// new Path
		if(needNewPath)
		{
			getNewPathCoRoutine();
		}
	}
	
	int  Locomotion ( Vector3 velocity ){
		
		
		//calculate target rotation (with no velocity the boat keeps its heading)
		Quaternion targetRotation = transform.rotation;
		if(velocity.sqrMagnitude > 0)
			targetRotation = Quaternion.LookRotation ( velocity.normalized );
		//slow rotation using quaternion.slerp
		float fraction = Mathf.Min (rotationSpeed * Time.deltaTime, 1.0f);
		// Rotation covers at most rotationSpeed times deltaTime of the turn per frame, capped at
		// the whole turn.
		Quaternion newRot = Quaternion.Slerp ( transform.rotation, targetRotation, fraction );
		//freeze the x and z axis (this is needed other wise the object will start spinning around)
		Vector3 tmpRot = newRot.eulerAngles;
		// Only yaw is kept, so the boat never pitches or rolls.
		tmpRot.x = 0;
		tmpRot.z = 0;
		newRot.eulerAngles = tmpRot;
		//make the rotation so
		transform.rotation = newRot;
		//translate forward
		rigidbody.velocity = transform.forward * velocity.magnitude;
		
		
		//turning sounds
		float dv = steeringVelocity.sqrMagnitude / Mathf.Pow(maxSpeed,2);
		audio.volume = 0.3f+dv;
		
		//rpm sound
		
		rpmPitch = Mathf.Lerp(rpmPitch, dv, Time.deltaTime*0.4f);
		audio.pitch = 0.3f+0.7f*rpmPitch;
		
		//exit funk
		return 0;
	}
	
	Vector3 Seek(Vector3 target){
		
		Vector3 desiredVelocity = target - transform.position;
		steeringVelocity = Vector3.Normalize(desiredVelocity) * maxSpeed;
		
		removeOnStuck();
		return steeringVelocity;
		
	}
	
	Vector3 Arrive(Vector3 target){
		
		Vector3 desiredVelocity = target - transform.position;
		//slow down when approaching the target
		float dist = Vector3.Distance(transform.position, stopPoint);
		
		
		//dont keep repeating to get it "within the stopping bounds and start jittering"
		//fixes the jittering problem
		if(dist < 1.0f)
		{
			steeringVelocity = Vector3.zero;
		}
		else
		{
			// Speed grows with distance up to maxSpeed: with deceleration 2, 10 units away gives
			// 5. Below 1 unit the boat holds still, which stops jitter.
			float slowingSpeed = dist/deceleration;
		
			slowingSpeed = Mathf.Min (slowingSpeed, maxSpeed);
			steeringVelocity = Vector3.Normalize(desiredVelocity) * slowingSpeed;
		}
		return steeringVelocity;
	}
	
	void removeOnStuck()
	{
		// Time spent within three stop radii of a stop counts toward being stuck; after 5 seconds
		// the boat is removed.
		if(Vector3.Distance(transform.position, stopPoint) < stopRadius*3)
		{
			stuckTime += Time.deltaTime;
		}
		else
		{
			stuckTime = 0;
		}
		
		if( stuckTime > 5.0f )
		{
			GameObject.Find("RootObject").GetComponent(typeof(NPCShipController)).SendMessage("InstanceDestroyed");
			Destroy(gameObject);
		}
	}
	
	public void spawn()
	{
		GameObject[] spawnPoints = GameObject.FindGameObjectsWithTag("Respawn");
		int nSpawns = spawnPoints.Length;
		int k = Random.Range(0, nSpawns);
		startPoint = spawnPoints[k].transform.position + getRandomPosition(stopRadius);
		
		// A start is retried while a downward ray from 100 above finds something within 50 units.
		while(Physics.Raycast(startPoint + new Vector3(0,100,0), -Vector3.up, 50) == true)
		{
			k = Random.Range(0, nSpawns);
			startPoint = spawnPoints[k].transform.position + getRandomPosition(stopRadius);
		}
	
		if(MaterialPool.Length > 1)
		{
			renderer.material = ((Material)MaterialPool[Random.Range(0, MaterialPool.Length)]);
		}
		else
		{
			renderer.material = MaterialPool[0];
		}
		
		// endPoint starts equal to startPoint; the route loop below runs at least once (its indices start at 0)
		// and draws endPoint again until the drawn one passes the route test.
		endPoint = startPoint;
		
		//only if these indices are on the same line will the route be considered valid
		int startxIndex = 0;
		int startyIndex = 0;
		int endxIndex = 0;
		int endyIndex = 0;
		
		while( startxIndex+endxIndex < 1000
			|| ( startyIndex+endyIndex < 1000 && (startxIndex == endxIndex || endxIndex == endyIndex) )
			)
		{
			k = Random.Range(0, nSpawns);
			endPoint = spawnPoints[k].transform.position + getRandomPosition(stopRadius);
			
			startxIndex = getWayPointIndex(startPoint.x);
			startyIndex = getWayPointIndex(startPoint.z);
			
			endxIndex = getWayPointIndex(endPoint.x);
			endyIndex = getWayPointIndex(endPoint.z);
		}
		
		
		Pathfinding pathFinder = Pathfinder.GetComponent(typeof(Pathfinding)) as Pathfinding;
		Path = pathFinder.pathfindWithPosition(startPoint, endPoint);
		// The boat starts at a random station along the route rather than always the first.
		k = (int)(Random.value*(Path.Length-1));
		transform.position = startPoint;
		

		if(k+1 < Path.Length)
			currentPathStation = k+1;//advance into the array
		else
			currentPathStation = k;
		
		stopPoint = Path[currentPathStation] + getRandomPosition(stopRadius);
		
		transform.rotation = Quaternion.LookRotation(stopPoint-startPoint);
		
	}
	
	Vector3 getRandomPosition(float radius)
	{
		Vector3 randomPosition = Random.insideUnitSphere * radius;
		randomPosition.y = 0;
		return randomPosition;
	}
	
	/// <summary>
	/// Rounds down to a multiple of 100: 345.7 gives 300, matching the grid spacing.
	/// </summary>
	int getWayPointIndex(float point)
	{
		int intpoint = 0;
		intpoint = ((int)point/100);
		intpoint *= 100;
		return intpoint;
	}
	
	void getNewPath()
	{
		currentPathStation = 0;
		Pathfinding pathFinder = Pathfinder.GetComponent(typeof(Pathfinding)) as Pathfinding;
		Path = pathFinder.pathfindWithPosition(transform.position, endPoint);
		stopPoint = Path[currentPathStation] + getRandomPosition(stopRadius);
		neednewpathcount++;
	}
	
	void getNewPathCoRoutine()
	{
		needNewPath = false;
		getNewPath();
	}
}
