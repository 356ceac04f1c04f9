/*
 * Runs a buoy mission on top of Mission, with the same marker, arrow and briefing handling as the
 * berthing mission, plus scripted traffic. On the first throttle input at checkpoint 1, Update
 * removes the Buoy component from the FrachterPrefab object, enables its AIAgent_Pedestrian and
 * starts a timer; after more than 10 seconds it does the same for the Ferry object.
 * AdvanceCheckpoint always raises the index. Reaching Checkpoints.Length ends the mission with the
 * finish sound, and the closing briefing text then depends on PSGUI's error count.
 */
using UnityEngine;

public class BuoyMission : Mission
{
	GameObject target;
	public Texture2D BriefingButtonBG;
	Player _Player;
	/// <summary>
	/// Seconds counted since the freighter was released; it only grows while startFerryTiming is
	/// set.
	/// </summary>
	float accumulatedTime;
	bool startFerryTiming;
	
	
	//Constructor
	void Awake()
	{
		defaultShipType = PlayershipType.Bert450_Motorboot;
		defaultWindDirection = 130;
		defaultWindPower = 1;
		defaultRotation = Quaternion.Euler(0, 100, 0);
		showBriefingWindow = true;
		firstRun = true;
		_Player = GameObject.Find("PlayerObject").GetComponent(typeof(Player)) as Player;
		PSGUI = GameObject.Find("RootObject").GetComponent(typeof(PlayStateGUI)) as PlayStateGUI;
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
	
	void Update()
	{
		if(CheckpointArrow == null)
		{
			CheckpointArrow = GameObject.Find("CheckpointArrow").transform;
		}
		if(firstRun)
		{
			target = GameObject.FindWithTag("Player");
			target.transform.LookAt(Checkpoints[1].transform.position);
			firstRun = false;
			Tcheckpoint.position = Checkpoints[1].transform.position;
		}
		
		CheckpointArrow.LookAt(Tcheckpoint.position);
	
		// Checking that the agent is still disabled keeps this from running again once the
		// freighter has been released.
		if((checkpointIndex == 1) && _Player.throttleFactor > 0 && (GameObject.Find("FrachterPrefab").GetComponent(typeof(AIAgent_Pedestrian)) as AIAgent_Pedestrian).enabled == false)
		{
			Destroy(GameObject.Find("FrachterPrefab").GetComponent(typeof(Buoy)));
			(GameObject.Find("FrachterPrefab").GetComponent(typeof(AIAgent_Pedestrian)) as AIAgent_Pedestrian).enabled = true;
			startFerryTiming=true;
		}
		
		if(startFerryTiming)
		{
			// Time.deltaTime summed over frames; at 50 frames per second each frame adds 0.02, so
			// the total passes 10 after just over 500 frames.
			accumulatedTime += Time.deltaTime;
			// The ferry check mirrors the freighter one, so once its agent is enabled the release
			// stops repeating while the timer keeps running.
			if(accumulatedTime > 10 && (GameObject.Find("Ferry").GetComponent(typeof(AIAgent_Pedestrian)) as AIAgent_Pedestrian).enabled == false)
			{
				Destroy(GameObject.Find("Ferry").GetComponent(typeof(Buoy)));
				(GameObject.Find("Ferry").GetComponent(typeof(AIAgent_Pedestrian)) as AIAgent_Pedestrian).enabled = true;
			}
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
		// Toggle returns the new state, so the button shows and flips showBriefingWindow in one
		// call.
		this.showBriefingWindow = GUI.Toggle(briefingButtonRect, showBriefingWindow, new GUIContent("",PSGUI.getGUIText(82)), GUI.skin.customStyles[8] );
		
		
	
		////////////////////////////////
		//Window & Info Text-Tooltips //
		////////////////////////////////

		//check if outside the screen
		PlayStateGUI.clampRect(ref BriefingWindowRect);


	}
	
	protected override void BriefingWindow(int windowID)
	{
		
		Rect windowCloseBT = new Rect(278,2,19,19);
		if( GUI.Button(windowCloseBT, "", GUI.skin.customStyles[0])){
			showBriefingWindow = !showBriefingWindow;	
		}
		
		// Past the last checkpoint, the closing text is chosen by PSGUI.getErrorCount(): one text
		// for zero errors, another otherwise.
		if(checkpointIndex < Checkpoints.Length)
		{
			Rect checkpointRect = new Rect(5, 30, 290, 170);
			GUI.Label(checkpointRect, PSGUI.getGUIText(MessageIndices[checkpointIndex]));
		}else if(PSGUI.getErrorCount() == 0)
		{
			Rect lastCheckpointRect = new Rect(5, 30, 290, 170);
			GUI.Label(lastCheckpointRect, PSGUI.getGUIText(85));
		}else
		{
			Rect lastCheckpointRect = new Rect(5, 30, 290, 170);
			GUI.Label(lastCheckpointRect, PSGUI.getGUIText(114));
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
		checkpointIndex += 1;
		// The index rises on every call; only the call that makes it equal Checkpoints.Length ends
		// the mission, and later calls just reopen the briefing.
		if(checkpointIndex < Checkpoints.Length)
		{
			Tcheckpoint.position = Checkpoints[checkpointIndex].transform.position;
		}else if(checkpointIndex == Checkpoints.Length)
		{
			Tcheckpoint.renderer.enabled = false;
			PSGUI.checkpointMode = false;
			AudioSource.PlayClipAtPoint(FinishSound, new Vector3(0,0,0));
		}
	
	}

}
