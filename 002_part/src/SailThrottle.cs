/*
 * Maps vertical mouse drags on this object to Player.throttleFactor, from −1 to 1, and tilts the
 * object about x between 276° and 346° to show it.
 */
using UnityEngine;

public class SailThrottle : MonoBehaviour {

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
		if(clicked && Input.GetAxis ("Mouse Y")!=0){
			float val=5*Input.GetAxis ("Mouse Y");
			if(Mathf.Abs(mRotation+val)<=35){
			mRotation+=val;
			_Player.throttleFactor=mRotation/35.0f;
			}
		}
		// This is re-synced every frame, so a drag always starts from the current throttleFactor:
		// 0.5 gives 17.5 here and a tilt of 328.5°.
		mRotation=35*_Player.throttleFactor;
		myTransform.localRotation = Quaternion.Euler(_Player.throttleFactor*35+311.0f,0,0);	
	}
	
	public void OnMouseUp (){
		clicked = false;
	}
	
	private void onActive(){
		mRotation=0;
	}
	
	public void OnMouseDown(){
		RaycastHit hit=new RaycastHit();
		if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit)){
			if(hit.collider==collider){
				clicked = true;
			}else{
				clicked = false;
			}
		}
		
	}
}
