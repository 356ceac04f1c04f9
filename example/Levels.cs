// The level scenes 1 to 3 (scenario i loads scene i + 1) as the level scripts look them up: RootObject with
// PlayStateGUI, AnlegeBehaviour, NPCShipController, an AudioSource and the "Checkpoint" child; PlayerObject;
// the Player-tagged boat; WaterObject; MapCamera; the route object; the weather, traffic and scenery parts.
// Level 1 holds a mission; levels 2 and 3 are free.
using UnityEngine;

public static partial class Scenes
{
	static readonly string[] LevelNames = { "Hafen", "OffeneSee", "Kueste" };

	// The parts of a level that other files of the start program build (each optional).
	static partial void BuildHarbour(int level);	// mooring points
	static partial void BuildRules(int level);		// the mission object (level 1); speed zone, buoy gate, level limit
	static partial void BuildTraffic(int level);	// NPC parents, spawn and way points, water plane
	static partial void RegisterTraffic();			// the NPC boat, node and respawn prefabs

	static void RegisterLevels()
	{
		for (int i = 1; i <= 3; i++)
		{
			int level = i;
			Host.RegisterScene(level, LevelNames[level - 1], () => BuildLevel(level));
		}
		RegisterBoats();
		RegisterTraffic();
	}

	static AudioClip[] Clips(string name, int count)
	{
		AudioClip[] a = new AudioClip[count];
		for (int i = 0; i < count; i++) a[i] = Clip(name + i);
		return a;
	}

	/// <summary>One level scene.</summary>
	public static void BuildLevel(int level)
	{
		GameObject root = new GameObject("RootObject");
		PlayStateGUI psgui = (PlayStateGUI)root.AddComponent(typeof(PlayStateGUI));
		root.AddComponent(typeof(AnlegeBehaviour));
		root.AddComponent(typeof(NPCShipController));
		root.AddComponent(typeof(AudioSource));
		psgui.guiskin = Skin();
		psgui.InfoIcon = Blank("InfoIcon", 32, 32);
		psgui.MotorbootLeiste = Blank("MotorbootLeiste", 460, 58);
		psgui.SegelbootLeiste = Blank("SegelbootLeiste", 520, 58);
		psgui.LogbuchTrennlinie = Blank("LogbuchTrennlinie", 240, 2);
		psgui.ChartRadarRT = new RenderTexture(512, 512, 16);
		psgui.ChartIconBar = Blank("ChartIconBar", 256, 60);
		psgui.ChartMaxIconBar = Blank("ChartMaxIconBar", 512, 60);
		psgui.ChartWindrose = Blank("ChartWindrose", 64, 64);
		psgui.AnsichtenLeiste = Blank("AnsichtenLeiste", 58, 172);
		psgui.FernglasMaske = Blank("FernglasMaske", 1280, 1024);
		psgui.FernglasHintergrund = Blank("FernglasHintergrund", 1, 1);
		psgui.PeilungHintergrund = Blank("PeilungHintergrund", 400, 40);
		psgui.KompassSkala = Blank("KompassSkala", 1440, 30);
		psgui.Haarlinie = Blank("Haarlinie", 2, 40);
		psgui.PositionTexture = Blank("PositionTexture", 8, 8);
		psgui.MessageIcon = Blank("MessageIcon", 32, 32);
		psgui.InfoLeisteBG = Blank("InfoLeisteBG", 1280, 40);
		psgui.InfoLeisteBoot = Blank("InfoLeisteBoot", 64, 40);
		psgui.RadarTexture = Blank("RadarTexture", 256, 256);
		psgui.RadarOverlay = Blank("RadarOverlay", 256, 256);
		psgui.movePosIcon = Blank("movePosIcon", 24, 24);
		psgui.SeaChartOriginal = Blank("SeaChartOriginal", 256, 256);
		psgui.maxDepth = 30f;
		psgui.SignalSounds = Clips("signal", 4);
		psgui.RainSounds = Clips("rain", 2);
		psgui.WindSounds = Clips("wind", 8);

		GameObject checkpoint = Part(root.transform, "Checkpoint", Vector3.zero);
		checkpoint.transform.localScale = new Vector3(10f, 10f, 10f);
		// Waypoints lie at y = 0 (the chart gives x and z) and the boat floats at 10: the marker's box reaches the water.
		BoxCollider marker = (BoxCollider)checkpoint.AddComponent(typeof(BoxCollider));
		marker.size = new Vector3(1f, 4f, 1f);
		marker.isTrigger = true;
		checkpoint.AddComponent(typeof(CheckpointBehaviour));

		GameObject player = new GameObject("PlayerObject");
		player.AddComponent(typeof(Player));

		GameObject boat = BuildMotorBoat();
		boat.transform.position = new Vector3(1600f, 10f, 1600f);

		// The sea floor lies at 0 (the water at 10); a strip of land 20 high runs along the west edge (x = 0).
		GameObject ground = new GameObject("Terrain");
		Terrain terrain = (Terrain)ground.AddComponent(typeof(Terrain));
		terrain.terrainData.heights = new float[17, 17];
		for (int j = 0; j < 17; j++) terrain.terrainData.heights[0, j] = 20f;
		ground.AddComponent(typeof(TerrainCollider));

		GameObject water = new GameObject("WaterObject");
		water.AddComponent(typeof(WaterObjectAquatica));

		GameObject map = new GameObject("MapCamera");
		Camera mapCamera = (Camera)map.AddComponent(typeof(Camera));
		mapCamera.orthographic = true;
		mapCamera.orthographicSize = 300f;
		mapCamera.targetTexture = psgui.ChartRadarRT;
		mapCamera.enabled = false;
		map.transform.position = new Vector3(1600f, 500f, 1600f);
		map.transform.rotation = Quaternion.Euler(90f, 0f, 0f);

		// Under RootObject, so it hears "shipSwapped" and follows the new boat after a restart.
		GameObject route = Part(root.transform, "RouteObject", new Vector3(1600f, 0f, 1600f));
		route.AddComponent(typeof(RouteBehaviour));

		psgui.WeatherSystem = (AthmosphereBehaviour)BuildWeatherSystem().GetComponent(typeof(AthmosphereBehaviour));
		BuildRainEmitter();
		BuildHarbour(level);
		BuildRules(level);
		BuildTraffic(level);
		BuildScenery();
	}
}
