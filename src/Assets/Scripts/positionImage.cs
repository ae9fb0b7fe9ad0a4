/*
 * Sizes and places a UI element once in Start, scaling values given for an 800×480 reference
 * screen to the real screen. Sizes scale by width/800 and height/480. The position is either an
 * offset from a linked Button or absolute, and -1 in posX or posY leaves it unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class positionImage : MonoBehaviour {
	
	public int posX;
	
	public int posY;

	public int tailleX;
	
	public int tailleY;
	
	public Transform button;
	
	private RectTransform tmpTransform;

	public bool respectRatio = false;

    public int type = 0;
	
	float scale=1f;
	
	void Start() {
        // For type 1, when freeApp is below 1 and Pub.pubHaut is set, the element is moved 80
        // reference units down before layout. This changes the posY field itself.
        if (type == 1 && ShareData.freeApp < 1 && Pub.pubHaut)
            posY -= 80;

		tmpTransform =(RectTransform) this.transform;

		// respectRatio scales tailleY by width instead of height, keeping the reference aspect.
		// For example, tailleX 100 and tailleY 50 on a 1600×900 screen give 200×100.
		if (respectRatio)
			tmpTransform.sizeDelta = new Vector2(tailleX * Screen.width / 800.0f * scale, (tailleY) * Screen.width / 800.0f * scale);
		else
			tmpTransform.sizeDelta = new Vector2(tailleX * Screen.width / 800.0f * scale, (tailleY) * Screen.height / 480 * scale);
		
		// With a linked button, posX and posY are offsets from its position, and the button object
		// must have a Button component.
		if (this.button != null)
			tmpTransform.position = new Vector2(this.button.GetComponent<Button>().transform.position.x + (posX) * Screen.width / 800.0f * scale, this.button.GetComponent<Button>().transform.position.y + (posY) * Screen.height / 480.0f * scale);
		else
			if (posX != -1 && posY != -1) {
				

			tmpTransform.position = new Vector2(
					posX * Screen.width / 800.0f * scale,
					posY * Screen.height / 480.0f * scale
					);
			} 
		
	}
}
