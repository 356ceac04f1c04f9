// The traffic parts of a level as NPCShipController, the AI agents and Pathfinding look them up: "NPCs" (the
// spawned boats' parent), "SpawnPoints" (the respawn points' parent), "WayPoints" with Pathfinding (tag
// "pathfinding") and "WaterPlane", a trigger plane just above the flat sea floor. Pathfinding takes a cell for water
// where its ray from above meets the plane (at or below the water level, 10) before land or anything standing in the
// water, and the pursuers take the ground for a shore where their ray meets the terrain first; lying under the boats,
// the plane leaves their contacts and the HUD's depth ray (boat to ground) as they were. It covers a strip from
// x 1350 to 1850 and from the south to the north edge, past the start: a node on each 100 m cell of it (few, so the
// graph builds fast), respawn points on its south and north edge rows, and the pursuers keep to it. The prefabs: the
// five NPC boats the controller picks from, each with a pursuing agent on NPCShip's kinematic body but the route boat
// "BMB37Prefab" (a free body), the two sailing kinds with their sails (TrimBehaviour), the A* node and the respawn
// point. The hulls stand 3 m above the water, where the radar's rays (at 12) meet them.
using UnityEngine;

public static partial class Scenes
{
	static readonly string[] NPCBoatNames = { "Bert450ForPrefab", "BMB37Prefab", "SeglerKleinPrefab", "SeglerGrossPrefab", "InnenborderPrefab" };

	static partial void RegisterTraffic()
	{
		foreach (string n in NPCBoatNames)
		{
			string name = n;
			Host.RegisterPrefab("Prefabs/" + name, () => name == "BMB37Prefab" ? BuildRouteBoat(name) : name.StartsWith("Segler") ? BuildSailingBoat(name) : BuildPursuer(name));
		}
		Host.RegisterPrefab("Prefabs/AstarNode", () => Tagged("AstarNode", "AstarNode", typeof(Node)));
		Host.RegisterPrefab("Prefabs/RespawnPoint", () => Tagged("RespawnPoint", "Respawn"));
	}

	static partial void BuildTraffic(int level)
	{
		new GameObject("NPCs");
		new GameObject("SpawnPoints");

		GameObject water = new GameObject("WaterPlane");
		water.transform.position = new Vector3(0f, 0.001f, 0f);
		BoxCollider plane = (BoxCollider)water.AddComponent(typeof(BoxCollider));
		plane.center = new Vector3(1600f, 0f, 1600f);
		plane.size = new Vector3(500f, 0f, 3100f);
		plane.isTrigger = true;

		Tagged("WayPoints", "pathfinding", typeof(Pathfinding));
	}

	/// <summary>An empty object with a tag and components (no collider: node rays must pass it).</summary>
	static GameObject Tagged(string name, string tag, params System.Type[] types)
	{
		GameObject g = new GameObject(name, types);
		g.tag = tag;
		return g;
	}

	/// <summary>An NPC hull as the agents look it up: rigidbody (no gravity; the agents move it), box, renderer,
	/// engine sound and the spray emitter tagged "EngineSpume". The agent is added by the caller. With onWater the
	/// hull carries NPCShip instead of the rigidbody: its Start, before the agent's, makes the kinematic body.</summary>
	public static GameObject BuildNPCBoat(string name, bool onWater = false)
	{
		GameObject boat = Part(null, name, Vector3.zero);
		if (onWater)
			boat.AddComponent(typeof(NPCShip));
		else
		{
			Rigidbody body = (Rigidbody)boat.AddComponent(typeof(Rigidbody));
			body.mass = 3000f;
			body.useGravity = false;
		}
		BoxCollider hull = (BoxCollider)boat.AddComponent(typeof(BoxCollider));
		hull.center = new Vector3(0f, 1f, 0f);
		hull.size = new Vector3(2.5f, 4f, 6f);
		AudioSource engine = (AudioSource)boat.AddComponent(typeof(AudioSource));
		engine.clip = Clip("npcEngine");
		engine.loop = true;
		GameObject spume = Part(boat.transform, "EngineSpume", new Vector3(0f, -0.5f, -3f));
		spume.tag = "EngineSpume";
		spume.AddComponent(typeof(ParticleEmitter));
		return boat;
	}

	/// <summary>A boat of the controller: it comes up near the player, seeks points around it, evades, leaves.</summary>
	static GameObject BuildPursuer(string name)
	{
		GameObject boat = BuildNPCBoat(name, true);
		AIAgent_FlockPursuit agent = (AIAgent_FlockPursuit)boat.AddComponent(typeof(AIAgent_FlockPursuit));
		agent.maxSpeed = 0.4f;
		agent.stopRadius = 20f;
		agent.rotationSpeed = 1f;
		agent.deceleration = 2f;
		agent.collisionSphereRadius = 10f;
		agent.seperationAngle = 0.5f;
		agent.normalAmount = 0.5f;
		agent._drag = 1f;
		agent._angularDrag = 1f;
		agent.MaterialPool = new Material[] { new Material(), new Material() };
		return boat;
	}

	/// <summary>A sailing pursuer: its child "Trim" (TrimBehaviour) swings itself and the two sails, jib and mainsail,
	/// to the wind's lee side and gives each sail the mesh of that side ([0] port, [1] starboard); one of two colour
	/// sets is picked at Start.</summary>
	static GameObject BuildSailingBoat(string name)
	{
		GameObject boat = BuildPursuer(name);
		TrimBehaviour trim = (TrimBehaviour)Part(boat.transform, "Trim", new Vector3(0f, 2f, 0f)).AddComponent(typeof(TrimBehaviour));
		trim.Vorsegel = Part(boat.transform, "Vorsegel", new Vector3(0f, 4f, 1.5f));
		trim.Grosssegel = Part(boat.transform, "Grosssegel", new Vector3(0f, 4f, -0.5f));
		trim.VorsegelMeshes = new Mesh[] { Box(1f), Box(1f) };
		trim.GrosssegelMeshes = new Mesh[] { Box(1f), Box(1f) };
		trim.VorsegelMaterials = new Material[] { new Material(), new Material() };
		trim.GrosssegelMaterials = new Material[] { new Material(), new Material() };
		return boat;
	}

	/// <summary>A boat of the controller on an A* route of the graph from one respawn point to another; it leaves at
	/// the route's end. SeekAndArrive drives it by the body's velocity, so it keeps the free body (NPCShip would make it
	/// kinematic, and a kinematic body does not move by its velocity).</summary>
	static GameObject BuildRouteBoat(string name)
	{
		GameObject boat = BuildNPCBoat(name);
		SeekAndArrive agent = (SeekAndArrive)boat.AddComponent(typeof(SeekAndArrive));
		agent.maxSpeed = 10f;
		agent.stopRadius = 10f;
		agent.rotationSpeed = 1f;
		agent.deceleration = 2f;
		agent.MaterialPool = new Material[] { new Material(), new Material() };
		return boat;
	}
}
