/*
 * Drives a cast-off level through its HUD labels, logbook, pause menu and conditions window. Each
 * test reads the drawn text from GUI.lastFrame and calls the level's PlayStateGUI directly. Label
 * finds a label by its prefix and returns the rest of its text. Number parses the first word of
 * that rest after dropping a trailing degree sign, so a rest of "12.5° N" gives 12.5.
 */
using System.IO;
using UnityEngine;
using Xunit;

// Jobs 8, 9, 10: the level's HUD and logbook, pause, restart, quit and save, the conditions window.
public class LevelTests
{
	static string Label(string start)
	{
		// Find returns null when no label matches, so the assert reports the missing prefix
		// instead of failing later on a null.
		DrawnControl c = GUI.lastFrame.Find(d => d.kind == "Label" && d.text.StartsWith(start));
		Assert.True(c != null, "no label " + start);
		return c.text.Substring(start.Length);
	}

	/// <summary>
	/// float.Parse uses the thread's culture, which Play.Load sets to invariant, so a decimal point
	/// always parses.
	/// </summary>
	static float Number(string start) { return float.Parse(Label(start).Split(' ')[0].TrimEnd('°')); }

	static PlayStateGUI Gui() { return (PlayStateGUI)GameObject.Find("RootObject").GetComponent(typeof(PlayStateGUI)); }

	[Fact]
	public void HudShowsTheTripAndTheLogbookKeepsTheLastFiveMessages()
	{
		Play.CastOff("Open sea");
		foreach (string s in new[] { "Heading: ", "Depth (m): ", "Wind direction: ", "Time: ", "Scenario: " }) Label(s);
		Assert.Equal(0f, Number("Speed: "));
		Host.HoldKey("up", 600);
		Assert.True(Number("Speed: ") > 3f, "holding up should speed the boat up");
		Assert.True(Number("Distance: ") > 0f, "the distance should grow");

		// Seven messages are logged, but the logbook keeps only the last five: 3 to 7 show and 2
		// does not.
		for (int i = 1; i <= 7; i++) Gui().LogMessage("message " + i);
		Play.Click("Logbook");
		Assert.True(Play.Shows("message 3") && Play.Shows("message 7"));
		Assert.False(Play.Shows("message 2"));
	}

	[Fact]
	public void PauseResumeRestartAndQuitAndSaveWriteTheTripForTheLogbook()
	{
		string data = Play.TempData();
		Play.CastOff("Harbour mission");
		Host.HoldKey("up", 400);
		Host.Step(100);
		Assert.True(Number("Distance: ") > 0f);

		Host.HoldKey("escape", 1);
		Host.Step(1);
		// Pausing must bring the time scale below 0.001, and Resume must put it back to exactly 1.
		Assert.True(Time.timeScale < 0.001f, "pause should nearly stop the time");
		Play.Click("Resume");
		Host.Step(1);
		Assert.Equal(1f, Time.timeScale);

		Host.HoldKey("escape", 1);
		Host.Step(1);
		Play.Click("Restart");
		Host.Step(1);
		Assert.Equal(0f, Number("Distance: "));

		Host.Step(300);
		// For 300 frames after Restart the distance must stay under 0.005, so the jump back to the
		// start point adds no distance.
		Assert.True(Number("Distance: ") < 0.005f, "the jump back to the start is no distance");
		Host.HoldKey("escape", 1);
		Host.Step(1);
		Play.Click("Quit and save");
		Host.Step(3);
		Assert.Equal(0, Application.loadedLevel);
		// Quit and save must write exactly one .xml trip into the temporary XML folder, plus a
		// .png with the same name.
		string[] trips = Directory.GetFiles(Path.Combine(data, "XML"), "*.xml");
		Assert.Single(trips);
		Assert.True(File.Exists(trips[0].Replace(".xml", ".png")));

		Play.Click("Logbook");
		Assert.True(Play.Shows("Harbour mission"));
		Assert.True(Play.Shows("Course change") && Play.Shows("Trip ended"));
	}

	[Fact]
	public void ConditionsWindowDrivesWavesWindAndRainSoundsAndIsBarredInMissions()
	{
		Play.CastOff("Open sea");
		Play.Click("Conditions");
		WaterObjectAquatica water = (WaterObjectAquatica)GameObject.Find("WaterObject").GetComponent(typeof(WaterObjectAquatica));
		AudioSource wind = GameObject.Find("WindSoundSource").audio, rain = GameObject.Find("RainSoundSource").audio;
		// The time of day and the rain emitter: WeatherTests.

		Play.Slider(1, 5.2f / 7f);	// wind force 5: waves 1.5, the middle wind sound
		Host.Step(2);
		Assert.Equal(1.5f, water.waveHeight);
		Assert.Equal("wind1", wind.clip.name);
		Assert.True(wind.isPlaying, "the wind sound should start again after calm");

		Play.Slider(3, 0.8f);	// heavy rain
		Host.Step(2);
		Assert.Equal("rain1", rain.clip.name);
		Assert.True(rain.isPlaying);

		// In the harbour mission the Conditions window must not open; some other window opens in
		// its place.
		Play.CastOff("Harbour mission");
		Play.Click("Conditions");
		Assert.False(GUI.lastFrame.Exists(c => c.kind == "Window" && c.text == "Conditions"));
		Assert.True(GUI.lastFrame.Exists(c => c.kind == "Window"), "the not-available notice should open");
	}
}
