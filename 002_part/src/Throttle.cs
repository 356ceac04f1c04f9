using UnityEngine;

/// <summary>
/// Dragging the lever turns it up to 35 degrees either way, which maps throttleFactor onto -1..1.
/// </summary>
public class Throttle : MonoBehaviour {

	private Player _Player;
	private bool clicked = false;
	private float mRotation = 0; // keeps track of the current rotation of the GameObject

	// Use this for initialization
	void Start () {
		_Player = GameObject.Find("PlayerObject").GetComponent(typeof(Player)) as Player;
	}
	
	// Update is called once per frame
	void Update () {
	
		if(clicked){
			if(Input.GetAxis("Mouse Y") != 0){
				
				float angle = (5* Input.GetAxis("Mouse Y"));
				// A step that would pass 35 degrees is dropped whole, not clamped, so the lever
				// can stop a little short of the end.
				if(System.Math.Abs(mRotation + angle) <= 35){
					mRotation += angle;
					_Player.throttleFactor = mRotation/35;
				}
			}
		}
		else{
			// When not dragging, follow the throttle set elsewhere; 0.5 gives 17.5 degrees, shown
			// at 328.5.
			mRotation = 35*_Player.throttleFactor;
		}
		//Setze Gashebel auf neue Position
		transform.localRotation = Quaternion.Euler(_Player.throttleFactor*35+311,0,0);
	}
	
	public void OnMouseDown() {
		RaycastHit hit;
		
		if (Physics.Raycast (Camera.main.ScreenPointToRay(Input.mousePosition), out hit)) {
			if (hit.collider == collider){ 
				clicked = true;
			}
			else{
				clicked = false;
			}
		}
	}
	
	public void OnMouseUp() {
		clicked = false;
	}
	
	void onActive(){
		mRotation = 0;
	}
}
