/*

 In the EndScreen this script handles the display of the scores in the "RESULTS" ui. 

 */

using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using GameDataEditor;


public class EndScreenScript : MonoBehaviour {
    /// <summary>
    /// RewardVideo multiplies this run's coins by this factor but credits the stored total only
    /// with the extra share; e.g. 10 coins with a factor of 3 adds 20 to the stored coins and
    /// displays 30.
    /// </summary>
    private int coinsMultiplier = 3;
    public GameplayMasterScript gameplayScript;
    public GameObject gamestage;
    public GameObject menustage;
    public TextMeshProUGUI scoreText;
    public TextMeshProUGUI coinsText;
    public TextMeshProUGUI newhighscoreText;
    public GameObject ScreenshotGo;    
    public GameObject ioSShareButton;
    public GameObject androidShareButton;

    public GameObject homeBtnGo;

    public GameObject rewardPromo;

	// Use this for initialization
	void Start () {
		
	}

    public void OnEnable()
    {
        rewardPromo.SetActive(true);
        // Subscribed on each enable and removed in OnDisable, so a completed reward video only
        // pays out while this results panel is active.
        AdStageScript.onRewardVideoCompleted += RewardVideo;
        

        scoreText.text = gameplayScript.score.ToString();
        coinsText.text = gameplayScript.coinsCollected.ToString();

        // Builds the results image from gameplayScript.mapScreen, so that texture has to exist
        // before the panel is enabled.
        SetEndTexture();

        if (Application.platform == RuntimePlatform.Android)
        {
            androidShareButton.SetActive(true);
            ioSShareButton.SetActive(false);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            androidShareButton.SetActive(false);
            ioSShareButton.SetActive(true);
        }
        else
        {
            // Platforms other than Android and iPhone, such as the editor, also get the iOS share
            // button.
            androidShareButton.SetActive(false);
            ioSShareButton.SetActive(true);
        }

        CheckForHomeIndicator();
     }

    public void OnDisable()
    {
        AdStageScript.onRewardVideoCompleted -= RewardVideo;
    }

    private void CheckForHomeIndicator()
    {
        // The first child of the home button serves as a badge; it shows when coins reach 200 or
        // the current card pack cost, on a new day, or while a mode unlock flag is 1 or 2.
        if (GameDataScript.Coins >= 200 || GameDataScript.gameData.isNewDay || GameDataScript.Coins >= GameDataScript.gameData.currentCardPackCost 
            || GameDataScript.gameData.newLevelUnlocked == 1 || GameDataScript.gameData.newLevelUnlocked == 2)
        {
            homeBtnGo.transform.GetChild(0).gameObject.SetActive(true);
        }
        else
        {
            homeBtnGo.transform.GetChild(0).gameObject.SetActive(false);
        }
    }

    public void RewardVideo()
    {
        GameDataScript.Coins += gameplayScript.coinsCollected * coinsMultiplier - gameplayScript.coinsCollected;
        gameplayScript.coinsCollected *= coinsMultiplier;
        coinsText.text = gameplayScript.coinsCollected.ToString();
        CheckForHomeIndicator();
        // Hides the promo once the extra coins are credited, then persists the new coin total.
        rewardPromo.SetActive(false);
        GameDataEditor.GDEDataManager.Save();
    }


	// Update is called once per frame
	void Update ()
	{
		
	}

	public void ReturnToMainScreen () {
		menustage.SetActive (true);
		gamestage.SetActive (false);

		// Deactivating this object triggers OnDisable, which drops the reward video subscription.
		gameObject.SetActive(false);
	}

	public void Replay()
	{
		gameplayScript.InitGame();
		gameObject.SetActive(false);
	}

    private void SetEndTexture()
    {
        Texture2D screenshot = gameplayScript.mapScreen;

        Rect rec = new Rect(0, 0, screenshot.width, screenshot.height);
        // The sprite spans the whole texture with a centred pivot at 100 pixels per unit.
        ScreenshotGo.GetComponent<Image> ().sprite = Sprite.Create (screenshot, rec, new Vector2 (0.5f, 0.5f), 100);
    }

    public void ShareScreenShot()
    {
        // Shares the same mapScreen texture that is shown as the results image, then logs a share
        // event and unlocks the share achievement.
        UM_ShareUtility.ShareMedia("KeepyDucky", "@KeepyDuckyGame Hey, I am playing Keepy Ducky! Can you beat my score?" , gameplayScript.mapScreen);
        SA.Analytics.Google.Manager.Client.SendEventHit("share", "sharescore", string.Empty, -1, false);
        UM_GameServiceManager.Instance.UnlockAchievement("sharescore");
    }
}
