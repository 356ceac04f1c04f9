/*
 * Plays the crash clip at the given index once on this object's audio source.
 */
using UnityEngine;

public class CrashSoundBehaviour : MonoBehaviour {

	public AudioClip[] CrashSounds;
	
	public void PlayCrashSound(int index)
	{
		audio.PlayOneShot(CrashSounds[index]);
	}
}
