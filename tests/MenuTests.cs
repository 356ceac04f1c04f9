/*
 * Drives the start-menu scene: start and quit, the scenario and boat tabs, the weather sliders,
 * the waypoint chart, the logbook of saved trips, and cast off through the loading screen. xUnit
 * makes a new instance for each test, so the field initializers give every test its own temporary
 * data folder. Dispose restores Application.dataPath and deletes that folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class MenuTests : IDisposable
{
	/// <summary>
	/// Field initializers run in textual order, so this captures the real path before TempData
	/// repoints Application.dataPath.
	/// </summary>
	readonly string assets = Application.dataPath;
	readonly string data = Play.TempData();

	public void Dispose()
	{
		Application.dataPath = assets;
		Directory.Delete(data, true);
	}

	static void Menu(string scenario)
	{
		Play.Load(0);
		Play.Click("Start");
		Play.Click(scenario);
	}

	// The word drawn right of the n-th slider (time of day, traffic, wind direction, wind force, rain, fog).
	static string Word(int n)
	{
		// Takes the first label drawn on the same row as slider n and to its right.
		DrawnControl s = GUI.lastFrame.FindAll(c => c.kind == "HorizontalSlider")[n];
		return GUI.lastFrame.Find(c => c.kind == "Label" && c.rect.y == s.rect.y && c.rect.x > s.rect.x).text;
	}

	static List<Rect> Markers()
	{
		// Every waypoint marker is drawn as a control whose text starts with "WaypointsMarker";
		// only their rectangles are compared.
		return GUI.lastFrame.FindAll(c => c.text.StartsWith("WaypointsMarker")).ConvertAll(c => c.rect);
	}

	[Fact]
	public void StartMenuStartOpensTheMainMenuAndQuitEndsTheProgram()
	{
		Play.Load(0);
		Assert.True(Play.Shows("Start"));
		Assert.False(Play.Shows("Cast off"));
		Play.Click("Start");
		Assert.True(Play.Shows("Cast off"));
		Assert.True(Play.Shows("Choose a scenario"));
		Assert.False(GUI.lastFrame.Exists(c => c.text == "Quit"));

		Play.Load(0);
		Play.Click("Quit");
		Assert.True(Host.quitRequested);
	}

	[Fact]
	public void ScenarioThreeShowsItsDescriptionAndScenarioZeroLocksTheOtherTabs()
	{
		// With the harbour mission chosen, clicking Boat stays on the scenario page. Picking River
		// Mouth unlocks the tab.
		Menu("Harbour mission");
		Play.Click("Boat");
		Assert.True(Play.Shows("Choose a scenario"));
		Assert.False(Play.Shows("Choose your boat"));

		Play.Click("River Mouth");
		Assert.True(Play.Shows("River Mouth: a long buoyed fairway"));
		Assert.True(Play.Shows("Szenario_Preview3"));
		Play.Click("Boat");
		Assert.True(Play.Shows("Choose your boat"));
	}

	[Fact]
	public void BoatPageSwitchesBetweenTheTwoBoatsAndTheirDescriptions()
	{
		Menu("Open sea");
		Play.Click("Boat");
		Assert.True(Play.Shows("A small open motor boat"));
		Play.Click("Sailing yacht");
		Assert.True(Play.Shows("A sailing yacht with mainsail"));
		Assert.False(Play.Shows("A small open motor boat"));
		Assert.True(Play.Shows("Yacht_Preview1"));
		Assert.True(Play.Shows("Boat:\nSailing yacht"));
		Play.Click("Motor boat");
		Assert.True(Play.Shows("A small open motor boat"));
		Assert.True(Play.Shows("Boat:\nMotor boat"));
	}

	[Fact]
	public void EachWeatherSliderChangesItsWordAndTheSummary()
	{
		Menu("Open sea");
		Play.Click("Conditions");
		Assert.Equal("Night", Word(0));
		// Slider 0 spans 24 hours, so the fraction 7.5/24 sets 7.5 h and 13.5/24 sets 13.5 h.
		// Slider 2 spans 359 degrees, so 90/359 sets 90 degrees, which shows as "East".
		Play.Slider(0, 7.5f / 24f);
		Assert.Equal("Early morning", Word(0));
		Play.Slider(0, 13.5f / 24f);
		Assert.Equal("Midday", Word(0));
		Assert.Equal("Light", Word(1));
		Play.Slider(1, 0.85f);
		Assert.Equal("Heavy", Word(1));
		Assert.Equal("North", Word(2));
		Play.Slider(2, 90f / 359f);
		Assert.Equal("East", Word(2));
		Play.Slider(3, 3.2f / 7f);
		Assert.Equal("Gentle breeze (3 Bft)", Word(3));
		Assert.Equal("None", Word(4));
		Play.Slider(4, 0.5f);
		Assert.Equal("Moderate", Word(4));
		Play.Slider(5, 0.9f);
		Assert.Equal("Heavy", Word(5));

		// The summary collects the values of all six sliders, for example 13 h from the 13.5 set
		// above.
		string summary = GUI.lastFrame.Find(c => c.text.StartsWith("Scenario:\n")).text;
		foreach (string part in new[] { "Time of day:\n13 h", "Wind direction:\n90.0°", "Wind force:\n3 Bft", "Fog density:\n0.027", "Rain:\n0.5", "Traffic:\n8" })
			Assert.Contains(part, summary);
	}

	[Fact]
	public void ChartClicksDragsAndRightClicksEditTheChainWhichIsSavedAtCastOffAndLoadsAgain()
	{
		Menu("Open sea");
		Play.Click("Waypoints");
		Play.Click("Use waypoints");
		// A marker's rectangle lies 2 px below its click: (700, 600) dragged to (650, 550) gives
		// the rectangle (650, 552, 6, 6).
		Host.Click(597.5f, 448.5f);		// the chart's middle
		Host.Click(500, 290);			// near its top edge
		Host.Click(700, 600);
		Host.Click(600, 700);			// below the chart: no point
		Assert.Equal(3, Markers().Count);
		Host.Drag(700, 600, 650, 550);
		Assert.Contains(new Rect(650, 552, 6, 6), Markers());
		// Button 1, a right click, on the point near the top edge removes it and leaves a chain of
		// two.
		Host.Click(500, 290, 1);
		List<Rect> chain = Markers();
		Assert.Equal(new[] { new Rect(597.5f, 450.5f, 6, 6), new Rect(650, 552, 6, 6) }, chain);

		Play.Click("Cast off");
		Host.Step(3);
		Assert.Single(Directory.GetFiles(Path.Combine(data, "XML"), "*.wpc"));
		// The boat starts on the first waypoint: 177.5 chart pixels in, at 3200 m per 256 pixels.
		Vector3 start = GameObject.FindWithTag("Player").transform.position;
		// 177.5 chart pixels × 3200 m / 256 px = 177.5 × 12.5 = 2218.75 m on both axes.
		Assert.Equal(2218.75f, start.x, 0);
		Assert.Equal(2218.75f, start.z, 0);

		Application.LoadLevel(0);
		Host.Step(2);
		Play.Click("Open sea");
		Play.Click("Waypoints");
		Play.Click("Use waypoints");
		Play.Click("Load a saved course");
		Assert.Empty(Markers());
		// The saved course shows as a selection-grid entry ending with its scenario name.
		DrawnControl saved = GUI.lastFrame.Find(c => c.kind == "SelectionGrid" && c.text.EndsWith("Open sea"));
		Play.Click(saved.text);
		Assert.Equal(chain, Markers());
		// A loaded chain is not saved again.
		Play.Click("Cast off");
		Assert.Single(Directory.GetFiles(Path.Combine(data, "XML"), "*.wpc"));
	}

	// Each trip's route image is as wide as given, which tells the routes apart.
	static void Trip(string folder, string name, string level, string date, string time, string vessel, string evnt, int route)
	{
		// Writes a trip XML with level, departure, vessel and events, plus a route image route
		// pixels wide and 4 high.
		File.WriteAllText(Path.Combine(folder, name + ".xml"), "<Trip><Level Name=\"" + level + "\" Index=\"1\"/><Departure Date=\"" + date + "\" Time=\"" + time
			+ "\"/><Vessel Type=\"" + vessel + "\"/><Events>" + evnt + "</Events></Trip>");
		File.WriteAllBytes(Path.Combine(folder, name + ".png"), new Texture2D(route, 4).EncodeToPNG());
	}

	[Fact]
	public void LogbookListsSelectsMarksAndDeletesTrips()
	{
		string xml = Path.Combine(data, "XML");
		// The test expects event Time 125 to show as "02:05" (125 s = 2 min 5 s), Type 2 as
		// "Collision", and Type 3 as "Berthed".
		Trip(xml, "01052025093000Opensea", "Open sea", "01/05/2025", "9:30", "Motor boat",
			"<Event Time=\"125\" Type=\"2\" detailText=\"Hit the quay\" PosX=\"800\" PosZ=\"1600\"/>", 8);
		Trip(xml, "02062025143000Coastalwaters", "Coastal waters", "02/06/2025", "14:30", "Sailing boat",
			"<Event Time=\"60\" Type=\"3\" detailText=\"At the jetty\" PosX=\"900\" PosZ=\"1700\"/>", 4);
		Play.Load(0);
		Play.Click("Start");
		Play.Click("Logbook");
		Assert.True(Play.Shows("Coastal waters | Open sea"));
		Assert.True(Play.Shows("Sailing yacht"));
		Assert.True(Play.Shows("14:30"));
		Assert.True(Play.Shows("01:00"));
		Assert.True(Play.Shows("Berthed"));

		Play.Click("Open sea");			// selects and marks it
		Assert.True(Play.Shows("Motor boat"));
		Assert.True(Play.Shows("09:30"));
		Assert.True(Play.Shows("02:05"));
		Assert.True(Play.Shows("Collision"));
		Play.Click("Delete");
		Assert.Empty(Host.exceptions);
		// Delete must remove both the .xml and the .png of the marked trip and leave the other
		// pair.
		Assert.Equal(new[] { "02062025143000Coastalwaters.png", "02062025143000Coastalwaters.xml" },
			Directory.GetFiles(xml, "0*").Select(Path.GetFileName).OrderBy(f => f));
		Assert.False(Play.Shows("No trips saved yet."));
		Host.Step(1);		// the trip left shows its own route, not the deleted one's
		object intro = GameObject.Find("GUIObject").GetComponent(typeof(IntroGUI));
		// The route texture must be 4 px wide, the width of the remaining trip's image, not 8 from
		// the deleted one.
		Assert.Equal(4, ((Texture2D)typeof(IntroGUI).GetField("routeTexture", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(intro)).width);

		Play.Click("Select all");
		Play.Click("Delete");
		Host.Step(1);
		Assert.Empty(Directory.GetFiles(xml, "0*"));
		Assert.True(Play.Shows("No trips saved yet."));
	}

	[Fact]
	public void CastOffShowsTheLoadingScreenAndLoadsTheScenarioWithTheChosenValuesAndBackReturnsToTheStartMenu()
	{
		Play.Load(0);
		Play.Click("Start");
		Play.Click("Back");
		Assert.True(Play.Shows("Quit"));
		Assert.False(Play.Shows("Cast off"));
		Play.Click("Start");
		Play.Click("Coastal waters");
		Play.Click("Boat");
		Play.Click("Sailing yacht");
		Play.Click("Conditions");
		Play.Slider(0, 13.5f / 24f);

		// The mouse is held down on Cast off for one frame so the loading screen can be seen.
		// Releasing it then loads level 3.
		Rect r = GUI.lastFrame.Find(c => c.text == "Cast off").rect;
		Input.SetMousePosition(r.x + r.width / 2f, r.y + r.height / 2f);
		Input.SetMouseButton(0, true);
		Host.Step(1);
		Assert.True(Play.Shows("LoadingScreen"));
		Input.SetMouseButton(0, false);
		Host.Step(1);
		Assert.Equal(3, Application.loadedLevel);
		Values2Pass v = ((LoadingScreenBehaviour)GameObject.Find("LoadingObject").GetComponent(typeof(LoadingScreenBehaviour))).valpass;
		// Coastal waters is expected as level index 2, and the yacht as Segler.
		Assert.Equal(2, v.selectedLevelIndex);
		Assert.Equal(PlayershipType.Segler, v.shipType);
		Assert.Equal(13.5f, v.dayTime, 1);
		Assert.Empty(v.waypoints);		// the slider clicks lay over the chart's place, but only its page adds points
	}
}
