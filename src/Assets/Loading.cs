/*
 * Routes menu buttons, and the Escape key, to scenes, external pages or quitting, after saving
 * shared data and playing a click sound. Each public button handler stores a numeric code in
 * number, may set ShareData.modeSolo or FPSPlayer.mission, and then starts playSoundThenLoad. That
 * coroutine saves, plays the click, waits briefly and switches on number. Codes 1 to 16 join an
 * online server only if its slot counts and ping allow it, recording the server number and IP in
 * ShareData first. Two handlers swap which of two server-button panels is visible.
 */
using UnityEngine;
using System.Collections;

public class Loading : MonoBehaviour {

    /// <summary>
    /// Action code read by playSoundThenLoad: 1 to 16 are server slots, 100 to 114 are menu and
    /// single-player targets, and 999 quits. It starts at 0, which matches no case.
    /// </summary>
    private int number = 0;
    /// <summary>
    /// Optional click clip; when it is unassigned, every handler skips the sound but still performs
    /// its action.
    /// </summary>
    public AudioClip clickSound;
    /// <summary>
    /// Paging buttons for the server list; nextServers and previousServers keep exactly one of this
    /// pair active.
    /// </summary>
    public GameObject nextServerButton;
    public GameObject previousServerButton;
    /// <summary>
    /// Panels holding the first and second groups of server buttons; only one is shown at a time by
    /// the paging handlers.
    /// </summary>
    public GameObject Server1a8;
    public GameObject Server9a16;
    /// <summary>
    /// Shown just before a server scene loads and hidden again in Start; every access checks it for
    /// null first, so it may be left unassigned.
    /// </summary>
    public GameObject Tutorial;
    /// <summary>
    /// Panel closed by ProjectR and CloseMaPub; unlike Tutorial, it is used without a null check.
    /// </summary>
    public GameObject MaPub;

	// Use this for initialization
	void Start () {
        // Hide the tutorial overlay on every scene start, so it only appears once a server has
        // been accepted in playSoundThenLoad.
        if (Tutorial != null)
            Tutorial.SetActive(false);
        number = 0;
	}
	
	// Update is called once per frame
	void Update () {
        // Escape runs the same coroutine with whatever code number currently holds; while it is
        // still 0, the coroutine only saves and plays the click, because no case matches.
        if (Input.GetKeyDown (KeyCode.Escape)) {
            StartCoroutine(playSoundThenLoad());
        }
	}

    /// <summary>
    /// Coroutine shared by all navigation handlers. Everything before the first yield runs at once
    /// inside StartCoroutine; the switch runs only after the short wait, so it reads number as it
    /// is then.
    /// </summary>
    IEnumerator playSoundThenLoad()
    {
        // Save first so shared settings persist even when the chosen action quits the application
        // or leaves this scene.
        ShareData.save();

        if (clickSound)
        {
            // Volume is scaled so that a stored value of 50 gives full volume: 50 / 50 = 1.0, 25
            // gives 0.5.
            audio.volume = ShareData.getSoundVolume() / 50f;
            audio.clip = clickSound;
            audio.Play();
        }

        // Short pause so the click starts before a scene change or quit. Because number is read
        // after it, a second button press within this wait replaces the first choice, and both
        // coroutines then act on the newer code.
        yield return new WaitForSeconds(0.01f);

        // Server cases all follow one pattern: check slot occupancy, capacity and ping, show the
        // tutorial, wait, store the server number and IP, then load the scene.
        switch (number)
        {
            case 1: //France 1
                // A slot is joinable only when its current count is below 8, its max value is
                // positive and the region ping is under 200. For example, 7 players, max 8 and
                // ping 150 passes, but 8 players fails and nothing loads.
                if(Internet.serverFrance[0] < 8 && Internet.serverFranceMax[0] > 0 && Internet.pingFrance < 200)
                {
                    // Show the tutorial overlay during the extra wait before loading.
                    if (Tutorial != null)
                        Tutorial.SetActive(true);

                    yield return new WaitForSeconds(0.01f);
                    // Server number and IP are written to ShareData before the scene loads, so the
                    // loaded scene can find which server to join.
                    ShareData.numeroServeur = 9100;
                    ShareData.ipServeur = Internet.ipFrance;
                    // The ping is read again after the wait; if it has reached 200 or more
                    // meanwhile, ShareData is already updated, but no scene loads.
                    if(Internet.pingFrance < 200)
                        Application.LoadLevel("Serveur1");
                }
                break;
            case 2: //France 2
                if (Internet.serverFrance[1] < 8 && Internet.serverFranceMax[1] > 0 && Internet.pingFrance < 200)
                {
                    if (Tutorial != null)
                        Tutorial.SetActive(true);

                    yield return new WaitForSeconds(0.01f);
                    ShareData.numeroServeur = 9101;
                    ShareData.ipServeur = Internet.ipFrance;
                    if (Internet.pingFrance < 200)
                        Application.LoadLevel("Serveur1");
                }
                break;
            case 3: //France 3
                if (Internet.serverFrance[2] < 8 && Internet.serverFranceMax[2] > 0 && Internet.pingFrance < 200)
                {
                    if (Tutorial != null)
                        Tutorial.SetActive(true);

                    yield return new WaitForSeconds(0.01f);
                    ShareData.numeroServeur = 9102;
                    ShareData.ipServeur = Internet.ipFrance;
                    if (Internet.pingFrance < 200)
                        Application.LoadLevel("Serveur1");
                }
                break;
            case 4: //France 4
                if (Internet.serverFrance[3] < 8 && Internet.serverFranceMax[3] > 0 && Internet.pingFrance < 200)
                {
                    if (Tutorial != null)
                        Tutorial.SetActive(true);

                    yield return new WaitForSeconds(0.01f);
                    ShareData.numeroServeur = 9103;
                    ShareData.ipServeur = Internet.ipFrance;
                    if (Internet.pingFrance < 200)
                        Application.LoadLevel("Serveur1");
                }
                break;
            // Button 5 uses the eighth Brazil entry (index 7), server number 9107 and the Brazil
            // IP.
            case 5: //Bresil 8
                if (Internet.serverBresil[7] < 8 && Internet.serverBresilMax[7] > 0 && Internet.pingBresil < 200)
                {
                    if (Tutorial != null)
                        Tutorial.SetActive(true);

                    yield return new WaitForSeconds(0.01f);
                    ShareData.numeroServeur = 9107;
                    ShareData.ipServeur = Internet.ipBresil;
                    if (Internet.pingBresil < 200)
                    {
                        // systemMemorySize is in megabytes, so devices under 580 MB get the
                        // reduced "-512" variant of the scene. For example, 512 MB loads
                        // Serveur4-512 and 1024 MB loads Serveur4.
                        if (SystemInfo.systemMemorySize < 580)
                        {
                            Application.LoadLevel("Serveur4-512");
                        }
                        else
                        {
                            Application.LoadLevel("Serveur4");
                        }
                    }
                }
                break;
            case 6: //France 6
                // Button 6 reads France index 5 and uses server number 9105, so the button number
                // is not the array index plus one here.
                if (Internet.serverFrance[5] < 8 && Internet.serverFranceMax[5] > 0 && Internet.pingFrance < 200)
                {
                    if (Tutorial != null)
                        Tutorial.SetActive(true);

                    yield return new WaitForSeconds(0.01f);
                    ShareData.numeroServeur = 9105;
                    ShareData.ipServeur = Internet.ipFrance;
                    if (Internet.pingFrance < 200)
                    {
                        if (SystemInfo.systemMemorySize < 580)
                        {
                            Application.LoadLevel("Serveur3-512");
                        }
                        else
                        {
                            Application.LoadLevel("Serveur3");
                        }
                    }
                }
                break;
            // Buttons 7 and 8 both load the Serveur4 scene family but store different server
            // numbers, 9106 and 9107.
            case 7: //France 7
                if (Internet.serverFrance[6] < 8 && Internet.serverFranceMax[6] > 0 && Internet.pingFrance < 200)
                {
                    if (Tutorial != null)
                        Tutorial.SetActive(true);

                    yield return new WaitForSeconds(0.01f);
                    ShareData.numeroServeur = 9106;
                    ShareData.ipServeur = Internet.ipFrance;
                    if (Internet.pingFrance < 200)
                    {
                        if (SystemInfo.systemMemorySize < 580)
                        {
                            Application.LoadLevel("Serveur4-512");
                        }
                        else
                        {
                            Application.LoadLevel("Serveur4");
                        }
                    }
                }
                break;
            case 8: //France 8
                if (Internet.serverFrance[7] < 8 && Internet.serverFranceMax[7] > 0 && Internet.pingFrance < 200)
                {
                    if (Tutorial != null)
                        Tutorial.SetActive(true);

                    yield return new WaitForSeconds(0.01f);
                    ShareData.numeroServeur = 9107;
                    ShareData.ipServeur = Internet.ipFrance;
                    if (Internet.pingFrance < 200)
                    {
                        if (SystemInfo.systemMemorySize < 580)
                        {
                            Application.LoadLevel("Serveur4-512");
                        }
                        else
                        {
                            Application.LoadLevel("Serveur4");
                        }
                    }
                }
                break;
            // Buttons 9 and 10 load Serveur5, which has no low-memory variant, so no memory check
            // is made.
            case 9: //France 9
                if (Internet.serverFrance[8] < 8 && Internet.serverFranceMax[8] > 0 && Internet.pingFrance < 200)
                {
                    if (Tutorial != null)
                        Tutorial.SetActive(true);

                    yield return new WaitForSeconds(0.01f);
                    ShareData.numeroServeur = 9108;
                    ShareData.ipServeur = Internet.ipFrance;
                    if (Internet.pingFrance < 200)
                        Application.LoadLevel("Serveur5");
                }
                break;
            case 10: //France 10
                if (Internet.serverFrance[9] < 8 && Internet.serverFranceMax[9] > 0 && Internet.pingFrance < 200)
                {
                    if (Tutorial != null)
                        Tutorial.SetActive(true);

                    yield return new WaitForSeconds(0.01f);
                    ShareData.numeroServeur = 9109;
                    ShareData.ipServeur = Internet.ipFrance;
                    if (Internet.pingFrance < 200)
                        Application.LoadLevel("Serveur5");
                }
                break;
            // Buttons 11 and 12 share the Serveur6 scene family, with a low-memory variant below
            // 580 MB.
            case 11: //France 11
                if (Internet.serverFrance[10] < 8 && Internet.serverFranceMax[10] > 0 && Internet.pingFrance < 200)
                {
                    if (Tutorial != null)
                        Tutorial.SetActive(true);

                    yield return new WaitForSeconds(0.01f);
                    ShareData.numeroServeur = 9110;
                    ShareData.ipServeur = Internet.ipFrance;
                    if (Internet.pingFrance < 200)
                    {
                        if (SystemInfo.systemMemorySize < 580)
                        {
                            Application.LoadLevel("Serveur6-512");
                        }
                        else
                        {
                            Application.LoadLevel("Serveur6");
                        }
                    }
                }
                break;
            case 12: //France 12
                if (Internet.serverFrance[11] < 8 && Internet.serverFranceMax[11] > 0 && Internet.pingFrance < 200)
                {
                    if (Tutorial != null)
                        Tutorial.SetActive(true);

                    yield return new WaitForSeconds(0.01f);
                    ShareData.numeroServeur = 9111;
                    ShareData.ipServeur = Internet.ipFrance;
                    if (Internet.pingFrance < 200)
                    {
                        if (SystemInfo.systemMemorySize < 580)
                        {
                            Application.LoadLevel("Serveur6-512");
                        }
                        else
                        {
                            Application.LoadLevel("Serveur6");
                        }
                    }
                }
                break;
            // Brazil slots reuse the same server numbers as France slots, such as 9100; only the
            // stored IP tells the regions apart.
            case 13: //Bresil 1
                if (Internet.serverBresil[0] < 8 && Internet.serverBresilMax[0] > 0 && Internet.pingBresil < 200)
                {
                    if (Tutorial != null)
                        Tutorial.SetActive(true);

                    yield return new WaitForSeconds(0.01f);
                    ShareData.numeroServeur = 9100;
                    ShareData.ipServeur = Internet.ipBresil;
                    if (Internet.pingBresil < 200)
                        Application.LoadLevel("Serveur1");
                }
                break;
            case 14: //Bresil 2
                if (Internet.serverBresil[1] < 8 && Internet.serverBresilMax[1] > 0 && Internet.pingBresil < 200)
                {
                    if (Tutorial != null)
                        Tutorial.SetActive(true);

                    yield return new WaitForSeconds(0.01f);
                    ShareData.numeroServeur = 9101;
                    ShareData.ipServeur = Internet.ipBresil;
                    if (Internet.pingBresil < 200)
                        Application.LoadLevel("Serveur1");
                }
                break;
            case 15: //Bresil 7
                if (Internet.serverBresil[6] < 8 && Internet.serverBresilMax[6] > 0 && Internet.pingBresil < 200)
                {
                    if (Tutorial != null)
                        Tutorial.SetActive(true);

                    yield return new WaitForSeconds(0.01f);
                    ShareData.numeroServeur = 9106;
                    ShareData.ipServeur = Internet.ipBresil;
                    if (Internet.pingBresil < 200)
                    {
                        if (SystemInfo.systemMemorySize < 580)
                        {
                            Application.LoadLevel("Serveur4-512");
                        }
                        else
                        {
                            Application.LoadLevel("Serveur4");
                        }
                    }
                }
                break;
            // Russia's first slot uses the Russia counts, ping and IP, with the shared Serveur1
            // scene.
            case 16: //Russie 1
                if (Internet.serverRussie[0] < 8 && Internet.serverRussieMax[0] > 0 && Internet.pingRussie < 200)
                {
                    if (Tutorial != null)
                        Tutorial.SetActive(true);

                    yield return new WaitForSeconds(0.01f);
                    ShareData.numeroServeur = 9100;
                    ShareData.ipServeur = Internet.ipRussie;
                    if (Internet.pingRussie < 200)
                        Application.LoadLevel("Serveur1");
                }
                break;
            // Codes from 100 up load or open their target without any server or ping check.
            case 100:
                Application.LoadLevel("Menu");
                break;
            case 101:
                Application.LoadLevel("Settings");
                break;
            case 105:
                Application.LoadLevel("MenuServer");
                break;
            case 104:
                Application.LoadLevel("Highscore");
                break;
            case 102:
                // Opens an external web page in the system handler instead of loading a scene.
                Application.OpenURL("https://www.facebook.com/example.game.page");
                break;
            case 103:
                // A mailto link, so the platform mail client opens with a preset subject and body.
                Application.OpenURL("mailto:contact@mail.example?subject=Death And Dust&body=Email from game");
                break;
            case 106:
                Application.LoadLevel("Shop");
                break;
            case 110:
                Application.LoadLevel("MenuSingle");
                break;
            case 111:
                Application.LoadLevel("Single1");
                break;
            case 112:
                Application.LoadLevel("Single2");
                break;
            case 113:
                Application.LoadLevel("Single3");
                break;
            case 114:
                Application.LoadLevel("Single4");
                break;
            case 107:
                // Opens the store page matching the running platform; on any other platform none
                // of the three checks matches and nothing opens.
                if (Application.platform == RuntimePlatform.WP8Player)
                    Application.OpenURL("http://www.windowsphone.com/s?appid=YOUR_WINDOWS_PHONE_APP_ID");
                if (Application.platform == RuntimePlatform.Android)
                    Application.OpenURL("https://play.google.com/store/apps/details?id=net.beltevel.deathdust");
                if (Application.platform == RuntimePlatform.IPhonePlayer)
                    Application.OpenURL("https://itunes.apple.com/us/app/death-and-dust/idYOUR_APPLE_APP_ID?l=fr&ls=1&mt=8");
                break;
            case 999:
                // Application.Quit has no effect in the editor, so this code is only visible in a
                // built player.
                Application.Quit();
                break;
        }
    }

    /// <summary>
    /// Closes the panel, then opens another app's store page on two platforms. It uses no click
    /// sound and no save, and on other platforms it only hides the panel.
    /// </summary>
    public void ProjectR()
    {
        MaPub.SetActive(false);
        if (Application.platform == RuntimePlatform.WP8Player)
            Application.OpenURL("http://windowsphone.com/s?appid=YOUR_PROJECTR_WINDOWS_PHONE_APP_ID");

        if (Application.platform == RuntimePlatform.Android)
            Application.OpenURL("https://play.google.com/store/apps/details?id=net.beltevel.projectr");
    }

    /// <summary>
    /// Hides the panel without opening anything.
    /// </summary>
    public void CloseMaPub()
    {
        MaPub.SetActive(false);
    }

    /// <summary>
    /// Server1 to Server16 differ only in the code they store. Each marks the session as online
    /// before the coroutine reads ShareData.
    /// </summary>
    public void Server1()
    {
        number = 1;
        ShareData.modeSolo = false;
        StartCoroutine(playSoundThenLoad());
    }

    public void Server2()
    {
        number = 2;
        ShareData.modeSolo = false;
        StartCoroutine(playSoundThenLoad());
    }

    public void Server3()
    {
        number = 3;
        ShareData.modeSolo = false;
        StartCoroutine(playSoundThenLoad());
    }

    public void Server4()
    {
        number = 4;
        ShareData.modeSolo = false;
        StartCoroutine(playSoundThenLoad());
    }

    public void Server5()
    {
        number = 5;
        ShareData.modeSolo = false;
        StartCoroutine(playSoundThenLoad());
    }

    public void Server6()
    {
        number = 6;
        ShareData.modeSolo = false;
        StartCoroutine(playSoundThenLoad());
    }

    public void Server7()
    {
        number = 7;
        ShareData.modeSolo = false;
        StartCoroutine(playSoundThenLoad());
    }

    public void Server8()
    {
        number = 8;
        ShareData.modeSolo = false;
        StartCoroutine(playSoundThenLoad());
    }

    public void Server9()
    {
        number = 9;
        ShareData.modeSolo = false;
        StartCoroutine(playSoundThenLoad());
    }

    public void Server10()
    {
        number = 10;
        ShareData.modeSolo = false;
        StartCoroutine(playSoundThenLoad());
    }

    public void Server11()
    {
        number = 11;
        ShareData.modeSolo = false;
        StartCoroutine(playSoundThenLoad());
    }

    public void Server12()
    {
        number = 12;
        ShareData.modeSolo = false;
        StartCoroutine(playSoundThenLoad());
    }

    public void Server13()
    {
        number = 13;
        ShareData.modeSolo = false;
        StartCoroutine(playSoundThenLoad());
    }

    public void Server14()
    {
        number = 14;
        ShareData.modeSolo = false;
        StartCoroutine(playSoundThenLoad());
    }

    public void Server15()
    {
        number = 15;
        ShareData.modeSolo = false;
        StartCoroutine(playSoundThenLoad());
    }

    public void Server16()
    {
        number = 16;
        ShareData.modeSolo = false;
        StartCoroutine(playSoundThenLoad());
    }

    /// <summary>
    /// Unlike the server and single-player handlers, this leaves ShareData.modeSolo unchanged.
    /// </summary>
    public void Multiplayer()
    {
        number = 105;
        StartCoroutine(playSoundThenLoad());
    }

    /// <summary>
    /// Code 999 quits, after the same save and click as every other action.
    /// </summary>
    public void SelectExit()
    {
        number = 999;
        StartCoroutine(playSoundThenLoad());
    }

    /// <summary>
    /// AudioListener.volume is set after the coroutine starts, once the first part of the coroutine
    /// has already run; it applies the same value / 50 scaling as the click sound.
    /// </summary>
    public void SelectMenu()
    {
        number = 100;
        StartCoroutine(playSoundThenLoad());
        AudioListener.volume = ShareData.getSoundVolume() / 50f;
    }

    /// <summary>
    /// The settings, scores, shop, social, contact and update handlers only store their code; the
    /// switch decides what each one does.
    /// </summary>
    public void SelectSettings()
    {
        number = 101;
        StartCoroutine(playSoundThenLoad());
    }

    public void SelectScores()
    {
        number = 104;
        StartCoroutine(playSoundThenLoad());
    }

    public void SelectShop()
    {
        number = 106;
        StartCoroutine(playSoundThenLoad());
    }

    public void SelectFaceBook()
    {
        number = 102;
        StartCoroutine(playSoundThenLoad());
    }

    public void SelectContact()
    {
        number = 103;
        StartCoroutine(playSoundThenLoad());
    }

    public void SelectUpdate()
    {
        number = 107;
        StartCoroutine(playSoundThenLoad());
    }

    /// <summary>
    /// Opens the single-player menu and marks solo mode before any mission is chosen.
    /// </summary>
    public void SelectSingle()
    {
        number = 110;
        ShareData.modeSolo = true;
        StartCoroutine(playSoundThenLoad());
    }

    /// <summary>
    /// Each mission handler sets solo mode and FPSPlayer.mission (1 to 4) before the coroutine
    /// runs, so the loaded mission scene can read both.
    /// </summary>
    public void SelectSingle1()
    {
        number = 111;
        ShareData.modeSolo = true;
        FPSPlayer.mission = 1;
        StartCoroutine(playSoundThenLoad());
    }

    public void SelectSingle2()
    {
        number = 112;
        ShareData.modeSolo = true;
        FPSPlayer.mission = 2;
        StartCoroutine(playSoundThenLoad());
    }

    public void SelectSingle3()
    {
        number = 113;
        ShareData.modeSolo = true;
        FPSPlayer.mission = 3;
        StartCoroutine(playSoundThenLoad());
    }

    public void SelectSingle4()
    {
        number = 114;
        ShareData.modeSolo = true;
        FPSPlayer.mission = 4;
        StartCoroutine(playSoundThenLoad());
    }

    /// <summary>
    /// Flips a shared flag in ShareData; there is no sound, save or scene change, so it persists
    /// only if a later action saves.
    /// </summary>
    public void InverserStats()
    {
        ShareData.afficherStat = !ShareData.afficherStat;
    }

    /// <summary>
    /// Plays the click directly instead of through the coroutine, since no save or wait is needed.
    /// It then shows the second server group and leaves only the "previous" button visible.
    /// </summary>
    public void nextServers()
    {
        if (clickSound)
        {
            audio.volume = ShareData.getSoundVolume() / 50f;
            audio.clip = clickSound;
            audio.Play();
        }

        Server1a8.SetActive(false);
        Server9a16.SetActive(true);
        nextServerButton.SetActive(false);
        previousServerButton.SetActive(true);
    }

    /// <summary>
    /// Mirror of nextServers: restores the first server group and the "next" button. Both methods
    /// set all four objects, so any state returns to a consistent view.
    /// </summary>
    public void previousServers()
    {
        if (clickSound)
        {
            audio.volume = ShareData.getSoundVolume() / 50f;
            audio.clip = clickSound;
            audio.Play();
        }

        Server1a8.SetActive(true);
        Server9a16.SetActive(false);
        nextServerButton.SetActive(true);
        previousServerButton.SetActive(false);
    }
}
