/*
 * Sizes and places a UI element once in Start from values given for an 800×480 reference screen,
 * then spins it every frame. The position is either an offset from a linked Button or absolute. A
 * posX or posY of -1 leaves it where it is.
 */
using UnityEngine;
using UnityEngine.UI;

public class positionAnimatedImage : MonoBehaviour {
	
	public int posX;
	
	public int posY;
	
	public int tailleX;
	
	public int tailleY;
	
	public Transform button;
	
	private RectTransform tmpTransform;
	
	public bool respectRatio = false;
	
	float scale=1f;
	
	void Start() {
		
		// The cast needs the object to carry a RectTransform, as UI elements do.
		tmpTransform =(RectTransform) this.transform;

			// respectRatio makes the element square, with both sides taken from tailleX scaled by
			// width. On a 1600-wide screen, tailleX 50 gives 100 by 100.
			if (respectRatio)
			{
				tmpTransform.sizeDelta = new Vector2(tailleX * Screen.width / 800.0f * scale, (tailleX * Screen.width / 800.0f) * scale);
			}
			else
				tmpTransform.sizeDelta = new Vector2(tailleX * Screen.width / 800.0f * scale, (tailleY) * Screen.height / 480 * scale);
		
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
	
	
	void Update() {
		// Turns 2 degrees about z each frame, so the spin speed follows the frame rate.
		tmpTransform.Rotate (new Vector3(0,0,-2));
	}
	
	
	
}
