/*
 * Text label that lays itself out from an 800x480 reference screen and shows the ping for the
 * region named by type, refreshed at most once a second.
 */
using UnityEngine;
using UnityEngine.UI;

// affiche le ping
public class PingText : MonoBehaviour {
	public int posX=-1;
	public int posY=-1;
	public int tailleX;
	public int tailleY;
	public int taillePolice;
	public string type;
	private RectTransform tmpTransform;
	private Text instruction;
	private float dt;
	private int lastPing;
	
	
	void Start () {
		instruction=gameObject.GetComponent<Text>();
		tmpTransform =(RectTransform) transform;
		if(Application.platform==RuntimePlatform.IPhonePlayer){
			instruction.fontSize=(int)(Screen.width/800f*taillePolice);
		}else{
			instruction.fontSize=(int)(Screen.height/480f*taillePolice);
		}
		tmpTransform.sizeDelta = new Vector2(Screen.width/800f*tailleX,Screen.height/480f*tailleY);
		// Design coordinates scale with the screen: posX 400 on a 1600-pixel-wide screen lands at
		// 800.
		tmpTransform.position = new Vector2(posX*Screen.width/800f,posY*Screen.height/480f);
		
	}

	
	void Update () {
		dt+=Time.deltaTime;
		// dt adds up frame times, so the check below runs about once per second.
		if(dt>1) {
			if((type.Equals("France")) && (lastPing!=Internet.pingFrance)){

				// The text is rewritten only when the ping differs from the last value shown.
				instruction.text=""+Internet.pingFrance;
				lastPing=Internet.pingFrance;
			}
			if((type.Equals("Bresil"))&& (lastPing!=Internet.pingBresil)) {
				
				instruction.text=""+Internet.pingBresil;
				lastPing=Internet.pingBresil;
			}
			if((type.Equals("Russie"))&& (lastPing!=Internet.pingRussie)) {
				instruction.text=""+Internet.pingRussie;
				lastPing=Internet.pingRussie;
			}
			dt=0;
		}
	}
}
