/*
 * Moves an NPC boat along a fixed route of scene objects whose positions are copied once in Start,
 * aiming at a random point near each station in turn. FixedUpdate seeks the current point until
 * within stopRadius, then advances to the next station and plays a starboard or port sound for the
 * turn. After the last station, spawn puts the boat back at the start. Seek only writes the shared
 * steeringVelocity field, SeparateFromNeighborsAndObstacles adds a push from nearby colliders to
 * it, and Locomotion turns the sum into one levelled move per step and sets currentSpeed for the
 * next. A collision with the player logs a GUI message.
 */
using System;
using System.Linq;
using UnityEngine;

public class AIAgent_Pedestrian : MonoBehaviour
{
    private Transform targetVehicle;
    private Transform myTransform;
    private Rigidbody myRigidbody;

    public float maxSpeed;
    public Vector3 steeringVelocity;
    /// <summary>
    /// Only used in spawn to set the initial heading, at height 10.
    /// </summary>
    public Vector3 stopPoint;
    public Vector3 endPoint;
    public Vector3 startPoint;
    public float stopRadius;
    public float str;
    public float rotationSpeed;
    public float deceleration;
    public float collisionSphereRadius;

    private PlayStateGUI PSGUI;
    public Material[] MaterialPool;
    public GameObject[] PathObjects;
    /// <summary>
    /// Positions of PathObjects captured in Start; moving those objects later does not change the
    /// route.
    /// </summary>
    private Vector3[] Path;
    private cGeoMipMapGrid mipmapGrid;
    /// <summary>
    /// Index into Path of the station being approached. spawn sets it to 1, and FixedUpdate never
    /// moves it past Path.Length − 1.
    /// </summary>
    public int currentPathStation;
    public float velo;
    private Quaternion targetRotation;
    public float normalAmount;
    private Vector3 goalPosition;
    private Vector3 targetPosition;
    public float seperationAngle;
    private Quaternion goalRotation;
    private float currentSpeed;

    private ParticleEmitter engineSpume;
    public float _angularDrag;
    public float _drag;

    private float rpmPitch;

    public AudioClip StbCourseChange;
    public AudioClip BbCourseChange;
    public float ParticleMultiplicator = 1.0f;

    void Start()
    {
        myTransform = transform;
        myRigidbody = rigidbody;
        PSGUI = GameObject.Find("RootObject").GetComponent(typeof(PlayStateGUI)) as PlayStateGUI;
        // Path must be filled before spawn, which reads stations 0 and 1.
        Path = new Vector3[PathObjects.Length];
        for (int i = 0; i < PathObjects.Length; i++)
            Path[i] = PathObjects[i].transform.position;
        spawn();
        mipmapGrid = (GameObject.Find("WaterObject").GetComponent(typeof(WaterObjectAquatica)) as WaterObjectAquatica).getWaterGrid();
        targetVehicle = GameObject.FindWithTag("Player").transform;
        myRigidbody.angularDrag = _angularDrag;
        myRigidbody.drag = _drag;
        transform.parent = GameObject.Find("NPCs").transform;
        audio.velocityUpdateMode = AudioVelocityUpdateMode.Fixed;

        engineSpume = GetComponentInChildren(typeof(ParticleEmitter)) as ParticleEmitter;
    }

    /// <summary>
    /// Copies each point component by component into a new OSVector3 array of equal length.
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
    /// Seek's return value is dropped because it acts through steeringVelocity, which the
    /// separation call below extends before this step's single Locomotion.
    /// </summary>
    public void FixedUpdate()
    {
        // fly normally
        bool arrived = (myTransform.position - targetPosition).sqrMagnitude > Mathf.Pow(stopRadius, 2);
        // arrived is true while the boat is still farther than stopRadius. For example, stopRadius
        // 5 at 6 units gives 36 > 25, so it keeps seeking.
        if (arrived)
        {
            Seek(targetPosition);
        }
        else
        {
            // At the last station the route restarts through spawn, which also re-rolls the
            // material.
            if (currentPathStation == Path.Length - 1)
            {
                spawn();
            }
            else
            {

                currentPathStation += 1;
                // Each station's aim point gets its own random horizontal offset within
                // stopRadius.
                targetPosition = Path[currentPathStation] + getRandomPosition(stopRadius);

                Vector3 toTarget = (targetPosition - myTransform.position).normalized;
                Vector3 direction = myTransform.rotation * Vector3.right;

                // Chooses the sound by whether the new target lies to starboard or to port of the boat.
                if (Vector3.Dot(toTarget, direction) > 0)
                {
                    audio.PlayOneShot(StbCourseChange);
                }
                else
                {
                    audio.PlayOneShot(BbCourseChange);
                }

            }

        }

        Locomotion(SeparateFromNeighborsAndObstacles(seperationAngle));

        // Particle Emitter
        Vector3 rigidBodyVelocity = myRigidbody.velocity;

        // Spray velocity is the boat's velocity minus 40 × currentSpeed along its heading,
        // flattened, and emission is |currentSpeed| × 10 × ParticleMultiplicator.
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

   
    Vector3 Seek(Vector3 target)
    {
        Vector3 desiredSteering = target - myTransform.position;
        steeringVelocity = desiredSteering.normalized * currentSpeed;
        return steeringVelocity;
    }

    /// <summary>
    /// This methode calculates a velocity vector from current position away from every other gameobject 
    /// within the collision radius, except the terrain and the water plane
    /// DO NOT USE LOCOMOTION WITHIN THIS METHODE  - ENDLESS RECURSION!
    /// </summary>
    /// <param name="cosMaxAngle"></param>
    /// <returns></returns>
    Vector3 SeparateFromNeighborsAndObstacles(float cosMaxAngle)
    {
        Vector3 avoidance = Vector3.zero;

        Collider[] colliders = Physics.OverlapSphere(myRigidbody.position, collisionSphereRadius);
        for (int i = 0; i < colliders.Length; i++)
        {
            if (colliders[i] == collider || colliders[i] == Terrain.activeTerrain.collider ||
                colliders[i].gameObject.name == "WaterPlane") continue;   // Don't evade from your self.

            // Push length is 1 over the distance: a neighbour 2 units away adds 0.5, one 4 units
            // away adds 0.25.
            Vector3 diff = colliders[i].transform.position - myTransform.position;
            float inversesqrmag = Vector3.Dot(diff, diff);
            avoidance -= diff * 1 / inversesqrmag;
        }
        // Added onto the steering Seek left, so the result is seek plus push.
        steeringVelocity += avoidance;
        return steeringVelocity;
    }

    /// <summary>
    /// Turns toward the velocity at up to rotationSpeed per second, steps forward along its heading
    /// by the velocity's length, and holds 10 units above the water height.
    /// </summary>
    int Locomotion(Vector3 velocity)
    {
        Quaternion targetRotation = myTransform.rotation;

        // Calculate the new rotation
        if (velocity.sqrMagnitude > 0)
        {
            targetRotation = Quaternion.LookRotation(velocity.normalized);
        }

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

        // Engine sound follows the squared steering length over maxSpeed squared, with the pitch
        // easing toward it.
        float acceleration = steeringVelocity.sqrMagnitude / (Mathf.Pow(maxSpeed, 2));
        audio.volume = 0.3f + acceleration;
        rpmPitch = Mathf.Lerp(rpmPitch, acceleration, Time.deltaTime * 0.4f);
        audio.pitch = 0.3f + 0.7f * rpmPitch;

        Quaternion Surf_normAlign = Quaternion.identity;
        Surf_normAlign.SetFromToRotation(Vector3.up,
            mipmapGrid.GetNormalAtPosition(new Vector2(myTransform.position.x, myTransform.position.z)));
        
        float rotationChange = Quaternion.Angle(myTransform.rotation, newRot);
        // Speed is not halved here: a 2.5 degree turn in one step gives half of maxSpeed, and 5
        // degrees or more gives 0.
        currentSpeed = Mathf.Clamp(maxSpeed - maxSpeed * (rotationChange / 5), 0, maxSpeed);

        // sets the normal
        myRigidbody.MoveRotation(Quaternion.Slerp(newRot, newRot * Surf_normAlign, Time.deltaTime * normalAmount));
        return 0;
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
    /// Needs Path filled with at least two stations, since index 1 is read.
    /// </summary>
    public void spawn()
    {
        if (MaterialPool.Length > 1)
        {
            // Rounding value × (n − 1) gives the end entries half the odds of the middle ones.
            int roundedRand = Mathf.RoundToInt(UnityEngine.Random.value * (MaterialPool.Length - 1));
            renderer.material = MaterialPool[roundedRand];
        }
        else
        {
            renderer.material = MaterialPool[0];
        }
        
        // Restarts at station 0 with a random horizontal offset, then aims at station 1. stopPoint
        // and targetPosition get separate offsets, and the heading points from the start to
        // stopPoint.
        currentPathStation = 0;
        startPoint = Path[currentPathStation] + getRandomPosition(stopRadius);
        currentPathStation += 1;
        myTransform.position = startPoint;
     
        if (Path == null)
            Debug.Log("Path ios null");

        stopPoint = Path[currentPathStation] + getRandomPosition(stopRadius);
        stopPoint.y = 10.0f;
        targetPosition = Path[currentPathStation] + getRandomPosition(stopRadius);
        myTransform.rotation = Quaternion.LookRotation(stopPoint - startPoint);
    }

    /// <summary>
    /// Truncates toward zero to a multiple of 100; for example, 347.9 gives 300.
    /// </summary>
    private int getWayPointIndex(float point)
    {
        int retwp = 0;
        retwp = (int)point / 100;
        retwp *= 100;
        return retwp;
    }

    /// <summary>
    /// A random point in a sphere of the given radius with its height dropped, so the horizontal
    /// offset is at most radius.
    /// </summary>
    private Vector3 getRandomPosition(float radius)
    {
        Vector3 randpos;
        randpos = UnityEngine.Random.insideUnitSphere * radius;
        randpos.y = 0;
        return randpos;
    }

    /// <summary>
    /// Fetches the player and GUI again if missing. Only a hit on the player's collider logs GUI
    /// text 62 and records an event at its x,z position.
    /// </summary>
    public void OnCollisionEnter(Collision collisionInfo)
    {       
        if (targetVehicle == null)
            targetVehicle = GameObject.FindWithTag("Player").transform;
        if (PSGUI == null)
            PSGUI = GameObject.Find("RootObject").GetComponent(typeof(PlayStateGUI)) as PlayStateGUI;
        if (collisionInfo.collider == targetVehicle.collider)
        {
            PSGUI.LogMessage(PSGUI.getGUIText(62));
            PSGUI.AddEvent(new EventMessage(Time.timeSinceLevelLoad, PSGUI.getGUIText(62), LogEventType.GENERAL, new Vector2(targetVehicle.position.x, targetVehicle.position.z)));
        }
    }
}
