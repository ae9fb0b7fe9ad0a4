/*
 * Plain data holder for another participant's state: position, rotation, speed, movement flags,
 * life, score and identity, with no behaviour.
 */
using UnityEngine;

public class OtherPlayer {

	public GameObject gameobject;
	public Vector3 pos;
	public Vector3 lastPos;
	public float rotY;
	public float vitesseAdversaire;
	public int lastMuzzleFrame;
	public int isJump;
	public int ping;
	public int isMove;
	public int life;
	public int input;
	public string name;
	public int score;
	public int numero;

	public int idJoueur;

	public float rotationSpineX;
	public bool isBot;

}
