/*
 * Handles a full-screen interstitial ad through Reign, plus an in-house promo object, MaPub.
 * Static counters survive across instances, so MaPub is shown on every showPubEvery-th Start
 * (never on iPhone), and the ad is created once per process. Update polls every half second. Its
 * first tick asks for caching, and once the static Cached event arrives it shows the ad on every
 * showPubEvery-th eligible pass. When freeApp is 1, the object destroys itself. The static
 * eventCallback reaches the current instance's text through singleton.
 */
using UnityEngine;
using UnityEngine.UI;

//gere la pub full screen
public class PubInter : MonoBehaviour {
	
	public int showPubEvery=10;
	/// <summary>
	/// Guards ad creation, so later instances reuse the same static ad.
	/// </summary>
	private static bool created;
	
	private static bool adIsCached;
	private static bool askCache;
	private static Reign.InterstitialAd ad;
	/// <summary>
	/// Limits the show branch to one pass per Start, and Start resets it.
	/// </summary>
	private static bool showAD;
	public bool actif;
	/// <summary>
	/// Cycles from 1 to showPubEvery. The ad is shown only when the value is 1.
	/// </summary>
	private static int nbAffichage;
	private static int nbAffichageMaPub;
	
	public Text MessageText;
	public GameObject LoadingCanvas;
	/// <summary>
	/// Starting at 2 lets the first Update pass the 0.5 threshold at once.
	/// </summary>
	private float dt=2;
	private float dtTotal;
	public GameObject MaPub;
	
	
	void Start () {
	
		if(Application.platform==RuntimePlatform.IPhonePlayer) {
			MaPub.SetActive(false);
		}
		if( ShareData.freeApp==1) {
			MaPub.SetActive(false);
			if(LoadingCanvas){
				LoadingCanvas.SetActive(false);
			}
			Destroy(gameObject);
			return;
		} else {
			// With showPubEvery 10, MaPub appears on the 1st, 11th, 21st Start, and so on.
			nbAffichageMaPub+=1;
			if(nbAffichageMaPub>showPubEvery){
				nbAffichageMaPub=1;
			}
			
			if(nbAffichageMaPub==1 && Application.platform!=RuntimePlatform.IPhonePlayer){
				MaPub.SetActive(true);
			}else{
				MaPub.SetActive(false);
			}
			
		// Clears per-scene state, so a new Cached event must arrive after the new Cache request
		// before a show.
		dt=2;
		showAD=false;
		adIsCached=false;
		// Assigned before the created check, so callbacks write to the newest instance's text.
		singleton=this;
		askCache=true;
		
		if(created){
			return;
		}
		created=true;
		
		
		Reign.InterstitialAdDesc description=new Reign.InterstitialAdDesc();
		description.Testing=false;
		description.EventCallback=new Reign.InterstitialAdEventCallbackMethod( eventCallback);
		description.UseClassicGUI=false;
		description.GUIOverrideEnabled=false;
		description.UnityUI_SortIndex=1001;
		
		description.WinRT_AdAPI=Reign.InterstitialAdAPIs.WinRT_MicrosoftInterstitialAdvertising;

		description.WP8_AdAPI=Reign.InterstitialAdAPIs.WP8_AdMob;
		description.WP8_AdMob_UnitID="YOUR_ADMOB_WP8_INTERSTITIAL_UNIT_ID";
		description.WP8_AdDuplex_ApplicationKey="";
		description.WP8_AdDuplex_UnitID="";
		
		description.iOS_AdAPI=Reign.InterstitialAdAPIs.iOS_AdMob;
		description.iOS_AdMob_UnitID="";
		
		description.Android_AdAPI=Reign.InterstitialAdAPIs.Android_AdMob;
		description.Android_AdMob_UnitID="YOUR_ADMOB_ANDROID_INTERSTITIAL_UNIT_ID";
		description.Android_Amazon_ApplicationKey="";
		ad=Reign.InterstitialAdManager.CreateAd(description,new Reign.InterstitialAdCreatedCallbackMethod(createdCallback));
		}
	}
	
	private void createdCallback(bool success)
	{
		if(success)
		{
			if(MessageText != null)
				MessageText.text = "Ad created successfully!";
		}
		else
		{
			if(MessageText != null)
				MessageText.text = "Failed to create InterstitialAd!";
		}
	}

	private static PubInter singleton = null;

	/// <summary>
	/// Static because Reign calls it directly, so it depends on singleton having been set in Start.
	/// </summary>
	private static void eventCallback(Reign.InterstitialAdEvents adEvent, string eventMessage)
	{
		
		switch(adEvent)
		{
			case Reign.InterstitialAdEvents.RequestFail:
				Debug.LogError(eventMessage);
				
				if(singleton.MessageText != null)
					singleton.MessageText.text = eventMessage;
				break;
			case Reign.InterstitialAdEvents.CancelledClicked:
				if(singleton.MessageText != null)
					singleton.MessageText.text = "Ad Canceled!";
				break;
			case Reign.InterstitialAdEvents.ClickThrough:
				if(singleton.MessageText != null)
					singleton.MessageText.text = "Ad Clicked!";
				break;
			case Reign.InterstitialAdEvents.Cached:
				// This is the only event that changes state. It unlocks the show branch in Update.
				adIsCached =true;
				if(singleton.MessageText != null)
					singleton.MessageText.text = "Ad Cached!";
				break;
			case Reign.InterstitialAdEvents.Shown:
				if(singleton.MessageText != null)
					singleton.MessageText.text = "Ad Shown!";
				break;
				
		}	
	}
	
	void Update () {
	dt+=Time.deltaTime;
	dtTotal+=Time.deltaTime;
			if(dt>0.5f) {
				// Hides the loading screen after 4 seconds even if no ad was shown.
				if((dtTotal>4)){
					if(LoadingCanvas){
						LoadingCanvas.SetActive(false);
					}
				}
				dt=0;
				if( ShareData.freeApp==1) {
					Destroy(gameObject);
				}
				
				if(askCache) {
					askCache=false;
					if(MessageText!=null) {
					singleton.MessageText.text="adIsCached:"+adIsCached;
					}
					// Setting dt to 10 makes the next frame pass the threshold at once.
					ad.Cache();
					dt=10;
				} else {
					
					if(MessageText!=null) {
					singleton.MessageText.text="ad.Show:"+showAD;
					}
					// The counter advances only once an ad is cached. When this pass is not the
					// turn, MaPub keeps the state set in Start.
					if((!showAD)&& adIsCached) {
						if(LoadingCanvas){
							LoadingCanvas.SetActive(false);
						}
						nbAffichage+=1;
						if(nbAffichage>showPubEvery){
							nbAffichage=1;
						}
						showAD=true;
						if(MessageText!=null) {
						singleton.MessageText.text="ad.Show:"+showAD;
						}
						if(nbAffichage==1){
							ad.Show();
							MaPub.SetActive(false);
						}
					}
				}
			}
	}
}
