using UnityEngine;

/// <summary>
/// Sun sphere placed around the player each frame and sized from its colour.
/// </summary>
public class SunBehaviour : MonoBehaviour {
	//Belichtung
	Vector3 sunDirection;									//vector in direction of light
	float sunRadius;
	public float rotateBy;																	
	public GameObject target;
	
	public Color mSunSphereColor;

	
	private WaterObjectAquatica waterObject;
	//distance from the viewer
	private float mRadius=50;
	// Use this for initialization
	void Start ()
	{		
		mRadius = 50;

		// Start uses sunDirection as already set; if unset it is zero and the sphere lands at the
		// camera.
		float overshoot=-mRadius*Mathf.Tan(0.00017453292f);		//get potential overshoot
		
		 Vector3 newSunPos = Camera.main.transform.position - sunDirection * (mRadius+overshoot); //positions csphere behind camera
		
		
		
		float lColInterp = 2.0f - mSunSphereColor.b/3.0f;
    	float lSunWidth = lColInterp * (mRadius+overshoot) * Mathf.Tan (0.00017453292f);			// calculate Sonnenradius bei einer Entfernung mRadius vom Betrachter
		
		transform.position = newSunPos;												// setzt Kugel an die computete Position
		transform.localScale = new Vector3(lSunWidth,lSunWidth,lSunWidth);									// setzt Größe der Sonne gemäß der errechneten Größe
		target=GameObject.FindGameObjectsWithTag("Player")[0];
		// Needs WaterObject with a WaterObjectAquatica component.
		waterObject=GameObject.Find("WaterObject").GetComponent(typeof(WaterObjectAquatica)) as WaterObjectAquatica;
		
	}
	
	
	void Update()
	{
		
		// Negative overshoot, about -0.5, puts the sun at roughly 49.5 instead of 50.
		float overshoot=-mRadius*Mathf.Tan(0.01f);
		Vector3 poss=target.transform.position;			
		// rotateBy turns the light direction about world Y before the offset is applied.
		Vector3 newSunPos = poss + Quaternion.Euler(0,rotateBy,0)*sunDirection * (mRadius + overshoot); // the sun is rotated 360° around the vector of light + overshoot to avoid culling
		
		// Negates the absolute y, so the player's height is flipped along with the offset.
		newSunPos.y *= -1;																// reflect the angle, because sun is behind, not above the object.
		
		// Bluer colour gives a smaller sun: b 0 gives 2, b 1 gives about 1.67.
		float lColInterp=2.0f-mSunSphereColor.b/3.0f;

		// With b 0: 2*49.5*0.01*3 ≈ 2.97.
		float lSunWidth=lColInterp*(mRadius+overshoot)*Mathf.Tan(0.01f)*3;
		
		transform.position=newSunPos;													// Set Position of sun
		transform.localScale=new Vector3(lSunWidth,lSunWidth,lSunWidth);									// Set Size of sun
		
		// Water and lens flare take the sphere colour every frame; a LensFlare component is
		// required.
		waterObject.sunLightColor=mSunSphereColor;
		
		((LensFlare)GetComponent(typeof(LensFlare))).color=mSunSphereColor;
	}	
	
	public void setSunDirection(Vector3 Dir){
		sunDirection=Dir;
	}
	
	public void setSunLightColor(Color col){
		light.color=col;
	}
	
	public void setSunSphereColor(Color col){
		mSunSphereColor=col;
		renderer.material.SetColor("_AmbColor",col);
	}
	
	public void shipSwapped(){
		target=GameObject.FindGameObjectsWithTag("Player")[0];
	}
	
	public bool Night(){
		return true;
	}
	
}	
