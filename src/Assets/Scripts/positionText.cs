/*
 * Lays out a UI Text from 800×480 reference coordinates and, depending on type, fills it with
 * French menu labels, live server counts or player stats. Start sizes the font and box, places the
 * element, hides it unless always is set, and applies the labels. Update uses one timer, dt, both
 * to hide the element after deleteAfter seconds and to refresh internet text once per second. It
 * also slides the element in from the right when bouger is set, and reads its values from the
 * static fields of ShareData and Internet.
 */
using UnityEngine;
using UnityEngine.UI;

public class positionText : MonoBehaviour {
	
	public int posX = -1;
	
	public int posY = -1;
	
	public int tailleX;
	
	public int tailleY;
	
	public int taillePolice;
	
	public bool bouger= false;

    public bool emptyOnStart = false;
	
	public bool always = false;
	
	public int deleteAfter = 0;
	
	public bool internet = false;
	
	public int numero= 0;
	
	public string type;
	
	private int page = 0;
	
	private float posXDefil;
	
	private float dt;
	
	private Text instruction;
	
	private int value = 0;
	
	private RectTransform tmpTransform;
	
	float scale=1f;
	
	void Start() {
		
		// dt starts at 2, so the first Update is already past the one-second refresh threshold and
		// internet text fills at once.
		dt = 2;
		
		// Hidden unless always is set, so Update and its timer run only once other code activates
		// the object.
		if (!always)
			this.gameObject.SetActive(false);
		
		instruction = GetComponent<Text>();
		
		tmpTransform =(RectTransform) this.transform;

		// The slide starts 500 reference units right of its target.
		posXDefil = posX + 500;
		
		// Font size scales with height, except on iPhone, where width is used. For example, height
		// 960 with taillePolice 20 gives 40.
		if (Application.platform != RuntimePlatform.IPhonePlayer)
			instruction.fontSize=(int)(Screen.height / 480.0f * taillePolice * scale);
		else
			instruction.fontSize=(int)(Screen.width / 800.0f * taillePolice * scale);

		
		
		tmpTransform.sizeDelta = new Vector2(Screen.width / 800.0f * tailleX, Screen.height / 480.0f * tailleY);
		
		if (posX != -1 && posY != -1) {

			tmpTransform.position = new Vector2(
					posX * Screen.width / 800.0f * scale,
					posY * Screen.height / 480.0f * scale
					);
		} 
		
		// With a French system language, these four menu types get French labels. emptyOnStart is
		// applied last and clears any of them.
		if (type.Equals("MenuMULTI") && Application.systemLanguage == SystemLanguage.French)
			instruction.text = "MULTIJOUEUR";
		if (type.Equals("MenuSETTINGS") && Application.systemLanguage == SystemLanguage.French)
			instruction.text = "OPTIONS";
			if (type.Equals("MenuEXIT") && Application.systemLanguage == SystemLanguage.French)
				instruction.text = "QUITTER";
				
				if (type.Equals("MenuSHOP") && Application.systemLanguage == SystemLanguage.French)
					instruction.text = "MAGASIN";
			
			if (this.emptyOnStart)
				instruction.text = string.Empty;
	}
	
	
	void Update() {
		
		dt += Time.deltaTime;
		// Hides the element once dt passes deleteAfter and restarts dt from 0. The internet
		// refresh below resets the same timer.
		if (!always && deleteAfter > 0) {
			if (dt > deleteAfter) {
				dt = 0;
				this.gameObject.SetActive(false);
			}
		}
		
		
		
		if (bouger) {
			
			// Moves left at 300 reference units per second, about 1.7 s for the 500-unit run. It
			// stops at the first frame at or left of posX, which can be slightly past it.
			if (posXDefil > posX) {
				
				posXDefil -= Time.deltaTime*300f;
				
				tmpTransform.position = new Vector2(
						posXDefil * Screen.width / 800.0f * scale,
						posY * Screen.height / 480.0f * scale
						);
				
			} 
		}
		
		if (internet) {
			// Runs once per second of active time and restarts the shared timer.
			if (dt > 1f){
				
				
				dt = 0;
				
				if (type.Equals("ListeServeur")) {
					// numero picks one server entry and shows "current/max" from the Internet
					// arrays. Values outside 1 to 16 leave the text unchanged.
					switch (numero) {
					case 1:
						instruction.text = string.Empty+Internet.serverFrance[0]+"/"+Internet.serverFranceMax[0];
						break;
					case 2:
						instruction.text = string.Empty+Internet.serverFrance[1]+"/"+Internet.serverFranceMax[1];
						break;
					case 3:
						instruction.text = string.Empty+Internet.serverFrance[2]+"/"+Internet.serverFranceMax[2];
						break;
					case 4:
						instruction.text = string.Empty+Internet.serverFrance[3]+"/"+Internet.serverFranceMax[3];
						break;
					case 5:
						instruction.text = string.Empty+Internet.serverBresil[7]+"/"+Internet.serverBresilMax[7];
						break;
					case 6:
						instruction.text = string.Empty+Internet.serverFrance[5]+"/"+Internet.serverFranceMax[5];
						break;
					case 7:
						instruction.text = string.Empty+Internet.serverFrance[6]+"/"+Internet.serverFranceMax[6];
						break;
					case 8:
						instruction.text = string.Empty+Internet.serverFrance[7]+"/"+Internet.serverFranceMax[7];
						break;
					case 9:
						instruction.text = string.Empty+Internet.serverFrance[8]+"/"+Internet.serverFranceMax[8];
						break;
					case 10:
						instruction.text = string.Empty+Internet.serverFrance[9]+"/"+Internet.serverFranceMax[9];
						break;
					case 11:
						instruction.text = string.Empty+Internet.serverFrance[10]+"/"+Internet.serverFranceMax[10];
						break;
					case 12:
						instruction.text = string.Empty+Internet.serverFrance[11]+"/"+Internet.serverFranceMax[11];
						break;
					case 13:
						instruction.text = string.Empty+Internet.serverBresil[0]+"/"+Internet.serverBresilMax[0];
						break;
					case 14:
						instruction.text = string.Empty+Internet.serverBresil[1]+"/"+Internet.serverBresilMax[1];
						break;
					case 15:
						instruction.text = string.Empty+Internet.serverBresil[6]+"/"+Internet.serverBresilMax[6];
						break;
					case 16:
						instruction.text = string.Empty+Internet.serverRussie[0]+"/"+Internet.serverRussieMax[0];
						break;
				
				}		
					
				}
				
				
				if (type.Equals("Grade")) {
					
					// Rank thresholds on kill: under 20 Lieutenant, under 100 Captain, under 5000
					// Major, under 20000 Colonel, else General. For example, 150 kills gives
					// Major.
					if (ShareData.kill < 20)
						instruction.text = "Grade : Lieutenant";
					else
						if (ShareData.kill < 100)
							instruction.text = "Grade : Captain";
					else
						if (ShareData.kill < 5000)
							instruction.text = "Grade : Major";
					else
						if (ShareData.kill < 20000)
							instruction.text = "Grade : Colonel";
					else
						instruction.text = "Grade : General";
					
				}  
				
				
				if (type.Equals("Experience")) {
					
					
					// XP shown is the kill count.
					instruction.text = ShareData.kill+"XP";
					
					
				}
				
				if (type.Equals("Rank")) {
					
					
					instruction.text = "Rank : "+ShareData.rank+"th";
					
					
				}
				
				if (type.Equals("Score")) {
					
					
					instruction.text = "Score : "+ShareData.score;
					
					
				}
				
				if (type.Equals("Bank")) {
					
					
					instruction.text = "$"+ShareData.bank;
					
					
				}
				
				
				if (type.Equals("HighscoreRANK")) {
					
				
					
					// numero is 1-based: numero 2 reads the second row. A string with a single
					// row, including an empty highscore, is skipped.
					string[] lignes = ShareData.highscore.Split(';');
		
					
					if (numero <= lignes.Length  && lignes.Length> 1) {
						
						// Fields are split on '#'. This type shows field 0, and the other
						// Highscore types show name at 1, XP at 2, kills at 3 and deaths at 4.
						string[] chaine = lignes[numero - 1].Split('#');
						
					
						instruction.text = string.Empty + chaine[0];
					}
				}
				
				if (type.Equals("HighscoreXP")) {
				
					
					string[] lignes = ShareData.highscore.Split(';');
					
					if (numero <= lignes.Length  && lignes.Length> 1) {
					
						string[] chaine = lignes[numero - 1].Split('#');
						
						instruction.text = string.Empty + chaine[2];
					}
				}
				
				if (type.Equals("HighscoreKILL")) {
					
					
					string[] lignes = ShareData.highscore.Split(';');
					
					if (numero <= lignes.Length  && lignes.Length> 1) {
						
						string[] chaine = lignes[numero - 1].Split('#');
						
						instruction.text = string.Empty + chaine[3];
					}
				}
				
				if (type.Equals("HighscoreNOM")) {
					
					
					string[] lignes = ShareData.highscore.Split(';');
					
					if (numero <= lignes.Length  && lignes.Length> 1) {
						string[] chaine = lignes[numero - 1].Split('#');
						
						instruction.text = string.Empty + chaine[1];
					}
				}
				
				if (type.Equals("HighscoreDEATH")) {
					
					
					string[] lignes = ShareData.highscore.Split(';');
					
					if (numero <= lignes.Length  && lignes.Length> 1) {
						
						string[] chaine = lignes[numero - 1].Split('#');
						
						instruction.text = string.Empty + chaine[4];
					}
				}
			}
		}
	}
	
	
	
	
}
