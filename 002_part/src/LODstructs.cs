/*
 * Data for distance-based mesh swapping: levels with distance ranges, grouped per object with its
 * filter.
 */
using UnityEngine;

public struct LODLevelStruct 
{
	public int minDistance;
	public int maxDistance;
	public Mesh lodMesh;
}

public struct LODObjectStruct 
{
	public int currentIndex;
	public LODLevelStruct[] lodLevels;  
	public MeshFilter meshFilter;
	public Transform trans;
}
