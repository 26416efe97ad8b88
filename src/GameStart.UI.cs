/*
 * Builds the scenes' object trees in code, the way a scene file would: each builder creates
 * GameObjects, adds components and fills their public fields. Every node comes from Child, which
 * creates and parents an object, and Widget adds one component to it. Label, Buttons and Message
 * are built on Widget. BuildUI reads the static sceneController that BuildWorld sets, so the world
 * must be built first, as BuildBaseScene does. The Android builder reaches a private list by
 * reflection, so renames there fail only at run time.
 */
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The scenes' UI and services, built in code: the first scene (preloader, loading indicator,
/// own advert), the menus and HUD of BASE_SCENE, and the Android services of ANDROID_BASE.
/// </summary>
public static partial class GameStart
{
	/// <summary>
	/// The first scene: preloader, quality, loading indicator and the own advert with its Buy and Skip buttons.
	/// </summary>
	static void BuildFirstScene()
	{
		new GameObject("Preloader").AddComponent<Preloader>();
		new GameObject("QualityManager").AddComponent<QualityManager>();

		GameObject loading = new GameObject("LoadingIndicator");
		loading.AddComponent<GUITexture>();
		// The texture is loaded with 'as', so a missing or non-texture resource leaves the
		// indicator null instead of throwing.
		loading.AddComponent<LoadingIndicator>().indicator = Resources.Load("Graphics/loading_indicator") as Texture2D;

		GameObject adverts = new GameObject("Adverts");
		AdvertsController ads = adverts.AddComponent<AdvertsController>();
		ads.advert = adverts.AddComponent<GUITexture>();
		// The advert covers the whole screen, sized from the screen dimensions at the moment the
		// scene is built.
		ads.advert.pixelInset = new Rect(0f, 0f, Screen.width, Screen.height);
		// Adds advert_01 and advert_02 and a link for each in the same pass, so the two lists stay
		// paired by index.
		for (int i = 1; i <= 2; i++)
		{
			ads.adImageNames.Add("advert_0" + i);
			ads.adURL.Add("http://studio.example/adverts/advert_0" + i);
		}
		// Buy and Skip share one row at 5% of the screen height, and each takes 35% of the width.
		// On an 800×480 screen Buy is Rect(80, 24, 280, 48) and Skip is Rect(440, 24, 280, 48),
		// with a 10% gap between them. Only Buy is kept on the controller.
		ads.buyButton = AdvertButton(adverts, "Buy", new Rect(Screen.width * 0.1f, Screen.height * 0.05f, Screen.width * 0.35f, Screen.height * 0.1f));
		AdvertButton(adverts, "Skip", new Rect(Screen.width * 0.55f, Screen.height * 0.05f, Screen.width * 0.35f, Screen.height * 0.1f));
	}

	/// <summary>
	/// A GUITexture button under the advert that sends its own name to the advert.
	/// </summary>
	static Button AdvertButton(GameObject adverts, string name, Rect inset)
	{
		// The object's name and the function name are the same string, so renaming a button also
		// renames the method it calls on the advert object.
		GameObject go = Child(adverts.transform, name);
		go.AddComponent<GUITexture>().pixelInset = inset;
		Button button = go.AddComponent<Button>();
		button.target = adverts;
		button.functionName = name;
		return button;
	}

	/// <summary>
	/// The UI half of BASE_SCENE: MenuController and its panels, each named by its script.
	/// </summary>
	static void BuildUI()
	{
		GameObject ui = new GameObject("MenuController");
		MenuController menu = ui.AddComponent<MenuController>();
		// sceneController is the static field that BuildWorld sets; if BuildUI ran first, this
		// would wire null.
		menu.sceneControl = sceneController;
		Transform root = ui.transform;
		Transform t;

		// Each panel is a child of the MenuController object, and its buttons and labels are
		// children of the panel. Names such as coins, Back and shop repeat across panels because
		// each sits under a different parent.
		MainMenu mainMenu = menu.mainMenu = Widget<MainMenu>(root, "MainMenu");
		t = mainMenu.transform;
		mainMenu.start = Widget<MyButtonNGUI>(t, "start");
		mainMenu.options = Widget<MyButtonNGUI>(t, "options");
		mainMenu.shop = Widget<MyButtonNGUI>(t, "shop");
		mainMenu.gameCenter = Widget<MyButtonNGUI>(t, "gameCenter");
		mainMenu.likeUs = Widget<MyButtonNGUI>(t, "likeUs");
		// Both sprites are children of the likeUs button, not of the menu panel.
		mainMenu.likeSprite = Widget<UISlicedSprite>(mainMenu.likeUs.transform, "likeSprite");
		mainMenu.FbSprite = Widget<UISlicedSprite>(mainMenu.likeUs.transform, "FbSprite");
		mainMenu.weldedex = Widget<MyButtonNGUI>(t, "weldedex");
		mainMenu.weldedex.gameObject.AddComponent<WeldedexNews>();
		mainMenu.games = Widget<MyButtonNGUI>(t, "games");
		mainMenu.coins = Label(t, "coins", "0");

		Options options = menu.options = Widget<Options>(root, "Options");
		t = options.transform;
		options.back = Widget<MyButtonNGUI>(t, "Back");
		options.controls = Widget<MyButtonNGUI>(t, "controls");
		options.controlsLabel = Label(options.controls.transform, "controlsLabel", "Buttons");
		options.sound = Widget<UISlider>(t, "sound");
		// The slider and its soundSlider button share one object, while soundButton is a separate
		// child of the slider. Music below is built the same way.
		options.soundSlider = options.sound.gameObject.AddComponent<MyButtonNGUI>();
		options.soundButton = Widget<MyButtonNGUI>(options.sound.transform, "soundButton");
		options.music = Widget<UISlider>(t, "music");
		options.musicSlider = options.music.gameObject.AddComponent<MyButtonNGUI>();
		options.musicButton = Widget<MyButtonNGUI>(options.music.transform, "musicButton");
		options.buttonsCheck = Widget<UICheckbox>(t, "buttonsCheck");
		// With the receiver set, the checkbox's OnActivate(bool) goes to the Options object
		// instead of the checkbox's own object.
		options.buttonsCheck.eventReceiver = options.gameObject;

		Shop shop = menu.shop = Widget<Shop>(root, "Shop");
		t = shop.transform;
		shop.back = Widget<MyButtonNGUI>(t, "Back");
		shop.buyCars = Widget<MyButtonNGUI>(t, "buyCars");
		shop.buyPowerUps = Widget<MyButtonNGUI>(t, "buyPowerUps");
		shop.buyUpgrades = Widget<MyButtonNGUI>(t, "buyUpgrades");
		shop.buyCoins = Widget<MyButtonNGUI>(t, "buyCoins");
		shop.buyGames = Widget<MyButtonNGUI>(t, "buyGames");
		shop.coins = Label(t, "coins", "0");

		// One ShopScroll instance is stored both on the menu and on the shop, and it points back
		// at the shop.
		ShopScroll scroll = menu.shop_scroll = shop.shopScroll = Widget<ShopScroll>(root, "ShopScroll");
		t = scroll.transform;
		scroll.shop = shop;
		scroll.back = Widget<MyButtonNGUI>(t, "Back");
		scroll.coins = Label(t, "coins", "0");
		scroll.panelHelper = Widget<ScrollPanelHelper>(t, "Scroll");
		t = scroll.panelHelper.transform;
		// The loop takes its length from cars, an array ShopScroll must already hold. It writes
		// carSprites at the same index, so carSprites must be at least as long, or this throws
		// IndexOutOfRangeException.
		for (int i = 0; i < scroll.cars.Length; i++)
		{
			scroll.cars[i] = Widget<MyButtonNGUI>(t, "cars" + i);
			scroll.carSprites[i] = Widget<UISlicedSprite>(t, "carSprites" + i);
		}
		// Each array is filled in place, so its length, set in ShopScroll, decides how many
		// buttons are made.
		Buttons(t, "powerUps", scroll.powerUps);
		Buttons(t, "upgrades", scroll.upgrades);
		Buttons(t, "coinsBuy", scroll.coinsBuy);
		Buttons(t, "games", scroll.games);
		// Eight car prices, one for each of the eight models in Cars/PLAYER_CARS; the first is 0.
		scroll.carPrices = new int[] { 0, 2000, 5000, 10000, 20000, 30000, 50000, 100000 };
		// magnets 1/10/25, second chances 1/5/10, fast starts 1/3
		scroll.powerUpPrices = new int[] { 100, 900, 2000, 300, 1400, 2500, 200, 500 };
		// engine, magnet, health, nitro and fast start, levels 1 to 3
		scroll.upgradePrices = new int[] { 1000, 3000, 6000, 1000, 3000, 6000, 1000, 3000, 6000, 1000, 3000, 6000, 1000, 3000, 6000 };

		TryAgain tryAgain = menu.tryAgain = Widget<TryAgain>(root, "TryAgain");
		t = tryAgain.transform;
		tryAgain.menu = Widget<MyButtonNGUI>(t, "Menu");
		tryAgain.shop = Widget<MyButtonNGUI>(t, "shop");
		tryAgain.tryAgain = Widget<MyButtonNGUI>(t, "tryAgain");
		tryAgain.friendGC = Widget<MyButtonNGUI>(t, "friendGC");
		tryAgain.distance = Label(t, "distance", "");
		tryAgain.maxDistance = Label(t, "maxDistance", "");
		tryAgain.coins = Label(t, "coins", "");
		tryAgain.totalCoins = Label(t, "totalCoins", "");

		ChallengesPanel challenges = menu.challenges = Widget<ChallengesPanel>(root, "ChallengesPanel");
		challenges.mainPanel = Widget<UIAnchor>(challenges.transform, "Anchor");
		// Each of the three rows writes slot i of four ChallengesPanel arrays, so each of those
		// arrays needs at least three slots.
		for (int i = 0; i < 3; i++)
		{
			GameObject row = Child(challenges.mainPanel.transform, "Challenge" + (i + 1));
			// Rows step down by 0.3: Challenge1 sits at y 0.6, Challenge2 at 0.3 and Challenge3 at
			// 0.
			row.transform.localPosition = new Vector3(0f, 0.6f - 0.3f * i, 0f);
			challenges.challengePanel[i] = row;
			challenges.challengeIcon[i] = Widget<UISlicedSprite>(row.transform, "icon");
			challenges.challengeDescription[i] = Label(row.transform, "description", "");
			challenges.challengePrize[i] = Label(row.transform, "prize", "0");
			challenges.newSprites[i] = Widget<UISlicedSprite>(row.transform, "new");
		}

		ChallengeCompleted completed = menu.challengeCompleted = Widget<ChallengeCompleted>(root, "ChallengeCompleted");
		completed.challenge = Child(completed.transform, "challenge");
		t = completed.challenge.transform;
		// The slide starts disabled so it does not run at build time. A tweener moves only while
		// enabled, and Play enables it. Played forward, it brings the challenge from y 1.5 to 0.7
		// in half a second.
		TweenPosition slide = completed.challenge.AddComponent<TweenPosition>();
		slide.from = new Vector3(0f, 1.5f, 0f);
		slide.to = new Vector3(0f, 0.7f, 0f);
		slide.duration = 0.5f;
		slide.enabled = false;
		completed.challengeSprite = Widget<UISlicedSprite>(t, "icon");
		completed.challengeDescription = Label(t, "description", "");
		completed.challengeCoins = Label(t, "coins", "");

		TutorialsPanel tutorial = menu.tutorial = Widget<TutorialsPanel>(root, "TutorialsPanel");
		t = tutorial.transform;
		// The tutorial keeps these as GameObjects, so only each label's object is stored.
		tutorial.nitroTap = Label(t, "nitroTap", "Tap to use nitro").gameObject;
		tutorial.swipe = Label(t, "swipe", "Swipe left or right to steer").gameObject;
		tutorial.button = Label(t, "button", "Tap the left or right side to steer").gameObject;
		tutorial.accelerometer = Label(t, "accelerometer", "Tilt to steer").gameObject;

		ShopInfo shopInfo = menu.shopInfo = Widget<ShopInfo>(root, "ShopInfo");
		shopInfo.infoCars = Widget<UIPanel>(shopInfo.transform, "infoCars");
		Label(shopInfo.infoCars.transform, "text", "Get a faster car in the shop!");
		// Each Message button calls the ShopInfo method that has the button's name, passing the
		// button's object. If no such method exists, the call is skipped silently, because the
		// message does not require a receiver.
		Message(shopInfo.infoCars.transform, "Cancel", shopInfo.gameObject);
		Message(shopInfo.infoCars.transform, "GoToCars", shopInfo.gameObject);
		shopInfo.infoUpgrades = Widget<UIPanel>(shopInfo.transform, "infoUpgrades");
		Label(shopInfo.infoUpgrades.transform, "text", "Upgrade your car in the shop!");
		Message(shopInfo.infoUpgrades.transform, "Cancel", shopInfo.gameObject);
		Message(shopInfo.infoUpgrades.transform, "GoToUpgrades", shopInfo.gameObject);

		Pause pause = menu.pause = Widget<Pause>(root, "Pause");
		t = pause.transform;
		pause.menu = Widget<MyButtonNGUI>(t, "Menu");
		pause.continueBtn = Widget<MyButtonNGUI>(t, "Continue");
		pause.distance = Label(t, "distance", "");
		pause.maxDistance = Label(t, "maxDistance", "");
		pause.coins = Label(t, "coins", "");
		pause.totalCoins = Label(t, "totalCoins", "");

		HUD hud = menu.HUD = Widget<HUD>(root, "HUD");
		t = hud.transform;
		hud.nitroSide = Widget<UIAnchor>(t, "nitroSide");
		hud.nitroSlider = Widget<UIFilledSprite>(hud.nitroSide.transform, "nitroSlider");
		hud.nitroPush = Widget<MyButtonNGUI>(hud.nitroSide.transform, "nitroPush");
		// TweenAlpha sets alpha to 1 − factor here. In PingPong style the factor runs from 0 to 1
		// in 0.5 s and back again, so one full fade out and in takes 1 s. The tween stays off
		// until something enables it.
		hud.nitroTween = Widget<TweenAlpha>(hud.nitroSide.transform, "nitroGlow");
		hud.nitroTween.gameObject.AddComponent<UISprite>();
		hud.nitroTween.style = UITweener.Style.PingPong;
		hud.nitroTween.from = 1f;
		hud.nitroTween.to = 0f;
		hud.nitroTween.duration = 0.5f;
		hud.nitroTween.enabled = false;
		hud.secondChance = Widget<MyButtonNGUI>(t, "secondChance");
		// The 300 is typed into the text by hand and is the same figure as a single second chance
		// in powerUpPrices; changing that price does not change this label.
		hud.buyLabel = Label(hud.secondChance.transform, "buyLabel", "Second chance: 300 coins");
		hud.useLabel = Label(hud.secondChance.transform, "useLabel", "Use second chance");
		// quickBuy is a bare object with no component; it serves only as the parent of the
		// quick-buy buttons.
		Transform quickBuy = Child(t, "quickBuy").transform;
		hud.buyHP = Widget<MyButtonNGUI>(quickBuy, "buyHP");
		hud.buyCoinMultiplier = Widget<MyButtonNGUI>(quickBuy, "buyCoinMultiplier");
		hud.buyMagnet = Widget<MyButtonNGUI>(quickBuy, "buyMagnet");
		hud.tapLabel = Widget<UISprite>(quickBuy, "tapLabel");
		hud.leftButton = Widget<MyButtonNGUI>(t, "leftButton");
		hud.rightButton = Widget<MyButtonNGUI>(t, "rightButton");
		hud.pause = Widget<MyButtonNGUI>(t, "pause");
		// slots and roller are bare objects, and roller is a child of slots.
		hud.slots = Child(t, "slots");
		hud.roller = Child(hud.slots.transform, "roller");
		hud.bonusLabel = Label(t, "bonusLabel", "");
		hud.coins = Label(t, "coins", "0");
		hud.distance = Label(t, "distance", "0 m");
		hud.hp = Label(t, "hp", "100");
	}

	/// <summary>
	/// ANDROID_BASE: ads, billing, Tapjoy, Heyzap (with the distance leaderboard) and sign-in.
	/// </summary>
	static void BuildAndroidBase()
	{
		// Each service is a bare object with one component, and none of its fields are set here.
		new GameObject("AdsManager").AddComponent<AdsManager>();
		new GameObject("BillingManager").AddComponent<BillingManager>();
		new GameObject("TapJoyController").AddComponent<TapJoyController>();
		new GameObject("GameCenter").AddComponent<GameCenter>();

		// The mapping is a serialized private field, filled as Unity fills it from the scene.
		HeyZap heyZap = new GameObject("HeyZap").AddComponent<HeyZap>();
		// The nested type is looked up by name with NonPublic binding. If it is renamed, this
		// returns null and CreateInstance throws at run time. CreateInstance also needs a
		// parameterless constructor.
		Type mappingType = typeof(HeyZap).GetNestedType("LeaderboardMapping", BindingFlags.NonPublic);
		object distance = Activator.CreateInstance(mappingType);
		// GetField without binding flags finds only public fields, so leaderboardName and
		// leaderboardId must stay public on the nested type.
		mappingType.GetField("leaderboardName").SetValue(distance, "distance");
		mappingType.GetField("leaderboardId").SetValue(distance, "leaderboard_distance");
		// The private list is read from the new component and the mapping is added to it in place.
		// The component must already have created the list, because a null value here throws on
		// Add.
		IList mappings = (IList)typeof(HeyZap).GetField("leaderboardsMapping", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(heyZap);
		mappings.Add(distance);
	}

	static GameObject Child(Transform parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		return go;
	}

	static T Widget<T>(Transform parent, string name) where T : Component
	{
		// Every widget gets a new child object of its own, so two calls with the same parent and
		// name make two objects.
		return Child(parent, name).AddComponent<T>();
	}

	static UILabel Label(Transform parent, string name, string text)
	{
		UILabel label = Widget<UILabel>(parent, name);
		label.text = text;
		return label;
	}

	/// <summary>
	/// Fills a button array with buttons named by the array and index (e.g. "upgrades3").
	/// </summary>
	static void Buttons(Transform parent, string name, MyButtonNGUI[] buttons)
	{
		// A null array throws here and an empty one makes no buttons; the names run from name0 up
		// to the array's length minus one.
		for (int i = 0; i < buttons.Length; i++)
			buttons[i] = Widget<MyButtonNGUI>(parent, name + i);
	}

	/// <summary>
	/// An NGUI button that sends its own name as a message to the target.
	/// </summary>
	static void Message(Transform parent, string name, GameObject target)
	{
		UIButtonMessage message = Widget<UIButtonMessage>(parent, name);
		message.target = target;
		message.functionName = name;
	}
}
