// The player boats as prefabs ("Prefabs/Bert450_Boot", "Prefabs/Segel_Boot") and the crash sound object,
// built from the children, components and Inspector numbers MotorBoat and SailBoat look up, with blank
// placeholder art. Both float on eight water patches: four low ones carry the hull, four high ones weigh
// it down while they are out of the water (the rigidbody's own gravity is off).
using UnityEngine;

public static partial class Scenes
{
	static void RegisterBoats()
	{
		Host.RegisterPrefab("Prefabs/Bert450_Boot", BuildMotorBoat);
		Host.RegisterPrefab("Prefabs/Segel_Boot", BuildSailBoat);
		Host.RegisterPrefab("Prefabs/CrashSoundObject", BuildCrashSound);
	}

	/// <summary>A child with a blank mesh renderer (a unit box mesh), at a local position.</summary>
	public static GameObject Part(Transform parent, string name, Vector3 localPosition)
	{
		return Part(parent, name, localPosition, Box(1f), new Material());
	}

	/// <summary>A child with a mesh renderer showing the given mesh in the given material.</summary>
	public static GameObject Part(Transform parent, string name, Vector3 localPosition, Mesh mesh, Material material)
	{
		GameObject g = new GameObject(name);
		g.transform.parent = parent;
		g.transform.localPosition = localPosition;
		g.transform.localRotation = Quaternion.identity;
		MeshFilter f = (MeshFilter)g.AddComponent(typeof(MeshFilter));
		f.sharedMesh = mesh;
		MeshRenderer r = (MeshRenderer)g.AddComponent(typeof(MeshRenderer));
		r.sharedMaterial = material;
		return g;
	}

	/// <summary>A mesh of the eight corners of a cube of the given size.</summary>
	public static Mesh Box(float size)
	{
		Mesh m = new Mesh();
		Vector3[] v = new Vector3[8];
		for (int i = 0; i < 8; i++) v[i] = new Vector3((i & 1) - 0.5f, ((i >> 1) & 1) - 0.5f, ((i >> 2) & 1) - 0.5f) * size;
		m.vertices = v;
		m.triangles = new int[] { 0, 2, 1, 1, 2, 3, 4, 5, 6, 5, 7, 6 };
		m.RecalculateBounds();
		return m;
	}

	public static AudioClip Clip(string name)
	{
		AudioClip c = new AudioClip();
		c.name = name;
		return c;
	}

	/// <summary>The parts both boats share: body with a blank renderer, water patches, camera with arrow, berthing
	/// points, fenders, engine spray. The water line lies at the boat's local y = 0: the four low patches (hull
	/// bottom, halfX x halfZ apart) float it, the four high ones (gunwale) are out of the water and give its
	/// weight. Each patch weighs a quarter of the hull mass and its Area is rho * g * a quarter of the waterplane
	/// (rho 1 in the scripts), so the low patches rest about patchMass * 9.81 / area below the water.</summary>
	static GameObject Hull(string name, Vector3 bodySize, float halfX, float halfZ, float lowY, float highY, float area, float patchMass, Vector3 cameraPosition, out Transform spume)
	{
		GameObject boat = new GameObject(name);
		boat.tag = "Player";
		Transform t = boat.transform;
		boat.AddComponent(typeof(Rigidbody));
		BoxCollider body = (BoxCollider)boat.AddComponent(typeof(BoxCollider));
		body.size = bodySize;
		((MeshFilter)boat.AddComponent(typeof(MeshFilter))).sharedMesh = Box(1f);
		((MeshRenderer)boat.AddComponent(typeof(MeshRenderer))).sharedMaterial = new Material();
		AudioSource engine = (AudioSource)boat.AddComponent(typeof(AudioSource));
		engine.clip = Clip("engine");
		RadarBehaviour radar = (RadarBehaviour)boat.AddComponent(typeof(RadarBehaviour));
		radar.radarHits = Blank("radarHits", 256, 256);

		// The first patch is a low one: Start puts it on the surface, and the hull settles from there.
		GameObject patches = new GameObject("WaterPatches");
		patches.transform.parent = t;
		for (int i = 0; i < 8; i++)
		{
			GameObject p = new GameObject("WaterPhysicsPatch");
			p.transform.parent = patches.transform;
			p.transform.localPosition = new Vector3((i & 1) == 0 ? -halfX : halfX, i < 4 ? lowY : highY, (i & 2) == 0 ? -halfZ : halfZ);
			WaterPhysicsPatch patch = (WaterPhysicsPatch)p.AddComponent(typeof(WaterPhysicsPatch));
			patch.Area = area;
			patch.mass = patchMass;
		}

		GameObject cam = new GameObject("PlayerCamera");
		cam.tag = "MainCamera";
		cam.transform.parent = t;
		cam.transform.localPosition = cameraPosition;
		cam.AddComponent(typeof(Camera));
		Part(cam.transform, "CheckpointArrow", new Vector3(0f, -0.5f, 3f));

		GameObject points = new GameObject("AnlegePunkte");
		points.transform.parent = t;
		// Port (Bb, -x) and starboard (Stb) at the bow (Vor) and stern (Ach): AnlegeBehaviour reads the side from
		// the names and draws a rope from each point's LineRenderer.
		string[] pointNames = { "AnlegePunkt_Bb_Vor", "AnlegePunkt_Stb_Vor", "AnlegePunkt_Bb_Ach", "AnlegePunkt_Stb_Ach" };
		Vector3[] pointPositions = { new Vector3(-1.2f, 0f, 2.8f), new Vector3(1.2f, 0f, 2.8f), new Vector3(-1.2f, 0f, -2.8f), new Vector3(1.2f, 0f, -2.8f) };
		for (int i = 0; i < 4; i++)
		{
			GameObject point = new GameObject(pointNames[i]);
			point.transform.parent = points.transform;
			point.transform.localPosition = pointPositions[i];
			point.AddComponent(typeof(LineRenderer));
		}

		GameObject fenders = new GameObject("Fenders");
		fenders.transform.parent = t;
		for (int i = 0; i < 4; i++)
			Part(fenders.transform, "Fender", new Vector3(i < 2 ? -1.3f : 1.3f, -0.2f, i % 2 == 0 ? -1.5f : 1.5f)).AddComponent(typeof(FenderBehaviour));

		spume = Part(t, "EngineSpume", new Vector3(0f, -0.3f, -3f)).transform;
		spume.gameObject.tag = "EngineSpume";
		spume.gameObject.AddComponent(typeof(ParticleEmitter));
		spume.gameObject.AddComponent(typeof(WaterSpume));
		return boat;
	}

	static GameObject Indicator(Transform parent, string name, string pointer, Vector3 localPosition)
	{
		GameObject g = Part(parent, name, localPosition);
		Part(g.transform, pointer, Vector3.zero);
		return g;
	}

	/// <summary>A part the mouse can grab (a small box with a collider), in sight of the cockpit camera.</summary>
	static GameObject Handle(Transform parent, string name, Vector3 localPosition, Vector3 scale)
	{
		GameObject g = Part(parent, name, localPosition);
		g.transform.localScale = scale;
		g.AddComponent(typeof(BoxCollider));
		return g;
	}

	/// <summary>The motor boat: 4000 kg, 4500 N at the propeller under the stern; lever and wheel to drag on the
	/// console in front of the helm, compass, rudder and speed needles. Drag per low patch along the hull is
	/// 0.005 * Area, so full throttle ends near 10 m/s (about 20 kn); across it 0.05 * Area holds the boat on its
	/// heading; 0.4 * Area up and down damps the heave. Angular drag 2 damps pitch and roll and keeps full rudder
	/// at about 8 degrees a second.</summary>
	public static GameObject BuildMotorBoat()
	{
		Transform spume;
		GameObject boat = Hull("Bert450_Boot", new Vector3(2.5f, 1.2f, 6f), 1f, 2f, -0.45f, 0.45f, 22000f, 1000f, new Vector3(0f, 3.287453f, -0.6033936f), out spume);
		Transform t = boat.transform;
		MotorBoat mb = (MotorBoat)boat.AddComponent(typeof(MotorBoat));
		mb.mass = 4000f;
		mb.engineForce = 4500f;
		mb.angularDrag = 2f;
		mb.dragVector = new Vector3(0.05f, 0.4f, 0.005f);
		mb.propellerPos = new Vector3(0f, -0.45f, -2.8f);
		mb.engineSpumes = new Transform[] { spume };

		GameObject lever = Handle(t, "Bert450_Throttle", new Vector3(0.5f, 2.5f, 1.2f), new Vector3(0.15f, 0.4f, 0.15f));
		mb.ThrottleScript = (Throttle)lever.AddComponent(typeof(Throttle));
		GameObject wheel = Handle(t, "Bert450_Lenker", new Vector3(-0.4f, 2.6f, 1f), new Vector3(0.5f, 0.5f, 0.1f));
		mb.SteeringWheelScript = (SteeringWheel)wheel.AddComponent(typeof(SteeringWheel));
		Indicator(t, "Bert450_Kompass", "Kompass_Kugel", new Vector3(0f, 2.4f, 1.4f));
		Indicator(t, "RuderAnzeige", "Ruderzeiger", new Vector3(-0.3f, 2.5f, 1.5f));
		Indicator(t, "SpeedAnzeige", "Speedzeiger", new Vector3(0.3f, 2.5f, 1.5f));
		return boat;
	}

	/// <summary>A sail with the seven stages its morpher plays: 0 and 1 filled to either side, 2 to 6 luffing.</summary>
	static GameObject Sail(Transform parent, string name, Vector3 localPosition)
	{
		GameObject sail = Part(parent, name, localPosition);
		AnimationStage[] stages = new AnimationStage[7];
		for (int s = 0; s < stages.Length; s++)
		{
			Mesh full = Box(2f);
			Vector3[] v = full.vertices;
			for (int i = 0; i < v.Length; i++) v[i].x += s == 1 ? -0.3f : 0.3f;
			full.vertices = v;
			stages[s] = (AnimationStage)sail.AddComponent(typeof(AnimationStage));
			stages[s].srcMesh = Box(2f);
			stages[s].destMesh = full;
		}
		MeshMorpher morpher = (MeshMorpher)sail.AddComponent(typeof(MeshMorpher));
		morpher.AnimationStages = stages;
		Part(sail.transform, "SchotPunkt", new Vector3(0f, -1f, -1f));
		return sail;
	}

	/// <summary>The sailing yacht: 6000 kg; up to 8000 N from the sails and 9000 N from the engine at the stern.
	/// Drag along the hull 0.015 * Area a low patch ends full sail near 3.4 m/s (6.6 kn) and the engine near
	/// 3.8 m/s, and lets the speed follow the drive within a few seconds; across the hull 0.1 * Area stands for
	/// the keel. Sails with their stages, boom, wind indicators, engine switch, wheel and lever by the cockpit
	/// camera, sheet lines.</summary>
	public static GameObject BuildSailBoat()
	{
		Transform spume;
		GameObject boat = Hull("Segel_Boot", new Vector3(2.5f, 1.2f, 6f), 1f, 2f, -0.4f, 0.5f, 39000f, 1500f, new Vector3(0f, 1.183124f, -3.546266f), out spume);
		Transform t = boat.transform;
		SailBoat sb = (SailBoat)boat.AddComponent(typeof(SailBoat));
		sb.mass = 6000f;
		sb.engineForce = 9000f;
		sb.sailForce = 8000f;
		sb.rudder = 50f;
		sb.propellerTurningAngle = 20f;
		sb.angularDrag = 2f;
		sb.dragVector = new Vector3(0.1f, 0.4f, 0.015f);
		sb.propellerPos = new Vector3(0f, -0.4f, -2.8f);
		sb.engineSpumes = new Transform[] { spume };
		sb.guiskin = Skin();
		sb.TrimTrennlinie = Blank("TrimTrennlinie", 240, 2);
		sb.MotorSource = (AudioSource)boat.GetComponent(typeof(AudioSource));
		GameObject kill = new GameObject("KillSource");
		kill.transform.parent = t;
		sb.KillSource = (AudioSource)kill.AddComponent(typeof(AudioSource));
		sb.KillSource.clip = Clip("luff");

		GameObject wheel = Handle(t, "Segler_Lenker", new Vector3(0f, 0.85f, -2.3f), new Vector3(0.5f, 0.5f, 0.1f));
		sb.SteeringWheelScript = (SailSteeringWheel)wheel.AddComponent(typeof(SailSteeringWheel));
		GameObject lever = Handle(t, "Segler_Gas", new Vector3(0.6f, 0.8f, -2.2f), new Vector3(0.15f, 0.4f, 0.15f));
		sb.ThrottleScript = (SailThrottle)lever.AddComponent(typeof(SailThrottle));
		GameObject motorSwitch = Handle(t, "MotorSwitch", new Vector3(-0.6f, 0.8f, -2.2f), new Vector3(0.2f, 0.2f, 0.2f));
		motorSwitch.AddComponent(typeof(MotorSwitchBehaviour));
		Indicator(t, "Kompass", "Kompass_Kugel", new Vector3(0f, 0.9f, -1.6f));
		Indicator(t, "RuderAnzeige", "Ruderzeiger", new Vector3(-0.4f, 0.9f, -1.6f));
		GameObject wind = Indicator(t, "WindAnzeige", "Windzeiger", new Vector3(0.4f, 0.9f, -1.6f));
		Part(wind.transform, "aWindzeiger", Vector3.zero);
		GameObject heli = new GameObject("WindAnzeigeHeliParent");
		heli.transform.parent = t;
		Part(heli.transform, "WindAnzeigeHeli", new Vector3(0f, 8f, 0f));
		GameObject boom = Part(t, "Segler_Grossbaum", new Vector3(0f, 1.6f, -0.5f));
		Part(boom.transform, "SchotPunkt", new Vector3(0f, 0f, -2f));
		GameObject fore = Sail(t, "VorSegel", new Vector3(0f, 4f, 1.5f));
		Sail(t, "GrossSegel", new Vector3(0f, 4f, -0.5f));

		// The foresheet runs from the clew to the port (backbord) or the starboard winch, the mainsheet from
		// the boom to the traveller.
		Transform portWinch = new GameObject("Winsch_Bb").transform, starboardWinch = new GameObject("Winsch_Stb").transform, traveller = new GameObject("Traveller").transform;
		portWinch.parent = starboardWinch.parent = traveller.parent = t;
		portWinch.localPosition = new Vector3(-1f, 0.6f, -1.5f);
		starboardWinch.localPosition = new Vector3(1f, 0.6f, -1.5f);
		traveller.localPosition = new Vector3(0f, 0.6f, -2.5f);
		GameObject foreSheet = new GameObject("VorSchot");
		foreSheet.transform.parent = t;
		foreSheet.AddComponent(typeof(LineRenderer));
		((VorSchotBehaviour)foreSheet.AddComponent(typeof(VorSchotBehaviour))).GameObjects2Connect = new Transform[] { fore.transform.Find("SchotPunkt"), portWinch, starboardWinch };
		GameObject mainSheet = new GameObject("GrossSchot");
		mainSheet.transform.parent = t;
		mainSheet.AddComponent(typeof(LineRenderer));
		((GrossSchotBehaviour)mainSheet.AddComponent(typeof(GrossSchotBehaviour))).GameObjects2Connect = new Transform[] { boom.transform.Find("SchotPunkt"), traveller };
		return boat;
	}

	public static GameObject BuildCrashSound()
	{
		GameObject g = new GameObject("CrashSoundObject");
		g.AddComponent(typeof(AudioSource));
		((CrashSoundBehaviour)g.AddComponent(typeof(CrashSoundBehaviour))).CrashSounds = new AudioClip[] { Clip("crash0"), Clip("crash1"), Clip("crash2") };
		return g;
	}
}
