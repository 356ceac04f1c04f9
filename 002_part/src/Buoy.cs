/*
 * Holds a kinematic rigidbody at its start x/z position and, on each physics step, sets its height
 * to 10 plus the water grid height under it. It also eases its tilt toward the water surface
 * normal. The water component comes from the object named WaterObject, found in Start and again if
 * it is missing.
 */
using UnityEngine;

public class Buoy : MonoBehaviour {
	public float mass;
	public Vector3 size;
	public float volume;
	public float angularDrag;
	public float blendSpeed;
	public float dragFactor;
	private Rigidbody myRigidbody;
	private Transform myTransform;
	private Vector3 initialPosition;		//Start position.
	private WaterObjectAquatica waterObject;
	
	void Start () {
		myRigidbody = rigidbody;
		myTransform = transform;
		initialPosition = myTransform.position;
		myRigidbody.mass = mass;
		myRigidbody.interpolation = RigidbodyInterpolation.Interpolate;
		myRigidbody.useGravity = false;
		// Kinematic with no gravity, so only MovePosition and MoveRotation move it; forces do not.
		myRigidbody.isKinematic = true;
		myRigidbody.angularDrag = 3;
		waterObject = GameObject.Find("WaterObject").GetComponent(typeof(WaterObjectAquatica)) as WaterObjectAquatica;
	}
	public void FixedUpdate()
	{
		if(waterObject == null)
		{
			waterObject = GameObject.Find("WaterObject").GetComponent(typeof(WaterObjectAquatica)) as WaterObjectAquatica;
		}
//move position
		myRigidbody.MovePosition(new Vector3(initialPosition.x, 10 - -waterObject.getWaterGrid().GetHeightAtPosition(new Vector2(myTransform.position.x, myTransform.position.z)), initialPosition.z));
//rotate to water normal
		var rot = Quaternion.identity;
		
		// The rotation turns the current up vector onto the surface normal and is applied on top
		// of the current rotation, so Slerp by deltaTime times blendSpeed covers only part of the
		// turn each step.
		rot.SetFromToRotation(myTransform.up, waterObject.getWaterGrid().GetNormalAtPosition(new Vector2(myTransform.position.x, myTransform.position.z)));
	//Use the slerp function so I can treat it kind of like a ship hull
		myRigidbody.MoveRotation(Quaternion.Slerp(myTransform.rotation, rot * myTransform.rotation, Time.deltaTime * blendSpeed));
	}
}
