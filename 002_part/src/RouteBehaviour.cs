/*
 * Draws the player's track onto a transparent 1024 by 1024 texture that PlayStateGUI also holds:
 * once a second it stamps a red 2 by 2 dot at the boat's mapped position, and shipSwapped points
 * it at the newly spawned boat.
 */
using UnityEngine;

public class RouteBehaviour : MonoBehaviour {
	
	private  Texture2D mRouteTexture;
	private Transform targetTransform;
	private RaycastHit hitInfo;
	private Color[] colorBlock;
	
	void Start () 
	{
		
		targetTransform = GameObject.FindGameObjectsWithTag("Player")[0].transform;

		//texture generation
		mRouteTexture = new Texture2D(1024, 1024, TextureFormat.ARGB32, false);
		// Point filtering keeps each stamped dot sharp instead of blurred.
		mRouteTexture.filterMode = FilterMode.Point;
		renderer.material.mainTexture = mRouteTexture;
		
		for (int i = 0; i < 1025; i++) {
			for (int g = 0; g < 1025; g++) {
				mRouteTexture.SetPixel(i, g, new Color(0f,0f,0f,0f));
			}
		}
		((PlayStateGUI)GameObject.Find("RootObject").GetComponent(typeof(PlayStateGUI))).RouteTexture = mRouteTexture;
		
		InvokeRepeating("SetRoutePixel", 0, 1);
		
		colorBlock = new Color[4];
		colorBlock[0] = Color.red;
		colorBlock[1] = Color.red;
		colorBlock[2] = Color.red;
		colorBlock[3] = Color.red;
	}
	
	private void SetRoutePixel () 
	{
		Vector3 pos = targetTransform.position; 
		// World z maps to texture x and a flipped world x maps to texture y over 3200 units; for
		// example z 1600 and x 800 give pixel (512, 768).
		int tempX = Mathf.RoundToInt(((pos.z / 3200f) * 1024));
		int tempY = Mathf.RoundToInt((((3200f - pos.x) / 3200f) * 1024));
		
		mRouteTexture.SetPixels(tempX-1, tempY-1, 2, 2, colorBlock);
		
		mRouteTexture.Apply();
		
		if (((PlayStateGUI)GameObject.Find("RootObject").GetComponent(typeof(PlayStateGUI))).RouteTexture == null)
		{
			Debug.Log("route texture is null");
			Debug.Break();
			((PlayStateGUI)GameObject.Find("RootObject").GetComponent(typeof(PlayStateGUI))).RouteTexture = mRouteTexture;
		}
	}
	
	public void shipSwapped()
	{
		targetTransform = GameObject.FindWithTag("Player").transform;
	}
}
