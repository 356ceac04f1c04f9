/*
 * Controls a rain particle emitter that follows the player camera horizontally at a fixed height
 * of 30.
 */
using UnityEngine;

public class RainSystemBehaviour : MonoBehaviour {
	
	public void setRainDensity(float value) {
		if (value == 0) {
			particleEmitter.emit = false;
		}
		else {
			particleEmitter.emit = true;
			// A density of 0.5 gives 300 to 400 particles per second.
			particleEmitter.maxEmission = 800f*value;
			particleEmitter.minEmission = 600f*value;
		}
	}
	
	public void Update()
	{
		Vector3 campos = GameObject.Find("PlayerCamera").transform.position;
		transform.position = new Vector3(campos.x,30f,campos.z);
	}
}
