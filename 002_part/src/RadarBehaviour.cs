using UnityEngine;

public class RadarBehaviour : MonoBehaviour 
{
	public Texture2D radarHits;
	public int lastRotationDegree;
	private RaycastHit hitInfo;
	private Color[] colorBlock = new Color[16]; //one 4 x 4 block of hit pixels
	
	public void setRadar (bool val) 
	{
		if (val == true)
		{
			// Hits are drawn in green on the grey the sweep clears to.
			for (int i = 0; i < colorBlock.Length; i++)
				colorBlock[i] = Color.green;
			// Steps one degree per call, so a full sweep takes about 360 × 0.0027 ≈ 1 s; pixels
			// are uploaded only every 0.25 s.
			InvokeRepeating("updateRadar", 0, 0.0027f);
			InvokeRepeating("applyRadar", 0, 0.25f);
			
		} else CancelInvoke();
		
	}
	
	private void updateRadar() 
	{
		if (enabled) 
		{
			lastRotationDegree += 1;
			
			// Degree 360 is never cast; reaching it wipes the texture and restarts the sweep.
			if (lastRotationDegree < 360) 
			{
				Quaternion windrotation = Quaternion.AngleAxis(lastRotationDegree, Vector3.up);
				
				Vector3 pos = transform.position;
				// Casts from a fixed height of 12 regardless of the boat's own height.
				pos.y = 12f;				
				if (Physics.Raycast(pos, windrotation * transform.forward, out hitInfo, 150.0f)) {
					
					Vector3 localHitPos = hitInfo.point;
					//transform the hit point into local coordinates
					localHitPos = transform.InverseTransformPoint(localHitPos);
					//that was point minus (0,0,0) so now move center to (150, 0, 150)
					localHitPos.x += 150;
					localHitPos.z += 150;
					
					//Check for negative numbers					
					int tempHitX = Mathf.Abs((int)((localHitPos.x / 300f) * 256) - 2);
					int tempHitZ = Mathf.Abs((int)((localHitPos.z / 300f) * 256) - 2);
					
					
					//hit is (width, height) 4x4
					radarHits.SetPixels(tempHitX, tempHitZ, 4, 4, colorBlock);
				}
			} 
			else 
			{
				clearTexture();
				lastRotationDegree = 0;
			}
		}
	}
	
	private void clearTexture() 
	{
		// Assumes radarHits is at least 256x256.
		for (int i = 0; i < 256; i++) 
		{
			for (int g = 0; g < 256; g++) 
			{
				radarHits.SetPixel(i, g, new Color(0.2f,0.2f,0.2f,1f));
			}
		}
		radarHits.Apply();
	}
	
	private void applyRadar()
	{
		radarHits.Apply();
	}
}
