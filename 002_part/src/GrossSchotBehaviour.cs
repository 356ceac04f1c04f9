/*
 * Each frame, sets line renderer point i to the position of listed transform i.
 */
using UnityEngine;

public class GrossSchotBehaviour : MonoBehaviour {
	public Transform[] GameObjects2Connect;
	LineRenderer linerenderer;
	
	void Start() {
		linerenderer = renderer as LineRenderer;
	}
	
	void Update() {
		for (int i=0; i<GameObjects2Connect.Length; i++) {
			linerenderer.SetPosition(i, GameObjects2Connect[i].transform.position);
		}
	}
}
