using UnityEngine;

public class VelocityRestriction : MonoBehaviour
{
	public float maxSpeed;

	private PlayStateGUI PSGUI;
	
	private Vector2[] polyPoints;
	
	public Transform[] polyTransforms;
	private Transform target;
	
	void Start(){
		PSGUI = GameObject.Find("RootObject").GetComponent(typeof(PlayStateGUI)) as PlayStateGUI;
		target = GameObject.FindWithTag("Player").transform;
		// The zone is the polygon of the corner transforms' x and z.
		polyPoints = new Vector2[polyTransforms.Length];
		for(int i = 0; i < polyTransforms.Length; i++)
			polyPoints[i] = new Vector2(polyTransforms[i].position.x, polyTransforms[i].position.z);
		InvokeRepeating("checkVelocity", 1, 2);
	}
	
	private void checkVelocity(){
		// Looked up again when missing, as the player's boat is replaced on restarts.
		if(target == null)
			target = GameObject.FindWithTag("Player").transform;
		if(SeamulatorUtilities.isInsidePoly(polyPoints, target)){
			
			Vector3 realVelocity = target.rigidbody.velocity;
			Vector3 localVelocity = target.transform.InverseTransformDirection(target.rigidbody.velocity);
			
			// 1.94 converts m/s to knots, so maxSpeed is in knots; only the fore-aft component
			// counts. A breach is logged on every call while over the limit.
			if(Mathf.Abs(localVelocity.z) * 1.94f  > maxSpeed){
				PSGUI.LogMessage(PSGUI.getGUIText(61));
				PSGUI.AddEvent(new EventMessage(Time.timeSinceLevelLoad, PSGUI.getGUIText(61), LogEventType.VelocityRestriction, new Vector2(target.position.x, target.position.z)));
				
			}
		}
	}
}
