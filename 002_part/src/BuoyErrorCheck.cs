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
	/// The trigger covers water the player must not pass (the wrong side of a buoy): the MessageIndex
	/// text goes to the short log and the trip log, with the boat's x/z position.
	/// </summary>
	void OnTriggerEnter(Collider col)
	{
		// Looked up again when missing, as the player's boat is replaced on restarts.
		if(target == null)
			target = GameObject.FindWithTag("Player");
		if(col == target.collider)
		{
			PSGUI.LogMessage(PSGUI.getGUIText(MessageIndex));
			PSGUI.AddEvent(new EventMessage(Time.timeSinceLevelLoad, PSGUI.getGUIText(MessageIndex), LogEventType.BuoyError, new Vector2(target.transform.position.x, target.transform.position.z)));
		}
	}
	
	/// <summary>
	/// Looks up the Player-tagged object again after the player's boat is replaced.
	/// </summary>
	void shipSwapped()
	{
		target = GameObject.FindWithTag("Player");
	}
}
