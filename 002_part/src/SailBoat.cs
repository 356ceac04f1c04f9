/*
 * Simulates a sailboat on a wave grid as a Unity rigidbody driven entirely by forces. FixedUpdate
 * floats the hull on its WaterPhysicsPatch children and adds sail thrust, a yaw torque, heel and
 * motor thrust. Update first reads keys in processInput, then runs updateGarments, which turns the
 * wind direction into the apparent-wind angle, the point of sail and the factors TrimFaktor,
 * KraengungsFaktor and LuvLeeFaktor. FixedUpdate consumes those factors; Update uses the angles in
 * the same frame to swing the boom and the fore sail. Sail size and angle targets come from the
 * trim window drawn in TrimPanel or from keys. Start must run first, since every other method
 * relies on the transforms, water object and patch arrays it resolves.
 */
using UnityEngine;
using System.Collections;

public class SailBoat : Ship {
	
	/// <summary>
	/// Points of sail. updateGarments picks one from the absolute apparent-wind angle: below 25
	/// degrees, 25 to 76, 75 to 111, 110 to 161, and above 160. It then uses the choice to select
	/// sail divisors and thrust modifiers.
	/// </summary>
	enum BootWindKurs
	{
		IM_WIND=0,
		AM_WIND=1,
		HALBER_WIND=2,
		RAUMER_WIND=3,
		VOR_DEM_WIND=4
	};
	
	/// <summary>
	/// Copied into the rigidbody's mass in Start.
	/// </summary>
	public float mass;
	
	/// <summary>
	/// Scales motor thrust in FixedUpdate, which multiplies it by the throttle value motor in
	/// [-1,1].
	/// </summary>
	public float engineForce;
	
	/// <summary>
	/// Scales sail thrust in FixedUpdate, which multiplies it by TrimFaktor, or by a fixed 0.2
	/// while currentlyTacking is set.
	/// </summary>
	public float sailForce;
	
	public float rudder;
	
	/// <summary>
	/// Maximum propeller deflection in degrees, reached at full steer; FixedUpdate converts it to
	/// radians.
	/// </summary>
	public float propellerTurningAngle;
	
	public float angularDrag;
	
	public Texture2D TrimTrennlinie;
	
	/// <summary>
	/// Per-axis drag coefficients in the boat's local frame; each patch's local velocity is scaled
	/// component-wise by this vector.
	/// </summary>
	public Vector3 dragVector;
	public float volume;
	
	public GUISkin guiskin;
	
	private Transform GrossSegel;
	private Transform VorSegel;
	private Transform Grossbaum;
	
	private Transform RuderZeiger;
	private Transform aWindzeiger;
	private Transform Windzeiger;
	private Transform windAnzeigeHeliParent;
	
	bool drawTrimWindow=false;
	
	/// <summary>
	/// Trim window rectangle. OnGUI clamps it every frame and GUI.Window returns the dragged
	/// position.
	/// </summary>
	private Rect windowRect = new Rect (320, 10, 260, 25);
	
	private Vector3 windForce = new Vector3(0,0,0);
	
	private MeshMorpher VorsegelMorpher;
	private MeshMorpher GrosssegelMorpher;
	
	public bool isMotorOn=false;
	
	public float velocity=0f;
	
	
	private bool _ignoreSteer=false;
	
	/// <summary>
	/// Yaw factor computed at the end of updateGarments; FixedUpdate applies it as a torque about
	/// world up, multiplied by 10.
	/// </summary>
	private float LuvLeeFaktor=1f;
	
	public Transform[] engineSpumes;
	
	public SailThrottle ThrottleScript;
	public SailSteeringWheel SteeringWheelScript;
	private MotorSwitchBehaviour MotorSwitchScript;
	
	public AudioSource MotorSource;
	public AudioSource KillSource;
	
	private PlayStateGUI PSGUI;
	
	
	
	/// <summary>
	/// Sail thrust factor, recomputed each frame in updateGarments and clamped to [0.01, 1].
	/// </summary>
	private float TrimFaktor;
	
	/// <summary>
	/// Morph and thrust factors of the main and fore sail. updateGarments sets them to 0 when the
	/// sail luffs, and Update plays KillSource while either one is exactly 0.
	/// </summary>
	private float GrosssegelFaktor;
	private float VorsegelFaktor;
	
	/// <summary>
	/// Target sizes from the trim sliders in [0,1]; the old values let Update detect when a target
	/// stayed unchanged between frames.
	/// </summary>
	private float mainSailSizeValue;
	private float oldmainSailSizeValue;
	private float foreSailSizeValue;
	private float oldforeSailSizeValue;
	
	/// <summary>
	/// Boom opening limit in [0,80], set by keys F/G or the slider.
	/// </summary>
	private float mainSailAngleValue;
	private float oldmainSailAngleValue;
	/// <summary>
	/// Main sail's wind angle wrapped into (0,360]; Update falls back on it only when
	/// BootWindWinkel180 is exactly 0.
	/// </summary>
	private float GrosssegelWindWinkel360=0;
	/// <summary>
	/// Boom angle actually used: the smaller of the apparent-wind angle and mainSailAngleValue.
	/// </summary>
	private float maxPosWindAngle;
	/// <summary>
	/// Apparent-wind angle relative to the bow in (-180,180]; its sign tells which side the wind
	/// comes from.
	/// </summary>
	private float BootWindWinkel180;
	
	/// <summary>
	/// Fore sail sheet angle in [0,60]; the trim label shows it plus 20.
	/// </summary>
	private float foreSailAngleValue;
	private float oldforeSailAngleValue;
	
	/// <summary>
	/// Side flags of each sail. The old fore-sail flag differs from the current one only while a
	/// shift animation is running.
	/// </summary>
	private bool foreSailPort=false;
	private bool mainSailPort=false;
	
	private bool oldForeSailPort=false;
	private bool oldMainSailPort=false;
	
	private bool currentlyTacking=false;
	
	/// <summary>
	/// Progress of the fore sail's side change, from 0 to 1; it grows by 0.2 per second, so a shift
	/// takes about five seconds.
	/// </summary>
	private float mainSailShiftAnimWeight=0f;
	private float foreSailShiftAnimWeight=0f;
	private bool FSshifting=false;
	private bool MSshifting=false;
	private Quaternion mainSailShiftStartRotation;
	private Quaternion foreSailShiftStartRotation;
	/// <summary>
	/// Heel factor from updateGarments; FixedUpdate rolls the patch parent by a quarter of it,
	/// signed by the wind side.
	/// </summary>
	private float KraengungsFaktor;
	
	/// <summary>
	/// Copy of BootWindWinkel180 whose sign picks the direction of heel and of yaw torque.
	/// </summary>
	private float appWindBootRotation;
	
	private bool foreSailSide;
	private bool mainSailSide;
	
	private float currentWindRotation = 0f;
	
	/// <summary>
	/// Interpolation parameters for the sail scales, advanced 0.3 per second in Update.
	/// </summary>
	private float mainSailSizeLerpValue = 1f;
	private float foreSailSizeLerpValue = 1f;
	
	private GameObject rootObject;
	
	// WaterObject Reference
	private WaterObjectAquatica waterObject; 
	
	// WaterPhysicsPatches Reference
	private Component[]	waterPatches;
	/// <summary>
	/// Parent of the water patches. FixedUpdate rolls it to heel the buoyancy layout, not the
	/// visible hull.
	/// </summary>
	private Transform waterPatchesParent;
	
	/// <summary>
	/// Local-space point where both sail and motor forces are applied.
	/// </summary>
	public Vector3 propellerPos;
	public	float dragFactor;
	/// <summary>
	/// Stays false until Start has built the patch arrays, so FixedUpdate skips all forces before
	/// then.
	/// </summary>
	private bool physicsEnabled = false;
	
	// Water Volume Vectors
	private Vector3[] Volumes;
	private Vector3[] upForces;
	private Vector3[] dragForces;
	private Vector3[] velRiseForces;
	
	// RPM calculation
	private float rpmPitch = 0f;
	
	private bool posDragEnabled;
	private SpringJoint dragJoint;
	private Vector3 newPosition;
	
	/// <summary>
	/// Shows or hides the hull and every instrument and sail renderer found under the listed child
	/// paths. Key 3 hides them for the binocular view and keys 1 and 2 show them again. Each path
	/// must exist, or Find returns null and the renderer access throws.
	/// </summary>
	protected override void showShip(bool val)
	{
		renderer.enabled = val;
		myTransform.Find("Segler_Lenker").renderer.enabled = val;
		myTransform.Find("Segler_Gas").renderer.enabled = val;
		myTransform.Find("Kompass/Kompass_Kugel").renderer.enabled = val;
		myTransform.Find("RuderAnzeige").renderer.enabled = val;
		myTransform.Find("RuderAnzeige/Ruderzeiger").renderer.enabled = val;
		myTransform.Find("Segler_Grossbaum").renderer.enabled = val;
		myTransform.Find("Segler_Grossbaum/SchotPunkt").renderer.enabled = val;
		myTransform.Find("WindAnzeige").renderer.enabled = val;
		myTransform.Find("WindAnzeige/Windzeiger").renderer.enabled = val;
		myTransform.Find("WindAnzeige/aWindzeiger").renderer.enabled = val;
		myTransform.Find("VorSegel").renderer.enabled = val;
		myTransform.Find("VorSegel/SchotPunkt").renderer.enabled = val;
		myTransform.Find("GrossSegel").renderer.enabled = val;
		myTransform.Find("MotorSwitch").renderer.enabled = val;
	}
	
	// Use this for initialization
	public void Start () {
		 // Base setup runs first; afterwards the rigidbody is configured from the public fields,
		 // gravity is turned off and drag and interpolation are set.
		 base.Start();
		
		// Initialization
		myTransform = transform;
		myRigidbody = rigidbody;
		
		myRigidbody.mass = mass;
		
		myRigidbody.angularDrag = angularDrag;
		myRigidbody.interpolation = RigidbodyInterpolation.Interpolate;
		// With gravity off, the only downward pull comes from FixedUpdate, which adds patch mass
		// times gravity to each patch that is out of the water.
		myRigidbody.useGravity = false;
		
		myRigidbody.drag = dragFactor;
		
		audio.loop = true;
		audio.Play();
		
		// Cockpit camera offset saved here; Update reuses it to place the main camera while
		// binoculars are active.
		initialPosition = GameObject.Find ("PlayerCamera").transform.localPosition;
		
		GrossSegel = myTransform.Find ("GrossSegel");
		VorSegel = myTransform.Find ("VorSegel");
		Grossbaum = myTransform.Find ("Segler_Grossbaum");
		RuderZeiger = myTransform.Find ("RuderAnzeige/Ruderzeiger");
		aWindzeiger = myTransform.Find ("WindAnzeige/aWindzeiger");
		Windzeiger = myTransform.Find ("WindAnzeige/Windzeiger");
		windAnzeigeHeliParent = myTransform.Find ("WindAnzeigeHeliParent");
		
		// The helicopter wind indicator starts hidden; showHelicopterView and showMainView toggle
		// it.
		windAnzeigeHeliParent.Find ("WindAnzeigeHeli").gameObject.SetActiveRecursively (false);
		
		// Acquire Water Object Reference
		waterObject = GameObject.Find ("WaterObject").GetComponent(typeof(WaterObjectAquatica)) as WaterObjectAquatica;
		
		// Acquire WaterPhysicsPatches Trans-Component References
		waterPatches = GetComponentsInChildren(typeof(WaterPhysicsPatch));
		// Waterpatches == null
		if(waterPatches == null)
			Debug.Log("Waterpatches == null");
		
		waterPatchesParent = myTransform.Find("WaterPatches");
		
		// Set initial position relative to the water level at the boat's position.
		myRigidbody.position = new Vector3(myTransform.position.x, 10f - - waterObject.getWaterGrid().GetHeightAtPosition(new Vector2(myTransform.position.x, myTransform.position.z)) - ((waterPatches[0] as WaterPhysicsPatch).locPos.y), myTransform.position.z);
		myRigidbody.rotation = Quaternion.identity;
		
		rootObject = GameObject.Find("RootObject");
		
		PSGUI = rootObject.GetComponent(typeof(PlayStateGUI)) as PlayStateGUI;
		checkpointArrow = myTransform.Find ("PlayerCamera/CheckpointArrow");
		
		checkpointArrow.renderer.enabled = false;
		
		currentWindRotation = rootObject.GetComponent<PlayStateGUI> ().passedValues.windDirection;
		
		// Initialize Arrays of WaterPhysicsPatches Volume vectors
		Volumes = new Vector3[waterPatches.Length];
		upForces = new Vector3[waterPatches.Length];
		dragForces = new Vector3[waterPatches.Length];
		velRiseForces = new Vector3[waterPatches.Length];
		
		// Loop over every WaterPhysicsPatch
		for(int i=0; i < waterPatches.Length; i++)
		{
			upForces[i] = Vector3.zero;
			dragForces[i] = Vector3.zero;
			velRiseForces[i] = Vector3.zero;
		}
		
		foreSailPort = false;
		mainSailPort = false;
		
		oldForeSailPort = false;
		oldMainSailPort = false;
		
		VorsegelMorpher = VorSegel.GetComponent(typeof(MeshMorpher)) as MeshMorpher;
		
		GrosssegelMorpher = GrossSegel.GetComponent(typeof(MeshMorpher)) as MeshMorpher;
		
		// Set after every array and morpher is assigned, so FixedUpdate can now index all of them
		// safely.
		physicsEnabled = true;
		
		MotorSwitchScript = myTransform.Find("MotorSwitch").GetComponent(typeof(MotorSwitchBehaviour)) as MotorSwitchBehaviour;
		GUI.changed = true;
	}
	
	public void setMotorRunning(bool val)
	{
		this.isMotorOn = val;
	}
	
	/// <summary>
	/// Coroutine that, while the left mouse button is held, moves the drag joint's transform each
	/// frame to the surface height under the boat, using the same offset as Start. On release it
	/// makes the rigidbody non-kinematic again and destroys the joint.
	/// </summary>
	IEnumerator DragObject()
	{
	    Camera camera = Camera.main;
		while (Input.GetMouseButton (0)) {
			dragJoint.transform.position = new Vector3(myTransform.position.x,10f - - waterObject.getWaterGrid().GetHeightAtPosition(new Vector2(myTransform.position.x, myTransform.position.z)) - ((myTransform.Find ("WaterPatches/WaterPhysicsPatch").GetComponent(typeof(WaterPhysicsPatch)) as WaterPhysicsPatch).locPos.y), myTransform.position.z);
			
	       	yield return new WaitForEndOfFrame ();
		}
		myRigidbody.isKinematic = false;
		Destroy (dragJoint);
		dragJoint = null;
	}
	
	// Update is called once per frame
	public void Update () {
		
		// Order matters here: processInput changes steer and sail angles before updateGarments
		// reads them, and updateGarments refreshes the wind angles that the boom logic below uses.
		lookAtNextCheckpoint ();
		
		
		processInput();
		updateGarments();
		
		if(PSGUI==null)
			PSGUI = rootObject.GetComponent(typeof(PlayStateGUI)) as PlayStateGUI;
		
		motor = _Player.throttleFactor;
		steer = _Player.steerFactor;
		
		// The rudder needle turns up to 90 degrees each way, following steer in [-1,1].
		RuderZeiger.localRotation = Quaternion.Euler(42, 0, -steer * 90f);
		
		// The lerp parameter climbs to 1 in about 3.3 seconds; Mathf.Lerp clamps it, so from then
		// on the size snaps to its target. Example: t 0.5, current 0.2, target 1 gives 0.6.
		mainSailSizeLerpValue += Time.deltaTime*0.3f;
		
		_Player.currentmainSailSize = Mathf.Lerp (_Player.currentmainSailSize, mainSailSizeValue, mainSailSizeLerpValue);
		
		// Once the parameter has passed 1 and the target has not changed since last frame, it
		// restarts at 0 and the easing cycle begins again.
		if (mainSailSizeLerpValue > 1 && oldmainSailSizeValue == mainSailSizeValue) {
			mainSailSizeLerpValue = 0;
		}
		
		GrossSegel.localScale = new Vector3 (_Player.currentmainSailSize, _Player.currentmainSailSize, _Player.currentmainSailSize );
		oldmainSailSizeValue = mainSailSizeValue;
		
		foreSailSizeLerpValue += Time.deltaTime*0.3f;
		
		_Player.currentforeSailSize = Mathf.Lerp (_Player.currentforeSailSize, foreSailSizeValue, foreSailSizeLerpValue);
		
		if (foreSailSizeLerpValue > 1 && oldforeSailSizeValue == foreSailSizeValue) {
			foreSailSizeLerpValue = 0;
		}
		
		VorSegel.localScale = new Vector3 (_Player.currentforeSailSize, _Player.currentforeSailSize, _Player.currentforeSailSize );
		oldforeSailSizeValue = foreSailSizeValue;
		
		
		// The apparent-wind needle's z angle comes in [0,360); the loops fold it into [-180,180]
		// so its absolute value measures the wind's angle off the bow.
		float winkel = aWindzeiger.localRotation.eulerAngles.z;
		
		//normalize to [-180;180]
		while(winkel>180f)
			winkel-=360f;
		while(winkel <-180f)
			winkel+=360f;
		
		// The boom cannot open further than the wind allows. Example: apparent wind 50 degrees
		// with the sheet at 80 gives 50.
		maxPosWindAngle = Mathf.Min (Mathf.Abs (winkel), mainSailAngleValue);
		if (maxPosWindAngle > 0 && oldmainSailAngleValue!=maxPosWindAngle)
			_Player.currentmainSailAngle = maxPosWindAngle;
		
		// First guess from the sail's own wind angle. The two sign checks below override it
		// whenever BootWindWinkel180 is nonzero: positive forces starboard (false) and negative
		// forces port (true).
		if (GrosssegelWindWinkel360 >= 180) {
			mainSailPort = false;
		}	else if (GrosssegelWindWinkel360 < 180) {
			mainSailPort = true;
		}	
		
		if (mainSailPort && BootWindWinkel180 > 0)
			mainSailPort = !mainSailPort;
		
		if (!mainSailPort && BootWindWinkel180 < 0)
			mainSailPort = !mainSailPort;
		
			// The boom eases toward the signed opening at 3 per second times frame time, and the
			// main sail mesh copies the boom rotation.
			if (mainSailPort) {
				Grossbaum.localRotation = Quaternion.Lerp(Grossbaum.localRotation, Quaternion.Euler(0,maxPosWindAngle,0), Time.deltaTime*3);
				GrossSegel.localRotation = Grossbaum.localRotation;
			}	else if (!mainSailPort) {
				Grossbaum.localRotation = Quaternion.Lerp(Grossbaum.localRotation, Quaternion.Euler(0,-maxPosWindAngle,0), Time.deltaTime*3);
				GrossSegel.localRotation = Grossbaum.localRotation;
			}
		
		oldmainSailAngleValue = maxPosWindAngle;
		
		if(oldforeSailAngleValue!=foreSailAngleValue)
			_Player.currentforeSailAngle=foreSailAngleValue;
		
		// Each frame the fore sail starts from a fixed base pose for its side. The sheet angle is
		// added only while no shift runs, because during a shift shiftSail sets the rotation
		// instead.
		if (!foreSailPort) {
			VorSegel.localRotation = Quaternion.Euler (345.6784f, 339.9940f, 5.146323f);
		}	else if (foreSailPort) {
			VorSegel.localRotation = Quaternion.Euler (345.8186f, 21.55402f, 354.4726f);
		}
		
		if (foreSailPort && !FSshifting) {
			VorSegel.Rotate (0, foreSailAngleValue, 0);
		}	else if (!foreSailPort && !FSshifting) {
			VorSegel.Rotate (0, -foreSailAngleValue, 0);
		}
		
		oldforeSailAngleValue = foreSailAngleValue;
		
		// A side change was requested in TrimPanel. The shift interpolates from the rotation
		// captured before the toggle through twice the signed sail angle plus 20.
		if (oldForeSailPort != foreSailPort) {
			FSshifting = true;
			foreSailShiftAnimWeight += Time.deltaTime * 0.2f;
			if (foreSailShiftAnimWeight >= 1) {
				oldForeSailPort = foreSailPort;
				FSshifting = false;
				// When the shift completes, this return skips the camera, binocular and audio
				// handling for the rest of this frame.
				return;
			}
			shiftSail(VorSegel, !foreSailPort? -(foreSailAngleValue + 20):foreSailAngleValue + 20, foreSailShiftStartRotation, foreSailShiftAnimWeight);
		}	else {
			// While no shift runs, the current pose is kept as the start of the next shift.
			foreSailShiftStartRotation = VorSegel.localRotation;
		}
		
		if(_Player.currentView == PlayerViews.Helicopter)
		{
			// Helicopter camera orbits at distance behind the boat; mouseViewX is added to the
			// boat's heading so the view turns with the hull.
			Quaternion rotation = Quaternion.Euler(mouseViewY, mouseViewX + myTransform.rotation.eulerAngles.y, 0);
			Vector3 position = rotation * new Vector3(0, 0, -distance) + myTransform.position;
			
			myTransform.Find("PlayerCamera").rotation = rotation;
			myTransform.Find("PlayerCamera").position = position;
		}
		
		if(PSGUI.BinocularsActive())
		{
			Camera.main.transform.position = myTransform.TransformPoint(initialPosition);
		}
		
		if(isMotorOn)
		{
			if(!MotorSource.isPlaying)
				MotorSource.Play();
		}
		else
		{
			MotorSource.Stop();
		}
		
		// A luffing sail sets its factor to exactly 0 in updateGarments; this sound plays while
		// either sail is in that state.
		if(VorsegelFaktor == 0 || GrosssegelFaktor == 0)
		{
			if(!KillSource.isPlaying)
				KillSource.Play();
		}	
		else
			KillSource.Stop();
	}
	
	public override void processInput()
	{
		// Held arrow keys step throttle and steer by 0.1 per frame. The guards keep both within
		// [-1,1].
		if(Input.GetKey("up") && ((motor + 0.1) <= 1))
		{
			setThrottle((float)(motor + 0.1f));
			// Throttle lever angle is 311 + 35 * motor degrees, e.g. 346 at full ahead and 276 at
			// full astern.
			myTransform.Find("Segler_Gas").localRotation = Quaternion.AngleAxis(motor * 35 + 311, Vector3.right);
			 
		}
		if(Input.GetKey("down") && ((motor - 0.1) >= -1))
		{
			setThrottle((float)(motor - 0.1f));
			myTransform.Find("Segler_Gas").localRotation = Quaternion.AngleAxis(motor * 35 + 311, Vector3.right);
		}
		
		if(Input.GetKey("left") && ((steer - 0.1) >= -1))
		{
			setSteer((float)(steer - 0.1f));
			// The wheel turns 360 degrees per unit of steer, so full lock is one complete turn.
			myTransform.Find("Segler_Lenker").localRotation = Quaternion.AngleAxis(steer * 360, Vector3.forward);
		}
		if(Input.GetKey("right") && ((steer + 0.1) <= 1))
		{
			setSteer((float)(steer + 0.1f));
			myTransform.Find("Segler_Lenker").localRotation = Quaternion.AngleAxis(steer * 360, Vector3.forward);
		}
		
		if(Input.GetKeyDown("space"))
		{
			setSteer (0);
			myTransform.Find("Segler_Lenker").localRotation = Quaternion.AngleAxis(0, Vector3.forward);
		}
		if(Input.GetKeyDown(KeyCode.LeftControl) || Input.GetKeyDown(KeyCode.RightControl))
		{
			setThrottle (0);
			myTransform.Find("Segler_Gas").localRotation = Quaternion.AngleAxis(311, Vector3.right);
		}
		
		// Keys R/T and F/G trim the sheets by 2 degrees per frame, with the same ranges as the
		// sliders in TrimPanel.
		if (Input.GetKey (KeyCode.R)) {
			foreSailAngleValue -= 2;
			foreSailAngleValue = Mathf.Clamp (foreSailAngleValue, 0, 60);
		}	
				else if (Input.GetKey (KeyCode.T)) {
			foreSailAngleValue += 2;
			foreSailAngleValue = Mathf.Clamp (foreSailAngleValue, 0, 60);
		}
		
		if (Input.GetKey (KeyCode.F)) {
			mainSailAngleValue -= 2;
			mainSailAngleValue = Mathf.Clamp (mainSailAngleValue, 0, 80);
		}
			else if (Input.GetKey (KeyCode.G)) {
			mainSailAngleValue +=2;
			mainSailAngleValue = Mathf.Clamp (mainSailAngleValue, 0, 80);
		}
		
		// View-Modes
		if(Input.GetKeyDown("1"))
		{
			PSGUI.setBinocularsActive (false);
			showMainView();
			showShip(true);
		}
		else if(Input.GetKeyDown("2"))
		{
			PSGUI.setBinocularsActive (false);
			showHelicopterView();
			showShip(true);
		}
		else if(Input.GetKeyDown("3"))
		{
			// Binocular mode keeps the cockpit camera but hides the boat's renderers.
			showMainView ();
			PSGUI.setBinocularsActive (true);
			showShip(false);
		}
		
		// Holding Fire2 rotates the camera: the cockpit camera outside binocular mode, the main
		// camera inside it. Yaw is applied in world space and pitch in local space.
		if (Input.GetButton ("Fire2") && _Player.currentView == PlayerViews.Cockpit && !PSGUI.BinocularsActive()) {
			xAxis = Input.GetAxis ("Mouse X") * 5;
			yAxis = Input.GetAxis ("Mouse Y") * 2;
				
			myTransform.Find ("PlayerCamera").Rotate (new Vector3 (0, xAxis * 2, 0), Space.World);
			myTransform.Find ("PlayerCamera").Rotate (new Vector3 (-yAxis * 2, 0, 0));
		}
		else if(Input.GetButton("Fire2") && PSGUI.BinocularsActive())
		{
			xAxis = Input.GetAxis ("Mouse X") * 5;
			yAxis = Input.GetAxis ("Mouse Y") * 2;
						
			Camera.main.transform.Rotate (new Vector3 (0, xAxis * 2, 0), Space.World);
			Camera.main.transform.Rotate (new Vector3 (-yAxis * 2, 0, 0));
		}
		else if(_Player.currentView == PlayerViews.Helicopter)
		{
			
			if(Input.GetButton("Fire2"))
			{
				mouseViewX += Input.GetAxis("Mouse X") * 5;
				mouseViewY -= Input.GetAxis("Mouse Y") * 3;
			}
			
			float wheel = Input.GetAxis("Mouse ScrollWheel");
			// The scroll wheel zooms the helicopter view, kept between 10 and 30 units; the pitch
			// is bounded relative to the boat's height.
			distance += (wheel)*5;
			distance = Mathf.Clamp(distance, 10f, 30f);
			mouseViewY = ClampAngle (mouseViewY, myTransform.position.y - 5, myTransform.position.y + 50);
			
		}
	}
	
	/// <summary>
	/// Works out the apparent wind relative to the hull, moves the wind needles, classifies the
	/// point of sail and sets each sail's morph and factor. It ends by computing the heel, thrust
	/// and yaw factors that FixedUpdate applies.
	/// </summary>
	void updateGarments()
	{
		BootWindKurs action = BootWindKurs.IM_WIND;
		
		float BootRotationY = myTransform.rotation.eulerAngles.y;
		float TrimValue=0;
		float GrosssegelSpeedModifier=0;
		float MainsailMultiplier = _Player.currentWindpower;
		
		TrimFaktor=0;
		
		// Negated velocity in the boat frame. Its x is forced to 1 before normalizing, so a boat
		// at rest yields (1,0,0), whose z of 0 triggers the fallback below.
		Vector3 localBoatVelocity = myTransform.InverseTransformDirection (-myRigidbody.velocity);
		
		localBoatVelocity.x = 1;
		
		float currentWindRotationRelativeToBoat = (-currentWindRotation + myTransform.rotation.eulerAngles.y - 90);
		
		while (currentWindRotationRelativeToBoat > 360)
			currentWindRotationRelativeToBoat -= 360;
		while (currentWindRotationRelativeToBoat < 0)
			currentWindRotationRelativeToBoat += 360;
		
		localBoatVelocity.Normalize ();
			
		Vector2 uvBoatUpDirection = (new Vector2 (-localBoatVelocity.x, localBoatVelocity.z));
		
		Vector3 localWindDirection = new Vector3 (_Player.currentTrueGlobalWinddirectionVector.x, 0,_Player.currentTrueGlobalWinddirectionVector.y);
		localWindDirection = myTransform.InverseTransformDirection (localWindDirection);
			
		Vector2 UVLocalWind = (new Vector2 (localWindDirection.z, -localWindDirection.x));
		
		Vector2 UVWindneu = Vector2.Scale (UVLocalWind, uvBoatUpDirection);
		
		// Near-zero fore-aft motion: the scaled product is replaced by the negated local wind, so
		// the apparent-wind needle still follows the true wind.
		if(Mathf.Abs(localBoatVelocity.z) < 0.1f)
			UVWindneu = -UVLocalWind;
		
		UVWindneu /= UVWindneu.magnitude;
		
		Vector3 windneu3dWorldSpace = new Vector3 (UVWindneu.x, 0, UVWindneu.y);
		
		windneu3dWorldSpace.Normalize ();
		
		// The yaw angle of the apparent-wind vector becomes the needle's z rotation, and the
		// needle's angle then becomes the boat's wind angle.
		float windneu3dWorldSpaceRotation = Quaternion.LookRotation(windneu3dWorldSpace, Vector3.up).eulerAngles.y;
		
		aWindzeiger.localRotation = Quaternion.Euler(42, 0, 0);
		aWindzeiger.Rotate(0,0, -windneu3dWorldSpaceRotation);
		
		// The true-wind needle shows wind direction minus heading; the helicopter indicator uses a
		// world rotation and so ignores the hull heading.
		Windzeiger.localRotation = Quaternion.Euler(42, 0, (-currentWindRotation + myTransform.rotation.eulerAngles.y+90));
		
		windAnzeigeHeliParent.rotation= Quaternion.Euler(0, currentWindRotation-90,0);
		
		
		float aWindzeigerRotation = aWindzeiger.localRotation.eulerAngles.z;
		
		if (aWindzeigerRotation < 0)
			aWindzeigerRotation += 360;
		if (BootRotationY < 0)
			BootRotationY += 360;
		
		while(aWindzeigerRotation < 0)
			aWindzeigerRotation+=360;
		while(aWindzeigerRotation >= 360)
			aWindzeigerRotation-=360;
		
		// Folded into (-180,180]; example: 300 becomes -60, wind on the other side at 60 degrees.
		BootWindWinkel180 = aWindzeigerRotation;
		
		while (BootWindWinkel180 > 180)
			BootWindWinkel180 -= 360;
		while (BootWindWinkel180 < -180)
			BootWindWinkel180 += 360;
		
		appWindBootRotation = BootWindWinkel180;
		
		windForce = new Vector3(0,0,0);
		// Head to wind: small trim and no speed modifier, so thrust falls toward the 0.01 floor.
		if(Mathf.Abs(BootWindWinkel180)<25)
		{
			TrimValue=0.4f;
			GrosssegelSpeedModifier = 0.0f;
			action = SailBoat.BootWindKurs.IM_WIND;
			
			GrosssegelFaktor = 0.001f;
			VorsegelFaktor= 0.001f;
			windForce = myTransform.right * 500 * -Mathf.Sign(BootWindWinkel180);
		}
		else if(Mathf.Abs(BootWindWinkel180) >= 25 && Mathf.Abs(BootWindWinkel180)<76)
		{
			TrimValue=1.3f;
			GrosssegelSpeedModifier = 1.2f;
			action = SailBoat.BootWindKurs.AM_WIND;
		}
		else if(Mathf.Abs(BootWindWinkel180)>75 && Mathf.Abs(BootWindWinkel180)<111){
			TrimValue=1.2f;
			GrosssegelSpeedModifier = 2.8f;
			action = SailBoat.BootWindKurs.HALBER_WIND;
		}
		else if(Mathf.Abs(BootWindWinkel180)>110 && Mathf.Abs(BootWindWinkel180)<161){
			TrimValue=1.1f;
			GrosssegelSpeedModifier = 1.2f;
			action = SailBoat.BootWindKurs.RAUMER_WIND;
		}
		else if(Mathf.Abs(BootWindWinkel180)>160){
			TrimValue=1.0f;
			GrosssegelSpeedModifier = 0.3f;
			action = SailBoat.BootWindKurs.VOR_DEM_WIND;
		}
		
		// Each sail's signed sheet angle minus the needle angle gives the wind's angle on that
		// sail. The values are wrapped into [-180,180) for the factors, and the main one is also
		// wrapped into (0,360] for Update.
		float foreSailAngleValueNegative = foreSailPort? -foreSailAngleValue:foreSailAngleValue;
		float mainSailAngleValueNegative = !mainSailPort? -maxPosWindAngle:maxPosWindAngle;
		
		float VorSegelWindWinkel = -(aWindzeigerRotation - foreSailAngleValueNegative);
		float GrosssegelWindWinkel = -(aWindzeigerRotation - mainSailAngleValueNegative);
		
		GrosssegelWindWinkel360 = GrosssegelWindWinkel;
		
		while(GrosssegelWindWinkel360 <= 0)
			GrosssegelWindWinkel360 += 360;
		while(GrosssegelWindWinkel360 > 360)
			GrosssegelWindWinkel360 -= 360;
		
		while(VorSegelWindWinkel >= 180)
			VorSegelWindWinkel -= 360;
		while(VorSegelWindWinkel < -180)
			VorSegelWindWinkel += 360;
		
		while(GrosssegelWindWinkel >= 180)
			GrosssegelWindWinkel -= 360;
		while(GrosssegelWindWinkel < -180)
			GrosssegelWindWinkel += 360;
		
		float absVSWW = Mathf.Abs(VorSegelWindWinkel);
		float absGSWW = Mathf.Abs(GrosssegelWindWinkel);
		
		// Below 10 degrees the sail luffs: its factor is 0 and the morpher plays its flapping
		// stages.
		if(absVSWW < 10 || absVSWW > 180)
		{
			VorsegelFaktor = 0;
			VorsegelMorpher.animateMultipleStages(true, 2, 6, _Player.currentWindpower);
		}
		else
		{
			VorsegelMorpher.animateMultipleStages(false, 2, 6, _Player.currentWindpower);
			if(action == BootWindKurs.AM_WIND)
			{
				// Angles past 90 fold back, e.g. 120 becomes 60, so the factor peaks at 90
				// degrees: 60/90 gives about 0.67. In the IM_WIND case the result is negated.
				if(absVSWW > 90)
					absVSWW = 90 - (absVSWW-90);
				VorsegelFaktor = absVSWW/90;
			}
			else if(action == BootWindKurs.HALBER_WIND)
			{
				if(absVSWW > 90)
					absVSWW = 90 - (absVSWW-90);
				VorsegelFaktor = absVSWW/90;
			}
			else if(action == BootWindKurs.RAUMER_WIND)
			{
				// On this course the fold point and divisor are 85, e.g. 100 becomes 70 and gives
				// about 0.82.
				if(absVSWW > 85)
					absVSWW = 85 - (absVSWW-85);
				VorsegelFaktor = absVSWW/85;
			}
			else if(action == BootWindKurs.VOR_DEM_WIND)
			{
				if(absVSWW > 90)
					absVSWW = 90 - (absVSWW-90);
				VorsegelFaktor = absVSWW/90;
				
			}
			else if(action == BootWindKurs.IM_WIND)
			{
				if(absVSWW > 90)
					absVSWW = 90 - (absVSWW-90);
				VorsegelFaktor = -absVSWW/90;
				
			}
			
			// The morph animation is picked by the sign of the sail's wind angle.
			foreSailSide = VorSegelWindWinkel < 0;
			
			if(foreSailSide)
				VorsegelMorpher.currentAnimationIndex = 1;
			else
				VorsegelMorpher.currentAnimationIndex = 0;
			
			VorsegelMorpher.SetMorph(VorsegelFaktor);
			
		}
		
		if(absGSWW < 10 || absGSWW > 180)
		{
			GrosssegelFaktor = 0;
			GrosssegelMorpher.animateMultipleStages(true, 2, 6, _Player.currentWindpower);
		}
		else
		{
			GrosssegelMorpher.animateMultipleStages(false, 2, 6, _Player.currentWindpower);
			if(action == BootWindKurs.AM_WIND)
			{
				if(absGSWW > 90)
					absGSWW = 90 - (absGSWW-90);
				// With divisor 70, the main sail factor on this course can exceed 1, reaching
				// 90/70 ≈ 1.29.
				GrosssegelFaktor = absGSWW/70;
			}
			else if(action == BootWindKurs.HALBER_WIND)
			{
				if(absGSWW > 90)
					absGSWW = 90 - (absGSWW-90);
				GrosssegelFaktor = absGSWW/90;
			}
			else if(action == BootWindKurs.RAUMER_WIND)
			{
				if(absGSWW > 85)
					absGSWW = 85 - (absGSWW-85);
				GrosssegelFaktor = absGSWW/85;
			}
			else if(action == BootWindKurs.VOR_DEM_WIND)
			{
				if(absGSWW > 90)
					absGSWW = 90 - (absGSWW-90);
				GrosssegelFaktor = absGSWW/90;
			}
			else if(action == BootWindKurs.IM_WIND)
			{
				if(absGSWW > 90)
					absGSWW = 90 - (absGSWW-90);
				GrosssegelFaktor =  - (absGSWW/90);
			}
		
			// The main sail morph follows the boom's side from Update, not the sign of its wind
			// angle.
			mainSailSide = mainSailPort;
			
			if(mainSailSide)
				GrosssegelMorpher.currentAnimationIndex = 0;
			else
				GrosssegelMorpher.currentAnimationIndex = 1;
			
				GrosssegelMorpher.SetMorph(GrosssegelFaktor);
		}
		
		// Heel example: wind power 1, both factors 1, course 2.8, both sizes 1 gives 4 * 2.3 * 2.8
		// * 2 * 0.5 = 25.76, which FixedUpdate turns into a roll target of about 6.4 degrees.
		KraengungsFaktor = ((MainsailMultiplier*3.5f)+0.5f)*(((GrosssegelFaktor*1.3f)+VorsegelFaktor))*(GrosssegelSpeedModifier*1.0f)*(foreSailSizeValue+mainSailSizeValue)*0.5f;
		
		// Same inputs with trim 1.2: 2.5 * 1.2 * 1.2 * 2 * 0.4 - 0.028 = 2.852, which the clamp
		// below turns into 0.2852.
		TrimFaktor = ((GrosssegelFaktor*1.5f)+VorsegelFaktor)*TrimValue*(MainsailMultiplier+0.2f)*(foreSailSizeValue+mainSailSizeValue)*0.4f-GrosssegelSpeedModifier*0.01f;
		
		// Hard rudder while head to wind counts as tacking; FixedUpdate then uses a fixed sail
		// thrust of 0.2 instead of TrimFaktor.
		if (Mathf.Abs (steer) > 0.8f && action == BootWindKurs.IM_WIND) {
			currentlyTacking = true;
		}	
		else
			currentlyTacking = false;
		
		
		TrimFaktor=Mathf.Clamp(TrimFaktor/10.0f, 0.01f, 1f);
		
		// Yaw torque grows when the fore sail outweighs 1.3 times the main sail, scaled by heel
		// and flipped by the wind side.
		LuvLeeFaktor =((VorsegelFaktor*foreSailSizeValue-GrosssegelFaktor*mainSailSizeValue*1.3f)*(MainsailMultiplier+0.2f))*KraengungsFaktor*2.0f*((appWindBootRotation>0)?1:-1);
	}
	
	/// <summary>
	/// Resets the sail to its pose from before the shift and then turns it by a weighted share of
	/// twice the given angle, so weight 1 swings it across to the mirrored side.
	/// </summary>
	void shiftSail(Transform sail, float startWinkel, Quaternion startRotation, float weight) {
		sail.localRotation = startRotation;
		sail.Rotate (0, Mathf.Lerp (0, startWinkel * 2, weight), 0);
	}
	
	/// <summary>
	/// Puts the main camera at a fixed cockpit offset aligned with the hull and hides the
	/// helicopter wind indicator.
	/// </summary>
	public override void showMainView()
	{
		Camera.main.transform.rotation = transform.rotation;
		Camera.main.transform.localPosition = new Vector3 (0f, 1.05f+0.133124f, -2.723146f-0.823120f);
		
		_Player.currentView = PlayerViews.Cockpit;
		windAnzeigeHeliParent.Find ("WindAnzeigeHeli").gameObject.SetActiveRecursively (false);
	}
	
	/// <summary>
	/// Places the camera distance units behind the boat with a fixed world rotation; from then on
	/// Update's helicopter branch moves it each frame.
	/// </summary>
	public override void showHelicopterView()
	{
		Camera.main.transform.rotation = Quaternion.Euler(0, 0, 0);
		Camera.main.transform.position = Quaternion.Euler(0, 10f, 0) * new Vector3(0, 0, -distance) + transform.position;
		
		_Player.currentView = PlayerViews.Helicopter;
		windAnzeigeHeliParent.Find ("WindAnzeigeHeli").gameObject.SetActiveRecursively (true);
	}
	
	public void OnGUI() {
		GUI.skin = guiskin;
		PlayStateGUI.clampRect(ref windowRect);
			
			// GUI.Window returns the rectangle after any drag, which keeps the window's moved
			// position.
			if(drawTrimWindow)
				windowRect = GUI.Window ( 4, windowRect, TrimPanel, PSGUI.getGUIText(16));
		}
	
	public void setDrawTrimWindow(bool val)
	{
		this.drawTrimWindow = val;
	}
	
	/// <summary>
	/// Draws the trim window. The sliders write the same size and angle fields that the keys and
	/// updateGarments use, and each label shows the current value.
	/// </summary>
	void TrimPanel (int windowID) {
		Rect windowTopbarLine = new Rect (243, 2, 19, 19);
		// This close button toggles the flag kept in PlayStateGUI; OnGUI reads this class's own
		// flag, which is set through setDrawTrimWindow.
		if (GUI.Button(windowTopbarLine, "", GUI.skin.customStyles[0]))
			PSGUI.drawTrimWindow = !PSGUI.drawTrimWindow;
		
		Rect trennLinie = new Rect (1, 140, 264, 2);
		GUI.DrawTexture (trennLinie, TrimTrennlinie);
		
		foreSailSizeValue = GUI.HorizontalSlider (new Rect (24, 58, 195, 16), foreSailSizeValue, 0, 1);
		GUI.Label (new Rect (23,35, 195, 20), PSGUI.getGUIText(64)+foreSailSizeValue.ToString("f1"));
		
		foreSailAngleValue = GUI.HorizontalSlider (new Rect (23,114, 195, 16), foreSailAngleValue, 0, 60);
		GUI.Label (new Rect (23, 92, 195, 20), PSGUI.getGUIText(65)+(foreSailAngleValue+20).ToString("f1"));

		mainSailSizeValue = GUI.HorizontalSlider (new Rect (23,171, 195, 16), mainSailSizeValue, 0, 1);
		GUI.Label (new Rect (23,150, 195, 20), PSGUI.getGUIText(66)+mainSailSizeValue.ToString("f1"));
		
		mainSailAngleValue = GUI.HorizontalSlider (new Rect (23, 226, 195, 16), mainSailAngleValue, 0, 80);
		GUI.Label (new Rect (23, 204, 195, 20), PSGUI.getGUIText(67)+mainSailAngleValue.ToString("f1"));
		
		// Switching sides is blocked during a shift. A switch restarts the animation weight and
		// also flips the sheet behaviour's side.
		if (GUI.Button (new Rect (7, 257, 125, 25), PSGUI.getGUIText(68), GUI.skin.customStyles[6]) && !FSshifting) {
			foreSailPort = !foreSailPort;
			foreSailShiftAnimWeight = 0;
			(GetComponentInChildren(typeof(VorSchotBehaviour)) as VorSchotBehaviour).backbord = !(GetComponentInChildren(typeof(VorSchotBehaviour)) as VorSchotBehaviour).backbord;
		}
		
		if (GUI.Button (new Rect (137, 257, 125, 25), isMotorOn?PSGUI.getGUIText(71):PSGUI.getGUIText(70), GUI.skin.customStyles[6])) {
			isMotorOn = !isMotorOn;
		}
		
		// The hint line names the fore sail's current side by choosing between two GUI texts.
		GUI.Label( new Rect( 8, 284, 514, 18), PSGUI.getGUIText(91) + (!foreSailPort? PSGUI.getGUIText(92) : PSGUI.getGUIText(93)) + PSGUI.getGUIText(94));
		GUI.DragWindow (new Rect (0,0, 800, 26));
	}
	
	/// <summary>
	/// Reports a collision unless any contact involves a fender or a level limit, or both colliders
	/// share a name once "(Clone)" is removed. A single such contact suppresses the message for the
	/// whole collision.
	/// </summary>
	public void OnCollisionEnter(Collision collInfo) {
		for(int i=0; i < collInfo.contacts.Length; i++)
		{
			
			string thisName = collInfo.contacts[i].thisCollider.gameObject.name;
			string otherName = collInfo.contacts[i].otherCollider.gameObject.name;
			
			thisName = thisName.Replace("(Clone)", "");
			otherName = otherName.Replace("(Clone)", "");
			
			Debug.Log(thisName + " " + otherName);
			
			if(otherName == "Fender" || thisName == otherName || thisName == "Fender" || thisName == "LevelLimit" || otherName == "LevelLimit")
			{
				return;
			}
		}
		PSGUI.LogMessage(PSGUI.getGUIText(62));
	}
	public void OnMouseDown() {
		// Mouse presses on the boat go to the throttle, the wheel and the motor switch; releases
		// go only to the throttle and the wheel.
		ThrottleScript.OnMouseDown();
		SteeringWheelScript.OnMouseDown();
		MotorSwitchScript.OnMouseDown();
	}
	
	public void OnMouseUp() {
		ThrottleScript.OnMouseUp();
		SteeringWheelScript.OnMouseUp();
	}
	
	/// <summary>
	/// Runs each physics step. Every patch either floats (buoyancy, drag, rise damping) or falls
	/// under its own weight; then come the yaw torque, the heel, sail thrust, motor thrust and the
	/// spray emitters.
	/// </summary>
	public void FixedUpdate () {
			
		if(physicsEnabled)
		{
			float upForceFactor = 1.0f;
			float velRiseFactor = 2.0f;
			// Loop over every WaterPhysicsPatch
			for(int i=0; i < waterPatches.Length; i++)
			{
				
				
				// Automatic Update to WaterPhysicsPatchuration.
				(waterPatches[i] as WaterPhysicsPatch).updatePatch(myTransform);
				
				// Reference to WaterPhysicsPatch
				WaterPhysicsPatch currentPatch = waterPatches[i] as WaterPhysicsPatch;
				
				// Acquire Patches World-space coordinate
				Vector3 patchPos = currentPatch.worldPos;
				
				// Calculate Difference between waterlevel and patches world position.
				float diff = 10f - - waterObject.getWaterGrid().GetHeightAtPosition(new Vector2(patchPos.x, patchPos.z)) - patchPos.y;

				// Only calculate forces only on positive difference (=collision between boat and waterlevel)
				if(diff > 0)
				{
					// Submerged volume is the patch normal times area times depth. Scaling it
					// component-wise by the wave normal tilts the lift with the waves.
					Volumes[i] = currentPatch.normal * currentPatch.Area * diff;
					
					upForces[i] = Vector3.Scale(Volumes[i], waterObject.getWaterGrid().GetNormalAtPosition(new Vector2(patchPos.x, patchPos.z)))*upForceFactor;
					
					// Calculate Drag forces
					Vector3 localVelocity = myTransform.InverseTransformDirection(myRigidbody.velocity) * currentPatch.Area;
					
					// Drag opposes the hull's local velocity per axis using dragVector, and is
					// then converted back to world space.
					Vector3 localDrag = -Vector3.Scale(localVelocity, dragVector);
					
					dragForces[i] = myTransform.TransformDirection(localDrag);
					
					// Calculate Velocity Rising Forces
					velRiseForces[i] =-velRiseFactor*currentPatch.Area*Vector3.Dot(currentPatch.normal, currentPatch.velocity)*currentPatch.normal;
					
					// Update rigidbody with forces
					myRigidbody.AddForceAtPosition(upForces[i], patchPos);
					myRigidbody.AddForceAtPosition(dragForces[i], patchPos);
					myRigidbody.AddForceAtPosition(velRiseForces[i], patchPos);
					
					// Debug Output
					Debug.DrawRay(patchPos, upForces[i], Color.red);
					Debug.DrawRay(patchPos, dragForces[i], Color.green);
					Debug.DrawRay(patchPos, velRiseForces[i], Color.blue);
				}
				else
				{
					// Out of the water the patch gets only its own weight. Gravity is off on the
					// rigidbody, so this is the only thing that pulls the boat down.
					myRigidbody.AddForceAtPosition(currentPatch.mass * Physics.gravity, patchPos);
					Debug.DrawRay(patchPos, currentPatch.mass * Physics.gravity, Color.white);
				}
			}
			
			myRigidbody.AddTorque(Vector3.up*LuvLeeFaktor*10);
			
			// The patch parent eases toward the heel roll at one unit of frame time per step,
			// which shifts the buoyancy points.
			waterPatchesParent.localRotation = Quaternion.Slerp (waterPatchesParent.localRotation, Quaternion.Euler (0, 0, KraengungsFaktor * Mathf.Sign (appWindBootRotation)*0.25f), Time.deltaTime);
				
			// Calculate Propeller position
			Vector3 propellerPos = myTransform.TransformPoint(this.propellerPos);
			
			float waterLevel = 10f - - waterObject.getWaterGrid().GetHeightAtPosition(new Vector2(propellerPos.x, propellerPos.z));
			
			float steeringDeflectionAngle = 0;
			
			// Without ignoreSteer, the thrust direction turns with steer. Example: steer 1 and a
			// 30-degree turning angle point the force 30 degrees toward the boat's left.
			if (!_ignoreSteer)
				steeringDeflectionAngle = steer * propellerTurningAngle * Mathf.Deg2Rad;
			
			
			// Calculate Propeller force-vector.
			Vector3 propellerForceAndDir = myTransform.forward * Mathf.Cos(steeringDeflectionAngle) - myTransform.right * Mathf.Sin(steeringDeflectionAngle);
			
			// Rudder Steering
			
			if(!currentlyTacking)
				myRigidbody.AddForceAtPosition(propellerForceAndDir * sailForce * TrimFaktor, propellerPos);
			else
				myRigidbody.AddForceAtPosition(propellerForceAndDir * sailForce * 0.2f, propellerPos);
			
			// Motor thrust, sound volume and pitch apply only when the propeller is below the
			// local water surface.
			if(propellerPos.y < waterLevel && isMotorOn)
			{
				myRigidbody.AddForceAtPosition(propellerForceAndDir * engineForce * motor, propellerPos);
				MotorSource.volume = 0.3f+Mathf.Abs(motor);
				rpmPitch = Mathf.Lerp (rpmPitch, Mathf.Abs (motor), Time.deltaTime* 0.4f);
				MotorSource.pitch = 0.3f + 0.7f * rpmPitch;
			}
		
			for(int i=0; i < engineSpumes.Length; i++)
			{
				ParticleEmitter emitter = engineSpumes[i].particleEmitter;
				Vector3 amp = (emitter.GetComponent(typeof(WaterSpume)) as WaterSpume).velocityAmplification;
				Vector3 vel = Vector3.zero;
				
				if(isMotorOn)
				{
					// Spray drifts backward from the hull: ten units scaled by throttle with the
					// motor on, a fixed five without it; the vertical part is removed.
					vel = myRigidbody.velocity - myTransform.forward * 10 * motor;
					vel.y = 0;
				}
				else
				{
					vel = myRigidbody.velocity - myTransform.forward * 5;
					vel.y = 0;
				}
				
				emitter.worldVelocity = vel;
				
				float speed = myRigidbody.velocity.magnitude; 
				
				// Emission follows speed: 1.5 times the speed, e.g. 4 units per second gives 6.
				emitter.minEmission = Mathf.Abs(speed * 0.5f) * 3;
				emitter.maxEmission = Mathf.Abs(speed * 0.5f) * 3;
				emitter.Emit();
			}
		}
	}
	
	// Return y offset of WaterPhysicsPatch
	public float getWaterPatchOffset() {
		// Uses the first patch, like Start does, so at least one patch is required.
		return (waterPatches[0] as WaterPhysicsPatch).locPos.y;
	}
	
	// Sent by PlayStateGUI when the wave height changes: back on the new surface as in Start, at rest.
	public void resetPosition() {
		myRigidbody.position = new Vector3(myTransform.position.x, 10f - - waterObject.getWaterGrid().GetHeightAtPosition(new Vector2(myTransform.position.x, myTransform.position.z)) - getWaterPatchOffset(), myTransform.position.z);
		myRigidbody.velocity = Vector3.zero;
		myRigidbody.angularVelocity = Vector3.zero;
	}
	
	// Proxy
	public void ignoreSteer(bool val) {
		// When set, FixedUpdate uses zero deflection and thrust points straight ahead; steer still
		// moves the wheel and the rudder needle.
		this._ignoreSteer = val;
	}	
	
	public void lookAtNextCheckpoint()
	{
		// Update calls this every frame, so the arrow keeps pointing at the target set by
		// setTarget.
		checkpointArrow.LookAt (target);
	}
	
	public void setTarget(Vector3 _target)
	{
		target = _target;
	}
	
}
