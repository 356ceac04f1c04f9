/*
 * Central LOD switcher. LODObject components queue LODObjectStruct entries into newLodObjs, and
 * Update appends any queued entries to lodObjs. Every checkEveryXFrame frames, LateUpdate compares
 * each entry's squared camera distance with its current level's band, steps one level and swaps
 * the mesh. Awake publishes the instance that LODObject checks for.
 */
using UnityEngine;
using System.Collections;

public class LODMaster : MonoBehaviour {
	public static LODMaster instance;
	/// <summary>
	/// Must be at least 1, since LateUpdate divides the frame count by it.
	/// </summary>
	public int checkEveryXFrame = 1;
	public ArrayList newLodObjs;
	private float currentDistance;
	private LODObjectStruct[] lodObjs;
	
	public void  Awake (){
		instance = this;
		newLodObjs = new ArrayList();
		lodObjs = new LODObjectStruct[0];
	}
	
	public void Update(){
		// early exit
		if(newLodObjs.Count == 0){
			return;
		}
		
		LODObjectStruct[] completeLODList = new LODObjectStruct[newLodObjs.Count + lodObjs.Length];
		for(int i = 0; i < lodObjs.Length; i++){
			completeLODList[i] = lodObjs[i];
		}
		
		for(int j = 0; j < newLodObjs.Count; j++){
			completeLODList[lodObjs.Length+j] = (LODObjectStruct)newLodObjs[j];
		}
		
		lodObjs = completeLODList;
		newLodObjs.Clear();
	}
	
	public void LateUpdate () {
		// early exit
		if ( Time.frameCount % checkEveryXFrame != 0 ){
			return;
		}
		
		for(int i=0; i< lodObjs.Length; i++){
		
			// An object destroyed in play leaves the list; the last entry takes its place.
			if(!lodObjs[i].trans){
				// The decrement makes the loop examine the moved entry at this slot next.
				lodObjs[i--] = lodObjs[lodObjs.Length-1];
				System.Array.Resize(ref lodObjs, lodObjs.Length-1);
				continue;
			}
			
			currentDistance = (lodObjs[i].trans.position - Camera.main.transform.position).sqrMagnitude;
			
			// Squared bounds: a minDistance of 20 compares against 400. Only one step is taken per
			// check, so a large jump in distance crosses levels over several checks.
			if(currentDistance < Mathf.Pow(lodObjs[i].lodLevels[lodObjs[i].currentIndex].minDistance, 2)
				&& lodObjs[i].currentIndex > 0) {
					lodObjs[i].currentIndex--;
					lodObjs[i].meshFilter.mesh = lodObjs[i].lodLevels[lodObjs[i].currentIndex].lodMesh;
					
			} else if (currentDistance > Mathf.Pow(lodObjs[i].lodLevels[lodObjs[i].currentIndex].maxDistance, 2)
					&& lodObjs[i].currentIndex < lodObjs[i].lodLevels.Length - 1) {
				
					lodObjs[i].currentIndex++;
					lodObjs[i].meshFilter.mesh = lodObjs[i].lodLevels[lodObjs[i].currentIndex].lodMesh;
					
				}
			
		}
	}
}
