/*
 * Types for a trip log: event categories, timed text messages, and a trip record holding its
 * level, departure time, boat type and an untyped list of events.
 */
using UnityEngine;
using System;
using System.Collections;

public enum LogEventType
{
	StartLevel	  	= 0,
	ChangeCourse    = 1,
	Kollision    	= 2,
	Berth			= 3,
	StopLevel		= 4,
	PassedCheckpoint= 5,
	BuoyError 		= 6,
	VelocityRestriction = 7,
	WireContact		= 8,
	GENERAL			= 9
}

struct ShortEventMessage
{
	public string EventTime;
	public string Message;
}


struct Trip
{
	public string Level;
	public int LevelIndex;
	public DateTime DepartureTime;
	public System.Collections.ArrayList Events;
	public PlayershipType playerShipType;
}

public enum PlayershipType
{
	Bert450_Motorboot,
	Segler
}

public enum PlayerViews
{
	Cockpit,
	Helicopter
}
