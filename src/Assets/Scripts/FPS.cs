/*
 * Counts frames over half-second windows and publishes the frame rate through ShareData: 31 frames
 * in 0.52 s gives round(59.6) = 60. While ShareData.afficherStat is on, it writes that rate into
 * the linked Text each frame, along with the static ping, player number and packet counters.
 */
using UnityEngine;
using UnityEngine.UI;

// ligne de stats : images par seconde, ping, numero du joueur, paquets envoyes et recus
public class FPS : MonoBehaviour {

	public static int ping;
	public static int numeroPlayer;
	public static int nbPaquetEnvoye;
	public static int nbPaquetRecu;
	public static string serverData = "";

	public Text text;
	private float dt;
	private int nbFrames;

	void Update () {
		dt += Time.deltaTime;
		nbFrames++;
		if (dt >= 0.5f) {
			ShareData.setFPS(Mathf.RoundToInt(nbFrames / dt));
			dt = 0;
			nbFrames = 0;
		}
		if (ShareData.afficherStat) {
			text.text = ShareData.getFPS() + " FPS  ping " + ping + "  player " + numeroPlayer + "  sent " + nbPaquetEnvoye + "  received " + nbPaquetRecu;
		} else {
			text.text = string.Empty;
		}
	}
}
