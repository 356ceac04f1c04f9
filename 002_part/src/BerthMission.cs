/*
 * Runs a berthing mission on top of Mission. Awake sets the default ship, wind and rotation, and
 * Start places the shared checkpoint marker on Checkpoints[1] and turns the player toward it. Each
 * frame the arrow is aimed at the marker. Checkpoint triggers call AdvanceCheckpoint, which moves
 * the marker forward but never past the last checkpoint. The mission finishes in Update only when
 * the index is 7 and the Player reports fenders fixed and berthed; then the index goes to 8, the
 * marker hides, checkpoint mode ends and the finish sound plays.
 */
using UnityEngine;

//I like missions to end using BoxColliders
public class BerthMission : Mission
{
	GameObject target;
	public Texture2D BriefingButtonBG;
	Player _Player;
	
	//Constructor
	void Awake()
	{
		defaultShipType = PlayershipType.Bert450_Motorboot;
		defaultWindDirection = 130;
		defaultWindPower = 0;
		defaultRotation = Quaternion.Euler(0, 100, 0);
		showBriefingWindow = true;
		firstRun = true;
		_Player = GameObject.Find("PlayerObject").GetComponent(typeof(Player)) as Player;
	}
	void Start()
	{
		checkpointIndex = 1;
		transform.position = Vector3.zero;
		PSGUI = GameObject.Find("RootObject").GetComponent(typeof(PlayStateGUI)) as PlayStateGUI;
		CheckpointArrow = GameObject.Find("CheckpointArrow").transform;
		Tcheckpoint = GameObject.Find("Checkpoint").transform;
		Tcheckpoint.position = Checkpoints[checkpointIndex].transform.position;
		Tcheckpoint.renderer.enabled = true;
		Color newColor = new Color(255.0f/255.0f,195.0f/255.0f,45.0f/255.0f);
		Tcheckpoint.renderer.material.color = newColor;
	
		//Ship will be loaded later
		target = GameObject.FindWithTag("Player");
		target.transform.LookAt(Checkpoints[1].transform.position);
	}
	
	//Update
	void Update()
	{
		if(CheckpointArrow == null)
		{
			CheckpointArrow = GameObject.Find("CheckpointArrow").transform;
		}
		if(firstRun)
		{
			// Repeated on the first frame so the turn and marker placement apply to the ship
			// present then; firstRun keeps it to one run.
			target = GameObject.FindWithTag("Player");
			target.transform.LookAt(Checkpoints[1].transform.position);
			firstRun = false;
			Tcheckpoint.position = Checkpoints[1].transform.position;
		}
		
		if(checkpointIndex == 7)
		{
			Tcheckpoint.renderer.enabled = false;
		}
		
		CheckpointArrow.LookAt(Tcheckpoint.position);
		
		// Raising the index to 8 makes this condition false afterwards, so the finish steps run
		// once.
		if(checkpointIndex == 7 && _Player.areFendersFixed && _Player.isBerthed){
			checkpointIndex += 1;
			showBriefingWindow = true;
			Tcheckpoint.renderer.enabled = false;
			PSGUI.checkpointMode = false;
			AudioSource.PlayClipAtPoint(FinishSound, new Vector3(0,0,0));
		}
	}
	
	public void OnGUI()
	{
		GUI.skin = BlueSkin;
		GUI.depth = 1;
		
		if(showBriefingWindow){
			BriefingWindowRect = GUI.Window(99, BriefingWindowRect, BriefingWindow, PSGUI.getGUIText(82), GUI.skin.customStyles[25]);
		}
		//Buttons
		
	 	Rect briefingButtonBGRect = new Rect(0,Screen.height-57, 59, 57);
		GUI.DrawTexture(briefingButtonBGRect,BriefingButtonBG);
		
		Rect briefingButtonRect = new Rect(6,Screen.height-51,46,46);
		// Toggle returns the new state, so one click both opens and closes the briefing.
		this.showBriefingWindow = GUI.Toggle(briefingButtonRect, showBriefingWindow, new GUIContent("",PSGUI.getGUIText(82)), GUI.skin.customStyles[8] );
		
		
	
		////////////////////////////////
		//Window & Info Text-Tooltips //
		////////////////////////////////

		//check if outside the screen
		PlayStateGUI.clampRect(ref BriefingWindowRect);


	}
	
	void BriefingWindow(int windowID)
	{
		
		Rect windowCloseBT = new Rect(278,2,19,19);
		if( GUI.Button(windowCloseBT, "", GUI.skin.customStyles[0])){
			showBriefingWindow = !showBriefingWindow;	
		}
		
		// After finishing, the index equals or exceeds Checkpoints.Length, so the closing text
		// replaces the per-checkpoint message.
		if(checkpointIndex < Checkpoints.Length)
		{
			Rect checkpointRect = new Rect(5, 30, 290, 170);
			GUI.Label(checkpointRect, PSGUI.getGUIText(MessageIndices[checkpointIndex]));
		}else
		{
			Rect lastCheckpointRect = new Rect(5, 30, 290, 170);
			GUI.Label(lastCheckpointRect, PSGUI.getGUIText(85));
		}
		
		//Lastly create the drag area.
		Rect windowDragger = new Rect(0, 0, 300, 26);
		GUI.DragWindow(windowDragger);
	}
	
	protected override void AdvanceCheckpoint()
	{
		Debug.Log(checkpointIndex);
		showBriefingWindow = true;
		//This method should be called by the checkpoint GameObjects. Once all checkpoints are reached the mission is accomplished...
		if(checkpointIndex+1 < Checkpoints.Length)
		{
			// With eight checkpoints the index stops at 7, the value Update waits for before the
			// berthing check.
			checkpointIndex += 1;
			Tcheckpoint.position = Checkpoints[checkpointIndex].transform.position;
		}
	
	}

	
	
}
