// The player boats as prefabs ("Prefabs/Bert450_Boot", "Prefabs/Segel_Boot") and the crash sound object,
// built from the children, components and Inspector numbers MotorBoat and SailBoat look up, with blank
// placeholder art. Both float on eight water patches: four low ones carry the hull, four high ones weigh
// it down while they are out of the water.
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
		GameObject g = new GameObject(name);
		g.transform.parent = parent;
		g.transform.localPosition = localPosition;
		g.transform.localRotation = Quaternion.identity;
		MeshFilter f = (MeshFilter)g.AddComponent(typeof(MeshFilter));
		f.sharedMesh = Box(1f);
		MeshRenderer r = (MeshRenderer)g.AddComponent(typeof(MeshRenderer));
		r.sharedMaterial = new Material();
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

	/// <summary>The parts both boats share: body, patches, camera with arrow, berthing points, fenders, engine spray.</summary>
	static GameObject Hull(string name, out Transform spume)
	{
		GameObject boat = new GameObject(name);
		boat.tag = "Player";
		Transform t = boat.transform;
		boat.AddComponent(typeof(Rigidbody));
		BoxCollider body = (BoxCollider)boat.AddComponent(typeof(BoxCollider));
		body.size = new Vector3(2.5f, 1.5f, 6f);
		AudioSource engine = (AudioSource)boat.AddComponent(typeof(AudioSource));
		engine.clip = Clip("engine");
		RadarBehaviour radar = (RadarBehaviour)boat.AddComponent(typeof(RadarBehaviour));
		radar.radarHits = Blank("radarHits", 256, 256);

		GameObject patches = new GameObject("WaterPatches");
		patches.transform.parent = t;
		for (int i = 0; i < 8; i++)
		{
			GameObject p = new GameObject("WaterPhysicsPatch");
			p.transform.parent = patches.transform;
			bool low = i < 4;
			p.transform.localPosition = new Vector3((i & 1) == 0 ? -1f : 1f, low ? -0.5f : 0.5f, (i & 2) == 0 ? -2.5f : 2.5f);
			WaterPhysicsPatch patch = (WaterPhysicsPatch)p.AddComponent(typeof(WaterPhysicsPatch));
			patch.Area = low ? 2000f : 100f;
			patch.mass = low ? 100f : 250f;
		}

		GameObject cam = new GameObject("PlayerCamera");
		cam.tag = "MainCamera";
		cam.transform.parent = t;
		cam.transform.localPosition = new Vector3(0f, 3.287453f, -0.6033936f);
		cam.AddComponent(typeof(Camera));
		Part(cam.transform, "CheckpointArrow", new Vector3(0f, -0.5f, 3f));

		GameObject points = new GameObject("AnlegePunkte");
		points.transform.parent = t;
		foreach (Vector3 p in new[] { new Vector3(-1.2f, 0f, 2.8f), new Vector3(1.2f, 0f, 2.8f), new Vector3(-1.2f, 0f, -2.8f), new Vector3(1.2f, 0f, -2.8f) })
		{
			GameObject point = new GameObject("AnlegePunkt");
			point.transform.parent = points.transform;
			point.transform.localPosition = p;
		}

		GameObject fenders = new GameObject("Fenders");
		fenders.transform.parent = t;
		for (int i = 0; i < 4; i++)
			Part(fenders.transform, "Fender", new Vector3(i < 2 ? -1.3f : 1.3f, -0.2f, i % 2 == 0 ? -1.5f : 1.5f)).AddComponent(typeof(FenderBehaviour));

		spume = Part(t, "EngineSpume", new Vector3(0f, -0.5f, -3f)).transform;
		spume.gameObject.tag = "EngineSpume";
		spume.gameObject.AddComponent(typeof(ParticleEmitter));
		WaterSpume ws = (WaterSpume)spume.gameObject.AddComponent(typeof(WaterSpume));
		return boat;
	}

	static GameObject Indicator(Transform parent, string name, string pointer, Vector3 localPosition)
	{
		GameObject g = Part(parent, name, localPosition);
		Part(g.transform, pointer, Vector3.zero);
		return g;
	}

	/// <summary>The motor boat: lever and wheel to drag, compass, rudder and speed needles.</summary>
	public static GameObject BuildMotorBoat()
	{
		Transform spume;
		GameObject boat = Hull("Bert450_Boot", out spume);
		Transform t = boat.transform;
		MotorBoat mb = (MotorBoat)boat.AddComponent(typeof(MotorBoat));
		mb.dragVector = new Vector3(1f, 0.5f, 0.1f);
		mb.propellerPos = new Vector3(0f, -0.5f, -2.8f);
		mb.engineSpumes = new Transform[] { spume };

		GameObject lever = Part(t, "Bert450_Throttle", new Vector3(0.6f, 1.2f, 0f));
		lever.AddComponent(typeof(BoxCollider));
		mb.ThrottleScript = (Throttle)lever.AddComponent(typeof(Throttle));
		GameObject wheel = Part(t, "Bert450_Lenker", new Vector3(-0.3f, 1.5f, 0.3f));
		wheel.AddComponent(typeof(BoxCollider));
		mb.SteeringWheelScript = (SteeringWheel)wheel.AddComponent(typeof(SteeringWheel));
		Indicator(t, "Bert450_Kompass", "Kompass_Kugel", new Vector3(0f, 1.5f, 0.6f));
		Indicator(t, "RuderAnzeige", "Ruderzeiger", new Vector3(-0.5f, 1.6f, 0.6f));
		Indicator(t, "SpeedAnzeige", "Speedzeiger", new Vector3(0.5f, 1.6f, 0.6f));
		return boat;
	}

	/// <summary>A sail that morphs between two stage meshes.</summary>
	static GameObject Sail(Transform parent, string name, Vector3 localPosition)
	{
		GameObject sail = Part(parent, name, localPosition);
		Mesh flat = Box(2f), full = Box(2f);
		Vector3[] v = full.vertices;
		for (int i = 0; i < v.Length; i++) v[i].x += 0.3f;
		full.vertices = v;
		AnimationStage stage = (AnimationStage)sail.AddComponent(typeof(AnimationStage));
		stage.srcMesh = flat;
		stage.destMesh = full;
		MeshMorpher morpher = (MeshMorpher)sail.AddComponent(typeof(MeshMorpher));
		morpher.AnimationStages = new AnimationStage[] { stage, stage };
		Part(sail.transform, "SchotPunkt", new Vector3(0f, -1f, -1f));
		return sail;
	}

	/// <summary>The sailing yacht: sails with their stages, boom, wind indicators, engine switch, sheet lines.</summary>
	public static GameObject BuildSailBoat()
	{
		Transform spume;
		GameObject boat = Hull("Segel_Boot", out spume);
		Transform t = boat.transform;
		SailBoat sb = (SailBoat)boat.AddComponent(typeof(SailBoat));
		sb.mass = 4000f;
		sb.engineForce = 4500f;
		sb.sailForce = 60f;
		sb.rudder = 50f;
		sb.propellerTurningAngle = 20f;
		sb.angularDrag = 0.8f;
		sb.dragVector = new Vector3(1f, 0.5f, 0.1f);
		sb.propellerPos = new Vector3(0f, -0.5f, -2.8f);
		sb.engineSpumes = new Transform[] { spume };
		sb.guiskin = Skin();
		sb.TrimTrennlinie = Blank("TrimTrennlinie", 240, 2);
		sb.MotorSource = (AudioSource)boat.GetComponent(typeof(AudioSource));
		GameObject kill = new GameObject("KillSource");
		kill.transform.parent = t;
		sb.KillSource = (AudioSource)kill.AddComponent(typeof(AudioSource));

		GameObject wheel = Part(t, "Segler_Lenker", new Vector3(0f, 1.2f, -2.2f));
		wheel.AddComponent(typeof(BoxCollider));
		sb.SteeringWheelScript = (SailSteeringWheel)wheel.AddComponent(typeof(SailSteeringWheel));
		GameObject lever = Part(t, "Segler_Gas", new Vector3(0.8f, 1f, -2.2f));
		lever.AddComponent(typeof(BoxCollider));
		sb.ThrottleScript = (SailThrottle)lever.AddComponent(typeof(SailThrottle));
		Indicator(t, "Kompass", "Kompass_Kugel", new Vector3(0f, 1.2f, -1.8f));
		Indicator(t, "RuderAnzeige", "Ruderzeiger", new Vector3(-0.5f, 1.3f, -1.8f));
		GameObject wind = Indicator(t, "WindAnzeige", "Windzeiger", new Vector3(0.5f, 1.3f, -1.8f));
		Part(wind.transform, "aWindzeiger", Vector3.zero);
		GameObject heli = new GameObject("WindAnzeigeHeliParent");
		heli.transform.parent = t;
		Part(heli.transform, "WindAnzeigeHeli", new Vector3(0f, 8f, 0f));
		GameObject boom = Part(t, "Segler_Grossbaum", new Vector3(0f, 2f, -0.5f));
		Part(boom.transform, "SchotPunkt", new Vector3(0f, 0f, -2f));
		GameObject fore = Sail(t, "VorSegel", new Vector3(0f, 4f, 1.5f));
		GameObject main = Sail(t, "GrossSegel", new Vector3(0f, 4f, -0.5f));
		GameObject motorSwitch = Part(t, "MotorSwitch", new Vector3(0.8f, 1f, -2f));
		motorSwitch.AddComponent(typeof(BoxCollider));
		motorSwitch.AddComponent(typeof(MotorSwitchBehaviour));

		GameObject foreSheet = new GameObject("VorSchot");
		foreSheet.transform.parent = t;
		foreSheet.AddComponent(typeof(LineRenderer));
		((VorSchotBehaviour)foreSheet.AddComponent(typeof(VorSchotBehaviour))).GameObjects2Connect = new Transform[] { fore.transform.Find("SchotPunkt"), wheel.transform, fore.transform.Find("SchotPunkt"), lever.transform };
		GameObject mainSheet = new GameObject("GrossSchot");
		mainSheet.transform.parent = t;
		mainSheet.AddComponent(typeof(LineRenderer));
		((GrossSchotBehaviour)mainSheet.AddComponent(typeof(GrossSchotBehaviour))).GameObjects2Connect = new Transform[] { boom.transform.Find("SchotPunkt"), wheel.transform };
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
