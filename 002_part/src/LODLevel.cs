/*
 * Holds one LOD stage: its mesh, array slot and camera-distance band.
 */
using UnityEngine;

public class LODLevel : MonoBehaviour {
	public int minDistance;
	public int maxDistance;
	public int index;
	public Mesh lodMesh;
}
