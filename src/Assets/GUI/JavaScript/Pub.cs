/*
 * Shows a banner ad through the Reign library while ShareData.freeApp is below 1; otherwise it
 * hides any existing ad and destroys itself. The ad and its flags are static, so the ad is created
 * once and later instances only make it visible again. The first Start builds a per-platform ad
 * description with randomly chosen units, sizes and placements, and records in pubHaut whether a
 * top placement was chosen. Update shows the ad on its first frame, hides it after waitBeforeHide
 * seconds, and removes this object once eventCallback reports a failed request.
 */
using UnityEngine;
using UnityEngine.UI;

//publicité banniere
public class Pub : MonoBehaviour {

	/// <summary>
	/// Set before the ad is requested and never cleared, so CreateAd runs at most once per run.
	/// </summary>
	private static bool created;
	
	private static Reign.Ad ad;
	/// <summary>
	/// Seconds since the last Start; static, so all instances share one timer.
	/// </summary>
	public static float dt;
	public float waitBeforeHide;
	public Text AdStatusText;
	public GameObject toDelete;
	private static bool erreur;
	/// <summary>
	/// Becomes true when any of the random choices below picks a top-centred placement, including
	/// choices made for platforms other than the running one.
	/// </summary>
	public static bool pubHaut;
	
	private bool IsTablet(){
		// Converts pixels to inches. A 1920x1200 screen at 320 dpi is 6 by 3.75 inches, a diagonal
		// of about 7.1, so it counts as a tablet. If dpi is 0 the division gives infinity, and the
		// result is also a tablet.
		float screenWidthInches = Screen.width / Screen.dpi;
        float screenHeightInches = Screen.height / Screen.dpi;
        double screenDiagonalSize = Mathf.Sqrt(Mathf.Pow(screenWidthInches, 2) + Mathf.Pow(screenHeightInches, 2));
		if(screenDiagonalSize>6){
			return true;
		}
		return false;
	}
	private static Pub singleton = null;

	void Start () {
		if( ShareData.freeApp<1) {
			dt=0;
			erreur=false;
			singleton=this;
			// The flags are reset on every Start, and only a first-time creation below can set
			// pubHaut back to true.
			pubHaut=false;
			if(created){
				if(ad!=null) {
					ad.Visible=true;
				}
				return;
			}
			created=true;
			
			//creation de la pub
			Reign.AdDesc description=new Reign.AdDesc();
			description.Testing=false;
			description.Visible=true;
			description.EventCallback=new Reign.AdEventCallbackMethod( eventCallback);
			description.UseClassicGUI=false;
			description.GUIOverrideEnabled=false;
			description.UnityUI_SortIndex=1000;
			
			description.Editor_AdAPI=Reign.AdAPIs.Editor_MillennialMediaAdvertising;
			description.Editor_AdGravity=Reign.AdGravity.TopCenter;
			description.Editor_AdScale=2;
			description.Editor_MillennialMediaAdvertising_APID="";
			description.Editor_MillennialMediaAdvertising_AdGravity=Reign.AdGravity.TopCenter;
			
			description.WinRT_AdAPI=Reign.AdAPIs.WinRT_MicrosoftAdvertising;
			description.WinRT_MicrosoftAdvertising_ApplicationID="";
			description.WinRT_MicrosoftAdvertising_UnitID="";
			description.WinRT_MicrosoftAdvertising_AdGravity=Reign.AdGravity.TopCenter;
			description.WinRT_MicrosoftAdvertising_AdSize=Reign.WinRT_MicrosoftAdvertising_AdSize.w160h600;
		
			// Range excludes 1000, so 49 of the 1000 values (951 to 999) pick the first ad API,
			// about 4.9 percent.
			if(Random.Range(0,1000) >950){
				description.WP8_AdAPI=Reign.AdAPIs.WP8_AdMob;
			} else {
				description.WP8_AdAPI=Reign.AdAPIs.WP8_MicrosoftAdvertising;
			}
			// Range(0,5) returns 0 to 4, one case each.
			int rand=Random.Range(0,5);
			switch(rand){
				case 0:
						description.WP8_MicrosoftAdvertising_ApplicationID="YOUR_MICROSOFT_ADS_APPLICATION_ID";
						description.WP8_MicrosoftAdvertising_UnitID="YOUR_MICROSOFT_ADS_UNIT_ID_1";
						description.WP8_MicrosoftAdvertising_AdGravity=Reign.AdGravity.TopCenter;
						description.WP8_MicrosoftAdvertising_AdSize=Reign.WP8_MicrosoftAdvertising_AdSize.w300h50;
						pubHaut=true;
						break;
				case 1:
						description.WP8_MicrosoftAdvertising_ApplicationID="YOUR_MICROSOFT_ADS_APPLICATION_ID";
						description.WP8_MicrosoftAdvertising_UnitID="YOUR_MICROSOFT_ADS_UNIT_ID_2";
						description.WP8_MicrosoftAdvertising_AdGravity=Reign.AdGravity.TopCenter;
						description.WP8_MicrosoftAdvertising_AdSize=Reign.WP8_MicrosoftAdvertising_AdSize.w300h250;
						pubHaut=true;
						break;
				case 2:
						description.WP8_MicrosoftAdvertising_ApplicationID="YOUR_MICROSOFT_ADS_APPLICATION_ID";
						description.WP8_MicrosoftAdvertising_UnitID="YOUR_MICROSOFT_ADS_UNIT_ID_3";
						description.WP8_MicrosoftAdvertising_AdGravity=Reign.AdGravity.BottomCenter;
						description.WP8_MicrosoftAdvertising_AdSize=Reign.WP8_MicrosoftAdvertising_AdSize.w300h50;
						break;
				case 3:
						description.WP8_MicrosoftAdvertising_ApplicationID="YOUR_MICROSOFT_ADS_APPLICATION_ID";
						description.WP8_MicrosoftAdvertising_UnitID="YOUR_MICROSOFT_ADS_UNIT_ID_4";
						description.WP8_MicrosoftAdvertising_AdGravity=Reign.AdGravity.BottomCenter;
						description.WP8_MicrosoftAdvertising_AdSize=Reign.WP8_MicrosoftAdvertising_AdSize.w300h250;
						break;
				case 4:
						description.WP8_MicrosoftAdvertising_ApplicationID="YOUR_MICROSOFT_ADS_APPLICATION_ID";
						description.WP8_MicrosoftAdvertising_UnitID="YOUR_MICROSOFT_ADS_UNIT_ID_5";
						description.WP8_MicrosoftAdvertising_AdGravity=Reign.AdGravity.TopCenter;
						description.WP8_MicrosoftAdvertising_AdSize=Reign.WP8_MicrosoftAdvertising_AdSize.w160h600;
						pubHaut=true;
						break;
			}
			
			rand=Random.Range(0,2);
			switch(rand){
				case 0:
						description.WP8_AdMob_UnitID="YOUR_ADMOB_WP8_BANNER_UNIT_ID_1";
						description.WP8_AdMob_AdGravity=Reign.AdGravity.TopCenter;
						pubHaut=true;
						break;
				case 1:
						description.WP8_AdMob_UnitID="YOUR_ADMOB_WP8_BANNER_UNIT_ID_2";
						description.WP8_AdMob_AdGravity=Reign.AdGravity.BottomCenter;
						break;
			}
			
			description.WP8_AdMob_AdSize=Reign.WP8_AdMob_AdSize.BANNER320x50Pixels;
			
			
			description.BB10_AdAPI=Reign.AdAPIs.BB10_BlackBerryAdvertising;
			description.BB10_BlackBerryAdvertising_ZoneID="";
			description.BB10_BlackBerryAdvertising_AdGravity=Reign.AdGravity.TopCenter;
			description.BB10_BlackBerryAdvertising_AdSize=Reign.BB10_BlackBerryAdvertising_AdSize.w320h53;
			
			description.BB10_MillennialMediaAdvertising_APID="";
			description.BB10_MillennialMediaAdvertising_AdGravity=Reign.AdGravity.TopCenter;
			description.BB10_AdScale=2;
			
			
			description.iOS_AdAPI=Reign.AdAPIs.iOS_AdMob;
			description.iOS_iAd_AdGravity=Reign.AdGravity.TopCenter;
			description.iOS_AdMob_AdGravity=Reign.AdGravity.TopCenter;
			description.iOS_AdMob_UnitID="YOUR_ADMOB_IOS_BANNER_UNIT_ID";
			description.iOS_AdMob_AdSize=Reign.iOS_AdMob_AdSize.BANNER320x50Pixels;
			
			description.Android_AdAPI=Reign.AdAPIs.Android_AdMob;
			rand=Random.Range(0,2);
			
			// When a status label is assigned, it shows the chosen Android index followed by a
			// semicolon.
			if(AdStatusText){
					AdStatusText.text=""+ rand +";";
				}
			// Tablets get 468x60 banners and phones get 320x50. The random index picks the unit
			// and a top or bottom placement.
			if(IsTablet()){
				switch(rand){
					case 0:
							description.Android_AdMob_UnitID="YOUR_ADMOB_ANDROID_TABLET_UNIT_ID_1";
							description.Android_AdMob_AdGravity=Reign.AdGravity.BottomCenter;
							description.Android_AdMob_AdSize=Reign.Android_AdMob_AdSize.BANNER468x60Pixels;
							break;
					case 1:
							description.Android_AdMob_UnitID="YOUR_ADMOB_ANDROID_TABLET_UNIT_ID_2";
							description.Android_AdMob_AdGravity=Reign.AdGravity.TopCenter;
							description.Android_AdMob_AdSize=Reign.Android_AdMob_AdSize.BANNER468x60Pixels;
							pubHaut=true;
							break;
				}
			} else {
				switch(rand){
					case 0:
							description.Android_AdMob_UnitID="YOUR_ADMOB_ANDROID_PHONE_UNIT_ID_1";
							description.Android_AdMob_AdGravity=Reign.AdGravity.TopCenter;
							description.Android_AdMob_AdSize=Reign.Android_AdMob_AdSize.BANNER320x50Pixels;
							pubHaut=true;
							break;
					case 1:
							description.Android_AdMob_UnitID="YOUR_ADMOB_ANDROID_PHONE_UNIT_ID_2";
							description.Android_AdMob_AdGravity=Reign.AdGravity.BottomCenter;
							description.Android_AdMob_AdSize=Reign.Android_AdMob_AdSize.BANNER320x50Pixels;
							break;
				}
			}
			description.Android_AmazonAds_ApplicationKey="";
			description.Android_AmazonAds_AdSize=Reign.Android_AmazonAds_AdSize.w320h50;
			description.Android_AmazonAds_AdGravity=Reign.AdGravity.TopCenter;
			
			// The result goes in the static field so later instances reuse it. The creation
			// callback ignores its result.
			ad=Reign.AdManager.CreateAd(description, new Reign.AdCreatedCallbackMethod(adCreatedCallback));
		} else {
			// When freeApp is 1 or more, hide any ad left from an earlier instance, then remove
			// the extra object and this one.
			if(ad!=null) {
				ad.Visible=false;
			}
			if(toDelete){
				Destroy(toDelete);
			}
			Destroy(gameObject);
		}
	}
	
	//rafraichissement pub
	private void refreshClicked() {
		// Assumes the ad exists; with ad still null this call throws.
		ad.Refresh();
	}
	
	//cacher/afficher
	private void visibilityClicked() {
		ad.Visible=!ad.Visible;
	}

	private void adCreatedCallback(bool succeeded)
	{
	}

	//callback
	private static void eventCallback(Reign.AdEvents adEvent, string eventMessage)
	{

		switch (adEvent)
		{
			case Reign.AdEvents.RequestFail:
			
				// Static flag read by Update, which destroys this object on its next frame; Start
				// clears it.
				erreur=true;
				break;

			default:
				break;
			}
	}
	
	void Update() {
		if(ShareData.freeApp<1) {
		// dt stays 0 until frame time first advances after Start, so the ad is re-shown only at
		// that point.
		if(ad!=null && dt==0 && !ad.Visible) {
			ad.Visible=true;
		}
		dt+=Time.deltaTime;
		
		// Once waitBeforeHide seconds pass, the ad is hidden on every frame, overriding any
		// re-show.
		if(ad!=null && dt>waitBeforeHide){
			ad.Visible=false;
		}
		
		
		if(erreur) {
				Destroy(gameObject);
		}
	} else {
			if(ad!=null) {
				ad.Visible=false;
			}
			if(toDelete){
				Destroy(toDelete);
			}
			Destroy(gameObject);
		}
	}
	}
