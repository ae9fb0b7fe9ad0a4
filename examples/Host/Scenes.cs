// Does Unity's part: the scene builders, each holding the objects that its components' public
// fields need, wired as Unity's inspector would.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes {
	/// <summary>
	/// Each of these names builds a networked match scene; Single1 to Single4 below build the same
	/// scene offline.
	/// </summary>
	public static readonly string[] MatchLevels = { "Serveur1", "Serveur3", "Serveur3-512", "Serveur4", "Serveur4-512", "Serveur5", "Serveur6", "Serveur6-512" };

	public static void Register() {
		Engine.Register("Lancer", () => Obj("LancerJeu", null, typeof(LancerJeu)));
		Engine.Register("Menu", Menu);
		Engine.Register("Settings", Settings);
		Engine.Register("MenuServer", MenuServer);
		Engine.Register("Highscore", Highscore);
		Engine.Register("Shop", Shop);
		// MenuSingle holds nothing but a Loading behaviour.
		Engine.Register("MenuSingle", () => Loading());
		// The lambdas ignore the loop variable, so every name in the list builds the identical
		// networked scene.
		foreach (string level in MatchLevels) Engine.Register(level, () => Match(true));
		for (int i = 1; i <= 4; i++) Engine.Register("Single" + i, () => Match(false));
	}

	// The first scene: LancerJeu, which loads the profile and opens the Menu.
	public static void Start() {
		Engine.Load("Lancer");
	}

	/// <summary>
	/// The GameObject constructor adds one component for each listed type; a null parent leaves the
	/// object at the root.
	/// </summary>
	static GameObject Obj(string name, Transform parent, params Type[] types) {
		GameObject go = new GameObject(name, types);
		go.transform.parent = parent;
		return go;
	}

	static Text Label(string name, string text, Transform parent = null) {
		Text label = Obj(name, parent, typeof(Text)).GetComponent<Text>();
		label.text = text;
		return label;
	}

	static positionText Texte(string type, string text, int x, int y, Transform parent = null, int numero = 0) {
		// The object name is the type with the number appended when it is positive, so
		// Texte("ListeServeur", "", x, y, t, 3) names it ListeServeur3, while numero 0 gives plain
		// ListeServeur.
		positionText p = Obj(type + (numero > 0 ? "" + numero : ""), parent, typeof(Text), typeof(positionText)).GetComponent<positionText>();
		p.GetComponent<Text>().text = text;
		p.type = type;
		p.numero = numero;
		p.always = true;
		// internet is true exactly when the text starts empty: true for the profile, server-list
		// and highscore fields built here, false for the four menu entries.
		p.internet = text.Length == 0;
		p.posX = x; p.posY = y; p.tailleX = 200; p.tailleY = 40; p.taillePolice = 20;
		return p;
	}

	/// <summary>
	/// Every menu scene except Lancer gets one of these, and each scene uses the returned object to
	/// set its own fields.
	/// </summary>
	static Loading Loading() {
		Loading loading = Obj("Loading", null, typeof(AudioSource), typeof(Loading)).GetComponent<Loading>();
		loading.clickSound = new AudioClip("click");
		return loading;
	}

	/// <summary>
	/// The object name is "Internet" plus the type, so Web("ListeServeur") creates
	/// InternetListeServeur with type ListeServeur.
	/// </summary>
	static void Web(string type) {
		Obj("Internet" + type, null, typeof(Internet)).GetComponent<Internet>().type = type;
	}

	static void Musique() {
		GestionMusique musique = Obj("Musique", null, typeof(AudioSource), typeof(GestionMusique)).GetComponent<GestionMusique>();
		// Five clips, so every index from 0 to 4 that GestionMusique.askMusique can request is
		// present.
		musique.musiques = new[] { new AudioClip("silence"), new AudioClip("menu"), new AudioClip("match1"), new AudioClip("match2"), new AudioClip("match3") };
	}

	static void Pub(GameObject toDelete) {
		Pub pub = Obj("Pub", null, typeof(Pub)).GetComponent<Pub>();
		pub.waitBeforeHide = 20;
		pub.toDelete = toDelete;
	}

	static void Menu() {
		Loading loading = Loading();
		// This same object is later handed to PubInter, so both components hold the one banner
		// label.
		loading.MaPub = Label("MaPub", "PROJECT R: the new game, free on the store").gameObject;
		Texte("MenuMULTI", "MULTIPLAYER", 600, 330);
		Texte("MenuSETTINGS", "SETTINGS", 600, 270);
		Texte("MenuSHOP", "SHOP", 600, 210);
		Texte("MenuEXIT", "EXIT", 600, 150);
		Web("RecupVersion");
		Web("RecupInfosPlayer");
		string[] profile = { "Grade", "Experience", "Rank", "Score", "Bank" };
		// The profile rows stack downward 40 units apart: Grade at y 330, Experience at 290, and
		// so on down to Bank at 170.
		for (int i = 0; i < profile.Length; i++) Texte(profile[i], "", 150, 330 - 40 * i);
		Pub(Label("NoAds", "REMOVE ADS IN THE SHOP").gameObject);
		PubInter inter = Obj("PubInter", null, typeof(PubInter)).GetComponent<PubInter>();
		inter.MaPub = loading.MaPub;
		inter.LoadingCanvas = Label("LoadingCanvas", "LOADING...").gameObject;
		inter.MessageText = Label("MessageText", "");
		Obj("Faisceau", null, typeof(FaisceauMove));
		positionImage logo = Obj("Logo", null, typeof(Image), typeof(positionImage)).GetComponent<positionImage>();
		logo.type = 1; logo.posX = 400; logo.posY = 420; logo.tailleX = 300; logo.tailleY = 80;
		positionAnimatedImage wheel = Obj("Wheel", null, typeof(Image), typeof(positionAnimatedImage)).GetComponent<positionAnimatedImage>();
		wheel.posX = 60; wheel.posY = 60; wheel.tailleX = 50; wheel.tailleY = 50;
		Obj("SoundButton", null, typeof(AudioSource), typeof(ManageSoundButton)).GetComponent<ManageSoundButton>().beepFx = new AudioClip("beep");
		Musique();
	}

	static void Settings() {
		Loading();
		foreach (string name in new[] { "AIM", "SOUND", "GFX" }) {
			// The behaviour and the Scrollbar share one object, and SensitivityBar is pointed at
			// that Scrollbar; the host's scroll command finds the bars by these names.
			GameObject go = Obj(name, null, typeof(Scrollbar), typeof(MenfouScrollBar));
			MenfouScrollBar bar = go.GetComponent<MenfouScrollBar>();
			bar.SensitivityBar = go.GetComponent<Scrollbar>();
			bar.name = name;
		}
		GameObject stats = Obj("FPS", null, typeof(Text), typeof(FPS));
		// The FPS behaviour writes into the Text on its own object.
		stats.GetComponent<FPS>().text = stats.GetComponent<Text>();
	}

	static void MenuServer() {
		Loading loading = Loading();
		loading.Server1a8 = Obj("Server1a8", null);
		loading.Server9a16 = Obj("Server9a16", null);
		// Only the first page of servers and the NEXT button are visible at the start.
		loading.Server9a16.SetActive(false);
		loading.nextServerButton = Label("Next", "NEXT").gameObject;
		loading.previousServerButton = Label("Previous", "PREVIOUS").gameObject;
		loading.previousServerButton.SetActive(false);
		loading.Tutorial = Label("Tutorial", "TUTORIAL: move with the left stick, aim and shoot with the right").gameObject;
		Web("ListeServeur");
		for (int i = 1; i <= 16; i++) {
			// Servers 1 to 8 go under the first page and servers 9 to 16 under the second.
			Transform page = (i <= 8 ? loading.Server1a8 : loading.Server9a16).transform;
			PingImage button = Obj("Server" + i, page, typeof(Image), typeof(Button), typeof(PingImage)).GetComponent<PingImage>();
			// Server 16 is Russie, servers 5 and 13 to 15 are Bresil, and all the others are
			// France.
			button.type = i == 16 ? "Russie" : (i == 5 || i >= 13) ? "Bresil" : "France";
			// The position wraps every four buttons and every page: i = 6 gives column 5 % 4 = 1,
			// so x 300, and row (5 % 8) / 4 = 1, so y 200; i = 13 gives column 0, x 100, and row
			// (12 % 8) / 4 = 1, y 200.
			button.posX = 100 + 200 * ((i - 1) % 4); button.posY = 300 - 100 * (((i - 1) % 8) / 4); button.tailleX = 180; button.tailleY = 80;
			// Each label is a child of its button and takes its number, so the labels are named
			// ListeServeur1 to ListeServeur16.
			Texte("ListeServeur", "", button.posX, button.posY, button.transform, i);
		}
		foreach (string region in new[] { "France", "Bresil", "Russie" }) {
			PingText ping = Obj("Ping" + region, null, typeof(Text), typeof(PingText)).GetComponent<PingText>();
			ping.type = region;
			// The region ping labels sit side by side at x 100, 300 and 500.
			ping.posX = region == "France" ? 100 : region == "Bresil" ? 300 : 500; ping.posY = 100; ping.tailleX = 100; ping.tailleY = 40; ping.taillePolice = 20;
		}
	}

	static void Highscore() {
		Loading();
		Web("RecupHighscore");
		string[] columns = { "RANK", "NOM", "XP", "KILL", "DEATH" };
		for (int row = 1; row <= 10; row++)
			for (int c = 0; c < columns.Length; c++) Texte("Highscore" + columns[c], "", 100 + 150 * c, 440 - 40 * row, null, row);
	}

	static void Shop() {
		Loading();
		ManageShop shop = Obj("Shop", null, typeof(AudioSource), typeof(ManageShop)).GetComponent<ManageShop>();
		shop.clickSound = new AudioClip("click");
		shop.buttonUpgrade = Label("Upgrade", "UPGRADE").gameObject;
		shop.buttonBuy = Label("Buy", "BUY").gameObject;
		shop.imgM4 = Obj("ImageM4", null, typeof(Image));
		shop.imgPump = Obj("ImagePUMP", null, typeof(Image));
		shop.imgAK47 = Obj("ImageAK47", null, typeof(Image));
		shop.imgSniper = Obj("ImageSNIPER", null, typeof(Image));
		shop.imgMP5 = Obj("ImageMP5", null, typeof(Image));
		shop.ammoNumber = Label("AmmoNumber", "");
		shop.weaponName = Label("WeaponName", "");
		shop.nbAmmoFor100 = Label("AmmoFor50", "");
		// Each stat's y is 400 - 40 * type: type 1 at 360, type 4 at 240, type 9 at 40 and type 10
		// at 0; type 10 is placed under the Buy button.
		foreach (int type in new[] { 1, 2, 3, 4, 9, 10 }) {
			positionTextUpdate text = Obj("Stat" + type, type == 10 ? shop.buttonBuy.transform : null, typeof(Text), typeof(positionTextUpdate)).GetComponent<positionTextUpdate>();
			text.type = type; text.posX = 500; text.posY = 400 - 40 * type; text.tailleX = 200; text.tailleY = 40; text.taillePolice = 20;
		}
		// Bars 1 to 4 share the y of the stat texts of the same type and sit to their right at x
		// 650.
		for (int type = 1; type <= 4; type++) {
			positionImageUpdate bar = Obj("Bar" + type, null, typeof(Image), typeof(positionImageUpdate)).GetComponent<positionImageUpdate>();
			bar.type = type; bar.posX = 650; bar.posY = 400 - 40 * type; bar.tailleX = 100; bar.tailleY = 10;
		}
		Obj("InApp", null, typeof(InApp)).GetComponent<InApp>().StatusText = Label("StatusText", "");
	}

	/// <summary>
	/// The tag is a child placed 2.2 units above the soldier's origin; the method returns the
	/// soldier, not the tag, so calls can be chained.
	/// </summary>
	static GameObject NameTag(GameObject soldier) {
		GameObject tag = Obj("NameTag", soldier.transform, typeof(Text), typeof(textFollow));
		tag.transform.localPosition = new Vector3(0, 2.2f, 0);
		tag.GetComponent<textFollow>().soldier = soldier;
		return soldier;
	}

	/// <summary>
	/// Every soldier gets Muzzle and Spine children, and all three share the one tracer prefab
	/// passed in.
	/// </summary>
	static GameObject Soldier(string colour, ParticleEmitter tracer) {
		GameObject soldier = Obj("Player" + colour, null, typeof(Animation), typeof(NavMeshAgent), typeof(EnemyNetwork));
		EnemyNetwork enemy = soldier.GetComponent<EnemyNetwork>();
		enemy.muzzle = Obj("Muzzle", soldier.transform);
		enemy.mySpineBone = Obj("Spine", soldier.transform).transform;
		enemy.PrefabTracer = tracer;
		// Prefab runs after NameTag, so the name-tag child is also taken out of the scene along
		// with the soldier.
		return Engine.Prefab(NameTag(soldier));
	}

	static void Match(bool internet) {
		GameObject camera = Obj("Main Camera", null, typeof(Camera));
		// The camera is tagged MainCamera and the player Player, and the camera rides as the
		// player's child at eye height 1.6.
		camera.tag = "MainCamera";
		GameObject player = Obj("!!!FPS Player", null, typeof(Rigidbody), typeof(Collider), typeof(AudioSource), typeof(InputControl), typeof(FPSPlayer), typeof(PlayerNetwork));
		player.tag = "Player";
		player.transform.position = new Vector3(40, 22, 55);
		camera.transform.parent = player.transform;
		camera.transform.localPosition = new Vector3(0, 1.6f, 0);
		PlayerNetwork net = player.GetComponent<PlayerNetwork>();
		// This flag is the only difference between a networked level and a Single level.
		net.internetEnabled = internet;
		net.soundMoney = new AudioClip("money");
		net.dress = new Material();
		net.camera = camera.transform;
		net.chat1 = Label("Chat1", ""); net.chat2 = Label("Chat2", ""); net.chat3 = Label("Chat3", ""); net.chat4 = Label("Chat4", "");
		net.chatMessage = Label("ChatMessage", "");
		net.scorePlayer1 = Label("Score1", ""); net.scorePlayer2 = Label("Score2", ""); net.scorePlayer3 = Label("Score3", "");
		net.scorePlayer4 = Label("Score4", ""); net.scorePlayer5 = Label("Score5", ""); net.scorePlayer6 = Label("Score6", "");
		net.scorePlayer7 = Label("Score7", "");
		net.myScore = Label("MyScore", "");
		net.messageHelp = Label("MessageHelp", "");
		net.message = Label("Message", "");
		net.chatImg = Obj("ChatImage", null, typeof(Image)).GetComponent<Image>();
		net.restart = Label("Restart", "RESTART").gameObject;
		net.recherche = Label("Recherche", "SEARCHING FOR PLAYERS...").gameObject;
		// The searching banner starts hidden.
		net.recherche.SetActive(false);
		// The tracer is built and then turned into a prefab, so it exists only as a template for
		// the soldiers.
		ParticleEmitter tracer = Engine.Prefab(Obj("Tracer", null, typeof(ParticleEmitter))).GetComponent<ParticleEmitter>();
		net.playerRed = Soldier("Red", tracer);
		net.playerBlue = Soldier("Blue", tracer);
		net.playerWhite = Soldier("White", tracer);
		// The bot prefab has only an Animation and a name tag, with no network or navigation
		// components.
		net.playerBotPrefab = Engine.Prefab(NameTag(Obj("PlayerBot", null, typeof(Animation))));
		// The player's Rigidbody and Collider pair with this Collider and MoneyTrigger in Engine's
		// trigger check; from the player's start at (40, 22, 55) the distance is sqrt(25 + 0 + 25)
		// ≈ 7.07, beyond the 1 unit needed, so nothing fires at spawn.
		Obj("Money", null, typeof(Collider), typeof(MoneyTrigger)).transform.position = new Vector3(45, 22, 50);
		Obj("Effets", null);
		GameObject sun = Obj("Sun", null);
		// The sun is pitched 50 degrees, and Bloom reads its transform.
		sun.transform.eulerAngles = new Vector3(50, 0, 0);
		MenfouBloom bloom = Obj("Bloom", null, typeof(Image), typeof(MenfouBloom)).GetComponent<MenfouBloom>();
		bloom.Sun = sun.transform;
		bloom.camera = camera.transform;
		// The bloom image spans 800 by 480, centred on (400, 240).
		bloom.posX = 400; bloom.posY = 240; bloom.tailleX = 800; bloom.tailleY = 480;
		MySoldier preview = Obj("Preview", null, typeof(MySoldier)).GetComponent<MySoldier>();
		preview.transform.position = new Vector3(0, 30, 0);
		// Both soldier fields point at the player's own transform.
		preview.mySoldier = player.transform;
		preview.mySoldier2 = player.transform;
		GameObject stats = Obj("FPS", null, typeof(Text), typeof(FPS));
		stats.GetComponent<FPS>().text = stats.GetComponent<Text>();
		// In a match Pub has no object to delete.
		Pub(null);
		Musique();
	}
}
