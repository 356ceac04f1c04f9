using UnityEngine;
using System.Collections;
using System.IO;
using System.Xml;
using System;

//Zweite Hälfte von IntroGUI: Initialisierung, neue Wegpunkte, gespeicherte Trips
public partial class IntroGUI : MonoBehaviour
{
	public Texture2D LoadingScreen;	//Ladebild, wird an das LoadingObject weitergegeben

	public void Start()
	{
		//LoadingObject nur anlegen, wenn es fehlt: StartGUI überspringt das Startmenü, sobald es existiert
		LoadingObject = GameObject.Find("LoadingObject");
		if(LoadingObject == null)
		{
			LoadingObject = new GameObject("LoadingObject");
			LoadingObject.AddComponent(typeof(LoadingScreenBehaviour));
			DontDestroyOnLoad(LoadingObject);
		}
		LSB = LoadingObject.GetComponent(typeof(LoadingScreenBehaviour)) as LoadingScreenBehaviour;

		startGUIScript = GameObject.Find("GUIObject").GetComponent(typeof(StartGUI)) as StartGUI;

		//Grafiken des Ladebildschirms aus dem Menü
		LSB.LoadingScreen = LoadingScreen;
		LSB.ShipSelectionBG = ShipSelectionBG;
		LSB.VerlaufOben = VerlaufOben;
		LSB.VerlaufUnten = VerlaufUnten;
		LSB.Rand = Rand;
		LSB.orange_verlauf = startGUIScript.orange_verlauf;

		//Frische Werte bei jedem Menübesuch, damit keine Wegpunkte der letzten Fahrt übrig bleiben
		LSB.valpass = new Values2Pass();
		LSB.valpass.waypoints = new ArrayList();

		//Szenariennamen in der Reihenfolge der Szenarien (Beschreibungen: 112, 113, 115, 5-10, 81, 116)
		SzenarioStrings = new string[] {getGUIText(110), getGUIText(111), getGUIText(114), getGUIText(58), getGUIText(59), getGUIText(60), getGUIText(61), getGUIText(62), getGUIText(63), getGUIText(80), getGUIText(106)};
		//Bootsnamen in der Reihenfolge von PlayershipType
		BoatStrings = new string[] {getGUIText(64), getGUIText(65)};

		initialGUIColor = Color.white;

		//Windrose und Windrichtungsregler wie in ScenarioOptionsSelection gezeichnet
		Windrose_PfeilRect = new Rect(Screen.width/2+23, Screen.height/2-113, 256, 256);
		Windrichtung_SliderRect = new Rect(Screen.width/2-300, Screen.height/2-20, 200, 16);

		dragIndex = -1;
		selectedEventIndex = -1;
		selectedWaypointsIndex = -1;
		scenarioSelectionActive = true;

		//WaypointSelectionField liest TripMarked schon vor dem Logbuch, mit dem Index einer Wegpunktkette
		TripMarked = new bool[Mathf.Max(getSavedTrips().Length, getXMLFolder().GetFiles("*.wpc").Length)];
	}

	private void AddWayPoint(Vector2 chartPos)
	{
		//Nur auf der Wegpunktseite mit eingeschalteten Wegpunkten (Update prüft die Seite nicht)
		if(selectedMenuItem != 4 || waypointsEnabled == false)
			return;

		Waypoint newWPt = new Waypoint();
		newWPt.rect2d = new Rect(chartPos.x, chartPos.y, 6, 6);

		//Gleiche Umrechnung Seekarte -> Welt wie in DragWaypoint
		Vector2 seaMarkerPos = new Vector2((newWPt.rect2d.x/256f)*LSB.upToSeaCorners.x*(LSB.xSeamaps)+LSB.NShash*LSB.upToSeaCorners.x, (newWPt.rect2d.y/256f)*LSB.upToSeaCorners.z*(LSB.ySeamaps)+LSB.WEhash*LSB.upToSeaCorners.z);
		newWPt.Pos = new Vector3(seaMarkerPos.x, 0, seaMarkerPos.y);

		LSB.valpass.waypoints.Add(newWPt);
	}

	//Liest die von PlayStateGUI.quitAndSaveLevel geschriebenen Trips, Index i gehört zu Datei i in ReportScreen
	private Trip[] getSavedTrips()
	{
		FileInfo [] fiarr = getXMLFolder().GetFiles("*.xml");
		System.Array.Sort(fiarr, (a, b) => string.CompareOrdinal(a.Name, b.Name));
		System.Array.Reverse (fiarr);	//Aktuellstes Log immer zu Begin

		Trip[] results = new Trip[fiarr.Length];

		for(int count = 0; count < fiarr.Length; count++)
		{
			XmlDocument xDokument = new XmlDocument();
			xDokument.Load(fiarr[count].FullName);
			XmlElement root = xDokument.DocumentElement;

			XmlElement level = root["Level"];
			results[count].Level = level.GetAttribute("Name");
			results[count].LevelIndex = int.Parse(level.GetAttribute("Index"));

			//Datum und Uhrzeit (H:mm) stehen getrennt
			XmlElement departure = root["Departure"];
			results[count].DepartureTime = DateTime.Parse(departure.GetAttribute("Date")).Date + TimeSpan.Parse(departure.GetAttribute("Time"));

			results[count].playerShipType = root["Vessel"].GetAttribute("Type") == "Sailing boat" ? PlayershipType.Segler : PlayershipType.Bert450_Motorboot;

			results[count].Events = new ArrayList();
			foreach(XmlElement evnt in root["Events"].GetElementsByTagName("Event"))
			{
				//PosZ ist die Welt-z-Koordinate und kommt nach Pos.y
				Vector2 pos = new Vector2(float.Parse(evnt.GetAttribute("PosX")), float.Parse(evnt.GetAttribute("PosZ")));
				results[count].Events.Add(new EventMessage(float.Parse(evnt.GetAttribute("Time")), evnt.GetAttribute("detailText"), (LogEventType)int.Parse(evnt.GetAttribute("Type")), pos));
			}
		}
		return results;
	}

	//Gleicher Ordner wie in ReportScreen und getSavedWaypoints
	private DirectoryInfo getXMLFolder()
	{
		if(Application.isEditor || Application.platform == RuntimePlatform.OSXWebPlayer)
			return new DirectoryInfo(Application.dataPath + "/XML/");
		else
			return new DirectoryInfo(System.Environment.GetFolderPath (System.Environment.SpecialFolder.Personal)+"/SeamulatorUserData/XML/");
	}
}
