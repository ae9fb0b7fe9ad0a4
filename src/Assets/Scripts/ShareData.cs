/*
 * Holds the game's global state in static fields and saves it through Unity's PlayerPrefs. init
 * must run first. It builds the CompressorTree that encode and decode need. It then either sets
 * defaults for a new player (no stored uid) or loads each saved value. Other scripts read and
 * change the statics directly or through the getters and setters. save writes them back and
 * flushes PlayerPrefs to disk, while saveMoney writes only the bank pair. The bank is stored
 * twice, as an int and as a string of '0'/'1' characters made by encode, and init compares the two
 * on load.
 */
using UnityEngine;
using System.Collections;

using Compressor;

public class ShareData : MonoBehaviour
{
    /// <summary>
    /// Raw leaderboard text: rows are separated by ';' and the fields in a row by '#', which is how
    /// positionText splits it.
    /// </summary>
    public static string highscore = string.Empty;

    public static int bank = 200;

    /// <summary>
    /// The bank amount as decimal text passed through encode. It is kept next to bank so init can
    /// check that the two agree.
    /// </summary>
    public static string newBank = string.Empty;

    public static int score;

    public static int headshot;



    public static int kill;

    
    
    public static int rank;


    public static int numeroServeur = 9100;

    public static string ipServeur = "france.gameserver.example";

    public static bool afficherStat = false;

    public static int numeroVersionMinimum;

    public static int numeroVersion;

    /// <summary>
    /// Read from the "freeApp" key for a returning player and forced to 0 for a new one, both in
    /// init and in checkPub.
    /// </summary>
    public static int freeApp;

    public static bool modeSolo = false;

    /// <summary>
    /// Null until init builds it; encode and decode both use it.
    /// </summary>
    public static CompressorTree compress;

    /// <summary>
    /// Countdown that initRalenti sets to 100 and each descreaseRalenti call lowers by one, with no
    /// lower bound, so it can go negative.
    /// </summary>
    private static int ralenti = 0;

    private static int FPS = 60;

    private static int armeActive = 0;

    /// <summary>
    /// Cycles through 1 to 9 via increasePathFinder.
    /// </summary>
    private static int pathFinder = 1;

    /// <summary>
    /// Cycles through 0 to 9 via increasePathFinderAI, starting from 1.
    /// </summary>
    private static int searchEveryXSeconds = 1;

    private static int sound = 50;

    private static int arme1 = 2;

    private static int arme2;

    private static int niveau = 1;

    private static int nbZombie = 0;

    /// <summary>
    /// Placeholder name, also restored by init when no name is stored.
    /// </summary>
    private static string name = "ENTER YOUR NAME";

    private static bool debug = false;

    /// <summary>
    /// Aim sensitivity; init treats 0 or anything above 50 as unset.
    /// </summary>
    private static int aimSpeed=3;

    public static int gfx =0;

    private static bool isLoading = false;

    //===ARME ACHATS
    public static int nbPistol;

    public static int nbFusilPump;

    public static int nbMp5;

    public static int nbAk47;

    public static int nbSniper;

    public static int nbSniperBlaser;

    public static int nbM79;

    public static int nbDeagle;

    public static int nbM4;

    //===ARME NIVEAUX
    public static int niveauM4;

    public static int niveauPUMP;

    public static int niveauAK47;

    public static int niveauMP5;

    public static int niveauSNIPER;

    /// <summary>
    /// Highest unlocked level; save only ever raises it.
    /// </summary>
    private static int niveauMax;

    //====
    private static bool startPub = false;

    private static int numeroCamera = 0;

    /// <summary>
    /// 0 means no saved player: PlayerPrefs.GetInt returns 0 for a missing key.
    /// </summary>
    public static int uid;

    /// <summary>
    /// If writing throws, the failure is only logged to DebugConsole, so the value is not stored
    /// and the caller is not told.
    /// </summary>
    public static void setData(string dataName, int value)
    {
        try
        {
            PlayerPrefs.SetInt(dataName, value);
        }
        catch
        {
            DebugConsole.Log("Exception SetInt" + dataName+" value="+value);
        }
    }

    public static void setDataS(string dataName, string value)
    {
        try
        {
            PlayerPrefs.SetString(dataName, value);
        }
        catch
        {
            DebugConsole.Log("Exception SetInt" + dataName + " value=" + value);
        }
    }

    /// <summary>
    /// Returns "" both when the key was never set (the PlayerPrefs default) and when reading
    /// throws.
    /// </summary>
    public static string getDataS(string dataName)
    {
        try
        {
            return PlayerPrefs.GetString(dataName);
        }
        catch
        {
            Debug.Log("Exception getData" + dataName);
            return string.Empty;
        }
    }

    /// <summary>
    /// The result is the stored int, 0 for a key that was never set, or -999 if reading throws.
    /// Callers such as init's uid check tell these apart only by value.
    /// </summary>
    public static int getData(string dataName)
    {
        int valeur = -999;
        try
        {
            valeur = PlayerPrefs.GetInt(dataName);
        }
        catch
        {
            DebugConsole.Log("Exception getData" + dataName);
            return -999;
        }
        return valeur;
    }

    public static void updateScore(float vie)
    {
       
    }

    public static int getScore()
    {
        return score;
    }

    // Gestion arme actif

    public static int getArmeActive()
    {
        return armeActive;
    }

    public static void initArmeActive()
    {
        armeActive = 0;
    }

    public static void setArmeActive(int numero)
    {
        armeActive = numero;
    }

    //===========

    public static int getHeadShot()
    {
        return headshot;
    }

    public static void descreaseHeadShot()
    {
        headshot--;
    }

    //====

    public static void initRalenti()
    {
        ralenti = 100;
    }

    public static void descreaseRalenti()
    {
        ralenti--;
    }

    public static int getRalenti()
    {
        return ralenti;
    }

    /// <summary>
    /// The counter runs 1 to 9. From 9 it steps to 10 and wraps straight back to 1, so 10 is never
    /// returned by getPathFinder.
    /// </summary>
    public static void increasePathFinder()
    {
        pathFinder++;
        if (pathFinder == 10)
        {
            pathFinder = 1;
        }
    }

    public static int getPathFinder()
    {

        return pathFinder;
    }

    /// <summary>
    /// Same cycle as above but wrapping to 0, so values run 0 to 9. From the starting 1 the
    /// sequence is 2, 3, …, 9, 0, 1.
    /// </summary>
    public static void increasePathFinderAI()
    {
        searchEveryXSeconds++;
        if (searchEveryXSeconds == 10)
        {
            searchEveryXSeconds = 0;
        }
    }

    public static int getPathFinderAI()
    {

        return searchEveryXSeconds;
    }

    public static void setFPS(int fps)
    {
        FPS = fps;
    }

    public static int getFPS()
    {
        return FPS;
    }

    public static int getArme1()
    {
        return arme1;
    }

    public static int getArme2()
    {
        return arme2;
    }

    public static void setArme1(int num1)
    {
        arme1 = num1;
    }

    public static void setArme2(int num2)
    {
        arme2 = num2;
    }

    public static int getNiveauMax()
    {
        return niveauMax;
    }

    public static void setNiveauMax(int num)
    {
        niveauMax = num;
    }

    public static int getNiveau()
    {
        return niveau;
    }

    public static void setNiveau(int num)
    {
        niveau = num;
    }

    public static string getName()
    {
        return name;
    }

    public static void setName(string value)
    {
        name = value;
    }

    public static int getSoundVolume()
    {
        return sound;
    }

    public static void setSoundVolume(int value)
    {
        sound = value;
    }

    public static int getAIMSpeed()
    {
        return aimSpeed;
    }

    public static void setAIMSpeed(int value)
    {
        aimSpeed = value;
    }

    public static bool pubEnabled()
    {
        return startPub;
    }

    public static void setPubEnabled()
    {
        startPub = true;
    }

    public static void resetPub()
    {
        startPub = false;
    }

    public static void setCamera(int num)
    {
        numeroCamera = num;
    }

    public static int getCamera()
    {
        return numeroCamera;
    }

    /// <summary>
    /// Needs uid loaded first, as init does. For a returning player, a missing "freeApp" key also
    /// gives 0.
    /// </summary>
    public static void checkPub()
    {
        if (uid == 0)
        { // NOUVEAU JOUEUR
            freeApp = 0;
        }
        else
        {
            freeApp = ShareData.getData("freeApp");
        }
    }

    // Compression

    public static string encode(string str)
    {
        // Each bit of the compressed form becomes one character, true as '1' and false as '0'. For
        // example, bits true, false, true give "101".
        BitArray bits = ShareData.compress.Encode(str);
        string code = string.Empty;
        for (int i = 0; i < bits.Length; i++)
        {
            if (bits[i])
            {
                code = code + "1";
            }
            else
            {
                code = code + "0";
            }
        }
        return code;
    }

    public static string decode(string str)
    {
        // The reverse of encode: each '1' sets a bit and any other character clears it, so the
        // BitArray is exactly as long as the string.
        BitArray bits = new BitArray(str.Length);
        for (int i = 0; i < str.Length; i++)
        {
            if (str[i] == '1')
            {
                bits.Set(i, true);
            }
            else
            {
                bits.Set(i, false);
            }
        }
        return ShareData.compress.Decode(bits);
    }

    //====

    public static void init()
    {
        // The tree must exist before the encode call below in the new-player branch and before the
        // decode check for returning players.
        ShareData.compress = new CompressorTree();
        // Builds the tree from a fixed string literal before anything is encoded or decoded.
        ShareData.compress.Build("1234567890abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ.*@-|_+,!&%=/#;?()2220;45140#3;2286011;1000;1919238;1300;4!3;2579924;1000;1924831;1300;5!3;3147100;1000;1999092;1300;6!3;3147846;1000;2358716;1300;7!3;2931000;1000;2487959;1300;8!3;2603801;1000;2550427;1300;9!1;2126852;1000;2522909;1300;10!1;2143152;1000;1953267;1300;11!1;2131284;1000;2119244;1300;12!1;3008507;1000;1957473;1300;13!4;2135588;1000;2383734;1300;16!2;2893760;1000;1966059;1300;14!5;3003487;1000;2386728;1300;15##0;3416048;290;2238803;250;2;1!0;3166777;171;2238760;250;29;1!0;2343216;171;1671113;250;30;1!0;4128475;171;2349354;250;31;1!0;4148071;171;2353352;250;32;1!0;3181622;171;2274928;250;33;1!4;2555262;171;2719342;1300;34;1!4;2624895;171;2718978;1300;35;1!1;2698500;171;2708000;450;36;1!1;2752926;171;2713167;450;37;1!1;2822905;171;2714564;450;38;1!3;2891014;171;2718545;610;39;1!3;2954516;171;2718951;610;46;1!3;3014306;171;2730480;610;47;1!3;3028522;171;2696651;610;48;1!3;2662270;171;2793010;610;53;1!5;2873980;171;2861830;2000;54;1!4;2788425;171;2791028;1300;55;1!4;2716062;171;2855520;1300;56;1!4;3342666;295;2045934;1300;57;1!4;2610958;171;2915478;1300;58;1!4;2677439;171;2919537;1300;59;1!4;2561835;171;2860523;1300;60;1!4;3271326;171;2213466;1300;61;1!4;2548759;171;1766377;1300;3;1!4;2860692;171;2613625;1300;4;1!4;2889970;171;2633905;1300;5;1!4;2914282;171;2616329;1300;6;1!4;2377379;171;1686527;1300;7;1!4;3363087;355;2276141;1300;8;1!4;3363988;376;2336709;1300;9;1!4;3151457;171;2826181;1300;10;1!4;2330131;171;1788040;1300;11;1!4;2350000;0;2120000;1300;12;0!4;2350000;0;2120000;1300;13;0#4;2350000;0;2120000;1300;14!4;2350000;0;2120000;1300;15!4;2350000;0;2120000;1300;16!4;2350000;0;2120000;1300;17!4;2350000;0;2120000;1300;18!4;2350000;0;2120000;1300;19!4;2350000;0;2120000;1300;20!4;2350000;0;2120000;1300;21!4;2350000;0;2120000;1300;22!4;2350000;0;2120000;1300;23!4;2350000;0;2120000;1300;24!4;2350000;0;2120000;1300;25!4;2350000;0;2120000;1300;26!4;2350000;0;2120000;1300;27!4;2350000;0;2120000;1300;28!4;2350000;0;2120000;1300;29!4;2350000;0;2120000;1300;30!4;2350000;0;2120000;1300;31!4;2350000;0;2120000;1300;32!4;2350000;0;2120000;1300;33!4;2350000;0;2120000;1300;34!5;2350000;0;2120000;2000;35!5;2350000;0;2120000;2000;36!5;2350000;0;2120000;2000;37!5;2350000;0;2120000;2000;38!5;2350000;0;2120000;2000;39#-");

        score = 0;
        numeroCamera = 0;
        arme1 = ShareData.getData("arme1");
        arme2 = ShareData.getData("arme2");
        // A missing uid key reads as 0, which marks a first launch; the -999 error value falls
        // into the returning-player branch.
        uid = ShareData.getData("uid");
        if (uid == 0)
        { // NOUVEAU JOUEUR
            // Random.Range with int bounds excludes the maximum, so the new uid lies in
            // -147483648..147483647. Among the methods shown, only save writes it to PlayerPrefs.
            uid = Random.Range(-147483648, 147483648);
            gfx = 0;
            ShareData.setSoundVolume(50);
            sound = 50;
            bank = 200;
            // Sets up the encoded copy so bank and newBank agree from the start.
            newBank = encode("" + bank);

            niveauM4 = 1;
            niveauMP5 = 0;
            niveauPUMP = 0;
            niveauAK47 = 0;
            niveauSNIPER = 0;

            nbAk47 = 0;
            nbMp5 = 0;
            // A new player starts with the M4 at level 1 and a count of 100; the other tracked
            // weapons start at 0.
            nbM4 = 100;
            nbSniper = 0;
            nbFusilPump = 0;

            freeApp = 0;
        }
        else
        {
            // Keys read here are the same keys save writes.
            gfx = ShareData.getData("gfx");
            sound = ShareData.getData("sound");
            bank = ShareData.getData("bank");

            niveauM4 = ShareData.getData("niveauM4");
            niveauMP5 = ShareData.getData("niveauMP5");
            niveauPUMP = ShareData.getData("niveauPUMP");
            niveauAK47 = ShareData.getData("niveauAK47");
            niveauSNIPER = ShareData.getData("niveauSNIPER");

            nbFusilPump = ShareData.getData("nbfusilPump");
            nbMp5 = ShareData.getData("nbmp5");
            nbAk47 = ShareData.getData("nbak47");
            nbM4 = ShareData.getData("nbm4");
            nbSniper = ShareData.getData("nbsniper");
            freeApp = ShareData.getData("freeApp");

            rank = ShareData.getData("rank");
            kill = ShareData.getData("kill");
            score = ShareData.getData("score");
            niveauMax = ShareData.getData("niveaumax");

            aimSpeed = ShareData.getData("aimSpeed");
            // Decodes the stored string and compares it with the int's decimal text. If they
            // match, bank is parsed again from it and keeps its value. If not, newBank is rebuilt
            // from the int and both keys are rewritten. For example, bank 350 with newBank
            // decoding to "350" passes, while a decode of "900" leads to newBank = encode("350").
            newBank = getDataS("newBank");
            if ( decode(newBank).Equals("" + bank))
            {
                int.TryParse(decode(newBank),out bank);
            }
            else
            {
                newBank = encode("" + bank);
                saveMoney();
            }
                
               
        }
      

        // 0 means the key was never set and 50 is the top sensitivity. Either way the default
        // becomes 3, or 2 on screens wider than 2000 pixels: 2560 wide gives 2, 1280 gives 3.
        if (aimSpeed == 0 || aimSpeed > 50) // 50 =max sensibilite
        {
                aimSpeed = 3;
                if (Screen.width > 1000)
                {
                    aimSpeed = 3; 
                }
                if (Screen.width > 2000)
                {
                    aimSpeed = 2; 
                }
               
        }
       

        // Read for new and returning players alike; an empty stored name falls back to the
        // placeholder.
        name = ShareData.getDataS("name");
        if (name.Equals(string.Empty))
        {
            name = "ENTER YOUR NAME";

        }
       

    }

    /// <summary>
    /// Writes bank together with a freshly encoded newBank so the pair passes init's check on the
    /// next load. Flushing to disk is left to a later PlayerPrefs.Save.
    /// </summary>
    public static void saveMoney()
    {
        ShareData.setData("bank",bank);
         newBank = encode("" + bank);
        ShareData.setDataS("newBank",newBank);
        

    }

    public static void save()
    {
        // score is zeroed before it is written, so after save the stored score is always 0 and
        // init loads 0.
        score = 0; // RESET
        ShareData.setData("bank", bank);
         newBank = encode("" + bank);
        ShareData.setDataS("newBank",newBank);

        ShareData.setData("rank", rank);
        ShareData.setData("score", score);
        ShareData.setData("kill", kill);
        ShareData.setData("nbpistol", nbPistol);
        ShareData.setData("nbfusilPump", nbFusilPump);
        ShareData.setData("nbmp5", nbMp5);
        ShareData.setData("nbak47", nbAk47);
        ShareData.setData("nbm4", nbM4);
        ShareData.setData("nbsniper", nbSniper);
        ShareData.setData("nbsniperBlaser", nbSniperBlaser);
        ShareData.setData("nbDeagle", nbDeagle);

        ShareData.setData("niveauM4", niveauM4);
        ShareData.setData("niveauPUMP", niveauPUMP);
        ShareData.setData("niveauMP5", niveauMP5);
        ShareData.setData("niveauAK47", niveauAK47);
        ShareData.setData("niveauSNIPER", niveauSNIPER);
        ShareData.setDataS("name", name);
        ShareData.setData("aimSpeed", aimSpeed);
        ShareData.setData("sound", sound);
        ShareData.setData("gfx", gfx);
        ShareData.setData("uid", uid);
        ShareData.setData("freeApp", freeApp);

        // Level unlock: with nbZombie above 25 on level n from 1 to 4, niveauMax is raised to n+1
        // if it is lower, and never lowered. For example, niveau 2 with niveauMax 2 gives 3, while
        // niveauMax 5 stays 5.
        if (nbZombie > 25 && niveau == 1)
        {
            if (niveauMax < 2)
            {
                niveauMax = 2;
            }
        }
        else if (nbZombie > 25 && niveau == 2)
        {
            if (niveauMax < 3)
            {
                niveauMax = 3;
            }
        }
        if (nbZombie > 25 && niveau == 3)
        {
            if (niveauMax < 4)
            {
                niveauMax = 4;
            }
        }
         if (nbZombie > 25 && niveau == 4)
         {
             if (niveauMax < 5)
             {
                 niveauMax = 5;
             }
         }

        ShareData.setData("niveaumax", niveauMax);
        // Flushes every key written above to disk.
        PlayerPrefs.Save();
    }



}
