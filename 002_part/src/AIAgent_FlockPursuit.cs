/*
 * Drives one NPC boat that pursues the player: it appears out of camera view, seeks a random point
 * near the player that is re-picked every five seconds, and switches to a timed evasion whenever
 * it gets within stopRadius of that point. FixedUpdate works as a state machine over the evading,
 * evadeForDestruction and arrivingAtTerrainIntersection flags. After the tenth evasion finishes,
 * the boat runs one last seven-second evasion and then removes itself, unless AvoidTerrain's
 * ground probe cancels that and makes it halt instead. The steering routines all write the shared
 * steeringVelocity field. Locomotion turns it into a levelled move on the water surface and sets
 * currentSpeed, which the next step's steering reads. Every removal path calls
 * NPCShipController.InstanceDestroyed so the controller's count drops.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class AIAgent_FlockPursuit : MonoBehaviour
{
    private Transform targetVehicle;
    private Transform myTransform;
    private Rigidbody myRigidbody;
    private Renderer myRenderer;

    public float maxSpeed;
    public Vector3 steeringVelocity;
    public float seperationAngle;
    public float stopRadius;
    public float rotationSpeed;
    public float deceleration;
    public float collisionSphereRadius;

    private NPCShipController ShipControllerScript;
    private PlayStateGUI PSGUI;
    public Material[] MaterialPool;

    private ArrayList mNeighbors;
    private cGeoMipMapGrid mipmapGrid;

    private int currentPathStation;
    private Quaternion targetRotation;
    /// <summary>
    /// Set by AvoidTerrain when the ground 4 s ahead is terrain. While it is set, FixedUpdate halts
    /// the boat and returns before AvoidTerrain runs, so only the 20 s waiting timer, which needs
    /// haveArrived, clears it.
    /// </summary>
    bool arrivingAtTerrainIntersection;
    int pathDirection;
    int neednewpathcount;

    public float normalAmount;

    private Vector3 goalPosition;
    private Quaternion goalRotation;
    public float _angularDrag;
    public float _drag;
    public float velo;
    private Vector3 oldVehiclePosition;

    private Vector3 targetPosition;
    /// <summary>
    /// Set by Arrive once the boat's own 2 s prediction lies within 1 unit of it, which means the
    /// rigidbody speed is below 0.5. FixedUpdate counts waitingTime while it holds.
    /// </summary>
    public bool haveArrived;
    private float rpmPitch;

    private bool evading;
    private bool evadeForDestruction;
    /// <summary>
    /// Counts finished five-second evasions; once it passes 9, evadeForDestruction is set.
    /// </summary>
    public int evasionCount;
    public float evasionTime;
    public float waitingTime;

    /// <summary>
    /// Written by Locomotion from the last turn angle and read by the next step's Seek, Flee and
    /// Arrive. It starts at 0, so a first Seek gives zero steering; Locomotion then sees no turn
    /// and sets it to half of maxSpeed.
    /// </summary>
    private float currentSpeed;

    private ParticleEmitter engineSpume;
    public float ParticleMultiplicator = 1.0f;

    void Start() 
    {
        myTransform = transform;
        myRigidbody = rigidbody;
        myRenderer = renderer;

        arrivingAtTerrainIntersection = false;

        // The controller and the GUI are both taken from the object named RootObject; the
        // controller is told of every removal of this boat.
        ShipControllerScript = GameObject.Find("RootObject").GetComponent(typeof(NPCShipController)) as NPCShipController;
        PSGUI = GameObject.Find("RootObject").GetComponent(typeof(PlayStateGUI)) as PlayStateGUI;
       
        neednewpathcount = 0;

        evasionCount = 0;
                
        // spawn only picks a material here and needs myRenderer, which is assigned above.
        spawn();
        mipmapGrid = (GameObject.Find("WaterObject").GetComponent(typeof(WaterObjectAquatica)) as WaterObjectAquatica).getWaterGrid();
        myRigidbody.angularDrag = _angularDrag;
        myRigidbody.drag = _drag;
        
        // The first object tagged Player is the pursued vehicle; getStartPosition and the first
        // target below both read it, so it must be found before them.
        targetVehicle = GameObject.FindGameObjectsWithTag("Player")[0].transform;

        getStartPosition();

        targetPosition = targetVehicle.transform.position + getRandomPosition(stopRadius);
        // Targets are re-picked every 5 s starting at once, and the distance check runs every 6 s
        // after a 3 s delay.
        InvokeRepeating("getNewTargetPosition", 0, 5.0f);
        InvokeRepeating("checkDistance", 3, 6.0f);

        evadeForDestruction = false;
        haveArrived = false;
        waitingTime = 0;
        audio.velocityUpdateMode = AudioVelocityUpdateMode.Fixed;

        engineSpume = GetComponentInChildren(typeof(ParticleEmitter)) as ParticleEmitter;
    }

    /// <summary>
    /// Copies each point component by component into a new OSVector3 array of the same length; an
    /// empty input gives an empty array.
    /// </summary>
    OSVector3[] convertFromUnityPathArray(Vector3[] ar)
    {
        int i;
        OSVector3[] retar;
        retar = new OSVector3[ar.Length];
        for (i = 0; i < ar.Length; i++)
        {
            retar[i] = new OSVector3();
            retar[i].x = ar[i].x;
            retar[i].y = ar[i].y;
            retar[i].z = ar[i].z;

        }
        return retar;
    }
    
    /// <summary>
    /// Moves the boat to random points around the player, up to four times stopRadius away, hidden
    /// by zero scale. The loop repeats while the boat is in the camera frustum or the last sample
    /// was over land (height above 10). Each pass shrinks the radius by a tenth of stopRadius, so
    /// after ten passes the factor is zero or below and the points spread out again.
    /// </summary>
    void getStartPosition()
    {
        bool land = false;
        float radiusdecreaser;
        float dec;
        radiusdecreaser = stopRadius;
        dec = 1.0f;
        do
        {
            myTransform.localScale = Vector3.zero;
            land = false;
            myTransform.position = targetVehicle.transform.position + getRandomPosition(radiusdecreaser * 4);
            Vector3 unit_pos_flat = transform.position;
            unit_pos_flat.y = 0.0f;
            float height = Terrain.activeTerrain.SampleHeight(unit_pos_flat);
            if (height > 10.0f)
            {
                land = true;
            }  
            dec -= 0.1f;
            radiusdecreaser = stopRadius * dec;
        } while (GeometryUtility.TestPlanesAABB(GeometryUtility.CalculateFrustumPlanes(Camera.main), myRenderer.bounds) || land != false);
        myTransform.localScale = Vector3.one;
    }
    
    /// <summary>
    /// Picks one steering per step. Except in the halt branch, which returns early, it then adds
    /// separation, runs the terrain probe and drives the wake particles.
    /// </summary>
    public void FixedUpdate()
    {
        // Cached references are fetched again if lost, and the player is looked up again if its
        // transform is gone.
        if (myTransform == null)
            myTransform = transform;

        if (myRigidbody == null)
            myRigidbody = rigidbody;

        if (targetVehicle == null)
            targetVehicle = GameObject.FindGameObjectsWithTag("Player")[0].transform;

        // The halt timer grows only while Arrive reports arrival. After 20 s it releases the
        // terrain halt, and leaving arrival resets it to 0.
        if (haveArrived)
        {
            waitingTime += Time.deltaTime;
            if (waitingTime > 20.0f)
                arrivingAtTerrainIntersection = false;
        }
        else
            waitingTime = 0;

        // fly normally
        bool arrived = (myTransform.position - targetPosition).sqrMagnitude > Mathf.Pow(stopRadius, 2);
        // arrived is true while the boat is still farther than stopRadius from targetPosition. For
        // example, stopRadius 20 and distance 25 give 625 > 400, so the boat keeps seeking.
        if ((arrived) && (!evading) && (!evadeForDestruction) && !arrivingAtTerrainIntersection)
        {
            Locomotion(Seek(targetPosition));    
        }
        // evade
        else if (!evadeForDestruction && !arrivingAtTerrainIntersection)
        {
            // Coming within stopRadius starts an evasion that lasts until evasionTime passes 5 s.
            // While evading stays true, the seek branch above is skipped even if the boat is far
            // again.
            evading = true;
            evasionTime += Time.deltaTime;
            if (evasionTime > 5)
            {
                evading = false;
                evasionTime = 0.0f;
                // The step that ends an evasion applies no steering of its own; only the
                // separation move below acts.
                evasionCount++;
                // With evasionCount > 9, the tenth finished evasion switches to the final one,
                // whose timer starts from the 0 set just above.
                if (evasionCount > 9)
                {
                    evadeForDestruction = true;
                }
            }
            else
                EvadeForSeconds();
        }
        // self_destruct
        else
        {
            
            //go to closest beach and avoid terrain, destroy after some time      
            if (!evadeForDestruction && !evading && arrivingAtTerrainIntersection)
            {
                // Halts by arriving at its own position predicted 2 s ahead, so the target moves
                // with the boat and Arrive ramps the speed down. Returning here skips separation
                // and AvoidTerrain.
                Locomotion(Arrive(predictFuturePosition(myTransform, 2)));
                return;
            }
            else
            {
                // Reached with evadeForDestruction set: the boat keeps evading until evasionTime
                // reaches 7 s and is then removed, unless AvoidTerrain clears the flag first.
                evasionTime += Time.deltaTime;
                if (evasionTime < 7.0f)
                    EvadeForSeconds();
                else
                {
                    // The controller is notified before destruction so its instance count stays in
                    // step.
                    ShipControllerScript.InstanceDestroyed();
                    Destroy(gameObject);
                    enabled = false;
                }
            }
        }


        // Separation adds onto the steeringVelocity the chosen branch just wrote, and the boat
        // moves a second time this step with that sum.
        Locomotion(SeparateFromNeighborsAndObstacles(seperationAngle));
        // Runs after movement, so the flags it sets decide the next step's branch.
        AvoidTerrain();

        // Particle Emitter
        Vector3 rigidBodyVelocity = myRigidbody.velocity;

        // Spray gets the boat's velocity minus 40 × currentSpeed along its heading, flattened.
        // Emission scales with |currentSpeed|: currentSpeed 2 and multiplier 1 set both minimum
        // and maximum emission to 20.
        Vector3 particleVelocity = myRigidbody.velocity - transform.forward * 40 * currentSpeed; 
        particleVelocity.y = 0;

        if (engineSpume == null)
        {
            engineSpume = GetComponentInChildren(typeof(ParticleEmitter)) as ParticleEmitter;
        }

        engineSpume.worldVelocity = particleVelocity;
        engineSpume.minEmission = Mathf.Abs(currentSpeed) * 10f * ParticleMultiplicator;
        engineSpume.maxEmission = Mathf.Abs(currentSpeed) * 10f * ParticleMultiplicator;
        engineSpume.Emit();
     
    }

    /// <summary>
    /// Hitting the player only logs GUI text 62 and records an event at the player's x,z position.
    /// Any other collider wrecks this boat: the steering component is removed, a Buoy is added to
    /// float the hull levelled to its heading, the controller is told, and the object is destroyed
    /// after 60 s.
    /// </summary>
    public void OnCollisionEnter(Collision collisionInfo)
    {
        if (collisionInfo.collider == targetVehicle.collider)
        {
            PSGUI.LogMessage(PSGUI.getGUIText(62));
            PSGUI.AddEvent(new EventMessage(Time.timeSinceLevelLoad , PSGUI.getGUIText(62), LogEventType.GENERAL, new Vector2(targetVehicle.position.x, targetVehicle.position.z)));
        }
        else
        {
            Debug.Log("inter-flock-collision");
            Destroy(this);
            Buoy buoy = gameObject.AddComponent(typeof(Buoy)) as Buoy;
            buoy.blendSpeed = 0.2f;
            myTransform.eulerAngles = new Vector3(0, myTransform.eulerAngles.y, 0);
            ShipControllerScript.InstanceDestroyed();
            Destroy(gameObject, 60);
        }
    }

    /// <summary>
    /// Only logs; trigger contacts change no state.
    /// </summary>
    public void OnTriggerEnter()
    {
        Debug.Log("inter-flock-collision");

    }

    /// <summary>
    /// Turns toward the velocity at up to rotationSpeed per second and moves forward by the
    /// velocity's length, not along it. Height follows the water surface plus 10. A zero velocity
    /// keeps the boat's heading.
    /// </summary>
    int Locomotion(Vector3 velocity)
    {
        Quaternion targetRotation = myTransform.rotation;

        // Calculate the new rotation
        if (velocity.sqrMagnitude > 0)
        {
            targetRotation = Quaternion.LookRotation(velocity.normalized);
        }

        // The slerp fraction is capped at 1, so a large rotationSpeed or time step snaps straight
        // to the target heading. For example, rotationSpeed 2 at 0.02 s moves 4 % of the way.
        float tSpeed = Mathf.Min(rotationSpeed * Time.deltaTime, 1);

        Quaternion newRot = Quaternion.Slerp(myTransform.rotation, targetRotation, tSpeed);
        // Keep "leveled" 
        Vector3 euler = newRot.eulerAngles;
        euler.x = 0;
        euler.z = 0;
        newRot.eulerAngles = euler;

        myRigidbody.MoveRotation(newRot);

        Vector3 newPos = rigidbody.position + myTransform.forward * velocity.magnitude;

        if (mipmapGrid == null)
        {
            mipmapGrid = (GameObject.Find("WaterObject").GetComponent(typeof(WaterObjectAquatica)) as WaterObjectAquatica).getWaterGrid();
        }

        newPos.y = 10.0f - -mipmapGrid.GetHeightAtPosition(new Vector2(myRigidbody.position.x, myRigidbody.position.z));
        myRigidbody.MovePosition(newPos);
        
        // Sound uses the shared steeringVelocity field, not the velocity argument, squared over
        // maxSpeed squared. Steering of half maxSpeed gives 0.25 and volume 0.55, and the pitch
        // eases toward 0.3 + 0.7 × 0.25 by 0.4 × deltaTime of the gap per step.
        float acceleration = steeringVelocity.sqrMagnitude / (Mathf.Pow(maxSpeed, 2));

        audio.volume = 0.3f + acceleration;
        rpmPitch = Mathf.Lerp(rpmPitch, acceleration, Time.deltaTime * 0.4f);
        audio.pitch = 0.3f + 0.7f * rpmPitch;
        
        Quaternion Surf_normAlign = Quaternion.identity;

        Surf_normAlign.SetFromToRotation(Vector3.up,
            mipmapGrid.GetNormalAtPosition(new Vector2(myTransform.position.x, myTransform.position.z)));
        
        // The turn is measured from the current rotation to the levelled newRot, before the tilt
        // to the surface normal is applied.
        float rotationChange = Quaternion.Angle(myTransform.rotation, newRot);
        // Speed drops to zero once the turn in one step reaches 5 degrees and stays there beyond
        // that. A 1 degree turn gives 0.8 of maxSpeed, which is then halved.
        currentSpeed = Mathf.Clamp(maxSpeed - maxSpeed * (rotationChange / 5), 0, maxSpeed);
        currentSpeed *= 0.5f;

        // Tilts toward the water normal, keeping the heading.
        myRigidbody.MoveRotation(Quaternion.Slerp(newRot, newRot * Surf_normAlign, Time.deltaTime * normalAmount));
      
        return 0;
    }

    void EvadeForSeconds()
    {
        Locomotion(Evade(targetVehicle, 1));
    }

    /// <summary>
    /// Sums a push away from every overlapping collider except its own, each with length 1 over the
    /// distance to that collider's transform: 2 units away gives 0.5, 4 gives 0.25. The sum is
    /// added to the shared steeringVelocity rather than replacing it, so it stacks on whatever the
    /// last steering routine left there.
    /// </summary>
    Vector3 SeparateFromNeighborsAndObstacles(float cosMaxAngle)
    {
        Vector3 avoidance = Vector3.zero;

        Collider[] colliders = Physics.OverlapSphere(myRigidbody.position, collisionSphereRadius);

        for (int i = 0; i < colliders.Length; i++)
        {
            if (colliders[i] == collider)
                continue;
            Vector3 diff = colliders[i].transform.position - myTransform.position;
            float inversesqrmag = Vector3.Dot(diff, diff);
            avoidance -= diff * 1 / inversesqrmag;
        }

        steeringVelocity += avoidance;
        return steeringVelocity;
    }

    /// <summary>
    /// Points the steering straight at the target with length currentSpeed; a target at the boat's
    /// own position normalizes to zero.
    /// </summary>
    Vector3 Seek(Vector3 target)
    {
        Vector3 desiredSteering = target - myTransform.position;
        steeringVelocity = desiredSteering.normalized * currentSpeed;
        return steeringVelocity;
    }

    /// <summary>
    /// Ramps the speed as distance over deceleration, capped at currentSpeed and scaled by
    /// deltaTime. For example, distance 20, deceleration 10, currentSpeed 5 and 0.02 s give 2 ×
    /// 0.02 = 0.04. Within 1 unit it stops and reports arrival.
    /// </summary>
    Vector3 Arrive(Vector3 target)
    {
        Vector3 desiredSteering = target - myTransform.position;
        float distance = Vector3.Distance(myTransform.position, target);
        if (distance < 1)
        {
            steeringVelocity = Vector3.zero;
            haveArrived = true;
        }
        else
        {
            float rampedSpeed = distance / deceleration;
            rampedSpeed = Mathf.Min(rampedSpeed, currentSpeed);
            steeringVelocity = desiredSteering.normalized * rampedSpeed * Time.deltaTime;
            haveArrived = false;
        }
        return steeringVelocity;
    }

    /// <summary>
    /// Probes the ground where the boat will be in 4 s by casting a 100-unit ray down from 80 units
    /// above that point at height 0, so it reaches y −20. A hit on the active terrain's collider
    /// flags terrain ahead and cancels both evasion states; any other result clears the flag.
    /// </summary>
    void AvoidTerrain()
    {
        arrivingAtTerrainIntersection = false;
        RaycastHit hit;
      
        Vector3 avoidanceTarget = Vector3.zero;

        Vector3 futurePosition = predictFuturePosition(myTransform, 4);
        futurePosition.y = 0;
        Vector3 origin = futurePosition;
        Vector3 raycastOffset = new Vector3(0, 80, 0);

        if (Physics.Raycast(origin + raycastOffset, -Vector3.up, out hit, 100))
        {
            if (hit.collider == Terrain.activeTerrain.collider)
            {
                arrivingAtTerrainIntersection = true;
                evading = false;
                evadeForDestruction = false;
            }
                
        }
    }

    /// <summary>
    /// Steers straight away from the target at up to currentSpeed and returns that minus the
    /// rigidbody's current velocity. steeringVelocity keeps the truncated away vector without the
    /// subtraction.
    /// </summary>
    Vector3 Flee(Vector3 target)
    {
        Vector3 desiredSteering = myTransform.position - target;

        steeringVelocity = truncateLength(desiredSteering, currentSpeed);

        return (steeringVelocity - myRigidbody.velocity);
    }

    /// <summary>
    /// Flees from where the menace will be, using a prediction time of (distance / menace speed)
    /// squared, capped at maxPredictionTime. For example, 30 units at speed 10 give 9, which
    /// EvadeForSeconds caps to 1. At nonzero distance, a standing menace gives an infinite
    /// quotient, which the cap also turns into the limit.
    /// </summary>
    Vector3 Evade(Transform menace, float maxPredictionTime)
    {
        Vector3 toMenace = menace.position - myTransform.position;
        float distance = toMenace.magnitude;

        float predictionTime = Mathf.Pow(distance, 2) / menace.rigidbody.velocity.sqrMagnitude;

        float predictionTimeLimited = predictionTime > maxPredictionTime ? maxPredictionTime : predictionTime;

        Vector3 futurePosition = predictFuturePosition(menace, predictionTimeLimited);

        return Flee(futurePosition);
    }

    /// <summary>
    /// Linear extrapolation from the rigidbody's current velocity; the target must have a
    /// rigidbody.
    /// </summary>
    Vector3 predictFuturePosition(Transform target, float predictionTime)
    {
        return target.position + target.rigidbody.velocity * predictionTime;
    }

    /// <summary>
    /// Re-draws a point around the player until both x and z lie in 0 to 3200.
    /// </summary>
    void getNewTargetPosition()
    {
        do
        {
            targetPosition = targetVehicle.position + getRandomPosition(stopRadius);
        }
        while (targetPosition.x > 3200 || targetPosition.z > 3200 
            || targetPosition.x < 0 || targetPosition.z < 0);
    }

    public static Vector3 ToVector3(OSVector3 _in)
    {
        Vector3 _out = new Vector3(_in.x, _in.y, _in.z);
        return _out;
    }
    public static OSVector3 ToOSVector3(Vector3 _in)
    {
        OSVector3 _out = new OSVector3(_in.x, _in.y, _in.z);
        return _out;
    }

    /// <summary>
    /// Picks a random material. Rounding value × (n − 1) gives the two end entries half the chance
    /// of each middle one; with 3 materials the odds are about 25 %, 50 % and 25 %. A pool of one
    /// uses entry 0.
    /// </summary>
    public void spawn()
    {
        if (MaterialPool.Length > 1)
        {
            int roundedRand = Mathf.RoundToInt(UnityEngine.Random.value * (MaterialPool.Length - 1));
            myRenderer.material = MaterialPool[roundedRand];
        }
        else
        {
            myRenderer.material = MaterialPool[0];
        }
    }
      
    /// <summary>
    /// The cast applies to point before the division, so the result truncates toward zero to a
    /// multiple of 100: 347.9 gives 300, and −150.5 gives −100.
    /// </summary>
    private int getWayPointIndex(float point)
    {
        int retwp = 0;
        retwp = (int)point / 100;
        retwp *= 100;
        return retwp;
    }

    /// <summary>
    /// Re-targets whichever object now carries the Player tag.
    /// </summary>
    public void shipSwapped()
    {
        targetVehicle = GameObject.FindWithTag("Player").transform;
    }

    /// <summary>
    /// With probability 0.9, the offset is a random point in a sphere of the given radius plus x
    /// and z each drawn from 0 to radius, so it leans toward +x and +z; for radius 10, x spans −10
    /// to 20. Otherwise it lies 0.1 to 1.1 radius along the player's heading. The height is then
    /// zeroed.
    /// </summary>
    private Vector3 getRandomPosition(float radius)
    {
        float xoffCenter = 0.1f;
        Vector3 randpos = Vector3.zero;
        if (UnityEngine.Random.value > xoffCenter)
        {
            Vector3 addX = UnityEngine.Random.insideUnitSphere * radius;
            Vector3 addY = new Vector3(UnityEngine.Random.value * radius, 0, UnityEngine.Random.value * radius);
            randpos = addX + addY;
        }
        else
        {
            randpos = (UnityEngine.Random.value + 0.1f) * radius * targetVehicle.forward;
        }
        randpos.y = 0;
        return randpos;

    }

    // returns a vector with certain max length
    public Vector3 truncateLength(Vector3 tVector, float maxLength)
    {
        // The variable holds the vector's own squared length, which is compared with maxLength
        // squared. For example, (3, 4, 0) with maximum 2 gives 25 > 4, so it becomes (1.2, 1.6,
        // 0); shorter vectors pass unchanged.
        float maxLengthSqrt = tVector.sqrMagnitude;

        Vector3 retVector = tVector;
        //valitade that the magnitude is correct
        if (maxLengthSqrt > Mathf.Pow(maxLength, 2))
        {
            retVector.Normalize();
            retVector *= maxLength;
        }
        return retVector;
    }

    /// <summary>
    /// Removes the boat once it is more than 30 × stopRadius from the player, for example 600 units
    /// for stopRadius 20.
    /// </summary>
    private void checkDistance()
    {
        if ((targetVehicle.position - myTransform.position).sqrMagnitude > Mathf.Pow(stopRadius * 30, 2))
        {
            ShipControllerScript.InstanceDestroyed();
            Destroy(gameObject);
        }
    }
}
