// The rules of the water in the level scenes. Level 1 holds the mission object for Scenes.MissionType
// ("MissionObject": the Mission subclass, its "StartPoint", the checkpoints with MissionCheckpointBehaviour and
// trigger boxes, the message indices) and the mission ships ("FrachterPrefab", "Ferry", "FischerPrefab"), each
// floating on a Buoy with its route agent switched off until the mission releases it. The free levels 2 and 3
// hold a speed zone (VelocityRestriction), a buoy gate (BuoyErrorCheck) and the "LevelLimit" walls. In every level
// the checkpoint marker's box is made tall enough to reach the boat from a waypoint at y = 0.
using UnityEngine;

public static partial class Scenes
{
	static partial void BuildRules(int level)
	{
		if (level == 1)
		{
			BuildMission();
			BuildMissionShip("FrachterPrefab", new Vector3(1760f, 10f, 1900f), new Vector3(1760f, 10f, 2700f), new Vector3(8f, 16f, 40f));
			BuildMissionShip("Ferry", new Vector3(1400f, 10f, 2200f), new Vector3(1900f, 10f, 2200f), new Vector3(8f, 12f, 24f));
			BuildMissionShip("FischerPrefab", new Vector3(1450f, 10f, 1800f), new Vector3(1450f, 10f, 2500f), new Vector3(3f, 6f, 8f));
			return;
		}
		BuildSpeedZone();
		BuildBuoyGate();
		BuildLevelLimit();
	}

	/// <summary>The checkpoint texts (PlayGUI lines) of each mission; index 0 is never shown.</summary>
	static int[] MessageIndices(string mission)
	{
		if (mission == "BuoyMission") return new int[] { 103, 103, 104, 105, 106, 107 };
		if (mission == "SegelMission") return new int[] { 86, 86, 87, 88, 89, 90 };
		return new int[] { 96, 96, 97, 98, 99, 100, 101, 102 };
	}

	/// <summary>"MissionObject" at the origin: the mission, its start point at the berth (Checkpoints[0], never a
	/// target) and the checkpoints spaced round a circle of 300 from there and back.</summary>
	static void BuildMission()
	{
		GameObject go = new GameObject("MissionObject");
		go.tag = "MissionObject";
		Mission mission = (Mission)go.AddComponent(MissionType);
		mission.FinishSound = Clip("finish");
		mission.BlueSkin = Skin();
		Texture2D button = Blank("BriefingButtonBG", 59, 57);
		if (mission is BerthMission) ((BerthMission)mission).BriefingButtonBG = button;
		else if (mission is BuoyMission) ((BuoyMission)mission).BriefingButtonBG = button;
		else if (mission is SegelMission) ((SegelMission)mission).BriefingButtonBG = button;
		mission.MessageIndices = MessageIndices(MissionType);

		GameObject start = new GameObject("StartPoint");
		start.transform.parent = go.transform;
		start.transform.position = new Vector3(1600f, 10f, 1600f);
		mission.Checkpoints = new GameObject[mission.MessageIndices.Length];
		mission.Checkpoints[0] = start;
		for (int i = 1; i < mission.Checkpoints.Length; i++)
		{
			// The box is larger than the marker's, so a boat coming in touches it first and the marker has moved on
			// before the boat reaches it: each pass advances the mission once. (After a restart the behaviour still
			// holds the first boat, and the marker alone advances the mission.)
			GameObject cp = new GameObject("MissionCheckpoint" + i);
			cp.transform.parent = go.transform;
			float angle = 2f * Mathf.PI * i / mission.Checkpoints.Length;
			cp.transform.position = new Vector3(1600f + 300f * Mathf.Sin(angle), 10f, 1900f - 300f * Mathf.Cos(angle));
			BoxCollider box = (BoxCollider)cp.AddComponent(typeof(BoxCollider));
			box.isTrigger = true;
			box.size = new Vector3(30f, 20f, 30f);
			cp.AddComponent(typeof(MissionCheckpointBehaviour));
			mission.Checkpoints[i] = cp;
		}
	}

	/// <summary>A mission ship floating at its place on a Buoy, with its spray emitter at the stern and a switched-off route
	/// agent between two stations. Its box is centred on the water, so half its height stands above it.</summary>
	static void BuildMissionShip(string name, Vector3 from, Vector3 to, Vector3 size)
	{
		GameObject ship = Part(null, name, from);
		ship.transform.localScale = size;
		ship.AddComponent(typeof(Rigidbody));
		ship.AddComponent(typeof(BoxCollider));
		ship.AddComponent(typeof(AudioSource));
		GameObject spume = Part(ship.transform, "EngineSpume", new Vector3(0f, 0f, -0.5f));
		spume.tag = "EngineSpume";
		spume.AddComponent(typeof(ParticleEmitter));
		Buoy buoy = (Buoy)ship.AddComponent(typeof(Buoy));
		buoy.mass = 1000f;
		buoy.blendSpeed = 1f;

		GameObject[] stations = { new GameObject(name + "Station0"), new GameObject(name + "Station1") };
		stations[0].transform.position = from;
		stations[1].transform.position = to;
		AIAgent_Pedestrian agent = (AIAgent_Pedestrian)ship.AddComponent(typeof(AIAgent_Pedestrian));
		agent.PathObjects = stations;
		agent.MaterialPool = new Material[] { new Material() };
		agent.maxSpeed = 0.1f;
		agent.stopRadius = 10f;
		agent.rotationSpeed = 1f;
		agent.collisionSphereRadius = 30f;
		agent.normalAmount = 1f;
		agent._angularDrag = 3f;
		agent._drag = 1f;
		agent.StbCourseChange = Clip("StbCourseChange");
		agent.BbCourseChange = Clip("BbCourseChange");
		agent.enabled = false;
	}

	/// <summary>A 5 kn zone north of (1600, 10, 1600): a square of corner transforms, x 1550..1650, z 1700..1900.</summary>
	static void BuildSpeedZone()
	{
		GameObject zone = new GameObject("SpeedZone");
		VelocityRestriction restriction = (VelocityRestriction)zone.AddComponent(typeof(VelocityRestriction));
		restriction.maxSpeed = 5f;
		Vector3[] corners = { new Vector3(1550f, 10f, 1700f), new Vector3(1650f, 10f, 1700f), new Vector3(1650f, 10f, 1900f), new Vector3(1550f, 10f, 1900f) };
		restriction.polyTransforms = new Transform[corners.Length];
		for (int i = 0; i < corners.Length; i++)
		{
			GameObject corner = new GameObject("SpeedZoneCorner" + i);
			corner.transform.parent = zone.transform;
			corner.transform.position = corners[i];
			restriction.polyTransforms[i] = corner.transform;
		}
	}

	/// <summary>The water on the wrong side of a buoy, beyond the speed zone: a trigger box at (1600, 10, 2000).</summary>
	static void BuildBuoyGate()
	{
		GameObject gate = new GameObject("BuoyGate");
		gate.transform.position = new Vector3(1600f, 10f, 2000f);
		BoxCollider box = (BoxCollider)gate.AddComponent(typeof(BoxCollider));
		box.isTrigger = true;
		box.size = new Vector3(40f, 10f, 10f);
		((BuoyErrorCheck)gate.AddComponent(typeof(BuoyErrorCheck))).MessageIndex = 63;
	}

	/// <summary>"LevelLimit": four walls 50 inside the edges of the 3200 x 3200 world, outside the ring of respawn points at 100.</summary>
	static void BuildLevelLimit()
	{
		GameObject limit = new GameObject("LevelLimit");
		Vector3[] centers = { new Vector3(50f, 10f, 1600f), new Vector3(3150f, 10f, 1600f), new Vector3(1600f, 10f, 50f), new Vector3(1600f, 10f, 3150f) };
		for (int i = 0; i < 4; i++)
		{
			BoxCollider wall = (BoxCollider)limit.AddComponent(typeof(BoxCollider));
			wall.center = centers[i];
			wall.size = i < 2 ? new Vector3(20f, 40f, 3200f) : new Vector3(3200f, 40f, 20f);
		}
		limit.AddComponent(typeof(LevelLimitBehaviour));
	}
}
