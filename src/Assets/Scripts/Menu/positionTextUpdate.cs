/*
 * Scales a UI Text from an 800x480 reference layout to the current screen in Start, then each
 * frame rewrites it with one stat of the weapon chosen by ManageShop.numeroArme. The type field
 * picks which stat this label shows. Type 9 is overwritten with the ShareData.bank balance after
 * the weapon switch.
 */
using UnityEngine;
using UnityEngine.UI;

public class positionTextUpdate : MonoBehaviour {

	public int tailleX;
	public int tailleY;
	/// <summary>
	/// A value of -1 is a sentinel: the position is only overridden when both posX and posY differ
	/// from -1.
	/// </summary>
	public int posX = -1;
	public int posY = -1;
	public int taillePolice;
	/// <summary>
	/// 1 clip size, 2 range, 3 speed, 4 bonus, 9 bank balance, 10 price; any other value leaves the
	/// text untouched.
	/// </summary>
	public int type;
	private Text instruction;
	private RectTransform tmpTransform;
	
	void Start () 
	{
		instruction = GetComponent<Text>();
		tmpTransform = (RectTransform)transform;
		// On iPhone the font follows width instead of height; taillePolice 20 on a 1600-wide
		// screen gives 40.
		if(Application.platform==RuntimePlatform.IPhonePlayer){
			instruction.fontSize = (int)(Screen.width/800f*taillePolice);
		}else{	
			instruction.fontSize = (int)(Screen.height/480f*taillePolice);
		}
		// Each axis scales separately: tailleX 200 on a 1600x960 screen gives 400, tailleY 50
		// gives 100.
		tmpTransform.sizeDelta = new Vector2(Screen.width/800f*tailleX,Screen.height/480f*tailleY);
		if(posX != -1 && posY != -1){
			tmpTransform.position = new Vector2(posX * Screen.width/800f,posY * Screen.height/480f);
		}
		// Fills the text with M4 stats before the first Update runs.
		afficherM4();
	}

	void Update ()
	{
		// numeroArme values outside 1 to 5 leave the previous text in place.
		switch(ManageShop.numeroArme){
			case 1:
				afficherM4();
				break;
			case 2:
				afficherPUMP();
				break;
			case 3:
				afficherAK47();
				break;
			case 4:
				afficherSNIPER();
				break;
			case 5:
				afficherMP5();
				break;
		}
		if(type==9){
			instruction.text = "$" + ShareData.bank;
		}
	}

	/// <summary>
	/// No case 10 here, so a price label keeps its previous text while the M4 is selected.
	/// </summary>
	void afficherM4(){
		switch(type){
			case 1:
				instruction.text = "CLIP SIZE : 30";
				break;
			case 2:
				instruction.text = "RANGE : 100";
				break;
			case 3:
				instruction.text = "SPEED : 9";
				break;
			case 4:
				instruction.text = "BONUS : 50";
				break;
		}
	}

	void afficherPUMP(){
		switch(type){
			case 1:
				instruction.text = "CLIP SIZE : 5";
				break;
			case 2:
				instruction.text = "RANGE : 50";
				break;
			case 3:
				instruction.text = "SPEED : 1";
				break;
			case 4:
				instruction.text = "BONUS : 60";
				break;
			case 10:
				instruction.text = "BUY IT FOR $1000";
				break;
		}
	}

	void afficherAK47(){
		switch(type){
			case 1:
				instruction.text = "CLIP SIZE : 30";
				break;
			case 2:
				instruction.text = "RANGE : 100";
				break;
			case 3:
				instruction.text = "SPEED : 9";
				break;
			case 4:
				instruction.text = "BONUS : 50";
				break;
			case 10:
				instruction.text = "BUY IT FOR $1500";
				break;
		}
	}

	void afficherSNIPER(){
		switch(type){
			case 1:
				instruction.text = "CLIP SIZE : 10";
				break;
			case 2:
				instruction.text = "RANGE : 300";
				break;
			case 3:
				instruction.text = "SPEED : 3";
				break;
			case 4:
				instruction.text = "BONUS : 50";
				break;
			case 10:
				instruction.text = "BUY IT FOR $2000";
				break;
		}
	}

	void afficherMP5(){
		switch(type){
			case 1:
				instruction.text = "CLIP SIZE : 20";
				break;
			case 2:
				instruction.text = "RANGE : 80";
				break;
			case 3:
				instruction.text = "SPEED : 10";
				break;
			case 4:
				instruction.text = "BONUS : 50";
				break;
			case 10:
				instruction.text = "BUY IT FOR $1500";
				break;
		}
	}
}
