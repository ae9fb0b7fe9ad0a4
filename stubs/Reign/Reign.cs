// Stand-in for the Reign ad and billing plugin (not Reign's code). Ads print a line when shown or
// hidden; billing answers unpaid: only a test's own call to InAppPurchaseAPI.MarkPaid marks an item paid.
using System;
using System.Collections.Generic;

namespace Reign {
	public enum AdAPIs { Editor_MillennialMediaAdvertising, WinRT_MicrosoftAdvertising, WP8_AdMob, WP8_MicrosoftAdvertising, BB10_BlackBerryAdvertising, iOS_AdMob, Android_AdMob }
	public enum AdGravity { TopCenter, BottomCenter }
	public enum AdEvents { Clicked, Refreshed, RequestFail }
	public enum WinRT_MicrosoftAdvertising_AdSize { w160h600 }
	public enum WP8_MicrosoftAdvertising_AdSize { w300h50, w300h250, w160h600 }
	public enum WP8_AdMob_AdSize { BANNER320x50Pixels }
	public enum BB10_BlackBerryAdvertising_AdSize { w320h53 }
	public enum iOS_AdMob_AdSize { BANNER320x50Pixels }
	public enum Android_AdMob_AdSize { BANNER320x50Pixels, BANNER468x60Pixels }
	public enum Android_AmazonAds_AdSize { w320h50 }

	public delegate void AdEventCallbackMethod(AdEvents adEvent, string eventMessage);
	public delegate void AdCreatedCallbackMethod(bool succeeded);

	public class AdDesc {
		public bool Testing, Visible, UseClassicGUI, GUIOverrideEnabled;
		public AdEventCallbackMethod EventCallback;
		public int UnityUI_SortIndex;
		public AdAPIs Editor_AdAPI, WinRT_AdAPI, WP8_AdAPI, BB10_AdAPI, iOS_AdAPI, Android_AdAPI;
		public AdGravity Editor_AdGravity, Editor_MillennialMediaAdvertising_AdGravity, WinRT_MicrosoftAdvertising_AdGravity,
			WP8_MicrosoftAdvertising_AdGravity, WP8_AdMob_AdGravity, BB10_BlackBerryAdvertising_AdGravity,
			BB10_MillennialMediaAdvertising_AdGravity, iOS_iAd_AdGravity, iOS_AdMob_AdGravity, Android_AdMob_AdGravity, Android_AmazonAds_AdGravity;
		public float Editor_AdScale, BB10_AdScale;
		public string Editor_MillennialMediaAdvertising_APID, WinRT_MicrosoftAdvertising_ApplicationID, WinRT_MicrosoftAdvertising_UnitID,
			WP8_MicrosoftAdvertising_ApplicationID, WP8_MicrosoftAdvertising_UnitID, WP8_AdMob_UnitID, BB10_BlackBerryAdvertising_ZoneID,
			BB10_MillennialMediaAdvertising_APID, iOS_AdMob_UnitID, Android_AdMob_UnitID, Android_AmazonAds_ApplicationKey;
		public WinRT_MicrosoftAdvertising_AdSize WinRT_MicrosoftAdvertising_AdSize;
		public WP8_MicrosoftAdvertising_AdSize WP8_MicrosoftAdvertising_AdSize;
		public WP8_AdMob_AdSize WP8_AdMob_AdSize;
		public BB10_BlackBerryAdvertising_AdSize BB10_BlackBerryAdvertising_AdSize;
		public iOS_AdMob_AdSize iOS_AdMob_AdSize;
		public Android_AdMob_AdSize Android_AdMob_AdSize;
		public Android_AmazonAds_AdSize Android_AmazonAds_AdSize;
	}

	public class Ad {
		public readonly AdDesc Desc;
		bool visible;
		internal Ad(AdDesc desc) { Desc = desc; Visible = desc.Visible; }
		public bool Visible {
			get { return visible; }
			set { if (value != visible) Console.WriteLine(value ? "Reign: banner ad shown" : "Reign: banner ad hidden"); visible = value; }
		}
		public void Refresh() { }
	}

	public static class AdManager {
		public static Ad LastAd;
		public static Ad CreateAd(AdDesc desc, AdCreatedCallbackMethod created) {
			LastAd = new Ad(desc);
			created(true);
			return LastAd;
		}
	}

	public enum InterstitialAdAPIs { WinRT_MicrosoftInterstitialAdvertising, WP8_AdMob, iOS_AdMob, Android_AdMob }
	public enum InterstitialAdEvents { Cached, Shown, Clicked, ClickThrough, CancelledClicked, RequestFail }
	public delegate void InterstitialAdEventCallbackMethod(InterstitialAdEvents adEvent, string eventMessage);
	public delegate void InterstitialAdCreatedCallbackMethod(bool succeeded);

	public class InterstitialAdDesc {
		public bool Testing, UseClassicGUI, GUIOverrideEnabled;
		public InterstitialAdEventCallbackMethod EventCallback;
		public int UnityUI_SortIndex;
		public InterstitialAdAPIs WinRT_AdAPI, WP8_AdAPI, iOS_AdAPI, Android_AdAPI;
		public string WP8_AdMob_UnitID, WP8_AdDuplex_ApplicationKey, WP8_AdDuplex_UnitID, iOS_AdMob_UnitID, Android_AdMob_UnitID, Android_Amazon_ApplicationKey;
	}

	public class InterstitialAd {
		readonly InterstitialAdDesc desc;
		public int ShownCount { get; private set; }
		internal InterstitialAd(InterstitialAdDesc desc) { this.desc = desc; }
		public void Cache() { desc.EventCallback(InterstitialAdEvents.Cached, null); }
		public void Show() {
			ShownCount++;
			Console.WriteLine("Reign: interstitial ad shown");
			desc.EventCallback(InterstitialAdEvents.Shown, null);
		}
	}

	public static class InterstitialAdManager {
		public static InterstitialAd LastAd;
		public static InterstitialAd CreateAd(InterstitialAdDesc desc, InterstitialAdCreatedCallbackMethod created) {
			LastAd = new InterstitialAd(desc);
			created(true);
			return LastAd;
		}
	}

	public enum InAppPurchaseTypes { Consumable, NonConsumable }
	public enum InAppPurchaseAPIs { MicrosoftStore, BlackBerryWorld, AppleStore, GooglePlay }

	public class InAppPurchaseID {
		public string ID;
		public decimal Price;
		public string CurrencySymbol;
		public InAppPurchaseTypes Type;
		public InAppPurchaseID(string id, decimal price, string currencySymbol, InAppPurchaseTypes type) {
			ID = id; Price = price; CurrencySymbol = currencySymbol; Type = type;
		}
	}

	public class InAppPurchaseDesc {
		public bool Testing, ClearNativeCache;
		public InAppPurchaseID[] Editor_InAppIDs, WinRT_MicrosoftStore_InAppIDs, WP8_MicrosoftStore_InAppIDs, BB10_BlackBerryWorld_InAppIDs,
			iOS_AppleStore_InAppIDs, Android_GooglePlay_InAppIDs, Android_Amazon_InAppIDs, Android_Samsung_InAppIDs;
		public InAppPurchaseAPIs WinRT_InAppPurchaseAPI, WP8_InAppPurchaseAPI, BB10_InAppPurchaseAPI, iOS_InAppPurchaseAPI, Android_InAppPurchaseAPI;
		public string iOS_AppleStore_SharedSecretKey, Android_GooglePlay_Base64Key, Android_Samsung_ItemGroupID;
	}

	public delegate void InAppPurchaseCreatedCallbackMethod(bool succeeded);
	public delegate void InAppPurchaseBuyCallbackMethod(string inAppID, string receipt, bool succeeded);
	public delegate void InAppPurchaseRestoreCallbackMethod(string inAppID, bool succeeded);

	public class InAppPurchaseAPI {
		readonly InAppPurchaseID[] ids;
		static readonly HashSet<string> paid = new HashSet<string>();
		internal InAppPurchaseAPI(InAppPurchaseID[] ids) { this.ids = ids; }

		// For tests only: the store now answers this item as paid.
		public static void MarkPaid(string inAppID) { paid.Add(inAppID); }
		public static void ForgetPayments() { paid.Clear(); }

		public int GetAppIndexForAppID(string inAppID) {
			for (int i = 0; i < ids.Length; i++) if (ids[i].ID == inAppID) return i;
			return -1;
		}
		public void Buy(string inAppID, InAppPurchaseBuyCallbackMethod callback) { callback(inAppID, null, paid.Contains(inAppID)); }
		public void Restore(InAppPurchaseRestoreCallbackMethod callback) {
			foreach (InAppPurchaseID id in ids)
				if (id.Type == InAppPurchaseTypes.NonConsumable) callback(id.ID, paid.Contains(id.ID));
		}
		public void AwardInterruptedPurchases(InAppPurchaseRestoreCallbackMethod callback) { }
	}

	public static class InAppPurchaseManager {
		public static InAppPurchaseAPI MainInAppAPI;
		/// <summary>
		/// Only Editor_InAppIDs is read here, whatever Engine.Platform says, whereas the real
		/// plugin picks the list for the platform it runs on.
		/// </summary>
		public static void Init(InAppPurchaseDesc desc, InAppPurchaseCreatedCallbackMethod created) {
			MainInAppAPI = new InAppPurchaseAPI(desc.Editor_InAppIDs);
			created(true);
		}
	}
}
