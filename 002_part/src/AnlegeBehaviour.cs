using UnityEngine;
using System.Collections;

/// <summary>
/// Highlights mooring points near the player's vessel and, while wantsToBerth is set, holds it
/// alongside with a SpringJoint and a ConstantForce, drawing a line for each rope.
/// </summary>
public class AnlegeBehaviour : MonoBehaviour {
	
	public  GameObject[]   Anlegestellen;
	private SortedList	sortedShipBerthPoints;
	private ArrayList 	currentMarkupObjects;
	
	public  Transform			target;
	public  bool 				berthIsPossible;
	public  AnlegeRotation  	currentBerthRot;
	public  bool 				wantsToBerth = false;
	
	private bool 	  isBerthed = false;
	private GameObject[] connectedObjects;
	
	// On enable invoke checking functions.
	void OnEnable() {
		// Proximity is polled twice a second, markups are hidden once a second, so a highlight
		// that is no longer refreshed disappears within about a second.
		InvokeRepeating("checkAnlagestellen" ,0.0f, 0.5f);
		InvokeRepeating("resetMarkups" ,0.0f, 1.0f);
	}
	
	// On disable cancel checking invokes and reset active markups.
	void OnDisable () {
		
		// Assumes Start already created the list; Start disables the component, so OnEnable and
		// OnDisable run again whenever it is switched on or off.
		foreach (GameObject gameObj in this.currentMarkupObjects) {
			gameObj.transform.Find("Capsule").renderer.enabled = false;
		}
		currentMarkupObjects.Clear();
		CancelInvoke();
	}
	
	// Method for checking if the ship is near to a berth.
	private void checkAnlagestellen () {
		for(int i = 0; i < this.Anlegestellen.Length; i++) {
			GameObject go = Anlegestellen[i];
			
			// if is near
			if((go.transform.position - target.position).sqrMagnitude < 150) {
				go.transform.Find("Capsule").renderer.enabled = true;
				// add it if it is not already added
				if(!currentMarkupObjects.Contains(go.transform.gameObject)) {
					currentMarkupObjects.Add(go.transform.gameObject);
				}
			}
			else {
				go.transform.Find("Capsule").renderer.enabled = false;
				currentMarkupObjects.Remove(go);
			}
		}
	}
	
	// Hide all berth markups
	private void resetMarkups () {
		for(int i = 0; i < this.Anlegestellen.Length; i++) {
			GameObject go = Anlegestellen[i];
			go.transform.Find("Capsule").renderer.enabled = false;
		}
	}
	
	// First method to be called on script initialization (executed before update)
	void Start () {
		// Initialize berths
		Anlegestellen = GameObject.FindGameObjectsWithTag("Anlegestelle");
		
		// disable all berths, because we want to see the gizmo only near to them
		for(int i = 0; i < this.Anlegestellen.Length; i++) {
			GameObject go = Anlegestellen[i];
			go.transform.Find("Capsule").renderer.enabled = false;
		}
		
		// Initialize object lists
		this.currentMarkupObjects 	= new ArrayList();
		this.sortedShipBerthPoints	= new SortedList();

		// Find player as target
		target = GameObject.FindWithTag("Player").transform;
		// The script starts disabled; something else has to enable it, which also starts the
		// polling in OnEnable.
		this.enabled = false;
	}
	
	// Broadcast by PlayStateGUI after a restart, which replaces the player's boat: find it again as Start does.
	void resetTarget () {
		target = GameObject.FindWithTag("Player").transform;
	}
	
	// Method is called every rendered frame
	void Update () {
		// Two highlighted mooring points are needed before a berthing side can be chosen.
		berthIsPossible = (currentMarkupObjects.Count >= 2);
		
		if(berthIsPossible) {
			checkBerthRot();

			GameObject g1, g2;
			g1 = sortedShipBerthPoints.GetByIndex(0) as GameObject;
			g2 = sortedShipBerthPoints.GetByIndex(1) as GameObject;
			
			// The side is chosen from the names of the two ship points nearest any highlighted
			// mooring point; if no name pair matches, currentBerthRot keeps its value from the
			// last frame.
			if(g1.name.IndexOf("Bb") != -1 && g2.name.IndexOf("Bb") != -1)
				currentBerthRot = AnlegeRotation.LANG_BB;
			
			else if (g1.name.IndexOf("Stb") != -1 && g2.name.IndexOf("Stb") != -1)
				currentBerthRot = AnlegeRotation.LANG_STB;
			
			else if (g1.name.IndexOf("Vor") != -1 && g2.name.IndexOf("Vor") != -1)
				currentBerthRot = AnlegeRotation.BREIT_VORNE;
			
			else if (g1.name.IndexOf("Ach") != -1 && g2.name.IndexOf("Ach") != -1)
				currentBerthRot = AnlegeRotation.BREIT_ACHTERN;
		}
		else {
			currentBerthRot = AnlegeRotation.NA;
		}
		
		berth();
		
		// The sorted list is rebuilt every frame, so it only reflects this frame's positions.
		this.sortedShipBerthPoints.Clear();
	}
	
	// Method for checking if it is possible to berth a ship at the current position
	private bool isBerthingPossible () {
		return this.berthIsPossible;
	}
	
	// Method checks the rest points of the berths and place them in a sorted list. (Prior step to check the correct berth)
	private void checkBerthRot () {
		foreach (GameObject gameObj in this.currentMarkupObjects) {
			
			// Collects every Transform under the ship's "AnlegePunkte" child, the parent included,
			// which is skipped below.
			Component[] bPoints = target.Find("AnlegePunkte").GetComponentsInChildren(typeof(Transform));
			foreach (Transform t in bPoints) {
				// The squared distance times 1000 becomes the sort key, so the list is ordered
				// nearest first; e.g. 2.5 squared units gives the key 2500. Each ship point is kept
				// once, under its distance to the nearest mooring point. Points at the same
				// truncated distance share a key, and only the first one is kept.
				int posInList = (int)((gameObj.transform.position - t.position).sqrMagnitude * 1000);
				if (t.name == "AnlegePunkte") {
					continue;
				} 
				int listIndex = this.sortedShipBerthPoints.IndexOfValue(t.gameObject);
				if(!this.sortedShipBerthPoints.ContainsKey(posInList) && (listIndex == -1 || (int)this.sortedShipBerthPoints.GetKey(listIndex) > posInList)) {
					if (listIndex != -1) {
						this.sortedShipBerthPoints.RemoveAt(listIndex);
					}
					this.sortedShipBerthPoints.Add(posInList, t.gameObject);
				}
			}
		}
	}
	
	// The heart and soul of the script.
	// We calculate the ship rest points and then connect them with the near berth rest points by placing constantforces and springforces.
	private void berth () {
		// Attaching happens once, on the first frame with wantsToBerth set and a berth side known;
		// later frames only redraw the ropes.
		if (this.wantsToBerth && !this.isBerthed && this.currentBerthRot != AnlegeRotation.NA) {
			if (this.currentBerthRot == AnlegeRotation.LANG_BB || this.currentBerthRot == AnlegeRotation.LANG_STB) {
				
				float lowestDistance = float.PositiveInfinity;
				GameObject lowestGameObject = null;
				connectedObjects = new GameObject[6];
				
				foreach (GameObject gameObj in this.currentMarkupObjects) {
					// Along the side, ship points 2, 3 and 0 in distance order each get their
					// nearest mooring point.
					GameObject go = sortedShipBerthPoints.GetByIndex(2) as GameObject;
					if (lowestDistance > (gameObj.transform.position - go.transform.position).sqrMagnitude) {
						lowestDistance = (gameObj.transform.position - go.transform.position).sqrMagnitude;
						lowestGameObject = gameObj;
					}
				}
				connectedObjects[0] = sortedShipBerthPoints.GetByIndex(2) as GameObject;
				connectedObjects[1] = lowestGameObject;
				
				
				// AddBerthingSpringJoints
				lowestDistance = float.PositiveInfinity;
				foreach (GameObject gameObj in this.currentMarkupObjects) {
					GameObject go = sortedShipBerthPoints.GetByIndex(3) as GameObject;
					if (lowestDistance > (gameObj.transform.position - go.transform.position).sqrMagnitude) {
						lowestDistance = (gameObj.transform.position - go.transform.position).sqrMagnitude;
						lowestGameObject = gameObj;
					}
				}
				connectedObjects[2] = sortedShipBerthPoints.GetByIndex(3) as GameObject;
				connectedObjects[3] = lowestGameObject;
				
				// AddBerthingConstatForce
				lowestDistance = float.PositiveInfinity;
				foreach (GameObject gameObj in this.currentMarkupObjects) {
					GameObject go = sortedShipBerthPoints.GetByIndex(0) as GameObject;
					if (lowestDistance > (gameObj.transform.position - go.transform.position).sqrMagnitude) {
						lowestDistance = (gameObj.transform.position - go.transform.position).sqrMagnitude;
						lowestGameObject = gameObj;
					}
				}			    
				connectedObjects[4] = sortedShipBerthPoints.GetByIndex(0) as GameObject;
				connectedObjects[5] = lowestGameObject;
				
				// The spring and force are only set when the component is missing, so leftover
				// components keep their old values.
				if (this.target.GetComponent(typeof(SpringJoint)) == null) {
					this.target.gameObject.AddComponent(typeof(SpringJoint));
					(this.target.gameObject.GetComponent(typeof(SpringJoint)) as SpringJoint).spring = 10000;
					(this.target.gameObject.GetComponent(typeof(SpringJoint)) as SpringJoint).damper = 2000;
				}

				if (this.target.GetComponent(typeof(ConstantForce)) == null) {
					this.target.gameObject.AddComponent(typeof(ConstantForce));
					// The anchor offset and sideways force point toward the quay side: negative x
					// for Bb, positive x for Stb.
					if (this.currentBerthRot == AnlegeRotation.LANG_BB) {
						(this.target.gameObject.GetComponent(typeof(SpringJoint)) as SpringJoint).anchor = new Vector3(-20, 0, 0);
						(this.target.gameObject.GetComponent(typeof(ConstantForce)) as ConstantForce).relativeForce = new Vector3(-10000, 0, 0);
					} else if (this.currentBerthRot == AnlegeRotation.LANG_STB) {
						(this.target.gameObject.GetComponent(typeof(SpringJoint)) as SpringJoint).anchor = new Vector3(20, 0, 0);
						(this.target.gameObject.GetComponent(typeof(ConstantForce)) as ConstantForce).relativeForce = new Vector3(10000, 0, 0);
					}
				}
			}
			else if (this.currentBerthRot == AnlegeRotation.BREIT_VORNE || this.currentBerthRot == AnlegeRotation.BREIT_ACHTERN) {
				connectedObjects = new GameObject[6];
				float lowestDistance = float.PositiveInfinity;
				GameObject lowestGameObject = null;
				
				// AddBerthingSpringJoints
				foreach (GameObject gameObj in this.currentMarkupObjects) {
					GameObject go = sortedShipBerthPoints.GetByIndex(0) as GameObject;
					if (lowestDistance > (gameObj.transform.position - go.transform.position).sqrMagnitude) {
						lowestDistance = (gameObj.transform.position - go.transform.position).sqrMagnitude;
						lowestGameObject = gameObj;
					}
				}
				connectedObjects[0] = sortedShipBerthPoints.GetByIndex(0) as GameObject;
				connectedObjects[1] = lowestGameObject;
				
				lowestDistance = float.PositiveInfinity;
				foreach (GameObject gameObj in this.currentMarkupObjects) {
					GameObject go = sortedShipBerthPoints.GetByIndex(1) as GameObject;
					if (lowestDistance > (gameObj.transform.position - go.transform.position).sqrMagnitude) {
						lowestDistance = (gameObj.transform.position - go.transform.position).sqrMagnitude;
						lowestGameObject = gameObj;
					}
				}
				connectedObjects[2] = sortedShipBerthPoints.GetByIndex(1) as GameObject;
				connectedObjects[3] = lowestGameObject;
				
				
				// AddBerthingConstatForce
				lowestDistance = float.PositiveInfinity;
				foreach (GameObject gameObj in this.currentMarkupObjects) {
					GameObject go = sortedShipBerthPoints.GetByIndex(2) as GameObject;
					if (lowestDistance > (gameObj.transform.position - go.transform.position).sqrMagnitude) {
						lowestDistance = (gameObj.transform.position - go.transform.position).sqrMagnitude;
						lowestGameObject = gameObj;
					}
				}
				connectedObjects[4] = sortedShipBerthPoints.GetByIndex(2) as GameObject;
				connectedObjects[5] = lowestGameObject;
				
				if (this.target.GetComponent(typeof(SpringJoint)) == null) {
					this.target.gameObject.AddComponent(typeof(SpringJoint));
					(this.target.gameObject.GetComponent(typeof(SpringJoint)) as SpringJoint).spring = 6000;
					(this.target.gameObject.GetComponent(typeof(SpringJoint)) as SpringJoint).damper = 2000;
					(this.target.gameObject.GetComponent(typeof(SpringJoint)) as SpringJoint).anchor = Vector3.zero;
				}
				// Steering is suspended only when berthing at the bow or stern; the unberth branch
				// re-enables it in every case.
				target.SendMessage("ignoreSteer", true);
			}
			this.isBerthed = true;
		}
		else if (!this.wantsToBerth && this.isBerthed) {
			// The ropes hang from the ship points at the even indexes of connectedObjects.
			for (int i = 0; i < connectedObjects.Length; i += 2) {
				GameObject go = connectedObjects[i];
				(go.renderer as LineRenderer).SetPosition(0, Vector3.zero);
				(go.renderer as LineRenderer).SetPosition(1, Vector3.zero);
			}
			if (this.target.GetComponent(typeof(SpringJoint)) != null) {
				Destroy(this.target.GetComponent(typeof(SpringJoint)));
			}
			if (this.target.GetComponent(typeof(ConstantForce)) != null) {
				Destroy(this.target.GetComponent(typeof(ConstantForce)));
			}
			this.isBerthed = false;
			target.SendMessage("ignoreSteer", false);
		}
		else if (this.isBerthed) {
			
			// connectedObjects holds pairs: even index is the ship point that owns the
			// LineRenderer, odd index is its mooring point.
			for (int i = 0; i < connectedObjects.Length; i += 2) {
				LineRenderer lR = connectedObjects[i].renderer as LineRenderer;
				lR.SetPosition(0, connectedObjects[i].transform.position);
				lR.SetPosition(1, connectedObjects[i+1].transform.position);
			}
		}
	}
}
