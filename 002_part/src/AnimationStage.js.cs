using UnityEngine;
 
/// <summary>
/// Mesh blend set-up that stops early when either mesh is missing.
/// </summary>
public class AnimationStage : MonoBehaviour 
{
    

    public Mesh srcMesh;
    public Mesh destMesh;
    Mesh m_Mesh;

  
    void Awake() 
    {
        // If meshes are not available, quit.
        if (srcMesh == null || destMesh == null) 
        {
            Debug.Log("Meshmorpher needs 2 Meshes to blend");
            return;
        }
		
		bool matching = false;
		// If meshes don't have the same amount of vertices, quit
        if(srcMesh.vertexCount != destMesh.vertexCount)
		{
			matching = true;
		}
		
		if(matching == true)
		{
			return;
		}

    }
    
    
	
}
