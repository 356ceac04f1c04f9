/*
 * Runs the intro menu with Unity's immediate-mode GUI. OnGUI draws one of five screens chosen by
 * selectedMenuItem (scenario, ship, weather conditions, logbook, waypoints), plus the tab bar, a
 * summary panel and the start and back buttons. Each choice is written into LSB.valpass, and
 * Update copies the main ones again every frame, so the level loaded by the start button reads the
 * current settings. Label texts come from a line file read in Awake and fetched by position
 * through getGUIText. Waypoint chains are edited on a sea chart by Update and the DragWaypoint
 * coroutine, and are saved to and read back from .wpc XML files in the same folder the logbook
 * screen lists.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Xml;
using System;

public partial class IntroGUI : MonoBehaviour
{	

	/// <summary>
	/// Set as GUI.skin at the start of every OnGUI pass. Its customStyles entries are chosen by
	/// index: 5 for titles and field names, 10 for the zoomed route view, 16 for event markers, 20
	/// for tooltips, and others for tabs and buttons.
	/// </summary>
	public GUISkin MenuSkin;
	/// <summary>
	/// Besides being the ship screen background, its size fixes the menu frame: OnGUI places the
	/// side bars, gradients, orange lines and the back and start buttons around a window of this
	/// width and height.
	/// </summary>
	public Texture2D ShipSelectionBG;
	public Texture2D ScenarioSelectionBG;
	/// <summary>
	/// Its size is also used to place the title label of the ship, scenario and logbook screens.
	/// </summary>
	public Texture2D ConditionBG;
	public Texture2D LogbookBG;
	public Texture2D WaypointsBG;
	public Texture2D VerlaufOben;	//Farbverlaufstop
	public Texture2D VerlaufUnten; //Farbverlaufstop
	public Texture2D TrennlinieOrange;	//Trennlinien auf beiden Seiten
	public Texture2D Rand;	//Umrandung des Menüs
	public Texture2D Windrose_Body;	//Hauptkörper der Windrose
	public Texture2D Windrose_Pfeil; //Der sich drehenede Pfeil
	public Texture2D Windrose_Knopf; //Der runde Knopf
	public Texture2D selBrush;
	/// <summary>
	/// Drawn in place of the sea chart while waypoints are switched off.
	/// </summary>
	public Texture2D waypointNote;
	/// <summary>
	/// Replaces the system cursor over the chart while a new point can be added.
	/// </summary>
	public Texture2D AddWaypointIcon;
	/// <summary>
	/// Background of the list of saved waypoint chains.
	/// </summary>
	public Texture2D WaypointsListBG;
	/// <summary>
	/// Replaces the system cursor while it is over an existing waypoint.
	/// </summary>
	public Texture2D mouseDragIcon;

	/// <summary>
	/// Drawn over the ship, conditions and waypoint tabs while scenario index 0 is selected.
	/// </summary>
	public Texture2D Inactive_Mask;


	public GUIContent[] ToolbarContents;

	/// <summary>
	/// Screen shown by OnGUI: 0 scenario, 1 ship, 2 conditions, 3 logbook, 4 waypoints.
	/// </summary>
	private int selectedMenuItem;

	private  Resolution initialResolution;
	
	
	/// <summary>
	/// Slider range 0 to 10; it is passed on truncated to an int.
	/// </summary>
	private  float userSelectedTrafficDensity;	//Spawnchancedivisor
	/// <summary>
	/// Slider range 0 to 24 hours.
	/// </summary>
	private  float userSelectedDaytime;	//Tageszeit
	/// <summary>
	/// Slider range 0 to 0.03.
	/// </summary>
	private  float userSelectedFogdensity;	//Nebeldichte
	/// <summary>
	/// Slider range 0 to 1.
	/// </summary>
	private  float userSelectedRaindensity;	//Regendichte
	/// <summary>
	/// Slider range 0 to 359, also used as the rotation angle of the wind rose arrow.
	/// </summary>
	private  float userSelectedWinddirection;	//Windrichtung
	/// <summary>
	/// Slider range 0 to 7, turned into one of eight labels by truncation.
	/// </summary>
	private  float userSelectedWindpower;	//Windstärke

	/// <summary>
	/// One flag per tab toggle. When a toggle switches on, OnGUI clears the other four, so the tabs
	/// act like radio buttons.
	/// </summary>
	private  bool shipSelectionActive = false;
	private  bool scenarioSelectionActive = false;
	private  bool scenarioOptionsActive = false;
	private  bool reportScreenActive = false;
	private  bool waypointsScreenActive = false;

	/// <summary>
	/// Off means the waypoint screen clears the waypoint list each time it is drawn; on at start
	/// means an edited chain is saved.
	/// </summary>
	private bool waypointsEnabled;
	/// <summary>
	/// True when the chain comes from a saved file; Update then ignores clicks on the chart, so a
	/// loaded chain cannot be edited.
	/// </summary>
	private bool waypointsLoad;

	public GUIStyle SzenarioSelectionStyle;
	public GUIStyle EventMarkupStyle;
	public GUIStyle YachtSelectionStyle;
	public GUIStyle FlagSelectionStyle;

	/// <summary>
	/// Scenario names, one per row of the scenario grid. The selected index also picks the preview,
	/// chart and flag images, and the name goes into saved chain files.
	/// </summary>
	private string[] SzenarioStrings;

	/// <summary>
	/// Ship names; the row index is cast to PlayershipType.
	/// </summary>
	private string[] BoatStrings;


	/// <summary>
	/// Selected scenario; Application.LoadLevel receives this value plus one.
	/// </summary>
	private  int selectedSzenarioItem;
	/// <summary>
	/// Value at the end of the previous ScenarioSelection pass, used to notice a change.
	/// </summary>
	private int oldSelectedSzenarioItem;
	private int selectedTripIndex;
	/// <summary>
	/// Index of the selected event of the shown trip, or -1 for none.
	/// </summary>
	private int selectedEventIndex;
	private int selectedFilterIndex;
	/// <summary>
	/// Selected saved chain, or -1 for none.
	/// </summary>
	private int selectedWaypointsIndex;


	/// <summary>
	/// Indexed by shipIndex, so it needs one image per ship name.
	/// </summary>
	public Texture2D[] Yacht_Preview;
	public Texture2D[] Szenario_Preview;	//Vorschaubilder der Szenarien
	public Texture2D[] Szenario_Originale;	//echte Seekarten der Szenarien
	/// <summary>
	/// Entry 0 is drawn for unmarked trips, entry 1 for marked ones.
	/// </summary>
	public Texture2D[] TripMarker;
	public Texture2D[] Szenario_Flags;	//Landesflaggen bzw. Städtewappen
	/// <summary>
	/// Entry 0 marks the first waypoint, 2 the last and 1 every point between them.
	/// </summary>
	public Texture2D[] WaypointsMarker;
	/// <summary>
	/// Set when the start button is pressed; from then on OnGUI draws nothing.
	/// </summary>
	private  bool isLoadingALevel = false;
	private GameObject LoadingObject;

	public Material LineMaterial;
	/// <summary>
	/// One flag per trip file, in the order ReportScreen lists them. It is null until that screen
	/// builds it, and it is set back to null after a delete so it is rebuilt with the new count.
	/// </summary>
	private bool[] TripMarked;	//Die farbig markierten Trips
	
	/// <summary>
	/// Decoded route image of the selected trip. This class creates it and destroys it when the
	/// trip selection changes or trips are deleted.
	/// </summary>
	private Texture2D routeTexture;
	private Texture2D EventMarker;

	private Vector2 mouseScrollPosition;
	/// <summary>
	/// Its top-left corner plus 128 on each axis is the pivot the wind arrow is rotated around.
	/// </summary>
	private Rect Windrose_PfeilRect = new Rect(); //Koordinatenangaben für die Windrose
	/// <summary>
	/// Rect of the wind direction slider; the same rect is tested to decide whether the wind rose
	/// is drawn fully opaque.
	/// </summary>
	private Rect Windrichtung_SliderRect = new Rect();
	/// <summary>
	/// Scroll positions are kept in fields so the lists keep their offset from one frame to the
	/// next.
	/// </summary>
	private Vector2 TripSelectionVector;
	private Vector2 LogEntryVector;

	private LoadingScreenBehaviour LSB;
	
	private StartGUI startGUIScript;
	/// <summary>
	/// Also indexes BoatStrings and Yacht_Preview.
	/// </summary>
	private int shipIndex;			//Der Enum-Index des ausgewählten schiffes
	private int TripCount;			//Die Anzahl der Trips

	private PlayershipType PST;		//Schiffstypvariable

	private Color initialGUIColor;

	/// <summary>
	/// Text lines in file order, without the lines Awake skips; getGUIText indexes into this list.
	/// </summary>
	private System.Collections.ArrayList GUILines;
	/// <summary>
	/// Sea chart on the waypoint screen, 355 px square. The initializer reads Screen.height once
	/// when the object is created; at a height of 768 the top edge is at 384 - 241 = 143. Waypoint
	/// rects are stored relative to its corner.
	/// </summary>
	private Rect SeaChartRect = new Rect(420, Screen.height/2-241, 355, 355);

	/// <summary>
	/// Result of the last left-click hit test on the waypoints; false together with a dragIndex of
	/// -1 means a new point is added.
	/// </summary>
	private bool containsCursor;

	/// <summary>
	/// Index of the waypoint handed to DragWaypoint, or -1.
	/// </summary>
	private int dragIndex;

	/// <summary>
	/// Set by Update while the cursor is over a waypoint; WaypointsScreen reads it to choose the
	/// drag icon.
	/// </summary>
	private bool showDragCursor;

	/// <summary>
	/// Loads the menu texts and prepares the user data folder on Windows players.
	/// </summary>
	public void Awake()
	{
		/*****************************   Einlesen der GUIStrings aus Textdatei*/
		StreamReader sr = new StreamReader(Application.dataPath+"/Resources/GUIStrings/IntroGUI_en.txt");
		 // The list is rebuilt from the file every time Awake runs, so the text indices follow the
		 // file as it is on disk.
		 this.GUILines = new System.Collections.ArrayList();
		 int zeileCount = 0;
		 string currentLine = "";
		 // Reads until ReadLine returns null at the end of the file.
		 while((currentLine = sr.ReadLine())!=null)
		 {
			 // Any line containing "//" anywhere is left out entirely and takes no index, so a
			 // text containing "//" cannot be stored, and adding or removing a comment line shifts
			 // every later index.
			 if (currentLine.IndexOf("//") != -1)
			 {
				// Von diesem Punkt bis zum Ende der Zeile keine Wirkung
			 }
			 else
			 {
				 // Empty lines are kept and count as entries.
				 this.GUILines.Add(currentLine);
			 }
		 }
		 sr.Close();
		/*********************************************************************/

		//Für Mac und Windowsbuilds ebenfalls XML-Pfad auf externen Datenträger verlegen
		if(Application.platform == RuntimePlatform.WindowsPlayer) 
		{
			if(!Directory.Exists((System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + "/SeamulatorUserData/XML/")))
				Directory.CreateDirectory((System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + "/SeamulatorUserData/XML/"));

		}
	}
	
	/// <summary>
	/// Copies the ship, scenario, daytime, traffic and wind power choices into valpass every frame,
	/// so they arrive even when their screen is not shown; wind direction, rain and fog are copied
	/// only by ScenarioOptionsSelection. Afterwards it handles waypoint editing with the mouse on
	/// the sea chart.
	/// </summary>
	public void Update()
	{
		LSB.valpass.shipType = (PlayershipType)shipIndex;
		LSB.valpass.selectedLevelIndex = selectedSzenarioItem;
		LSB.valpass.dayTime = userSelectedDaytime;
		// Truncates, so a slider value of 6.8 is passed as 6.
		LSB.valpass.trafficDensity = (int)userSelectedTrafficDensity;
		LSB.valpass.windPower = userSelectedWindpower;

	
		// Input.mousePosition counts y from the bottom, while the GUI rect counts it from the top,
		// hence Screen.height minus y. Editing is allowed only when the chain was not loaded from
		// a file.
		if(SeaChartRect.Contains(new Vector2(Input.mousePosition.x, Screen.height-Input.mousePosition.y))&&(waypointsLoad==false))
		{
			Vector2 tempMousePos = Input.mousePosition;
			//Coordinatesystemconversion
			Vector2 currentMousePos = new Vector2(tempMousePos.x-SeaChartRect.x, Screen.height-Input.mousePosition.y-SeaChartRect.y);

			// Hover test for the drag cursor. The loop stops at the first waypoint hit; when no
			// waypoint is hit, the last pass leaves the flag false.
			if(LSB.valpass.waypoints!=null)
			{
				//Test, ob Mauszeiger auf einem der Wegpunkte ist (ändert Mauszeigergrafik)
				for (int i = 0; i < LSB.valpass.waypoints.Count; i++)
				{
					Waypoint tempWPt = (Waypoint)LSB.valpass.waypoints[i];
					Rect WPtRect = tempWPt.rect2d;

					Vector2 MPoint = currentMousePos;
					
					MPoint.y -= 1;
					
					if(WPtRect.Contains(currentMousePos))
					{
						showDragCursor = true;
						break;
					}
					else
					{
						showDragCursor = false;
					}
				}
			}

			// A right click, or a left click with either Alt key held, deletes waypoints; a plain
			// left click drags or adds.
			if(Input.GetMouseButtonDown(1) || (Input.GetMouseButtonDown(0)&&(Input.GetKey (KeyCode.LeftAlt)||Input.GetKey (KeyCode.RightAlt))))
			{
				if(Event.current.type == EventType.mouseDown)
				{
					// Every waypoint under the cursor is removed by one click, because the loop
					// does not stop at the first hit.
					for(int i = LSB.valpass.waypoints.Count-1; i >= 0; i--)
					{

						Waypoint tempWPt = (Waypoint)LSB.valpass.waypoints[i];
						Rect WPtRect = tempWPt.rect2d;

						Vector2 MPoint = currentMousePos;

						MPoint.y -= 1;


						if(WPtRect.Contains(currentMousePos))
						{

							// The loop runs backwards, so a removal shifts only entries already tested.
							LSB.valpass.waypoints.RemoveAt(i);
						}
					}
							
				}
			}
			else if(Input.GetMouseButtonDown(0))	//linksclick
			{
				// Left click: grab an existing waypoint if one is under the cursor, otherwise add
				// a new one.
				if(LSB.valpass.waypoints!=null)
				{
					// The drag state of an earlier click is dropped first: with no point left the loop below
					// does not run, and a stale drag state would block adding.
					dragIndex = -1;
					containsCursor = false;
					//Überprüfung, ob Mauszeiger auf einem der Wegpunkte ist
				for(int i = 0; i < LSB.valpass.waypoints.Count; i++)
				{
				
					Waypoint tempWPt = (Waypoint)LSB.valpass.waypoints[i];
					Rect WPtRect = tempWPt.rect2d;


						Vector2 MPoint = currentMousePos;
						
						MPoint.y -= 1;
						
						// The lowest index hit wins. Its index goes to the DragWaypoint coroutine,
						// which moves the point while the button stays down.
						if(!WPtRect.Contains(currentMousePos))
						{
							dragIndex = -1;
							containsCursor = false;
						}
						else
						{
							dragIndex = i;
							containsCursor = true;
							// The coroutine is started by name, with the index as its one
							// argument.
							StartCoroutine("DragWaypoint", dragIndex);
							
							break;
						}	
				}
			}	
			// Both values stay at their reset state when nothing was hit or the list is null, so
			// the click adds a point at the chart-local position.
			if((containsCursor==false)&&(dragIndex==-1))
					{
						AddWayPoint(currentMousePos);
					}




			}
		}
		else
			Screen.showCursor = true;

			
	}

	/// <summary>
	/// Returns a text line by its index among the kept lines and turns each literal backslash-n
	/// pair into a real line break, so a stored line "Wind\nspeed" is shown on two lines. An index
	/// past the end makes the ArrayList indexer throw.
	/// </summary>
	public string getGUIText(int index)
	{
		string temp = GUILines[index].ToString();
		temp = temp.Replace(@"\n","\n");
		return temp;
	}

	//Ship Selection Menu
	private void ShipSelection()
	{
		//Menüfenster
		Rect BackgroundRect = new Rect((Screen.width/2-ShipSelectionBG.width/2),(Screen.height/2-ShipSelectionBG.height/2),ShipSelectionBG.width,ShipSelectionBG.height);
		// The background is centred on the screen using the texture's own size.
		GUI.DrawTexture(BackgroundRect, ShipSelectionBG);

		Rect shipSelTempRect = new Rect(Screen.width/2-ShipSelectionBG.width/2+36,Screen.height/2-ShipSelectionBG.height/2+130,237,222);
		// One-column grid; clicking a row changes shipIndex, which is used directly as the
		// PlayershipType value.
		this.shipIndex = GUI.SelectionGrid (shipSelTempRect, this.shipIndex, this.BoatStrings, 1, YachtSelectionStyle);
		
		//Yachtvorschau
		Rect yachtRect = new Rect(Screen.width / 2-Yacht_Preview[shipIndex].width/2+39, Screen.height / 2-Yacht_Preview[shipIndex].height/2+15, Yacht_Preview[shipIndex].width, Yacht_Preview[shipIndex].height);
		// The preview is chosen by shipIndex, so every ship row needs an entry in Yacht_Preview.
		GUI.DrawTexture(yachtRect, Yacht_Preview[shipIndex]);

		//Überschrift des Menüfensters
		Rect windVTempRect = new Rect(Screen.width / 2-ConditionBG.width/2+40, Screen.height / 2-ConditionBG.height/2+27, 239, 21);
		GUI.Label(windVTempRect, getGUIText(0), GUI.skin.customStyles[5]);

		// Written immediately, so the description branch below already sees this frame's choice.
		LSB.valpass.shipType = (PlayershipType)shipIndex;

		Rect currentYachtLabel = new Rect(Screen.width/2+113, Screen.height/2-137, 159, 14);
		GUI.Label (currentYachtLabel, getGUIText(1), GUI.skin.customStyles[5]);

		/*Mögliche Inhalte:
		 * - Smalltext am unteren Teil des Menüfensters
		 */
		if(LSB.valpass.shipType == 0 )
		{
			// Ship type value 0 shows text 2; the Segler branch below shows text 3 and is reached
			// only when Segler is not the value 0.
			Rect segeljachtRect = new Rect(Screen.width/2+113, Screen.height/2-105, 156, 98);
			GUI.Label (segeljachtRect,getGUIText(2));
		}
		else if(LSB.valpass.shipType == PlayershipType.Segler)
		{
			Rect segeljachtRect = new Rect(Screen.width/2+113, Screen.height/2-105, 156, 98);
			GUI.Label (segeljachtRect,getGUIText(3));
		}
	}


	/// <summary>
	/// Draws the scenario list, the description of the selected scenario and its preview. A change
	/// of scenario resets the waypoint choice, because saved chains belong to one scenario.
	/// </summary>
	private void ScenarioSelection()
	{
		//Menüfenster
		Rect BackgroundRect = new Rect((Screen.width/2-ScenarioSelectionBG.width/2),(Screen.height/2-ScenarioSelectionBG.height/2),ScenarioSelectionBG.width,ScenarioSelectionBG.height);
		// The background is centred by its own size.
		GUI.DrawTexture(BackgroundRect, ScenarioSelectionBG);
		
		//Überschrift des Menüfensters
		Rect scenarioTempRect = new Rect(Screen.width / 2-ConditionBG.width/2+40, Screen.height / 2-ConditionBG.height/2+27, 239, 21);
		GUI.Label(scenarioTempRect, getGUIText(4), GUI.skin.customStyles[5]);
	
		//Toolbar für Szenarienauswahl und Flaggenauswahl
		
		Rect SelTempRect = new Rect(Screen.width/2-ScenarioSelectionBG.width/2+36,Screen.height/2-ScenarioSelectionBG.height/2+82,238,(SzenarioStrings.Length*19)+(1*SzenarioStrings.Length));
		this.selectedSzenarioItem = GUI.SelectionGrid (SelTempRect, this.selectedSzenarioItem, this.SzenarioStrings, 1, SzenarioSelectionStyle);
		// A change of scenario drops the loaded chain state and switches waypoints off.
		if(oldSelectedSzenarioItem != selectedSzenarioItem)
		{
			waypointsLoad = false;
			selectedWaypointsIndex = -1;
			waypointsEnabled = false;
		}
		// A narrow flag column at +245 to +265 lies over the right end of the 238 px name grid,
		// sharing its 20 px rows.
		Rect SelTempRectFlag = new Rect(Screen.width/2-ScenarioSelectionBG.width/2+245,Screen.height/2-ScenarioSelectionBG.height/2+82,20,(SzenarioStrings.Length*19)+(1*SzenarioStrings.Length));
		// Shares selectedSzenarioItem with the name grid, so clicking a flag or a name selects the
		// same scenario.
		this.selectedSzenarioItem = GUI.SelectionGrid (SelTempRectFlag, this.selectedSzenarioItem, this.Szenario_Flags, 1, FlagSelectionStyle);
		
		LSB.valpass.selectedLevelIndex = selectedSzenarioItem;
		
		
		
		
		// Each index has its own description text; the text indices do not follow the scenario
		// order, and an index above 10 shows no description.
		if(selectedSzenarioItem == 0) {	//sbn

			Rect OrtLabelTemp = new Rect(Screen.width/2-ScenarioSelectionBG.width/2+326, Screen.height/2-ScenarioSelectionBG.height/2+99, 447, 99);
			GUI.Label(OrtLabelTemp, getGUIText(112));
		}
		else if(selectedSzenarioItem == 1) { //sbn-rot

			Rect OrtLabelTemp = new Rect(Screen.width/2-ScenarioSelectionBG.width/2+326, Screen.height/2-ScenarioSelectionBG.height/2+99, 447, 99);
			GUI.Label(OrtLabelTemp, getGUIText(113));
		}
		else if(selectedSzenarioItem == 2) { //sbn-ky

			Rect OrtLabelTemp = new Rect(Screen.width/2-ScenarioSelectionBG.width/2+326, Screen.height/2-ScenarioSelectionBG.height/2+99, 447, 99);
			GUI.Label(OrtLabelTemp, getGUIText(115));
		}
		else if(selectedSzenarioItem == 3) { //maas

			Rect OrtLabelTemp = new Rect(Screen.width/2-ScenarioSelectionBG.width/2+326, Screen.height/2-ScenarioSelectionBG.height/2+99, 447, 99);
			GUI.Label(OrtLabelTemp, getGUIText(5));
		}
		else if(selectedSzenarioItem == 4) { //ros

			Rect OrtLabelTemp = new Rect(Screen.width/2-ScenarioSelectionBG.width/2+326, Screen.height/2-ScenarioSelectionBG.height/2+99, 447, 99);
			GUI.Label(OrtLabelTemp, getGUIText(6));
		}
		else if(selectedSzenarioItem == 5) { //lev
	
			Rect OrtLabelTemp = new Rect(Screen.width/2-ScenarioSelectionBG.width/2+326, Screen.height/2-ScenarioSelectionBG.height/2+99, 447, 99);
			GUI.Label(OrtLabelTemp, getGUIText(7));
		}
		else if(selectedSzenarioItem == 6) {//sch

			Rect OrtLabelTemp = new Rect(Screen.width/2-ScenarioSelectionBG.width/2+326, Screen.height/2-ScenarioSelectionBG.height/2+99, 447, 99);
			GUI.Label(OrtLabelTemp, getGUIText(8));
		}
		else if(selectedSzenarioItem == 7) { //vlis

			Rect OrtLabelTemp = new Rect(Screen.width/2-ScenarioSelectionBG.width/2+326, Screen.height/2-ScenarioSelectionBG.height/2+99, 447, 99);
			GUI.Label(OrtLabelTemp, getGUIText(9));
		}
		else if(selectedSzenarioItem == 8) { //zld

			Rect OrtLabelTemp = new Rect(Screen.width/2-ScenarioSelectionBG.width/2+326, Screen.height/2-ScenarioSelectionBG.height/2+99, 447, 99);
			GUI.Label(OrtLabelTemp, getGUIText(10));
		}
		else if(selectedSzenarioItem == 9) { //demo

			Rect OrtLabelTemp = new Rect(Screen.width/2-ScenarioSelectionBG.width/2+326, Screen.height/2-ScenarioSelectionBG.height/2+99, 447, 99);
			GUI.Label(OrtLabelTemp, getGUIText(81));
		}
		else if(selectedSzenarioItem == 10) { //kstglk
			
			Rect OrtLabelTemp = new Rect(Screen.width/2-ScenarioSelectionBG.width/2+326, Screen.height/2-ScenarioSelectionBG.height/2+99, 447, 99);
			GUI.Label(OrtLabelTemp, getGUIText(116));
		}
		
		
		

		//Ortsvorschau
		Rect orteVorschauRect = new Rect(Screen.width/2-ScenarioSelectionBG.width/2+311, Screen.height/2-ScenarioSelectionBG.height/2+226, 480, 172);
		// The preview is indexed by the scenario, so Szenario_Preview needs one image per scenario
		// name.
		GUI.DrawTexture(orteVorschauRect, Szenario_Preview[selectedSzenarioItem]);
		
		// Stored last, so the next pass compares against this frame's final selection.
		oldSelectedSzenarioItem = selectedSzenarioItem;
	}



	/// <summary>
	/// Draws the weather sliders. Each slider writes its value into valpass at once and shows a
	/// text for the band the value falls in; the wind direction is also shown by a rotating arrow
	/// over the scenario chart.
	/// </summary>
	private  void ScenarioOptionsSelection()
	{	
		//Menüfenster
		Rect BackgroundRect = new Rect((Screen.width/2-ConditionBG.width/2),(Screen.height/2-ConditionBG.height/2),ConditionBG.width,ConditionBG.height);
		GUI.DrawTexture(BackgroundRect, ConditionBG);
		
		//Überschrift des Menüfensters "Wetterverhältnisse"
		Rect OhnePositionTemp = new Rect(Screen.width / 2-ConditionBG.width/2+40, Screen.height / 2-ConditionBG.height/2+27, 239, 21);
		GUI.Label(OhnePositionTemp, getGUIText(11), GUI.skin.customStyles[5]);
		
		//Sun direction
		userSelectedDaytime = GUI.HorizontalSlider (new Rect (Screen.width / 2 - 300, Screen.height / 2 - 110, 200, 16), userSelectedDaytime, 0.0f, 24.0f);
		LSB.valpass.dayTime = userSelectedDaytime;
		string daytimeString = "";
		
		if (userSelectedDaytime < 6.0f)
		{
			daytimeString = getGUIText(12);
		}
		else if (userSelectedDaytime < 9.0f) 
		{
			daytimeString = getGUIText(13);
		}
		else if (userSelectedDaytime < 12.0f) 
		{
			daytimeString = getGUIText(14);
		}
		else if (userSelectedDaytime < 14.0f) 
		{
			daytimeString = getGUIText(15);
		} 
		else if (userSelectedDaytime < 17.0f) 
		{
			daytimeString = getGUIText(16);
		}
		else if (userSelectedDaytime < 21.0f) 
		{
			daytimeString = getGUIText(17);
		}
		else {
			daytimeString = getGUIText(12);
		}		
		
		Rect label_SetDaytime = new Rect(Screen.width/2-440, Screen.height / 2 - 110, 70, 20);
		GUI.Label(label_SetDaytime, getGUIText(18), GUI.skin.customStyles[5]);
		
		Rect label_Daytime = new Rect(Screen.width/2-85, Screen.height / 2 - 110, 200, 30);
		GUI.Label (label_Daytime, daytimeString);
		
		//Density of traffic & buoys
		userSelectedTrafficDensity = GUI.HorizontalSlider (new Rect (Screen.width / 2 - 300, Screen.height / 2 - 65, 200, 16), userSelectedTrafficDensity, 0.0f, 10.0f);
		LSB.valpass.trafficDensity = (int)userSelectedTrafficDensity;
		string tDString = "";
		
		if (userSelectedTrafficDensity < 4.0f)
		{
			tDString = getGUIText(19);
		}
		else if (userSelectedTrafficDensity < 7.0f) 
		{
			tDString = getGUIText(20);
		}
		else 
		{
			tDString = getGUIText(21);
		}
		
		Rect label_SetTrafficDensity = new Rect(Screen.width/2-440, Screen.height / 2 - 65, 70, 20);
		GUI.Label(label_SetTrafficDensity, getGUIText(39), GUI.skin.customStyles[5]);
		
		Rect label_TrafficDensity = new Rect(Screen.width/2-85, Screen.height / 2 - 65, 200, 30);
		GUI.Label (label_TrafficDensity, tDString);
		
		//Wind- and Windeffectdirection
		this.userSelectedWinddirection = GUI.HorizontalSlider(this.Windrichtung_SliderRect, this.userSelectedWinddirection, 0, 359);
		LSB.valpass.windDirection = userSelectedWinddirection;
		
		string wString = "";
		
		// Eight 45-degree sectors centred on multiples of 45. Example: 100 lies between 67.5 and
		// 112.5 and shows text 24, and 350 falls through to the last branch, which shows text 22.
		if (userSelectedWinddirection > 0.0f && userSelectedWinddirection < 22.5f) 
		{
			wString = getGUIText(22);
		} 
		else if (userSelectedWinddirection > 22.5f && userSelectedWinddirection < 67.5f) 
		{
			wString = getGUIText(23);
		} 
		else if (userSelectedWinddirection > 67.5f && userSelectedWinddirection < 112.5f) 
		{
			wString = getGUIText(24);
		} 
		else if (userSelectedWinddirection > 112.5f && userSelectedWinddirection < 157.5f) 
		{
			wString = getGUIText(25);
		} 
		else if (userSelectedWinddirection > 157.5f && userSelectedWinddirection < 202.5f) 
		{
			wString = getGUIText(26);
		} 
		else if (userSelectedWinddirection > 202.5 && userSelectedWinddirection < 247.5f) 
		{
			wString = getGUIText(27);
		} 
		else if (userSelectedWinddirection > 247.5 && userSelectedWinddirection < 292.5f) 
		{
			wString = getGUIText(28);
		} 
		else if (userSelectedWinddirection > 292.5f && userSelectedWinddirection < 337.5f) 
		{
			wString = getGUIText(29);
		} 
		else 
		{
			wString = getGUIText(22);
		}
		
		Rect label_SetWinddirection = new Rect(Screen.width/2-440, Screen.height / 2 - 20, 70, 20);
		GUI.Label(label_SetWinddirection, getGUIText(30), GUI.skin.customStyles[5]);
		
		Rect label_Winddirection = new Rect(Screen.width/2-85, Screen.height / 2 - 20, 200, 30);
		GUI.Label (label_Winddirection, wString);
		
		//Wind, color and cursor
		Rect WindPointerRect = new Rect(Screen.width/2+23, Screen.height/2-113, 256, 256);
		// The scenario's chart lies under the rose, indexed by the selected scenario.
		GUI.DrawTexture(WindPointerRect, Szenario_Originale[selectedSzenarioItem]);
		
		
		// The rose is drawn at 40 % opacity except while the left button is held over the
		// direction slider.
		Color tempWinddirectionColor = new Color(1.0f,1.0f,1.0f, 0.4f);
		
		// Raw Input.mousePosition, with y counted from the bottom, shifted down by 20 before the
		// test.
		Vector2 mousePosition = (Vector2)Input.mousePosition;
		mousePosition.y -= 20;
		
		if((Input.GetMouseButton(0)==false)||(Windrichtung_SliderRect.Contains(mousePosition)==false))
			GUI.color = tempWinddirectionColor;
		else
			GUI.color = initialGUIColor;
		
		//Windrosenkörper
		Rect WindDirectionRect = new Rect(Screen.width/2+23, Screen.height/2-113, 256, 256);
		GUI.DrawTexture(WindDirectionRect, Windrose_Body);
		
		//Windrosenzeiger
		Vector2 PivotpointScreenSpace = new Vector2((Windrose_PfeilRect.xMin+128.0f),((Windrose_PfeilRect.yMin+128.0f)));
		// The pivot is 128 px from the arrow rect's corner, the middle of the 256 px arrow image,
		// changed into GUI space for RotateAroundPivot.
		Vector2 PivotpointGUISpace = GUIUtility.ScreenToGUIPoint(PivotpointScreenSpace);
		GUIUtility.RotateAroundPivot(this.userSelectedWinddirection, PivotpointGUISpace);
		Rect WindDirectionArrowRect = new Rect(Screen.width/2+23, Screen.height/2-113, 256, 256);
		// Only this arrow is drawn under the rotated GUI.matrix; the matrix is reset right after
		// it so the knob and the sliders below are not rotated.
		GUI.DrawTexture(WindDirectionArrowRect, Windrose_Pfeil);
		
		//zurücksetzen der Matrix nach der Drehung
		GUI.matrix = Matrix4x4.identity;
		
		
		Rect KnopfzeigerRect = new Rect(Screen.width/2+142, Screen.height/2+6, 17, 18);
		GUI.DrawTexture(KnopfzeigerRect, Windrose_Knopf);
		
		// Restores the colour so the remaining sliders and labels are drawn opaque.
		GUI.color = initialGUIColor;
		
		//Windstärke und Regenanteil
		userSelectedWindpower = GUI.HorizontalSlider (new Rect (Screen.width / 2 - 300, Screen.height / 2 + 25, 200, 16), userSelectedWindpower, 0.0f, 7.0f);
		LSB.valpass.windPower = userSelectedWindpower;
		string wpString = "";
		
		if ((int)userSelectedWindpower == 0)
		{
			wpString = getGUIText(31);
		}
		else if ((int)userSelectedWindpower == 1) 
		{
			wpString = getGUIText(32);
		}
		else if ((int)userSelectedWindpower == 2) 
		{
			wpString = getGUIText(33);
		}
		else if ((int)userSelectedWindpower == 3) 
		{
			wpString = getGUIText(34);
		} 
		else if ((int)userSelectedWindpower == 4) 
		{
			wpString = getGUIText(35);
		}
		else if ((int)userSelectedWindpower == 5) 
		{
			wpString = getGUIText(36);
		}
		else if ((int)userSelectedWindpower == 6) 
		{
			wpString = getGUIText(37);
		}
		else if ((int)userSelectedWindpower == 7) 
		{
			wpString = getGUIText(38);
		}
		
		
		
		
		Rect label_Wind = new Rect(Screen.width/2-440, Screen.height / 2 + 25, 70, 20);
		GUI.Label(label_Wind, getGUIText(40), GUI.skin.customStyles[5]);
		
		Rect label_SetWind = new Rect(Screen.width/2-85, Screen.height / 2 + 25, 200, 30);
		GUI.Label (label_SetWind, wpString);
		
		
		// Exactly 0 shows text 41; higher values reuse the traffic texts 19 to 21, so 0.45 shows
		// text 20.
		userSelectedRaindensity = GUI.HorizontalSlider (new Rect (Screen.width / 2 - 300, Screen.height / 2 + 70, 200, 16), userSelectedRaindensity, 0.0f, 1.0f);
		LSB.valpass.rainDensity = userSelectedRaindensity;
		string rString = "";
		
		if (userSelectedRaindensity == 0.0f) 
		{
			rString = getGUIText(41);
		} 
		else if (userSelectedRaindensity < 0.3f) 
		{
			rString = getGUIText(19);
		}
		else if (userSelectedRaindensity < 0.6f) 
		{
			rString = getGUIText(20);
		}
		else 
		{
			rString = getGUIText(21);
		}
		
		
		Rect label_RainDensity = new Rect(Screen.width/2-440, Screen.height / 2 + 70, 70, 20);
		GUI.Label(label_RainDensity, getGUIText(42), GUI.skin.customStyles[5]);
		
		Rect label_SetRainDensity = new Rect(Screen.width/2-85, Screen.height / 2 + 70, 200, 30);
		GUI.Label (label_SetRainDensity, rString);
		
		//Fogdensity
		userSelectedFogdensity =  GUI.HorizontalSlider (new Rect (Screen.width / 2 - 300, Screen.height / 2 + 115, 200, 16), userSelectedFogdensity, 0.0f, 0.03f);
		LSB.valpass.fogDensity = userSelectedFogdensity;
		string fString = "";
		
		if (userSelectedFogdensity == 0.0f) 
		{
			fString = getGUIText(41);
		}
		else if (userSelectedFogdensity < 0.01f) 
		{
			fString = getGUIText(19);
		}
		else if (userSelectedFogdensity < 0.02f) 
		{
			fString = getGUIText(20);
		}
		else 
		{
			fString = getGUIText(21);
		}
		
		
		Rect label_FogDensity = new Rect(Screen.width/2-440, Screen.height / 2 + 115, 70, 20);
		GUI.Label(label_FogDensity, getGUIText(43), GUI.skin.customStyles[5]);
		
		Rect label_SetFogDensity = new Rect(Screen.width/2-85, Screen.height / 2 + 115, 200, 30);
		GUI.Label (label_SetFogDensity, fString);
		
		
	}

	/// <summary>
	/// Logbook screen. It lists the saved trip files newest-first, lets the user mark and delete
	/// them, and shows the events of the selected trip beside its route image. The route is shown
	/// small, or as a 512 px view that follows the cursor while the mouse is over it.
	/// </summary>
	private void ReportScreen()
	{

		Rect BackgroundRect = new Rect((Screen.width/2-LogbookBG.width/2),(Screen.height/2-LogbookBG.height/2),LogbookBG.width,LogbookBG.height);
		GUI.DrawTexture(BackgroundRect, LogbookBG);
		
		Rect ReportScreenHeadline = new Rect (Screen.width/2-ConditionBG.width/2+40, Screen.height/2 - ConditionBG.height/2+27, 239, 21);
		GUI.Label(ReportScreenHeadline, getGUIText(69), GUI.skin.customStyles[5]);

		Rect btnSelectAll = new Rect(Screen.width/2-470, Screen.height/2+192,111,24);
		// Marks every entry of TripMarked for the delete button.
		if(GUI.Button(btnSelectAll, getGUIText(67)))
		{
			for(int c = 0; c < TripMarked.Length; c++)
				TripMarked[c] = true;
		}

		DirectoryInfo di;
		// The editor and the OSX web player read the project's XML folder; every other platform
		// reads the user data folder that Awake creates on Windows.
		if(Application.isEditor || Application.platform == RuntimePlatform.OSXWebPlayer)
		{
			di = new DirectoryInfo(Application.dataPath + "/XML/");
		
		}
		else
		{

	di = new DirectoryInfo(System.Environment.GetFolderPath (System.Environment.SpecialFolder.Personal)+"/SeamulatorUserData/XML/");

		}
		// Trip data and route images are separate .xml and .png files, taken from the two lists by
		// the same index.
		FileInfo [] fiarr = di.GetFiles("*.xml");
		FileInfo [] fiarr2 = di.GetFiles("*.png");
		// GetFiles gives no order on every file system; sorting by name pairs each xml with its png.
		System.Array.Sort(fiarr, (a, b) => string.CompareOrdinal(a.Name, b.Name));
		System.Array.Sort(fiarr2, (a, b) => string.CompareOrdinal(a.Name, b.Name));

		// After the name sort, reversing puts the last name in ordinal order first.
		System.Array.Reverse (fiarr);	//Aktuellstes Log immer zu Begin
		System.Array.Reverse (fiarr2);
		// The row count of the list comes from the xml files.
		TripCount = fiarr.Length;

		if(TripCount == 0)
		{
			Rect NoTripsLabel = new Rect(Screen.width/2-470, Screen.height/2-144, 150, 20);
			GUI.Label(NoTripsLabel, getGUIText(79));
		}

		Rect LogListRect = new Rect(Screen.width/2-476, Screen.height/2-144, 237, 301);
		
		Rect viewRect;
		// Rows are 20 px and the list area is 301 px high; from 15 trips on, the content is drawn
		// 17 px narrower.
		if (TripCount<15)
		{
			viewRect = new Rect(0,0,237,(TripCount*20));
		}
		else
		{
			viewRect = new Rect(0,0,220,(TripCount*20));
		}


		// selTrip and the route png are both taken at selectedTripIndex, so the trips and the png
		// files are used as if they share one order.
		Trip[] savedTrips  = getSavedTrips();
		


		// Built on first use with one false flag per trip file.
		if(TripMarked==null)
		{
			TripMarked = new bool[TripCount];
			for(int i = 0; i < TripCount; i++)
				TripMarked[i] = false;
			
		}
		
		string[] filterStrings = new string[] {getGUIText(99),getGUIText(100)};
		

		Rect btnDel = new Rect(Screen.width/2-358, Screen.height/2+192,116,24);
		// Deletes the xml and png of every marked trip, resets the trip and event selection and
		// frees the route image.
		if(GUI.Button(btnDel, getGUIText(68)))
		{
			for(int c = 0; c < TripCount; c++)
			{
				if(TripMarked[c])
				{
					fiarr[c].Delete();
					fiarr2[c].Delete();
					selectedTripIndex = 0;
					selectedEventIndex = -1;
					Destroy (routeTexture);
					routeTexture = null;
				}
			}
			// The next pass rebuilds the marks with the new file count.
			TripMarked = null;
			// Returning skips the rest of this pass, which would still index the file arrays read
			// before the delete.
			return;
		}
		// The trip list scrolls inside LogListRect; its content size is viewRect.
		TripSelectionVector = GUI.BeginScrollView (LogListRect, TripSelectionVector, viewRect);

		Trip selTrip = new Trip();
		// With no trip files, selTrip stays an empty Trip and no route is loaded.
		if(TripCount!=0)	//At least one Logentry exists
		{

			
			
			// Changing the selection can destroy routeTexture, which the check below then reloads
			// for the new index.
			selectedTripIndex = TripSelectionField(viewRect, LogListRect, selectedTripIndex, savedTrips);
			selTrip = savedTrips[selectedTripIndex];
			
			string currentTripPath = fiarr2[selectedTripIndex].FullName;
			// The route image is decoded only once per selection. TripSelectionField and Delete destroy
			// it and set it to null when the selection changes, which forces a reload.
			if(routeTexture==null)
			{	
				byte[] fileData = File.ReadAllBytes(currentTripPath);
				//Die Pngrouten haben eine Auflösung von 1024²
				routeTexture = new Texture2D(1024,1024);
				routeTexture.LoadImage(fileData);
			}
		}
		
		GUI.EndScrollView();
		

		Rect downSlateRect = new Rect(Screen.width/2-201,Screen.height/2-88, 374, 261);
		
		/*********************************/
		if(selTrip.Events!=null)
		{
			// Content height is 20 px per event but at least 262, so the 261 px view is always
			// filled.
			Rect logTemp = new Rect(0,0,355,Mathf.Max(selTrip.Events.Count*20,262));
			
			LogEntryVector = GUI.BeginScrollView (downSlateRect, LogEntryVector, logTemp);
			if(savedTrips!=null)
			{
				// The returned index drives the marker drawn on the route image below.
				selectedEventIndex = EventSelectionField(logTemp, selectedEventIndex, selTrip);
			}
			GUI.EndScrollView();
		
			// Hover area for the zoom; the zoom view itself is placed lower, at keepDownRect.
			Rect routeScreenRect = new Rect(Screen.width/2+196,Screen.height/2-170,283,283);
			Rect keepDownRect = new Rect(Screen.width/2+197,Screen.height/2-112,283,283);

			
			//Wenn Maus/Touch auf dem kleinen Bildschirm steht wird das Bild vergrößert dargestellt
			if(routeScreenRect.Contains(Input.mousePosition))
			{
				// The zoomed content is 512 px square, shown through a 283 px window.
				Rect innerRouteRect = new Rect(0,0,512,512);
				
				// The cursor position becomes the scroll offset, so the view pans with the mouse:
				// a cursor 100 px right of the window's left edge scrolls 100 px into the image.
				Vector2 mousePointOnTex = (Vector2)Input.mousePosition;
				mousePointOnTex.x -= keepDownRect.xMin;
				mousePointOnTex.y = keepDownRect.yMax-mousePointOnTex.y-58;
				mousePointOnTex = GUI.BeginScrollView(keepDownRect, mousePointOnTex, innerRouteRect, false, false, GUI.skin.customStyles[10], GUI.skin.customStyles[10]);
				
				Rect OneTexture = new Rect(0,0,512,512);
				// The scenario chart and the route image are drawn at the same 512 px size, one
				// over the other.
				GUI.Label(OneTexture, Szenario_Originale[selTrip.LevelIndex], GUI.skin.customStyles[10]);
				
				Rect TwoTexture = new Rect(0,0,512,512);
				GUI.Label(TwoTexture, routeTexture, GUI.skin.customStyles[10]);
				
				
				// Each event becomes a 6 px button whose tooltip is the event's detail message;
				// OnGUI draws that tooltip near the cursor.
				for(int i = 0; i < selTrip.Events.Count; i++)
				{
					EventMessage evntMsg = (EventMessage)selTrip.Events[i];
					GUIContent gCont = new GUIContent();
					gCont.tooltip = evntMsg.DetailMessage;
					// Event positions are scaled by 512/3200 with the axes swapped (Pos.y gives x,
					// Pos.x gives y) and centred by -3. Example: Pos (1600, 800) gives a marker at
					// (125, 253).
					Rect markerRect = new Rect((((evntMsg.Pos.y/3200)*512)-3),(((evntMsg.Pos.x/3200)*512)-3), 6, 6);
					// Clicking a marker selects the same event as the list.
					if(GUI.Button(markerRect,gCont, GUI.skin.customStyles[16]))
					{
						selectedEventIndex = i;
					}
				}
				
				GUI.EndScrollView();
			}
			else
			{
				//Darstellung abbrechen, wenn alte Trips mit Szenarien neu im Spiel gespeichert wurden
				if(selTrip.LevelIndex > 0)
				{
					// In the small view the chart is drawn only for LevelIndex above 0; the route
					// overlay is drawn in every case.
					Rect routeLargeRect = new Rect(Screen.width/2+196,Screen.height/2-113,283,283);
					GUI.DrawTexture(routeLargeRect, Szenario_Originale[selTrip.LevelIndex]);
				}
				
				//-----------------Bildparameter für Richtungszeigermarker-----------------------
	
				Vector2 MPointOnTex = new Vector2((float)(Screen.width/2+196+141), (float)(Screen.height/2-113+141));
				Vector2 currentMPointGUIOnTex = GUIUtility.ScreenToGUIPoint(MPointOnTex);
				//--------------------------------------------------------------------
				
				
				Rect routeSmallRect = new Rect(Screen.width/2+196,Screen.height/2-113,283,283);

				// The route png is scaled down to the 283 px view.
				GUI.DrawTexture(routeSmallRect, routeTexture);
				
				if(selectedEventIndex!=-1)
				{
				EventMessage currentEM = (EventMessage) selTrip.Events[selectedEventIndex];
				
				// Same mapping as the zoom, on 283 px: Pos.y = 1600 puts the marker 141.5 px right
				// of the view's left edge, minus 3 to centre it.
				Rect myMarkerRect = new Rect((Screen.width/2+196+(currentEM.Pos.y/3200)*283)-3,((Screen.height/2-113+(currentEM.Pos.x/3200)*283)-3),6,6);
				GUI.DrawTexture(myMarkerRect, (Texture2D)GUI.skin.customStyles[16].normal.background);
				}
			}

			/******************************/
		}

		Rect CoDRect = new Rect (Screen.width/2-200, Screen.height/2 - 144, 123, 18);
		GUI.Label(CoDRect, getGUIText(70), GUI.skin.customStyles[5]);
		Rect WeatherRect = new Rect (Screen.width/2-40, Screen.height/2 - 144, 123, 18);
		GUI.Label(WeatherRect, getGUIText(71), GUI.skin.customStyles[5]);

		Rect shiptypeRect = new Rect(Screen.width/2-194, Screen.height/2-108,50,18);
		GUI.Label(shiptypeRect, getGUIText(72), GUI.skin.customStyles[5]);
		Rect SzenarioRect = new Rect(Screen.width/2-105, Screen.height/2-108,50,18);
		GUI.Label(SzenarioRect, getGUIText(73), GUI.skin.customStyles[5]);

		Rect shipTypeStringRect = new Rect(Screen.width/2-120, Screen.height/2-144,100,18);
		// Any ship type other than Segler shows text 64; Segler shows text 65.
		GUI.Label(shipTypeStringRect, selTrip.playerShipType!=PlayershipType.Segler?getGUIText(64):getGUIText(65));

		// The time of day is shown without trailing zero seconds: "14:30:00" becomes "14:30",
		// while "08:15:30" stays as it is.
		string their = selTrip.DepartureTime.TimeOfDay.ToString();
		if(their.EndsWith(":00"))
			their = their.Substring(0, their.Length-3);
		Rect timeRect = new Rect(Screen.width/2+100, Screen.height/2-144,100,20);
		GUI.Label(timeRect, their);
	}

	/// <summary>
	/// Waypoint screen. It draws the help texts and the scenario chart, and lets the user switch
	/// waypoints on, load a saved chain or edit one with the mouse (handled in Update). It also
	/// draws the current chain as lines and start, middle and end markers, and swaps the system
	/// cursor for an add or drag icon over the chart.
	/// </summary>
	private void WaypointsScreen()
	{
		
		// The background is centred by its own size.
		Rect BackgroundRect = new Rect((Screen.width/2-WaypointsBG.width/2),(Screen.height/2-WaypointsBG.height/2),WaypointsBG.width,WaypointsBG.height);
		GUI.DrawTexture(BackgroundRect, WaypointsBG);
		
		Rect ReportScreenHeadline = new Rect (Screen.width/2-WaypointsBG.width/2+40, Screen.height/2 - WaypointsBG.height/2+34, 239, 21);
		GUI.Label(ReportScreenHeadline, getGUIText(117), GUI.skin.customStyles[5]);
		
		Rect WayPRect = new Rect (Screen.width/2-472, Screen.height/2 - 76, 239, 21);
		GUI.Label(WayPRect, getGUIText(86), GUI.skin.customStyles[5]);

		Rect LeftClickRect = new Rect (Screen.width/2-472, Screen.height/2 - 55, 100, 21);
		GUI.Label(LeftClickRect, getGUIText(88), GUI.skin.customStyles[5]);
		Rect LeftClickRect2 = new Rect (Screen.width/2-350, Screen.height/2 - 54, 150, 21);
		GUI.Label(LeftClickRect2, getGUIText(90));
		Rect RightClickRect = new Rect (Screen.width/2-472, Screen.height/2 - 35, 100, 21);
		GUI.Label(RightClickRect, getGUIText(89), GUI.skin.customStyles[5]);
		Rect RightClickRect2 = new Rect (Screen.width/2-350, Screen.height/2 - 34, 150,21);
		GUI.Label(RightClickRect2, getGUIText(91));

		Rect WPLabel3 = new Rect(Screen.width/2-435, Screen.height/2-13, 200, 21);
		GUI.Label(WPLabel3, getGUIText(92));

		Rect WPLabel = new Rect(Screen.width/2-472, Screen.height/2+15, 239, 21);
		GUI.Label(WPLabel, getGUIText(87), GUI.skin.customStyles[5]);
		Rect WPLabel1 = new Rect(Screen.width/2-472, Screen.height/2+36, 100, 21);
		GUI.Label(WPLabel1, getGUIText(93), GUI.skin.customStyles[5]);
		Rect WPLabel1_2 = new Rect(Screen.width/2-390, Screen.height/2+37, 100, 21);
		GUI.Label(WPLabel1_2, getGUIText(90));
		Rect WPLabel2 = new Rect(Screen.width/2-472, Screen.height/2+56, 100, 21);
		GUI.Label(WPLabel2, getGUIText(94), GUI.skin.customStyles[5]);
		Rect WPLabel2_2 = new Rect(Screen.width/2-360, Screen.height/2+57, 100, 21);
		GUI.Label(WPLabel2_2, getGUIText(91));

		Rect WPLabel22 = new Rect(Screen.width/2-435, Screen.height/2+77, 200, 21);
		GUI.Label(WPLabel22, getGUIText(92));

		//Überschneidung mit der zweiten Gruppe
		Rect WPLabel222 = new Rect(Screen.width/2-435, Screen.height/2+135, 200, 21);
		GUI.Label(WPLabel222, getGUIText(95));

		Rect WPLabel2222 = new Rect(Screen.width/2-435, Screen.height/2+156, 200, 21);
		GUI.Label(WPLabel2222, getGUIText(96));
		Rect WPLabel22222 = new Rect(Screen.width/2-435, Screen.height/2+177, 200, 21);
		GUI.Label(WPLabel22222, getGUIText(97));

		Rect toggleRect = new Rect (Screen.width/2-WaypointsBG.width/2+42, Screen.height/2 - WaypointsBG.height/2+85, 135, 20);

		// Switching waypoints off makes the else branch below clear the current list on every
		// pass.
		waypointsEnabled = GUI.Toggle(toggleRect, waypointsEnabled, getGUIText(102), GUI.skin.customStyles[18]);

		// The chart is drawn at SeaChartRect, the same rect Update uses for hit tests.
		if(Szenario_Originale[selectedSzenarioItem]!=null)
			GUI.DrawTexture(SeaChartRect, Szenario_Originale[selectedSzenarioItem]);
		
		
		
		if(waypointsEnabled==true)
		{
			// While this toggle is on, Update ignores chart clicks.
			waypointsLoad = GUI.Toggle(new Rect (Screen.width/2-WaypointsBG.width/2+88, Screen.height/2 - WaypointsBG.height/2+108, 135, 24), waypointsLoad, getGUIText(103));

			if(waypointsLoad==true)
			{
				Rect wpChainList = new Rect(Screen.width/2-WaypointsBG.width/2+35, Screen.height/2-WaypointsBG.height/2+150, 239, 283);
				GUI.DrawTexture(wpChainList, WaypointsListBG);
				// Saved chains are listed from disk again on every pass, filtered by the selected
				// scenario.
				SavedWaypoint[] savedWaypoints = getSavedWaypoints ();
				if(savedWaypoints!=null&&savedWaypoints.Length>0)
				{
					selectedWaypointsIndex = WaypointSelectionField(new Rect(Screen.width/2-WaypointsBG.width/2+36, Screen.height/2-WaypointsBG.height/2+160, 238, 283), new Rect(0,0,237,282),  
				                                                                 selectedWaypointsIndex, savedWaypoints);
					if(selectedWaypointsIndex!=-1)
					{
						// The chosen chain is copied into a new ArrayList on every pass while it
						// stays selected, replacing the current list.
						LSB.valpass.waypoints = new ArrayList(savedWaypoints[selectedWaypointsIndex].waypoints);
					}
				}
				else
				{
					// No saved chain for this scenario: the selection is dropped and a note is
					// shown.
					selectedWaypointsIndex = -1;
					Rect NoWaypointsLabel = new Rect(Screen.width/2-WaypointsBG.width/2+38,Screen.height/2-WaypointsBG.height/2+160,238,283);
					GUI.Label(NoWaypointsLabel, getGUIText(105));
				}
				
			}

			// Draws each waypoint, and a line back to the one before it, so the chain reads in
			// list order.
			if(LSB.valpass.waypoints!=null)
			{
				for (int i = 0; i < LSB.valpass.waypoints.Count; i++)
				{
					
					Waypoint temp1 = (Waypoint)LSB.valpass.waypoints[i];
					
					// A black GL line between this point and the previous one, with each end
					// offset by (3, 4) from the stored rect corner.
					if(LSB.valpass.waypoints.Count>1&&(i>0))
					{
						Waypoint temp2 = (Waypoint)LSB.valpass.waypoints[i-1];

						LineMaterial.SetPass(0);
						GL.Begin(GL.LINES);
						GL.Color(Color.black);
						GL.Vertex3(temp1.rect2d.x+SeaChartRect.x+3,temp1.rect2d.y+SeaChartRect.y+4, 0);
						GL.Vertex3(temp2.rect2d.x+SeaChartRect.x+3,temp2.rect2d.y+SeaChartRect.y+4, 0);
						GL.End();
					}

					// Marker position is the stored rect plus the chart corner, moved 2 px down
					// and drawn at 6 by 6 px.
					Rect temp1RectUnvisible = temp1.rect2d;
					temp1RectUnvisible.x += SeaChartRect.x;
					temp1RectUnvisible.y += SeaChartRect.y+2;
					temp1RectUnvisible.width = 6;
					temp1RectUnvisible.height = 6;
					
					// With a single waypoint only the start marker is drawn.
					if(i == 0)
					{
						GUI.DrawTexture(temp1RectUnvisible, WaypointsMarker[0]);
					}
					else if(i == LSB.valpass.waypoints.Count-1)
					{
						GUI.DrawTexture(temp1RectUnvisible, WaypointsMarker[2]);
					}
					else
					{
						GUI.DrawTexture(temp1RectUnvisible, WaypointsMarker[1]);
					}
					
				}
				
			}


			// Over the chart in edit mode, and not over a waypoint, the add icon follows the
			// cursor. Update shows the system cursor again once the cursor leaves the chart.
			if(SeaChartRect.Contains(new Vector2(Input.mousePosition.x, Screen.height-Input.mousePosition.y))&&(waypointsLoad==false)&&(showDragCursor==false))
			{
				Screen.showCursor = false;
				Rect tempRect = new Rect(Input.mousePosition.x,Screen.height-Input.mousePosition.y,27,23);
				GUI.DrawTexture(tempRect, AddWaypointIcon);
			}
			else if(showDragCursor==true)
			{
				Screen.showCursor = false;
					Rect tempRect = new Rect(Input.mousePosition.x,Screen.height-Input.mousePosition.y,27,23);
				GUI.DrawTexture(tempRect, mouseDragIcon);
			}
		}
		else
		{
			
			// With waypoints off, a note with a black label replaces the chart.
			Rect SeaNotePlane = new Rect(Screen.width/2-404/2-10, Screen.height/2-199, 404, 404);
			GUI.DrawTexture(SeaNotePlane, waypointNote);

			Color activeColor = GUI.color;
			GUI.color = Color.black;
			Rect NoPointsNoteRect = new Rect(Screen.width/2-180, Screen.height/2-142, 404, 20);
			GUI.Label(NoPointsNoteRect, getGUIText(85));

			// After the colour is restored, any waypoints are cleared, so no route reaches the
			// level while waypoints are off.
			GUI.color = activeColor;

			if(LSB.valpass.waypoints!=null)
				LSB.valpass.waypoints.Clear();
		}
		
	}

	/// <summary>
	/// Draws the selected screen and then the frame, summary panel, start button, tab bar, back
	/// button and tooltip, in that order; later drawings lie on top. Once isLoadingALevel is set,
	/// the whole menu stops drawing.
	/// </summary>
	public void OnGUI() 
	{
		// Assigned before any control so every customStyles index below refers to MenuSkin.
		GUI.skin = this.MenuSkin;
		if(isLoadingALevel == false)
		{
			// Only the screen matching selectedMenuItem is drawn; any other value draws none.
			if(selectedMenuItem == 0)
			{
				this.ScenarioSelection();
			}
			else if(selectedMenuItem == 1)
			{
				this.ShipSelection();
			}
			else if(selectedMenuItem == 2)
			{
				this.ScenarioOptionsSelection();
			}
			else if(selectedMenuItem == 3)
			{
				this.ReportScreen();
			}
			else if(selectedMenuItem == 4)
			{
				this.WaypointsScreen();
			}
		
	
			//Left Dark
			Rect RandLeftRect = new Rect(0, (Screen.height/2-ShipSelectionBG.height/2), (Screen.width/2-ShipSelectionBG.width/2),Rand.height);
	
			// Dark bars fill the space left and right of the menu window, at the height of the
			// Rand texture.
			GUI.DrawTexture(RandLeftRect, Rand);
			//Right Dark
			Rect RandRightRect = new Rect((Screen.width/2+ShipSelectionBG.width/2), (Screen.height/2-ShipSelectionBG.height/2), (Screen.width/2-ShipSelectionBG.width/2), Rand.height);
			GUI.DrawTexture(RandRightRect, Rand);
			//Gradient Top
			Rect VerlaufObenRect = new Rect(0, 0, Screen.width, (Screen.height/2-ShipSelectionBG.height/2));
			// Gradients fill the space above and below the window.
			GUI.DrawTexture(VerlaufObenRect, VerlaufOben);
			//Gradient Bottom
			Rect VerlaufUntenRect = new Rect(0, (Screen.height/2+ShipSelectionBG.height/2), Screen.width, (Screen.height/2-ShipSelectionBG.height/2));
			GUI.DrawTexture(VerlaufUntenRect, VerlaufUnten);
			
			//Orange Rightline
			if(Screen.width>1024)
			{
			// The right orange line is drawn only on screens wider than 1024 px.
			Rect TrennlinieRect = new Rect((Screen.width/2+ShipSelectionBG.width/2), (Screen.height/2-TrennlinieOrange.height/2-100), TrennlinieOrange.width, TrennlinieOrange.height+180);
			GUI.DrawTexture(TrennlinieRect, TrennlinieOrange);
			}
			
			//Condi Text left
			if(this.selectedMenuItem != 3)
			{
				// The summary panel and start button appear on every screen except the logbook.
				Rect CondiTextTitle = new Rect((Screen.width/2+337), Screen.height/2 - 198, 70, 20);
				GUI.Label(CondiTextTitle, getGUIText(44), GUI.skin.customStyles[5]);
				Rect Top1Rect = new Rect((Screen.width/2+337), Screen.height/2 - 139, 162, 331);
				// Builds the summary from text pieces and current values: daytime and traffic
				// truncated, wind direction and rain to one decimal, wind power rounded, fog to
				// three decimals (0.0125 shows as 0.013), and the waypoint state as text 82 or 83.
				GUI.Label(Top1Rect, getGUIText(45) + SzenarioStrings[selectedSzenarioItem] + getGUIText(46) + BoatStrings[shipIndex] + getGUIText(47) + (int)userSelectedDaytime + "" + getGUIText(48) + userSelectedWinddirection.ToString("f1") + "" + getGUIText(49) + userSelectedWindpower.ToString("f0") + "" + getGUIText(50)+ userSelectedFogdensity.ToString("f3") + "" + getGUIText(51) + userSelectedRaindensity.ToString("f1") + "" + getGUIText(52) + (int)userSelectedTrafficDensity + "" + getGUIText(84) + (waypointsEnabled==false?getGUIText(83):getGUIText(82)));
			
				//Orange Leftline
				Rect Trennlinie2Rect = new Rect((Screen.width/2 +ShipSelectionBG.width/2-198), (Screen.height/2-TrennlinieOrange.height/2-100), TrennlinieOrange.width, TrennlinieOrange.height+180);
				GUI.DrawTexture(Trennlinie2Rect, TrennlinieOrange);
		
				Rect btnFollowRect = new Rect((Screen.width/2+ShipSelectionBG.width/2-168), Screen.height/2 + ShipSelectionBG.height/2+30, 139,70);
				// Make a custom button.
				if (GUI.Button(btnFollowRect, getGUIText(57), GUI.skin.customStyles[4])) 
				{
					// Set first so that no later pass draws the menu again.
					this.isLoadingALevel = true;
					// Only a chain built by hand is saved; one loaded from a file is not written
					// again.
					if(waypointsEnabled&&!waypointsLoad)
						this.saveWaypointChain();
					(LoadingObject.GetComponent(typeof(LoadingScreenBehaviour)) as LoadingScreenBehaviour).isLoading = true;
					// Scenario index plus one is the scene index, so scenario 0 loads scene 1.
					Application.LoadLevel(selectedSzenarioItem+1);//changeGUItoLoadingScreen
				}
				
			}



			// The tab bar is a group, so the tab rects inside it are relative to its top-left
			// corner.
			Rect MenuRootRect = new Rect(Screen.width/2-210, Screen.height/2-370, 800, 118);

			GUI.BeginGroup (MenuRootRect);

			// Each tab toggle that switches on clears the other four flags and sets
			// selectedMenuItem. Clicking an already active tab only turns its flag off, and the
			// current screen stays.
			scenarioSelectionActive = GUI.Toggle(new Rect(0, 0 , 76, 118), scenarioSelectionActive, getGUIText(54), GUI.skin.customStyles[1]);
			// GUI.changed stays true for the rest of the pass once any control has changed, so
			// this test also runs after changes made elsewhere; it then only reselects the tab
			// that is already on.
			if(GUI.changed && scenarioSelectionActive)
			{
				shipSelectionActive = false;
				scenarioOptionsActive = false;
				reportScreenActive = false;
				waypointsScreenActive = false;
				selectedMenuItem = 0;
				selectedWaypointsIndex = -1;

				
			}
			shipSelectionActive = GUI.Toggle(new Rect(110, 0 , 76, 118), shipSelectionActive, getGUIText(53), GUI.skin.customStyles[0]);
			if(GUI.changed && shipSelectionActive)
			{
				scenarioSelectionActive = false;
				scenarioOptionsActive = false;
				reportScreenActive = false;
				waypointsScreenActive = false;
				selectedMenuItem = 1;
				
				
			}
			scenarioOptionsActive = GUI.Toggle(new Rect(220, 0 , 76, 118), scenarioOptionsActive, getGUIText(55), GUI.skin.customStyles[2]);
			if(GUI.changed && scenarioOptionsActive)
			{
				shipSelectionActive = false;
				scenarioSelectionActive = false;
				reportScreenActive = false;
				waypointsScreenActive = false;
				selectedMenuItem = 2;
				
				
			}
			waypointsScreenActive = GUI.Toggle(new Rect(330, 0 , 76, 118), waypointsScreenActive, getGUIText(98), GUI.skin.customStyles[17]);
			if(GUI.changed && waypointsScreenActive)
			{
				shipSelectionActive = false;
				scenarioSelectionActive = false;
				scenarioOptionsActive = false;
				reportScreenActive = false;
				selectedMenuItem = 4;
				
				
			}
			
			
			// While scenario 0 is selected and the logbook is not open, the scenario screen is
			// forced and the other tab flags are cleared every pass.
			if(selectedSzenarioItem<1 && reportScreenActive==false)
			{
				selectedMenuItem = 0;
				scenarioSelectionActive=true;
				shipSelectionActive = false;
				scenarioOptionsActive = false;
				reportScreenActive = false;
				waypointsScreenActive = false;
				// The mask spans 110 to 406 in the group, over the ship, conditions and waypoint
				// tabs. Those toggles are drawn before it, so a click on them is undone by this
				// block in the same pass.
				Rect grayoutmask = new Rect(110, 0 , 296, 119);
				GUI.DrawTexture(grayoutmask, this.Inactive_Mask);
				
			}
			// The logbook tab is drawn after the mask and is not blocked by it.
			reportScreenActive = GUI.Toggle(new Rect(535, 0 , 76, 118), reportScreenActive, getGUIText(66), GUI.skin.customStyles[9]);
			if(GUI.changed && reportScreenActive)
			{
				shipSelectionActive = false;
				scenarioSelectionActive = false;
				scenarioOptionsActive = false;
				waypointsScreenActive = false;
				selectedMenuItem = 3;
				
				
			}
			
			
			GUI.EndGroup();


			
			
			// Back: hands control to startGUIScript and disables this component, which stops both
			// its Update and its OnGUI.
			Rect btnRectBack = new Rect((Screen.width/2-ShipSelectionBG.width/2+33), Screen.height/2 + ShipSelectionBG.height/2+30, 139,70);
			
			if (GUI.Button(btnRectBack, getGUIText(56), GUI.skin.customStyles[3])) 
			{
				startGUIScript.enabled = true;
				this.enabled = false;
			}


		// GUI.tooltip holds the tooltip of a control under the mouse from earlier in this pass. It
		// is drawn last, 10 px right of and below the cursor, so it lies on top of everything.
		if(GUI.tooltip!="")
		{
						// The box is sized to the text with the tooltip style.
						Vector2 sizeBox = GUI.skin.customStyles[20].CalcSize(new GUIContent(GUI.tooltip));

						Rect tooltipRect = new Rect(Input.mousePosition.x+10, Screen.height-Input.mousePosition.y+10,sizeBox.x , sizeBox.y);
						GUI.Label(tooltipRect, GUI.tooltip, GUI.skin.customStyles[20]); 
		}
		}

	}

	  //creates a formatted selection field
	// area defines the rectangle space that will be occupied by the selectionGrid
	// selectIndex holds currently selected element
	// swp array of saved waypoint chains, for extraction of their texts
	private int WaypointSelectionField(Rect area, Rect pos, int selectIndex, SavedWaypoint[] swp)
	{
		// One row per saved chain, labelled with its save date, short time and scenario name.
		string [] wpNames = new string[swp.Length];
		Texture2D[] startFinishMarker = new Texture2D[swp.Length];
		for(int i = 0; i < wpNames.Length; i++)
		{
			SavedWaypoint waypoint = swp[i];
			DateTime dayofsave = waypoint.saveTime;
			// Uses the dd/MM/yy pattern plus the culture's short time pattern, two spaces, then
			// the level name.
			wpNames[i] = dayofsave.ToString("dd/MM/yy") + " " + dayofsave.ToString("t") + "  " + waypoint.LevelName;
		}
		
		
		Rect dateRect = area;
		Rect eventRect = dateRect;
		eventRect.xMin += 80;
		Rect eventRect2 = eventRect;
		eventRect2.xMin = eventRect2.xMin-100;
		eventRect2.xMax = 20;
		// One-column grid over the list area; the returned index is the chosen chain.
		selectIndex = GUI.SelectionGrid (dateRect, selectIndex, wpNames, 1, SzenarioSelectionStyle);

		Rect backgroundRect = pos;
		Vector2 refVector = (Vector2)Input.mousePosition;
		if(GUI.changed && backgroundRect.Contains(refVector))
		{
			TripMarked[selectIndex] = !TripMarked[selectIndex];
			selectedEventIndex = -1;
		}
		if(backgroundRect.Contains(refVector)&&Input.GetMouseButtonDown(0))
			GUI.changed = true;

		// Returns the index from the grid, or the one passed in when nothing was clicked.
		return selectIndex;
	}

	// shows date, level and marker of every trip and returns the selected trip index
	private int TripSelectionField(Rect area, Rect pos, int selectIndex, Trip[] trips)
	{
		// Builds three parallel columns per trip: departure date, level name and a mark icon.
		string [] dateNames = new string[trips.Length];
		string [] levelNames = new string[trips.Length];
		Texture2D[] startFinishMarker = new Texture2D[trips.Length];
		for(int i = 0; i < trips.Length; i++)
		{

			// Removes " 00:00:00" from the date's text, so a format that writes midnight that way
			// is shown as the date alone.
			dateNames[i] = trips[i].DepartureTime.Date.ToString();
			dateNames[i] = dateNames[i].Replace(" 00:00:00","");
			levelNames[i] = trips[i].Level;
			// The icon reflects the current mark: TripMarker[0] for unmarked, [1] for marked.
			startFinishMarker[i] = TripMarked[i]==false?TripMarker[0]:TripMarker[1];
		}
		
		
		// With the 237 px view, the columns span 0 to 20 for marks, 20 to 237 for dates, and 100
		// to 237 for level names drawn on top of the dates' right part.
		Rect dateRect = area;
		dateRect.xMin += 20;
		Rect levelRect = dateRect;
		levelRect.xMin += 80;
		Rect markerRect = levelRect;
		markerRect.xMin = markerRect.xMin-100;
		markerRect.xMax = 20;
		// The three grids are chained through replaceValue, so a click on any column selects the
		// same row.
		int replaceValue = GUI.SelectionGrid (dateRect, selectIndex, dateNames, 1, SzenarioSelectionStyle);
		replaceValue = GUI.SelectionGrid (levelRect, replaceValue, levelNames, 1, SzenarioSelectionStyle);
		replaceValue = GUI.SelectionGrid (markerRect, replaceValue, startFinishMarker, 1, SzenarioSelectionStyle);
		

		Rect backgroundRect = pos;
		Vector2 refVector = (Vector2)Input.mousePosition;
		// A change inside the list flips that row's mark, frees the route image so the new trip's
		// png is loaded, and clears the event selection.
		if(GUI.changed && backgroundRect.Contains(refVector))
		{
			TripMarked[replaceValue] = !TripMarked[replaceValue];
			Destroy (routeTexture);
			routeTexture = null;
			selectedEventIndex = -1;
		}
		// A left press inside the list area also sets GUI.changed, which later GUI.changed tests
		// in this OnGUI pass see.
		if(backgroundRect.Contains(refVector)&&Input.GetMouseButtonDown(0))
			GUI.changed = true;
		return replaceValue;
	}



	/// <summary>
	/// Lists the events of one trip as two grids, a time column and a type column, sharing one
	/// selection index. Each row carries the event's detail message as tooltip.
	/// </summary>
	private int EventSelectionField(Rect rect, int selectIndex, Trip selectedTrip)
	{
			// The arrays are sized to the event count, so an empty event list gives empty grids.
			int iterator = selectedTrip.Events.Count;
			GUIContent[] eventsInTrip = new GUIContent[iterator];
			GUIContent[] eventTimeColumn = new GUIContent[iterator];

			for(int i = 0; i < iterator; i++)
			{
				string messageLabel = "";
				EventMessage evntMsg = (EventMessage)selectedTrip.Events[i];
				LogEventType eventType = evntMsg.Type;

				// Maps each event type to its text index; a type not listed gets an empty label.
				if(eventType == LogEventType.WireContact)
					messageLabel = getGUIText(74);
				else if(eventType == LogEventType.Kollision)
					messageLabel = getGUIText(75);
				else if(eventType == LogEventType.Berth)
					messageLabel = getGUIText(76);
				else if(eventType == LogEventType.ChangeCourse)
					messageLabel = getGUIText(77);
				else if(eventType == LogEventType.StopLevel)
					messageLabel = getGUIText(78);
				else if(eventType == LogEventType.PassedCheckpoint)
					messageLabel = getGUIText(101);
				else if(eventType == LogEventType.BuoyError)
					messageLabel = getGUIText(104);
				else if(eventType==LogEventType.VelocityRestriction)
					messageLabel = getGUIText(109);

				eventsInTrip[i] = new GUIContent();
				eventTimeColumn[i] = new GUIContent();
				eventsInTrip[i].text= messageLabel;
				// Both columns carry the same tooltip, so hovering either shows the detail
				// message.
				eventsInTrip[i].tooltip = ((EventMessage)selectedTrip.Events[i]).DetailMessage;
				eventTimeColumn[i].tooltip = eventsInTrip[i].tooltip;
				eventTimeColumn[i].text =  FormatTime(((EventMessage)selectedTrip.Events[i]).EventTime);
			}

			Rect leftEventRect = rect;
			// The time column spans 0 to 87 and the type column starts at 89, leaving a 2 px gap.
			leftEventRect.xMax = 87;
			
			int indexOfEventSelection = GUI.SelectionGrid (leftEventRect, selectIndex, eventTimeColumn, 1, EventMarkupStyle);
			
			Rect rightEventRect = rect;
			rightEventRect.xMin += 89;
			
			// The type grid receives the time grid's result, so a click in either column selects
			// the event.
			indexOfEventSelection = GUI.SelectionGrid (rightEventRect, indexOfEventSelection, eventsInTrip, 1, EventMarkupStyle);
		
			return indexOfEventSelection;
	}

	/// <summary>
	/// Writes the current waypoint list to a .wpc XML file whose name combines the scenario name
	/// and the current time. getSavedWaypoints reads it back by child position, so the order of the
	/// elements written here must stay the same.
	/// </summary>
	private void saveWaypointChain()
	{
		SavedWaypoint svw;
		svw = new SavedWaypoint();
		
		svw.LevelName = SzenarioStrings[selectedSzenarioItem];
		// Copies the ArrayList into a Waypoint array for writing.
		svw.waypoints = this.LSB.valpass.waypoints.ToArray(typeof(Waypoint)) as Waypoint[];

		string LevelString = SzenarioStrings[selectedSzenarioItem];
		DateTime currentTime = System.DateTime.Now;
		
		string dateString = currentTime.ToString();
		string resultString;
		
		// Spaces, colons and dots are removed from the scenario name, and slashes, spaces and
		// colons from the time text, so both can be part of a file name.
		LevelString = LevelString.Replace(" ","");
		LevelString = LevelString.Replace(":","");
		LevelString = LevelString.Replace(".","");
		
		dateString = dateString.Replace("/","");
		dateString = dateString.Replace(" ","");
		dateString = dateString.Replace(":","");
		
		// Same folder choice as ReportScreen and getSavedWaypoints.
		if(Application.isEditor || Application.platform == RuntimePlatform.OSXWebPlayer)
		{
			resultString = Application.dataPath + "/XML/" + LevelString + dateString + ".wpc";
		}
		else
		{
			resultString = System.Environment.GetFolderPath (System.Environment.SpecialFolder.Personal) + "/SeamulatorUserData/XML/" + LevelString + dateString + ".wpc";
		}
		Debug.Log(resultString);

		// The name ends in .wpc, so ReportScreen's *.xml listing does not include chain files.
		TextWriter tw = new StreamWriter(resultString);
		XmlWriter writer = System.Xml.XmlWriter.Create(tw);
		
		XmlDocument xDokument = new XmlDocument();
		// Root element; Level, SaveTime and Waypoints are appended below it in that order.
		xDokument.LoadXml("<WaypointChain></WaypointChain>");
		
		XmlElement XMLRoot = xDokument.DocumentElement;
		
		XmlElement mapNameTag = (XmlElement)xDokument.CreateNode(XmlNodeType.Element, "Level", null);
		mapNameTag.SetAttribute("Name", svw.LevelName);

		XMLRoot.AppendChild(mapNameTag);
		

		XmlElement saveTimeTag = (XmlElement)xDokument.CreateNode(XmlNodeType.Element, "SaveTime", null);
		// The save time is written with the culture's default format and read back with
		// DateTime.Parse.
		saveTimeTag.SetAttribute("Time", System.DateTime.Now.ToString());
		
		XMLRoot.AppendChild (saveTimeTag);
		
		XmlElement allWaypointsTag = (XmlElement)xDokument.CreateNode(XmlNodeType.Element, "Waypoints", null);
		
		
		// Each waypoint keeps its world x and z and its chart rect; Pos.y is not stored.
		for(int i = 0; i < svw.waypoints.Length; i++)
		{
			Waypoint currentWP = svw.waypoints[i];
			XmlElement currentWaypoint = (XmlElement)xDokument.CreateNode(XmlNodeType.Element, "Waypoint", null);
			// Numbers are written with the current culture's ToString and read back with
			// float.Parse.
			currentWaypoint.SetAttribute("PosX", currentWP.Pos.x.ToString());
			currentWaypoint.SetAttribute("PosZ", currentWP.Pos.z.ToString());
			
			currentWaypoint.SetAttribute("RectX", currentWP.rect2d.x.ToString());
			currentWaypoint.SetAttribute("RectY", currentWP.rect2d.y.ToString());
			currentWaypoint.SetAttribute("RectW", currentWP.rect2d.width.ToString());
			currentWaypoint.SetAttribute("RectH", currentWP.rect2d.height.ToString());
			allWaypointsTag.AppendChild(currentWaypoint);
			
		}

		XMLRoot.AppendChild(allWaypointsTag);
		
		// Saves through the XmlWriter, which writes into tw.
		xDokument.Save(writer);
		
		// Closing tw ends the file.
		tw.Close ();
		
	}

	/// <summary>
	/// Reads every .wpc file of the selected scenario and rebuilds one SavedWaypoint per file, or
	/// returns null when there is none.
	/// </summary>
	private SavedWaypoint[] getSavedWaypoints()
	{
		
		DirectoryInfo di = null;
		if(Application.isEditor || Application.platform == RuntimePlatform.OSXWebPlayer)
		{

			di = new DirectoryInfo(Application.dataPath + "/XML/");
		
		}
		else
		{

			di = new DirectoryInfo(System.Environment.GetFolderPath (System.Environment.SpecialFolder.Personal)+"/SeamulatorUserData/XML/");

		}

		// The file pattern uses the scenario name with dots and spaces removed, as
		// saveWaypointChain builds it.
		string levelN = SzenarioStrings[selectedSzenarioItem];
		levelN = levelN.Replace (".","");
		levelN = levelN.Replace (" ","");
		
		// Any .wpc file whose name contains that text matches.
		FileInfo [] fiarr = di.GetFiles("*"+levelN+"*.wpc");

		// The caller checks for null before using the result.
		if(fiarr.Length==0)
		{
			return null;
		}

		SavedWaypoint[] results = new SavedWaypoint[fiarr.Length];

		for(int count = 0; count < fiarr.Length; count++)
		{
			// The using declaration disposes the reader at the end of each loop pass.
			string someFilePath = fiarr[count].FullName;

			using TextReader tr = new StreamReader(someFilePath);
			XmlReader reader = System.Xml.XmlReader.Create(tr);

			XmlDocument xDokument = new System.Xml.XmlDocument();
			xDokument.Load(reader);

			XmlElement root = xDokument.DocumentElement;


			// Elements are read by position: the first child holds the level name, the second the
			// save time and the third the waypoint list.
			XmlElement waypointChainInfo = (XmlElement)xDokument.DocumentElement.FirstChild;
			results[count].LevelName = waypointChainInfo.GetAttribute ("Name");
			XmlElement saveTime = (XmlElement)xDokument.DocumentElement.ChildNodes[1];
			results[count].saveTime = DateTime.Parse(saveTime.GetAttribute ("Time"));

			XmlElement allWaypoints = (XmlElement)xDokument.DocumentElement.ChildNodes[2];

			results[count].waypoints = new Waypoint[allWaypoints.ChildNodes.Count];

			for(int innerCount = 0; innerCount < allWaypoints.ChildNodes.Count; innerCount++)
			{
				
				XmlElement waypoint = (XmlElement)allWaypoints.ChildNodes[innerCount];

				results[count].waypoints[innerCount] = new Waypoint();

				// Pos.y is not in the file and keeps its default.
				results[count].waypoints[innerCount].Pos.x =float.Parse(waypoint.GetAttribute ("PosX"));
				results[count].waypoints[innerCount].Pos.z = float.Parse(waypoint.GetAttribute ("PosZ"));

				results[count].waypoints[innerCount].rect2d.x = float.Parse(waypoint.GetAttribute ("RectX"));
				results[count].waypoints[innerCount].rect2d.y = float.Parse(waypoint.GetAttribute ("RectY"));
				results[count].waypoints[innerCount].rect2d.width = float.Parse(waypoint.GetAttribute ("RectW"));
				results[count].waypoints[innerCount].rect2d.height = float.Parse(waypoint.GetAttribute ("RectH"));

			}
		}
		return results;
	}
	

	/// <summary>
	/// Formats seconds as mm:ss after rounding to whole seconds: 125.6 becomes 126, giving "02:06".
	/// Minutes are not capped, so 6000 seconds gives "100:00".
	/// </summary>
	private string FormatTime(float time)
	{
		int i = Mathf.RoundToInt(time); 
		int minutes = i / 60; 
		int seconds = i % 60; 
		int fraction = Mathf.RoundToInt(time) * 10; 
		fraction = fraction % 10;

		return minutes.ToString ("00")+":"+seconds.ToString ("00");
		
	}

	/// <summary>
	/// Moves waypoint index to follow the mouse every frame while the left button stays down,
	/// keeping its chart rect and world position in step. Update starts it when a left click hits a
	/// waypoint.
	/// </summary>
	private IEnumerator DragWaypoint(int index)
	{
	

			// Checked once per frame, because the body ends with yield return null; releasing the
			// button ends the loop.
			while(Input.GetMouseButton(0))
			{

				Vector2 tempMouse = Input.mousePosition;
				// Same chart-local conversion as Update: y flipped to count from the top, then
				// offset by the chart corner.
				Vector2 currentMousePos = new Vector2(tempMouse.x-SeaChartRect.x, Screen.height-Input.mousePosition.y-SeaChartRect.y);
				
				Waypoint tempWPt = (Waypoint)LSB.valpass.waypoints[index];
				tempWPt.rect2d.x = currentMousePos.x;
				tempWPt.rect2d.y = currentMousePos.y;
			
				// Chart pixels divided by 256 are scaled by LSB.upToSeaCorners and the map counts,
				// then offset by NShash and WEhash times the same corner values. Example: rect x
				// 128 gives 0.5 * upToSeaCorners.x * xSeamaps + NShash * upToSeaCorners.x.
				Vector2 seaMarkerPos = new Vector2((tempWPt.rect2d.x/256f)*LSB.upToSeaCorners.x*(LSB.xSeamaps)+LSB.NShash*LSB.upToSeaCorners.x, (tempWPt.rect2d.y/256f)*LSB.upToSeaCorners.z*(LSB.ySeamaps)+LSB.WEhash*LSB.upToSeaCorners.z);
				

				// The chart's y becomes world z; world y is set to 0.
				tempWPt.Pos = new Vector3(seaMarkerPos.x, 0, seaMarkerPos.y);

				// The changed waypoint is stored back at the same index in the shared list.
				LSB.valpass.waypoints[index] = tempWPt;
				// Waits one frame before reading the mouse again.
				yield return null;

			}
			yield return null;
		
		
		
	}

}
