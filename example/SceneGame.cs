// The scene's game part: the prefabs, the game stage and the story map stage (scene.md 5, 6, Prefabs).
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public static partial class Scene
{
	// the crate line and its lanes (GameplayMasterScript's ammo spawn points)
	const float LaneY = -6.92f;
	/// <summary>
	/// Four x positions symmetric about 0 on the line at LaneY; the player starts on Lanes[1]
	/// (-1.23) and the pet on Lanes[2] (1.23).
	/// </summary>
	static readonly float[] Lanes = { -3.46f, -1.23f, 1.23f, 3.46f };

	/// <summary>
	/// Filled by BuildPrefabs and read by BuildGame, GLinkDuck and LinkMenu, so BuildPrefabs has to
	/// run before them; until it does, these are null.
	/// </summary>
	static GameObject duckPrefab, flyDuckPrefab, cratePrefab, sweetPrefab, snowballPrefab, snowPfxPrefab,
		coinPrefab, scoreTextPrefab, fartPrefab, starPfxPrefab;

	// the prefabs: templates under an inactive root that is never loaded
	static void BuildPrefabs ()
	{
		Prefabs = Obj ("Prefabs", null, false);

		starPfxPrefab = Obj ("StarPfxPrefab", Prefabs);

		snowPfxPrefab = Obj ("snowPfxPrefab", Prefabs);
		Add<SnowPfxScript> (snowPfxPrefab);
		Add<ParticleSystem> (snowPfxPrefab).duration = 1f;   // brings its renderer (OnBecameVisible)

		snowballPrefab = Obj ("snowball", Prefabs);
		snowballPrefab.tag = "Snowball";
		Add<SnowballScript> (snowballPrefab).snowPfxPrefab = snowPfxPrefab;
		// A gravity scale of 0 keeps the snowball from being pulled down, and its circle of radius
		// 0.3 is solid rather than a trigger.
		GBody (snowballPrefab, 0f);
		Add<CircleCollider2D> (snowballPrefab).radius = 0.3f;

		coinPrefab = Obj ("coin", Prefabs);
		coinPrefab.tag = "Coin";
		Add<CoinScript> (coinPrefab);
		// The coin falls with gravity scale 1.
		GBody (coinPrefab, 1f);
		// GTrigger takes a diameter, so 0.3 gives a trigger circle of radius 0.15.
		GTrigger (Add<CircleCollider2D> (coinPrefab), 0.3f);

		// floating score text: the child removes its parent after a second
		scoreTextPrefab = Obj ("scoreTextPrefab", Prefabs);
		// The label is the only child of scoreTextPrefab and carries both the script and the text.
		var scoreChild = Obj ("scoreTextLabel", scoreTextPrefab);
		Add<LocalScoreTextScript> (scoreChild);
		Add<TextMeshPro> (scoreChild);

		duckPrefab = Obj ("startDuck", Prefabs);
		duckPrefab.tag = "Duck";
		Add<DuckScript> (duckPrefab);
		GBody (duckPrefab, 1f);
		Add<CircleCollider2D> (duckPrefab).radius = 1f;   // reaches the middle lanes from the spawn x 0

		flyDuckPrefab = Obj ("flyModeDuck", Prefabs);
		flyDuckPrefab.tag = "Duck";
		Add<DuckScriptFreeMode> (flyDuckPrefab).bounceSpeed = 11f;
		GBody (flyDuckPrefab, 1f);
		Add<CircleCollider2D> (flyDuckPrefab).radius = 1f;

		// Both duck kinds get the same coin and score-text prefabs. The field names go in as
		// strings, so the compiler does not catch a renamed field.
		GLinkDuck (duckPrefab.GetComponent<DuckScript> ());
		GLinkDuck (flyDuckPrefab.GetComponent<DuckScriptFreeMode> ());

		cratePrefab = Obj ("ammoCratePrefab", Prefabs);
		cratePrefab.tag = "Ammo";
		Add<AmmoCrateScript> (cratePrefab);
		// The crate gets no Rigidbody2D here, only a 0.8 by 0.8 trigger box.
		GTrigger (Add<BoxCollider2D> (cratePrefab), 0.8f);

		sweetPrefab = Obj ("sweet", Prefabs);
		sweetPrefab.tag = "Sweet";
		Add<SweetsScript> (sweetPrefab).StarPfxPrefab = starPfxPrefab;
		// The sweet's trigger circle has radius 0.2.
		GTrigger (Add<CircleCollider2D> (sweetPrefab), 0.4f);

		fartPrefab = Obj ("fart", Prefabs);
		fartPrefab.tag = "Fart";
		GBody (fartPrefab, 0f);   // the pet sends it rising
		// A diameter of 1 gives the fart a trigger radius of 0.5.
		GTrigger (Add<CircleCollider2D> (fartPrefab), 1f);
	}

	// the coin and score text a hit duck drops
	static void GLinkDuck (MonoBehaviour duck)
	{
		Set (duck, "coinPrefab", coinPrefab);
		Set (duck, "scoreTextPrefab", scoreTextPrefab);
	}

	/// <summary>
	/// Kept static so the button lambdas, LinkGame and LinkMenu can reach these scripts after
	/// BuildGame has returned.
	/// </summary>
	static GameplayMasterScript gameMaster;
	static AbilityManagerScript abilityMgr;
	static EndScreenScript arcadeEnd;

	// the game stage: one round of the arcade or story game
	static void BuildGame ()
	{
		GameStage = Obj ("GameStage", null, false);
		var g = gameMaster = Add<GameplayMasterScript> (GameStage);

		// the field: floor, borders, lane line
		var floor = Obj ("Floor", GameStage);
		floor.tag = "Floor";
		// The floor's box is 1 high and centred at LaneY - 1 = -7.92, so it spans -8.42 to -7.42
		// and its top lies half a unit under the lane line.
		floor.transform.position = new Vector3 (0, LaneY - 1f, 0);
		GBox (floor, 12f, 1f);
		var top = Obj ("TopBorder", GameStage);
		top.tag = "BorderCollision";
		top.transform.position = new Vector3 (0, 9.5f, 0);
		GBox (top, 12f, 1f);
		// The side borders sit at x -5.2 and 5.2 and are one unit wide, so their inner faces at
		// ±4.7 lie outside the outer lanes at ±3.46. The 12-wide top and floor reach x ±6, past
		// both borders.
		foreach (var side in new[] { -1, 1 }) {
			var border = Obj (side < 0 ? "LeftBorder" : "RightBorder", GameStage);
			border.tag = "BorderCollision";
			border.transform.position = new Vector3 (side * 5.2f, 0, 0);
			GBox (border, 1f, 20f);
		}

		// Only level0Assets is built active; the other two level sets start hidden.
		g.level0Assets = Obj ("level0Assets", GameStage);
		g.level1Assets = Obj ("level1Assets", GameStage, false);
		g.level2Assets = Obj ("level2Assets", GameStage, false);

		var swipe = Add<swipeDetection> (Obj ("swipeDetection", GameStage));
		// Main's swipe command moves 300 from the screen centre, three times this minimum.
		swipe.minDist = 100f;

		var player = Obj ("Player", GameStage);
		player.tag = "Player";
		player.transform.position = new Vector3 (Lanes[1], LaneY, 0);
		var playerScript = Add<Player> (player);
		Set (playerScript, "snowballPrefab", snowballPrefab);
		GBox (player, 1f, 1.5f);

		var pet = Obj ("pet", GameStage);
		pet.tag = "Pet";
		pet.transform.position = new Vector3 (Lanes[2], LaneY, 0);
		var petScript = Add<PetScript> (pet);
		Add<SpriteRenderer> (pet);   // shows the skin
		Set (petScript, "fartPrefab", fartPrefab);
		Set (petScript, "snowballPrefab", snowballPrefab);
		GBox (pet, 1f, 1f);

		g.player = player;
		g.pet = pet;
		g.gameStage = GameStage;
		g.startDuck = duckPrefab;
		g.flyModeDuck = flyDuckPrefab;
		g.ammoCratePrefab = cratePrefab;
		Set (g, "sweet", sweetPrefab);
		Set (g, "StarPfxPrefab", starPfxPrefab);

		// world texts and the ammo tube
		g.scoreTextMesh = Add<TextMeshPro> (Obj ("scoreTextMesh", GameStage));
		// The low-ammo and ammo texts start hidden, while the score text starts shown.
		g.lowAmmoText = Add<TextMeshPro> (Obj ("lowAmmoText", GameStage, false));
		Set (g, "ammoTextAcc", Add<TextMeshPro> (Obj ("ammoTextAcc", GameStage, false)));
		g.ammoTubeLeftSprite = Obj ("ammoTubeLeftSprite", GameStage);
		Add<SpriteRenderer> (g.ammoTubeLeftSprite);
		// The ammo bar is a child of the left tube sprite, with a maximum height of 1.
		Add<AmmoBarScript> (Obj ("ammoBar", g.ammoTubeLeftSprite)).maxHeight = 1f;

		// the in-game canvas
		var canvas = g.ingameCanvas = Obj ("ingameCanvas", GameStage);
		// Each lambda reads the static gameMaster when clicked, not when built.
		g.pauseButtonGo = Btn ("pauseButtonGo", canvas, () => gameMaster.PausePressed ());
		g.coinsText = Text ("coinsText", Obj ("coinsDisplayGo", canvas));
		Set (g, "timerTextTimed", Text ("timerTextTimed", Obj ("timerPanel", canvas, false)));
		Set (g, "ducksCountTextFly", Text ("ducksCountTextFly", Obj ("ducksCountPanel", canvas, false)));
		Set (g, "starCountTextScore", Text ("starCountTextScore", Obj ("starCountPanel", canvas, false)));
		Set (g, "sweetCountTextScore", Text ("sweetCountTextScore", Obj ("sweetCountPanel", canvas, false)));
		Set (g, "coinsCountTextScore", Text ("coinsCountTextScore", Obj ("coinsCountPanel", canvas, false)));
		Set (g, "levelCheckmark", Obj ("levelCheckmark", canvas, false));
		Set (g, "foodDisplayGo", Obj ("foodDisplayGo", canvas, false));

		// the star bar of story rounds
		var bar = Obj ("starBar", canvas, false);
		// The bar sits at y 880, and -300 + 200 * i places the stars at x -100, 100 and 300 for i
		// = 1, 2 and 3.
		bar.transform.position = new Vector3 (0, 880f, 0);
		// The back is 600 wide and 40 high; the fill gets no size of its own here.
		var back = Obj ("starBarBackGO", bar);
		((RectTransform)back.transform).sizeDelta = new Vector2 (600f, 40f);
		var fill = Obj ("starBarFillGO", bar);
		Set (g, "starBar", bar);
		Set (g, "starBarBackGO", back);
		Set (g, "starBarFillGO", fill);
		Set (g, "starbarFillImage", Add<Image> (fill));
		for (int i = 1; i <= 3; i++) {
			var star = Obj ("Star" + i, bar);
			star.transform.position = new Vector3 (-300f + 200f * i, 880f, 0);   // initStoryLevel places them by score
			Obj ("0", star);          // the empty star
			Obj ("1", star, false);   // the earned star
			Obj ("2", star, false);   // the star that pops
			// The star objects reach the script as the fields Star1, Star2 and Star3.
			Set (g, "Star" + i, star);
		}

		// the abilities: one button per ability, in the manager's order
		abilityMgr = Add<AbilityManagerScript> (Obj ("abilityManager", canvas));
		// AbilityScripts[i] gets kinds[i], so index 0 is Catch, the button that LinkMenu places
		// tut22Button over.
		var kinds = new[] { PetScript.PetBehaviors.Catch, PetScript.PetBehaviors.Collect, PetScript.PetBehaviors.Fart, PetScript.PetBehaviors.Shoot };
		abilityMgr.AbilityScripts = new AbilityScript[kinds.Length];
		for (int i = 0; i < kinds.Length; i++) {
			// kind is declared inside the loop body, so each button's lambda captures its own
			// name; capturing i instead would give every lambda the loop's final value, 4.
			string kind = kinds[i].ToString ();
			var button = Btn (kind, abilityMgr.gameObject, () => abilityMgr.setAbility (kind));
			var a = abilityMgr.AbilityScripts[i] = Add<AbilityScript> (button);
			a.ability = kinds[i];
			a.petScript = petScript;
			// Every ability costs 1.
			a.price = 1;
			a.abilityImage = Add<Image> (Obj ("abilityImage", button));
			a.borderImage = Obj ("borderImage", button, false);
			a.abilityActiveImage = Obj ("abilityActiveImage", button, false);
			Add<Image> (a.abilityActiveImage);
			// Text returns a text component, and only its GameObject is stored.
			a.abiltyTimerGo = Text ("abiltyTimerGo", button, false).gameObject;
			Set (a, "canPriceGo", Obj ("canPriceGo", button, false));
		}

		// the pause overlay
		g.pauseOverlay = Obj ("pauseOverlay", GameStage, false);
		Btn ("Resume", g.pauseOverlay, () => gameMaster.ClosePause ());
		Btn ("PauseHome", g.pauseOverlay, () => gameMaster.homePressed ());
		Btn ("PauseReplay", g.pauseOverlay, () => gameMaster.ReplayPressed ());

		// the arcade results screen
		var end = g.endscreenoverlay = Obj ("endscreenoverlay", GameStage, false);
		var e = arcadeEnd = Add<EndScreenScript> (end);
		e.gameplayScript = g;
		e.gamestage = GameStage;
		e.scoreText = Text ("scoreText", end);
		e.coinsText = Text ("coinsText", end);
		// One text object serves as both the end screen's newhighscoreText and gameMaster's
		// newHighScoreText.
		e.newhighscoreText = g.newHighScoreText = Text ("newHighScoreText", end, false);
		e.ScreenshotGo = Obj ("ScreenshotGo", end);
		Add<Image> (e.ScreenshotGo);
		// Both share buttons call the same ShareScreenShot, whatever the platform.
		e.ioSShareButton = Btn ("ioSShareButton", end, () => arcadeEnd.ShareScreenShot ());
		e.androidShareButton = Btn ("androidShareButton", end, () => arcadeEnd.ShareScreenShot ());
		e.homeBtnGo = Btn ("homeBtnGo", end, () => arcadeEnd.ReturnToMainScreen ());
		Obj ("homeBadge", e.homeBtnGo, false);
		// The reward button goes through GameRewardVideo, which reads adStage when clicked.
		e.rewardPromo = Btn ("rewardPromo", end, () => GameRewardVideo ());
		Btn ("Replay", end, () => arcadeEnd.Replay ());

		// the story win screen
		var win = g.endscreenoverlayStory = Obj ("endscreenoverlayStory", GameStage, false);
		var w = Add<EndScreenStoryScript> (win);
		Set (w, "congratsText", Text ("congratsText", win));
		Set (w, "levelText", Text ("levelText", win));
		Set (w, "scoreText", Text ("scoreText", win));
		// Makes star1GO, star2GO and star3GO, all hidden, and sets the fields of those names.
		for (int i = 1; i <= 3; i++)
			Set (w, "star" + i + "GO", Obj ("star" + i + "GO", win, false));
		Set (w, "StarPfxPrefab", starPfxPrefab);
		Set (w, "gameplayscript", g);
		// The win and lose screens each get StoryReplay and StoryHome buttons that call the same
		// gameMaster handlers.
		Btn ("StoryReplay", win, () => gameMaster.ReplayPressed ());
		Btn ("StoryHome", win, () => gameMaster.homePressed ());

		// the story lose screen
		var lose = g.endscreenoverlayStoryLose = Obj ("endscreenoverlayStoryLose", GameStage, false);
		var l = Add<EndScreenStoryScriptLose> (lose);
		Set (l, "loseText", Text ("loseText", lose));
		Set (l, "descriptionText", Text ("descriptionText", lose));
		for (int i = 1; i <= 3; i++)
			Set (l, "star" + i + "GO", Obj ("star" + i + "GO", lose, false));
		Set (l, "gameplayscript", g);
		Set (l, "levelGoalImg", Add<Image> (Obj ("levelGoalImg", lose)));
		Btn ("StoryReplay", lose, () => gameMaster.ReplayPressed ());
		Btn ("StoryHome", lose, () => gameMaster.homePressed ());
	}

	// the rewarded video of the results screen
	static void GameRewardVideo ()
	{
		// adStage is set in BuildGameData, in the menu half of this class.
		adStage.ShowRewardedVideo ();
	}

	static LevelMapScript mapScript;
	static PreLevelOverlayScript preLevelScript;

	// the story map: stones, star locks, the pre-level overlay and the stories
	static void BuildMap ()
	{
		MapStage = Obj ("MapStage", null, false);
		var map = mapScript = Add<LevelMapScript> (MapStage);

		// Stones, locks, the map player and the stone particles all hang under scroll, the object
		// holding the ScrollRect.
		var scroll = Obj ("scrollrect", MapStage);
		Set (map, "scrollrect", Add<ScrollRect> (scroll));
		var playerMap = Obj ("playerMap", scroll);
		Set (map, "playerMap", playerMap);
		Set (map, "stoneParticles", Obj ("stoneParticles", scroll));
		Btn ("MapHome", MapStage, () => mapScript.OnHomePressed ());

		// the pre-level overlay
		var over = Obj ("preLevelOverlayGO", MapStage, false);
		var p = preLevelScript = Add<PreLevelOverlayScript> (over);
		Set (map, "preLevelOverlayGO", over);
		Set (p, "levelText", Text ("levelText", over));
		Set (p, "levelDescription", Text ("levelDescription", over));
		var noPets = Obj ("noPetsGO", over);
		Set (p, "noPetsGO", noPets);
		Set (p, "noPetsText", Text ("noPetsText", noPets));
		var abilities = Obj ("abilitiesGO", over);
		Set (p, "abilitiesGO", abilities);
		var icons = new GameObject[4];
		string[] iconNames = { "CatchIcon", "CollectIcon", "FartIcon", "ShootIcon" };
		for (int i = 0; i < 4; i++)
			icons[i] = Obj (iconNames[i], abilities, false);
		Set (p, "ActiveAbilityIconsGo", icons);
		Set (p, "gameModeImage", Add<Image> (Obj ("gameModeImage", over)));
		p.Star1GO = Obj ("Star1GO", over, false);
		p.Star2GO = Obj ("Star2GO", over, false);
		p.Star3GO = Obj ("Star3GO", over, false);
		Set (p, "cansCountText", Text ("cansCountText", over));
		// PlayPressed runs before menuStageScript.startGame.
		Btn ("PlayLevel", over, () => {
			preLevelScript.PlayPressed ();
			menuStageScript.startGame ();
		});
		Btn ("CloseOverlay", over, () => preLevelScript.OnClosePressed ());

		// the 60 stones along the path, bottom to top (map units: the scroll math reads y 300..6724)
		for (int n = 1; n <= 60; n++) {
			var stone = Obj ("Stone" + n, scroll);
			// Odd levels sit at x -150 and even levels at 150. StoneY puts level 1 at y 150 and
			// level 60 at 150 + 110 * 59 = 6640.
			stone.transform.position = new Vector3 (n % 2 == 0 ? 150f : -150f, StoneY (n), 0);
			var s = Add<LevelStoneScript> (stone);
			s.levelNumber = n;
			// The child indices noted here follow the order of the Obj and Text calls, so making
			// an object earlier shifts every index after it.
			Set (s, "activeImageGO", Obj ("activeImageGO", stone));               // child 0
			Set (s, "inActiveImageGO", Obj ("inActiveImageGO", stone, false));    // child 1
			Set (s, "Star1GO", Obj ("Star1GO", stone, false));                    // child 2
			Set (s, "Star2GO", Obj ("Star2GO", stone, false));                    // child 3
			Set (s, "Star3GO", Obj ("Star3GO", stone, false));                    // child 4
			Set (s, "levelText", Text ("levelText", stone));                      // child 5
			// child 6: the stone's button, shown only once the level is unlocked
			Add<Button> (Obj ("Level" + n, stone)).onClick.AddListener (s.LevelPressed);
			// Every stone shares the one overlay and the one map script, while each stone's button
			// calls its own script's LevelPressed.
			Set (s, "preLevelOverlayGO", over);
			Set (s, "mapStageScript", map);
		}

		// the star locks before levels 11, 21, 31, 41, 51
		for (int i = 1; i <= 5; i++) {
			var lockGo = Obj ("Lock" + i + "Go", scroll);
			// StoneY of 10 * i + 0.5 puts each lock halfway between stones: for i = 1 that is 150
			// + 110 * 9.5 = 1195, between stone 10 at 1140 and stone 11 at 1250.
			lockGo.transform.position = new Vector3 (0, StoneY (10 * i + 0.5f), 0);
			Text ("starsText", Obj ("0", lockGo));   // the star count
			Obj ("1", lockGo);                       // the swinging lock
			Set (map, "Lock" + i + "Go", lockGo);
		}

		// the stories
		var root = Obj ("StoryRoot", MapStage);
		var rootScript = Add<StoryRootScript> (root);
		// dialogs[i] and kinds[i] both describe story i + 1, so Story1 has 3 dialogs and Story4
		// has 6.
		int[] dialogs = { 3, 5, 5, 6, 3, 5, 6 };
		// Each Add<StoryN> converts to this delegate only as long as StoryN can be used as a
		// StoryScript.
		Func<GameObject, StoryScript>[] kinds = { Add<Story1>, Add<Story2>, Add<Story3>, Add<Story4>, Add<Story5>, Add<Story6>, Add<Story7> };
		var stories = new GameObject[7];
		for (int i = 0; i < 7; i++) {
			// Each story starts hidden under StoryRoot, and all of them share playerMap as
			// MapPlayer.
			var story = stories[i] = Obj ("Story" + (i + 1), root, false);
			var s = kinds[i] (story);
			s.amountDialogs = dialogs[i];
			s.storyID = i + 1;
			s.MapPlayer = playerMap;
			s.character1Script = GStoryCharacter (story);
			var bubble = Obj ("TextBubble", story);
			// Clicking the bubble calls this story's own NextDialog.
			Add<Button> (bubble).onClick.AddListener (s.NextDialog);
			Text ("dialogText", bubble);   // child 0
			s.TextBubble = bubble;
			// GetField called with only a name finds public fields, so only story types with a
			// public storyPetGO get the pet object.
			if (s.GetType ().GetField ("storyPetGO") != null) {   // Story2..6
				var storyPet = Obj ("storyPetGO", story, false);
				Add<PetScript> (storyPet);
				Add<SpriteRenderer> (storyPet);
				Set (s, "storyPetGO", storyPet);
			}
		}
		// The array keeps story order, so index 0 is Story1.
		Set (rootScript, "storyGOs", stories);
	}

	// the story character: the model hierarchy PlayerStoryScript's Find paths read
	static PlayerStoryScript GStoryCharacter (GameObject story)
	{
		var character = Obj ("character1", story);
		var c = Add<PlayerStoryScript> (character);
		// GPath makes Player3dModel and CharUnity under the character, and the Animator goes on
		// CharUnity.
		var model = GPath (character, "Player3dModel/CharUnity");
		c.anim = Add<Animator> (model);
		const string body = "Player3dModel/CharUnity/Hip/BoneBody/";
		// Six heads and six hats are made, with only number 1 of each left active; heads get a
		// MeshRenderer, hats do not.
		for (int i = 1; i <= 6; i++) {
			var head = GPath (character, body + "BoneHead/C_Head_" + i);
			head.tag = "HeadMesh";
			head.SetActive (i == 1);
			Add<MeshRenderer> (head);
			var hat = GPath (character, body + "BoneHead/BoneHeadAttach/C_Hat_" + i);
			hat.tag = "HatMesh";
			hat.SetActive (i == 1);
		}
		// These paths reuse parents that GPath already made for the heads, so each bone exists
		// only once.
		foreach (var mesh in new[] {
			body + "C_Belly",
			body + "BoneClavicleRight/BoneArmRight/C_Arm_R",
			body + "BoneClavicleLeft/BoneArmLeft/C_Arm_L",
			body + "BoneClavicleRight/BoneArmRight/BoneHandRight/C_Hand_R",
			body + "BoneClavicleLeft/BoneArmLeft/BoneHandLeft/C_Hand_L",
			"Player3dModel/CharUnity/Hip/BoneLegRight/C_Leg_R",
			"Player3dModel/CharUnity/Hip/BoneLegLeft/C_Leg_L",
			"Player3dModel/CharUnity/Hip/BoneLegRight/BoneFootRight/C_Foot_R",
			"Player3dModel/CharUnity/Hip/BoneLegLeft/BoneFootLeft/C_Foot_L" })
			Add<MeshRenderer> (GPath (character, mesh));
		return c;
	}

	// cross-stage fields of the game and map scripts
	static void LinkGame ()
	{
		// LinkGame reads MenuStage, MapStage, tutStage and audioSfx from the menu half, so it has
		// to run after those are built as well as after BuildGame and BuildMap.
		gameMaster.menuStage = MenuStage;
		gameMaster.mapStage = MapStage;
		gameMaster.tutScript = tutStage;
		arcadeEnd.menustage = MenuStage;
		Set (mapScript, "menuStage", MenuStage);
		Set (mapScript, "audioScript", audioSfx);
	}

	// the object at that path under parent, made with its parents where missing
	static GameObject GPath (GameObject parent, string path)
	{
		var t = parent.transform;
		// Walks the path one name at a time: for "A/B" it finds or makes A under parent, then B
		// under A. Transform.Find with a plain name looks only at direct children.
		foreach (var part in path.Split ('/')) {
			var child = t.Find (part);
			t = child != null ? child : Obj (part, t.gameObject).transform;
		}
		return t.gameObject;
	}

	// a stone's height on the map
	static float StoneY (float level)
	{
		// Takes a float so locks can sit at half levels; level 1 gives 150 and each level adds
		// 110, so level 3 gives 370.
		return 150f + 110f * (level - 1);
	}

	static Rigidbody2D GBody (GameObject go, float gravity)
	{
		var body = Add<Rigidbody2D> (go);
		body.gravityScale = gravity;
		return body;
	}

	static void GTrigger (Collider2D collider, float size)
	{
		// size is a diameter for circles and the side length for boxes; any other collider type is
		// only made a trigger.
		collider.isTrigger = true;
		if (collider is CircleCollider2D circle)
			circle.radius = size / 2;
		if (collider is BoxCollider2D box)
			box.size = new Vector2 (size, size);
	}

	static void GBox (GameObject go, float width, float height)
	{
		// Unlike GTrigger, this box is solid, which gives the floor, borders, player and pet
		// colliders that block.
		Add<BoxCollider2D> (go).size = new Vector2 (width, height);
	}
}
