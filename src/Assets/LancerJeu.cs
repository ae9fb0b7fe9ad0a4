using UnityEngine;

public class LancerJeu : MonoBehaviour
{

	void Start () {
        Application.LoadLevel("Menu");
	}
}
