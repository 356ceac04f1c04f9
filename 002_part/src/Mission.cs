using UnityEngine;

//Mission GameObjects need a BoxCollider with IsTrigger set. You will have to check for the BoxCollider using the OnTriggerEnter method.

public class Mission : MonoBehaviour
{
	public AudioClip FinishSound;
	public GUISkin BlueSkin;
	
	protected Rect BriefingWindowRect = new Rect(10, 60, 300, 205);
	protected PlayStateGUI PSGUI;
	protected Transform Tcheckpoint, CheckpointArrow;
	public GameObject[] Checkpoints;
	public int[] MessageIndices;
	protected GameObject playerVehicle;
	protected int checkpointIndex;
	protected bool showBriefingWindow;
	public PlayershipType defaultShipType;
	public float defaultWindDirection, defaultWindPower;
	public Quaternion defaultRotation;
	protected bool firstRun;
	//Constructor
	public void Awake()
	{
		firstRun = true;
	}
	
	public void Start()
	{
		// Index 0 is skipped, so Checkpoints needs at least two entries and MessageIndices must
		// match its length.
		checkpointIndex = 1;
		transform.position = Vector3.zero;
		PSGUI = GameObject.Find("RootObject").GetComponent(typeof(PlayStateGUI)) as PlayStateGUI;
		CheckpointArrow = GameObject.Find("CheckpointArrow").transform;
		Tcheckpoint = GameObject.Find("Checkpoint").transform;
		Tcheckpoint.position = Checkpoints[checkpointIndex].transform.position;
		Tcheckpoint.renderer.enabled = true;
		// An orange marker colour written as 0..1 channels.
		Color newColor = new Color(255.0f/255.0f,195.0f/255.0f,45.0f/255.0f);
		Tcheckpoint.renderer.material.color = newColor;
	}
	
	void Update()
	{
		// Keeps the guide arrow pointed at the current checkpoint every frame.
		CheckpointArrow.LookAt(Tcheckpoint.position);
	}
	
	protected virtual void BriefingWindow(int windowID)
	{
		//Show Briefing
		
		
		if(checkpointIndex < Checkpoints.Length)
		{
			Rect checkpointRect = new Rect(5, 30, 290, 170);
			// MessageIndices maps each checkpoint to a GUI text id.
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
	
	public void reset()
	{
		Debug.Log("reset the checkpint index");
		// Only the index is reset; the marker position and visibility stay as they were.
		checkpointIndex = 1;
	}
	
	
	
	protected virtual void AdvanceCheckpoint()
	{
		Debug.Log(checkpointIndex);
		// Each checkpoint reached reopens the briefing to show the next text.
		showBriefingWindow = true;
		//This method should be called by the checkpoint GameObjects. Once all checkpoints are reached the mission is accomplished...
		checkpointIndex += 1;
		// Once the index reaches Checkpoints.Length the marker hides and the finish sound plays;
		// further calls (the checkpoints' triggers stay active) only reopen the briefing.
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
