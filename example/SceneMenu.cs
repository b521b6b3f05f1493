// The scene's menu part: game data, HUD, tutorial overlay, menu stage and shop (scene.md 1-4, 7).
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public static partial class Scene
{
	/// <summary>
	/// Button lambdas read these fields when clicked, so a handler may name a script built later,
	/// as the HUD's CoinsPlus does with shopStage from BuildShop.
	/// </summary>
	static AudioSfxScript audioSfx;
	static AdStageScript adStage;
	static IapStageScript iapStage;
	static OptionsUiScript optionsUi;
	static TutorialStageScript tutStage;
	static MenuStageScript menuStageScript;
	static MenuUiScript menuUi;
	static LotteryUiScript lotteryUi;
	static AbilityUiScript abilityUi;
	static LevelSelectUiScript levelSelectUi;
	static PetScript menuPet;
	static ShopStageScript shopStage;
	static ShopScript shopScript;
	static TextMeshProUGUI hudCoinsText;

	// 1. the first object: saved data, audio, ads, store, lives
	static void BuildGameData ()
	{
		// Music parents its sources to GameData, so GameData has to be assigned before the two
		// Music calls.
		GameData = Obj ("GameData");
		Add<GameDataScript> (GameData);
		audioSfx = Add<AudioSfxScript> (GameData);
		adStage = Add<AdStageScript> (GameData);
		iapStage = Add<IapStageScript> (GameData);
		Add<HeartManagerScript> (GameData);

		// Both music sources loop, while the sfx source is made without a clip.
		audioSfx.menuMusic = Music ("menuMusic", "Audio/MenuMusic");
		audioSfx.level1Music = Music ("level1Music", "Audio/Level1Music");
		audioSfx.sfxSource = Add<AudioSource> (Obj ("sfxSource", GameData));
		audioSfx.cardUnlockClip = Resources.Load<AudioClip> ("Audio/CardUnlock");
		audioSfx.cardUnlockCommonClip = Resources.Load<AudioClip> ("Audio/CardUnlockCommon");
		audioSfx.cardUnlockRareClip = Resources.Load<AudioClip> ("Audio/CardUnlockRare");
	}

	/// <summary>
	/// Resources.Load returns null when no asset sits at the path, which leaves the source without
	/// a clip.
	/// </summary>
	static AudioSource Music (string name, string clip)
	{
		var source = Add<AudioSource> (Obj (name, GameData));
		source.clip = Resources.Load<AudioClip> (clip);
		source.loop = true;
		return source;
	}

	// 2. the HUD: nav bar (child 0), coins, hearts, options overlay
	static void BuildHud ()
	{
		Hud = Obj ("Hud");
		var hud = Add<HudStageScript> (Hud);
		var navbar = Obj ("navbar", Hud);
		// The options button sits on the navbar but opens the overlay built at the end of this
		// method.
		Btn ("Options", navbar, () => optionsUi.OpenOverlay ());

		var coins = Obj ("coinsDisplayGO", Hud);
		hudCoinsText = Text ("coinsAmountText", coins);   // child 0
		// The coin and heart plus buttons open the shop with the same mode strings that the shop's
		// own tabs use.
		Btn ("CoinsPlus", coins, () => shopStage.EnableShop ("coinsNoError"));
		Set (hud, "coinsDisplayGO", coins);

		var hearts = Obj ("heartdisplayGO", Hud);
		var timer = Add<HeartTimerScript> (hearts);
		Set (timer, "heartsAmountText", Text ("heartsAmountText", hearts));
		Set (timer, "heartsCountdownText", Text ("heartsCountdownText", hearts));
		Btn ("HeartsPlus", hearts, () => shopStage.EnableShop ("hearts"));
		Set (hud, "heartdisplayGO", hearts);

		var options = Obj ("OptionsUi", Hud);
		var o = optionsUi = Add<OptionsUiScript> (options);
		o.audioScript = audioSfx;
		// The overlay starts hidden, and each music and sound button calls its own handler.
		var overlay = o.Overlay = Obj ("Overlay", options, false);
		o.MusicOnBtnGo = Btn ("MusicOnBtnGo", overlay, () => optionsUi.MusicOnPressed ());
		o.MusicOffBtnGo = Btn ("MusicOffBtnGo", overlay, () => optionsUi.MusicOffPressed ());
		o.SoundOnBtnGo = Btn ("SoundOnBtnGo", overlay, () => optionsUi.SoundOnPressed ());
		o.SoundOffBtnGo = Btn ("SoundOffBtnGo", overlay, () => optionsUi.SoundOffPressed ());
		// Restore goes straight to iapStage rather than through the options script.
		o.RestoreBtnGo = Btn ("RestoreBtnGo", overlay, () => iapStage.RestorePurchases ());
		Btn ("OptionsClose", overlay, () => optionsUi.CloseOverlay ());
	}

	// 3. the onboarding overlay (cross-stage fields in LinkMenu)
	static void BuildTutorial ()
	{
		Tutorial = Obj ("Tutorial");
		var t = tutStage = Add<TutorialStageScript> (Tutorial);
		var content = t.tutContent = Obj ("tutContent", Tutorial);
		// The darkening and blocking layers both advance the tutorial when clicked, and both start
		// hidden like the step buttons.
		t.darkenObject = Btn ("darkenObject", content, () => tutStage.nextTutorial (), false);
		t.blockObject = Btn ("blockObject", content, () => tutStage.nextTutorial (), false);
		t.charAndBubble = Obj ("charAndBubble", content, false);
		var bubble = Obj ("bubble", t.charAndBubble);
		Add<TutorialBubbleScript> (bubble);
		t.tutTextField = Text ("tutTextField", bubble);
		t.swipeTutorial = Obj ("swipeTutorial", content, false);
		t.handTutorial = Obj ("handTutorial", content, false);
		t.tutDuck = Obj ("tutDuck", content, false);
		// Only tut10Button advances with nextTutorial; the other step buttons call their own
		// handlers, and LinkMenu moves each one over its target.
		t.tut10Button = Btn ("tut10Button", content, () => tutStage.nextTutorial (), false);
		t.tut11Button = Btn ("tut11Button", content, () => tutStage.Tut11ButtonPressed (), false);
		t.tut13Button = Btn ("tut13Button", content, () => tutStage.Tut13ButtonPressed (), false);
		t.tut15Button = Btn ("tut15Button", content, () => tutStage.Tut15ButtonPressed (), false);
		t.tut19Button = Btn ("tut19Button", content, () => tutStage.Tut19ButtonPressed (), false);
		t.tut20Button = Btn ("tut20Button", content, () => tutStage.Tut20ButtonPressed (), false);
		t.tut22Button = Btn ("tut22Button", content, () => tutStage.Tut22ButtonPressed (), false);
	}

	// 4. the menu: the four screens, their nav buttons and the models
	static void BuildMenu ()
	{
		MenuStage = Obj ("MenuStage");
		var ms = menuStageScript = Add<MenuStageScript> (MenuStage);
		ms.audioScript = audioSfx;

		var ui = Obj ("MenuUi", MenuStage);
		var m = menuUi = Add<MenuUiScript> (ui);
		var l = lotteryUi = Add<LotteryUiScript> (ui);
		var a = abilityUi = Add<AbilityUiScript> (ui);
		var c = Add<CharacterUiScript> (ui);
		var s = levelSelectUi = Add<LevelSelectUiScript> (ui);
		// the intro clip's event (no script sets an "intro" trigger, and none reads menuAnimFinished)
		Add<Animator> (ui).AddClipEvent ("intro", 1f, "StartAnimsDone");

		// Both scripts hold the same text object, so an update from either shows in the HUD.
		m.coinsText = hudCoinsText;   // the menu's coin count is the HUD's
		var nav = Obj ("navButtons", ui);
		// The four nav buttons sit 2.2 apart, at x -3.3, -1.1, 1.1 and 3.3, symmetric about 0.
		m.lLottery = NavButton ("lLottery", nav, -3.3f, () => menuUi.lLotteryPressed ());
		m.lPet = NavButton ("lPet", nav, -1.1f, () => menuUi.lPetPressed ());
		m.lChar = NavButton ("lChar", nav, 1.1f, () => menuUi.lCharPressed ());
		m.lPlay = NavButton ("lPlay", nav, 3.3f, () => menuUi.lPlayPressed ());

		// the screens sit 855 units apart; the row starts on the character screen
		var screens = m.ScreensRoot = Obj ("ScreensRoot", ui);
		// From left to right: lottery, pet, character, play, the same order as the nav buttons.
		var lotteryScreen = MenuScreen (screens, "lotteryScreen", -1710);
		var petScreen = MenuScreen (screens, "petScreen", -855);
		var charScreen = MenuScreen (screens, "charScreen", 0);
		var playScreen = MenuScreen (screens, "playScreen", 855);

		// the models follow in world x
		var models = m.modelsRoot = Obj ("modelsRoot", MenuStage);
		m.playerRotRoot = Obj ("playerRotRoot", models);
		m.petRotRoot = Obj ("petRotRoot", models);
		m.cardPackRotRoot = Obj ("cardPackRotRoot", models);
		// rotateObject starts as the character's root.
		m.rotateObject = m.playerRotRoot;
		ms.playerTrans = Obj ("playerTrans", m.playerRotRoot);

		var pet = Obj ("pet", m.petRotRoot);
		Add<SpriteRenderer> (pet);
		// The single menu pet is shared by the lottery and pet screens, and it gets its prefabs in
		// LinkMenu.
		menuPet = Add<PetScript> (pet);

		// lottery screen
		l.cardPackCost = 200;
		l.petScript = menuPet;
		l.audioScript = audioSfx;
		// Btn returns the GameObject, so the Button component is fetched for the field; a card
		// pack costs 200.
		l.buyPackButton = Btn ("buyPackButton", lotteryScreen, () => lotteryUi.TryUnpack ()).GetComponent<Button> ();
		Text ("packPriceText", l.buyPackButton.gameObject);   // child 0
		Obj ("new", l.buyPackButton.gameObject, false);       // child 1
		l.dailyBtnGo = Btn ("dailyBtnGo", lotteryScreen, () => lotteryUi.Unpack (), false);
		Btn ("BuyCoins", lotteryScreen, () => menuUi.TryBuyCoins ());
		Btn ("FreeCoins", lotteryScreen, () => adStage.ShowRewardedVideo ());

		var pack = l.cardPack = Obj ("cardPack", m.cardPackRotRoot);
		var packAnim = Add<Animator> (pack);
		// On the unpack clip, RevealCard is registered at 1 and HidePack at 1.2, so the card is
		// revealed before the pack hides.
		packAnim.AddClipEvent ("unpack", 1f, "RevealCard");
		packAnim.AddClipEvent ("unpack", 1.2f, "HidePack");
		Add<CardPackScript> (pack).lotteryScript = l;
		var card = l.card = Obj ("card", m.cardPackRotRoot);
		Add<Animator> (card);
		l.cardMesh = Obj ("cardMesh", card);
		Add<MeshRenderer> (l.cardMesh);
		l.clothAndPetImage = Obj ("clothAndPetImage", card);
		Add<SpriteRenderer> (l.clothAndPetImage);
		l.coinsText = Add<TextMeshPro> (Obj ("cardCoinsText", card));
		l.rarityText = Add<TextMeshPro> (Obj ("rarityText", card));
		// The flash sits under cardPackRotRoot, beside the pack and card rather than inside
		// either.
		l.flashParticle = Obj ("flashParticle", m.cardPackRotRoot, false);
		Add<ParticleSystem> (l.flashParticle);

		// pet screen
		a.petscript = menuPet;
		a.buttonAbility01 = AbilityButton ("buttonAbility01", petScreen);
		a.buttonAbility02 = AbilityButton ("buttonAbility02", petScreen);
		a.buttonAbility03 = AbilityButton ("buttonAbility03", petScreen);
		a.buttonAbility04 = AbilityButton ("buttonAbility04", petScreen);
		// LinkMenu places tut15Button over this button.
		a.upgadeButton = Btn ("upgadeButton", petScreen, () => abilityUi.TryUpgradePet ()).GetComponent<Button> ();
		a.upgradePriceText = Text ("upgradePriceText", a.upgadeButton.gameObject);
		a.newUpgradeIndicator = Obj ("newUpgradeIndicator", a.upgadeButton.gameObject, false);
		a.petLevelText = Text ("petLevelText", petScreen);
		a.petDescritionText = Text ("petDescritionText", petScreen);
		a.abilityConnectorBar = Add<Image> (Obj ("abilityConnectorBar", petScreen));
		// petBuyButton stays a GameObject, and its text is its child.
		a.petBuyButton = Btn ("petBuyButton", petScreen, () => abilityUi.TryBuyPet (), false);
		a.buyButtonText = Text ("buyButtonText", a.petBuyButton);
		a.newPetIndicator = Obj ("newPetIndicator", petScreen, false);
		Btn ("PetNext", petScreen, () => menuPet.NextSkin ());
		Btn ("PetPrevious", petScreen, () => menuPet.PreviousSkin ());

		// character screen: the clothing tabs (child 0: "new" marker)
		c.hatsButton = Tab ("hatsButton", charScreen);
		c.headsButton = Tab ("headsButton", charScreen);
		c.bodiesButton = Tab ("bodiesButton", charScreen);
		c.trousersButton = Tab ("trousersButton", charScreen);
		// Customize disables the nav buttons and CustomizeDone enables them again.
		Btn ("Customize", charScreen, () => menuUi.DisableNavButtons ());
		Btn ("CustomizeDone", charScreen, () => menuUi.EnableNavButtons ());

		// play screen
		s.menuScript = m;
		s.levelImage = Obj ("levelImage", playScreen);
		Add<Image> (s.levelImage);
		s.difficultyImage = Add<Image> (Obj ("difficultyImage", playScreen));
		s.playButtonGo = Btn ("PlayButton", playScreen, () => menuStageScript.startGame ());
		s.LevelText = Text ("LevelText", playScreen);
		s.LevelUnlockText = Text ("LevelUnlockText", playScreen, false);
		s.HighScoreText = Text ("HighScoreText", s.levelImage);   // story mode hides it with the field
		Set (s, "storyImageGo", Obj ("storyImageGo", playScreen, false));
		Set (s, "modeText", Text ("modeText", playScreen));
		// Both platform groups are built hidden, each with Leaderboards and Achievements buttons.
		s.androidGSButtonsGo = ServiceButtons ("androidGSButtonsGo", playScreen);
		s.iOSGSButtonsGo = ServiceButtons ("iOSGSButtonsGo", playScreen);
		Btn ("PreviousLevel", playScreen, () => levelSelectUi.PreviousLevel ());
		Btn ("NextLevel", playScreen, () => levelSelectUi.NextLevel ());

		// the models sit 22 apart, the character first (children keep their world place when
		// parented, so the roots move once their children are in)
		m.petRotRoot.transform.localPosition = new Vector3 (-22f, 0, 0);
		m.cardPackRotRoot.transform.localPosition = new Vector3 (-44f, 0, 0);
		// With the roots at local x 0, -22 and -44 and modelsRoot moved to 1.32, the character
		// root ends at world x 1.32, the pet root at -20.68 and the card pack root at -42.68.
		models.transform.position = new Vector3 (1.32f, 0, 0);

		// the ducks that fall behind the menu and come back from the top
		var ducks = Obj ("menuDucks", MenuStage);
		for (int i = 1; i <= 3; i++) {
			var duck = Obj ("menuDuck" + i, ducks);
			// The ducks start at y 10, 18 and 26 for i = 1, 2 and 3.
			duck.transform.position = new Vector3 (0, 10f + 8f * (i - 1), 0);
			Add<MenuDuckScript> (duck);
			var body = Add<Rigidbody2D> (duck);
			// A gravity scale of 0.1 gives a slow fall.
			body.gravityScale = 0.1f;
			body.drag = 0.3f;   // MenuDuckScript only moves them up: the drag keeps their speed from growing
		}
	}

	static Button NavButton (string name, GameObject parent, float x, UnityEngine.Events.UnityAction onClick)
	{
		var go = Btn (name, parent, onClick);
		// Every nav button is placed at world y -8.5, so only x differs between them.
		go.transform.position = new Vector3 (x, -8.5f, 0);
		Obj ("new", go, false);   // child 0
		return go.GetComponent<Button> ();
	}

	static GameObject MenuScreen (GameObject root, string name, float x)
	{
		var go = Obj (name, root);
		// The x offset goes into anchoredPosition, so the screens are placed relative to their
		// anchors inside ScreensRoot.
		go.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (x, 0);
		return go;
	}

	static Button AbilityButton (string name, GameObject parent)
	{
		var go = Obj (name, parent);
		// The cooldown text is made first, so it is child 0 of the button.
		Text ("cooldownText", go);
		return Add<Button> (go);
	}

	static GameObject Tab (string name, GameObject parent)
	{
		var go = Obj (name, parent);
		Obj ("new", go, false);
		return go;
	}

	static GameObject ServiceButtons (string name, GameObject parent)
	{
		// The group is built hidden.
		var go = Obj (name, parent, false);
		Btn ("Leaderboards", go, () => levelSelectUi.LeaderboardsPressed ());
		Btn ("Achievements", go, () => levelSelectUi.AchievementsPressed ());
		return go;
	}

	// 7. the shop: its canvas opens on demand
	static void BuildShop ()
	{
		ShopStage = Obj ("ShopStage");
		shopStage = Add<ShopStageScript> (ShopStage);
		// The canvas starts hidden, and ShopStageScript gets it as ShopCanvas.
		var canvas = Obj ("ShopCanvas", ShopStage, false);
		var s = shopScript = Add<ShopScript> (canvas);
		Set (shopStage, "ShopCanvas", canvas);

		Set (s, "shopTypeText", Text ("shopTypeText", canvas));
		var stand = Obj ("shopStandGO", canvas);
		Set (s, "shopStandGO", stand);
		var hearts = Obj ("heartShopGO", stand);
		var coins = Obj ("coinShopGO", stand);
		var cans = Obj ("canShopGO", stand);
		Set (s, "heartShopGO", hearts);
		Set (s, "coinShopGO", coins);
		Set (s, "canShopGO", cans);
		// ShopButton hands Set the Button component, while the tab buttons below hand over the
		// GameObject that Btn returns.
		Set (s, "HeartBuyBtn", ShopButton ("HeartBuyBtn", hearts, () => shopScript.buyHeart ()));
		Btn ("Coins1", coins, () => shopScript.TryBuyCoins1 ());
		Btn ("Coins2", coins, () => shopScript.TryBuyCoins2 ());
		Btn ("Coins3", coins, () => shopScript.TryBuyCoins3 ());
		Set (s, "Can1BuyBtn", ShopButton ("Can1BuyBtn", cans, () => shopScript.buyCan1 ()));
		Set (s, "Can2BuyBtn", ShopButton ("Can2BuyBtn", cans, () => shopScript.buyCan2 ()));
		Set (s, "Can3BuyBtn", ShopButton ("Can3BuyBtn", cans, () => shopScript.buyCan3 ()));

		Set (s, "HeartsButtonGO", Btn ("HeartsButtonGO", canvas, () => shopScript.InitShop ("hearts")));
		Set (s, "CoinsButtonGO", Btn ("CoinsButtonGO", canvas, () => shopScript.InitShop ("coinsNoError")));
		// The can tab opens with "food", and the coins tab with "coinsNoError", as the HUD's
		// CoinsPlus does.
		Set (s, "CanButtonGO", Btn ("CanButtonGO", canvas, () => shopScript.InitShop ("food")));
		Set (s, "CloseShopBtn", ShopButton ("CloseShopBtn", canvas, () => shopScript.CloseShop ()));
	}

	static Button ShopButton (string name, GameObject parent, UnityEngine.Events.UnityAction onClick)
	{
		return Btn (name, parent, onClick).GetComponent<Button> ();
	}

	// the menu scripts' fields that point into other stages
	static void LinkMenu ()
	{
		// LinkMenu reads objects from BuildTutorial, BuildMenu, BuildGame and BuildPrefabs, so it
		// has to run after all of them.
		var t = tutStage;
		t.gameStage = GameStage;
		t.menuStage = MenuStage;
		// "Player" is the name BuildGame gives the player object.
		t.playerScript = Named ("Player").GetComponent<Player> ();
		t.gameplayScript = gameMaster;
		t.abilityManager = abilityMgr;
		t.lotteryScript = lotteryUi;
		t.menuScript = menuUi;
		t.abilityScript = abilityUi;
		// the hand lands on the button each step points at
		Over (t.tut10Button, arcadeEnd.homeBtnGo);
		Over (t.tut11Button, lotteryUi.buyPackButton.gameObject);
		Over (t.tut13Button, menuUi.lPet.gameObject);
		Over (t.tut15Button, abilityUi.upgadeButton.gameObject);
		Over (t.tut19Button, menuUi.lPlay.gameObject);
		Over (t.tut20Button, levelSelectUi.playButtonGo);
		// AbilityScripts[0] is the Catch button, first in BuildGame's kinds list.
		Over (t.tut22Button, abilityMgr.AbilityScripts[0].gameObject);

		lotteryUi.tutScript = t;
		menuStageScript.gamestage = GameStage;
		menuStageScript.mapStage = MapStage;
		// The menu pet gets the same snowball and fart prefabs as the game's pet.
		Set (menuPet, "snowballPrefab", snowballPrefab);
		Set (menuPet, "fartPrefab", fartPrefab);
	}

	static void Over (GameObject button, GameObject target)
	{
		// Only the world position is copied; rotation and scale stay the button's own.
		button.transform.position = target.transform.position;
	}
}
