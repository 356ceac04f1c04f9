// Jobs 12, 13 and 14: the motor boat, the sailing yacht and the views, on the start program's level scenes.
// The boats move only by their own buoyancy, drag, propeller and sail forces on the stand-in rigidbody.
using UnityEngine;
using Xunit;

public class BoatTests
{
	static GameObject Boat { get { return GameObject.FindWithTag("Player"); } }
	static Player Player { get { return (Player)GameObject.Find("PlayerObject").GetComponent(typeof(Player)); } }

	/// <summary>The knots the HUD shows.</summary>
	static float Knots()
	{
		string s = GUI.lastFrame.Find(c => c.text != null && c.text.StartsWith("Speed: ")).text;
		return float.Parse(s.Substring(7, s.Length - 10), System.Globalization.CultureInfo.InvariantCulture);
	}

	/// <summary>Clicks the n-th horizontal slider drawn last frame at a fraction of its length.</summary>
	static void Slide(int n, float fraction)
	{
		Rect r = GUI.lastFrame.FindAll(c => c.kind == "HorizontalSlider")[n].rect;
		Host.Click(r.x + r.width * fraction, r.y + r.height / 2f);
	}

	/// <summary>Where a part of the boat shows on the screen, in GUI coordinates.</summary>
	static Vector2 OnScreen(string part)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(Boat.transform.Find(part).position);
		return new Vector2(p.x, Screen.height - p.y);
	}

	/// <summary>From the menu: Open sea with the boat and the wind force picked, then the level's first frames.</summary>
	static void Level(string boat, float windFraction, int frames)
	{
		Play.Load(0);
		Play.Click("Start");
		Play.Click("Open sea");
		Play.Click("Boat");
		Play.Click(boat);
		Play.Click("Conditions");
		Slide(3, windFraction);
		Play.Click("Cast off");
		Host.Step(frames);
	}

	[Fact]
	public void MotorBoatFloatsAndAnswersKeysLeverWheelSlidersAndLogsACollision()
	{
		Level("Motor boat", 0.5f, 80);
		Vector3 rest = Boat.transform.position;
		Assert.InRange(rest.y, 9.5f, 11.5f);
		Assert.True(Quaternion.Angle(Boat.transform.rotation, Quaternion.Euler(0f, Boat.transform.eulerAngles.y, 0f)) < 5f);
		Assert.True(Knots() < 0.5f);

		Host.HoldKey("up", 45);
		Assert.True(Player.throttleFactor > 0.9f);
		Host.Step(60);
		Assert.True(Knots() > 3f, "speed " + Knots());
		Vector3 run = Boat.transform.position - rest;
		Assert.True(run.z > 1f && Mathf.Abs(run.x) < 0.2f, "run " + run);
		float heading = Boat.transform.eulerAngles.y;
		Host.HoldKey("right", 50);
		Host.Step(60);
		Assert.True(Player.steerFactor > 0.4f);
		Assert.InRange((Boat.transform.eulerAngles.y - heading + 360f) % 360f, 2f, 90f);
		Host.HoldKey("space", 1);
		Assert.Equal(0f, Player.steerFactor);

		// Running into a pier logs a collision and plays a crash sound.
		Host.Build(() => ((BoxCollider)new GameObject("Pier").AddComponent(typeof(BoxCollider))).size = new Vector3(20f, 10f, 2f));
		GameObject.Find("Pier").transform.position = Boat.transform.position + Boat.transform.forward * 6f;
		float knots = Knots();
		Host.Step(50);
		Play.Click("Logbook");
		Assert.True(Play.Shows("Collision!"), "at " + knots + " kn");
		Assert.Single(GameObject.Find("CrashSoundObject(Clone)").audio.oneShots);
		Object.Destroy(GameObject.Find("Pier"));
		Host.HoldKey("left ctrl", 1);
		Assert.Equal(0f, Player.throttleFactor);

		// The lever follows the mouse up, the wheel follows it to the right.
		Vector2 lever = OnScreen("Bert450_Throttle");
		Host.Drag(lever.x, lever.y, lever.x, lever.y - 60f);
		Assert.InRange(Player.throttleFactor, 0.7f, 1f);
		Vector2 wheel = OnScreen("Bert450_Lenker");
		Host.Drag(wheel.x, wheel.y, wheel.x + 100f, wheel.y);
		Assert.InRange(Player.steerFactor, 0.2f, 0.4f);

		// In the helicopter view the throttle slider (full at the top) and the rudder slider steer.
		Host.HoldKey("2", 1);
		Host.Click(Screen.width - 45f, Screen.height / 2f - 190f + 381f * 0.75f);
		Assert.InRange(Player.throttleFactor, -0.55f, -0.45f);
		Host.Click(Screen.width / 2f - 229f + 457f * 0.25f, Screen.height - 103f);
		Assert.InRange(Player.steerFactor, -0.55f, -0.45f);

		// On the west shore it runs aground.
		Boat.transform.position = new Vector3(50f, 10f, 1600f);
		Host.Step(2);
		Assert.True(Play.Shows("Run aground!"));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void YachtTrimSetsTheSailDriveAndTheEngineSwitchStartsTheEngine()
	{
		// Wind force 4 from 0 degrees: the yacht starts on a beam reach with its sails furled.
		Level("Sailing yacht", 4f / 7f, 20);
		SailBoat yacht = (SailBoat)Boat.GetComponent(typeof(SailBoat));
		Play.Click("Sail trim");
		Assert.True(Play.Shows("Foresail size: 0.0"));
		Slide(0, 0.99f);
		Slide(2, 0.99f);
		Host.Step(100);
		Assert.InRange(Player.currentforeSailSize, 0.95f, 1f);
		Assert.InRange(Boat.transform.Find("GrossSegel").localScale.x, 0.95f, 1f);
		float sailing = Knots();
		Assert.True(sailing > 2.5f, "under sail " + sailing);

		// Sails eased right out (foresail 60, mainsail 80 degrees) lose their drive.
		Slide(1, 0.99f);
		Slide(3, 0.99f);
		Host.Step(100);
		float eased = Knots();
		Assert.True(eased < sailing - 0.5f, "eased " + eased + " from " + sailing);

		// The switch by the wheel starts the engine; with the throttle up it drives the yacht on.
		Vector2 engineSwitch = OnScreen("MotorSwitch");
		Host.Click(engineSwitch.x, engineSwitch.y);
		Assert.True(yacht.isMotorOn && yacht.MotorSource.isPlaying);
		Assert.True(Play.Shows("Engine off"));
		Host.HoldKey("up", 10);
		Host.Step(80);
		Assert.True(Knots() > eased + 2f, "engine " + Knots());
		Play.Click("Engine off");
		Assert.False(yacht.isMotorOn);

		// Head to wind (wind from 90 degrees, set on the LoadingObject the menu makes) the sails do not drive it.
		Play.Load(0);
		Play.Click("Start");
		GameObject lo = GameObject.Find("LoadingObject");
		Values2Pass values = ((LoadingScreenBehaviour)lo.GetComponent(typeof(LoadingScreenBehaviour))).valpass;
		values.shipType = PlayershipType.Segler;
		values.windPower = 4f;
		values.windDirection = 90f;
		Host.LoadScene(2);
		Host.Step(20);
		Play.Click("Sail trim");
		Slide(0, 0.99f);
		Slide(2, 0.99f);
		Host.Step(150);
		Assert.True(Knots() < 0.5f, "head to wind " + Knots());

		// Luffing, the mainsail's morpher runs through its stages and back; where it turns, the sail keeps its shape.
		MeshMorpher morpher = (MeshMorpher)Boat.transform.Find("GrossSegel").GetComponent(typeof(MeshMorpher));
		Mesh sail = Boat.transform.Find("GrossSegel").GetComponent<MeshFilter>().mesh;
		int turns = 0;
		for (int i = 0; i < 120; i++)
		{
			bool forward = morpher.animateForward;
			float x = sail.vertices[0].x;
			Host.Step(1);
			if (morpher.animateForward == forward) continue;
			turns++;
			Assert.InRange(sail.vertices[0].x - x, -0.05f, 0.05f);
		}
		Assert.True(turns >= 2);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void KeysAndViewsPanelSwitchCockpitHelicopterAndBinoculars()
	{
		Level("Motor boat", 0f, 5);
		Transform boat = Boat.transform;
		Host.HoldKey("2", 1);
		Host.Step(1);
		Assert.Equal(PlayerViews.Helicopter, Player.currentView);
		Assert.Same(boat, Camera.main.transform.parent);
		Assert.InRange(Vector3.Distance(Camera.main.transform.position, boat.position), 19f, 21f);
		Assert.Contains(GUI.lastFrame, c => c.kind == "VerticalSlider");
		Input.SetScroll(2f);
		Host.Step(2);
		Assert.InRange(Vector3.Distance(Camera.main.transform.position, boat.position), 29f, 31f);

		Host.HoldKey("3", 1);
		Host.Step(1);
		Assert.Null(Camera.main.transform.parent);
		Assert.Equal(5f, Camera.main.fieldOfView);
		Assert.True(Play.Shows("KompassSkala"));
		Assert.False(boat.renderer.enabled);

		Host.HoldKey("1", 1);
		Host.Step(1);
		Assert.Equal(PlayerViews.Cockpit, Player.currentView);
		Assert.Same(boat, Camera.main.transform.parent);
		Assert.Equal(new Vector3(0f, 3.287453f, -0.6033936f), Camera.main.transform.localPosition);
		Assert.Equal(60f, Camera.main.fieldOfView);
		Assert.False(Play.Shows("KompassSkala"));
		Assert.True(boat.renderer.enabled);

		// The views panel does the same. (Its binoculars button detaches the camera before it sends showMainView,
		// which then finds no PlayerCamera child on the motor boat and throws; the view still comes up.)
		Play.Click("Views");
		Play.Click("Helicopter view");
		Assert.Equal(PlayerViews.Helicopter, Player.currentView);
		Play.Click("Views");
		Play.Click("Binoculars");
		Host.Step(1);
		Assert.Null(Camera.main.transform.parent);
		Assert.Equal(5f, Camera.main.fieldOfView);
		Assert.True(Play.Shows("KompassSkala"));
		Play.Click("Views");
		Play.Click("Cockpit view");
		Host.Step(1);
		Assert.Same(boat, Camera.main.transform.parent);
		Assert.Equal(60f, Camera.main.fieldOfView);
		Assert.False(Play.Shows("KompassSkala"));
	}
}
