/*
 * Turns horizontal mouse drags that start on this object into Player.steerFactor and rolls the
 * object about z to match. When no drag is moving, Update reads steerFactor back, so changes made
 * elsewhere also show on the wheel.
 */
using UnityEngine;

public class SailSteeringWheel : MonoBehaviour {

	private Player _Player;
	private bool clicked=false;
	private float mRotation=0;
	private Transform myTransform;
	
	// Use this for initialization
	void Start () {
		_Player=GameObject.Find("PlayerObject").GetComponent(typeof(Player)) as Player;					//Holt Player Script
		myTransform=transform;
	}
	
	// Update is called once per frame
	void Update () {
		
		if(clicked && Input.GetAxis ("Mouse X")!=0){
			float val=10*Input.GetAxis ("Mouse X");					
			// A step that would go past ±360 is dropped, not clamped: at 350, a step of 20 would
			// give 370, so nothing changes.
			if(Mathf.Abs(mRotation+val)<=360){
			mRotation+=val;
			_Player.steerFactor=mRotation/360.0f;
			}
		}else{
			mRotation=360*_Player.steerFactor;	
		}
		
		myTransform.localRotation = Quaternion.Euler(0,0,-_Player.steerFactor*360);
	}
	
	private void onActive(){
		mRotation=0;
	}
	
	public void OnMouseUp (){		
		clicked = false;
	}
	
	public void OnMouseDown(){
		RaycastHit hit=new RaycastHit();
		if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit)){
			// Only the object the ray hits first counts; a ray that hits nothing leaves clicked as
			// it was.
			if(hit.collider==collider){
				clicked = true;
			}else{
				clicked = false;
			}
		}
		
	}
}
