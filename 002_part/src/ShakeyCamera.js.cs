using UnityEngine;

/// <summary>
/// Chase camera that shakes by physics forces, springs back to its starting place, and turns toward
/// a delayed guess of the target position.
/// </summary>
public class ShakeyCamera : MonoBehaviour {
	
	// more shaking intent
	public float shake = 3;
	public float shakeReset = .25f;
		
	// this transform will be tracked by the camera.
	public Transform target;
	// how closely the camera tracks its target-- lower numbers are quieter, slower.
	public float trackSpeed = .08f;
	
	// The origin benchmark of the camera.
	private Vector3 origin;
	
	// go further, more rotational shaking.
	public float rotationShake = 1.54f;	
	public float rotationReset = 0.79f;
	
	// camera turns to track the target.
	private Quaternion originalRotation;
	
	// camera doesn't turn to track target during the delay.
	public float delay = 0.61f;
	
	// A counter to signal the delay
	private float delayCount;
	
	// Track the target's predicted position while we're delaying
	private Vector3 targetPosition;
	// assume no initial velocity
	private Vector3 targetVelocity;
	
	
	// Field of view variables
    private float initialDistance;
    private float initialFOV;
    public float minFOV = 9.13f;
	public float maxFOV = 80.0f;
	private float goalFOV;
	
	void Awake() {
		origin = transform.position;
		originalRotation = transform.rotation;
		if (target)
		{
			initialDistance = (transform.position - target.position).magnitude; 
		}
		initialFOV = camera.fieldOfView;
		goalFOV = initialFOV;
		
	}
	
	/*
	don't update until the number known as "delayCount" goes to negative. 
	a random value at zero is generated to get the number slightly above zero, 
	which is the number we use to wait a random amount of time until we update. 
	The reason we use this is so that the camera doesn't kinda sorta rotate around 
	the ball like some are sorta kind of wont to do-- in many games, as the ball or 
	whatever avatar the player uses changes direction, the camera rotates as much as 
	angularly necessary. This would make reading the game flow difficult. In fact it 
	might make some people feel dizzy. Hmm...
	*/
	
		
	void FixedUpdate() {
		
		// Only works if there is a target
		if (target)
		{
			// Make the camera "shake"
			rigidbody.AddForce(Random.insideUnitSphere * shake);
			rigidbody.AddTorque(Random.insideUnitSphere * rotationShake);
		
		
		
			// Between samples the target position is carried forward by its last known velocity.
			targetPosition += targetVelocity * Time.deltaTime;
		
			delayCount -= Time.deltaTime;
			if(delayCount<0){
				targetPosition = target.position; 
				// Resampling comes after a random wait from 0 to delay seconds, so the view does
				// not follow every turn at once.
				delayCount = Random.value*delay;
				if ( target.rigidbody )
				{
					targetVelocity = target.rigidbody.velocity;
				}
			}
		
			// Make so the camera looks in the same direction the ball moves, but is not necessarily exactly tied to motion
			Quaternion newRotation =  new Quaternion();
			newRotation.SetLookRotation(targetPosition - transform.position, Vector3.up);
			originalRotation = Quaternion.Slerp( originalRotation,  newRotation, trackSpeed );
		
			// Apply the changes from orienting toward the target
			transform.rotation = Quaternion.Slerp(transform.rotation,originalRotation, rotationReset);
		
			// Slowly return the camera to the origin like an invisible ball on a chain. 
			// This combined with the above rotations simulates a chase
			transform.position = Vector3.Lerp(transform.position, origin, shakeReset);
		
			float actualDistance = (transform.position - targetPosition).magnitude;
		
			// FOV falls by one degree per 5 units the camera stands farther than at start; e.g. 25
			// units farther from 60 gives 55.
			goalFOV = initialFOV - ((actualDistance-initialDistance)/5);
		
			// Changes the fov covering part 1
			camera.fieldOfView += (goalFOV - camera.fieldOfView) * .01f;
		
			// Changes the fov covering part 2
			camera.fieldOfView += (initialFOV-camera.fieldOfView)* .001f;
		
			// clamp the camera's field of view
			camera.fieldOfView = Mathf.Clamp(camera.fieldOfView, minFOV, maxFOV);
		}
	}
	
}
