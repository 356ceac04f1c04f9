using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using System.Xml;

public partial class PlayStateGUI : MonoBehaviour {
	
	//GUI Skin and Icons
	public GUISkin guiskin;
	public Texture2D InfoIcon;
	public Texture2D MotorbootLeiste;
	public Texture2D SegelbootLeiste;
	public Texture2D LogbuchTrennlinie;
	public RenderTexture ChartRadarRT;
	public Texture2D ChartIconBar;
	public Texture2D ChartWindrose;
	public Texture2D ChartMaxIconBar;
	public Texture2D AnsichtenLeiste;
	public Texture2D FernglasMaske;
	public Texture2D FernglasHintergrund;
	public Texture2D PeilungHintergrund;
	public Texture2D KompassSkala;
	public Texture2D Haarlinie;
	public Texture2D PositionTexture;
	public Texture2D MessageIcon;
	public Texture2D DepthMap;	
	public Texture2D InfoLeisteBG;
	public Texture2D InfoLeisteBoot;
	public Texture2D RouteTexture;
	public Texture2D RadarTexture;
	public Texture2D RadarOverlay;
	public Texture2D movePosIcon;
	public Texture2D SeaChartOriginal;
	
	//Player/Npc/AI Scripts and Objects
	private Player _Player;
	private NPCShipController shipControlScript;
	
	//values needed for level setup
	private float hDTSliderValue;  //GUI-Interface Daytime-Slider Value
	private float currentDTSliderValue; //GUI-Interface Daytime-Slider old value for performance
	private float RainDensityValue; //GUI-Interface Rain Density-Slider Value
	private float oldRainDensityValue; //GUI-Interface Rain Density-Slider old value for performance
	private float FogDensityValue; //GUI-Interface fogDensity-Value
	private float oldFogDensityValue; //GUI-Interface fog density-Slider old value for performance
	private float WindpowerValue; //GUI-Interface Windpower Value
	private float oldWindpowerValue; //GUI-Interface Windpower Slider old value for performance
	private float waveHeight;//wave height that is computed from Windpower
	private float _waterUpdateFactor; //factor to slow the update of the water mesh
	private float FoamLevel; //the level where foam is found in relation to wave height, i.e the wave top will have lots of foam and the valleys will be foam free
	public float maxDepth; //maximum Depth in the sea parts, used for computing depth value
	private float WinddirectionValue; //GUI-Interface Winddirection Value eg. passed through start from Load- or Game menu
	private float rudderValue; //GUI-Interface steering angle
	private float throttleValue; //GUI-Interface Throttle value
	private float scrollFactor;//GUI-Interface used for scrolling compass scale during binocular scenes
	private float oldTargetRot; //last target rotation during last check
	public float accumulatedTimesSinceLevelLoad; //time since last checkpoint
	private float coveredDistance;//Distance covered by Ship
	private Vector3 oldTargetPos; //last target position during last check
	
	//booleans to check for special app states
	private	bool isChartWindowMaximized; //is the mini or maximized Map shown
	private bool showNAmessageWindow; //should the Not available window be drawn
	private bool newLogItem; //GUI-Interface is a new log entry available
	private RadarBehaviour radBehav;//script component of the radar display
	public Values2Pass passedValues; //values from the main menu
	
	
	//Rects for the Windows
	private Rect chartWindowRect = new Rect(10, 60, 266, 345); //256 px map plus icon bar
	private Rect chartWindowRectMax = new Rect(10, 60, 522, 601); //512 px map plus icon bar
	private Rect condWindowRect = new Rect(290, 60, 265, 310);
	private Rect AnlegePanelRect = new Rect(570, 60, 240, 165);
	private Rect infoWindowRect = new Rect(825, 60, 265, 205);
	private Rect messageWindowRect = new Rect(500, 460, 280, 100);
	private Rect NAmessageWindowRect = new Rect(500, 455, 280, 110);
	private Rect[] rectsToClamp; //array of rects to fix position on screen (needed for windows beginning off screen)
	
	
	//window display booleans
	public bool drawTrimWindow; //is sailing ship settings window shown
	private bool drawChartWindow; //is the chart window shown
	private bool drawCondWindow; //is the window with settings for time, weather and traffic shown
	private bool drawInfoWindow; //is the logbook window shown
	private bool drawViewsPanel; //is the views panel shown
	private bool drawAnlegePanel; //is the Fendersetting/Berthing panel shown
	private bool isRadarActive; //is radar display shown in Chart Window
	private bool isChartNorthAligned; //is the chart window view aligned by the Map Camera direction or in true north
	private bool gamePaused; //is the game Paused
	private bool infoModeActive; //is the special binoculars mode shown (not used)
	private bool binocActive; //is the special binoculars mode shown
	private bool posDragEnabled; //is it possible to drag the player position (for checkpoint beginnings)
	private bool Fenderfixed; //are the fenders fixed
	private bool berthMode; //is berth mode active
	public bool checkpointMode; //if it's a checkpoint or a Mission cannel where a mission object is needed
	private bool showMessageWindow; //show the message window with results
	private string InfoMessage; //GUI-Interface used for the actual weather/environment message
	private float InfoMessageAlpha; //GUI-Interface alpha value for fading out weather/environment message

	//object variables
	private RaycastHit DepthInfo; //info for the depth computation
	private GameObject target; //the player game object
	private Transform targetTransform; //the player transform
	private Ship shipScript; //the shipscript of the player
	private Vector3 checkpoint; //positon of the current checkpoint
	private Transform Tcheckpoint; //transform of the checkpoint object
	private Vector2 PeilungScrollVector; //GUI-Interface vector for compass windows
	private Vector3 newPosition; //GUI-Interface new position computed from drag and click on map
	private string[] SzenarioStrings; //Strings fo the scenario levels, only used for Logbook
	private int currentCheckpointIndex; //index of the current checkpoint
	public AthmosphereBehaviour WeatherSystem; //weather system
	private AnlegeBehaviour AnlegestellenSkript; //Script component for the berth places
	
	//audio data
	public AudioClip[] SignalSounds; //Sound feedback for buoys and checkpoints
	public AudioClip[] RainSounds; //Rain storm sounds
	public AudioClip[] WindSounds; //Wind strength sounds
	private GameObject WindSoundSource; //Source object for wind sounds
	private GameObject RainSoundSource; //Source object for rain sounds
	private WaterObjectAquatica waterObject; //the water object/surface/mesh
	
	//drag joint object
	private SpringJoint dragJoint;
	
	//Strings for localization
	private ArrayList GUILines;
	private ArrayList EventMessages;
	private Trip currentTrip; //Trip datastructure for Logbook

	/// <summary>
	/// Binocular mode detaches the main camera from the ship so it stays put while the ship moves.
	/// Turning it off re-parents the camera to the object tagged Player, whatever that object is at
	/// the time.
	/// </summary>
	public void setBinocularsActive(bool val){//used for binocular view toggling
		binocActive = val;
		if(binocActive){
			Camera.main.transform.parent = null; //freeze/parent camera to world to avoid it following the player ship
			// Keeps only the yaw and drops pitch and roll, so the binocular view looks along the
			// horizon. The compass strip in OnGUI reads this same yaw.
			Camera.main.transform.rotation = Quaternion.Euler(0f,Camera.main.transform.rotation.eulerAngles.y,0f); //set rotation to only 'looking' horizontally
		}else{
			Camera.main.transform.parent = GameObject.FindWithTag("Player").transform; //attach again to player object
		}
	}
	
	/// <summary>
	/// The result is the number of entries in the short on-screen log, which LogMessage keeps to at
	/// most five. It returns -1 only when EventMessages is null, and Awake always creates that
	/// list.
	/// </summary>
	public int getErrorCount(){ //used for score calculation, error events
		if(EventMessages != null)
			return EventMessages. Count;
		else
			return -1;
	}
	
	public bool BinocularsActive(){ //used on toggle buttons
		return binocActive;
	}
	
	/// <summary>
	/// Entries in the localization file hold a literal backslash-n or backslash-t. These are turned
	/// into real newline and tab characters here. An index past the number of non-comment lines
	/// throws.
	/// </summary>
	public string getGUIText(int index){ //get GUI localization text from GUI Strings ArrayList
		string tempText = GUILines[index].ToString();

		tempText = tempText.Replace(@"\n", "\n");
		tempText = tempText.Replace(@"\t", "\t");
		return tempText;
	}
	
	/// <summary>
	/// Logs the checkpoint passage to the trip log and to the short log, then moves the marker on.
	/// The index is bumped before the waypoint lookup, so after the checkpoint at index 1 is
	/// passed, waypoint 2 becomes the target.
	/// </summary>
	public void AdvanceCheckpoint(){ //used when next checkpoint is reached
		float time = Time.timeSinceLevelLoad;
		// The time shown counts from the last restart, like the top bar timer.
		string detailText = getGUIText(47) + currentCheckpointIndex + getGUIText(48) + FormatTime(Time.timeSinceLevelLoad-accumulatedTimesSinceLevelLoad); //"Checkpoint " +  + " passed in "
		LogEventType type = LogEventType.PassedCheckpoint;
		EventMessage eventMessage = new EventMessage(time, detailText, type, new Vector2(target.transform.position.x,target.transform.position.z)); //create new Eventmessage with coordinates of passed checkpoint
		AddEvent(eventMessage); //add eventmessage to Event ArrayList
		LogMessage(getGUIText(47) + currentCheckpointIndex + getGUIText(48)); 
		currentCheckpointIndex ++; //checkpoint count up
		// If another waypoint is left, it becomes the next target. The last waypoint is shown red
		// and all earlier ones yellow.
		if(passedValues.waypoints != null && currentCheckpointIndex < passedValues.waypoints.Count){ //if more waypoints are ahead, put the next position in the checkpoint variable
			Waypoint wp = (Waypoint)passedValues.waypoints[currentCheckpointIndex];
			checkpoint = wp.Pos;
			if(currentCheckpointIndex == passedValues.waypoints.Count-1){ //if it's the last checkpoint, set the object to red
				Tcheckpoint.renderer.material.color = Color.red; 
			}else
				Tcheckpoint.renderer.material.color = new Color(1f, 0.7647059f, 0.1764706f); //if it's not the last checkpoint, set the object to yellow
		}else{ //if it's the last checkpoint, set the checkpoint object position to the current player position, hide it and show the final results message window
			Tcheckpoint.renderer.enabled = false;
			Tcheckpoint.gameObject.active = false;
			showMessageWindow = true;
			gamePaused = true;
		}
		// This runs in both branches, so the hidden marker still gets the old checkpoint position
		// when the trip ends.
		Tcheckpoint.position = checkpoint; //set object position
	}
	
	/// <summary>
	/// Unity runs this after Awake. It depends on _Player, shipControlScript and target, which
	/// Awake sets first.
	/// </summary>
	void Start(){
		Debug.Log(Time.fixedDeltaTime);
		
		// Values from the menu come from the LoadingObject's LoadingScreenBehaviour. Clearing
		// isLoading lets that object stop its own coroutine.
		if(GameObject.Find("LoadingObject") != null){ //check if level has been loaded from main menu
			passedValues = (GameObject.Find("LoadingObject").GetComponent(typeof(LoadingScreenBehaviour)) as LoadingScreenBehaviour).getValues();
			(GameObject.Find("LoadingObject").GetComponent(typeof(LoadingScreenBehaviour)) as LoadingScreenBehaviour).isLoading = false; //stop LS object coroutine (was still running)
			Debug.Log("loading passed values");
		}
			
		// These defaults apply when the scene is started directly without the menu. Fog and rain
		// are left at the Values2Pass defaults.
		if(passedValues == null){ //setup default values if not found?
			passedValues = new Values2Pass();
			passedValues.trafficDensity = 15;
			passedValues.windPower = 3f;
			passedValues.windDirection = 0.0f;
			passedValues.dayTime = 14.0f;
			passedValues.shipType = PlayershipType.Bert450_Motorboot;
		}else{ //if there's something passed, set the gui time to the same value
			hDTSliderValue = passedValues.dayTime;
		}
		
		// The && binds tighter than ||. So checkpoint mode needs either more than one waypoint or
		// a MissionObject in the scene. A single waypoint on its own counts as free sailing.
		if(passedValues.waypoints != null && passedValues.waypoints.Count > 1 || GameObject.FindWithTag("MissionObject") != null) //set checkpoint mode for pass, waypoint or scenario
			checkpointMode = true;
		else
			checkpointMode = false;
		
		// Waypoint 0 is the start position, so the first target is waypoint 1.
		if(checkpointMode)
			currentCheckpointIndex = 1; //first checkpoint for waypoints is always the target waypoint, index 0 is the startposition
		
		hDTSliderValue = passedValues.dayTime; //set slider values
		shipControlScript.trafficDensity = passedValues.trafficDensity; //set traffic density
		WindpowerValue = passedValues.windPower; //set windpower value
		FogDensityValue = passedValues.fogDensity; //set fog
		RainDensityValue = passedValues.rainDensity; //set rain

		// This stays null unless the mission branch below fills it. In that case it replaces
		// passedValues further down, and only wind direction and power carry over from the
		// mission.
		Values2Pass myValues = null; //only needed when a scenario is being switched (legacy)
		
		_Player.currentShip = passedValues.shipType; //set player ship to chosen type
		
		if(!checkpointMode){ //execute if it is not a checkpoint trip => MissionCannel
			_Player.reset(checkpointMode,Vector3.zero, Quaternion.identity); //reset player according to current position and rotationold
			GameObject.Find("Checkpoint").renderer.enabled = false; //disable checkpoint object to allow zooming out of map
		}else{ 
			// With waypoints, the player starts on waypoint 0 facing identity rotation, and the
			// marker goes to waypoint 1. With exactly two waypoints, waypoint 1 is also the last
			// one, so it is shown red.
			if(passedValues.waypoints != null && passedValues.waypoints.Count > 1){ //execute if it is a normal checkpoint trip => normal waypoints
				Waypoint wp = (Waypoint)passedValues.waypoints[0];
				_Player.reset(checkpointMode,wp.Pos, Quaternion.identity); //reset player according to current position and rotationold
				wp = (Waypoint)passedValues.waypoints[1];
				checkpoint = wp.Pos;
				Tcheckpoint = transform.Find("Checkpoint");
				Tcheckpoint.position = checkpoint;
				Tcheckpoint.renderer.enabled = true;
				Tcheckpoint.renderer.material.color = new Color(1f, 0.7647059f, 0.1764706f);
				if(currentCheckpointIndex == passedValues.waypoints.Count-1){
					Tcheckpoint.renderer.material.color = Color.red;
				}
			}else{ //execute if it is the scenario checkpoint trip => MissionCannel
				Mission mission = GameObject.FindWithTag("MissionObject").GetComponent(typeof(Mission)) as Mission;
				
				_Player.currentShip = mission.defaultShipType; //set player ship according to current scenario selection
				myValues = new Values2Pass();
				myValues.windDirection = mission.defaultWindDirection;
				myValues.windPower = mission.defaultWindPower;
				Vector3 checkPosition = GameObject.FindWithTag("MissionObject").transform.Find("StartPoint").position;
				_Player.reset(checkpointMode,GameObject.FindWithTag("MissionObject").transform.Find("StartPoint").position, mission.defaultRotation); //reset player according to current position and rotationold
				Tcheckpoint = transform.Find("Checkpoint");
				// checkpoint has not been set in this branch, so the marker is placed at its
				// default, Vector3.zero.
				Tcheckpoint.position = checkpoint;
				Tcheckpoint.renderer.enabled = true;
				Tcheckpoint.renderer.material.color = new Color(1f, 0.7647059f, 0.1764706f);
			}
		}
		
		//get most important components/scripts
		target = GameObject.FindWithTag("Player");
		targetTransform = target.transform;
		shipScript = target.GetComponent(typeof(Ship)) as Ship;
		
		//Setup and start sound objects/sources
		WindSoundSource = new GameObject();
		RainSoundSource = new GameObject();

		WindSoundSource.name = "WindSoundSource";
		RainSoundSource.name = "RainSoundSource";
		RainSoundSource.AddComponent(typeof(AudioSource));
		RainSoundSource.audio.loop = true;
		RainSoundSource.audio.volume = 0.4f;
		
		WindSoundSource.AddComponent(typeof(AudioSource));
		WindSoundSource.audio.loop = true;
		WindSoundSource.audio.volume = 0.4f;
		WindSoundSource.audio.clip = WindSounds[0];
		WindSoundSource.transform.parent = RainSoundSource.transform;
		
		RainSoundSource.transform.parent = gameObject.transform;
		WindSoundSource.audio.Play();
		
		waterObject = GameObject.Find("WaterObject").GetComponent(typeof(WaterObjectAquatica)) as WaterObjectAquatica; //get the water script
		// myValues is non-null only in mission mode. From here on, passedValues holds just the
		// mission's wind values, and the other fields keep their Values2Pass defaults.
		if(myValues != null){ //it should never be null but on paranoia
			passedValues = myValues;
		}
		
		// The wind heading is turned into a unit vector in the XZ plane for the water surface. A
		// heading of 0 gives the direction (1,0) along +X.
		Quaternion rotation = Quaternion.Euler(0, passedValues.windDirection, 0); //compute wind direction 
		Vector3 dir = rotation * Vector3.right; 
		_Player.currentTrueGlobalWinddirection = passedValues.windDirection; // set player winddirection value
		Vector2 dir2D = new Vector2(dir.x, dir.z);
	    dir2D /= dir2D.magnitude;
		
		// The wind force is rounded to a whole number and mapped to wave height and water update
		// factor. For example, 4.4 rounds to 4, giving 1 m waves and factor 0.2. Values outside
		// 0..7 leave both at their previous values, zero on first run. FoamLevel is only set by
		// ConditionPanel.
		float roundedWindForce = (float)Mathf.RoundToInt(passedValues.windPower); //compute wave height, update factor and foam height
		if(roundedWindForce == 0f) {
			waveHeight =  0f;
			_waterUpdateFactor = 0.3f;
		} else if(roundedWindForce == 1f) {
			waveHeight =  0.05f;
			_waterUpdateFactor = 0.3f;
		} else if(roundedWindForce == 2f) {
			waveHeight =  0.6f;
			_waterUpdateFactor = 0.25f;
		} else if(roundedWindForce == 3f) {
			waveHeight =  0.6f;
			_waterUpdateFactor = 0.25f;
		} else if(roundedWindForce == 4f) {
			waveHeight =  1f;
			_waterUpdateFactor = 0.2f;
		} else if(roundedWindForce == 5f) {
			waveHeight =  1.5f;
			_waterUpdateFactor = 0.2f;
		} else if(roundedWindForce == 6f) {
			waveHeight =  2.3f;
			_waterUpdateFactor = 0.15f;
		} else if(roundedWindForce == 7f) {
			waveHeight =  3f;
			_waterUpdateFactor = 0.14f;
		}
			
		// The surface is created first. Wave height and update factor are applied to it
		// afterwards.
		waterObject.Create(dir2D); //Create water object/surface
		
		waterObject.setWaveHeight(waveHeight); //set wave height
		waterObject.setUpdateFactor(_waterUpdateFactor); //set wave update factor
		_Player.setWindValues(passedValues.windDirection,passedValues.windPower); //send wind values to player
		WindpowerValue = passedValues.windPower;
			
		drawTrimWindow = false; //set window display booleans to false
		drawChartWindow = false;
		drawCondWindow = false;
		drawInfoWindow = false;
		drawViewsPanel = false;
		drawAnlegePanel = false;
		
		oldTargetPos = target.transform.position; //set target position old to original position
		
		GUI.changed = true;
	}
	
	/// <summary>
	/// Awake runs before Start. It looks up the player, ship, traffic controller and radar, and
	/// loads the strings that Start and OnGUI read through getGUIText.
	/// </summary>
	public void Awake(){
		AnlegestellenSkript = GetComponent(typeof(AnlegeBehaviour)) as AnlegeBehaviour; //get berthbehaviour script component
		
		target = GameObject.FindWithTag("Player"); //get player object and script
		targetTransform = target.transform;
		shipScript = target.GetComponent(typeof(Ship)) as Ship;
		
		_Player = GameObject.Find("PlayerObject").GetComponent(typeof(Player)) as Player; //get player script
		GUI.changed = true;
		
		shipControlScript = gameObject.GetComponent(typeof(NPCShipController)) as NPCShipController; //get Emerging Traffic Controller script
		UnityEngine.Object.Destroy(GameObject.Find("IntroGUICamera")); //Destroy intro gui camera that was used for intro gui
		
		isRadarActive = false;
		
		radBehav = target.GetComponent(typeof(RadarBehaviour)) as RadarBehaviour; //get Radar script
		
		// Only the English file is read. Any line that contains // anywhere is dropped, so indices
		// used by getGUIText count only the remaining lines.
		StreamReader strmReader = new StreamReader(Application.dataPath + "/Resources/GUIStrings/PlayGUI_en.txt"); //load localization strings for this ui state
		GUILines = new ArrayList();
		EventMessages = new ArrayList();
		int lineindex = 0;
		string line = "";
		
		while( ( line = strmReader.ReadLine() ) != null ) { //read all lines of text file
			if(line.IndexOf("//") != -1){ //skip comment lines
			}else{
				GUILines.Add(line); //add lines of text to array
			}
        }
		strmReader.Close();
		
		// The logbook names levels by build index minus one. Level 1 maps to entry 0, the text at
		// index 80.
		SzenarioStrings = new string[] {getGUIText(80), getGUIText(77), getGUIText(79)};  //create level strings used for Logbook
		
		currentTrip = new Trip(); //create Data object for current trip, used for Logbook
		
		// The && binds tighter than ||. In any built player, and in the editor for any scene other
		// than TestScene and IntroGUI, the level name comes from SzenarioStrings. Level index 0,
		// or an index above 3, would go outside that three-entry array.
		if(Application.loadedLevelName != "TestScene" && Application.loadedLevelName != "IntroGUI" || !Application.isEditor){ //if not in test mode, use scenario selection from map menu
			currentTrip.Level = SzenarioStrings[Application.loadedLevel-1]; //set current scenario name
		}else{
			currentTrip.Level = "Test";
		}
		currentTrip.LevelIndex = Application.loadedLevel-1; //set current level index
		currentTrip.DepartureTime = DateTime.Now; //mark time and date of trip
		currentTrip.playerShipType = _Player.currentShip; //set player type for current trip
		currentTrip.Events = new ArrayList(); //setup events for current trip
		
		currentTrip.Events.Add(new EventMessage(Time.timeSinceLevelLoad, getGUIText(41), LogEventType.StartLevel, new Vector2(target.transform.position.x,target.transform.position.z))); //first entry for Logbook at start
		
		// This array gets copies of the Rect values as they are now. Later changes to the window
		// rect fields do not show up in it.
		rectsToClamp = new Rect[] {chartWindowRect,chartWindowRectMax,condWindowRect,AnlegePanelRect,infoWindowRect}; //setup clampable Rects
		
		// The first check runs after 3 s, then every 5 s. Course changes and distance are
		// therefore sampled, not integrated.
		InvokeRepeating("checkCourse", 3, 5); //invoke course check every five seconds
		
		GUI.changed = true;
	}
	
	/// <summary>
	/// The heading is computed as 90 minus the Unity yaw, wrapped into 0..360. A log entry is made
	/// only if it moved more than 10° since the last sample. A change across north counts the
	/// short way, so going from 359° to 2° counts as a 3° change.
	/// </summary>
	private void checkCourse(){ //method that logs course changes of more than ten degrees for Logbook
		Vector3 pos = target.transform.position;  //check target orientation
		float rot;
		Vector3 re = (target.transform.rotation).eulerAngles;
		rot = -re.y+90f;
		if(rot > 360)
			rot -= 360;
		if(rot<0)
			rot += 360;
		
		if(Mathf.Abs(rot-oldTargetRot)>10 && Mathf.Abs(rot-oldTargetRot)<350){
			currentTrip.Events.Add(new EventMessage(Time.timeSinceLevelLoad, getGUIText(40) + rot.ToString("f0") + "°", LogEventType.ChangeCourse, new Vector2(target.transform.position.x,target.transform.position.z)));
		}
		
		// Distance is the sum of straight-line steps between samples five seconds apart. Curves
		// taken within one interval count as a straight chord.
		coveredDistance += (pos-oldTargetPos).magnitude; // check covered distance for trip
		
		oldTargetRot = rot; //set target orientation as old orientation for next check
		oldTargetPos = pos; //set target position as old position for next check
	}
	
	/// <summary>
	/// Every event goes into the trip log and sets the unread marker. Passing a checkpoint plays
	/// sound 2, and buoy and speed violations play sound 3, so SignalSounds needs at least four
	/// clips.
	/// </summary>
	public void AddEvent(EventMessage message){ //Add event message to logbook and check if some sound feedback/output is needed
		currentTrip.Events.Add(message);
		newLogItem = true;
		
		if(message.Type == LogEventType.PassedCheckpoint){
			audio.PlayOneShot(SignalSounds[2],0.8f);
		}else if(message.Type == LogEventType.BuoyError){
			audio.PlayOneShot(SignalSounds[3],0.8f);
		}else if(message.Type == LogEventType.VelocityRestriction){
			audio.PlayOneShot(SignalSounds[3],0.8f);
		}
		
		InfoMessage = message.DetailMessage; //send message to infobox on playgui to display it (used for extra weather info too).
	}
	
	/// <summary>
	/// Update runs every frame. It pushes the current GUI slider values into the weather, wind,
	/// rain, fog, sound and water systems.
	/// </summary>
	void Update(){ //Ultimate GUI Update method
		if(targetTransform == null) //just in case in case the targettransform is not set
			targetTransform = target.transform;
			
		// Escape flips gamePaused. OnGUI then sets the same flag again from its pause toggle on
		// each GUI event, so the toggle's value decides the final state.
		if(Input.GetKeyDown("escape")){ //if escape is pressed, trigger pause mode
			gamePaused = !gamePaused;
		}
		
		target.SendMessage("setCheckpointMode",checkpointMode); //send if it is checkpoint mode to the player script
		
		target.SendMessage("setTarget",Tcheckpoint != null ? Tcheckpoint.position : checkpoint); //send the marker's position to the player script (missions move the marker themselves)
		
		// The weather gets last frame's slider value, and only then is it updated. The daytime
		// seen by the weather is therefore one frame behind the slider.
		WeatherSystem.setTime(currentDTSliderValue); //update weather system
		currentDTSliderValue = hDTSliderValue;
		_Player.setWindValues(passedValues.windDirection,WindpowerValue); //update wind values
		oldWindpowerValue = WindpowerValue;
		
		_Player.currentWindpower = WindpowerValue;
		
		if(FogDensityValue > 0f){ //update forgs settings
			WeatherSystem.setFog(true);
			WeatherSystem.setUserFogDensity(FogDensityValue);
		}else{
			WeatherSystem.setFog(false);
			WeatherSystem.setUserFogDensity(FogDensityValue);
		}
		
		oldFogDensityValue = FogDensityValue;
		
		// Only rain density is compared with its old value. Fog and wind are pushed every frame
		// whether or not they changed.
		if(oldRainDensityValue != RainDensityValue){ //update rain settings
			(GameObject.Find("RainEmitter").GetComponent(typeof(RainSystemBehaviour)) as RainSystemBehaviour).setRainDensity(RainDensityValue);
		}
		
		// Above 0.5 the heavy rain clip is used, below 0.5 the light one. At exactly 0.5 neither
		// branch runs and the clip stays as it was. Changing the clip does not restart a source
		// that is already playing.
		if(RainDensityValue > 0f){ //update rain volume/clips
			if(RainDensityValue > 0.5f){
				RainSoundSource.audio.clip = RainSounds[1];
				if(!RainSoundSource.audio.isPlaying){
					RainSoundSource.audio.Play();
				}
			}else if(RainDensityValue < 0.5){
				RainSoundSource.audio.clip = RainSounds[0];
				if(!RainSoundSource.audio.isPlaying){
					RainSoundSource.audio.Play();
				}
			}
		}else if(RainDensityValue == 0f){
			RainSoundSource.audio.Stop();
		}
		
		// The wind force is truncated, not rounded. Forces 1–3 use clip 0, 4–6 use clip 1, and 7
		// uses clip 2. Below 1 the sound stops; above it the source is started again when silent.
		if((int)WindpowerValue > 0){ //update wind volume/clips
			if((int)WindpowerValue < 4){
				WindSoundSource.audio.clip = WindSounds[0];
			}else if((int)WindpowerValue < 7){
				WindSoundSource.audio.clip = WindSounds[1];
			}else{
				WindSoundSource.audio.clip = WindSounds[2];
			}
			if(!WindSoundSource.audio.isPlaying){
				WindSoundSource.audio.Play();
			}
		}else{
			WindSoundSource.audio.Stop();
		}
		
		oldRainDensityValue = RainDensityValue;
		
		if(waterObject == null){ //if for some reason the water object is null, create a new one and get its script component
			Debug.Log("waterObject is null");
			waterObject = GameObject.Find("WaterObject").GetComponent(typeof(WaterObjectAquatica)) as WaterObjectAquatica;
		} else if(waterObject.waveHeight != waveHeight) { //if wave height has changed in GUI, update water object and reset player
			waterObject.waveHeight = waveHeight;
			waterObject.updateFactor = _waterUpdateFactor;
			waterObject.foamStartHeight = FoamLevel;
			target.SendMessage("resetPosition");
		}
		
		// In binocular mode the field of view narrows to 5° and the far clip goes out to 5000,
		// which gives zoom and long range. Normal view is 60° and 1000.
		if(binocActive){ //if binocular view is active, change camera settings
			Camera.main.fieldOfView = 5;
			Camera.main.farClipPlane = 5000;
		}else{
			Camera.main.fieldOfView = 60;
			Camera.main.farClipPlane = 1000;
		}

	}
	
	/// <summary>
	/// Keeps a rect inside the screen by moving it, never by resizing it. The right and bottom
	/// checks run last, so a rect larger than the screen ends up with a negative x or y.
	/// </summary>
	public static void clampRect(ref Rect rect2Clamp){ //used for fixing window positions that start offscreen (they can be brought back to edge, i.e. off screen by drag window)
		if(rect2Clamp.x < 0)
			rect2Clamp.x = 0;
		if(rect2Clamp.y < 0)
			rect2Clamp.y = 0;
		if(rect2Clamp.x+rect2Clamp.width > Screen.width)
				rect2Clamp.x = Screen.width - rect2Clamp.width;
		if(rect2Clamp.y+rect2Clamp.height > Screen.height)
				rect2Clamp.y = Screen.height - rect2Clamp.height;
	}
	
	
	/// <summary>
	/// IMGUI calls this several times per frame, once per event. Buttons act on the event where
	/// they are clicked, and state set here holds until the next event.
	/// </summary>
	public void OnGUI(){
		GUI.skin = guiskin;
		

		// The group is 4 px wider than the screen, so the bar background reaches the right edge
		// without a gap.
		Rect infoRect = new Rect(0,0,Screen.width+4,InfoLeisteBG.height); //background Rectangle for borders of screen for info Panel
		GUI.BeginGroup(infoRect); //Info bar group begin
		Rect infoLeisteRect = new Rect(0,0,Screen.width,InfoLeisteBG.height); //background info bar
		GUI.DrawTexture(infoLeisteRect, InfoLeisteBG);
		Rect infoBootRect = new Rect(0,0,InfoLeisteBoot.width,InfoLeisteBoot.height); //bottom bar
		GUI.DrawTexture(infoBootRect, InfoLeisteBoot);
		
		// The top bar heading is the Unity yaw plus 90, wrapped into 0..360. checkCourse and the
		// binocular compass use 90 minus yaw instead, so the two readings can differ.
		float xRot = target.transform.eulerAngles.y+90;; //compass orientation at top bar
		while(xRot < 0)
			xRot +=360;
		while(xRot > 360)
			xRot -= 360;
		
		// gamePaused is set directly from the toggle's return value each time OnGUI runs.
		if((GUI.Toggle(new Rect(9, 9, 36, 36), gamePaused, new GUIContent("", getGUIText(19)),GUI.skin.customStyles[7]))){ //Toggle button for Pausing the game, shows tooltip
			gamePaused = true;
		} else{
			gamePaused = false;
		}

		Rect outputRect1 = new Rect(Screen.width-750,5,180,21);//top bar heading orientation output
		GUI.Label(outputRect1, getGUIText(0) + xRot.ToString("f1")+ "°",GUI.skin.customStyles[28]);
		Rect outputRect2 = new Rect(Screen.width-750,28,180,21);//top bar speed output
		// Only the speed along the ship's forward axis counts, and sideways drift is ignored.
		// Multiplying m/s by 1.94 gives knots, so 5 m/s shows as 9.7 kn.
		GUI.Label(outputRect2, getGUIText(1) + (Mathf.Abs(target.transform.InverseTransformDirection(target.rigidbody.velocity).z)*1.94f).ToString("f1") + " kn",GUI.skin.customStyles[28]);
		Rect outputRect3 = new Rect(Screen.width-560,5,120,21);//top bar depth output
		GUI.Label(outputRect3, getGUIText(2) + GetDepth().ToString("f1"),GUI.skin.customStyles[28]);
		Rect outputRect4 = new Rect(Screen.width-560,28,120,21);//top bar true wind direction output
		GUI.Label(outputRect4, getGUIText(3) + passedValues.windDirection.ToString("f1")+ "°",GUI.skin.customStyles[28]);
		Rect outputRect5 = new Rect(Screen.width-430,5,120,21);//top bar time since level load output
		// accumulatedTimesSinceLevelLoad holds the time of the last restart. The timer therefore
		// counts from the most recent restart.
		GUI.Label(outputRect5, getGUIText(4) + FormatTime(Time.timeSinceLevelLoad-accumulatedTimesSinceLevelLoad),GUI.skin.customStyles[28]); //current time output , substracting the checkpoint time if any
		Rect outputRect6 = new Rect(Screen.width-430,28,120,21); //top bar distance travelled (before since last checkpoint)
		// coveredDistance is in metres, and multiplying by 0.00053996 gives nautical miles. 1852 m
		// shows as 1.00 nm.
		GUI.Label(outputRect6,  getGUIText(5) + (coveredDistance*0.00053996f).ToString("f2")+ " nm",GUI.skin.customStyles[28]);
		
		string tempSzenarioString = "";
		// This condition is stricter than the one in Awake. Inside the editor it always shows the
		// test label.
		if(Application.loadedLevelName != "TestScene" && Application.loadedLevelName != "IntroGUI" && !Application.isEditor){ //if not in test mode, use scenario selection from map menu
			tempSzenarioString = SzenarioStrings[Application.loadedLevel-1];
			}else{
				tempSzenarioString = "Still in Test";
			}
		Rect outputRect7 = new Rect(Screen.width-300,5,295,45); //top bar scenario name output
		GUI.Label(outputRect7,  getGUIText(6)+tempSzenarioString,GUI.skin.customStyles[28]);
		
		GUI.EndGroup(); //Info bar group End. if game is running, all the buttons and toggles are attached to this group since it's easy to position it (i.e buttons with relative Rects)
		
		if(gamePaused){ //if game is in pause state:
			// Time is slowed almost to a stop, not set to zero. Physics and timers still move by a
			// tiny amount while paused.
			Time.timeScale = 0.0001f; //slow down classical time
			
			Rect groupPauseRect= new Rect(-3,53,136,84); //group rect with background rect for border screen error
			GUI.BeginGroup(groupPauseRect);
			
			Rect pauseReturnRect = new Rect (0,0,136,21); //return pause button
			if(GUI.Button(pauseReturnRect, getGUIText(7),GUI.skin.customStyles[6])){
				gamePaused = false;
			}
			
			// Restart. The covered distance is cleared, and the player and marker are put back
			// according to the current mode.
			Rect pauseNewRect = new Rect (0,20,136,21); //new position or new game button
			if(GUI.Button(pauseNewRect, getGUIText(8),GUI.skin.customStyles[6])){
				coveredDistance = 0.0f;
				if(checkpointMode && passedValues.waypoints != null){ //checkpoint mode
					currentCheckpointIndex = 1;
					Waypoint wp = (Waypoint)passedValues.waypoints[0];
					_Player.reset(checkpointMode,wp.Pos, Quaternion.identity);
					wp = (Waypoint)passedValues.waypoints[1];
					checkpoint = wp.Pos;
					Tcheckpoint = transform.Find("Checkpoint");
					Tcheckpoint.position = checkpoint;
					Tcheckpoint.renderer.enabled = true;
					Tcheckpoint.gameObject.active = true;
					Tcheckpoint.renderer.material.color = new Color(1f, 0.7647059f, 0.1764706f);
					if(currentCheckpointIndex == passedValues.waypoints.Count-1){
						Tcheckpoint.renderer.material.color = Color.red;
					}
					gameObject.BroadcastMessage("resetTarget");
					showMessageWindow = false;
					gamePaused = false;
					// This sets the accumulator equal to the current time since level load, so the
					// top bar timer restarts at zero.
					accumulatedTimesSinceLevelLoad += Time.timeSinceLevelLoad - accumulatedTimesSinceLevelLoad;
					_Player.setWindValues(passedValues.windDirection,passedValues.windPower);
					gamePaused = false;
				}else if(GameObject.FindWithTag("MissionObject") != null){ //checkpoint scenario mode
					Mission mission = GameObject.FindWithTag("MissionObject").GetComponent(typeof(Mission)) as Mission; 
					// Calling Awake and Start by hand re-runs the mission's own setup before the
					// player is placed at its StartPoint.
					mission.Awake();
					mission.Start();
					_Player.currentShip = mission.defaultShipType;//set player ship according to current scenario selection
					checkpointMode = true; //a finished mission left checkpoint mode; the restarted one needs it again
					Vector3 checkPosition = GameObject.FindWithTag("MissionObject").transform.Find("StartPoint").position; 
					_Player.reset(checkpointMode,GameObject.FindWithTag("MissionObject").transform.Find("StartPoint").position, mission.defaultRotation); //reset player according to current position and rotation
					_Player.steerFactor = 0;
					_Player.throttleFactor = 0;
					Tcheckpoint = transform.Find("Checkpoint");
					// checkpoint is not set in mission mode, so the marker goes to the origin here;
					// the mission's next Update (firstRun, set by Awake above) puts it on checkpoint 1.
					Tcheckpoint.position = checkpoint;
					Tcheckpoint.renderer.enabled = true;
					Tcheckpoint.renderer.material.color = new Color(1f, 0.7647059f, 0.1764706f);
					gamePaused = false;
					mission.reset();
				}else{ //normal map
					_Player.reset(checkpointMode,Vector3.zero, Quaternion.identity); //reset player to zero coordinates
					GameObject.Find("Checkpoint").renderer.enabled = false; //hide checkpoint marker
					gameObject.BroadcastMessage("resetTarget");
					_Player.setWindValues(passedValues.windDirection,passedValues.windPower);
					gamePaused = false;
				}
				oldTargetPos = target.transform.position; //the jump back to the start is no distance covered
			}
			
			Rect pauseQuitRect = new Rect (0,40,136,21); //quit button
			if(GUI.Button(pauseQuitRect, getGUIText(10),GUI.skin.customStyles[6])){
				quitAndSaveLevel();
			}
			GUI.EndGroup();
			
		}else{
			Time.timeScale = 1; //if not paused make classical time go on normally
		}
		
		if(binocActive){ //if in binocular view show binocular overlay

			// A cropped mask texture is drawn in place of a stencil. Four background rects around
			// it fill the rest of the screen below the 53 px top bar.
			Rect fernglasMaskRect = new Rect(Screen.width/2 - FernglasMaske.width/2, Screen.height/2 - FernglasMaske.height/2 + 53,783,528);//cropped image instead of using the stencil buffer
			GUI.DrawTexture(fernglasMaskRect, FernglasMaske); //binocular translucent overlay (mask with rules)
			
			Rect fernglasBGRect = new Rect(0, 53, (Screen.width/2 - FernglasMaske.width/2), Screen.height-53); //background near binocular overlay to use as highlight
			GUI.DrawTexture(fernglasBGRect, FernglasHintergrund);

			Rect fernglasBG2Rect = new Rect(Screen.width/2 + FernglasMaske.width/2, 53, Screen.width, Screen.height-53);
			GUI.DrawTexture(fernglasBG2Rect, FernglasHintergrund);
			Rect fernglasBG3Rect = new Rect(0, Screen.height / 2 + FernglasMaske.height /2 +53, Screen.width , (Screen.height/2 - FernglasMaske.height/2));
			GUI.DrawTexture(fernglasBG3Rect, FernglasHintergrund);
			
			Rect peilungBGRect = new Rect(Screen.width/2-PeilungHintergrund.width/2, Screen.height/2-247,PeilungHintergrund.width,PeilungHintergrund.height); //background for heading/compass bar
			GUI.Box(peilungBGRect, PeilungHintergrund);
			
			// The bearing is 90 minus the camera yaw, wrapped into 0..360. It is mapped onto a 287
			// px stretch of the scale starting 337 px in. A bearing of 180 scrolls 480.5 px.
			float BearingValue = -Camera.main.transform.rotation.eulerAngles.y+90; //orientation for compass bar
			if(BearingValue > 360)
				BearingValue -= 360;
			if(BearingValue < 0)
				BearingValue += 360;
			
			scrollFactor = BearingValue/360.0f *287+ 337;
			
			Rect kompassSkalaRect = new Rect(Screen.width/2-FernglasMaske.width + scrollFactor, Screen.height/2-244,KompassSkala.width,KompassSkala.height);// compass scale object
			GUI.DrawTexture(kompassSkalaRect, KompassSkala);
			
			Rect frbgaRect = new Rect(0, 53, Screen.width/2 - PeilungHintergrund.width / 2+12, Screen.height/2-FernglasMaske.height/2); //left background for heading/compass bar
			GUI.DrawTexture(frbgaRect, FernglasHintergrund);
			Rect frbgbRect = new Rect(Screen.width/2 - PeilungHintergrund.width / 2 + 12, 53, PeilungHintergrund.width-23, Screen.height/2-FernglasMaske.height/2-PeilungHintergrund.height+8);
			GUI.DrawTexture(frbgbRect, FernglasHintergrund);
			Rect frbgcRect = new Rect(Screen.width/2 + PeilungHintergrund.width/2 - 10, 53, Screen.width/2 - PeilungHintergrund.width/2+12, Screen.height/2-FernglasMaske.height/2); //right background for heading/compass bar
			GUI.DrawTexture(frbgcRect, FernglasHintergrund);
			
			Rect haarlinieRect = new Rect(Screen.width/2, Screen.height/2-FernglasMaske.height/2 + 8  + 53 - PeilungHintergrund.height, 1, 32);
			GUI.DrawTexture(haarlinieRect, Haarlinie); //nonius
			
		}

		// Ship type 0 is checked by its integer value. Only that type and Segler get a button bar.
		if((int)_Player.currentShip == 0){ //if motorboat is choosen, show Motorbootbar
			Rect motorBootBarGroupRect = new Rect(Screen.width -351, Screen.height -57, 351, 57);
			GUI.BeginGroup(motorBootBarGroupRect,MotorbootLeiste); //start of group for motorboat bar
			drawChartWindow = GUI.Toggle(new Rect(62,6,46,46),drawChartWindow, new GUIContent("", getGUIText(11)),GUI.skin.customStyles[1]); //chart toggle button, shows tooltip
			// The chart and conditions windows are blocked whenever a MissionObject exists. The
			// toggle is reset here and a notice window opens.
			if(drawChartWindow && GameObject.FindWithTag("MissionObject")!= null){//no chart window in mission checkpoint mode
				drawChartWindow = false;
				showNAmessageWindow = true;
			}
			drawCondWindow = GUI.Toggle(new Rect(121,6,46,46),drawCondWindow, new GUIContent("", getGUIText(12)),GUI.skin.customStyles[2]); //conditions toggle button, shows tooltip
			if(drawCondWindow && GameObject.FindWithTag("MissionObject")!= null){ //no confitions window in mission checkpoint mode
				drawCondWindow = false;
				showNAmessageWindow = true;
			}
			drawAnlegePanel = GUI.Toggle(new Rect(180,6,46,46),drawAnlegePanel, new GUIContent("", getGUIText(13)),GUI.skin.customStyles[23]); //fenders and berth toggle button, shows tooltip
			drawViewsPanel = GUI.Toggle(new Rect(239,6,46,46),drawViewsPanel, new GUIContent("", getGUIText(14)),GUI.skin.customStyles[5]); //views panel toggle button, shows tooltip
			drawInfoWindow = GUI.Toggle(new Rect(298,6,46,46),drawInfoWindow, new GUIContent("", getGUIText(15)),GUI.skin.customStyles[3]); //logbook toggle button, shows tooltip
			GUI.EndGroup();
		} else if(_Player.currentShip == PlayershipType.Segler) { //if seilboat is chosen, show sailboat bar, which has one more button for sail settings (motorboat has only throttle lever)
			Rect segelBootBarRect = new Rect(Screen.width -410, Screen.height -57, 410, 57);
			GUI.BeginGroup(segelBootBarRect,SegelbootLeiste); //start of group for sailboat bar
			drawChartWindow = GUI.Toggle(new Rect(62,6,46,46),drawChartWindow, new GUIContent("", getGUIText(11)),GUI.skin.customStyles[1]); //chart toggle button, shows tooltip
			if(drawChartWindow && GameObject.FindWithTag("MissionObject")!= null){  //no chart window in mission checkpoint mode
				drawChartWindow = false;
				showNAmessageWindow = true;
			}
			drawCondWindow = GUI.Toggle(new Rect(121,6,46,46),drawCondWindow, new GUIContent("", getGUIText(12)),GUI.skin.customStyles[2]);  //conditions  toggle button, shows tooltip
			if(drawCondWindow && GameObject.FindWithTag("MissionObject")!= null){ //no confitions window in mission checkpoint mode
				drawCondWindow = false;
				showNAmessageWindow = true;
			}
			drawTrimWindow = GUI.Toggle(new Rect(180,6,46,46),drawTrimWindow, new GUIContent("", getGUIText(16)),GUI.skin.customStyles[4]);  //sail setting toggle button, shows tooltip
			(target.GetComponent(typeof(SailBoat)) as SailBoat).setDrawTrimWindow(drawTrimWindow); //signal that player sail settings window is open
			drawAnlegePanel = GUI.Toggle(new Rect(239,6,46,46),drawAnlegePanel, new GUIContent("", getGUIText(13)),GUI.skin.customStyles[23]);  //fenders and berth toggle button, shows tooltip
			drawViewsPanel = GUI.Toggle(new Rect(298,6,46,46),drawViewsPanel, new GUIContent("", getGUIText(14)),GUI.skin.customStyles[5]);  //views panel toggle button, shows tooltip
			drawInfoWindow = GUI.Toggle(new Rect(357,6,46,46),drawInfoWindow, new GUIContent("", getGUIText(15)),GUI.skin.customStyles[3]); //logbook toggle button, shows tooltip
			GUI.EndGroup();
		}
		
		if(newLogItem){ //if new log item is added, show message icon at screen edge until logbook ist read
			Rect messageRect = new Rect(Screen.width-50,Screen.height-50,18,18);
			GUI.DrawTexture(messageRect, MessageIcon); //message icon
		}
		
		// The info text fades out over about two seconds at a rate of 0.4 alpha per second. It is
		// cleared at alpha 0.2. The fade speed depends on how often OnGUI is called per frame.
		if(InfoMessage != ""){ //if new info message: fade out message
			InfoMessageAlpha -= Time.deltaTime*0.4f;
			if(InfoMessageAlpha < 0.2f){ //wait until a certain point, then remove message for screen
				InfoMessage = "";
				InfoMessageAlpha = 1.0f; 
			}
			Color colorAlpha = new Color(1f,1f,1f,InfoMessageAlpha); //alpha color value
			GUI.color = colorAlpha; //set GUI color to alpha to achieve fadeout of text
			Rect infoRectEnd = new Rect(Screen.width-200,Screen.height-80,200,20);
			GUI.Label(infoRectEnd, InfoMessage,GUI.skin.customStyles[27]);
			GUI.color = Color.white; //reset GUI color to white
		}
		
		// The sliders are seeded from the player every time so that keyboard steering shows up in
		// them. The values are always written back, even when the sliders are hidden.
		throttleValue = _Player.throttleFactor; //set throttle at GUI throttle return (which is relevant for helicopter view only)
		rudderValue = _Player.steerFactor; //set rudder at GUI rudder return (which is relevant for helicopter view only)
		
		if(_Player.currentView == PlayerViews.Helicopter){ //if helicopter view, show joystick/throttle lever bars, giving tooltips (rudder has no tooltip)
			rudderValue = GUI.HorizontalSlider(new Rect(Screen.width / 2 - 229, Screen.height - 118, 457, 30), rudderValue, -1, 1, GUI.skin.customStyles[13], GUI.skin.customStyles[14]);
			GUI.Box(new Rect(Screen.width / 2 - 229, Screen.height - 118, 457, 30) ,new GUIContent("",getGUIText(17) + rudderValue.ToString("f1")), GUIStyle.none);
			
			// The min and max are swapped so that full throttle sits at the top of the vertical
			// slider.
			throttleValue = GUI.VerticalSlider(new Rect(Screen.width - 61, Screen.height / 2 - 190, 31, 381), throttleValue, 1f, -1, GUI.skin.customStyles[15], GUI.skin.customStyles[16]);
			GUI.Box(new Rect(Screen.width - 61, Screen.height / 2 - 190, 31, 381) ,new GUIContent("",getGUIText(18) + throttleValue.ToString("f1")), GUIStyle.none);
		}
		
		_Player.throttleFactor = throttleValue; //set GUI throttle value on player
		_Player.steerFactor = rudderValue; //set GUI rudder value on player
		
		//Window displays follow:
		
		clampRect(ref condWindowRect); //if conditions window is displayed and its position is out of screen, bring it right there
		if(drawCondWindow){
			condWindowRect = GUI.Window(1, condWindowRect, ConditionPanel, getGUIText(12)); //cond window
		}
		
		clampRect(ref AnlegePanelRect); //if options window is displayed and its position is out of screen, bring it right there
		if(drawAnlegePanel){
			AnlegePanelRect = GUI.Window(2, AnlegePanelRect, AnlegePanel, getGUIText(13),GUI.skin.customStyles[25]); //options window
		}
		
		if(showMessageWindow){ //if message window is displayed, show it
			messageWindowRect = GUI.Window(5, messageWindowRect, MessageWindow,getGUIText(49),GUI.skin.customStyles[25]);
		}
		
		if(showNAmessageWindow){ //if message window is displayed, show it
			NAmessageWindowRect = GUI.Window(6, NAmessageWindowRect, NotAvailableMessageWindow,getGUIText(108),GUI.skin.customStyles[25]);
		}
		
		(GameObject.Find("RootObject").GetComponent(typeof(AnlegeBehaviour)) as AnlegeBehaviour).enabled = drawAnlegePanel; //enable/disable berth script according to options window visibility
		
		clampRect(ref infoWindowRect); //if logbook window is displayed and its position is out of screen, bring it right there
		if(drawInfoWindow){
			infoWindowRect = GUI.Window(3, infoWindowRect, InfoPanel,getGUIText(15)); //logbook window
		}
		
		clampRect(ref chartWindowRect); //if chart window is displayed and its position is out of screen, bring it right there
		clampRect(ref chartWindowRectMax);  //if chart window is displayed and its position is out of screen, bring it right there
		if(drawChartWindow){ //if chart window:
			if(!isChartWindowMaximized) //mini version
				chartWindowRect = GUI.Window(0, chartWindowRect, ChartPanel,getGUIText(11),GUI.skin.customStyles[18]); //chart window functin with minimized dimensions and texture
			else{ //maximized version
				chartWindowRectMax = GUI.Window(0, chartWindowRectMax, ChartPanel,getGUIText(11),GUI.skin.customStyles[18]); //chart window function with maximized dimensions and texture
			}
			// The mini and maximized chart windows share one GUI id and one position, so switching
			// between them keeps the window where it was.
			if(!isChartWindowMaximized){ //make map maximized button move along with other rects since normally it should stay fixed at the same window position, not really on the bottom bar (fillrate vs. memory usage)
				chartWindowRectMax.x = chartWindowRect.x;
				chartWindowRectMax.y = chartWindowRect.y;
			}else{
				chartWindowRect.x = chartWindowRectMax.x;
				chartWindowRect.y = chartWindowRectMax.y;
			}
		} 
			
		if(drawViewsPanel){ //views panel
			if((int)_Player.currentShip == 0){ //view panel for motorboat
				Rect AnsichtenLeisteRect = new Rect(Screen.width-118,Screen.height-228,59,228);
				GUI.BeginGroup(AnsichtenLeisteRect,AnsichtenLeiste); //view options background and group
				
				
				if(GUI.Button(	new Rect(6,63,46,46), 
						new GUIContent("", getGUIText(20)),GUI.skin.customStyles[19])){ //view from cockpit button
					_Player.currentView = PlayerViews.Cockpit;
					target.SendMessage("showShip",true);
					setBinocularsActive(false);
					target.SendMessage("showMainView");
					drawViewsPanel = false;
				}
				
				if(GUI.Button(	new Rect(6,6,46,46), 
						new GUIContent("", getGUIText(21)),GUI.skin.customStyles[20])){ //binoculars button
					_Player.currentView = PlayerViews.Cockpit;
					target.SendMessage("showShip",false);
					target.SendMessage("showMainView");
					setBinocularsActive(true);
					drawViewsPanel = false;
				}

				
				if(GUI.Button(	new Rect(6,120,46,46), 
						new GUIContent("", getGUIText(22)),GUI.skin.customStyles[21])){ //button for view from helicopter
					_Player.currentView = PlayerViews.Helicopter;
					target.SendMessage("showShip",true);
					drawViewsPanel = false;
					setBinocularsActive(false);
					target.SendMessage("showHelicopterView");
				}
				
				GUI.EndGroup();
			}else if(_Player.currentShip == PlayershipType.Segler){ //same as above but sailboat specific. otherwise it would give wrong player script components while accessing variables (sling)
				Rect AnsichtenLeisteRect = new Rect(Screen.width-118,Screen.height-228,59,228); //for view options
				GUI.BeginGroup(AnsichtenLeisteRect,AnsichtenLeiste);
				
				if(GUI.Button(	new Rect(6,63,46,46), 
						new GUIContent("", getGUIText(20)),GUI.skin.customStyles[19])){
					_Player.currentView = PlayerViews.Cockpit;
					target.SendMessage("showShip",true);
					setBinocularsActive(false);
					target.SendMessage("showMainView");
					drawViewsPanel = false;
				}
				
				if(GUI.Button(	new Rect(6,6,46,46), 
						new GUIContent("", getGUIText(21)),GUI.skin.customStyles[20])){
					_Player.currentView = PlayerViews.Cockpit;
					target.SendMessage("showShip",false);
					target.SendMessage("showMainView");
					setBinocularsActive(true);
					drawViewsPanel = false;
				}

				if(GUI.Button(	new Rect(6,120,46,46), 
						new GUIContent("", getGUIText(22)),GUI.skin.customStyles[21])){
					_Player.currentView = PlayerViews.Helicopter;
					target.SendMessage("showShip",true);
					drawViewsPanel = false;
					setBinocularsActive(false);
					target.SendMessage("showHelicopterView");
				}
				
				GUI.EndGroup();
			}
		}
		
			// The map camera renders only while the chart is open.
			GameObject.Find("MapCamera").camera.enabled = drawChartWindow; //disable costly map camera if it's not needed (used to be enabled all the time, even though minimal rendering but overhead)
			
			//tooltips
			if(GUI.tooltip != ""){  //if a tooltip is displayed draw a label with position beneath the mouse to help find the object in question
				// The tooltip is placed 10 px below and right of the mouse, then pushed back
				// inside the screen. The same edge handling is used for windows.
				Vector2 textSize =  GUI.skin.customStyles[17].CalcSize(new GUIContent(GUI.tooltip)); //calcs size of tooltip text with approximated bounding box
				Vector2 mousePos = Event.current.mousePosition;
				Rect tooltipRect = new Rect(mousePos.x+10,Event.current.mousePosition.y+10,textSize.x+8,textSize.y+8); //draw tooltip rect
				if(tooltipRect.x+tooltipRect.width > Screen.width){ //position adjust the tooltip even when the image is near edge of screen (otherwise the tooltip would be cut) (also error prone and not getting perfect result, no time)
					tooltipRect.x = Screen.width - tooltipRect.width;
				}
				if(tooltipRect.y+tooltipRect.height > Screen.height){
					tooltipRect.y = Screen.height - tooltipRect.height;
				}
				GUI.Label(tooltipRect, GUI.tooltip,GUI.skin.customStyles[17]); //show actual tooltip
			}
			
			// Wave height and update factor are pushed to the water again each time OnGUI runs.
			waterObject.setWaveHeight(waveHeight); //bit paranoid, only takes cpu time. could be refactored/removed
			waterObject.setUpdateFactor(_waterUpdateFactor);
	}
	
	Rect rel(float x, float y, float w, float h){ //deprecated function, needed for relative rect generation during border avoidance tests
		Rect rel = new Rect(Screen.width*x, Screen.height*y, Screen.width*w, Screen.height*h);
		return rel;
	}
	
	
	private float GetDepth(){ //depth computation method
		// Without a depth map, depth is found with a raycast straight down of up to 500 m. The hit
		// distance is multiplied by 10. A miss gives a fixed 12.
		if(DepthMap == null){ //if depth map terrain wasn't loaded or doesn't exist, do a raycast underneath the vehicle until it hits the surface, then return the distance * 10, giving the depth (improveable)
			if(Physics.Raycast(targetTransform.position, -Vector3.up, out DepthInfo, 500.0f)){
				return Vector3.Distance(targetTransform.position, DepthInfo.point)*10f;
			}else{
				return 12f; //if no terrain has been found, just give back some deepwater
			}
		}else{ //lookup in textures depth map, returning the r (red) value of that image and multiply it with the maximum depth (static)
			// Inside the terrain bounds, the depth map is read with a 3200 unit world size mapped
			// onto a 512 px texture. World z becomes pixel x, and x is flipped to become pixel y.
			// The red channel is then multiplied by maxDepth.
			if(!(targetTransform.position.x > Terrain.activeTerrain.terrainData.size.x || targetTransform.position.x < 0 || targetTransform.position.z > Terrain.activeTerrain.terrainData.size.z || targetTransform.position.z < 0)){
				return DepthMap.GetPixel((int)((targetTransform.position.z/3200f)*512), (int)(((3200f-targetTransform.position.x)/3200f)*512)).r*maxDepth;
			}else{
				return 12f; //if no terrain has been found, just give back some deepwater
			}
		}
	}
	
	/// <summary>
	/// Minutes and seconds come from the truncated total, and tenths come from the truncated
	/// fraction. So 59.6 s shows as 00:59:6.
	/// </summary>
	private string FormatTime(float time){ //used to format time for minutes:seconds:tenth seconds or minuts: tenth minutes, which is a good format for gameplay time
		int mins = (int)time;
		int minutes = mins / 60 ;
		int seconds = mins % 60;
		int intTime = (int)time;
    	int fraction = (int)((time - intTime) * 10);
		string timeText = minutes.ToString("00") + ":";
		timeText += seconds.ToString("00");
		
		timeText += ":" + fraction.ToString();
		return timeText;
	}
	
	private void MessageWindow(int windowID){ //Message window for scenario mode
		// The skin's label alignment is shared by every label. It is set back to MiddleLeft after
		// use so other windows are not affected.
		GUI.skin.label.alignment = TextAnchor.MiddleCenter; // center texts
		Rect outputTimeRect = new Rect(0, 39,messageWindowRect.width,25);
		GUI.Label(outputTimeRect,   getGUIText(53) + FormatTime(Time.timeSinceLevelLoad-accumulatedTimesSinceLevelLoad));
		
		GUI.skin.label.alignment = TextAnchor.MiddleLeft; // reset label to middle left anchor
		Rect messageBtnToNextRect = new Rect(messageWindowRect.width/2-105, messageWindowRect.height-26, 60, 22); //two buttons on the left side near edge and one on the right side near the edge, looks good enough
		if(GUI.Button(messageBtnToNextRect,getGUIText(50),GUI.skin.customStyles[6])){
			// Continue only closes the window and leaves checkpoint mode.
			showMessageWindow = !showMessageWindow;
			gamePaused = false;
			checkpointMode = false;
		}
		Rect messageBtnRepeatRect = new Rect(messageWindowRect.width/2-40, messageWindowRect.height-26, 60, 22);
		if(GUI.Button(messageBtnRepeatRect,getGUIText(51),GUI.skin.customStyles[6])){
			// Repeat reads waypoints 0 and 1 directly. It throws if the trip has fewer than two
			// waypoints, for example in mission mode.
			currentCheckpointIndex = 1;
			Waypoint wp = (Waypoint)passedValues.waypoints[0];
			_Player.reset(checkpointMode,wp.Pos, Quaternion.identity);
			wp = (Waypoint)passedValues.waypoints[1];
			checkpoint = wp.Pos;
			Tcheckpoint = transform.Find("Checkpoint");
			Tcheckpoint.position = checkpoint;
			Tcheckpoint.renderer.enabled = true;
			Tcheckpoint.gameObject.active = true;
			Tcheckpoint.renderer.material.color = new Color(1f, 0.7647059f, 0.1764706f);
			if(currentCheckpointIndex == passedValues.waypoints.Count-1){
				Tcheckpoint.renderer.material.color = Color.red;
			}
			gameObject.BroadcastMessage("resetTarget");
			oldTargetPos = target.transform.position;
			showMessageWindow = false;
			gamePaused = false;
			accumulatedTimesSinceLevelLoad += Time.timeSinceLevelLoad - accumulatedTimesSinceLevelLoad;
		}
		Rect messageBtnQuitRect = new Rect(messageWindowRect.width/2+25, messageWindowRect.height-26, 110, 22);
		if(GUI.Button(messageBtnQuitRect,getGUIText(52),GUI.skin.customStyles[6])){
			quitAndSaveLevel();
		}
		
		GUI.DragWindow();
	
	}
	
	private void NotAvailableMessageWindow(int windowID){ //Message window for scenario mode while switching map displays
		GUI.skin.label.alignment = TextAnchor.MiddleCenter;
		Rect outputTimeRect = new Rect(0, 39,NAmessageWindowRect.width, 35);
		GUI.Label(outputTimeRect,   getGUIText(109));
		GUI.skin.label.alignment = TextAnchor.MiddleLeft;
		Rect messageBtnToNextRect = new Rect(NAmessageWindowRect.width/2-30, NAmessageWindowRect.height-26, 60, 22);
		if(GUI.Button(messageBtnToNextRect,getGUIText(50),GUI.skin.customStyles[6])){
			showNAmessageWindow = false;
		}
	}
	
	//GUI Window Displays
	private void ConditionPanel(int windowID){ 
		
		
		Rect closeButtonRect = new Rect(243,2,19, 19); //Close button rect
		if(GUI.Button(closeButtonRect, "", GUI.skin.customStyles[0])){
			drawCondWindow = !drawCondWindow;
		}
		
		hDTSliderValue = GUI.HorizontalSlider(new Rect(23, 58, 194, 16), hDTSliderValue, 0.0f, 24.0f); //daytime slider
		Rect hdtRect = new Rect(23,37,194,20);
		GUI.Label(hdtRect,getGUIText(23)+ hDTSliderValue.ToString("f1")); //daytime slider label
		
		WindpowerValue = GUI.HorizontalSlider(new Rect(23, 171, 194, 16), WindpowerValue, 0.0f, 7.0f); //windpower slider
		if(WindpowerValue > 0f){
			Rect WpvRect = new Rect(23,150,194,20);
			GUI.Label(WpvRect,getGUIText(24) + Mathf.RoundToInt(WindpowerValue) + ")"); //windpower label if it's above zero
		}else{
			Rect WpvRect2 = new Rect(23,150,194,20);
			GUI.Label(WpvRect2, getGUIText(25)); //windpower label if it is zero
		}
		
		FogDensityValue = GUI.HorizontalSlider(new Rect(23, 226, 194, 16), FogDensityValue, 0.0f, 0.03f); //Fog slider
		
		if(FogDensityValue > 0f){
			Rect FogRect = new Rect(23,204,192,20);
			GUI.Label(FogRect,getGUIText(26) + RenderSettings.fogDensity + ")"); //Fog slider label when value above zero
		} else {
			Rect FogRect2 = new Rect(23,204,192,20);
			GUI.Label(FogRect2, getGUIText(27)); //Fog slider label when value is zero
		}
		
		float roundedWindForce = (float)Mathf.RoundToInt(WindpowerValue); //Weather dependent settings according to windpower
		if(roundedWindForce == 0f) {
			waveHeight =  0f;
			_waterUpdateFactor = 0.3f;
			FoamLevel = 1f;
		} else if(roundedWindForce == 1f) {
			waveHeight =  0.05f;
			_waterUpdateFactor = 0.3f;
			FoamLevel = 1f;
		} else if(roundedWindForce == 2f) {
			waveHeight =  0.6f;
			_waterUpdateFactor = 0.25f;
			FoamLevel = 1f;
		} else if(roundedWindForce == 3f) {
			waveHeight =  0.6f;
			_waterUpdateFactor = 0.25f;
			FoamLevel = 0.8f;
		} else if(roundedWindForce == 4f) {
			waveHeight =  1f;
			_waterUpdateFactor = 0.2f;
			FoamLevel = 0.8f;
		} else if(roundedWindForce == 5f) {
			waveHeight =  1.5f;
			_waterUpdateFactor = 0.2f;
			FoamLevel = 0.7f;
			// From wind force 5 and up, and with any rain, fog density is held at 0.005 or more.
			// Since the fog slider's maximum is 0.03, this only raises low values.
			FogDensityValue = Mathf.Clamp(FogDensityValue, 0.005f, 1f);
		} else if(roundedWindForce == 6f) {
			waveHeight =  2.3f;
			_waterUpdateFactor = 0.15f;
			FoamLevel = 0.6f;
			FogDensityValue = Mathf.Clamp(FogDensityValue, 0.005f, 1f);
		} else if(roundedWindForce == 7f) {
			waveHeight =  3f;
			_waterUpdateFactor = 0.14f;
			FoamLevel = 0.5f;
			FogDensityValue = Mathf.Clamp(FogDensityValue, 0.005f, 1f);
		}
			
		RainDensityValue = GUI.HorizontalSlider(new Rect(23, 282, 194, 16), RainDensityValue, 0f, 1f); //Rain slider
		if(RainDensityValue > 0f){
			Rect RainRect = new Rect(23,260,194,20);
			GUI.Label(RainRect,getGUIText(28) + RainDensityValue + ")"); //rain density label
			FogDensityValue = Mathf.Clamp(FogDensityValue, 0.005f, 1f);
		} else {
			Rect RainRect2 = new Rect(23,260,194,20);
			GUI.Label(RainRect2,  getGUIText(29)); //rain density label when zero
		}
		

		Rect windowDragRect = new Rect(0,0,800,26);
      	GUI.DragWindow(windowDragRect);
	}
	
	private void AnlegePanel(int windowID){ //window for Berth and Fender help options panel
		Rect closeButtonRect = new Rect(218,2,19, 19); //close button
		if(GUI.Button(closeButtonRect, "", GUI.skin.customStyles[0])){
			drawAnlegePanel = !drawAnlegePanel;
		}
		Rect fenderToggleButtonRect = new Rect(40,60, 150, 20);
		// The button caption shows the action it will perform, chosen by the current fender state.
		// Each child transform of Fenders is told the new state, and children without a setActive
		// handler are ignored.
		if(GUI.Button(fenderToggleButtonRect, !Fenderfixed?getGUIText(31):getGUIText(30),GUI.skin.customStyles[6])) { //Fenders
			Fenderfixed = !Fenderfixed;
			_Player.areFendersFixed = Fenderfixed; //set script value if fenders are to be fixed in relation to orientation of ship (NOTE: need for public/private method and rendercall)
			Component[] t_noder = GameObject.Find("Fenders").GetComponentsInChildren(typeof(Transform)); //get children of fenders objects
			foreach (Transform trans in t_noder){ //fix or unfix fenders to ship
				trans.gameObject.SendMessage("setActive",Fenderfixed, SendMessageOptions.DontRequireReceiver);
			}
		}
		Rect berthToggleButtonRect = new Rect(40, 86, 150, 20);
		if(GUI.Button(berthToggleButtonRect,  getGUIText(32),GUI.skin.customStyles[6]))
			if(AnlegestellenSkript.currentBerthRot != AnlegeRotation.NA) { //set berth mode according to distance in berthbehaviour script
				AnlegestellenSkript.wantsToBerth = !AnlegestellenSkript.wantsToBerth;
				_Player.isBerthed = !_Player.isBerthed;
				
			}
		
		string berthRotString;
		if(AnlegestellenSkript.currentBerthRot == AnlegeRotation.NA){ //oputput current fender value
			berthRotString = getGUIText(33); 
		}else if(AnlegestellenSkript.currentBerthRot == AnlegeRotation.LANG_STB){
			berthRotString = getGUIText(34); 
		}else if(AnlegestellenSkript.currentBerthRot == AnlegeRotation.BREIT_VORNE){
			berthRotString = getGUIText(35);
		}else if(AnlegestellenSkript.currentBerthRot == AnlegeRotation.BREIT_ACHTERN){
			berthRotString = getGUIText(36);
		}else{
			berthRotString = getGUIText(37);
		}
		
		Rect berthRotRect = new Rect(30,106,200,50);
		GUI.Label(berthRotRect,  berthRotString); //display of fender state as string

		GUI.DragWindow(); //move window
	}
	
	private void InfoPanel(int windowID){ //panel for Logbook
		// Opening the logbook clears the unread marker.
		newLogItem = false; //message has been read
		
		Rect closeButtonRect = new Rect(243,2,19, 19); //close button
		if(GUI.Button(closeButtonRect, "", GUI.skin.customStyles[0])){
			drawInfoWindow = !drawInfoWindow;
		}
		
		// Entries are stacked 35 px apart with no scrolling. The five-entry limit in LogMessage
		// keeps them inside the window.
		for(int i = 0; i < EventMessages.Count; i++) { //grade down correct amount of messages (since it's not  a scrollview)  , with eventmessage as return value for easier access with message string and time
	
			ShortEventMessage sem = (ShortEventMessage)EventMessages[i];
	
			Rect logEntryRect = new Rect(3,i*35+28,202,35); //draw single log entries
			GUI.Label(logEntryRect, sem.Message);
			Rect logTimeRect = new Rect(210,i*35+28,50,35); //draw appropriate time (if time is just minute:second, have to change acordingly but fits)
			GUI.Label(logTimeRect, sem.EventTime);
		}
		
		Rect logbookDividerRect = new Rect(205,26,2,174); //draw one pixel wide divider between time appendix and message string
		GUI.DrawTexture(logbookDividerRect, LogbuchTrennlinie);
		
		Rect windowDragRect = new Rect(0,0,800,26); //panel drag
		GUI.DragWindow(windowDragRect);	
	}

	//struct to get needed data per message entry
	private struct ShortEventMessage { 
		public string Message {get;set;}
		public string EventTime {get;set;}
	}
	
	/// <summary>
	/// While the mouse button is held, the drag joint follows the raycast point under the cursor
	/// each frame. On release, the joint and its object are destroyed. The loop also stops, leaving
	/// the joint in place, if the ray hits nothing within 500 m.
	/// </summary>
	IEnumerator DragObject(){ //Drag joint for checkpoint position editing
		while(true){
			if(!Physics.Raycast (Camera.mainCamera.ScreenPointToRay(Input.mousePosition), out DepthInfo, 500.0f))
				yield break;
		
			dragJoint.transform.position = DepthInfo.point;
			if(!Input.GetMouseButton(0)) {
				Destroy(dragJoint.gameObject);
				Destroy(dragJoint); 
				yield break;
			}
			yield return 0;
		}
	}
	
	void zoomMap(float val){ //used to zoom in and out the map camera
		GameObject.Find("MapCamera").camera.orthographicSize += val;
	}
	
	public void LogMessage(string message){ //Log data for logbook
		ShortEventMessage sem = new ShortEventMessage();
		InfoMessage = message;//set info message too
		sem.Message = message;
		sem.EventTime = FormatTime(Time.timeSinceLevelLoad);
		EventMessages.Add(sem); //add message to logbook
		// Only the five newest entries are kept. Because of this limit, getErrorCount never
		// returns more than 5.
		if(EventMessages.Count > 5) { //if count is five, remove first entry
			EventMessages.RemoveAt(0);
		}
		
	}
	
	/// <summary>
	/// The file is named from the departure time with /, space and : removed, followed by the level
	/// name with spaces and colons removed. Other characters that are not valid in file names
	/// remain.
	/// </summary>
	private void quitAndSaveLevel(){ //save trip data
		string tripNameCore = currentTrip.DepartureTime.ToString();
		tripNameCore = tripNameCore.Replace("/", "");
		tripNameCore = tripNameCore.Replace(" ", "");
		tripNameCore = tripNameCore.Replace(":", "");
		string tripName = currentTrip.Level;
		Debug.Log(currentTrip.Level);
		// Debug.Break pauses the editor here. It has no effect in built players.
		Debug.Break();
		tripName = tripName.Replace(" ", "");
		tripName = tripName.Replace(":", "");
		string filename;
		// In the editor and the Windows player, files go under the data folder. On other platforms
		// they go under Documents, in the SeamulatorUserData folder. The XML folder must already
		// exist.
		if(Application.isEditor || Application.platform == RuntimePlatform.WindowsPlayer){ //differentiate saving path for editor and standalone builds
			filename = Application.dataPath + "/XML/" + tripNameCore + tripName + ".xml";
		}else{
			filename = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/SeamulatorUserData/XML/" + tripNameCore + tripName + ".xml";
		}
		// The end event is appended before serializing, so the saved log always closes with End.
		currentTrip.Events.Add(new EventMessage(Time.timeSinceLevelLoad, getGUIText(42) , LogEventType.StopLevel, new Vector2(target.transform.position.x,target.transform.position.z))); //Eventmessage which is "trip ended"
		
		TextWriter textWriter = new StreamWriter(filename);
		XmlWriter xmlWriter = XmlWriter.Create(textWriter);
		
		//Building in-memory XML document
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.LoadXml("<Trip></Trip>");
		XmlElement root = xmlDoc.DocumentElement;
		XmlElement levelElem = (XmlElement)xmlDoc.CreateNode(XmlNodeType.Element,"Level",null);
		
		levelElem.SetAttribute("Name" , currentTrip.Level);
		levelElem.SetAttribute("Index", (Application.loadedLevel-1).ToString());
		XmlElement departureElem = (XmlElement)xmlDoc.CreateNode(XmlNodeType.Element,"Departure",null);
		departureElem.SetAttribute("Date", currentTrip.DepartureTime.Date.ToString());
		departureElem.SetAttribute("Time", currentTrip.DepartureTime.Hour.ToString() + ":" + currentTrip.DepartureTime.Minute.ToString("00"));
		XmlElement vesselElem = (XmlElement)xmlDoc.CreateNode(XmlNodeType.Element,"Vessel",null);
		string shiptype ="";
		if((int)_Player.currentShip == 0){
			shiptype = "Motor boat";
		}else if(_Player.currentShip == PlayershipType.Segler){
			shiptype = "Sailing boat";
		}
	
		vesselElem.SetAttribute("Type", shiptype);
		
		XmlElement eventsElem = (XmlElement)xmlDoc.CreateNode(XmlNodeType.Element,"Events",null);
		
		for(int i = 0; i < currentTrip.Events.Count; i++){ //create event messages
			XmlElement eventElem = (XmlElement)xmlDoc.CreateNode(XmlNodeType.Element,"Event",null);
			EventMessage eventMessageInst = (EventMessage)currentTrip.Events[i];
			eventElem.SetAttribute("Time", eventMessageInst.EventTime.ToString("f0"));
			int intType = (int)eventMessageInst.Type;
			eventElem.SetAttribute("Type", intType.ToString());
			eventElem.SetAttribute("detailText", eventMessageInst.DetailMessage);
			eventElem.SetAttribute("PosX", eventMessageInst.Pos.x.ToString());
			// Event positions are stored as Vector2 values holding world x and z, so Pos.y is
			// written out as PosZ.
			eventElem.SetAttribute("PosZ", eventMessageInst.Pos.y.ToString());//y is z!
			eventsElem.AppendChild(eventElem);
		}
		
		//appending XMl objects to root
		root.AppendChild(levelElem);
		root.AppendChild(departureElem);
		root.AppendChild(vesselElem);
		root.AppendChild(eventsElem);
	
		xmlDoc.Save(xmlWriter);
		textWriter.Close();
		byte[] bytes = RouteTexture.EncodeToPNG();
		string filenameImage = filename;
		// This replaces every "xml" in the path, not only the extension, so a path with "/XML/" in
		// it keeps the uppercase folder name and changes only lowercase matches.
		filenameImage = filenameImage.Replace("xml", "png");
		File.WriteAllBytes(filenameImage,bytes);
		
		// The menu is loaded only after both files are written. An exception while writing leaves
		// the player in the level.
		Application.LoadLevel(0); //load main menu
	}
	
	/// <summary>
	/// After the player ship is swapped, the cached Player-tagged object and its transform are
	/// fetched again. shipScript is not refreshed here.
	/// </summary>
	public void shipSwapped(){ //neccessary check to update target variables for immediate ship variables refresh. was not working just with gameobject.find only
		target = GameObject.FindWithTag("Player");
		targetTransform = target.transform;
	}
	
}
