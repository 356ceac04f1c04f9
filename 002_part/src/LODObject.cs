/*
 * Gathers its LODLevel components into lodLevels, each at the slot given by its index. If a
 * LODMaster exists, OnEnable queues a struct with the master and then destroys those components
 * and itself. Otherwise InvokeRepeating calls UpdateLodLevel every 1.5 seconds; it recopies the
 * levels' values and steps one level based on squared camera distance.
 */
using UnityEngine;

public class LODObject : MonoBehaviour {
	
	public int currentIndex = 0;
	private Component[] lodBehav;
	public LODLevelStruct[] lodLevels;
	private MeshFilter meshFilter;
	public float currentDistance;

	public void Start(){
		InvokeRepeating("UpdateLodLevel", 0.0f, 1.5f);
	}
	
	public void OnEnable(){
		
		lodBehav = GetComponents(typeof(LODLevel));
		lodLevels = new LODLevelStruct[lodBehav.Length];
		// get LODLevel behaviours
		for(int i=0; i < lodBehav.Length; i++){
			LODLevel thisLevel = (LODLevel)lodBehav[i];
		
			// Indices must be unique and below the component count; a duplicate overwrites one
			// slot and leaves another with default values.
			lodLevels[thisLevel.index].minDistance = thisLevel.minDistance;
			lodLevels[thisLevel.index].maxDistance = thisLevel.maxDistance;
			lodLevels[thisLevel.index].lodMesh = thisLevel.lodMesh;
			
			// remove LODLevelBehaviour when using LODMaster
			if(LODMaster.instance){
				Destroy(thisLevel);
			}
		}
		
		// Looked up only once, so later re-enables keep the first MeshFilter.
		if (!meshFilter){
			meshFilter = (MeshFilter)GetComponent(typeof(MeshFilter));	
		}
		
		
		if(LODMaster.instance){
			lodBehav=null;
			LODMaster.instance.newLodObjs.Add(ToStruct());
			Destroy(this);
		}
	}
	
	public LODObjectStruct ToStruct(){
		LODObjectStruct newLodObj = new LODObjectStruct();
		newLodObj.currentIndex = 0;
		newLodObj.lodLevels = lodLevels;
		newLodObj.meshFilter = meshFilter;
		newLodObj.trans = transform;
		return newLodObj;
	}
	
	public void UpdateLodLevel () {
		
		// Recopying on each call picks up changes made to the LODLevel components since OnEnable.
		for(int i=0; i < lodBehav.Length; i++)
		{
			LODLevel thisLevel = (LODLevel)lodBehav[i];
			lodLevels[thisLevel.index].minDistance = thisLevel.minDistance;
			lodLevels[thisLevel.index].maxDistance = thisLevel.maxDistance;
			lodLevels[thisLevel.index].lodMesh = thisLevel.lodMesh;
		
		}
		
		// we can use sqrMagnitude to avoid usage of slow sqrt function
		currentDistance = (transform.position - Camera.main.transform.position).sqrMagnitude;
		if(currentDistance < Mathf.Pow(lodLevels[currentIndex].minDistance, 2) && currentIndex > 0) {
			currentIndex--;	
			meshFilter.mesh = lodLevels[currentIndex].lodMesh;
			
			
		} else if (currentDistance > Mathf.Pow(lodLevels[currentIndex].maxDistance, 2) && currentIndex < lodLevels.Length-1) {
			currentIndex++;	
			meshFilter.mesh = lodLevels[currentIndex].lodMesh;
		
		}
	
	
	}
	
}
