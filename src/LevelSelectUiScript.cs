/*
Click functionality for switching between levels on the "play"-popup.
*/

using UnityEngine;
using UnityEngine.UI;
using TMPro;
using GameDataEditor;
using LocalizationEditor;
using SA.Common.Pattern;

public class LevelSelectUiScript : MonoBehaviour {


	/// <summary>
	/// Preview of the selected arcade mode; SetLevel hides it for story.
	/// </summary>
	public GameObject levelImage;
	public Image difficultyImage;
	public GameObject playButtonGo;
	public TextMeshProUGUI LevelText;
    public TextMeshProUGUI LevelUnlockText;
    public TextMeshProUGUI HighScoreText;
    /// <summary>
    /// SetLevel calls its indicatorUpdates whenever an unlocked second or third mode is viewed.
    /// </summary>
    public MenuUiScript menuScript;

    public GameObject androidGSButtonsGo;
    public GameObject iOSGSButtonsGo;

    [SerializeField] private GameObject storyImageGo;
    [SerializeField] private TextMeshProUGUI modeText;

    /// <summary>
    /// Copied from the saved level on each enable and in Start.
    /// </summary>
    private int currentLevel;


    public void OnEnable()
    {
        if (GameDataScript.gameData != null) {
            // The assignment sets the field before SetLevel runs, so the checks at the end of
            // SetLevel see the same level. The null check skips this when game data isn't loaded
            // yet.
            SetLevel(currentLevel = GameDataScript.gameData.currentLevel);
        }

        // While enabled, a story tutorial request from MenuUiScript switches this popup to story.
        MenuUiScript.onShowStoryTutorial += SetLevelForStoryTut;
    }

    public void OnDisable()
    {
        // Paired with the subscription in OnEnable, so a disabled popup ignores tutorial requests.
        MenuUiScript.onShowStoryTutorial -= SetLevelForStoryTut;
    }

	// Use this for initialization
	void Start () {
	    // On first activation OnEnable runs before Start, so when game data is already loaded
	    // SetLevel runs twice with the same level.
	    currentLevel = GameDataScript.gameData.currentLevel;

        SetLevel(currentLevel);
    }

    // Update is called once per frame
    void Update ()
	{
	
	}


    private void setPlatformServiceButtons()
    {
        // Android gets its game service buttons; every other platform gets the iOS set.
        if (Application.platform == RuntimePlatform.Android)
        {
            androidGSButtonsGo.SetActive(true);
            iOSGSButtonsGo.SetActive(false);
        }
        else
        {
            androidGSButtonsGo.SetActive(false);
            iOSGSButtonsGo.SetActive(true);
        }
    }

    public void NextLevel()
    {
        // The index cycles -1 (story), 0, 1, 2 and wraps, so the next level after 2 is -1.
        currentLevel++;

        if (currentLevel > 2)
        {
            currentLevel = -1;
        }
        
        SetLevel(currentLevel);
    }

    public void PreviousLevel()
    {
        // Wraps the other way: the previous level before -1 is 2.
        currentLevel--;

        if (currentLevel < -1)
        {
            currentLevel = 2;
        }
       
        SetLevel(currentLevel);
    }

    public void SetLevelForStoryTut()
    {
        // Sets the field as well, so the checks after the switch in SetLevel don't rewrite the
        // saved level.
        currentLevel = -1;
        SetLevel(-1);
    }

    /// <summary>
    /// Shows level -1 as story and 0 to 2 as arcade modes, setting GameDataScript.gameMode for
    /// each. The image path uses Level+1, so -1 loads lvl00_Field and 2 loads lvl03_Field. Playable
    /// choices are written to gameData.currentLevel and saved; a locked mode shows its unlock text,
    /// hides play and leaves the saved level alone. Other values reach default and change only the
    /// image.
    /// </summary>
    public void SetLevel(int Level)
    {
        //set image
        levelImage.GetComponent<Image>().sprite= Resources.Load<Sprite>("Textures/Levels/lvl0" + (Level+1) + "_Field");

        switch (Level)
        {
           // Story hides the level name, preview and game service buttons, and play is always
           // available.
           case -1:
                GameDataScript.gameMode = "story";
                GameDataScript.gameData.currentLevel = -1;
                LevelText.transform.gameObject.SetActive(false);
                playButtonGo.SetActive(true);
                LevelUnlockText.gameObject.SetActive(false);
                storyImageGo.SetActive(true);
                androidGSButtonsGo.SetActive(false);
                iOSGSButtonsGo.SetActive(false);
                levelImage.SetActive(false);
                modeText.text = LEManager.Get(LEKeys.storymode);
                GDEDataManager.Save();
                break;
			// The first mode is always playable; difficultyImage fill rises through the modes as
			// 0.247, 0.5 and 1.
			case 0:
                GameDataScript.gameMode = "arcade";
                GameDataScript.gameData.currentLevel = 0;
		        LevelText.text = "MEADOWS";
                HighScoreText.text = LEManager.Get(LEKeys.highscore)+" "+ GameDataScript.gameData.highscore;
				LevelText.transform.gameObject.SetActive(true);
                storyImageGo.SetActive(false);
                playButtonGo.SetActive(true);
				levelImage.SetActive(true);
				difficultyImage.fillAmount = 0.247f;
                LevelUnlockText.gameObject.SetActive(false);
                setPlatformServiceButtons();
                modeText.text = LEManager.Get(LEKeys.arcademode);
                GDEDataManager.Save();
                break;
            case 1:
                GameDataScript.gameMode = "arcade";
                LevelText.text = "BLIZZARD";
                HighScoreText.text = LEManager.Get(LEKeys.highscore)+" "+ GameDataScript.gameData.highscore2;
                difficultyImage.fillAmount = 0.5f;
                storyImageGo.SetActive(false);
                LevelText.transform.gameObject.SetActive(true);
                levelImage.SetActive(true);
                setPlatformServiceButtons();
                modeText.text = LEManager.Get(LEKeys.arcademode);
                // Unlocked: makes this mode current, saves, clears newLevelUnlocked if it flags
                // this mode (1 here, 2 for the third), and refreshes the menu badges.
                if (GameDataScript.gameData.level2unlocked)
                {
                    playButtonGo.SetActive(true);
                    LevelUnlockText.gameObject.SetActive(false);
                    GameDataScript.gameData.currentLevel = 1;
                    GDEDataManager.Save();
                    if (GameDataScript.gameData.newLevelUnlocked == 1)
                    {
                        GameDataScript.gameData.newLevelUnlocked = 0;
                    }
                    menuScript.indicatorUpdates();

                }
                else
                {
                    // Locked: play is hidden and the unlock hint is shown.
                    playButtonGo.SetActive(false);
                    LevelUnlockText.gameObject.SetActive(true);
                    LevelUnlockText.text = LEManager.Get(LEKeys.level2Unlock);
                }
                break;

            case 2:
                GameDataScript.gameMode = "arcade";
                LevelText.text = "INFERNO";
                HighScoreText.text = LEManager.Get(LEKeys.highscore)+" "+ GameDataScript.gameData.highscore3;
                difficultyImage.fillAmount = 1;
                storyImageGo.SetActive(false);
                LevelText.transform.gameObject.SetActive(true);
                levelImage.SetActive(true);
                setPlatformServiceButtons();
                modeText.text = LEManager.Get(LEKeys.arcademode);

                if (GameDataScript.gameData.level3unlocked)
                {
                    playButtonGo.SetActive(true);
                    LevelUnlockText.gameObject.SetActive(false);
                    GameDataScript.gameData.currentLevel = 2;
                    GDEDataManager.Save();
                    if (GameDataScript.gameData.newLevelUnlocked == 2)
                    {
                        GameDataScript.gameData.newLevelUnlocked = 0;
                    }
                    menuScript.indicatorUpdates();
                }
                else
                {
                    playButtonGo.SetActive(false);
                    LevelUnlockText.gameObject.SetActive(true);
                    LevelUnlockText.text = LEManager.Get(LEKeys.level3Unlock);
                }
                break;

            default:
                break;
                
        }

        // These checks use the field currentLevel, not the Level argument, so they act on the last
        // level chosen by navigation.
        if (currentLevel == 1 && GameDataScript.gameData.level2unlocked)
        {
            GameDataScript.gameData.currentLevel = 1;
            GDEDataManager.Save();
        }

        if (currentLevel == 2 && GameDataScript.gameData.level3unlocked)
        {
            GameDataScript.gameData.currentLevel = 2;
            GDEDataManager.Save();
        }
    }

    public void LeaderboardsPressed()
    {
        // Without a connection the press only starts connecting, so the leaderboard UI opens on a
        // later press.
        if (Singleton<UM_GameServiceManager>.Instance.IsConnected)
        {
            UM_GameServiceManager.Instance.ShowLeaderBoardsUI();
        }
        else
        {
            UM_GameServiceManager.Instance.Connect();
        }
    }

    public void AchievementsPressed()
    {
        if (Singleton<UM_GameServiceManager>.Instance.IsConnected)
        {
            UM_GameServiceManager.Instance.ShowAchievementsUI();
        }
        else
        {
            UM_GameServiceManager.Instance.Connect();
        }
    }
    
}
