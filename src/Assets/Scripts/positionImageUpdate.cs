/*
 * Scales a UI element's RectTransform from an 800x480 reference layout to the current screen, then
 * resizes its width each frame to match the weapon chosen in ManageShop.numeroArme and this
 * element's type. Start sets the size, optionally places the element, and applies the M4 widths.
 * Update then picks one of five width tables. Height is always tailleY scaled to the screen
 * height.
 */
using UnityEngine;
using UnityEngine.UI;

public class positionImageUpdate : MonoBehaviour {
	
	public int posX;

	public int posY;
	
	public int tailleX;

	public int tailleY;

    /// <summary>
    /// Picks which of four widths a table applies; any other value, including the default 0, leaves
    /// the size as Start set it.
    /// </summary>
    public int type = 0;

	private int currentValue;
	
	private int finalValue;
	
	private RectTransform tmpTransform;
	
	void Start() {
		
		tmpTransform =(RectTransform) this.transform;
		
		
			// Height uses integer division and truncates: tailleY 50 at 1080 pixels high gives
			// 54000 / 480 = 112, not 112.5.
			tmpTransform.sizeDelta = new Vector2(tailleX * Screen.width / 800.0f, (tailleY) * Screen.height / 480);
		
		// A -1 on either coordinate keeps the position set in the editor. Otherwise posX 400 on a
		// 1920-wide screen maps to 960.
		if (posX != -1 && posY != -1) {

			tmpTransform.position = new Vector2(
					posX * Screen.width / 800.0f ,
					posY * Screen.height / 480.0f
					);
		} 

		currentValue= 0;
		
		// Must run after tmpTransform is assigned, because every width table writes through it.
		this.afficherM4();
	}


	void Update() {
		
		// Values outside 1 to 5 match no case, so the last width applied stays in place.
		switch ( ManageShop.numeroArme)
		{
		case 1:
			this.afficherM4();
			break;
		case 2:
			this.afficherPUMP();
			break;
		case 3:
			this.afficherAK47();
			break;
		case 4:
			this.afficherSNIPER();
			break;
		case 5:
			this.afficherMP5();
			break;
		}
	}
	


	
	private void afficherM4()
	{

		switch ( type)
		{
		case 1:
			tmpTransform.sizeDelta = new Vector2(75 * Screen.width / 800.0f, (tailleY) * Screen.height / 480);
		break;
		case 2:
			tmpTransform.sizeDelta = new Vector2(33 * Screen.width / 800.0f, (tailleY) * Screen.height / 480);
			break;
		case 3:
			tmpTransform.sizeDelta = new Vector2(60 * Screen.width / 800.0f, (tailleY) * Screen.height / 480);
		break;
		case 4:
			tmpTransform.sizeDelta = new Vector2(50 * Screen.width / 800.0f, (tailleY) * Screen.height / 480);
		break;
		}
	}

	private void afficherPUMP()
	{
		switch ( type)
		{
		case 1:
			// A fractional base width is allowed here: 17.5 on a 1600-wide screen gives 35.
			tmpTransform.sizeDelta = new Vector2(17.5f * Screen.width / 800.0f, (tailleY) * Screen.height / 480);
		break;
		case 2:
			tmpTransform.sizeDelta = new Vector2(12 * Screen.width / 800.0f, (tailleY) * Screen.height / 480);
		break;
		case 3:
			tmpTransform.sizeDelta = new Vector2(7 * Screen.width / 800.0f, (tailleY) * Screen.height / 480);
			break;
		case 4:
			tmpTransform.sizeDelta = new Vector2(60 * Screen.width / 800.0f, (tailleY) * Screen.height / 480);
		break;
		}
	}

	/// <summary>
	/// Uses the same four widths as the M4 table.
	/// </summary>
	private void afficherAK47()
	{
		
		switch ( type)
		{
		case 1:
			tmpTransform.sizeDelta = new Vector2(75 * Screen.width / 800.0f, (tailleY) * Screen.height / 480);
		break;
		case 2:
			tmpTransform.sizeDelta = new Vector2(33 * Screen.width / 800.0f, (tailleY) * Screen.height / 480);
		break;
		case 3:
			tmpTransform.sizeDelta = new Vector2(60 * Screen.width / 800.0f, (tailleY) * Screen.height / 480);
		break;
		case 4:
			tmpTransform.sizeDelta = new Vector2(50 * Screen.width / 800.0f, (tailleY) * Screen.height / 480);
		break;
		}
	}

	private void afficherSNIPER()
	{
		
		switch ( type)
		{
		case 1:
			tmpTransform.sizeDelta = new Vector2(25 * Screen.width / 800.0f, (tailleY) * Screen.height / 480);
		break;
		case 2:
			tmpTransform.sizeDelta = new Vector2(83 * Screen.width / 800.0f, (tailleY) * Screen.height / 480);
		break;
		case 3:
			tmpTransform.sizeDelta = new Vector2(20 * Screen.width / 800.0f, (tailleY) * Screen.height / 480);
		break;
		case 4:
			tmpTransform.sizeDelta = new Vector2(50 * Screen.width / 800.0f, (tailleY) * Screen.height / 480);
		break;
		}
	}

	private void afficherMP5()
	{
		
		switch ( type)
		{
		case 1:
			tmpTransform.sizeDelta = new Vector2(50 * Screen.width / 800.0f, (tailleY) * Screen.height / 480);
		break;
		case 2:
			tmpTransform.sizeDelta = new Vector2(27 * Screen.width / 800.0f, (tailleY) * Screen.height / 480);
		break;
		case 3:
			tmpTransform.sizeDelta = new Vector2(67 * Screen.width / 800.0f, (tailleY) * Screen.height / 480);
		break;
		case 4:
			tmpTransform.sizeDelta = new Vector2(50 * Screen.width / 800.0f, (tailleY) * Screen.height / 480);
		break;
		}
	}


}
