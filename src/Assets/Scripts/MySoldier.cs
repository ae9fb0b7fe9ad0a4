using UnityEngine;

// gere l'apprercu du terrain
public class MySoldier : MonoBehaviour {
	
	public Transform mySoldier;//soldat dont on suit les mouvements (humainJouable_. en resize)
	public Transform mySoldier2;//grand frere de mySoldier
	private Transform myTransform;
	public Vector3 rot;//variable pour debug
	public Vector3 trans1;
	public Vector3 trans2;

	void Start () {
		myTransform=transform;
		myTransform.position=new Vector3(mySoldier.position.x,myTransform.position.y,mySoldier.position.z);
		myTransform.eulerAngles=new Vector3(0,mySoldier.eulerAngles.y,0);
	}

	void Update () {
		rot=mySoldier.eulerAngles;
		trans1=mySoldier.position;
		trans2=-mySoldier.forward*2;
		
		myTransform.position=(myTransform.position-mySoldier.position).normalized*1 +mySoldier.position;
		myTransform.eulerAngles=new Vector3(0,mySoldier.eulerAngles.y,0);
	}
}
