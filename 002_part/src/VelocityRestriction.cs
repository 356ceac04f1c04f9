using UnityEngine;

public class VelocityRestriction : MonoBehaviour
{
	public float maxSpeed;

	private PlayStateGUI PSGUI;
	
	private Vector2[] polyPoints;
	
	public Transform[] polyTransforms;
	private Transform target;
	
	private void checkVelocity(){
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
