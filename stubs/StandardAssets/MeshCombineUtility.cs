// A plain stand-in for the helper that Unity's Standard Assets gave the project: it merges mesh instances
// (one submesh each, moved by their matrix) into one mesh. Written from its caller, SelectiveCombineChildren.
using System.Collections.Generic;
using UnityEngine;

public class MeshCombineUtility
{
	public struct MeshInstance
	{
		public Mesh mesh;
		public int subMeshIndex;
		public Matrix4x4 transform;
	}

	/// <summary>One mesh holding every instance's vertices, normals and uvs, and the triangles of its submesh.
	/// The triangles stay a list; strips are not made.</summary>
	public static Mesh Combine(MeshInstance[] combines, bool generateStrips)
	{
		List<Vector3> vertices = new List<Vector3>(), normals = new List<Vector3>();
		List<Vector2> uv = new List<Vector2>();
		List<int> triangles = new List<int>();
		foreach (MeshInstance instance in combines)
		{
			if (instance.mesh == null) continue;
			int offset = vertices.Count;
			Mesh m = instance.mesh;
			foreach (Vector3 v in m.vertices) vertices.Add(instance.transform.MultiplyPoint(v));
			for (int i = 0; i < m.vertices.Length; i++)
				normals.Add(i < m.normals.Length ? instance.transform.MultiplyVector(m.normals[i]).normalized : Vector3.up);
			for (int i = 0; i < m.vertices.Length; i++) uv.Add(i < m.uv.Length ? m.uv[i] : Vector2.zero);
			foreach (int t in m.GetTriangles(instance.subMeshIndex)) triangles.Add(t + offset);
		}
		Mesh mesh = new Mesh();
		mesh.name = "Combined Mesh";
		mesh.vertices = vertices.ToArray();
		mesh.normals = normals.ToArray();
		mesh.uv = uv.ToArray();
		mesh.triangles = triangles.ToArray();
		mesh.RecalculateBounds();
		return mesh;
	}
}
