/*
 * Runs one network job selected by the type string, storing results in ShareData or in static
 * fields shared by every instance. Update starts the job's coroutine once dt passes one second.
 * The negative value then written to dt sets the wait before the next run. The server check opens
 * a UDP exchange with three regional servers in turn, half a second apart. For each reply it
 * records the round-trip time and parses the semicolon-separated fields into per-region slot
 * arrays.
 */
using UnityEngine;
using System.Collections;

public class Internet : MonoBehaviour {
	private float dt ;
	public string type;
	
	private long t_debut;
	
	/// <summary>
	/// Each region has 16 slots. CheckServer sets a slot's Max entry to 8 only for slots that the
	/// reply reached.
	/// </summary>
	public static int[] serverFrance = new int[16];
	public static int[] serverFranceMax = new int[16];

	public static int[] serverBresil = new int[16];
	public static int[] serverBresilMax = new int[16];

	public static int[] serverRussie = new int[16];
	public static int[] serverRussieMax = new int[16];
	
	public static string ipBresil = "203.0.113.10";
	public static string ipFrance = "203.0.113.11";
	public static string ipRussie = "203.0.113.12";
	
	/// <summary>
	/// These stay at 1000 until that region gives a valid reply.
	/// </summary>
	public static int pingFrance = 1000;
	public static int pingBresil = 1000;
	public static int pingRussie = 1000;
	
	private bool ipEndPointOK;

	public string serverData;

	private int typeInternet;
	void Start () {
		// Starting at 2 makes the first job run on the first Update. An unmatched type leaves
		// typeInternet at 0, so the player-info job runs.
		dt = 2.0f;
		if(type.Equals("ListeServeur")){typeInternet=3;}
		if(type.Equals("RecupInfosPlayer")){typeInternet=0;}
		if(type.Equals("RecupHighscore")){typeInternet=1;}
		if(type.Equals("RecupVersion")){typeInternet=2;}
	}
	// Update is called once per frame
	void Update () {
		dt+= Time.deltaTime;
		if( dt > 1.0f ) {
			switch(typeInternet){
				case 0:
					// From −10000, dt needs about 10001 s to pass 1, so in practice this runs
					// once.
					dt = -10000;
					StartCoroutine("getInfoPlayer");
					break;
				case 1:
					dt = -10000;
					StartCoroutine("getHighscore");
					break;
				case 2:
					// From −60, the version is fetched again about every 61 s.
					dt = -60;
					StartCoroutine("getVersion");
					break;
				case 3:
					// From −1, a new server check starts every 2 s, and each check takes about 1
					// s.
					dt = -1;
					StartCoroutine("RecupInfoServer");
					break;
					
			}
		}
	}
	
	IEnumerator RecupInfoServer(){
		CheckServer(0);
		yield return new WaitForSeconds(0.5f);
		CheckServer(1);
		yield return new WaitForSeconds(0.5f);
		CheckServer(2);
	}

	IEnumerator getInfoPlayer(){
		// The random tick makes each request URL different.
		string PostInfoUrl = "http://france.melbefen.example/DeathAndDust/recupInfoPlayer.php?tick=" + Random.Range(0,100000);
		
		WWWForm form = new WWWForm();
		form.AddField("idJoueur",ShareData.uid);
		
		WWW www = new WWW(PostInfoUrl,form);

		yield return www;
		// On null or error the result is dropped, and ShareData keeps its previous values.
		if(www==null){
		}else if(www.error != null){
		}else{
			// Field 0 holds the rank, field 1 the kill count and field 3 the score. Field 2 is not
			// read, and a field that fails to parse is stored as 0.
			string[] tabResult = www.text.Split(';');
			int.TryParse(tabResult[0],out ShareData.rank);
			if(tabResult.Length > 1){
				int.TryParse(tabResult[1],out ShareData.kill);
			}
			if(tabResult.Length > 3){
				int.TryParse(tabResult[3],out ShareData.score);
			}
		}
	}

	void CheckServer(int type)
	{
		SocketClientUDP client = new SocketClientUDP();
		
		// Ticks are 100 ns, so dividing the elapsed ticks by 10000 gives milliseconds; for
		// example, 450000 ticks is 45 ms. The measured time covers connect, send and receive.
		t_debut =  System.DateTime.Now.Ticks ;

		try {
			if(type == 0){
				ipEndPointOK = client.Connect(ipFrance,9100);
			}
			if(type == 1){
				ipEndPointOK = client.Connect(ipBresil,9100);
			}
			if(type == 2){
				ipEndPointOK = client.Connect(ipRussie,9100);
			}
	
		}catch (System.Exception) {
			ipEndPointOK = false;
		}
		
		if (ipEndPointOK)
		{
			try {
				
				client.SendUDP("ping");
				
				if (client.returnCode == 0)
				{

					client.ReceiveUDP();
					serverData = client.response;
					client.Close();
					
					// Any of these four responses counts as a failure, and the region's ping and
					// slots keep their old values.
					if (serverData != "Operation Timeout" && serverData != "ConnectionReset" && serverData != string.Empty && serverData != "NotConnected") 
					{
						if(type == 0){
							pingFrance =  Mathf.RoundToInt((System.DateTime.Now.Ticks - t_debut)/10000F) ;
							string[] serverSplit = serverData.Split(';');
							// The loop stops at whichever is shorter, the reply or the 16 slots.
							// Extra fields are ignored, and slots past the reply's end keep their
							// old values.
							for(int i=0;i< serverSplit.Length && i < serverFrance.Length;i++){
								int.TryParse(serverSplit[i],out serverFrance[i]);
								// For France, slots 0 and 2 are raised to 1 when they parse as 0.
								if(serverFrance[i] == 0){
									if(i == 0 || i== 2){
										serverFrance[i] = 1;
									}
								}
								serverFranceMax[i] = 8;
							}
						}

						if(type == 1){
							pingBresil =  Mathf.RoundToInt((System.DateTime.Now.Ticks - t_debut)/10000F) ;
							string[] serverSplit = serverData.Split(';');
							for(int i=0;i< serverSplit.Length && i < serverBresil.Length;i++){
								int.TryParse(serverSplit[i],out serverBresil[i]);
								serverBresilMax[i] = 8;
							}
						}
						
						if(type == 2){
							pingRussie =  Mathf.RoundToInt((System.DateTime.Now.Ticks - t_debut)/10000F) ;
							string[] serverSplit = serverData.Split(';');
							for(int i=0;i< serverSplit.Length && i < serverRussie.Length;i++){
								int.TryParse(serverSplit[i],out serverRussie[i]);
								// For Russia, only slot 0 gets that minimum of 1.
								if(serverRussie[i] == 0 && i== 0){
									serverRussie[i] = 1;
								}
								serverRussieMax[i] = 8;
							}
						}
					}else{
					}
				}else{
					client.Close();
				}
				
			}catch (System.Exception e) {
				// An exception during send or receive is logged, and the socket is closed.
				DebugConsole.Log("e.Message:"+e.Message);
				if (client != null) {
					client.Close();
				}
			}
		}else{
			client.Close();
		}
	}

	IEnumerator getHighscore(){
		string PostInfoUrl = "http://france.melbefen.example/DeathAndDust/recupHighscore.php?tick=" + Random.Range(0,100000);
		
		WWWForm form = new WWWForm();
		form.AddField("idJoueur",ShareData.uid);
		
		WWW www = new WWW(PostInfoUrl,form);
		
		yield return www;
		if(www==null){
		}else if(www.error != null){
		}else{
			// The reply text is stored unparsed.
			ShareData.highscore = www.text;
		}
	}

	IEnumerator getVersion(){
		string PostInfoUrl = "http://france.melbefen.example/DeathAndDust/recupVersion.php?tick=" + Random.Range(0,100000);
		
		WWWForm form = new WWWForm();
		form.AddField("idJoueur",ShareData.uid);
		
		WWW www = new WWW(PostInfoUrl,form);
		
		yield return www;
		if(www==null){
		}else if(www.error != null){
		}else{
			string[] tabResult = www.text.Split(';');
			// Field 0 is the minimum version and field 1 the current version. The current version
			// is read only when the reply has a second field.
			int.TryParse(tabResult[0],out ShareData.numeroVersionMinimum);
			if(tabResult.Length > 1){
				int.TryParse(tabResult[1],out ShareData.numeroVersion);
			}
		}
	}
}
