/*
 * Plays the assigned beep clip through this object's audio source.
 */
using UnityEngine;

public class ManageSoundButton : MonoBehaviour {
	public AudioClip beepFx;
	
	// joue un son
	public void playMachin() {
		if(beepFx){
			audio.clip=beepFx;
			audio.Play();
		}
	}
}
