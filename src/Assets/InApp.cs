/*
 * Sets up in-app purchases for two products through the Reign manager, handles the buy, restore
 * and interrupted-purchase callbacks, and grants rewards through ShareData. Start builds one ID
 * array that every store platform shares, then calls Init; createdCallback then asks the manager
 * to award interrupted purchases. Static flags span all instances, so only the first Start
 * initializes, and a single restore is requested once the level has run for more than two seconds.
 * Each callback writes its status to the optional StatusText, and rewards are saved immediately.
 */
using UnityEngine;
using UnityEngine.UI;
using Reign;
using System;

public class InApp : MonoBehaviour
{
    public Text StatusText;
    /// <summary>
    /// Set by the first Start, so later InApp instances return early and never call Init a second
    /// time.
    /// </summary>
    private static bool created = false;
    /// <summary>
    /// Cleared by the first Start and set when Update requests the restore, so Restore is requested
    /// at most once across all instances.
    /// </summary>
    private static bool checkAlreadyBuy = false;

    private String item1 = "net.beltevel.dd_1000";
    private String item2 = "net.beltevel.dd_ads";

    void Start()
    {
        if (created)
        {
            return;
        }

        created = true;
        checkAlreadyBuy = false;

        // One array serves every platform: a consumable and a non-consumable, each at 0.99 "$".
        InAppPurchaseID[] inAppIDs = new InAppPurchaseID[2];
        inAppIDs[0] = new InAppPurchaseID(item1, 0.99M, "$", InAppPurchaseTypes.Consumable);
        inAppIDs[1] = new InAppPurchaseID(item2, 0.99M, "$", InAppPurchaseTypes.NonConsumable);

        InAppPurchaseDesc desc = new InAppPurchaseDesc();
        desc.Testing = false;
        desc.ClearNativeCache = false;
        desc.Editor_InAppIDs = inAppIDs;

        desc.WinRT_InAppPurchaseAPI = InAppPurchaseAPIs.MicrosoftStore;
        desc.WinRT_MicrosoftStore_InAppIDs = inAppIDs;

        desc.WP8_InAppPurchaseAPI = InAppPurchaseAPIs.MicrosoftStore;
        desc.WP8_MicrosoftStore_InAppIDs = inAppIDs;

        desc.BB10_InAppPurchaseAPI = InAppPurchaseAPIs.BlackBerryWorld;
        desc.BB10_BlackBerryWorld_InAppIDs = inAppIDs;

        desc.iOS_InAppPurchaseAPI = InAppPurchaseAPIs.AppleStore;
        desc.iOS_AppleStore_InAppIDs = inAppIDs;
        desc.iOS_AppleStore_SharedSecretKey = string.Empty;

        desc.Android_InAppPurchaseAPI = InAppPurchaseAPIs.GooglePlay;
        desc.Android_GooglePlay_InAppIDs = inAppIDs;
        desc.Android_GooglePlay_Base64Key = "YOUR_GOOGLE_PLAY_BASE64_KEY";

        desc.Android_Amazon_InAppIDs = inAppIDs;

        desc.Android_Samsung_InAppIDs = inAppIDs;
        desc.Android_Samsung_ItemGroupID = string.Empty;

        // createdCallback receives whether initialization succeeded.
        InAppPurchaseManager.Init(desc, createdCallback);
    }

    public void buyDurableClicked()
    {
        // Cleared so the callback's appended status starts from an empty text.
        if (StatusText != null)
            StatusText.text = string.Empty;

        InAppPurchaseManager.MainInAppAPI.Buy(item2, buyAppCallback);
    }

    public void buyConsumableClicked()
    {
        if (StatusText != null)
            StatusText.text = string.Empty;

        InAppPurchaseManager.MainInAppAPI.Buy(item1, buyAppCallback);
    }

    public void Update()
    {
        // For example, on the first frame where timeSinceLevelLoad reaches 2.1, restoreClicked
        // runs and the flag blocks every later frame.
        if (Time.timeSinceLevelLoad > 2)
        {
            if (!checkAlreadyBuy)
            {
                checkAlreadyBuy = true;
                this.restoreClicked();
            }
        }
    }

    void restoreClicked()
    {
        if (StatusText != null)
            StatusText.text = "restoreClicked";

        InAppPurchaseManager.MainInAppAPI.Restore(restoreAppsCallback);
    }

    void createdCallback(bool succeeded)
    {
        // Replaces rather than appends, so it drops earlier status; the callbacks that follow
        // append to it.
        if (StatusText != null)
            StatusText.text = "Init: " + succeeded + Environment.NewLine + Environment.NewLine;

        InAppPurchaseManager.MainInAppAPI.AwardInterruptedPurchases(awardInterruptedPurchases);
    }

    void awardInterruptedPurchases(string inAppID, bool succeeded)
    {
        // An index of -1 is treated as an unrecognized ID and produces no output.
        int index = InAppPurchaseManager.MainInAppAPI.GetAppIndexForAppID(inAppID);

        if (index != -1)
        {
            if (StatusText != null)
                StatusText.text += "Interrupted Restore Status: " + inAppID + ": " + succeeded + " Index: " + index;

            if (StatusText != null)
                StatusText.text += Environment.NewLine + Environment.NewLine;
        }
    }

    void buyAppCallback(string inAppID, string receipt, bool succeeded)
    {
        int index = InAppPurchaseManager.MainInAppAPI.GetAppIndexForAppID(inAppID);

        if (index != -1)
        {
            if (StatusText != null)
                StatusText.text += "Buy Status: " + inAppID + ": " + succeeded + " Index: " + index;

            // The receipt is shown only when it is non-empty, after a blank line.
            if (!string.IsNullOrEmpty(receipt))
            {
                if (StatusText != null)
                    StatusText.text += Environment.NewLine + Environment.NewLine;

                if (StatusText != null)
                    StatusText.text += receipt;
            }

            // Rewards are granted only on success, so two successful consumable buys add 2000 to
            // bank.
            if (succeeded)
            {
                if(inAppID.Equals("net.beltevel.dd_ads"))
                    ShareData.freeApp = 1;

                if (inAppID.Equals("net.beltevel.dd_1000"))
                    ShareData.bank += 1000;

                ShareData.save();
            }
        }
        else
        {
            // Unrecognized IDs are reported as failed whatever succeeded says.
            if (StatusText != null)
                StatusText.text += "Failed: " + inAppID + Environment.NewLine;
        }
    }

    void restoreAppsCallback(string inAppID, bool succeeded)
    {
        int index = InAppPurchaseManager.MainInAppAPI.GetAppIndexForAppID(inAppID);

        if (index != -1)
        {
            if (StatusText != null)
                StatusText.text += "Restore Status: " + inAppID + ": " + succeeded + " Index: " + index;

            // Only the non-consumable is credited on restore; other restored IDs are just
            // reported.
            if (inAppID.Equals("net.beltevel.dd_ads") && succeeded)
            {
                ShareData.freeApp = 1;
                ShareData.save();
            }

            if (StatusText != null)
                StatusText.text += Environment.NewLine + Environment.NewLine;
        }
        else
        {
            if (StatusText != null)
                StatusText.text += "Failed: " + inAppID + Environment.NewLine;
        }
    }
}
