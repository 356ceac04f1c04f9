/*
 * Waypoint sets saved with a level name and time, each point a position plus rectangle.
 */
using UnityEngine;

struct SavedWaypoint
{
	public Waypoint[] waypoints; 
	public string LevelName;
	public System.DateTime saveTime;
}

struct Waypoint
{
	public Vector3 Pos;
	public Rect rect2d;
	
}
