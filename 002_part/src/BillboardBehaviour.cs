/*
 * Turns this object toward the main camera each frame, then flips it 180 degrees about y.
 */
using UnityEngine;

public class BillboardBehaviour : MonoBehaviour
{
	private Transform myTransform = null;
	
	void Start()
	{
		myTransform = this.transform;
	}
	
	void Update()
	{
		myTransform.LookAt(Camera.main.transform);
		myTransform.Rotate(0,180,0);
	}
}
