// Jobs 17-19 through the start program's scenes: the waypoint course, the three missions, the rules of the water.
// The boat is moved by setting its position.
using System.Collections;
using System.Reflection;
using UnityEngine;
using Xunit;

public class CourseAndMissionTests
{
	/// <summary>
	/// Each of these properties looks its object up again on every read, so they still find the
	/// current objects after Restart, Repeat or a new level.
	/// </summary>
	static GameObject Boat { get { return GameObject.FindWithTag("Player"); } }
	static Transform Marker { get { return GameObject.Find("RootObject").transform.Find("Checkpoint"); } }
	static PlayStateGUI PSGUI { get { return (PlayStateGUI)GameObject.Find("RootObject").GetComponent(typeof(PlayStateGUI)); } }
	static Mission Mission { get { return (Mission)GameObject.FindWithTag("MissionObject").GetComponent(typeof(Mission)); } }

	/// <summary>
	/// Keeps only x and z of p and always puts the boat at height 10. It then runs the given frames
	/// so triggers and scripts react; a count of 0 leaves the stepping to the caller, as the
	/// speed-zone loops do.
	/// </summary>
	static void MoveBoat(Vector3 p, int frames = 2)
	{
		Boat.transform.position = new Vector3(p.x, 10f, p.z);
		Host.Step(frames);
	}

	/// <summary>
	/// Checks only x and z, each within 0.5 m. Height is ignored because MoveBoat sets it.
	/// </summary>
	static void AssertAt(Vector3 expected, Transform t)
	{
		Assert.True(Mathf.Abs(t.position.x - expected.x) < 0.5f && Mathf.Abs(t.position.z - expected.z) < 0.5f, t.name + " at " + t.position + ", not " + expected);
	}

	/// <summary>Whether the trip (what a saved trip's logbook holds) has an event of this type whose text starts so.</summary>
	static bool Logged(LogEventType type, string text)
	{
		// Reads the private currentTrip field by reflection, then the public Events field of its
		// type as an ArrayList. Matching by prefix lets a caller give "00:00:" without the exact
		// seconds. An empty text matches any event of that type.
		object trip = typeof(PlayStateGUI).GetField("currentTrip", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(PSGUI);
		foreach (EventMessage e in (ArrayList)trip.GetType().GetField("Events").GetValue(trip))
			if (e.Type == type && e.DetailMessage.StartsWith(text)) return true;
		return false;
	}

	/// <summary>Level 1 from the menu with the given mission.</summary>
	static void CastOffMission(string type)
	{
		// The mission type is static, so the finally block sets it back to "BerthMission" even
		// when CastOff fails. Later tests then start from that value.
		Scenes.MissionType = type;
		try { Play.CastOff("Harbour mission"); }
		finally { Scenes.MissionType = "BerthMission"; }
	}

	/// <summary>Waypoint i of the chain the menu handed over.</summary>
	static Vector3 Waypoint(int i)
	{
		// The waypoints element type is reached only through its Pos field, by reflection.
		object wp = ((LoadingScreenBehaviour)GameObject.Find("LoadingObject").GetComponent(typeof(LoadingScreenBehaviour))).valpass.waypoints[i];
		return (Vector3)wp.GetType().GetField("Pos").GetValue(wp);
	}

	/// <summary>Into checkpoint i's box from 12 m south, short of the marker's box at its middle.</summary>
	static void PassCheckpoint(int i)
	{
		MoveBoat(Mission.Checkpoints[i].transform.position + new Vector3(0f, 0f, -12f));
	}

	/// <summary>
	/// Passes when the last frame drew the GUI text stored under this index.
	/// </summary>
	static bool Briefing(int index) { return Play.Shows(PSGUI.getGUIText(index)); }

	[Fact]
	public void WaypointCourseFromTheChartStartsOnPointZeroLogsEachPassShowsTheTimeAndRepeats()
	{
		// TempData comes first so the chain saved at cast off goes into the temporary folder.
		Play.TempData();
		Play.Load(0);
		Play.Click("Start");
		Play.Click("Open sea");
		Play.Click("Waypoints");
		Play.Click("Use waypoints");
		// Three chart clicks make a chain of three waypoints. After cast off the boat lies on
		// waypoint 0 and the marker on waypoint 1.
		Host.Click(548, 400);
		Host.Click(560, 410);
		Host.Click(572, 420);
		Play.Click("Cast off");
		Host.Step(2);
		Vector3 wp0 = Waypoint(0), wp1 = Waypoint(1), wp2 = Waypoint(2);
		AssertAt(wp0, Boat.transform);
		AssertAt(wp1, Marker);
		Assert.NotEqual(Color.red, Marker.renderer.material.color);

		MoveBoat(wp1);
		Assert.True(Play.Shows("Checkpoint 1 passed"));
		// The prefix "00:00:" means the pass was logged within the first minute of the course.
		Assert.True(Logged(LogEventType.PassedCheckpoint, "Checkpoint 1 passed 00:00:"));
		AssertAt(wp2, Marker);
		Assert.Equal(Color.red, Marker.renderer.material.color);

		MoveBoat(wp2);
		Assert.True(Play.Shows("Course completed"));
		Assert.True(Play.Shows("Your time: 00:00:"));
		Assert.False(Marker.gameObject.active);

		// Repeat must put the boat back on waypoint 0 and reactivate the marker on waypoint 1,
		// shown and not yet red.
		Play.Click("Repeat");
		Host.Step(1);
		Assert.False(Play.Shows("Course completed"));
		AssertAt(wp0, Boat.transform);
		AssertAt(wp1, Marker);
		Assert.True(Marker.gameObject.active && Marker.renderer.enabled);
		Assert.NotEqual(Color.red, Marker.renderer.material.color);
		MoveBoat(wp1);
		Assert.True(Play.Shows("Checkpoint 1 passed"));
		// Host.exceptions collects what frames threw, so an empty list means no frame failed.
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void BerthMissionBriefsEachCheckpointAdvancesOncePerPassAndEndsBerthedWithFendersOut()
	{
		CastOffMission("BerthMission");
		Assert.NotNull(Boat.GetComponent(typeof(MotorBoat)));
		Assert.True(Play.Shows("Wind direction: 130.0°"));
		Assert.True(Briefing(96));
		AssertAt(Mission.Checkpoints[1].transform.position, Marker);
		// For checkpoints 1 to 6 the boat enters each box and then moves to its centre. The
		// briefing and marker must step only to i + 1, so the second position in the same
		// checkpoint must not advance them again.
		for (int i = 1; i < 7; i++)
		{
			PassCheckpoint(i);
			MoveBoat(Mission.Checkpoints[i].transform.position);
			Assert.True(Briefing(Mission.MessageIndices[i + 1]), "after checkpoint " + i);
			AssertAt(Mission.Checkpoints[i + 1].transform.position, Marker);
		}
		Transform arrow = Boat.transform.Find("PlayerCamera/CheckpointArrow");
		// A dot product above 0.999 puts the arrow within about 2.6 degrees of the marker.
		Assert.True(Vector3.Dot(arrow.forward, (Marker.position - arrow.position).normalized) > 0.999f, "the arrow should face the marker");
		// The berth step: the marker is hidden and passing checkpoint 7 changes nothing.
		Assert.False(Marker.renderer.enabled);
		MoveBoat(Mission.Checkpoints[7].transform.position);
		Assert.True(Briefing(102));

		// At the berthing position, putting out fenders leaves briefing 102; the berth click then
		// switches it to 85.
		MoveBoat(new Vector3(1600f, 10f, 1600f));
		Boat.transform.rotation = Quaternion.identity;
		Play.Click("Fenders and berthing");
		Play.Click("Put out fenders");
		Host.Step(2);
		Assert.True(Briefing(102));
		Play.Click("Berth / cast off");
		Host.Step(1);
		Assert.True(Briefing(85));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void BuoyMissionReleasesTheFreighterOnThrottleAndTheFerryTenSecondsLaterClosesByErrorsAndRestarts()
	{
		CastOffMission("BuoyMission");
		Assert.NotNull(Boat.GetComponent(typeof(MotorBoat)));
		Assert.True(Briefing(103));
		AIAgent_Pedestrian freighter = (AIAgent_Pedestrian)GameObject.Find("FrachterPrefab").GetComponent(typeof(AIAgent_Pedestrian));
		AIAgent_Pedestrian ferry = (AIAgent_Pedestrian)GameObject.Find("Ferry").GetComponent(typeof(AIAgent_Pedestrian));
		Assert.False(freighter.enabled);

		Host.HoldKey("up", 2);
		Host.Step(1);
		Assert.True(freighter.enabled);
		Assert.Null(freighter.GetComponent(typeof(Buoy)));
		Assert.False(ferry.enabled);
		// 19 frames of 0.5 s make 9.5 s, just short of the ferry's ten seconds. The 30 frames of
		// 0.02 s after them add 0.6 s, which passes ten. The finally block restores the default
		// frame time for later code.
		Host.frameTime = 0.5f;
		try { Host.Step(19); } finally { Host.frameTime = 0.02f; }
		Assert.False(ferry.enabled);
		Host.Step(30);
		Assert.True(ferry.enabled);
		Assert.Null(ferry.GetComponent(typeof(Buoy)));

		for (int i = 1; i < 6; i++) PassCheckpoint(i);
		Assert.True(Briefing(85));
		// x = 90 lies on the west shore's land, which reaches x = 100.
		MoveBoat(new Vector3(90f, 10f, 1600f));
		Assert.True(Play.Shows("Run aground!"));
		Assert.True(Briefing(114));

		// The finished mission restarted from the pause menu: boat on the start point, marker and arrow on checkpoint 1.
		Host.HoldKey("escape", 1);
		Host.Step(1);
		Play.Click("Restart");
		Host.Step(1);
		AssertAt(Mission.transform.Find("StartPoint").position, Boat.transform);
		AssertAt(Mission.Checkpoints[1].transform.position, Marker);
		Assert.True(Boat.transform.Find("PlayerCamera/CheckpointArrow").renderer.enabled, "the arrow should show again");
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void SegelMissionSetsTheYachtAndWindAndReleasesTheFishingBoatAtCheckpointTwo()
	{
		CastOffMission("SegelMission");
		Assert.NotNull(Boat.GetComponent(typeof(SailBoat)));
		Assert.True(Play.Shows("Wind direction: 130.0°"));
		Assert.Equal(4f, ((Player)GameObject.Find("PlayerObject").GetComponent(typeof(Player))).currentWindpower);
		Assert.True(Briefing(86));
		AIAgent_Pedestrian fisher = (AIAgent_Pedestrian)GameObject.Find("FischerPrefab").GetComponent(typeof(AIAgent_Pedestrian));
		Assert.False(fisher.enabled);
		// Passing checkpoint 1 switches the briefing from 86 to 87 and enables the fishing boat's
		// agent, with no Buoy component added.
		PassCheckpoint(1);
		Assert.True(Briefing(87));
		Assert.True(fisher.enabled);
		Assert.Null(fisher.GetComponent(typeof(Buoy)));
		Host.Step(2);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void SpeedZoneBuoyGateLevelLimitCourseChangeAndGroundingAreLogged()
	{
		Play.CastOff("Open sea");
		Rigidbody body = Boat.rigidbody;
		Vector3 zone = new Vector3(1600f, 10f, 1800f), outside = new Vector3(1600f, 10f, 1650f);
		// Heading 90 - yaw: 5 degrees, within 10 of the start value 0, so the first course check (t = 3) logs nothing.
		Boat.transform.rotation = Quaternion.Euler(0f, 85f, 0f);
		// Speed checks at t = 1, 3, 5: fast inside, fast outside, slow inside.
		MoveBoat(zone, 0);
		// The velocity is set again each frame because physics changes it between steps. The loop
		// stops just past t = 1, the first speed check.
		while (Time.timeSinceLevelLoad < 1.1f) { body.velocity = Boat.transform.forward * 5f; Host.Step(1); }
		Assert.True(Play.Shows("Speed limit exceeded!"));
		Assert.True(Logged(LogEventType.VelocityRestriction, "Speed limit exceeded!"));
		MoveBoat(outside, 0);
		while (Time.timeSinceLevelLoad < 3.1f) { body.velocity = Boat.transform.forward * 5f; Host.Step(1); }
		MoveBoat(zone, 0);
		while (Time.timeSinceLevelLoad < 5.1f) { body.velocity = Vector3.zero; Host.Step(1); }
		// Only the fast pass inside the zone at t = 1 counts as an error. The fast run outside at
		// t = 3 and the slow one inside at t = 5 add nothing.
		Assert.Equal(1, PSGUI.getErrorCount());
		// With an empty prefix this checks that no course-change event was logged at all.
		Assert.False(Logged(LogEventType.ChangeCourse, ""));

		// 25 degrees at t = 8: 20 off the last check.
		Boat.transform.rotation = Quaternion.Euler(0f, 65f, 0f);
		MoveBoat(new Vector3(1600f, 10f, 2000f));
		Assert.True(Play.Shows("Buoy passed on the wrong side!"));
		Assert.True(Logged(LogEventType.BuoyError, "Buoy passed on the wrong side!"));
		MoveBoat(new Vector3(3145f, 10f, 1600f));
		Assert.True(Play.Shows("Edge of the sailing area!"));
		MoveBoat(new Vector3(90f, 10f, 1600f));
		Assert.True(Play.Shows("Run aground!"));
		while (Time.timeSinceLevelLoad < 8.1f) Host.Step(1);
		Assert.True(Logged(LogEventType.ChangeCourse, "Course changed to 25°"));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void TheLevelLimitStopsABoatDrivenAtIt()
	{
		Play.CastOff("Open sea");
		MoveBoat(new Vector3(1600f, 10f, 3100f));
		// Starting 40 m short of z = 3140, 1000 frames of throttle must leave the boat still
		// inside that range, so the limit held it.
		Host.HoldKey("up", 1000);
		Assert.InRange(Boat.transform.position.z, 3100f, 3140f);
		Assert.True(Play.Shows("Edge of the sailing area!"));
		Assert.Empty(Host.exceptions);
	}
}
