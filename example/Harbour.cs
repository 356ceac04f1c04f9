// The mooring points of the level scenes, as AnlegeBehaviour looks them up: objects tagged "Anlegestelle", each
// with a "Capsule" child whose renderer is the highlight. They stand on a quay edge 1 m above the water along
// z at x = 1597, 8 m apart, so the boat at its start position (1600, 10, 1600, bow along +z) lies port side
// to with three of them within reach (12 m).
using UnityEngine;

public static partial class Scenes
{
	static partial void BuildHarbour(int level)
	{
		for (int i = 0; i < 6; i++)
		{
			GameObject point = new GameObject("Anlegestelle");
			point.tag = "Anlegestelle";
			point.transform.position = new Vector3(1597f, 11f, 1577f + 8f * i);
			Part(point.transform, "Capsule", Vector3.zero);
		}
	}
}
