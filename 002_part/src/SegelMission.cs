/*
 * Runs the sailing mission. Awake sets defaults for the sailboat, wind and heading; Start puts the
 * shared checkpoint marker on the first target and turns the player toward it; Update keeps the
 * arrow aimed at the marker. When the checkpoint index reaches 2, it starts the FischerPrefab
 * pedestrian. OnGUI draws the briefing window and its toggle, and the window text follows the
 * current checkpoint index.
 */
using System;
using UnityEngine;

public class SegelMission : Mission
{
    private GameObject target;

    public Texture2D BriefingButtonBG;

    public SegelMission()
    {
    }
    private void Awake()
    {
        this.defaultShipType = PlayershipType.Segler;
        this.defaultWindDirection = 130f;
        this.defaultWindPower = 4f;
        this.defaultRotation = Quaternion.Euler(0f, 100f, 0f);
        this.showBriefingWindow = true;
        this.firstRun = true;
    }

    private void Start()
    {
        // Index 0 is skipped, so the first target is Checkpoints[1] and at least two checkpoints
        // are needed.
        this.checkpointIndex = 1;
        base.transform.position = Vector3.zero;
        this.PSGUI = (GameObject.Find("RootObject").GetComponent(typeof(PlayStateGUI)) as PlayStateGUI);

        this.CheckpointArrow = GameObject.Find("CheckpointArrow").transform;
        this.Tcheckpoint = GameObject.Find("Checkpoint").transform;
        this.Tcheckpoint.position = this.Checkpoints[this.checkpointIndex].transform.position;
        this.Tcheckpoint.renderer.enabled = true;
        this.Tcheckpoint.renderer.material.color = new Color(1f, 0.7647059f, 0.1764706f);

        this.target = GameObject.FindWithTag("Player");
        this.target.transform.LookAt(this.Checkpoints[1].transform.position);
    }

    private void Update()
    {
        if (this.CheckpointArrow == null)
        {
            this.CheckpointArrow = GameObject.Find("CheckpointArrow").transform;
        }

        // On the first frame the player is found again and turned toward the first target, and the
        // marker is put back there.
        if (this.firstRun)
        {
            this.target = GameObject.FindWithTag("Player");
            this.target.transform.LookAt(this.Checkpoints[1].transform.position);
            this.firstRun = false;
            this.Tcheckpoint.position = this.Checkpoints[1].transform.position;
        }

        this.CheckpointArrow.LookAt(this.Tcheckpoint.position);

        // Once checkpoint 2 is current, the fisher's Buoy component is removed and its pedestrian
        // agent enabled; the enabled check lets this happen only once.
        if ((this.checkpointIndex == 2) && !(GameObject.Find("FischerPrefab").GetComponent(typeof(AIAgent_Pedestrian)) as AIAgent_Pedestrian).enabled)
        {
            UnityEngine.Object.Destroy(GameObject.Find("FischerPrefab").GetComponent(typeof(Buoy)));
            (GameObject.Find("FischerPrefab").GetComponent(typeof(AIAgent_Pedestrian)) as AIAgent_Pedestrian).enabled = true;
        }
    }

    public void OnGUI()
    {
        GUI.skin = this.BlueSkin;
        GUI.depth = 1;

        if (this.showBriefingWindow)
        {
            this.BriefingWindowRect = GUI.Window(99, this.BriefingWindowRect, new GUI.WindowFunction(this.BriefingWindow), this.PSGUI.getGUIText(0x52), GUI.skin.customStyles[0x19]);
        }

        // hier werden die Buttons zu den zusätzlichen Fenstern (Missionsbeschreibung, ...) angezeigt
        Rect position = new Rect(0f, (float)(Screen.height - 0x39), 59f, 57f);
        // The 59×57 background fills the bottom-left corner (0x39 is 57), and the 46×46 toggle
        // sits 6 pixels in from the left and 5 above the bottom edge.
        GUI.DrawTexture(position, this.BriefingButtonBG);
        Rect rect3 = new Rect(6f, (float)(Screen.height - 0x33), 46f, 46f);
        // hier wird angeklickte Button mit einem Aufgabenbeschreibung verbunden.
        this.showBriefingWindow = GUI.Toggle(rect3, this.showBriefingWindow, new GUIContent("", this.PSGUI.getGUIText(0x52)), GUI.skin.customStyles[8]);

        PlayStateGUI.clampRect(ref this.BriefingWindowRect);
    }

    private void BriefingWindow(int windowID)
    {
        Rect position = new Rect(278f, 2f, 19f, 19f);
        // The small top-right button hides the window by flipping the same flag the toggle uses.
        if (GUI.Button(position, "", GUI.skin.customStyles[0]))
        {
            this.showBriefingWindow = !this.showBriefingWindow;
        }

        // While a checkpoint remains, the label shows the text that MessageIndices holds for it;
        // past the last one, a fixed closing text is shown.
        if (this.checkpointIndex < this.Checkpoints.Length)
        {
            Rect rect2 = new Rect(5f, 30f, 290f, 170f);
            GUI.Label(rect2, this.PSGUI.getGUIText(this.MessageIndices[this.checkpointIndex]));
        }
        else
        {
            Rect rect3 = new Rect(5f, 30f, 290f, 170f);
            GUI.Label(rect3, this.PSGUI.getGUIText(0x55));
        }

        // Only the top 26-pixel strip drags the window.
        Rect rect4 = new Rect(0f, 0f, 300f, 26f);
        GUI.DragWindow(rect4);
    }
}
