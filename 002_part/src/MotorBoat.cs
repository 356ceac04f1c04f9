/*
 * Drives the player's motor boat. Start sets the rigidbody onto the water and sizes one force slot
 * per water patch. Update reads keyboard and mouse through processInput, moves the dial needles
 * and cameras, and FixedUpdate turns the water grid into buoyancy, drag and propeller forces.
 * Throttle and steering travel through the shared _Player object: processInput and the setters
 * write throttleFactor and steerFactor, and Update copies them back into motor and steer, clamping
 * the throttle. FixedUpdate therefore relies on Start having filled waterPatches and the force
 * arrays, and on Update having set motor and steer.
 */
using System;
using System.Collections;
using UnityEngine;

public class MotorBoat : Ship
{
    public float dragFactor;
    /// <summary>
    /// Per-axis drag coefficients in the boat's local frame; FixedUpdate multiplies each local
    /// velocity component by the matching one, so with (2, 1, 0.2) sliding sideways is resisted ten
    /// times more than moving forward.
    /// </summary>
    public Vector3 dragVector;

    /// <summary>
    /// When true, FixedUpdate points the thrust straight along the boat's forward axis whatever
    /// steer holds; the needle and handlebar still follow input.
    /// </summary>
    private bool _ignoreSteer;
    public Throttle ThrottleScript;
    public SteeringWheel SteeringWheelScript;
    private PlayStateGUI PSGUI;
    private GameObject[] MapIcons;
    public float velocity;
    public Transform[] engineSpumes;
    private float rpmPitch;

    private WaterObjectAquatica waterObject;
    /// <summary>
    /// Every WaterPhysicsPatch under the boat, gathered in Start; each patch gets its own forces,
    /// and element 0 also sets the height the boat is placed at.
    /// </summary>
    private Component[] waterPatches;
    /// <summary>
    /// Local point where thrust is applied; thrust, spray and steering act only while this point is
    /// below the water surface.
    /// </summary>
    public Vector3 propellerPos;
    public float mass = 4000f;
    public float engineForce = 4500f;
    public float rudder = 50f;
    /// <summary>
    /// Thrust deflection in degrees at full steer of 1.
    /// </summary>
    public float propellerTurningAngle = 20f;
    public float angularDrag = 0.8f;
    public float kfac = 1f;

    /// <summary>
    /// Index-matched to waterPatches and rewritten each physics step; a patch that leaves the water
    /// keeps its last up, drag and rise values, which are then not applied.
    /// </summary>
    private Vector3[] Volumes;
    private Vector3[] upForces;
    private Vector3[] dragForces;
    private Vector3[] velRiseForces;

    private bool posDragEnabled;

    private SpringJoint dragJoint;
    private Vector3 newPosition;

    public MotorBoat()
    {
    }

    public void Start()
    {
        base.Start();
        this.myTransform = base.transform;
        this.myRigidbody = base.rigidbody;
        this.myRigidbody.mass = this.mass;
        this.myRigidbody.angularDrag = this.angularDrag;
        this.myRigidbody.interpolation = RigidbodyInterpolation.Interpolate;
        // Gravity is off on the body itself; FixedUpdate adds weight only for patches above the
        // surface and buoyancy for the rest.
        this.myRigidbody.useGravity = false;
        base.audio.loop = true;
        base.audio.Play();
        // Kept so binocular view can put the main camera at the cockpit camera's starting spot,
        // carried along with the boat.
        this.initialPosition = GameObject.Find("PlayerCamera").transform.localPosition;

        NPCShipController controller = GameObject.Find("RootObject").GetComponent(typeof(NPCShipController)) as NPCShipController;

        this.waterPatches = base.GetComponentsInChildren(typeof(WaterPhysicsPatch));
        if (this.waterPatches == null)
        {
            Debug.Log("Waterpactehs == null");
        }

        this.waterObject = GameObject.Find("WaterObject").GetComponent(typeof(WaterObjectAquatica)) as WaterObjectAquatica;
        if (this.waterObject.getWaterGrid() == null)
        {
            Debug.Log("waterObject is null");
        }

        // Lifts the boat so the first patch sits on the surface, taken as 10 above the grid
        // height: grid height 0.5 and patch local y -0.4 give y = 10.5 + 0.4 = 10.9. At least one
        // patch must exist, or indexing element 0 throws.
        this.myRigidbody.position = new Vector3(this.myTransform.position.x, 10 + waterObject.getWaterGrid().GetHeightAtPosition(new Vector2(this.myTransform.position.x, this.myTransform.position.z)) - (this.waterPatches[0] as WaterPhysicsPatch).locPos.y, this.myTransform.position.z);
        
        this.myRigidbody.rotation = Quaternion.identity;

        this.Volumes = new Vector3[this.waterPatches.Length];
        this.upForces = new Vector3[this.waterPatches.Length];
        this.dragForces = new Vector3[this.waterPatches.Length];
        this.velRiseForces = new Vector3[this.waterPatches.Length];

        for (int i = 0; i < this.waterPatches.Length; i++)
        {
            this.upForces[i] = Vector3.zero;
            this.dragForces[i] = Vector3.zero;
            this.velRiseForces[i] = Vector3.zero;
        }

        this.checkpointArrow = this.myTransform.Find("PlayerCamera/CheckpointArrow");
        this.checkpointArrow.renderer.enabled = false;
        this.PSGUI = (GameObject.Find("RootObject").GetComponent(typeof(PlayStateGUI)) as PlayStateGUI);
    }

    /// <summary>
    /// Coroutine that runs while the left mouse button stays down: each frame it moves the
    /// dragJoint's object to the boat's x and z at surface height minus the patch's local y. Once
    /// the button is released, it makes the body non-kinematic and destroys the joint component.
    /// dragJoint must be set before it starts.
    /// </summary>
    private IEnumerator DragObject()
    {
        Camera ac;
        ac = Camera.main;

        while (Input.GetMouseButton(0))
        {
            this.dragJoint.transform.position = new Vector3(this.myTransform.position.x, 10 + waterObject.getWaterGrid().GetHeightAtPosition(new Vector2(this.myTransform.position.x, this.myTransform.position.z)) - (this.myTransform.Find("WaterPatches/WaterPhysicsPatch").GetComponent(typeof(WaterPhysicsPatch)) as WaterPhysicsPatch).locPos.y, this.myTransform.position.z);
            yield return new WaitForEndOfFrame();
        }

        this.myRigidbody.isKinematic = false;
        UnityEngine.Object.Destroy(this.dragJoint);
        this.dragJoint = null;
        yield break;
    }

    /// <summary>
    /// Sent by PlayStateGUI when the wave height changes: puts the boat back on the new surface as
    /// Start does, at rest.
    /// </summary>
    public void resetPosition()
    {
        this.myRigidbody.position = new Vector3(this.myTransform.position.x, 10 + waterObject.getWaterGrid().GetHeightAtPosition(new Vector2(this.myTransform.position.x, this.myTransform.position.z)) - (this.waterPatches[0] as WaterPhysicsPatch).locPos.y, this.myTransform.position.z);
        this.myRigidbody.velocity = Vector3.zero;
        this.myRigidbody.angularVelocity = Vector3.zero;
    }

    public void ignoreSteer(bool val)
    {
        this._ignoreSteer = val;
    }

    /// <summary>
    /// Writes only the shared _Player value; motor takes it up on the next Update, where it is
    /// clamped to -0.3 to 1.
    /// </summary>
    public void setThrottle(float pMotor)
    {
        this._Player.throttleFactor = pMotor;
    }

    public void setSteer(float pSteer)
    {
        this._Player.steerFactor = pSteer;
    }

    public void OnMouseDown()
    {
        // Clicks on the boat's collider are passed on to both cockpit controls.
        this.ThrottleScript.OnMouseDown();
        this.SteeringWheelScript.OnMouseDown();
    }

    public void OnMouseUp()
    {
        this.ThrottleScript.OnMouseUp();
        this.SteeringWheelScript.OnMouseUp();
    }

    public void OnCollisionEnter(Collision collInfo)
    {
        int i;
        // Any contact involving a Fender or LevelLimit object, or two colliders with the same name
        // once Unity's "(Clone)" instance suffix is stripped, ends the handler with no sound and
        // no message.
        for (i = 0; i < collInfo.contacts.Length; i++)
        {
            String currentObject = collInfo.contacts[i].thisCollider.gameObject.name;
            String collidingObject = collInfo.contacts[i].otherCollider.gameObject.name;

            currentObject = currentObject.Replace("(Clone)", "");
            collidingObject = collidingObject.Replace("(Clone)", "");

            if (collidingObject == "Fender" || currentObject == collidingObject || currentObject == "Fender" || currentObject == "LevelLimit" || collidingObject == "LevelLimit")
            {
                return;
            }
        }

        // Squared relative speed picks the sound: speed 3 gives 9, silent; 5 gives 25,
        // CrashSounds[0]; 8 gives 64, CrashSounds[1]; 10 or more gives 100 or more,
        // CrashSounds[2].
        float thisSpeed = collInfo.relativeVelocity.sqrMagnitude;
        GameObject audioObject = null;
        if (thisSpeed <= 10f)
        {
        }
        else if ((thisSpeed > 10f) && (thisSpeed <= 40f))
        {
            audioObject = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/CrashSoundObject"), collInfo.contacts[0].point, Quaternion.identity) as GameObject;
            audioObject.audio.PlayOneShot((audioObject.GetComponent(typeof(CrashSoundBehaviour)) as CrashSoundBehaviour).CrashSounds[0]);
        }
        else if ((thisSpeed > 40f) && (thisSpeed < 100f))
        {
            audioObject = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/CrashSoundObject"), collInfo.contacts[0].point, Quaternion.identity) as GameObject;
            audioObject.audio.PlayOneShot((audioObject.GetComponent(typeof(CrashSoundBehaviour)) as CrashSoundBehaviour).CrashSounds[1]);
        }
        else
        {
            audioObject = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/CrashSoundObject"), collInfo.contacts[0].point, Quaternion.identity) as GameObject;
            audioObject.audio.PlayOneShot((audioObject.GetComponent(typeof(CrashSoundBehaviour)) as CrashSoundBehaviour).CrashSounds[2]);
        }

        // The message depends on whether the other collider belongs to the active terrain, and it
        // is sent even when no sound played.
        if (collInfo.collider == Terrain.activeTerrain.collider)
        {
            PSGUI.LogMessage(PSGUI.getGUIText(95));
        }
        else
        {
            PSGUI.LogMessage(PSGUI.getGUIText(62));
        }

        // The spawned sound object is removed two seconds later.
        UnityEngine.Object.Destroy(audioObject, 2f);
    }

    public void Update()
    {
        this.lookAtNextCheckpoint();

        // processInput runs before motor and steer are refreshed below, so it works with the
        // previous frame's values.
        processInput();

        Vector3 velocityV = myRigidbody.velocity;
        velocityV.y = 0f;
        // Horizontal speed only; the needle turns 4.2 degrees per scaled unit starting from -90,
        // so a speed of 5 becomes 9.7 and an angle of about -49.3 degrees.
        float velocity = velocityV.magnitude * 1.94f;

        GameObject.Find("Speedzeiger").transform.localRotation = Quaternion.AngleAxis(velocity * 4.2f - 90f, -Vector3.forward);

        this.motor = this._Player.throttleFactor;
        // Reverse is limited to 30% thrust; throttleFactor itself may step past these limits, but
        // motor never does.
        this.motor = Mathf.Clamp(this.motor, -0.3f, 1f);
        this.steer = this._Player.steerFactor;

        // Full steer of ±1 turns the rudder needle ∓90 degrees.
        GameObject.Find("Ruderzeiger").transform.localRotation = Quaternion.AngleAxis(-this.steer * 90f, Vector3.forward);

        if (this._Player.currentView == PlayerViews.Helicopter)
        {
            // Orbit camera: pitch comes from mouseViewY, and yaw is mouseViewX plus the boat's
            // yaw, so the view turns with the boat. The camera sits distance units back along the
            // rotated forward axis, e.g. 10 units straight behind at zero angles.
            Quaternion rotation = Quaternion.Euler(this.mouseViewY, (this.mouseViewX) + this.myTransform.rotation.eulerAngles.y, 0f);
            Vector3 vector = rotation * new Vector3(0f, 0f, -this.distance) + this.myTransform.position;
            this.myTransform.Find("PlayerCamera").rotation = rotation;
            this.myTransform.Find("PlayerCamera").position = vector;
        }

        if (this.PSGUI.BinocularsActive())
        {
            // The main camera is put at the cockpit camera's starting point each frame; only its
            // position is set, so binocular mouse look keeps its rotation.
            Camera.main.transform.position = this.myTransform.TransformPoint(this.initialPosition);
        }
    }

    public void FixedUpdate()
    {
        int i;
        // rho scales buoyancy; viscf scales the resistance to a patch moving along its own normal.
        float rho = 1f;
        float enterdep = dragFactor;
        float viscf = 2f;

        for (i = 0; i < this.waterPatches.Length; i++)
        {
            WaterPhysicsPatch patch = this.waterPatches[i] as WaterPhysicsPatch;
            // Refreshes the patch's world position, normal and velocity from the current transform
            // before they are read.
            patch.updatePatch(this.myTransform);

            Vector3 worldPatchPos = patch.worldPos;

            // Depth of the patch below the surface, positive when submerged: a patch at y 10.2
            // under a surface of 10.5 gives 0.3.
            float localWaterLevel = 10 + waterObject.getWaterGrid().GetHeightAtPosition(new Vector2(worldPatchPos.x, worldPatchPos.z)) - worldPatchPos.y;

            if (localWaterLevel > 0f)
            {
                // Displaced volume along the patch normal; buoyancy scales it per axis by the
                // water surface normal, so tilted waves push sideways as well as up.
                this.Volumes[i] = patch.normal * patch.Area * localWaterLevel;
                this.upForces[i] = Vector3.Scale(this.Volumes[i], waterObject.getWaterGrid().GetNormalAtPosition(new Vector2(worldPatchPos.x, worldPatchPos.z))) * rho;

                // Local boat velocity times patch area, so larger patches feel proportionally more
                // drag.
                Vector3 relativeVelocityPatch = this.myTransform.InverseTransformDirection(this.myRigidbody.velocity) * patch.Area;
                Vector3 dragV = -Vector3.Scale(relativeVelocityPatch, dragVector);
                this.dragForces[i] = this.myTransform.TransformDirection(dragV);

                // Opposes the patch's motion along its own normal, damping vertical bobbing of
                // flat patches.
                this.velRiseForces[i] = -viscf * patch.Area * Vector3.Dot(patch.normal, patch.velocity) * patch.normal;

                this.myRigidbody.AddForceAtPosition(this.upForces[i], worldPatchPos);
                this.myRigidbody.AddForceAtPosition(this.dragForces[i], worldPatchPos);
                this.myRigidbody.AddForceAtPosition(this.velRiseForces[i], worldPatchPos);
            }
            else
            {
                // Out of the water a patch contributes only its own weight, since the body's
                // gravity is off.
                this.myRigidbody.AddForceAtPosition(patch.mass * Physics.gravity, worldPatchPos);
            }
        }

        Vector3 worldPropellerPos = this.myTransform.TransformPoint(this.propellerPos);

        float waterLevel = 10 + waterObject.getWaterGrid().GetHeightAtPosition(new Vector2(worldPropellerPos.x, worldPropellerPos.z));

        if (worldPropellerPos.y < waterLevel)
        {
            float displacedSteer;

            if (!this._ignoreSteer)
            {
                // Multiplying by 0.01745329 turns degrees into radians for Cos and Sin; full steer
                // at the default 20 degrees gives 0.349.
                displacedSteer = this.steer * this.propellerTurningAngle * 0.01745329f;
            }
            else
            {
                displacedSteer = 0f;
            }

            // At 0.349 the drive is 0.940 of forward minus 0.342 of right; a negative motor
            // reverses the push.
            Vector3 intendedPropellerDrive = this.myTransform.forward * Mathf.Cos(displacedSteer) - this.myTransform.right * Mathf.Sin(displacedSteer);

            this.myRigidbody.AddForceAtPosition((intendedPropellerDrive * this.engineForce) * motor, worldPropellerPos);

            Vector3 vVelocity = this.myRigidbody.velocity;

            for (int e = 0; e < this.engineSpumes.Length; e++)
            {
                ParticleEmitter pe = this.engineSpumes[e].particleEmitter;
                // Spray drifts backward relative to the boat in proportion to throttle, flattened
                // to the horizontal.
                Vector3 vel = this.myRigidbody.velocity - base.transform.forward * 10 * motor;
                vel.y = 0;
                pe.worldVelocity = vel;

                // Near idle but still moving, each emitter puts out a single particle; otherwise
                // it emits 3 times the throttle magnitude, e.g. 1.5 at half throttle, on every
                // physics step.
                if (Mathf.Abs(this.motor) <= 0.3f && myRigidbody.velocity.sqrMagnitude > 1.5f)
                {
                    pe.minEmission = 1;
                    pe.maxEmission = 1;
                }
                else
                {
                    pe.minEmission = Mathf.Abs(this.motor) * 3;
                    pe.maxEmission = Mathf.Abs(this.motor) * 3;
                }

                pe.Emit();
            }
        }

        base.audio.volume = 0.3f + Mathf.Abs(this.motor);
        // rpmPitch eases toward the throttle magnitude: with a 0.02 s step the blend is 0.008, so
        // from 0 at full throttle it first reaches 0.008. Pitch then spans 0.3 at rest to 1.0 at
        // full.
        this.rpmPitch = Mathf.Lerp(this.rpmPitch, Mathf.Abs(this.motor), Time.deltaTime * 0.4f);
        base.audio.pitch = 0.3f + 0.7f * this.rpmPitch;
    }

    public override void processInput()
    {
        if (Input.GetKey("up") || Input.GetKey(KeyCode.W))
        {
            // From a standstill the first press jumps to 0.1, and the step below adds 0.02 in the
            // same frame, giving 0.12. The handle angle is motor × 35 + 311 degrees, e.g. 346 at
            // full, using motor before the new value reaches it.
            if (Mathf.Approximately(this.motor, 0f))
            {
                Debug.Log("Standgas");
                this.motor = 0.1f;
                this.setThrottle(0.1f);
                this.myTransform.Find("Bert450_Throttle").localRotation = Quaternion.AngleAxis(this.motor * 35f + 311f, Vector3.right);
            }

            // The 0.01 margin against a 0.02 step lets throttleFactor reach 1.01 from 0.99; Update
            // clamps motor back to 1.
            if ((this.motor + 0.01f) <= 1f)
            {
                this.setThrottle(this.motor + 0.02f);
                this.myTransform.Find("Bert450_Throttle").localRotation = Quaternion.AngleAxis(this.motor * 35f + 311f, Vector3.right);
            }
        }
        else if (Input.GetKey("down") || Input.GetKey(KeyCode.S))
        {
            if (Mathf.Approximately(this.motor, 0f))
            {
                Debug.Log("Standgas");
                this.motor = -0.1f;
                this.setThrottle(-0.1f);
                this.myTransform.Find("Bert450_Throttle").localRotation = Quaternion.AngleAxis(this.motor * 35f + 311f, Vector3.right);
            }

            // Below -0.3 Update keeps clamping motor, so the handle stops moving while
            // throttleFactor is set to 0.02 under it each frame.
            if ((this.motor - 0.01f) >= -1f)
            {
                this.setThrottle(this.motor - 0.02f);
                this.myTransform.Find("Bert450_Throttle").localRotation = Quaternion.AngleAxis(this.motor * 35f + 311f, Vector3.right);
            }
        }

        if (Input.GetKey("left") || Input.GetKey(KeyCode.A))
        {
            // Steering moves 0.01 per frame within about -1 to 1. The handlebar turns -360 degrees
            // per unit of steer, e.g. half a turn at 0.5, and is then tilted 25 degrees about its
            // x axis.
            if ((this.steer - 0.01) >= -1.0)
            {
                this.setSteer(this.steer - 0.01f);
                this.myTransform.Find("Bert450_Lenker").localRotation = Quaternion.AngleAxis(-this.steer * 360f, Vector3.forward);
                this.myTransform.Find("Bert450_Lenker").Rotate(25f, 0f, 0f);
            }
        }
        else if (Input.GetKey("right") || Input.GetKey(KeyCode.D))
        {
            if ((this.steer + 0.01) <= 1.0)
            {
                this.setSteer(this.steer + 0.01f);
                this.myTransform.Find("Bert450_Lenker").localRotation = Quaternion.AngleAxis(-this.steer * 360f, Vector3.forward);
                this.myTransform.Find("Bert450_Lenker").Rotate(25f, 0f, 0f);
            }
        }

        if (Input.GetKeyDown("space"))
        {
            this.setSteer(0f);
            this.myTransform.Find("Bert450_Lenker").localRotation = Quaternion.AngleAxis(0f, Vector3.forward);
            this.myTransform.Find("Bert450_Lenker").Rotate(25f, 0f, 0f);
        }

        // Either Control key cuts the throttle to zero and returns the handle to its 311-degree
        // rest angle.
        if (Input.GetKeyDown(KeyCode.LeftControl) || Input.GetKeyDown(KeyCode.RightControl))
        {
            this.setThrottle(0f);
            this.myTransform.Find("Bert450_Throttle").localRotation = Quaternion.Euler(311f, 0f, 0f);
        }

        if (Input.GetKeyDown("1"))
        {
            this.PSGUI.setBinocularsActive(false);
            this.showMainView();
            this.showShip(true);
        }
        else if (Input.GetKeyDown("2"))
        {
            this.PSGUI.setBinocularsActive(false);
            this.showHelicopterView();
            this.showShip(true);
        }
        else if (Input.GetKeyDown("3"))
        {
            this.showMainView();
            this.PSGUI.setBinocularsActive(true);
            this.showShip(false);
        }

        // Right-button mouse look turns the boat's camera in the cockpit without binoculars, or
        // the main camera with them; the helicopter branch is reached only when neither applies.
        if (Input.GetButton("Fire2") && (this._Player.currentView == PlayerViews.Cockpit) && !this.PSGUI.BinocularsActive())
        {
            this.xAxis = Input.GetAxis("Mouse X") * 5f;
            this.yAxis = Input.GetAxis("Mouse Y") * 2f;
            this.myTransform.Find("PlayerCamera").Rotate(Vector3.up, this.xAxis * 2f);
            this.myTransform.Find("PlayerCamera").Rotate(new Vector3(-this.yAxis * 2f, 0f, 0f));
        }
        else if (Input.GetButton("Fire2") && this.PSGUI.BinocularsActive())
        {
            this.xAxis = Input.GetAxis("Mouse X") * 5f;
            this.yAxis = Input.GetAxis("Mouse Y") * 2f;
            Camera.main.transform.Rotate(Vector3.up, this.xAxis * 2f);
            Camera.main.transform.Rotate(new Vector3(-this.yAxis * 2f, 0f, 0f));
        }
        else if (this._Player.currentView == PlayerViews.Helicopter)
        {
            if (Input.GetButton("Fire2"))
            {
                this.mouseViewX += Input.GetAxis("Mouse X") * 5f;
                this.mouseViewY -= Input.GetAxis("Mouse Y") * 3f;
            }

            // Each scroll unit changes orbit distance by 5, kept between 10 and 70; pitch is held
            // between the boat's height minus 5 and plus 50.
            float d = Input.GetAxis("Mouse ScrollWheel");
            this.distance += d * 5f;
            this.distance = Mathf.Clamp(this.distance, 10f, 70f);
            this.mouseViewY = MotorBoat.ClampAngle(this.mouseViewY, this.myTransform.position.y - 5f, this.myTransform.position.y + 50f);
        }
    }

    protected override void showShip(bool val)
    {
        // Hull and cockpit instrument renderers are switched together; colliders and physics are
        // untouched.
        base.renderer.enabled = val;
        this.myTransform.Find("Bert450_Lenker").renderer.enabled = val;
        this.myTransform.Find("Bert450_Throttle").renderer.enabled = val;
        this.myTransform.Find("Bert450_Kompass/Kompass_Kugel").renderer.enabled = val;
        this.myTransform.Find("RuderAnzeige").renderer.enabled = val;
        this.myTransform.Find("SpeedAnzeige").renderer.enabled = val;
        this.myTransform.Find("RuderAnzeige/Ruderzeiger").renderer.enabled = val;
        this.myTransform.Find("SpeedAnzeige/Speedzeiger").renderer.enabled = val;
    }

    public override void showMainView()
    {
        Debug.Log("Mainview");
        this.myTransform.Find("PlayerCamera").rotation = this.myTransform.rotation;
        // Fixed cockpit offset in boat space, with the camera facing the boat's heading.
        this.myTransform.Find("PlayerCamera").localPosition = new Vector3(0f, 3.287453f, -0.6033936f);
        this._Player.currentView = PlayerViews.Cockpit;
    }

    public override void showHelicopterView()
    {
        Debug.Log("Helicopterview");
        this.myTransform.Find("PlayerCamera").rotation = Quaternion.Euler(0f, 0f, 0f);
        // Starting helicopter spot, distance units back and turned 10 degrees about world y; from
        // then on Update recomputes it from the mouse angles every frame.
        this.myTransform.Find("PlayerCamera").position = (Quaternion.Euler(0f, 10f, 0f) * new Vector3(0f, 0f, -this.distance)) + this.myTransform.position;
        this._Player.currentView = PlayerViews.Helicopter;
    }

    /// <summary>
    /// Wraps once by 360 when outside ±360, then clamps: 370 becomes 10, which is then held within
    /// min and max.
    /// </summary>
    private static float ClampAngle(float angle, float min, float max)
    {
        if (angle < -360f)
        {
            angle += 360f;
        }
        if (angle > 360f)
        {
            angle -= 360f;
        }
        return Mathf.Clamp(angle, min, max);
    }

    public void lookAtNextCheckpoint()
    {
        // Called every Update, so the arrow tracks the last point given to setTarget.
        checkpointArrow.LookAt(target);
    }

    public void setTarget(Vector3 _target)
    {
        this.target = _target;
    }
}
