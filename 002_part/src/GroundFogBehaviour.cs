/*
 * Passes fog values to float and color properties of this object's material, with one setter for
 * each shader property.
 */
using UnityEngine;

public class GroundFogBehaviour : MonoBehaviour {

	public void setDensity(float density)
	{
		renderer.material.SetFloat("_fogDensity", density);
	}
	public void setColor(Color col)
	{
		renderer.material.SetColor("_fogColor", col);
	}
	public void setVerticalDecay(float decay)
	{
		renderer.material.SetFloat("_fogVerticalDecay", decay);
	}
	public void setGroundLevel(float GroundLevel)
	{
		renderer.material.SetFloat("_fogGroundLevel", GroundLevel);
	}
	public void setCameraHeight(float camheight)
	{
		// Camera height is not read here, so callers must pass it again whenever it changes.
		renderer.material.SetFloat("_CameraHeight", camheight);
	}
}
