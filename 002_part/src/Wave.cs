/*
 * Parameters of one directional wave: frequency, amplitude, phase and direction.
 */
using UnityEngine;



public struct Wave
{
	public float freq; // 2*PI / wavelength
	public float amp; 
	public float phase;
	public Vector2 dir;
}
