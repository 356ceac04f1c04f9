// Job 21, traffic: the NPC controller, the pursuing and route agents, the A* graph, a route boat and a sailing boat
// of the controller; the radar sees the traffic; a waiting mission ship takes a collision.
using System;
using UnityEngine;
using Xunit;

public class TrafficTests
{
	/// <summary>A level loaded as from the menu, with the traffic density of the conditions page.</summary>
	static void Level(int level, int density, int seed = 0)
	{
		Play.Load(0);
		UnityEngine.Random.seed = seed;
		GameObject loading = new GameObject("LoadingObject");
		LoadingScreenBehaviour screen = (LoadingScreenBehaviour)loading.AddComponent(typeof(LoadingScreenBehaviour));
		screen.valpass = new Values2Pass();
		screen.valpass.trafficDensity = density;
		UnityEngine.Object.DontDestroyOnLoad(loading);
		Host.LoadScene(level);
		Host.Step(2);
	}

	/// <summary>Runs frames of 0.1 s until the game time reaches t or the condition holds.</summary>
	static void Until(float t, Func<bool> done = null)
	{
		Host.frameTime = 0.1f;
		try { while (Time.time < t && (done == null || !done())) Host.Step(1); }
		finally { Host.frameTime = 0.02f; }
	}

	static float Flat(Vector3 a, Vector3 b) { return new Vector2(a.x - b.x, a.z - b.z).magnitude; }

	[Fact]
	public void ControllerSpawnsTheChosenDensityAndAddsOneBoatEveryFiveSecondsWhileBelowIt()
	{
		Level(2, 2);
		Transform npcs = GameObject.Find("NPCs").transform;
		Assert.Equal(2, npcs.childCount);
		// Both boats are put beyond 30 stop radii of the player: their distance check removes them at 3 s.
		foreach (Transform boat in npcs) boat.position += new Vector3(0f, 0f, -1000f);
		Until(4f);
		Assert.Equal(0, npcs.childCount);
		Until(6f);
		Assert.Equal(1, npcs.childCount);
		Until(11f);
		Assert.Equal(2, npcs.childCount);
		Until(16f);
		Assert.Equal(2, npcs.childCount);
	}

	[Fact]
	public void PursuerSeeksNearThePlayerEvadesInsideItsStopRadiusAndLeavesAfterItsRounds()
	{
		Level(2, 1);
		AIAgent_FlockPursuit boat = (AIAgent_FlockPursuit)GameObject.Find("NPCs").transform.GetComponentInChildren(typeof(AIAgent_FlockPursuit));
		Transform player = GameObject.FindWithTag("Player").transform;
		// Between two rounds it is put 80 m north of the player: it heads back for a point near the player.
		Until(10f, () => boat.evasionCount == 1);
		boat.transform.position = player.position + new Vector3(0f, 0f, 80f);
		boat.evasionCount = 9;		// its tenth round is the last
		Until(Time.time + 10f, () => boat.evasionTime > 0f);
		float near = Flat(boat.transform.position, player.position);
		// Its points lie within (1 + 1.42) stop radii of the player, and it evades within one stop radius of them.
		Assert.True(near < 3.5f * boat.stopRadius, "evades at " + near);
		Until(Time.time + 2f);
		Assert.True(Flat(boat.transform.position, player.position) > near + 5f);
		Until(Time.time + 4f, () => boat.evasionCount == 10);
		Assert.Equal(10, boat.evasionCount);
		boat.evasionTime = 6.95f;		// its flight ends early in a frame of five physics steps
		Until(Time.time + 1f, () => !boat);
		Assert.False(boat);
		Assert.Equal(0, GameObject.Find("NPCs").transform.childCount);
		// The count went down with it: the controller sends a new boat at its next five-second check.
		Until(Time.time + 5f, () => GameObject.Find("NPCs").transform.childCount == 1);
		Assert.Equal(1, GameObject.Find("NPCs").transform.childCount);
		// It was counted out once, not in each later step of that frame: the next check sends none.
		Until(Time.time + 5.5f);
		Assert.Equal(1, GameObject.Find("NPCs").transform.childCount);
	}

	[Fact]
	public void ControllersSailingBoatRidesTheWaterAndTrimsItsSailsToTheWindsSide()
	{
		Level(2, 5);
		TrimBehaviour trim = (TrimBehaviour)GameObject.Find("NPCs").transform.GetComponentInChildren(typeof(TrimBehaviour));
		Transform boat = trim.transform.parent;
		Assert.True(boat.rigidbody.isKinematic);
		((Behaviour)boat.GetComponent(typeof(AIAgent_FlockPursuit))).enabled = false;
		Player player = (Player)GameObject.Find("PlayerObject").GetComponent(typeof(Player));
		player.setWindValues(0f, 5f);
		// Heading 45 degrees off a north wind: the trim swings 45 degrees, the mainsail takes the mesh of one side.
		boat.rotation = Quaternion.AngleAxis(45f, Vector3.up);
		Host.Step(2);
		cGeoMipMapGrid grid = ((WaterObjectAquatica)GameObject.Find("WaterObject").GetComponent(typeof(WaterObjectAquatica))).getWaterGrid();
		Assert.Equal(10f + grid.GetHeightAtPosition(new Vector2(boat.position.x, boat.position.z)), boat.position.y, 3);
		Assert.Equal(315f, trim.transform.localEulerAngles.y, 1);
		Assert.Same(trim.GrosssegelMeshes[1], trim.Grosssegel.GetComponent<MeshFilter>().mesh);
		// Heading 180: the other side.
		boat.rotation = Quaternion.AngleAxis(180f, Vector3.up);
		Host.Step(1);
		Assert.Equal(0f, trim.transform.localEulerAngles.y, 1);
		Assert.Same(trim.GrosssegelMeshes[0], trim.Grosssegel.GetComponent<MeshFilter>().mesh);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void RouteAgentPassesItsStationsInOrderAndStartsAgainAfterTheLast()
	{
		Level(2, 0);
		AIAgent_Pedestrian ship = null;
		GameObject[] stations = new GameObject[3];
		Host.Build(() =>
		{
			for (int i = 0; i < 3; i++)
			{
				stations[i] = new GameObject("Station" + i);
				stations[i].transform.position = new Vector3(1700f + 40f * (i >> 1), 10f, 1800f - 40f * (i & 1));
			}
			ship = (AIAgent_Pedestrian)Scenes.BuildNPCBoat("RouteShip").AddComponent(typeof(AIAgent_Pedestrian));
			ship.PathObjects = stations;
			ship.MaterialPool = new Material[] { new Material() };
			ship.maxSpeed = 0.3f;
			ship.stopRadius = 5f;
			ship.rotationSpeed = 1f;
			ship.collisionSphereRadius = 5f;
			ship.StbCourseChange = Scenes.Clip("StbCourseChange");
			ship.BbCourseChange = Scenes.Clip("BbCourseChange");
		});
		Host.Step(1);
		Assert.Same(GameObject.Find("NPCs").transform, ship.transform.parent);
		Assert.True(Flat(ship.transform.position, stations[0].transform.position) < 5f);
		Assert.Equal(1, ship.currentPathStation);
		Until(Time.time + 10f, () => ship.currentPathStation == 2);
		Assert.True(Flat(ship.transform.position, stations[1].transform.position) < 10f);
		Assert.Single(ship.audio.oneShots);
		Until(Time.time + 10f, () => ship.currentPathStation == 1);
		// Past the last station it is put back at the first and heads for the second again.
		Assert.True(Flat(ship.transform.position, stations[0].transform.position) < 5f);
		Assert.Single(ship.audio.oneShots);
		// Turned away from its station, with a turn of more than five degrees a step: it stops while it turns, then goes on.
		ship.rotationSpeed = 5f;
		ship.transform.rotation = Quaternion.LookRotation(ship.transform.position - stations[1].transform.position);
		Until(Time.time + 10f, () => ship.currentPathStation == 2);
		Assert.Equal(2, ship.currentPathStation);
	}

	static Node NodeAt(Pathfinding graph, float x, float z)
	{
		foreach (Node n in graph.nodes) if (n.transform.position.x == x && n.transform.position.z == z) return n;
		return null;
	}

	static bool Linked(Node a, Node b)
	{
		foreach (Node.Edge e in a.edges) if (e.otherNode == b) return true;
		return false;
	}

	[Fact]
	public void GraphHasANodePerWaterCellJoinsVisibleNeighboursAndRoutesAlongItsEdges()
	{
		Level(2, 0);
		Pathfinding graph = (Pathfinding)GameObject.Find("WayPoints").GetComponent(typeof(Pathfinding));
		// A node on each 100 m cell where a ray from above meets the water plane first (x 1400..1800, z 100..3100),
		// none where the player's hull stood.
		int cells = 0;
		for (int x = 1300; x <= 1900; x += 100)
			for (int z = 0; z <= 3200; z += 100)
			{
				RaycastHit hit;
				bool water = Physics.Raycast(new Vector3(x, 100f, z), -Vector3.up, out hit, 150f) && hit.collider.name == "WaterPlane";
				Node node = NodeAt(graph, x, z);
				Assert.True(water == (node != null), x + ", " + z);
				if (water) { cells++; Assert.Equal(10f, node.transform.position.y); }
			}
		Assert.Equal(cells, graph.nodes.Count);
		Assert.Null(NodeAt(graph, 1600f, 1600f));
		// An open node is joined to its eight neighbours, one at the plane's side to five.
		Node open = NodeAt(graph, 1500f, 2500f);
		Assert.Equal(8, open.edges.Count);
		foreach (Node.Edge e in open.edges)
		{
			Assert.InRange(open.distanceTo(e.otherNode), 100f, 141.5f);
			Assert.Equal(open.distanceTo(e.otherNode), e.distance, 3);
		}
		Assert.Equal(5, NodeAt(graph, 1400f, 2500f).edges.Count);

		// A wall across the water from the west side to x = 1740 hides the neighbours on either side of it.
		Host.Build(() => ((BoxCollider)new GameObject("Wall").AddComponent(typeof(BoxCollider))).size = new Vector3(390f, 10f, 4f));
		GameObject.Find("Wall").transform.position = new Vector3(1545f, 10f, 2250f);
		graph.UpdateEdges();
		Assert.False(Linked(NodeAt(graph, 1500f, 2200f), NodeAt(graph, 1500f, 2300f)));
		Assert.False(Linked(NodeAt(graph, 1500f, 2300f), NodeAt(graph, 1500f, 2200f)));
		Assert.True(Linked(NodeAt(graph, 1800f, 2200f), NodeAt(graph, 1800f, 2300f)));

		// A route between two points runs from the node nearest the one to the node nearest the other along edges,
		// round the wall's end; each point lies within 50 m of its node.
		Vector3[] route = graph.pathfindWithPosition(new Vector3(1490f, 10f, 2010f), new Vector3(1510f, 10f, 2490f));
		Node previous = null;
		bool round = false;
		for (int i = 0; i < route.Length; i++)
		{
			Node node = graph.findClosestNode(route[i]);
			Assert.True(Flat(route[i], node.transform.position) < 50f);
			if (i == 0) Assert.Same(NodeAt(graph, 1500f, 2000f), node);
			else Assert.True(Linked(previous, node));
			round |= node.transform.position.x == 1800f;
			previous = node;
		}
		Assert.Same(NodeAt(graph, 1500f, 2500f), previous);
		Assert.True(round);
	}

	[Fact]
	public void ControllersRouteBoatFollowsItsRouteStopByStopLeavesAtItsEndAndIsReplaced()
	{
		Level(2, 1, 1882);		// the controller's boat is a route boat, on a route of four points along the south edge
		Transform npcs = GameObject.Find("NPCs").transform;
		SeekAndArrive boat = (SeekAndArrive)npcs.GetComponentInChildren(typeof(SeekAndArrive));
		Vector3[] route = boat.Path;
		Assert.Equal(4, route.Length);
		Pathfinding graph = (Pathfinding)GameObject.Find("WayPoints").GetComponent(typeof(Pathfinding));
		// It starts at its start point, by a respawn point; its route runs from the node nearest that to the node
		// nearest its end point.
		Assert.True(Flat(boat.startPoint, boat.transform.position) < 1f);
		Assert.Contains(GameObject.FindGameObjectsWithTag("Respawn"), p => Flat(p.transform.position, boat.startPoint) < 10f);
		Assert.Same(graph.findClosestNode(boat.startPoint), graph.findClosestNode(route[0]));
		Assert.Same(graph.findClosestNode(boat.endPoint), graph.findClosestNode(route[route.Length - 1]));
		int station = 1;
		Assert.True(Flat(boat.stopPoint, route[station]) < 10f);
		// Each next stop is set when it comes within the stop radius of the last.
		while (boat && boat.Path == route && Time.time < 60f)
		{
			Vector3 stop = boat.stopPoint;
			Until(Time.time + 30f, () => !boat || boat.stopPoint != stop);
			if (!boat || boat.Path != route) break;
			Assert.True(Flat(boat.transform.position, stop) < 10f);
			station++;
			Assert.True(Flat(boat.stopPoint, route[station]) < 10f);
		}
		Assert.Equal(route.Length - 1, station);
		Until(Time.time + 30f, () => !boat);		// near its end it seeks new stops, at worst until it is stuck there
		Assert.False(boat);
		// The controller was told: it sends a new boat at its next five-second check.
		Until(Time.time + 5f, () => npcs.childCount == 1);
		Assert.Equal(1, npcs.childCount);
	}

	[Fact]
	public void RadarPaintsAControllersBoat()
	{
		Level(2, 1);
		Transform boat = GameObject.Find("NPCs").transform.GetChild(0);
		Play.Click("Sea chart");
		Play.Click("Radar on / off");
		Transform player = GameObject.FindWithTag("Player").transform;
		RadarBehaviour radar = (RadarBehaviour)player.GetComponent(typeof(RadarBehaviour));
		// The sweep paints the boat where it lies on the 256 px image of the 300 m round the player.
		Until(Time.time + 1f, () => Array.Exists(radar.radarHits.GetPixels(), c => c.Equals(Color.green)));
		Vector3 at = player.InverseTransformPoint(boat.position);
		int x = (int)((at.x + 150f) / 300f * 256f), z = (int)((at.z + 150f) / 300f * 256f), green = 0;
		for (int i = -6; i <= 6; i++)
			for (int j = -6; j <= 6; j++)
				if (radar.radarHits.GetPixel(x + i, z + j).Equals(Color.green)) green++;
		Assert.True(green > 0);
	}

	[Fact]
	public void RunningIntoAWaitingMissionShipLogsACollision()
	{
		// A mission ship waits with its agent switched off (its Start has not run); a collision still reaches the agent.
		Level(1, 0);
		Transform fisher = GameObject.Find("FischerPrefab").transform;
		Assert.False(((Behaviour)fisher.GetComponent(typeof(AIAgent_Pedestrian))).enabled);
		GameObject.FindWithTag("Player").transform.position = fisher.position + new Vector3(2f, 0f, 0f);
		Host.Step(2);
		Assert.Empty(Host.exceptions);
		Play.Click("Logbook");
		Assert.True(Play.Shows("Collision!"));
	}

	[Fact]
	public void PursuersComeUpOnTheWaterOutOfSightAndEachDrivesItsOwnSpray()
	{
		Level(2, 0);
		// The player lies 150 m off the west shore, whose land (above the water at 10) reaches x = 100.
		Transform player = GameObject.FindWithTag("Player").transform;
		player.position = new Vector3(150f, 10f, 1600f);
		Transform[] boats = new Transform[20];
		for (int i = 0; i < boats.Length; i++)
			boats[i] = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Bert450ForPrefab"))).transform;
		Host.Step(1);
		Plane[] view = GeometryUtility.CalculateFrustumPlanes(Camera.main);
		foreach (Transform boat in boats)
		{
			Assert.True(Terrain.activeTerrain.SampleHeight(boat.position) <= 10f, "on land at " + boat.position);
			Assert.False(GeometryUtility.TestPlanesAABB(view, new Bounds(boat.position, Vector3.zero)), "in sight at " + boat.position);
			Assert.True(((ParticleEmitter)boat.GetComponentInChildren(typeof(ParticleEmitter))).emitted > 0);
		}
	}

	[Fact]
	public void NPCShipTakesOverABodyItsHullAlreadyHas()
	{
		Level(2, 0);
		GameObject ship = null;
		Host.Build(() => (ship = Scenes.BuildNPCBoat("Ship")).AddComponent(typeof(NPCShip)));
		ship.transform.position = new Vector3(1700f, 0f, 1700f);
		Host.Step(3);
		Assert.Empty(Host.exceptions);
		Assert.True(ship.rigidbody.isKinematic);
		cGeoMipMapGrid grid = ((WaterObjectAquatica)GameObject.Find("WaterObject").GetComponent(typeof(WaterObjectAquatica))).getWaterGrid();
		Assert.Equal(10f + grid.GetHeightAtPosition(new Vector2(1700f, 1700f)), ship.transform.position.y, 3);
	}

	[Fact]
	public void RouteBoatFromTheSouthEdgeNeverEndsThereInItsStartsColumn()
	{
		Level(2, 1, 232);
		SeekAndArrive boat = (SeekAndArrive)GameObject.Find("NPCs").transform.GetComponentInChildren(typeof(SeekAndArrive));
		// The route test draws end points until one passes: two on the south edge lie in different 100 m columns.
		for (int i = 0; i < 100; i++)
		{
			boat.spawn();
			if (boat.startPoint.z < 1000f && boat.endPoint.z < 1000f)
				Assert.NotEqual((int)boat.startPoint.x / 100, (int)boat.endPoint.x / 100);
		}
	}
}
