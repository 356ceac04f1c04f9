using UnityEngine;

/// <summary>
/// Fixed light that faces the camera and blinks by the Blink pattern, coloured by the sector the
/// viewer is in.
/// </summary>
public class FestfeuerBehaviour : MonoBehaviour {
	
	private Transform myTransform = null;		// this objects transform
	private Transform target=null;				// camera transform
	private GameObject mLightObject;
	private int currentBlinkIndex = 0;
	public float mInterval;
	public string Blink;						// sequence representing the light blinks ('.' = light on)
	private bool visible2Blink;					// is this ligth visible in this blink pattern
	private bool visible2Sektor;				// do we want to display this light in this sector
	private Component[] mColorSektors;		// the sectors of different colors
	
	void Start()
	{
		myTransform = this.transform;			// get own transform		
		target = Camera.main.transform;		// get camera transform
		
		mLightObject = this.transform.Find("LeuchtfeuerLight").gameObject;
		
		mColorSektors = GetComponents(typeof(ColorSektor)); 
		
		// Runs every mInterval seconds, and each call advances the pattern by one character.
		InvokeRepeating("updateLights", 0, mInterval);
		
	}
	
	void Update()
	{
		if(target == null)
		{
			target = Camera.main.transform;
		}
		// always look at camera
		myTransform.LookAt(target.position, Vector3.up);
		mLightObject.transform.LookAt(target.position, Vector3.left);
	}
	
	void updateLights()
	{
		// get y orientation
		float angle = 90.0f + myTransform.rotation.eulerAngles.y;
		if(angle<0) angle+=360;
		if(angle>360) angle-=360;

		// The index increments before use, so the first shown step is index 1, or index 0 for a
		// one-character pattern.
		currentBlinkIndex++;
	
		if(currentBlinkIndex >= Blink.Length) currentBlinkIndex=0;
		
		visible2Blink = (Blink[currentBlinkIndex] == '.');
	
		visible2Sektor = true;
		
		ColorSektor col;
		foreach (ColorSektor curSektor in mColorSektors)
		{
			col=(ColorSektor)curSektor;
			// The bounds may come in either order, and both forms test the same range, not a wrap
			// through 0. Equal bounds match only that exact angle.
			if(col.minAngle < col.maxAngle)
				visible2Sektor = ((Mathf.RoundToInt(angle) >= col.minAngle) && (Mathf.RoundToInt(angle) <= col.maxAngle));	
			else
				visible2Sektor = ((Mathf.RoundToInt(angle) <= col.minAngle) && (Mathf.RoundToInt(angle) >= col.maxAngle));	
			
			// The first matching sector sets the colour. With no match, visible2Sektor ends false
			// and the light stays off.
			if(visible2Sektor) 
			{
				mLightObject.renderer.material.SetColor("_Color",col.mColor);
				break;
			}
		}

		if(visible2Blink && visible2Sektor)
		{
			mLightObject.renderer.enabled = true;
		}
		else
		{
			mLightObject.renderer.enabled = false;
		}
	}
	
	public void shipSwapped()
	{
		target = Camera.main.transform;
	}
}
