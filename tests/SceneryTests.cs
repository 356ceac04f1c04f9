/*
 * Builds a bare scene of a tagged main camera plus the start program's scenery, then moves that
 * camera and steps frames. The tests cover level-of-detail switching, mesh combining per material,
 * a sector beacon, a billboard, and two scripted cameras. The static cam field is set again by
 * each Build and lets tests move the viewer.
 */
using UnityEngine;
using Xunit;

public class SceneryTests
{
	static Transform cam;

	/// <summary>A main camera at the given place and the start program's scenery.</summary>
	static void Build(Vector3 camera)
	{
		Debug.echo = false;
		Host.Reset();
		Host.Build(() =>
		{
			GameObject c = new GameObject("Camera");
			c.tag = "MainCamera";
			c.AddComponent(typeof(Camera));
			c.transform.position = camera;
			cam = c.transform;
			Scenes.BuildScenery();
		});
	}

	static Transform Find(string name) { return GameObject.Find(name).transform; }

	/// <summary>
	/// Gives the cosine of the angle between direction and the line from→to, so 1 means pointing
	/// straight at to.
	/// </summary>
	static float Facing(Vector3 direction, Vector3 from, Vector3 to) { return Vector3.Dot(direction.normalized, (to - from).normalized); }

	[Fact]
	public void LodSwitchesOneLevelPerCheckAwayAndBack()
	{
		Build(new Vector3(1600, 12, 1700));
		MeshFilter filter = Find("LODObject").GetComponent<MeshFilter>();
		Host.Step(2);
		Assert.Equal("LOD0", filter.sharedMesh.name);
		Assert.Null(Find("LODObject").GetComponent<LODObject>());

		// Moving the camera 900 m away switches the mesh one level per frame, from LOD0 to LOD1 to
		// LOD2, and it stays at LOD2. Moving back steps down again one level per frame.
		cam.position = new Vector3(1600, 12, 2600);
		Host.Step(1);
		Assert.Equal("LOD1", filter.sharedMesh.name);
		Host.Step(1);
		Assert.Equal("LOD2", filter.sharedMesh.name);
		Host.Step(1);
		Assert.Equal("LOD2", filter.sharedMesh.name);

		cam.position = new Vector3(1600, 12, 1700);
		Host.Step(1);
		Assert.Equal("LOD1", filter.sharedMesh.name);
		Host.Step(1);
		Assert.Equal("LOD0", filter.sharedMesh.name);
	}

	[Fact]
	public void CombiningMakesOneMeshPerMaterialAndHidesTheOriginals()
	{
		Build(new Vector3(1600, 12, 1700));
		GameObject single = null, kept = null;
		Material m = new Material();
		// Three quads share one mesh and one material. The last one, Base, is tagged FestFeuerBase
		// and kept, so only A and B are combined.
		Host.Build(() =>
		{
			single = new GameObject("Single");
			single.AddComponent(typeof(SelectiveCombineChildren));
			Mesh q = new Mesh();
			q.vertices = new Vector3[4];
			q.triangles = new[] { 0, 1, 2, 0, 2, 3 };
			foreach (string n in new[] { "A", "B", "Base" })
			{
				GameObject part = new GameObject(n, typeof(MeshFilter), typeof(MeshRenderer));
				part.transform.parent = single.transform;
				part.GetComponent<MeshFilter>().sharedMesh = q;
				part.renderer.sharedMaterial = m;
				kept = part;
			}
			kept.tag = "FestFeuerBase";
		});
		Host.Step(1);

		Transform parent = Find("CombineParent");
		int combined = 0;
		// Besides the combined meshes, every child of CombineParent must have its renderer off.
		// Wall combines two quads (8 vertices, 12 indices); each other material has one (4 and 6).
		foreach (Transform t in parent)
		{
			if (t.name != "Combined mesh") { Assert.False(t.renderer.enabled); continue; }
			combined++;
			Mesh mesh = t.GetComponent<MeshFilter>().sharedMesh;
			string material = t.renderer.sharedMaterial.name;
			Assert.Equal(material == "Wall" ? 8 : 4, mesh.vertexCount);
			Assert.Equal(material == "Wall" ? 12 : 6, mesh.triangles.Length);
			if (material == "Roof") Assert.Equal(3f, mesh.vertices[0].y, 4);
		}
		Assert.Equal(2, combined);

		// 8 vertices are the two quads A and B. The tagged Base keeps its own renderer on.
		Assert.Equal(8, single.GetComponent<MeshFilter>().sharedMesh.vertexCount);
		Assert.Same(m, single.renderer.sharedMaterial);
		Assert.True(single.renderer.enabled);
		Assert.False(single.transform.Find("A").renderer.enabled);
		Assert.True(kept.renderer.enabled);
	}

	[Fact]
	public void BeaconBlinksByPatternInTheViewersSectorColour()
	{
		Build(new Vector3(1600, 12, 1700));
		Renderer light = Find("Festfeuer").Find("LeuchtfeuerLight").renderer;
		string blink = Find("Festfeuer").GetComponent<FestfeuerBehaviour>().Blink;
		Host.Step(13);
		// After the first 13 frames, each 25-frame wait moves one place along the blink pattern,
		// so k runs 2, 0, 1 for each position. '.' means the light is on.
		int k = 1;
		foreach (Vector3 at in new[] { new Vector3(1600, 12, 1700), new Vector3(1700, 12, 1560), new Vector3(1600, 12, 1500) })
		{
			cam.position = at;
			for (int i = 0; i < 3; i++)
			{
				Host.Step(25);
				k = (k + 1) % 3;
				// At z = 1500 the light stays off. It shows red from (1600, 1700) and green from
				// (1700, 1560).
				Assert.Equal(blink[k] == '.' && at.z != 1500, light.enabled);
				if (at.z != 1500) Assert.Equal(at.z == 1700 ? Color.red : Color.green, light.material.GetColor("_Color"));
			}
		}
	}

	[Fact]
	public void BillboardFacesTheCameraAndTheBollardCapsuleIsHidden()
	{
		Build(new Vector3(1600, 40, 1700));
		Transform billboard = Find("Billboard");
		Host.Step(1);
		// A value above 0.9999 puts the billboard's back within about 0.8 degrees of the camera
		// direction.
		Assert.True(Facing(-billboard.forward, billboard.position, cam.position) > 0.9999f);
		cam.position = new Vector3(1500, 12, 1550);
		Host.Step(1);
		Assert.True(Facing(-billboard.forward, billboard.position, cam.position) > 0.9999f);

		Transform capsule = Find("Poller").Find("Capsule");
		Assert.False(capsule.renderer.enabled);
	}

	[Fact]
	public void TurntableTurnsAndShakingCameraStaysNearAndTurnsToItsTarget()
	{
		Build(new Vector3(1600, 12, 1700));
		Transform turn = Find("TurnCamera"), shakey = Find("ShakeyCamera"), target = Find("Festfeuer");
		Vector3 origin = shakey.position;
		float before = Facing(shakey.forward, origin, target.position);
		Host.Step(1);
		// The turntable turns 0.1 degrees each frame, so 100 frames make 10 degrees.
		Assert.Equal(0.1, turn.eulerAngles.y, 0.001);
		Host.Step(99);
		Assert.Equal(10.0, turn.eulerAngles.y, 0.01);

		// The shaking camera must stay within 0.1 m of where it began. Its cosine to the target
		// must rise from below 0.9 to above 0.999.
		Assert.True((shakey.position - origin).magnitude < 0.1f);
		Assert.True(before < 0.9f);
		Assert.True(Facing(shakey.forward, shakey.position, target.position) > 0.999f);
	}
}
