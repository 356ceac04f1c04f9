/*
 * Turns horizontal mouse drags started on this object into Player.steerFactor and rolls the object
 * about z by −steerFactor×360° while keeping a fixed x tilt.
 */
using UnityEngine;

public class SteeringWheel : MonoBehaviour {

	private Player _Player;
	private bool clicked=false;
	private float mRotation=0;
	// Use this for initialization
	void Start () {
		_Player=GameObject.Find("PlayerObject").GetComponent(typeof(Player)) as Player;					//Holt Player Script
	}
	
	// Update is called once per frame
	void Update () {
		
		if(clicked && Input.GetAxis ("Mouse X")!=0){					
			float val=10*Input.GetAxis ("Mouse X");
			// A Mouse X value of 0.5 adds 5, so 36 such steps take steerFactor from 0 to 0.5.
			if(Mathf.Abs(mRotation+val)<=360){
			mRotation+=val;
			_Player.steerFactor=mRotation/360.0f;
			}
		}else{
			mRotation=360*_Player.steerFactor;	
		}
		
		transform.localRotation = Quaternion.Euler(24.51565f,0,-_Player.steerFactor*360);
	}
	
	public void OnMouseDown (){
	RaycastHit hit=new RaycastHit();
		if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit)){
			// Only the object the ray hits first counts; a ray that hits nothing leaves clicked
			// unchanged.
			if(hit.collider==collider){
				clicked = true;
			}else{
				clicked = false;
			}
		}
	}
	
	public void OnMouseUp (){		
		clicked = false;
	}
	
	private void onActive(){
		mRotation=0;
	}
	
}
