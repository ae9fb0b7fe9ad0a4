/*
 * Starts the clip at index askMusique whenever that static changes, at ShareData's sound volume
 * divided by 50, so a volume of 50 plays at 1. An index past the end of the array is ignored.
 */
using UnityEngine;

// joue la musique demandee (1 : menu, 2 a 4 : partie)
public class GestionMusique : MonoBehaviour {

	public static int askMusique = 1;
	public AudioClip[] musiques;
	private int musiqueActuelle = -1;

	void Update () {
		if (askMusique != musiqueActuelle && askMusique < musiques.Length) {
			musiqueActuelle = askMusique;
			audio.clip = musiques[askMusique];
			audio.volume = ShareData.getSoundVolume() / 50f;
			audio.Play();
		}
	}
}
