/*
 * Once per second, disables the button when the ping for the region named by type is above 199,
 * and enables it otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

// affiche la couleur verte/rouge en fonction du ping
public class PingImage : MonoBehaviour {
	public int posX;
	public int posY;
	public int tailleX;
	public int tailleY;
	private float dt=0;
	private Button button;
	private RectTransform tmpTransform;
	public string type;
	
	void Start () {
		tmpTransform =(RectTransform) transform;
		
		tmpTransform.sizeDelta = new Vector2(tailleX*Screen.width/800f,tailleY*Screen.height/480);
		button = gameObject.GetComponent<Button>();
		button.interactable=false;
		// A value of -1 for posX or posY keeps the position set in the editor.
		if((posX!=-1)&&(posY!=-1)){
			tmpTransform.position = new Vector2(posX*Screen.width/800f,posY*Screen.height/480f);
		}
	}

	
	void Update () {
		dt+=Time.deltaTime;
		// The time accumulates across frames and resets after each check. A type other than the
		// three names leaves the button unchanged.
		if(dt>1) {
			if(type.Equals("France")) {
				if(Internet.pingFrance>199){
					button.interactable=false;
				}else{
					button.interactable=true;
				}
			}
			if(type.Equals("Bresil")) {
				
				if(Internet.pingBresil>199){
					button.interactable=false;
				}else{
					button.interactable=true;
				}
			}
			
			if(type.Equals("Russie")) {
				if(Internet.pingRussie>199){
					button.interactable=false;
				}else{
					button.interactable=true;
				}
			}
			dt=0;
		}
	}
}
