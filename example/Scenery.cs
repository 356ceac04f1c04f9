// The scenery helpers a level holds: LOD switching, mesh combining, a beacon, a billboard, a bollard and two
// small cameras (shaking and turntable), each built from the objects, names and components its script looks up.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>A flat square mesh of the given size (four vertices, two triangles).</summary>
	static Mesh Quad(string name, float size)
	{
		Mesh m = new Mesh();
		m.name = name;
		float h = size / 2f;
		m.vertices = new[] { new Vector3(-h, 0, -h), new Vector3(-h, 0, h), new Vector3(h, 0, h), new Vector3(h, 0, -h) };
		m.normals = new[] { Vector3.up, Vector3.up, Vector3.up, Vector3.up };
		m.uv = new[] { new Vector2(0, 0), new Vector2(0, 1), new Vector2(1, 1), new Vector2(1, 0) };
		m.triangles = new[] { 0, 1, 2, 0, 2, 3 };
		m.RecalculateBounds();
		return m;
	}

	/// <summary>One of each scenery helper, placed near the middle of the 3200 x 3200 world and clear of (1600, 10, 1600).</summary>
	public static void BuildScenery()
	{
		// LODMaster first: LODObject hands itself over when it is enabled and the master is there.
		new GameObject("LODMaster").AddComponent(typeof(LODMaster));

		GameObject lod = new GameObject("LODObject");
		lod.transform.position = new Vector3(1600, 10, 1680);
		int[] minDistance = { 0, 150, 400 }, maxDistance = { 150, 400, 10000 };
		Mesh[] lodMeshes = { Quad("LOD0", 10), Quad("LOD1", 10), Quad("LOD2", 10) };
		((MeshFilter)lod.AddComponent(typeof(MeshFilter))).sharedMesh = lodMeshes[0];
		((MeshRenderer)lod.AddComponent(typeof(MeshRenderer))).sharedMaterial = new Material();
		for (int i = 0; i < 3; i++)
		{
			LODLevel level = (LODLevel)lod.AddComponent(typeof(LODLevel));
			level.index = i;
			level.minDistance = minDistance[i];
			level.maxDistance = maxDistance[i];
			level.lodMesh = lodMeshes[i];
		}
		lod.AddComponent(typeof(LODObject));

		GameObject combine = new GameObject("CombineParent");
		combine.transform.position = new Vector3(1680, 10, 1600);
		combine.AddComponent(typeof(SelectiveCombineChildren));
		Material wall = new Material(), roof = new Material();
		wall.name = "Wall";
		roof.name = "Roof";
		Part(combine.transform, "Part0", new Vector3(0, 0, 0), Quad("Part0", 4), wall);
		Part(combine.transform, "Part1", new Vector3(5, 0, 0), Quad("Part1", 4), wall);
		Part(combine.transform, "Part2", new Vector3(0, 3, 0), Quad("Part2", 6), roof);

		GameObject beacon = new GameObject("Festfeuer");
		beacon.transform.position = new Vector3(1600, 12, 1560);
		FestfeuerBehaviour feuer = (FestfeuerBehaviour)beacon.AddComponent(typeof(FestfeuerBehaviour));
		feuer.mInterval = 0.5f;
		feuer.Blink = "..-";
		ColorSektor red = (ColorSektor)beacon.AddComponent(typeof(ColorSektor));
		red.mColor = Color.red;
		red.minAngle = 45;
		red.maxAngle = 135;
		ColorSektor green = (ColorSektor)beacon.AddComponent(typeof(ColorSektor));
		green.mColor = Color.green;
		green.minAngle = 225;
		green.maxAngle = 135;
		GameObject light = new GameObject("LeuchtfeuerLight");
		light.transform.parent = beacon.transform;
		light.transform.localPosition = new Vector3(0, 2, 0);
		light.AddComponent(typeof(Light));
		((MeshRenderer)light.AddComponent(typeof(MeshRenderer))).sharedMaterial = new Material();

		GameObject billboard = new GameObject("Billboard");
		billboard.transform.position = new Vector3(1560, 10, 1600);
		billboard.AddComponent(typeof(BillboardBehaviour));

		GameObject poller = new GameObject("Poller");
		poller.transform.position = new Vector3(1640, 11, 1580);
		poller.AddComponent(typeof(PollerBehaviour));
		GameObject capsule = new GameObject("Capsule");
		capsule.transform.parent = poller.transform;
		capsule.transform.localPosition = Vector3.zero;
		capsule.AddComponent(typeof(MeshRenderer));

		GameObject shakey = new GameObject("ShakeyCamera");
		shakey.transform.position = new Vector3(1560, 20, 1620);
		shakey.AddComponent(typeof(Camera));
		Rigidbody body = (Rigidbody)shakey.AddComponent(typeof(Rigidbody));
		body.useGravity = false;
		body.drag = 1;
		((ShakeyCamera)shakey.AddComponent(typeof(ShakeyCamera))).target = beacon.transform;

		GameObject turn = new GameObject("TurnCamera");
		turn.transform.position = new Vector3(1640, 30, 1640);
		turn.AddComponent(typeof(Camera));
		turn.AddComponent(typeof(TurnCameraScript));
	}
}
