using UnityEngine;

//gere la prise d'argent sur le terrain
public class MoneyTrigger : MonoBehaviour {

	void OnTriggerEnter(Collider col){  
		if(col.gameObject.tag == "Player"){
				PlayerNetwork.takeMoney = true;
				Destroy(transform.gameObject);
		}
    }
}
