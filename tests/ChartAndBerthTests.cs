// Jobs 15 and 16 in the start program's level scene: the berthing panel with the fenders at the harbour's quay
// (the boat starts port side to it), and the chart window with its map camera, radar and route trail.
using System.Reflection;
using UnityEngine;
using Xunit;

public class ChartAndBerthTests
{
	static GameObject boat;

	static void Place(Vector3 position, float heading)
	{
		boat.transform.position = position;
		boat.transform.rotation = Quaternion.Euler(0f, heading, 0f);
		boat.rigidbody.velocity = boat.rigidbody.angularVelocity = Vector3.zero;
	}

	static LineRenderer Rope(string point) { return (LineRenderer)boat.transform.Find("AnlegePunkte/" + point).renderer; }

	[Fact]
	public void FendersAndAlongsideBerthAtTheQuayCastOffAndSailAway()
	{
		Play.Load(2);
		boat = GameObject.FindWithTag("Player");
		Play.Click("Fenders and berthing");
		Component[] fenders = boat.transform.Find("Fenders").GetComponentsInChildren(typeof(FenderBehaviour));
		Assert.Equal(4, fenders.Length);
		Play.Click("Put out fenders");
		foreach (Component f in fenders) Assert.True(f.renderer.enabled && f.collider is CapsuleCollider);
		Play.Click("Take in fenders");
		foreach (Component f in fenders) Assert.True(!f.renderer.enabled && f.collider == null);

		Assert.True(Play.Shows("Alongside, port side to"));
		Play.Click("Berth / cast off");
		SpringJoint spring = (SpringJoint)boat.GetComponent(typeof(SpringJoint));
		Assert.Equal(new Vector3(-20f, 0f, 0f), spring.anchor);
		Assert.Equal(new Vector3(-10000f, 0f, 0f), ((ConstantForce)boat.GetComponent(typeof(ConstantForce))).relativeForce);
		Host.Step(50);
		Assert.InRange(boat.transform.position.x, 1598.5f, 1599.8f);	// pushed to port against the spring, and held
		LineRenderer rope = Rope("AnlegePunkt_Bb_Vor");
		Assert.Equal(rope.transform.position, rope.positions[0]);
		Assert.Equal(1597f, rope.positions[1].x);	// to a mooring point on the quay

		Play.Click("Berth / cast off");
		Assert.Null(boat.GetComponent(typeof(SpringJoint)));
		Assert.Null(boat.GetComponent(typeof(ConstantForce)));
		Assert.Equal(Vector3.zero, rope.positions[1]);

		Place(new Vector3(1630f, 10.5f, 1600f), 0f);
		Host.Step(26);	// the next reach check, half a second later
		Assert.True(Play.Shows("No berth within reach"));
		Play.Click("Berth / cast off");
		Assert.Null(boat.GetComponent(typeof(SpringJoint)));

		Place(new Vector3(1600f, 10.5f, 1600f), 0f);
		Host.Step(32);	// in reach from the next check to the frame of the one after it
		Assert.True(Play.Shows("Alongside, port side to"));
		Place(new Vector3(1630f, 10.5f, 1600f), 0f);
		Play.Click("Berth / cast off");	// pressed as that check drops the points: no side the frame after
		Host.Step(1);
		Assert.Empty(Host.exceptions);
		Assert.Equal(Vector3.zero, rope.positions[1]);	// no rope drawn to the last berth's mooring point
	}

	[Fact]
	public void StarboardSideToPushesToStarboardAndBowToIgnoresSteering()
	{
		Play.Load(2);
		boat = GameObject.FindWithTag("Player");
		FieldInfo ignoreSteer = typeof(MotorBoat).GetField("_ignoreSteer", BindingFlags.NonPublic | BindingFlags.Instance);
		MotorBoat motor = (MotorBoat)boat.GetComponent(typeof(MotorBoat));
		Place(new Vector3(1600f, 10.5f, 1600.5f), 180f);
		Play.Click("Fenders and berthing");
		Host.Step(2);
		Assert.True(Play.Shows("Alongside, starboard side to"));
		Play.Click("Berth / cast off");
		Assert.Equal(new Vector3(20f, 0f, 0f), ((SpringJoint)boat.GetComponent(typeof(SpringJoint))).anchor);
		Assert.Equal(new Vector3(10000f, 0f, 0f), ((ConstantForce)boat.GetComponent(typeof(ConstantForce))).relativeForce);
		Assert.False((bool)ignoreSteer.GetValue(motor));
		Play.Click("Berth / cast off");

		Play.Click("Fenders and berthing");
		Place(new Vector3(1600.8f, 10.5f, 1600.5f), 270f);
		Play.Click("Fenders and berthing");
		Host.Step(2);
		Assert.True(Play.Shows("Bow to the berth"));
		Play.Click("Berth / cast off");
		SpringJoint spring = (SpringJoint)boat.GetComponent(typeof(SpringJoint));
		Assert.Equal(Vector3.zero, spring.anchor);
		Assert.Equal(6000f, spring.spring);
		Assert.Null(boat.GetComponent(typeof(ConstantForce)));
		Assert.True((bool)ignoreSteer.GetValue(motor));
		int ropes = 0;
		foreach (string point in new[] { "Bb_Vor", "Stb_Vor", "Bb_Ach", "Stb_Ach" })
			if (Rope("AnlegePunkt_" + point).positions[1] != Vector3.zero) ropes++;
		Assert.Equal(3, ropes);	// one from each of the three ship points nearest a mooring point
		Play.Click("Berth / cast off");
		Assert.False((bool)ignoreSteer.GetValue(motor));
		Assert.Null(boat.GetComponent(typeof(SpringJoint)));
	}

	[Fact]
	public void ChartWindowZoomsTurnsNorthUpSweepsTheRadarAndTracesTheRoute()
	{
		Play.Load(2);
		boat = GameObject.FindWithTag("Player");
		Texture2D route = ((PlayStateGUI)GameObject.Find("RootObject").GetComponent(typeof(PlayStateGUI))).RouteTexture;
		Assert.Equal(Color.red, route.GetPixel(511, 511));	// (1600, 1600) on the 1024 px trail of the 3200 m world
		Place(new Vector3(1600f, 10.5f, 1700f), 0f);
		GameObject target = new GameObject("RadarTarget");	// 50 m to starboard
		target.transform.position = new Vector3(1650f, 12f, 1700f);
		((BoxCollider)target.AddComponent(typeof(BoxCollider))).size = new Vector3(4f, 24f, 4f);

		Play.Click("Sea chart");
		Camera map = GameObject.Find("MapCamera").camera;
		Assert.True(map.enabled);
		Assert.True(Vector3.Dot(map.transform.up, boat.transform.forward) > 0.99f);	// course up
		Play.Click("Zoom in");
		Assert.Equal(250f, map.orthographicSize);
		Play.Click("Zoom out");
		Assert.Equal(300f, map.orthographicSize);
		Play.Click("Enlarge / reduce chart");
		Assert.Equal(522f, GUI.lastFrame.Find(c => c.kind == "Window" && c.text == "Sea chart").rect.width);
		Play.Click("North up / course up");
		Assert.True(Vector3.Dot(map.transform.up, Vector3.left) > 0.99f);	// north (-x) up
		Assert.True(Play.Shows("ChartWindrose"));

		Play.Click("Radar on / off");
		RadarBehaviour radar = (RadarBehaviour)boat.GetComponent(typeof(RadarBehaviour));
		Host.Step(15);	// about 7 degrees a frame: past the target at 90 degrees
		Assert.True(Play.Shows("radarHits"));
		Assert.Equal(Color.green, radar.radarHits.GetPixel(167, 127));
		Host.Step(38);	// past 360: the hits are wiped and the sweep starts again
		Assert.InRange(radar.lastRotationDegree, 1, 85);
		Assert.Equal(new Color(0.2f, 0.2f, 0.2f, 1f), radar.radarHits.GetPixel(167, 127));
		Assert.Equal(Color.red, route.GetPixel(543, 511));	// the dot a second later, where the boat is now
	}
}
