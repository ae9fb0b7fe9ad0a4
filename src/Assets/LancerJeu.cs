/*
 * Initializes ShareData at startup, then loads the Menu scene.
 */
using UnityEngine;

public class LancerJeu : MonoBehaviour
{

	void Start () {
        ShareData.init();
        Application.LoadLevel("Menu");
	}
}
