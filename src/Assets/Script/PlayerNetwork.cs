/*
 * Runs the local player's side of a UDP multiplayer match. A background thread loops: it connects,
 * sends a semicolon-separated packet with the player's state and input, and parses the server's
 * '#'-separated reply into seven remote-player slots. On the main thread, Update reads those slots
 * to move, rotate and animate enemy models. It also refreshes the scoreboard and chat, and handles
 * pickups, death, respawn and quitting. The two threads share the slot list (locked while parsing
 * and for the whole of Update), the input codes, the position snapshot and t_ping. Every two
 * seconds Update restarts the thread if its loop counter has stopped advancing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Threading;
using System.Text.RegularExpressions;
using System.Globalization;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class PlayerNetwork : MonoBehaviour
{

	public AudioClip soundMoney;
	public Material dress;
	/// <summary>
	/// Counts valid server replies; the network thread increments it.
	/// </summary>
	private uint nbSocket=0;
	/// <summary>
	/// Last raw reply from the server, written by the network thread and then parsed by
	/// traiterReceptionSocket.
	/// </summary>
	public string serverData= "";

	public bool internetEnabled;
	public int numeroPort;

	/// <summary>
	/// Damage sent with adversaireTouche as "target/damage"; it starts at 35 and is replaced by the
	/// last damage an EnemyNetwork reported.
	/// </summary>
	private int degat=35;
	/// <summary>
	/// Seconds accumulated since the last two-second housekeeping pass in Update.
	/// </summary>
	private float dt;
	/// <summary>
	/// Seconds since the server message last changed; the message is blanked once this passes 5.
	/// </summary>
	private float dtMessage;

	/// <summary>
	/// Stays 0 until the server's first reply assigns a number; the thread negates it when the main
	/// thread stalls. It is static, so Start resets it.
	/// </summary>
	public static int playerNumber=0;
	/// <summary>
	/// Incremented in annulerAction for each packet sent, included in the packet, and reset while a
	/// revive is pending.
	/// </summary>
	public int nbPaquetEnvoye;
	public string paquetEnvoye="";
	/// <summary>
	/// Watchdog counter: the network loop increments it and Update compares it with nbOldThreadCall
	/// every two seconds.
	/// </summary>
	private int nbThreadCall=0;
	private int nbOldThreadCall=0;
	public int nbPaquetRecu;

	/// <summary>
	/// Seven remote-player slots, created once a player number is known; an idJoueur of 0 marks an
	/// empty slot. The list also serves as the lock shared with the network thread.
	/// </summary>
	public List<OtherPlayer> listOtherPlayers=new List<OtherPlayer>();

	/// <summary>
	/// Sent action code: 1 after a shot, 2 after a reload; cleared after each send.
	/// </summary>
	private int typeInput = 0;
	/// <summary>
	/// Sent movement code: 0 idle, 1 forward, -1 back, 3 or 4 by the sign of moveX, 2 running.
	/// </summary>
	private int bouge = 0;
	private int saute = 0;
	private int tir = 0;
	/// <summary>
	/// Number of the enemy last hit; it stays set until one packet carrying it has been sent.
	/// </summary>
	private int adversaireTouche = 0;
	public int uid;
	/// <summary>
	/// Id placed in the packet; annulerAction restores it to uid after each send.
	/// </summary>
	private int uidTmp = 0;

	/// <summary>
	/// Link state: -1 initially or after a failed send, 1 after a valid reply, -2 after more than
	/// five invalid replies in a row.
	/// </summary>
	public int UDP=-1;

	public int nbEchecUDP=0;
	private short takeObjet = 0;
		
	
	private string messageChat="";
	private string sNickSocket="";
	 
	Transform myTransform;
	Vector3 myPosition;
	
	private float myRotationY;

	/// <summary>
	/// Server state parsed from the reply header; -2 until the first full reply.
	/// </summary>
	public int etatServeur = -2;
	
	/// <summary>
	/// Tick count at the start of each network iteration, used to measure t_ping and to check the
	/// heartbeat.
	/// </summary>
	long t_debut=0;
	/// <summary>
	/// Heartbeat from the main thread, refreshed every two seconds; the network loop ends if it
	/// falls more than 10 s behind.
	/// </summary>
	long lastUpdateTime=0;
	/// <summary>
	/// Measured round trip in milliseconds, never below 50 after the first iteration.
	/// </summary>
	float t_ping=0;
	
	public GameObject playerRed;
	public GameObject playerBlue;
	public GameObject playerWhite;
	
	public GameObject playerBotPrefab;
	public GameObject restart;
	
	private string tuerPar = "";
	
	private GameObject playerBot=null;
	
	public static bool shooting = false;
	public static bool reloading = false;
	public static bool running = false;
	public static bool takeMoney = false;
	public static bool takeMedKit = false;
	public static bool wantToQuit = false;
	public static bool wantRevive = false;
	Vector3 posPlayer2;
	public float player2RotationY;

	int player2Saute;
	int player2Bouge;
	/// <summary>
	/// Set when the session ends without the user asking to quit; it selects the slower
	/// return-to-menu coroutine.
	/// </summary>
	bool timeout = false;
	bool quitVolontaire = false;
	
	/// <summary>
	/// Health the server reports for this player; Update lowers local hit points to it.
	/// </summary>
	public int viePlayerSurServeur=100;
	int score=0;
	int idPartie=0;
	private float distanceInterpol = 0f;
	public string tmp = "";
	
	InputControl inputControl; 
	
	int sendUDP;
	static Thread threadUDP;
	/// <summary>
	/// Keeps the network loop running; cleared on quit, on a heartbeat stall or on a "-10" reply.
	/// </summary>
	bool actif = true;
	
	FPSPlayer fpsPlayer;
	
	private Vector3 respawnPosition; 
	
	TouchScreenKeyboard keyboard;
	string tempString = "";
	
	bool keyboardOpen = false;
	bool keyboardAskOpen = false;
	
	
	public Text chat1, chat2, chat3, chat4, chatMessage;
	public Text scorePlayer1, scorePlayer2, scorePlayer3, scorePlayer4, scorePlayer5, scorePlayer6, scorePlayer7, myScore, messageHelp;
	/// <summary>
	/// Four chat lines from the latest reply; the network thread writes them and Update copies them
	/// to the UI.
	/// </summary>
	static string sChat1 = "",  sChat2 = "",  sChat3 = "",  sChat4 = "";
	public Text message;
	/// <summary>
	/// Server message; comparing it with sOldMessage detects a new one and restarts its five-second
	/// display.
	/// </summary>
	static string sMessage = "";
	static string sOldMessage = "";
	public Image chatImg;
	
	/// <summary>
	/// One plus the number of occupied slots after the scoreboard pass. A value of 1 means no one
	/// else is present, which allows the bot spawn and an unconditional respawn.
	/// </summary>
	private int nbJoueurActif=1;
	public Transform camera;
	
	public GameObject recherche;
	
	private float cameraRotationX;

	/// <summary>
	/// Half the sum of |vx| and |vz|, truncated, computed in matrixToString and sent in each
	/// packet.
	/// </summary>
	private int speed;
	private float speedX;
	private float speedZ;

 
	/// <summary>
	/// Statics survive a scene reload, so every static flag, chat line and message is reset here
	/// before play. The timestamps are set at the end so the network thread's 10-second heartbeat
	/// check starts from now.
	/// </summary>
	void Start () 
	{ 
		GestionMusique.askMusique = Random.Range (2, 5);
		takeMoney = false;
		takeMedKit = false;
		playerNumber = 0;
		GetComponent<Rigidbody>().drag = 2;
		nbJoueurActif=1;
		
		actif = true;
		wantToQuit = false;
		wantRevive = false;
		
		sChat1 = "";
		sChat2 = "";
		sChat3 = "";
		sChat4 = "";
		sMessage = "";
		sOldMessage = "";

		uid=ShareData.uid;
		// A missing shared uid of 0 falls back to 1.
		if (uid == 0) {
			uid=1;
		}
		
		
		uidTmp = uid;
		
		myTransform = transform;
		
		
		fpsPlayer = GetComponent<FPSPlayer>();
		
		dress.color = Color.white;
		
		
	
	 	sNickSocket = ShareData.getName () ;
	 	
	 	inputControl = GetComponent<InputControl>();
		
		if (internetEnabled) {
			recherche.SetActive(true);
		}
		
		// A positive port set in the inspector overrides the server number chosen elsewhere.
		if (numeroPort > 0) {
			ShareData.numeroServeur = numeroPort;
		}
	
		
		
		// Server numbers 9104/9105 and 9106/9107 move the initial spawn to their own starting
		// point.
		if (ShareData.numeroServeur == 9104 || ShareData.numeroServeur == 9105) {
		
			fpsPlayer.transform.position = new Vector3(45f, 23f, 10f); 
		}
		
		if (ShareData.numeroServeur == 9106 || ShareData.numeroServeur == 9107) {
		 
			fpsPlayer.transform.position = new Vector3(45f, 23f, 60f); 
		}
		
		// At the lowest quality level the "Effets" object is destroyed.
		if (QualitySettings.GetQualityLevel() == 0) {
		 
			GameObject eff = GameObject.Find("Effets");
			Destroy(eff);
		}
		
		t_debut = System.DateTime.Now.Ticks;
		lastUpdateTime = System.DateTime.Now.Ticks;
	}
	 

	bool init = true;

	/// <summary>
	/// Returns true only if at least one slot is occupied and no occupied slot's reported position
	/// lies within 10 units of respawnPosition. For example, an enemy 8 units away blocks the spawn
	/// and one 12 units away does not. With no occupied slots it returns false, so Update's
	/// separate nbJoueurActif check decides the alone case.
	/// </summary>
	private bool canRespawn() {
		int nb = 0;
		
		for (int i=0;i<listOtherPlayers.Count;i++) {
			if (listOtherPlayers[i].idJoueur != 0) {
				nb++;
				if (Vector3.Distance(listOtherPlayers[i].pos, respawnPosition) < 10) {
					return false;
				}
			}
		}
		
		if (nb == 0) {
			return false;
		}
		
		return true;
	}
 
	  void Update () {
	// The whole frame runs under the list lock so the network thread cannot rewrite slots midway
	// through interpolation.
	lock (listOtherPlayers) {
 
    	// A speed above 15 is treated as a physics glitch and velocity is reset to zero.
    	if (GetComponent<Rigidbody>().velocity.magnitude > 15) {
    		Debug.Log ("rigidbody.velocity=" + GetComponent<Rigidbody>().velocity.magnitude);
    		GetComponent<Rigidbody>().velocity = Vector3.zero;
    	}
    	
 
    	
    	// Escape or a wantToQuit request saves data, stops the loop and returns to the menu: after
    	// about 3 s on timeout, after about 0.4 s otherwise.
    	if (Input.GetKeyDown(KeyCode.Escape) || wantToQuit) {
			ShareData.save();
    		GestionMusique.askMusique = 1;
    		playerNumber=0;
    		actif = false;
    		quitVolontaire = true;
    		if (timeout) {
    			StartCoroutine(playSoundThenReturnMenu());
    		} else {
    			StartCoroutine(playSoundThenLoad());
    		}
		}
   
    	
    	// Gameplay runs while the link is active, or always in offline mode.
    	if (actif || internetEnabled == false) {
			dt = dt + Time.deltaTime;
			dtMessage = dtMessage + Time.deltaTime;
			
			FPS.ping = (int)t_ping;
			
			// Each money pickup adds 20 to the bank and saves it immediately.
			if (takeMoney == true) {
				
				takeMoney = false;
				audio.PlayOneShot(soundMoney);
				
				ShareData.bank= ShareData.bank + 20;
				ShareData.saveMoney();
			}
			
			if (takeMedKit == true) {
				
				takeMedKit = false;
				
				// A medkit adds 50 hit points capped at 100: 40 becomes 90, and 70 becomes 100.
				if ((fpsPlayer.hitPoints+50) < 100) {
				
					fpsPlayer.hitPoints = fpsPlayer.hitPoints + 50;
				} else {

					fpsPlayer.hitPoints = 100;
				}
			}
			
			// Slots are built once, on the first frame after the server assigns a player number.
			if (listOtherPlayers.Count == 0 && playerNumber > 0) {
			
				recherche.SetActive(false);
				
				// Even server numbers make everyone grey. On odd ones the local dress is blue for
				// an odd player number and red for an even one.
				if (ShareData.numeroServeur %2 == 0) {
					dress.color = new Color((float)133/255, (float)133/255, (float)133/255);
				} else  if (playerNumber % 2 == 1) {
					dress.color = new Color((float)58/255, (float)154/255, (float)255/255);
				} else {
					dress.color = new Color((float)255/255, (float)64/255, (float)64/255);
				}


				for (int i=0;i<7;i++) {
					OtherPlayer enemy = new OtherPlayer();
					
					if (ShareData.numeroServeur %2 == 0) {
						enemy.gameobject = Instantiate(playerWhite, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
					} else {
				
						// Slot i holds server player i+1 when that is below the local number and
						// i+2 otherwise, because parsing skips the local record. The test
						// "playerNumber < i+2" keeps odd-numbered players blue and even ones red.
						// For example, with playerNumber 3, slot 1 (player 2) and slot 2 (player
						// 4) are both red.
						switch (i) {
						case 0:
							if (playerNumber > 0 && playerNumber < 2) {
								enemy.gameobject = Instantiate(playerRed, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
							} else {
								enemy.gameobject = Instantiate(playerBlue, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
								
							}
							break;
						case 1:
							if (playerNumber > 0 && playerNumber < 3) {
								enemy.gameobject = Instantiate(playerBlue, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
							} else {
								enemy.gameobject = Instantiate(playerRed, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
								
							}
							break;
						case 2:
							if (playerNumber > 0 && playerNumber < 4) {
								enemy.gameobject = Instantiate(playerRed, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
							} else {
								enemy.gameobject = Instantiate(playerBlue, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
								
							}
							break;
						case 3:
							if (playerNumber > 0 && playerNumber < 5) {
								enemy.gameobject = Instantiate(playerBlue, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
							} else {
								enemy.gameobject = Instantiate(playerRed, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
								
							}
							break;
						case 4:
							if (playerNumber > 0 && playerNumber < 6) {
								enemy.gameobject = Instantiate(playerRed, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
							} else {
								enemy.gameobject = Instantiate(playerBlue, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
								
							}
							break;
						case 5:
							if (playerNumber > 0 && playerNumber < 7) {
								enemy.gameobject = Instantiate(playerBlue, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
							} else {
								enemy.gameobject = Instantiate(playerRed, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
								
							}
							break;
						case 6:
							if (playerNumber > 0 && playerNumber < 8) {
								enemy.gameobject = Instantiate(playerRed, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
							} else {
								enemy.gameobject = Instantiate(playerBlue, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
								
							}
							break;
						}
					
					}
					
					
					listOtherPlayers.Add(enemy);
				}
				
			
			}
			
			// A new server message restarts its five-second display timer.
			if (!sMessage.Equals(sOldMessage)) {
				dtMessage = 0;
				sOldMessage = sMessage;
				
				message.text=sMessage;
			}
			
			if (dtMessage > 5) {
				message.text="";
			}
			
			
			// The housekeeping below runs about every two seconds, and refreshing lastUpdateTime
			// here keeps the network thread alive.
			if (dt > 2) {
			 
				lastUpdateTime = System.DateTime.Now.Ticks;
			
				dt = 0;
				
				// The thread is (re)started on the first pass, or when nbThreadCall has not
				// changed since the previous pass. For example, if it read 57 two seconds ago and
				// still reads 57, the loop is considered stuck.
				if (internetEnabled && (init || (nbThreadCall != 0 && nbThreadCall == nbOldThreadCall))) {
					init = false;
					stopThread();
			
					threadUDP = new Thread(new ThreadStart(traiterSocketUDP));
			
					threadUDP.Start();
				} else {
					nbOldThreadCall=nbThreadCall;
				}
				
				// The chat panel shows only when the first or fourth line holds more than one
				// character.
				if (sChat4.Length>1 || sChat1.Length>1) {
					chatImg.enabled=true;
					chat1.text=sChat1;
					chat2.text=sChat2;
					chat3.text=sChat3;
					chat4.text=sChat4;
				} else {
					chatImg.enabled=false;
				}
				
				
				// Occupied slots fill consecutive score labels in slot order, and an empty slot i
				// blanks label i+1.
				if (listOtherPlayers.Count>0) {
					nbJoueurActif = 1;
					for (int i=0;i<7;i++) {
						if (listOtherPlayers[i].idJoueur != 0) {
							
							switch (nbJoueurActif) {
								case 1: 
									scorePlayer1.text = listOtherPlayers[i].name + ":" +listOtherPlayers[i].score;
									nbJoueurActif ++;
									break;
								case 2: 
									scorePlayer2.text =listOtherPlayers[i].name + ":" + listOtherPlayers[i].score;
									nbJoueurActif ++;
									break;
								
								case 3:
									scorePlayer3.text =listOtherPlayers[i].name + ":" +listOtherPlayers[i].score;
									nbJoueurActif ++;
									break;
								case 4:
									scorePlayer4.text =listOtherPlayers[i].name + ":" + listOtherPlayers[i].score;
									nbJoueurActif ++;
									break;
								case 5:
									scorePlayer5.text = listOtherPlayers[i].name + ":" +listOtherPlayers[i].score;
									nbJoueurActif ++;
									break;
								case 6:
									scorePlayer6.text = listOtherPlayers[i].name + ":" +listOtherPlayers[i].score;
									nbJoueurActif ++;
									break;
								case 7:
									scorePlayer7.text = listOtherPlayers[i].name + ":" +listOtherPlayers[i].score;
									nbJoueurActif ++;
									break;
							}
							
						} else {
							
							switch (i) {
								case 0: 
									scorePlayer1.text = "";
									break;
								case 1: 
									scorePlayer2.text ="";
									break;
								case 2: 
									scorePlayer3.text = "";
									break;
								case 3: 
									scorePlayer4.text  = "" ;
									break;
								case 4: 
									scorePlayer5.text = "" ;
									break;
								case 5: 
									scorePlayer6.text = "" ;
									break;
								case 6: 
									scorePlayer7.text = "" ;
									break;
							}
						}
					
					}
					
					myScore.text = score + " KILLs";
					
					// Only when no other player is present on servers 9100, 9102 or 9112, one bot
					// appears at one of five points, each chosen with 20% chance.
					if (playerBot == null) {
						if (nbJoueurActif == 1) {
							if (ShareData.numeroServeur == 9100 || ShareData.numeroServeur == 9102 || ShareData.numeroServeur == 9112) {
							
								int rd = Random.Range(0, 100);
							
							
								if (rd < 20) {
									playerBot = Instantiate(playerBotPrefab, new Vector3(30, 20, 25), Quaternion.identity) as GameObject;
								} else if (rd < 40) {
									playerBot = Instantiate(playerBotPrefab, new Vector3(22, 20, 60), Quaternion.identity) as GameObject;
								} else if (rd < 60) {
									playerBot = Instantiate(playerBotPrefab, new Vector3(-11, 20, 41), Quaternion.identity) as GameObject;
								} else if (rd < 80) {
									playerBot = Instantiate(playerBotPrefab, new Vector3(-11, 20, 1), Quaternion.identity) as GameObject;
								} else {
									playerBot = Instantiate(playerBotPrefab, new Vector3(56, 20, 10), Quaternion.identity) as GameObject;		
								}		
							
							}
						}
					}
					
					
				
				}
				
				// On death, the first two-second pass shows the help text and the next pass,
				// finding it already set, requests the revive, so respawn comes 2 to 4 s after
				// death.
				if (fpsPlayer.hitPoints < 1) {
				
					
					restart.SetActive(true);
					if (messageHelp.text != "Automatic respaw in 2 seconds") {
						messageHelp.text = "Automatic respaw in 2 seconds";
					} else {
						wantRevive = true;
					}
					
				} else {
					restart.SetActive(false);
				}
				
				
				
			}


			speedX=GetComponent<Rigidbody>().velocity.x;
			speedZ=GetComponent<Rigidbody>().velocity.z;

			// On a revive request the respawn point depends on the server number. Servers 9105,
			// 9107 and 9108/9109 choose a side by the parity of playerNumber; the others pick one
			// of five random zones. Integer Random.Range excludes its upper bound.
			if (fpsPlayer.askRevive == true) {
			 
				Pub.dt = 0;
				
				
				if (playerNumber > 0) {
				
					messageHelp.text = "";
				
					if (ShareData.numeroServeur == 9105) {
								
							if (playerNumber % 2 == 0) {
								respawnPosition = new Vector3(Random.Range(-43, -35), 29, Random.Range(-74, -64));
							} else {
					
								respawnPosition = new Vector3(Random.Range(40, 47), 22, Random.Range(4, 12));
							}
					
				
					
				} else if (ShareData.numeroServeur == 9104) {
				
							int rd = Random.Range(0, 100);
							
							
							if (rd < 20) {
								respawnPosition = new Vector3(Random.Range(-18, -14), 20, Random.Range(-10, 0));
							} else if (rd < 40) {
							
								respawnPosition = new Vector3(Random.Range(16, 20), 20, Random.Range(-10, 0));
							} else if (rd < 60) {
							
								respawnPosition = new Vector3(Random.Range(41, 48), 20, Random.Range(4, 12));
							} else if (rd < 80) {
							
								respawnPosition = new Vector3(Random.Range(-41, -35), 27, Random.Range(-73, -67));
						
							} else {
							
								respawnPosition = new Vector3(Random.Range(-58, -50), 27, Random.Range(-59, -57));
							}
					
				} else if (ShareData.numeroServeur == 9106) {
					
				
							int rd = Random.Range(0, 100);
							
							
							if (rd < 20) {
								respawnPosition = new Vector3(Random.Range(32, 59), 20, Random.Range(56, 61));
							} else if (rd < 40) {
							
								respawnPosition = new Vector3(Random.Range(31, 59), 20, Random.Range(-1, 3));
							} else if (rd < 60) {
							
								respawnPosition = new Vector3(Random.Range(31, 33), 20, Random.Range(21, 26));
							} else if (rd < 80) {
							
								respawnPosition = new Vector3(Random.Range(54, 58), 20, Random.Range(36, 43));
							} else {
							
								respawnPosition = new Vector3(Random.Range(34, 44), 20, Random.Range(37, 41));
							}
					
				} else if (ShareData.numeroServeur == 9107) { 
					
					
					if (playerNumber % 2 == 0) {
								respawnPosition = new Vector3(Random.Range(30, 59), 20, Random.Range(-1, 2));
							} else {
					
								respawnPosition = new Vector3(Random.Range(30, 59), 20, Random.Range(55, 61));
							}
					
				} else if (ShareData.numeroServeur == 9108 || ShareData.numeroServeur == 9109) { 
					
				
							if (playerNumber % 2 == 0) {
								respawnPosition = new Vector3(Random.Range(-20, 33), 2, Random.Range(-89, -66));
							} else {
					
								respawnPosition = new Vector3(Random.Range(135, 162), 7, Random.Range(160, 190));
							}
					
				} else if (ShareData.numeroServeur == 9110 || ShareData.numeroServeur == 9111) {

							
							int rd = Random.Range(0, 100);
							
							
							if (rd < 20) {
								respawnPosition = new Vector3(Random.Range(4, 12), 20, Random.Range(93, 100));
							} else if (rd < 40) {
							
								respawnPosition = new Vector3(Random.Range(44, 54), 20, Random.Range(67, 76));
							} else if (rd < 60) {
							
								respawnPosition = new Vector3(Random.Range(13, 26), 20, Random.Range(-22, -32));
							} else if (rd < 80) {
							
								respawnPosition = new Vector3(Random.Range(-52, -42), 20, Random.Range(0, 10));
							} else {
							
								respawnPosition = new Vector3(Random.Range(0, 8), 20, Random.Range(23, 33));
							}
					
					
				} else {
					
					int rd = Random.Range(0, 100);
							
							
							if (rd < 20) {
								respawnPosition = new Vector3(Random.Range(50, 58), 20, Random.Range(30, 32));
							} else if (rd < 40) {
							
								respawnPosition = new Vector3(48, 20,  Random.Range(54, 56));
							} else if (rd < 60) {
							
								respawnPosition = new Vector3(Random.Range(20, 24), 20, Random.Range(57, 61));
							} else if (rd < 80) {
							
								respawnPosition = new Vector3(Random.Range(9, 13), 20, Random.Range(-11, -9));
							} else {
							
								respawnPosition = new Vector3(Random.Range(46, 50), 20, Random.Range(-4, -6));
							}
				}
					
					
					// The player moves only if the point is clear of enemies or no one else is
					// present. Otherwise askRevive stays true and a new random point is tried next
					// frame.
					if (canRespawn() || nbJoueurActif==1) {
					 
						transform.position = respawnPosition;
						
						fpsPlayer.askRevive = false;
					}
					
					
				}
				
				// Resetting the counters while a revive is pending makes the server-health sync
				// wait for more than 10 fresh replies after respawning.
				nbPaquetEnvoye = 0;
				nbPaquetRecu = 0;
				
			} 

			// Position and rotations are snapshotted here for the network thread. Falling below
			// -20 (servers 9108–9109) or below 16 elsewhere triggers a revive.
			myPosition = myTransform.position;
			
			if (ShareData.numeroServeur >= 9108 && ShareData.numeroServeur <= 9109) {
				if (myPosition.y < -20) {
					wantRevive = true;
				}
			} else {
				if (myPosition.y < 16) {
					wantRevive = true;
				}
			}
			
			
			myRotationY = myTransform.rotation.eulerAngles.y;
			
			
			cameraRotationX = camera.rotation.eulerAngles.x;
			
			FPS.ping = (int)t_ping;
			FPS.numeroPlayer = playerNumber;
			FPS.nbPaquetEnvoye = nbPaquetEnvoye;
			FPS.nbPaquetRecu = nbPaquetRecu;
			
			
			// Empty slots are hidden. Occupied slots are shown while alive and moved toward their
			// reported position.
			if (listOtherPlayers.Count>0) {
				
				for (int i=0;i<7;i++) {
					if (listOtherPlayers[i].idJoueur == 0) {
					if (i>-10) {
						 listOtherPlayers[i].gameobject.SetActive(false);
						
					} else {
						listOtherPlayers[i].gameobject.SetActive(true);
						
						if(listOtherPlayers[i].life == 0) {		
							listOtherPlayers[i].name = "Player1";
							listOtherPlayers[i].gameobject.transform.position = initPosition();
							listOtherPlayers[i].life = 100;
						}
						
					}
					
					} else { 
						
						if (listOtherPlayers[i].life > 0) {
							listOtherPlayers[i].gameobject.SetActive(true);
						}
						distanceInterpol = Vector3.Distance(listOtherPlayers[i].gameobject.transform.position, listOtherPlayers[i].pos);
						
						// When either ping is above 200 ms the model snaps if more than 10 units
						// off. Otherwise it eases by 10/maxping when moving or 30/maxping when
						// standing: at 250 ms that is 0.04 or 0.12 of the gap per frame. With
						// lower pings it eases by a fixed 0.1.
						if(t_ping > 200 || listOtherPlayers[i].ping > 200)	{
						
							int maxping = (int)t_ping;
							
							if (t_ping < listOtherPlayers[i].ping) {
								maxping=listOtherPlayers[i].ping;
							}
							
						
							
							if (distanceInterpol > 10 ) {
								listOtherPlayers[i].gameobject.transform.position = listOtherPlayers[i].pos;
							} else {
							
								if (listOtherPlayers[i].isMove!=0) {
							 
									listOtherPlayers[i].gameobject.transform.position = Vector3.Slerp(listOtherPlayers[i].gameobject.transform.position, listOtherPlayers[i].pos, 10f / maxping);
								} else{
									listOtherPlayers[i].gameobject.transform.position = Vector3.Slerp(listOtherPlayers[i].gameobject.transform.position, listOtherPlayers[i].pos, 30f / maxping);
								}
							}
							
							
						} else {
						 
							if (distanceInterpol > 10 ) {
								listOtherPlayers[i].gameobject.transform.position = listOtherPlayers[i].pos;
							} else {
							
								listOtherPlayers[i].gameobject.transform.position = Vector3.Slerp(listOtherPlayers[i].gameobject.transform.position, listOtherPlayers[i].pos, 0.1f);
								
							
								
								listOtherPlayers[i].lastPos = listOtherPlayers[i].pos;
								
							}
						}
						
						Quaternion targetRotation = Quaternion.Euler (new Vector3(0, listOtherPlayers[i].rotY,0));
						
						// Smoothly rotate towards the target point.
						listOtherPlayers[i].gameobject.transform.rotation = Quaternion.Slerp (listOtherPlayers[i].gameobject.transform.rotation, targetRotation, Time.deltaTime * 5);
				
				
					
						// With a shooting input the muzzle flash shows for one frame and then
						// stays off for at least two, which produces a flicker. A reload input
						// sets the model's reload state instead.
						if (listOtherPlayers[i].input == 1 && (Time.frameCount - listOtherPlayers[i].lastMuzzleFrame) > 2 ) {
						 
							listOtherPlayers[i].gameobject.GetComponent<EnemyNetwork>().muzzle.SetActive(true);
							
							listOtherPlayers[i].lastMuzzleFrame = Time.frameCount;
						} else {
							listOtherPlayers[i].gameobject.GetComponent<EnemyNetwork>().muzzle.SetActive(false);
						
							if (listOtherPlayers[i].input == 2) {
								listOtherPlayers[i].gameobject.GetComponent<EnemyNetwork>().reload = 2;
							}
						}
						
						listOtherPlayers[i].gameobject.GetComponent<EnemyNetwork>().saute = listOtherPlayers[i].isJump;
						listOtherPlayers[i].gameobject.GetComponent<EnemyNetwork>().bouge = listOtherPlayers[i].isMove;
						listOtherPlayers[i].gameobject.GetComponent<EnemyNetwork>().numero = listOtherPlayers[i].numero;
						
						listOtherPlayers[i].gameobject.GetComponent<EnemyNetwork>().life = listOtherPlayers[i].life;
						
						listOtherPlayers[i].gameobject.GetComponent<EnemyNetwork>().rotationSpineX = listOtherPlayers[i].rotationSpineX;
						
						listOtherPlayers[i].gameobject.GetComponent<EnemyNetwork>().name = listOtherPlayers[i].name;
						
						// Damage an enemy model registered is moved into degat and
						// adversaireTouche for the next packet and zeroed, so it is reported only
						// once.
						if (listOtherPlayers[i].gameobject.GetComponent<EnemyNetwork>().damage > 0) {
							degat = listOtherPlayers[i].gameobject.GetComponent<EnemyNetwork>().damage;
							adversaireTouche = listOtherPlayers[i].numero;
							listOtherPlayers[i].gameobject.GetComponent<EnemyNetwork>().damage = 0;
						}
					}
				}
			
				
			}
			
			
			
			if (inputControl.privateChatHold) {
				keyboardAskOpen = true;
			}
			
			if (keyboardAskOpen == true) {
				
				keyboardMethod();
			}
			
			
			// Later checks override earlier ones, so running beats strafing, strafing beats back,
			// and back beats forward.
			if (inputControl.jumpPress) {
				saute=1;
			} else {
				saute=0;
			}
			
			if (inputControl.forwardHold) {
				bouge=1;
			} else {
				bouge=0;
			}
			
			if (inputControl.backHold) {
				bouge=-1;
			}
			
			if (inputControl.moveX > 0.5f) {
				bouge=3;
			}
			
			if (inputControl.moveX < -0.5f) {
				bouge=4;
			}
			
			if (running) {
				bouge = 2;
			}
			
			// The shot and reload flags are consumed into typeInput, which stays set until a
			// packet carrying it has been sent.
			if (shooting) {
				typeInput = 1;
				shooting = false;
			}
			
			if (reloading) {
				typeInput = 2;
				reloading = false;
			}
			
			// After more than 10 replies the server's health wins, but only downward. For example,
			// local 80 against server 60 applies 20 damage and sets hit points to 60.
			if (nbPaquetRecu > 10 && fpsPlayer.hitPoints > viePlayerSurServeur) {
				fpsPlayer.ApplyDamage(fpsPlayer.hitPoints - viePlayerSurServeur);
				fpsPlayer.hitPoints = viePlayerSurServeur;
			}
			
		} else if (!quitVolontaire) {
			
			// The loop stopped without the user quitting, so a disconnect is shown and wantToQuit
			// sends the player back through the slower menu return on the next frame.
			timeout = true;
			
			myScore.text = "Server timeout";
			messageHelp.text ="You have been disconnected";
			
			wantToQuit = true;
		}
	}
	  }
	
	/// <summary>
	/// Random point with x in 40–49 and z in 50–59, at height 22.
	/// </summary>
	private Vector3 initPosition() {
		return new Vector3(Random.Range(40, 50), 22, Random.Range(50, 60));
	}
	
	
	/// <summary>
	/// Opens the touch keyboard once and mirrors its text into chatMessage until it is done. The
	/// finished text becomes messageChat, which the next packet sends and annulerAction clears.
	/// </summary>
	private void keyboardMethod() {
		if (keyboardOpen == false) {
					keyboard = TouchScreenKeyboard.Open(tempString, TouchScreenKeyboardType.Default, false, false, false, false, "Default Keyboard" );
					keyboardOpen = true;
		}
				
				
		if (keyboard.done == true) {
			chatMessage.text = "";
			if (keyboard.text.Length > 0) {
				messageChat = keyboard.text;
			
				//special char
			
				messageChat = Regex.Replace(messageChat, "[^a-zA-Z0-9 ?]",string.Empty);
			
 				messageChat = messageChat.Replace("#", " ");
 				messageChat = messageChat.Replace(";", " ");
 				messageChat = messageChat.Replace(",", " ");
 				messageChat = messageChat.Replace("^", " ");
 				messageChat = messageChat.Replace("=", " ");
 			
  				messageChat = messageChat.Replace("/", " ");
  				messageChat = messageChat.Replace("'", " ");
 				messageChat.Replace ("@", "(at)");
  				messageChat = messageChat.Replace("+", " ");
 				messageChat = messageChat.Replace("&", " ");
  				messageChat = messageChat.Replace("-", " ");
  				messageChat = messageChat.Replace(":", " ");
  				messageChat = messageChat.Replace("*", " ");
  				messageChat = messageChat.Replace("\\", " ");
  				messageChat = messageChat.Replace("\"", " ");
				
				
				// Chat is cut to 88 characters.
				if (messageChat.Length >88) {
					messageChat = messageChat.Substring(0, 88);
				}

				
 				tempString = "";
			}
		
			keyboardOpen = false;
			keyboardAskOpen = false;
		} else {
			
			chatMessage.text = keyboard.text;
		}
	}
	
	/// <summary>
	/// Aborts the network thread twice, a few seconds apart, before loading the server menu; this
	/// is the timeout path and totals about 3 s.
	/// </summary>
	IEnumerator playSoundThenReturnMenu() {
		stopThread();
		yield return new WaitForSeconds(2f);
	 
		stopThread();
		
		yield return new WaitForSeconds(1f);
	 	Application.LoadLevel("MenuServer");
	}
	
	/// <summary>
	/// Same sequence as the timeout path, with 0.2 s waits, used when the user chooses to quit.
	/// </summary>
	IEnumerator playSoundThenLoad() {
		stopThread();
		yield return new WaitForSeconds(0.2f);
	 
		stopThread();
		
		yield return new WaitForSeconds(0.2f);
		Application.LoadLevel("MenuServer");
	}
	
	IEnumerator CloseGame() {
		stopThread();
		yield return new WaitForSeconds(0.1f);
		 
		stopThread();
		 
		 
		yield return new WaitForSeconds(0.1f);
	}
	


	/// <summary>
	/// Aborts the current network thread if there is one; any exception is only logged.
	/// </summary>
	private void stopThread () {
		try{
	 
			if(threadUDP != null) {
				threadUDP.Abort();
			}
		}
		catch(Exception e){ 
			Debug.Log("stopThread:" + e.Message);
		}
	}
	
	/// <summary>
	/// Network loop, one request/response per iteration. A fresh connection is made each time, and
	/// the result is skipped on any connect or send error.
	/// </summary>
	private void traiterSocketUDP () {

		bool connecter = false;
		
		SocketClientUDP sockEcoute = new SocketClientUDP();
		while (actif) {
		
			 
			t_debut = System.DateTime.Now.Ticks;
			
			
			// 100,000,000 ticks is 10 s without a heartbeat from Update. The loop then ends, and
			// negating playerNumber stops the slot-building and respawn paths that need it
			// positive.
			if ((t_debut - lastUpdateTime) > 100000000) {
				actif = false;
				
				playerNumber = -playerNumber;
			}
			
			nbThreadCall ++ ;
			
			try {
				connecter = sockEcoute.Connect (ShareData.ipServeur, ShareData.numeroServeur);
			 	// Snapshots the position string and speed just before they are placed in the
			 	// packet.
			 	matrixToString();
			} catch(Exception e) {
				connecter = false;
				sockEcoute.Close();
				tmp="traiterSocketUDP Connect:" + e.Message;
			}
		
				
			if (connecter) {
				
				try {
					
				// Fields in order: uid, player number, packet count, action, movement,
				// "target/damage", pickup, nickname, chat, ping, jump, speed, and
				// "x/y/z/rotY/camX".
				string data = uidTmp + ";" + playerNumber + ";" + nbPaquetEnvoye + ";" + typeInput + ";" + bouge + ";"
						 	+ adversaireTouche + "/" + degat
						 	+ ";" + takeObjet + ";" + sNickSocket + ";" + messageChat + ";" + (int)t_ping + ";" 
						 	+ saute + ";" + speed + ";" + paquetEnvoye;
						 

						sendUDP = sockEcoute.SendUDP(data);
						// A return code of 0 means the send succeeded. The one-shot fields are
						// cleared only then, so a failed send carries them again next time.
						if (sockEcoute.returnCode == 0) {
							annulerAction();
							sockEcoute.ReceiveUDP();
						
						serverData = sockEcoute.response;
						sockEcoute.Close();
					
						// These strings are error markers, not game data, and more than five in a
						// row set UDP to -2.
						if (serverData != "Operation Timeout" && serverData != "ConnectionReset"
						   	&& serverData != "" && serverData != "NotConnected") {
							
							nbSocket++;
							UDP = 1;
							nbEchecUDP = 0;
							
							FPS.serverData = serverData;
							
							// Until a number is assigned, the whole reply is parsed as the player
							// number, and the default nickname becomes "Player" plus that number.
							if (playerNumber < 1) {
								if (serverData.Length > 0) {
									playerNumber = int.Parse(serverData);
							
									if (sNickSocket.Equals ("ENTER YOUR NAME")) {
										sNickSocket = "Player" + playerNumber;
									}
								}
							} else {
						
								// A "-10" reply ends the session; any other reply is parsed under
								// the list lock.
								if (!serverData.Equals ("-10")) {
									lock (listOtherPlayers) traiterReceptionSocket ();  
								} else {
									actif = false;
									playerNumber = 0;
								}
							}
						} else {
							Debug.Log ("Erreur serverData:" + serverData);
							nbEchecUDP++;
							if (nbEchecUDP > 5) {
								UDP = -2;
								
							} 
							
						}
					} else {
						UDP = -1;
						sockEcoute.Close();
					}
					} catch (Exception e) {

					Debug.Log("traiterSocketUDP:" + e.Message + " " + e.StackTrace);
					tmp="traiterSocketUDP:" + e.Message + " " + e.StackTrace;
					if (sockEcoute != null)
						sockEcoute.Close();
				}
			}
			
			
			
			// Ticks divided by 10,000 give milliseconds. The thread then sleeps half the ping: 120
			// ms gives 60 ms, and anything under 50 ms gives 25 ms.
			t_ping = (System.DateTime.Now.Ticks - t_debut) / 10000f;
			
			if (t_ping < 50){
			 	t_ping = 50;
			}

			Thread.Sleep((int) (t_ping / 2)); 		
		}
	}
	
	
	
	/// <summary>
	/// Parses a full reply: field 0 holds "idPartie;etatServeur", field 2 the message, field 3 four
	/// '/'-separated chat lines, and fields 10–17 one record per player number. Replies of 100
	/// characters or fewer, or with 15 or fewer '#', are ignored.
	/// </summary>
	private void traiterReceptionSocket() {
		
		 
		
		if (serverData.Length > 100 &&  Regex.Matches(serverData, "#").Count > 15) {
		
		nbPaquetRecu ++ ;

		
		try {
			string[] tabReceived = serverData.Split('#');
			
			string[] tabInfoParty = tabReceived[0].Split(';');
			

			string[] info = tabReceived[3].Split('/');
				
					
			sChat1 = info [3];
			sChat2 = info [2];
			sChat3 = info [1];
			sChat4 = info [0];
		 
				
			etatServeur = int.Parse(tabInfoParty[1]);
			idPartie = int.Parse(tabInfoParty[0]);
			
			
				
			sMessage=tabReceived[2];

			
			int ind = 0;
			
			// The local record supplies health (field 2) and score (field 9), and the other seven
			// fill slots in order. For example, with playerNumber 3, fields 10 and 11 go to slots
			// 0 and 1, field 12 is local, and fields 13–17 go to slots 2–6.
			for (int i=0;i<8;i++) {
				
				if (i == playerNumber - 1) {
					string[] tabJoueur=tabReceived[i+10].Split(';');
					
 					viePlayerSurServeur = int.Parse (tabJoueur[2]);
					score=int.Parse(tabJoueur[9]);
					
					
				} else {
					
					traiterObjJoueur(tabReceived[i+10].Split(';'), ind);
					ind++;
				}

			}
			
			
		} catch (Exception e) {
		 	// A parse error is logged, and any slots already filled from this reply keep their new
		 	// values.
		 	Debug.Log("Exception traiterReceptionSocket:" +  e.Message);
			
			Debug.Log("Exception "+serverData);
			tmp="traiterReceptionSocket:" +  e.Message + "\n" +serverData;
		}
		
		
		
		
		}
		
	}
	
	/// <summary>
	/// Copies one ';'-separated player record into slot num. Field 12 is "x/y/z/rotY", optionally
	/// followed by a spine angle.
	/// </summary>
	private void traiterObjJoueur(string[] tabJoueur, int num) {

		listOtherPlayers[num].idJoueur = int.Parse(tabJoueur[0]);
		listOtherPlayers[num].numero = int.Parse(tabJoueur[1]);
		listOtherPlayers[num].life = int.Parse(tabJoueur[2]);
		
			
		listOtherPlayers[num].input = int.Parse(tabJoueur[3]);
		
		listOtherPlayers[num].isMove = int.Parse (tabJoueur[4]);
		
		listOtherPlayers[num].name = tabJoueur[7];
		listOtherPlayers[num].ping = int.Parse(tabJoueur[8]);	
		listOtherPlayers[num].score = int.Parse(tabJoueur[9]);
		listOtherPlayers[num].isJump = int.Parse (tabJoueur[10]);
		
		listOtherPlayers[num].vitesseAdversaire = int.Parse (tabJoueur[11]);

		string[] tmpPosRot = tabJoueur [12].Split ('/');
		
		// Values with a '.' or ',' are read as invariant-culture decimals. Plain integers are read
		// as ×10000 fixed point, as matrixToString sends them: "123400" becomes 12.34. Height is
		// lowered by 1.1 in both cases.
		if(tabJoueur [12].Contains(".") || tabJoueur [12].Contains(",")) {
			listOtherPlayers[num].pos.x = float.Parse(tmpPosRot[0],CultureInfo.InvariantCulture.NumberFormat);
			listOtherPlayers[num].pos.y = float.Parse(tmpPosRot[1],CultureInfo.InvariantCulture.NumberFormat) -1.1f;
			listOtherPlayers[num].pos.z = float.Parse(tmpPosRot[2],CultureInfo.InvariantCulture.NumberFormat);
		
			listOtherPlayers[num].rotY = float.Parse(tmpPosRot[3],CultureInfo.InvariantCulture.NumberFormat);
		} else {
			listOtherPlayers[num].pos.x = float.Parse(tmpPosRot[0])/10000;
			listOtherPlayers[num].pos.y = (float.Parse(tmpPosRot[1])/10000) -1.1f;
			listOtherPlayers[num].pos.z = float.Parse(tmpPosRot[2])/10000;
		
			listOtherPlayers[num].rotY = float.Parse(tmpPosRot[3])/10000;
		}
		
		
		if (tmpPosRot.Length > 4) {
			listOtherPlayers[num].rotationSpineX = float.Parse(tmpPosRot[4],CultureInfo.InvariantCulture.NumberFormat);
		}
	}
	
	
	/// <summary>
	/// Runs after each successful send. It counts the packet and clears the one-shot fields (hit,
	/// jump, pickup, chat, action) so each event is sent once.
	/// </summary>
	private void annulerAction() {
		
		nbPaquetEnvoye++;
		
		if (adversaireTouche > 0) {
			adversaireTouche = 0;
		}
		if (saute > 0) {
			saute = 0;
		}
		
		if (takeObjet > 0) {
			takeObjet = 0;
		}
 		
 		if (messageChat != "") {
 			messageChat = "";
 		}
		
		if (typeInput > 0) {
			typeInput = 0;
			if (typeInput == 1) {
				shooting = false;
			}
		}
		uidTmp = uid;
	}
	
	
	/// <summary>
	/// Encodes position and yaw as rounded ×10000 integers and the camera pitch as whole degrees: x
	/// = 12.3456 gives "123456". Speed is the truncated mean of |vx| and |vz|: 3 and -5 give 4.
	/// </summary>
	private void matrixToString() {
		
		paquetEnvoye = Mathf.Round(myPosition.x*10000) + "/" + Mathf.Round(myPosition.y*10000) + "/" + Mathf.Round(myPosition.z*10000) 
		+ "/" + Mathf.Round(myRotationY*10000) + "/" + Mathf.Round(cameraRotationX) ;
			
		
		speed = (int)((Mathf.Abs (speedX) + Mathf.Abs (speedZ))/2);
		
		
	}

}
