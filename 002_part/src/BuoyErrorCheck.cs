using UnityEngine;

public class BuoyErrorCheck : MonoBehaviour
{
	public int MessageIndex;
	private GameObject target = null;
	private PlayStateGUI PSGUI;
	
	void Start()
	{
		target = GameObject.FindWithTag("Player");
		PSGUI = GameObject.Find("RootObject").GetComponent(typeof(PlayStateGUI)) as PlayStateGUI;
	}
	
	/// <summary>
	/// Looks up the Player-tagged object again after the player's boat is replaced.
	/// </summary>
	void shipSwapped()
	{
		target = GameObject.FindWithTag("Player");
	}
}
