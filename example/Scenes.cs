// The host's part of the start program: the scenes and prefabs the scripts load, built from the objects,
// names, tags, children and components the scripts look up, with blank placeholder art (blank textures,
// silent clips, a skin with enough custom styles) and plain numbers where an Inspector value is needed.
using System;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>The Mission subclass level 1 holds (start option --mission=NAME).</summary>
	public static string MissionType = "BerthMission";

	/// <summary>Takes a start option.</summary>
	public static void Option(string option)
	{
		if (option.StartsWith("--mission=")) MissionType = option.Substring(10);
	}

	/// <summary>Registers every scene and prefab with the host.</summary>
	public static void Register()
	{
		Host.RegisterScene(0, "IntroGUI", BuildMenu);
		RegisterLevels();
	}

	/// <summary>A blank placeholder texture of the given size.</summary>
	public static Texture2D Blank(string name, int width, int height)
	{
		Texture2D t = new Texture2D(width, height);
		t.name = name;
		return t;
	}

	static Texture2D[] Blanks(string name, int count, int width, int height)
	{
		Texture2D[] a = new Texture2D[count];
		for (int i = 0; i < count; i++) a[i] = Blank(name + i, width, height);
		return a;
	}

	/// <summary>A skin with the custom styles the scripts index (up to 28), each with a blank background.</summary>
	public static GUISkin Skin()
	{
		GUISkin skin = new GUISkin();
		skin.customStyles = new GUIStyle[30];
		for (int i = 0; i < skin.customStyles.Length; i++)
		{
			skin.customStyles[i] = new GUIStyle();
			skin.customStyles[i].name = "custom" + i;
			skin.customStyles[i].normal.background = Blank("style" + i, 1, 1);
		}
		return skin;
	}

	/// <summary>Scene 0: the menu (StartGUI and IntroGUI on "GUIObject") and its camera.</summary>
	public static void BuildMenu()
	{
		GameObject cam = new GameObject("IntroGUICamera");
		cam.tag = "MainCamera";
		cam.AddComponent(typeof(Camera));

		GameObject gui = new GameObject("GUIObject");
		StartGUI start = (StartGUI)gui.AddComponent(typeof(StartGUI));
		start.background = Blank("background", 800, 520);
		start.Rand = Blank("Rand", 1, 520);
		start.VerlaufOben = Blank("VerlaufOben", 1, 1);
		start.VerlaufUnten = Blank("VerlaufUnten", 1, 1);
		start.orange_verlauf = Blank("orange_verlauf", 2, 400);
		start.Lorlelio_Logo = Blank("Logo", 128, 48);
		start.Unity_Logo = Blank("EngineLogo", 128, 48);
		start.guiskin = Skin();

		IntroGUI intro = (IntroGUI)gui.AddComponent(typeof(IntroGUI));
		intro.MenuSkin = start.guiskin;
		intro.ShipSelectionBG = Blank("ShipSelectionBG", 800, 520);
		intro.ScenarioSelectionBG = Blank("ScenarioSelectionBG", 800, 520);
		intro.ConditionBG = Blank("ConditionBG", 800, 520);
		intro.LogbookBG = Blank("LogbookBG", 800, 520);
		intro.WaypointsBG = Blank("WaypointsBG", 800, 520);
		intro.VerlaufOben = start.VerlaufOben;
		intro.VerlaufUnten = start.VerlaufUnten;
		intro.TrennlinieOrange = Blank("TrennlinieOrange", 2, 400);
		intro.Rand = start.Rand;
		intro.Windrose_Body = Blank("Windrose_Body", 256, 256);
		intro.Windrose_Pfeil = Blank("Windrose_Pfeil", 256, 256);
		intro.Windrose_Knopf = Blank("Windrose_Knopf", 32, 32);
		intro.selBrush = Blank("selBrush", 4, 4);
		intro.waypointNote = Blank("waypointNote", 200, 60);
		intro.AddWaypointIcon = Blank("AddWaypointIcon", 24, 24);
		intro.WaypointsListBG = Blank("WaypointsListBG", 200, 300);
		intro.mouseDragIcon = Blank("mouseDragIcon", 24, 24);
		intro.Inactive_Mask = Blank("Inactive_Mask", 76, 118);
		intro.LoadingScreen = Blank("LoadingScreen", 800, 520);
		intro.SzenarioSelectionStyle = new GUIStyle();
		intro.EventMarkupStyle = new GUIStyle();
		intro.YachtSelectionStyle = new GUIStyle();
		intro.FlagSelectionStyle = new GUIStyle();
		intro.Yacht_Preview = Blanks("Yacht_Preview", 2, 400, 300);
		intro.Szenario_Preview = Blanks("Szenario_Preview", 11, 300, 200);
		intro.Szenario_Originale = Blanks("Szenario_Originale", 11, 256, 256);
		intro.TripMarker = Blanks("TripMarker", 2, 16, 16);
		intro.Szenario_Flags = Blanks("Szenario_Flags", 11, 24, 16);
		intro.WaypointsMarker = Blanks("WaypointsMarker", 3, 6, 6);
		intro.ToolbarContents = new GUIContent[0];
		intro.LineMaterial = new Material();
	}
}
