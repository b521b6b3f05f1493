/*
 * Runs a single round of the duck game. It resets the HUD and counters, then schedules duck and
 * ammo-crate spawns for one of three endless levels, a story level or a tutorial. Each frame it
 * tracks score, coins, ammo, star thresholds and mission goals. Duck, coin, sweet and ability
 * scripts report through static events that OnEnable subscribes and OnDisable removes, and this
 * class raises its own static events for spawns, empty ammo, star unlocks, solved missions, lost
 * lives, game end and shop requests. A round ends when a duck hits the floor: EndGame captures the
 * screen, and a second later ShowEndScreen records results, cancels the pending Invokes on this
 * component and clears the field. Ammo, its cap and the crate flag are static, and pausing and the
 * star animation both work through Time.timeScale, which also holds back the Invoke-based spawn
 * schedule.
 */
using UnityEngine;
using System.Collections;
using TMPro;
using UnityEngine.UI;
using DG.Tweening;

public class GameplayMasterScript : MonoBehaviour {
    
	public int score;
	public TextMeshProUGUI coinsText;
	public TextMeshPro scoreTextMesh;
	public GameObject startDuck;
	public GameObject flyModeDuck;
	/// <summary>
	/// Four crate spots along the bottom row, filled by InitGame; SpawnCrate indexes it with a
	/// drawn number minus one.
	/// </summary>
	private Vector2[] ammoSpawnPoints;
	/// <summary>
	/// Six sweet spots in two columns of three, set only when a story level starts in feed mode;
	/// SpawnSweet draws from it.
	/// </summary>
	private Vector2[] sweetsSpawnPoints;
	public GameObject ammoCratePrefab;
	/// <summary>
	/// Static, so every instance shares it; SpawnCrate spawns only while it is false and then sets
	/// it true, and InitGame clears it for a new round.
	/// </summary>
	static bool _ammoCrateActive = false;
	private int duckcount;
	public int coinsCollected;
	public GameObject player;
	public GameObject pet;
	public GameObject endscreenoverlay;
	public GameObject endscreenoverlayStory;
	public GameObject endscreenoverlayStoryLose;
	public GameObject ingameCanvas;
	public TextMeshPro lowAmmoText;
	public GameObject ammoTubeLeftSprite;
	public Texture2D mapScreen;
	/// <summary>
	/// Reset to 0 when a tutorial other than 9 starts during boarding; other classes reach it
	/// through TutorialAmmo.
	/// </summary>
	static int tutorialAmmoCollected;
	public TutorialStageScript tutScript;
	public TextMeshProUGUI newHighScoreText;
	public GameObject pauseOverlay;
	public GameObject menuStage;
	public GameObject gameStage;
	public GameObject mapStage;
	public GameObject pauseButtonGo;
	/// <summary>
	/// Guards EndGame so that several floor hits before the end screen start only one capture and
	/// one ShowEndScreen; ShowEndScreen and a replay from the pause set it back to false.
	/// </summary>
	private bool endtriggered;
	public GameObject level0Assets;
	public GameObject level1Assets;
	public GameObject level2Assets;
	[SerializeField]
	private GameObject starBar;
	[SerializeField]
	private GameObject starBarBackGO;
	[SerializeField]
	private GameObject starBarFillGO;
	/// <summary>
	/// Story thresholds read from the level data; star3Score is also the full length of the star
	/// bar, so the fill is score / star3Score.
	/// </summary>
	private int star1Score;
	private int star2Score;
	private int star3Score;
	[SerializeField]
	private Image starbarFillImage;
	[SerializeField]
	private GameObject Star1;
	[SerializeField]
	private GameObject Star2;
	[SerializeField]
	private GameObject Star3;
	[SerializeField]
	private GameObject StarPfxPrefab;
	/// <summary>
	/// Set once a story mission goal is met; ShowEndScreen uses it to choose the win or lose
	/// overlay, and together with levelFailed it keeps each goal check from firing twice.
	/// </summary>
	private bool levelSolved;
	/// <summary>
	/// Set by EndGame; once true, the timed, fly, feed and coins checks in Update can no longer
	/// solve the level.
	/// </summary>
	private bool levelFailed;
	[SerializeField]
	private TextMeshPro ammoTextAcc;
	[SerializeField]
	private TextMeshProUGUI timerTextTimed;
	[SerializeField]
	private TextMeshProUGUI ducksCountTextFly;
	[SerializeField]
	private TextMeshProUGUI starCountTextScore;
	[SerializeField]
	private TextMeshProUGUI sweetCountTextScore;
	[SerializeField]
	private GameObject levelCheckmark;
	[SerializeField]
	private TextMeshProUGUI coinsCountTextScore;
	/// <summary>
	/// Seconds of scaled time spent in a timed story level; it stops growing at the goal, and a
	/// pause or the 0.5 timeScale of a star animation slows the countdown with it.
	/// </summary>
	private float levelTime;
	/// <summary>
	/// Counts ducks reported by DuckScriptFreeMode.onDuckFlyOff, compared with the level's
	/// ducksGoal in Update.
	/// </summary>
	private int flyModeScore;
	/// <summary>
	/// Sweets eaten in feed mode; each also adds 10 to score in DuckCollectSweet.
	/// </summary>
	private int feedModeSweets;
	[SerializeField]
	private GameObject sweet;
	[SerializeField]
	private GameObject foodDisplayGo;
	// story stage stuff
	private int selectedlevel = 1;

	/// <summary>
	/// Current ammo, shared by all instances; writes through Ammo are clamped to 0..MaxAmmo.
	/// </summary>
	static int _ammo = 50;
	static int _maxAmmo = 100;


	// Delegates and Events
	public delegate void spawnDuck();
	/// <summary>
	/// Raised after each duck of either kind is created, by SpawnDuck and SpawnDuckFly.
	/// </summary>
	public static event spawnDuck onSpawnDuck;

	public delegate void outOfAmmo();
	/// <summary>
	/// Raised from Update when ammo is 0 and the warning text was still hidden.
	/// </summary>
	public static event outOfAmmo onOutOfAmmo;

	public delegate void endGame();
	public static event endGame onEndGame;

	public delegate void starunlock();
	public static event starunlock onStarUnlock;

	public delegate void loseLife();
	public static event loseLife onLoseLife;

	public delegate void openShop(string shoptype);
	public static event openShop onOpenShop;

	public delegate void missionSolved();
	public static event missionSolved onMissionSolved;

	/// <summary>
	/// Each handler added here is removed in OnDisable; without that, disabling and re-enabling the
	/// object would attach them twice and, for example, count each hit twice. InitGame runs on
	/// every enable, so activating this object starts a fresh round.
	/// </summary>
	void OnEnable()
	{
        SA.Analytics.Google.Manager.Client.SendScreenHit("MainGame");
        DOTween.Init();
		DuckScript.onDuckHit += AddToScore;
		CoinScript.onCollectCoin += CollectCoin;
		DuckScript.onHitFloor += EndGame;
		DuckScriptFreeMode.onDuckFlyOff += FlyModeDuckFlyOff;
		DuckScriptFreeMode.onDuckHit += AddToScore;
		DuckScriptFreeMode.onHitFloor += EndGame;
		SweetsScript.onDuckCollectSweet += DuckCollectSweet;
		AbilityManagerScript.onBuyAbilityFailed += NotEnoughFood;
		endtriggered = false;
		InitGame();
		if(!GameDataScript.tutorialData.boadingCompleted)
		{
			pauseButtonGo.SetActive(false);
		}
		else
		{
			pauseButtonGo.SetActive(true);
		}
	}
	void OnDisable()
	{
		DuckScript.onDuckHit -= AddToScore;
		CoinScript.onCollectCoin -= CollectCoin;
		DuckScript.onHitFloor -= EndGame;
		DuckScriptFreeMode.onDuckFlyOff -= FlyModeDuckFlyOff;
		DuckScriptFreeMode.onDuckHit -= AddToScore;
		DuckScriptFreeMode.onHitFloor -= EndGame;
		SweetsScript.onDuckCollectSweet -= DuckCollectSweet;
		AbilityManagerScript.onBuyAbilityFailed -= NotEnoughFood;
	}

	public void OnApplicationFocus(bool focus)
	{
		//If the application lost focus ( minimized or switched to different app ) 
		if(!focus)
		{
			// Pauses only during live play after boarding and with no end screen open, so leaving
			// the app on an end screen or during the tutorial does not open the pause overlay.
			if(GameDataScript.GameplayActive && !endscreenoverlay.activeSelf && !endscreenoverlayStory.activeSelf && !endscreenoverlayStoryLose.activeSelf && GameDataScript.tutorialData.boadingCompleted)
			{
				PausePressed();
			}
		}
	}

	// Use this for initialization
	void Start () {
	}

	/// <summary>
	/// Resets round state and HUD, then starts a story level (currentLevel -1), endless level 0, 1
	/// or 2, or during boarding either tutorial 9 or a bare tutorial field. Called on enable and by
	/// ReplayPressed; each case's spawn plan is a fixed set of Invoke calls.
	/// </summary>
	public void InitGame()
	{
		// A replay from the pause menu finds the round still running: its pending spawns (an end
		// screen too) and its objects go, and the pause closes.
		if(pauseOverlay.activeSelf)
		{
			CancelInvoke ();
			endtriggered = false;
			DestroyRoundObjects();
			ClosePause();
		}
		GameDataScript.ChangeState(GameDataScript.GameState.game);
		levelCheckmark.SetActive(false);
		levelFailed = false;
		levelSolved = false;
		endscreenoverlay.SetActive(false);
		endscreenoverlayStory.SetActive(false);
		endscreenoverlayStoryLose.SetActive(false);
		ammoTextAcc.gameObject.SetActive(false);
		levelTime = 0f;
		coinsCollected = 0;
		flyModeScore = 0;
		feedModeSweets = 0;
		// The mode counters all start hidden; initStoryLevel shows the one its sub mode needs.
		timerTextTimed.transform.parent.gameObject.SetActive(false);
		ducksCountTextFly.transform.parent.gameObject.SetActive(false);
		starCountTextScore.transform.parent.gameObject.SetActive(false);
		sweetCountTextScore.transform.parent.gameObject.SetActive(false);
		coinsCountTextScore.transform.parent.gameObject.SetActive(false);
		foodDisplayGo.SetActive(false);
		// reset ammo flash red
		ammoTubeLeftSprite.GetComponent<SpriteRenderer>().color = Color.white;
		if(GameDataScript.gameMode != "story") // show coins only on normal mode
		{
			starBar.SetActive(false);
			coinsText.transform.parent.gameObject.SetActive(true);
		}
		else
		{
			starBar.SetActive(true);
			coinsText.transform.parent.gameObject.SetActive(false);
		}

		if(GameDataScript.tutorialData.boadingCompleted)
		{
			coinsText.text = GameDataScript.Coins.ToString();
		}
		if(GameDataScript.tutorialData.boadingCompleted)
		{
			UpdateScore();
			// World positions with x at -3.46, -1.23, 1.23 and 3.46, all at y -6.92.
			ammoSpawnPoints = new Vector2[] { new Vector2(-3.46f, -6.92f), new Vector2(-1.23f, -6.92f),new Vector2(1.23f, -6.92f), new Vector2(3.46f, -6.92f) };
			coinsCollected = 0;
			// Assigned to the field, so it is not clamped against the previous round's cap;
			// MaxAmmo is then reset to 100.
			_ammo = 50;
			MaxAmmo = 100;
			AmmoCrateAcitve = false;
			score = 0;
			UpdateScore();
			ingameCanvas.SetActive (true);
			player.SetActive (true);
			pet.SetActive(true);
			// Child 1 of each star is the earned marker, and Update treats an active child 1 as
			// already unlocked; hiding all three lets the stars be won again.
			Star1.transform.GetChild(1).gameObject.SetActive(false);
			Star2.transform.GetChild(1).gameObject.SetActive(false);
			Star3.transform.GetChild(1).gameObject.SetActive(false);

			switch(GameDataScript.gameData.currentLevel)
			{
			case -1: // story level
				initStoryLevel();
				break;
			// Level 0: eight ducks in all, at 0 and 10 s and then every 10 s from 30 to 80 s, plus
			// a crate attempt every 5 s starting at 0.25 s. Invoke runs on scaled time, so a pause
			// holds the schedule.
			case 0:
				// Spawn one basic duck at start of game
				SpawnDuck ();
				Invoke ("SpawnDuck", 10);
				Invoke ("SpawnDuck", 30);
				Invoke ("SpawnDuck", 40);
				Invoke ("SpawnDuck", 50);
				Invoke ("SpawnDuck", 60);
				Invoke ("SpawnDuck", 70);
				Invoke ("SpawnDuck", 80);
				InvokeRepeating ("SpawnCrate", 0.25f, 5);
				level0Assets.SetActive(true);
				level1Assets.SetActive(false);
				level2Assets.SetActive(false);
				break;
			// Level 1: eleven ducks packed into the first 70 s, with crate attempts every 3 s.
			case 1:
				// Spawn one basic duck at start of game
				SpawnDuck ();
				Invoke ("SpawnDuck", 2f);
				Invoke ("SpawnDuck", 5f);
				Invoke ("SpawnDuck", 10);
				Invoke ("SpawnDuck", 15);
				Invoke ("SpawnDuck", 20);
				Invoke ("SpawnDuck", 30);
				Invoke ("SpawnDuck", 40);
				Invoke ("SpawnDuck", 50);
				Invoke ("SpawnDuck", 60);
				Invoke ("SpawnDuck", 70);
				InvokeRepeating ("SpawnCrate", 0.25f, 3);
				level0Assets.SetActive(false);
				level1Assets.SetActive(true);
				level2Assets.SetActive(false);
				break;
			// Level 2: fifteen ducks, three at 0 to 2 s and then groups of three, one second
			// apart, at 13, 30, 40 and 50 s; crates every 5 s.
			case 2:
				// Spawn one basic duck at start of game
				SpawnDuck ();
				Invoke ("SpawnDuck", 1f);
				Invoke ("SpawnDuck", 2f);
				Invoke ("SpawnDuck", 13);
				Invoke ("SpawnDuck", 14);
				Invoke ("SpawnDuck", 15);
				Invoke ("SpawnDuck", 30);
				Invoke ("SpawnDuck", 31);
				Invoke ("SpawnDuck", 32);
				Invoke ("SpawnDuck", 40);
				Invoke ("SpawnDuck", 41);
				Invoke ("SpawnDuck", 42);
				Invoke ("SpawnDuck", 50);
				Invoke ("SpawnDuck", 51);
				Invoke ("SpawnDuck", 52);
				InvokeRepeating ("SpawnCrate", 0.25f, 5);
				level0Assets.SetActive(false);
				level1Assets.SetActive(false);
				level2Assets.SetActive(true);
				break;
			default:
				break;
			}
		}
		else 
		{
			// if boarding is not done, check if we are in tutorial and what sort of
			if(GameDataScript.tutorialData.activeTutorial == 9) // tutorial 9 (mind reading)
			{
				// Tutorial 9 follows the level 0 duck and crate plan with the cap reset to 100;
				// _ammo is not reset in this branch.
				ammoSpawnPoints = new Vector2[] { new Vector2(-3.46f, -6.92f), new Vector2(-1.23f, -6.92f),new Vector2(1.23f, -6.92f), new Vector2(3.46f, -6.92f) };
				coinsCollected = 0;
				MaxAmmo = 100;
				AmmoCrateAcitve = false;
				score = 0;
				UpdateScore();
				// Spawn one basic duck at start of game
				SpawnDuck ();
				Invoke ("SpawnDuck", 10);
				Invoke ("SpawnDuck", 30);
				Invoke ("SpawnDuck", 40);
				Invoke ("SpawnDuck", 50);
				Invoke ("SpawnDuck", 60);
				Invoke ("SpawnDuck", 70);
				Invoke ("SpawnDuck", 80);
				InvokeRepeating ("SpawnCrate", 0.25f, 5);
				ingameCanvas.SetActive (true);
				endscreenoverlay.SetActive (false);
			}
			else
			{
				// Other tutorials get only the meadow scene, the coin count and the player; no
				// spawns are scheduled here.
				level0Assets.SetActive(true);
				level1Assets.SetActive(false);
				level2Assets.SetActive(false);
				coinsText.text = GameDataScript.Coins.ToString();
				player.SetActive (true);
				pet.SetActive(false);
				tutorialAmmoCollected = 0;
			}
		}
	}

	/// <summary>
	/// Reads the selected entry of levelsdata.lvl (selectedLevel is 1-based, so level 1 is index 0)
	/// and sets up ammo, star thresholds, scene, pet, spawn plan and the HUD for its sub mode. It
	/// also counts one play towards gamePlaysSinceLastAd.
	/// </summary>
	void initStoryLevel()
	{
		GameDataScript.gameData.gamePlaysSinceLastAd++;
		// no pet during story
		pet.SetActive(false);
		selectedlevel = GameDataScript.levelsdata.selectedLevel - 1;
		// The cap is set before the ammo so that the Ammo setter clamps against this level's cap;
		// for example maxAmmo 30 and ammo 40 leave 30.
		MaxAmmo = GameDataScript.levelsdata.lvl[selectedlevel].maxAmmo;
		Ammo = GameDataScript.levelsdata.lvl[selectedlevel].ammo;
		star1Score = GameDataScript.levelsdata.lvl[selectedlevel].starScore1;
		star2Score = GameDataScript.levelsdata.lvl[selectedlevel].starScore2;
		star3Score = GameDataScript.levelsdata.lvl[selectedlevel].starScore3;
		// position the stars in the starbar
		Star1.GetComponent<RectTransform>().position = new Vector3(starBarBackGO.GetComponent<RectTransform>().position.x - starBarBackGO.GetComponent<RectTransform>().rect.width/2 + starBarBackGO.GetComponent<RectTransform>().rect.width / star3Score * star1Score,Star1.GetComponent<RectTransform>().position.y,Star1.GetComponent<RectTransform>().position.z);
		Star2.GetComponent<RectTransform>().position = new Vector3(starBarBackGO.GetComponent<RectTransform>().position.x - starBarBackGO.GetComponent<RectTransform>().rect.width/2 + starBarBackGO.GetComponent<RectTransform>().rect.width / star3Score * star2Score,Star1.GetComponent<RectTransform>().position.y,Star1.GetComponent<RectTransform>().position.z);
		Star3.GetComponent<RectTransform>().position = new Vector3(starBarBackGO.GetComponent<RectTransform>().position.x - starBarBackGO.GetComponent<RectTransform>().rect.width/2 + starBarBackGO.GetComponent<RectTransform>().rect.width / star3Score * star3Score,Star1.GetComponent<RectTransform>().position.y,Star1.GetComponent<RectTransform>().position.z);


		// Only these three setting names switch the scene; any other name leaves the scene objects
		// unchanged.
		switch(GameDataScript.levelsdata.lvl[selectedlevel].levelSetting)
		{
		case "meadows":
			level0Assets.SetActive(true);
			level1Assets.SetActive(false);
			level2Assets.SetActive(false);
			break;
		case "blizzard":
			level0Assets.SetActive(false);
			level1Assets.SetActive(true);
			level2Assets.SetActive(false);
			break;
		case "inferno":
			level0Assets.SetActive(false);
			level1Assets.SetActive(false);
			level2Assets.SetActive(true);
			break;
		default:
			break;
		}

		// A level with at least one ability brings back the pet hidden above, along with the food
		// display.
		if(GameDataScript.levelsdata.lvl[selectedlevel].abilitiesAvailable.Count > 0)
		{
			pet.SetActive(true);
			foodDisplayGo.SetActive(true);
		}
		// Each entry of duckSpawns is a delay in seconds; fly levels spawn the free-mode duck
		// instead of the normal one.
		if(GameDataScript.levelsdata.lvl[selectedlevel].type != "fly")
		{
			for(int i = 0; i < GameDataScript.levelsdata.lvl[selectedlevel].duckSpawns.Count; i++)
			{
				Invoke("SpawnDuck", GameDataScript.levelsdata.lvl[selectedlevel].duckSpawns[i]);
			}
		}
		else
		{
			for(int i = 0; i < GameDataScript.levelsdata.lvl[selectedlevel].duckSpawns.Count; i++)
			{
				Invoke("SpawnDuckFly", GameDataScript.levelsdata.lvl[selectedlevel].duckSpawns[i]);
			}
		}
		// An interval of 0 means no crates for this level.
		if(GameDataScript.levelsdata.lvl[selectedlevel].ammoSpawnInterval != 0)
		{
			InvokeRepeating ("SpawnCrate", 0.25f, GameDataScript.levelsdata.lvl[selectedlevel].ammoSpawnInterval);
		}
		timerTextTimed.transform.parent.gameObject.SetActive(false);
		ducksCountTextFly.transform.parent.gameObject.SetActive(false);
		starCountTextScore.transform.parent.gameObject.SetActive(false);
		coinsCountTextScore.transform.parent.gameObject.SetActive(false);
		// The score and acc counters start at "1", and acc also shows the ammo text. Feed sets up
		// its spawn points and places the first sweet at once.
		switch(GameDataScript.subGameMode)
		{
		case GameDataScript.SubGameModes.score:
			GameDataScript.subGameMode = GameDataScript.SubGameModes.score;
			starCountTextScore.transform.parent.gameObject.SetActive(true);
			starCountTextScore.gameObject.SetActive(true);
			starCountTextScore.text = "1";
			break;
		case GameDataScript.SubGameModes.acc:
			GameDataScript.subGameMode = GameDataScript.SubGameModes.acc;
			starCountTextScore.transform.parent.gameObject.SetActive(true);
			starCountTextScore.gameObject.SetActive(true);
			starCountTextScore.text = "1";
			ammoTextAcc.gameObject.SetActive(true);
			break;
		case GameDataScript.SubGameModes.timed:
			GameDataScript.subGameMode = GameDataScript.SubGameModes.timed;
			timerTextTimed.transform.parent.gameObject.SetActive(true);
			break;
		case GameDataScript.SubGameModes.coins:
			GameDataScript.subGameMode = GameDataScript.SubGameModes.coins;
			coinsCountTextScore.transform.parent.gameObject.SetActive(true);
			coinsCountTextScore.gameObject.SetActive(true);
			break;
		case GameDataScript.SubGameModes.fly:
			GameDataScript.subGameMode = GameDataScript.SubGameModes.fly;
			ducksCountTextFly.transform.parent.gameObject.SetActive(true);
			ducksCountTextFly.gameObject.SetActive(true);
			break;
		case GameDataScript.SubGameModes.feed:
			sweetCountTextScore.transform.parent.gameObject.SetActive(true);
			sweetCountTextScore.gameObject.SetActive(true);
			sweetsSpawnPoints = new Vector2[] { new Vector2(-2.36f, 5.81f), new Vector2(-2.36f, 2.23f), new Vector2(-2.36f, -1.51f), new Vector2(2.14f, 5.81f), new Vector2(2.14f, 2.23f), new Vector2(2.14f, -1.51f) };
			feedModeSweets = 0;
			SpawnSweet ();
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Each frame handles Escape, the ammo warning, and in story mode the star bar, star unlocks
	/// and the goal check of the current sub mode.
	/// </summary>
	void Update () {
		if(Input.GetKeyDown (KeyCode.Escape))
		{
			// Escape is ignored while the shop is open.
			if(!GameDataScript.isShopOpen)
			{
				// game screen active -> pause
				if(!endscreenoverlay.activeSelf && !endscreenoverlayStory.activeSelf && !endscreenoverlayStoryLose.activeSelf && GameDataScript.tutorialData.boadingCompleted)
				{
					// Any timeScale above 0 counts as running, including the 0.5 of a star
					// animation, so Escape pauses then.
					if(Time.timeScale > 0)
					{
						// not paused -> pause
						PausePressed();
					}
					else
					{
						// paused -> game on
						ClosePause();
					}
				}
				// end screen active -> quit game
				if(endscreenoverlay.activeSelf && GameDataScript.tutorialData.boadingCompleted)
				{
					homePressed();
				}
				// Story end screens quit on Escape even before boarding is done.
				if(endscreenoverlayStory.activeSelf || endscreenoverlayStoryLose.activeSelf)
				{
					homePressed();
				}
			}
		}
		// Below 15 the warning shows. At 0 it reads out of ammo and turns the tube red; from 1 to
		// 14 it shows the low-ammo text.
		if(Ammo < 15)
		{
			if(Ammo == 0)
			{
				// no more ammo left
				if(!lowAmmoText.gameObject.activeSelf && onOutOfAmmo != null)
				{
					onOutOfAmmo();
				}
				lowAmmoText.gameObject.SetActive(true);
				lowAmmoText.text = "<#DD1515FF>" + LocalizationEditor.LEManager.Get(LocalizationEditor.LEKeys.outOfAmmo) + "\n<size=80%><#AAA6D2FF>" + LocalizationEditor.LEManager.Get(LocalizationEditor.LEKeys.collectsnow);
				// flash the ammo tube red in this case
				ammoTubeLeftSprite.GetComponent<SpriteRenderer>().color = Color.red;
				// Tutorial 21 is created outside story mode and marked done so that it is not
				// created again.
				if(!GameDataScript.tutorialData.tuts[21].done && GameDataScript.gameMode != "story")
				{
					tutScript.createTutorial(21, false);
					GameDataScript.tutorialData.tuts[21].done = true;
				}
			}
			else
			{
				// almost out of ammo
				lowAmmoText.gameObject.SetActive(true);
				lowAmmoText.text = LocalizationEditor.LEManager.Get(LocalizationEditor.LEKeys.lowammo) + "\n<size=80%><#AAA6D2FF>" + LocalizationEditor.LEManager.Get(LocalizationEditor.LEKeys.collectsnow);
			}
		}
		else
		{
			lowAmmoText.gameObject.SetActive(false);
			ammoTubeLeftSprite.GetComponent<SpriteRenderer>().color = Color.white;
		}

		// story mode only
		// star collected animation
		if(GameDataScript.gameMode == "story")
		{
			// With star3Score 30 and score 12 the bar is 40% full; past star3Score the value
			// exceeds 1, which Image.fillAmount clamps.
			starbarFillImage.fillAmount = score/(float)star3Score;

			// Child 1 doubles as the unlocked flag, so each star fires once per round. The game
			// drops to 0.5 timeScale while child 2 grows to 5x and shrinks back. The tweens use
			// SetUpdate(true) and so run on unscaled time, and hideStar restores normal speed when
			// the sequence ends.
			if(score >= star1Score && !Star1.transform.GetChild(1).gameObject.activeSelf)
			{
				Star1.transform.GetChild(1).gameObject.SetActive(true);
				GameObject animStar = Star1.transform.GetChild(2).gameObject;
				animStar.SetActive(true);
				// display the animation for the star unlock
				Time.timeScale = 0.5f;
				Sequence starSeq = DOTween.Sequence();
				starSeq.Append(animStar.GetComponent<RectTransform>().DOScale(5, 0.3f).SetEase(Ease.OutBack).SetUpdate(true));
				starSeq.Append(animStar.GetComponent<RectTransform>().DOScale(1, 0.2f).SetEase(Ease.InBack).OnComplete( () => {
					hideStar(animStar);
				}).SetUpdate(true));
				if(onStarUnlock != null)
				{
					onStarUnlock();
				}
				// more fancy effect
				Instantiate(StarPfxPrefab,animStar.GetComponent<RectTransform>().position,Quaternion.identity);
				// In score and acc modes, reaching the first star solves the mission.
				if(GameDataScript.subGameMode == GameDataScript.SubGameModes.score || GameDataScript.subGameMode == GameDataScript.SubGameModes.acc)
				{
					levelSolved = true;
					starCountTextScore.gameObject.SetActive(false);
					levelCheckmark.SetActive(true);
					if(onMissionSolved != null)
					{
						onMissionSolved();
					}
				}
			}
			if(score >= star2Score && !Star2.transform.GetChild(1).gameObject.activeSelf)
			{
				Star2.transform.GetChild(1).gameObject.SetActive(true);
				GameObject animStar = Star2.transform.GetChild(2).gameObject;
				animStar.SetActive(true);
				// display the animation for the star unlock
				Time.timeScale = 0.5f;
				Sequence starSeq = DOTween.Sequence();
				starSeq.Append(animStar.GetComponent<RectTransform>().DOScale(5, 0.3f).SetEase(Ease.OutBack).SetUpdate(true));
				starSeq.Append(animStar.GetComponent<RectTransform>().DOScale(1, 0.2f).SetEase(Ease.InBack).OnComplete( () => {
					hideStar(animStar);
				}).SetUpdate(true));
				if(onStarUnlock != null)
				{
					onStarUnlock();
				}
				Instantiate(StarPfxPrefab,animStar.GetComponent<RectTransform>().position,Quaternion.identity);
			}
			if(score >= star3Score && !Star3.transform.GetChild(1).gameObject.activeSelf)
			{
				Star3.transform.GetChild(1).gameObject.SetActive(true);
				GameObject animStar = Star3.transform.GetChild(2).gameObject;
				animStar.SetActive(true);
				// display the animation for the star unlock
				Time.timeScale = 0.5f;
				Sequence starSeq = DOTween.Sequence();
				starSeq.Append(animStar.GetComponent<RectTransform>().DOScale(5, 0.3f).SetEase(Ease.OutBack).SetUpdate(true));
				starSeq.Append(animStar.GetComponent<RectTransform>().DOScale(1, 0.2f).SetEase(Ease.InBack).OnComplete( () => {
					hideStar(animStar);
				}).SetUpdate(true));
				if(onStarUnlock != null)
				{
					onStarUnlock();
				}
				Instantiate(StarPfxPrefab,animStar.GetComponent<RectTransform>().position,Quaternion.identity);
			}
			ammoTextAcc.text = Ammo.ToString();

			if(GameDataScript.subGameMode == GameDataScript.SubGameModes.timed)
			{
				// timedGoal is in seconds. With 90 and levelTime 15.4 the text reads 01:14,
				// because TimeSpan.Seconds drops the fraction.
				int time = GameDataScript.levelsdata.lvl[selectedlevel].timedGoal;
				if(levelTime < time && !endscreenoverlayStory.activeSelf && !endscreenoverlayStoryLose.activeSelf)
				{
					levelTime += Time.deltaTime;
					System.TimeSpan t = System.TimeSpan.FromSeconds(time - levelTime);   
					timerTextTimed.text = string.Format("{0:00}:{1:00}", t.Minutes, t.Seconds );
					timerTextTimed.gameObject.SetActive(true);
				}
				else
				{
					// The levelTime > 0 check keeps a goal of 0 from solving the level, since time
					// never advances in that case.
					if(!levelFailed && !levelSolved && levelTime > 0) // do this only once
					{
						levelSolved = true;
						timerTextTimed.gameObject.SetActive(false);
						// show checkmark animation
						levelCheckmark.SetActive(true);
						if(onMissionSolved != null)
						{
							onMissionSolved();
						}
					}
				}
			}
			if(GameDataScript.subGameMode == GameDataScript.SubGameModes.fly)
			{
				int ducksLeft = GameDataScript.levelsdata.lvl[selectedlevel].ducksGoal - flyModeScore;
				// The display stops at 0 and never shows a negative count. The mission is solved
				// when the remaining count reaches 0, or passes it when two count in one frame.
				if(ducksLeft >= 0)
				{
					ducksCountTextFly.text = ducksLeft.ToString();
				}
				if(!levelFailed && !levelSolved && ducksLeft <= 0)
				{
					levelSolved = true;
					ducksCountTextFly.gameObject.SetActive(false);
					// show checkmark animation
					levelCheckmark.SetActive(true);
					if(onMissionSolved != null)
					{
						onMissionSolved();
					}
				}
			}
			if(GameDataScript.subGameMode == GameDataScript.SubGameModes.feed)
			{
				// Same pattern as fly mode, with feedGoal against sweets eaten: a feedGoal of 5
				// with 3 sweets eaten shows 2.
				int sweetsLeft = GameDataScript.levelsdata.lvl[selectedlevel].feedGoal - feedModeSweets;
				if(sweetsLeft >= 0)
				{
					sweetCountTextScore.text = sweetsLeft.ToString();
				}
				if(!levelFailed && !levelSolved && sweetsLeft <= 0)
				{
					levelSolved = true;
					sweetCountTextScore.gameObject.SetActive(false);
					// show checkmark animation
					levelCheckmark.SetActive(true);
					if(onMissionSolved != null)
					{
						onMissionSolved();
					}
				}
			}
			if(GameDataScript.subGameMode == GameDataScript.SubGameModes.coins)
			{
				// Uses coins collected in this round only, not the saved total.
				int coinsLeft = GameDataScript.levelsdata.lvl[selectedlevel].coinsGoal - coinsCollected;
				if(coinsLeft >= 0)
				{
					coinsCountTextScore.text = coinsLeft.ToString();
				}
				if(!levelFailed && !levelSolved && coinsLeft <= 0)
				{
					levelSolved = true;
					coinsCountTextScore.gameObject.SetActive(false);
					// show checkmark animation
					levelCheckmark.SetActive(true);
					if(onMissionSolved != null)
					{
						onMissionSolved();
					}
				}
			}
		}
	}

	/// <summary>
	/// Called when a star sequence completes; it hides the animated copy of the star.
	/// </summary>
	void hideStar(GameObject star)
	{
		star.SetActive(false);
		// A pause opened during the animation keeps the game stopped.
		if(!pauseOverlay.activeSelf)
		{
			Time.timeScale = 1;
		}
	}

	

	/// <summary>
	/// Hit zones above 1 give 2 points and any other zone gives 1; for example zones 0, 2 and 1 add
	/// up to 4. Both duck kinds report here.
	/// </summary>
	void AddToScore(int hitzone)
	{
		score += (hitzone > 1) ? 2 : 1;
		UpdateScore();
	}

	/// <summary>
	/// Drops a duck at (0, 7) with applyInitForce off, then announces it.
	/// </summary>
	void SpawnDuck()
	{
		GameObject newduck = Instantiate(startDuck, new Vector3(0,7f,0), Quaternion.identity);
		DuckScript duckscript = newduck.GetComponent<DuckScript>();
		duckscript.applyInitForce = false;
		if(onSpawnDuck != null)
		{
			onSpawnDuck();
		}
	}

	void SpawnDuckFly(){
		
		GameObject newduck = Instantiate(flyModeDuck, new Vector3(0,7f,0), Quaternion.identity);
		DuckScriptFreeMode duckscript = newduck.GetComponent<DuckScriptFreeMode>();
		duckscript.applyInitForce = false;
		if(onSpawnDuck != null)
		{
			onSpawnDuck();
		}
	}

	/// <summary>
	/// Each fly-off brings the fly goal one duck closer.
	/// </summary>
	void FlyModeDuckFlyOff()
	{
		flyModeScore++;
	}

	/// <summary>
	/// Each sweet eaten counts towards the feed goal, adds 10 points and places the next sweet
	/// straight away.
	/// </summary>
	void DuckCollectSweet()
	{
		feedModeSweets++;
		score += 10;
		UpdateScore();
		SpawnSweet();
	}

	/// <summary>
	/// Random.Range(1,7) with ints gives 1 to 6, so newPos is one of the six points. A pass sets
	/// closest from the first duck found within 300 units at a non-zero distance. If that distance
	/// is under 2, distance drops to 0, so either way the loop ends unless no such duck was found.
	/// Without ducks, the sweet goes to the origin.
	/// </summary>
	void SpawnSweet()
	{
		// spawn sweet in area with the furthest distance to the ducks
		float closest = 0f;
		float farthest = 300f;
		float distance = 2f;
		Vector2 newPos = new Vector2(0,0);

		GameObject[] ducks;
		ducks = GameObject.FindGameObjectsWithTag("Duck");

		if(ducks.Length > 0)
		{
			while(closest < distance)
			{
				newPos = sweetsSpawnPoints[Random.Range(1,7)-1];

				foreach(GameObject go in ducks)
				{
					float dist = Vector2.Distance(go.transform.position, newPos);
					Debug.Log(dist + " Duck / Sweets distance");
					if(dist < farthest )
					{
						farthest = dist;
						if(farthest > closest)
						{
							closest = dist;
							if(closest < distance)
							{
								// prevent the repetition of the while loop
								distance = 0;
							}
						}
					}
				}
			}
		}

		Instantiate(sweet, newPos, Quaternion.identity);
	}

	/// <summary>
	/// Places two crates at the first and third bottom spots without setting the crate flag.
	/// </summary>
	public void CreateTutorialAmmo()
	{
		Instantiate(ammoCratePrefab, new Vector2(-3.46f, -6.92f), Quaternion.identity);
		Instantiate(ammoCratePrefab, new Vector2(1.23f, -6.92f), Quaternion.identity);
	}

	void UpdateScore()
	{
		scoreTextMesh.text = score.ToString();
	}

	void CollectCoin()
	{
		coinsCollected++;
		GameDataScript.Coins++;
		coinsText.text = GameDataScript.Coins.ToString();
	}


	public static int TutorialAmmo
	{
		get {return tutorialAmmoCollected;}
		set{tutorialAmmoCollected = value;}
	}

	/// <summary>
	/// Clamped to 0..MaxAmmo on every write; with a cap of 100, setting 120 stores 100 and setting
	/// -5 stores 0.
	/// </summary>
	public static int Ammo
	{
		get {return _ammo;}
		set{	_ammo = Mathf.Clamp(value, 0, MaxAmmo);}
	}

	public static int MaxAmmo
	{
		get {return _maxAmmo;}
		set{	_maxAmmo = value;}
	}
	
	public static bool AmmoCrateAcitve
	{
		get {return _ammoCrateActive;}
		set{	_ammoCrateActive = value;}
	}

	/// <summary>
	/// Nothing happens while the crate flag is set. Random.Range(1, 4) with ints yields 1, 2 or 3,
	/// so crates use the first three spots. The draw repeats until it differs from the player's
	/// tilePosition.
	/// </summary>
	void SpawnCrate()
	{
		if(AmmoCrateAcitve == false)
		{
			Player playerscript = player.GetComponent<Player>();
			int playertilepos = playerscript.tilePosition;
			int randomint = Random.Range(1, 4);
			while(randomint == playertilepos)
			{
				randomint = Random.Range(1, 4);
			}
			Instantiate(ammoCratePrefab,ammoSpawnPoints[randomint-1], Quaternion.identity);
			AmmoCrateAcitve = true;
		}
	}

	// GameOver : player hits the floor
	void EndGame()
	{
		// Floor hits from both duck kinds land here. levelFailed is set even after a story mission
		// was solved; ShowEndScreen checks levelSolved, so a solved mission still shows the win
		// screen.
		if(endtriggered == false)
		{
			levelFailed = true;

			// The capture waits for the end of this frame; ShowEndScreen follows one second later
			// in scaled time.
			StartCoroutine("MapShot");
			Invoke ("ShowEndScreen", 1f);
			endtriggered = true;
			if(onEndGame != null)
			{
				onEndGame();
			}
		}
	}

	/// <summary>
	/// Clearing endtriggered first lets the next round end again. In story mode the overlay depends
	/// on levelSolved. Endless levels keep separate highscore fields, submit the stored best under
	/// the level's board name and log this round's score.
	/// </summary>
	void ShowEndScreen()
	{
		endtriggered = false;
		switch(GameDataScript.gameData.currentLevel)
		{
		case -1: // story level
			if(levelSolved == true)
			{
				endscreenoverlayStory.SetActive(true);
			}
			else
			{
				endscreenoverlayStoryLose.SetActive(true);
				if(onLoseLife != null)
				{
					onLoseLife();
				}
			}
			break;
		case 0:
			endscreenoverlay.SetActive(true);
			if(score > GameDataScript.gameData.highscore)
			{
				GameDataScript.gameData.highscore = score;
				newHighScoreText.gameObject.SetActive(true);
			}
			else
			{
				newHighScoreText.gameObject.SetActive(false);
			}

				// Submit Score
			SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.SubmitScore("meadows", GameDataScript.gameData.highscore);

			// log this event
			SA.Analytics.Google.Manager.Client.SendEventHit("game", "end", "scoreLevel1", score, false);
			break;
		case 1:
			endscreenoverlay.SetActive(true);
			if(score > GameDataScript.gameData.highscore2)
			{
				// show new highscore text
				GameDataScript.gameData.highscore2 = score;
				newHighScoreText.gameObject.SetActive(true);
			}
			else
			{
				newHighScoreText.gameObject.SetActive(false);
			}
				// Submit Score
			SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.SubmitScore("blizzard", GameDataScript.gameData.highscore2);

			// log this event
			SA.Analytics.Google.Manager.Client.SendEventHit("game", "end", "scoreLevel2", score, false);
			break;
		case 2:
			endscreenoverlay.SetActive(true);
			if(score > GameDataScript.gameData.highscore3)
			{
				GameDataScript.gameData.highscore3 = score;
				newHighScoreText.gameObject.SetActive(true);
			}
			else
			{
				newHighScoreText.gameObject.SetActive(false);
			}
			// Submit Score
			SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.SubmitScore("inferno", GameDataScript.gameData.highscore3);

			// log this event
			SA.Analytics.Google.Manager.Client.SendEventHit("game", "end", "scoreLevel3", score, false);
			break;
		default:
			break;
		}

		// Progress is saved before the field is cleared. CancelInvoke stops the remaining duck
		// schedule and the repeating SpawnCrate too.
		GameDataEditor.GDEDataManager.Save();

		player.SetActive (false);
		pet.SetActive(false);
		ingameCanvas.SetActive (false);
		CancelInvoke ();
		DestroyRoundObjects();
		Debug.Log("active Tutorial is " + GameDataScript.tutorialData.activeTutorial);
		if(GameDataScript.tutorialData.activeTutorial == 9) // boarding tut (mind reading)
		{
			tutScript.nextTutorial();
		}
	}

	// Removes what a round left on the field, as the end screen, home and a replay from the pause do.
	void DestroyRoundObjects()
	{
		GameObject[] ducks;
		ducks = GameObject.FindGameObjectsWithTag ("Duck");
		for(var i = 0 ; i < ducks.Length ; i ++)
		{
			Destroy(ducks[i]);
		}
		GameObject[] coins;
		coins = GameObject.FindGameObjectsWithTag ("Coin");
		for(var i = 0 ; i < coins.Length ; i ++)
		{
			Destroy(coins[i]);
		}
		// FindGameObjectWithTag returns a single object, so only the first object with each of
		// these tags is destroyed.
		Destroy(GameObject.FindGameObjectWithTag("Ammo"));
		Destroy(GameObject.FindGameObjectWithTag("Fart"));
		Destroy(GameObject.FindGameObjectWithTag("Sweet"));
	}
	
	//Cache map game screen
	public IEnumerator MapShot ()
	{
		// ReadPixels copies from the frame being rendered, so the capture waits until this frame
		// is finished. The previous texture is destroyed first so captures do not pile up.
		yield return new WaitForEndOfFrame ();

		Destroy (mapScreen);
		// A screen-sized RGB24 texture without mipmaps, replacing whatever texture the field held.
		mapScreen = new Texture2D (Screen.width, Screen.height, TextureFormat.RGB24, false);
		mapScreen.ReadPixels (new Rect (0, 0, Screen.width, Screen.height), 0, 0);
		mapScreen.Apply ();

		Debug.Log (mapScreen);
	}

	// called when pressed replay in endscreen or pause menu
	public void ReplayPressed()
	{
		// Endless modes replay freely; a story replay needs a life left, otherwise the hearts shop
		// is requested.
		if(GameDataScript.gameMode != "story")
		{
			InitGame();
		}
		else if(GameDataScript.gameData.lifesLeft > 0)
		{
			InitGame();
		}
		else
		{
			// not enough lifes left, send msg to open shop
			if(onOpenShop != null)
			{
				onOpenShop("hearts");
			}
		}
	}
	// called when not enough food in menu
	public void NotEnoughFood()
	{
		// we are in game, pause it first
		PausePressed();
		// The round is already paused when the food shop is requested.
		if(onOpenShop != null)
		{
			onOpenShop("food");
		}
	}

	// called when pressed pause
	public void PausePressed()
	{
		// timeScale 0 freezes physics, scaled time and Invoke timers. GameplayActive false is what
		// OnApplicationFocus checks, and hideStar leaves timeScale at 0 while this overlay is
		// open.
		Time.timeScale = 0f;
		pauseOverlay.SetActive(true);
		GameDataScript.GameplayActive = false;
	}

	public void ClosePause()
	{
		// Resumes at full speed, which also ends any star slowdown that was in progress.
		Time.timeScale = 1;
		GameDataScript.GameplayActive = true;
		pauseOverlay.SetActive(false);
	}

	// called pressed home in endscreen or pause menu
	public void homePressed()
	{
		// if we are in pause, count it as loseLife, cause we want to quit
		if(pauseOverlay.activeSelf && GameDataScript.gameMode == "story")
		{
			// Quitting a paused story level costs a life.
			if(onLoseLife != null)
			{
				onLoseLife();
			}
		}
		// Restores the flag that PausePressed cleared, and timeScale below, so nothing stays
		// frozen after leaving the round.
		GameDataScript.GameplayActive = true;
		GameDataEditor.GDEDataManager.Save();

		player.SetActive (false);
		pet.SetActive (false);
		ingameCanvas.SetActive (false);
		CancelInvoke ();
		DestroyRoundObjects();
		Time.timeScale = 1;
		pauseOverlay.SetActive(false);
		// Endless play returns to the menu, story play to the map.
		if(GameDataScript.gameMode != "story")
		{
			menuStage.SetActive(true);
			gameStage.SetActive(false);
		}
		else
		{
			mapStage.SetActive(true);
			menuStage.SetActive(false);
			gameStage.SetActive(false);
		}
	}
}
