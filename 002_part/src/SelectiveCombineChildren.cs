/*
 * Merges child meshes at startup into one mesh per shared material. Start gathers each MeshFilter
 * on or below this object whose renderer is enabled and which has a mesh, skipping the three tag
 * and name exceptions. It groups these by material and hides their renderers. It then combines
 * each group onto this object when there is exactly one material, or onto a new child per material
 * otherwise.
 */
using UnityEngine;
using System.Collections;
using System;

[AddComponentMenu("Mesh/Selective Combine Children")]
public class SelectiveCombineChildren : MonoBehaviour {
    public bool generateTriangleStrips = true;

	void Start () {
		Component[] filters  = GetComponentsInChildren(typeof(MeshFilter));
		Matrix4x4 myTransform = transform.worldToLocalMatrix;
		Hashtable materialToMesh = new Hashtable();
	
		for (int i=0;i<filters.Length;i++)
		{
			MeshFilter filter = (MeshFilter) filters[i];
			if(filter.gameObject.tag=="FestFeuerBase" || filter.gameObject.name=="Capsule" || filter.gameObject.name=="Festmacherboje" ){ continue;}
			Renderer curRenderer = filters[i].renderer;
			MeshCombineUtility.MeshInstance instance = new MeshCombineUtility.MeshInstance ();
			instance.mesh = filter.sharedMesh;
			if (curRenderer != null && curRenderer.enabled && instance.mesh != null) {
				// Child-to-world followed by world-to-this-object puts every vertex in this
				// object's local space, so the result lines up under this transform.
				instance.transform = myTransform * filter.transform.localToWorldMatrix;
	
				Material[] materials = curRenderer.sharedMaterials;
				for (int m=0;m<materials.Length;m++)
				{
					// Materials beyond the submesh count reuse the last submesh: with 3 materials
					// and 2 submeshes, m=2 maps to submesh 1.
					instance.subMeshIndex = System.Math.Min(m, instance.mesh.subMeshCount - 1);
				
					ArrayList objects = (ArrayList) materialToMesh[materials[m]];			
					if (objects != null) {
						objects.Add (instance);
					}
					else
					{
						objects = new ArrayList ();
						objects.Add (instance);
						materialToMesh.Add (materials[m], objects);
					}				
				}

				// Renderers are hidden only when their mesh joins a group; skipped filters keep
				// rendering.
				curRenderer.enabled = false;
			}
		}
	
		foreach (DictionaryEntry de in materialToMesh)
		{
			ArrayList elements = (ArrayList) de.Value;
			MeshCombineUtility.MeshInstance[] instances = (MeshCombineUtility.MeshInstance[]) elements.ToArray(typeof(MeshCombineUtility.MeshInstance));
		
			if( materialToMesh.Count == 1){
				if (GetComponent(typeof(MeshFilter)) == null)
					gameObject.AddComponent(typeof(MeshFilter));
				if (!GetComponent("MeshRenderer"))
					gameObject.AddComponent("MeshRenderer");

				MeshFilter filter = (MeshFilter)GetComponent(typeof(MeshFilter));
				filter.mesh = MeshCombineUtility.Combine(instances, generateTriangleStrips);
				renderer.material = (Material)de.Key;
				renderer.enabled = true;
			} else {
				// Create child
				GameObject go = new GameObject("Combined mesh");			
				// An identity local transform keeps the already-local vertices in place.
				go.transform.parent = transform;
				go.transform.localScale = Vector3.one;
				go.transform.localRotation = Quaternion.identity;
				go.transform.localPosition = Vector3.zero;
				go.AddComponent(typeof(MeshFilter));		
				go.AddComponent("MeshRenderer");
				go.renderer.material = (Material)de.Key;
				MeshFilter filter = (MeshFilter)go.GetComponent(typeof(MeshFilter));
				filter.mesh = MeshCombineUtility.Combine(instances, generateTriangleStrips);
			}


		}
	}
}
