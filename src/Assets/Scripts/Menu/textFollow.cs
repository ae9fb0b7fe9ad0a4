/*
 * Labels a soldier with "Player Bot" when it has no EnemyNetwork, otherwise with that component's
 * name, and turns the label each frame to face the main camera.
 */
using UnityEngine;
using UnityEngine.UI;

public class textFollow : MonoBehaviour {

	private Text instruction;
	public GameObject soldier;
	private RectTransform tmpTransform;

	private bool initOK;
	private bool isBot;


	// Use this for initialization
	void Start () {
		if(soldier.GetComponent<EnemyNetwork>()==null){
			isBot = true;
		}
		instruction = GetComponent<Text> ();
		if (isBot) {
			instruction.text = "Player Bot";
				} else {
						instruction.text = soldier.GetComponent<EnemyNetwork>().name;
				}
		tmpTransform = (RectTransform)transform;
	}

	void Update ()
	{
		if (!initOK) {
			// A name still reading "0" is re-read each frame; the first other value sets initOK
			// and ends the check.
			if (instruction.text.Equals("0") && !isBot) {
				instruction.text = soldier.GetComponent<EnemyNetwork>().name;
			} else {
				initOK = true;
			}
		}
		tmpTransform.rotation = Camera.main.transform.rotation;
	}




}
