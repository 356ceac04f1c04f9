using UnityEngine;

public class VorSchotBehaviour : MonoBehaviour {
	public Transform[] GameObjects2Connect;			// meshes to connect; set in the unity gui
	private LineRenderer linerenderer; 				//connecting line
	
	public bool backbord;							//set when the controlscript loads the player ship 
	
	void Start () {
		linerenderer = renderer as LineRenderer;	
	}
	
	// Update is called once per frame
	void Update () {
		linerenderer.SetPosition(0,GameObjects2Connect[0].position);
		// Element 0 is always one end; backbord picks element 1 and otherwise element 2, so three
		// transforms are needed.
		if(backbord){
			linerenderer.SetPosition(1,GameObjects2Connect[1].position);
		}
		else{
			linerenderer.SetPosition(1,GameObjects2Connect[2].position);
		}
	}
}
