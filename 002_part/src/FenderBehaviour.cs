/*
 * Shows or hides this object, adding a capsule collider when it is shown and destroying the
 * collider when it is hidden. It starts hidden.
 */
using UnityEngine;

public class FenderBehaviour : MonoBehaviour {
	private GameObject target = null;
	private bool isActive = false;
	
	void Start()
	{
		target = GameObject.FindWithTag("Player");
		setActive(false);
	}
	
	public void setActive(bool val)
	{
		isActive = val;
		renderer.enabled = val;
		if(!isActive)
		{
			//remove collider
			if(collider != null)
			{
				Destroy(collider);
			}
		}
		else if(isActive)
		{
			gameObject.AddComponent(typeof(CapsuleCollider));
			// The new collider ignores the player's collider, so the two do not collide.
			Physics.IgnoreCollision(target.collider, collider, true);
		}
	}
}
