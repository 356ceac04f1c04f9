/*
 * Holds a per-axis velocity scale that defaults to one on every axis.
 */
using UnityEngine;

public class WaterSpume : MonoBehaviour {
	
	public Vector3 velocityAmplification = Vector3.one;
	
}
