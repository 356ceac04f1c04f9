/*
 * Holds a light color and the whole-degree angle range where it shows.
 */
using UnityEngine;

public class ColorSektor : MonoBehaviour 
{
	public Color mColor;
	public int minAngle;
	public int maxAngle;
}
