/*
 * Shows the overview panel for the selected story level before play: star rating, goal mode with
 * its icon and description, and which pet abilities the level allows. Opening it also writes the
 * chosen mode, level setting and pet skin into GameDataScript for the game to use. The panel
 * slides in on enable and slides out through CloseOverlay, which deactivates it and restores its
 * saved position for the next opening. The play and close buttons only raise static events; other
 * components start the game or close the overview.
 */
using DG.Tweening;
using GameDataEditor;
using LocalizationEditor;
using SA.Analytics.Google;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PreLevelOverlayScript : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI levelText;
    [SerializeField] private TextMeshProUGUI levelDescription;
    [SerializeField] private GameObject noPetsGO;
    [SerializeField] private TextMeshProUGUI noPetsText;
    [SerializeField] private GameObject abilitiesGO;
    [SerializeField] private Image gameModeImage;
    public GameObject Star1GO;
    public GameObject Star2GO;
    public GameObject Star3GO;
    /// <summary>
    /// Panel position captured on enable; DisableGO restores it because the close tween moves the
    /// panel away.
    /// </summary>
    private Vector2 initPos;
    [SerializeField] private TextMeshProUGUI cansCountText;
    public delegate void overviewClosed();

    public static event overviewClosed onOverviewClosed;

    [SerializeField] private GameObject[] ActiveAbilityIconsGo;
    /// <summary>
    /// Zero-based index into levelsdata.lvl for the level being shown.
    /// </summary>
    private int selectedLevel;
    public delegate void startGame(string gameMode);

    public static event startGame onStartGame;

    /// <summary>
    /// Stars are hidden first because the panel is reused and a previous level may have shown more.
    /// </summary>
    public void OnEnable()
    {
        Star1GO.SetActive(false);
        Star2GO.SetActive(false);
        Star3GO.SetActive(false);
        // Without loaded level data the panel keeps its previous content and no slide-in runs.
        if (GameDataScript.levelsdata != null)
        {
            // selectedLevel in the level data is 1-based, so level 5 reads lvl[4].
            selectedLevel = GameDataScript.levelsdata.selectedLevel - 1;
            // Ratings 1 to 3 light that many stars; 0 or any other value leaves them all hidden.
            switch (GameDataScript.levelsdata.lvl[selectedLevel].starRating)
            {
                case 0:
                    break;
                case 1:
                    Star1GO.SetActive(true);
                    break;
                case 2:
                    Star1GO.SetActive(true);
                    Star2GO.SetActive(true);
                    break;
                case 3:
                    Star1GO.SetActive(true);
                    Star2GO.SetActive(true);
                    Star3GO.SetActive(true);
                    break;
            }

            initPos = GetComponent<RectTransform>().position;
            // From combined with SetRelative makes the panel start 22 units lower and ease up to
            // its current spot.
            GetComponent<RectTransform>().DOMoveY(-22, 0.4f).SetEase(Ease.OutBack).From().SetRelative();

            levelText.text = "Level " + GameDataScript.levelsdata.selectedLevel;
            noPetsText.text = LEManager.Get(LEKeys.nopetsallowed);

            // The overlay always has exactly four ability icons.
            for (int i = 0; i < 4; i++)
                ActiveAbilityIconsGo[i].SetActive(false);

            bool petsActive = false;
            // A non-empty abilitiesAvailable list means pets are allowed; its first four entries
            // then pick the icons, so such a list needs at least four entries.
            if (GameDataScript.levelsdata.lvl[selectedLevel].abilitiesAvailable.Count > 0)
            {
                petsActive = true;
                GameDataScript.levelsdata.petSkinID = GameDataScript.levelsdata.lvl[selectedLevel].petSkinID;

                for (int i = 0; i < 4; i++)
                    if (GameDataScript.levelsdata.lvl[selectedLevel].abilitiesAvailable[i])
                        ActiveAbilityIconsGo[i].SetActive(true);
            }

            if (petsActive)
            {
                abilitiesGO.SetActive(true);
                noPetsGO.SetActive(false);
            }
            else
            {
                abilitiesGO.SetActive(false);
                noPetsGO.SetActive(true);
            }

            // The level type string picks the sub game mode, goal icon and description; an
            // unrecognised type leaves all three as they were.
            switch (GameDataScript.levelsdata.lvl[selectedLevel].type)
            {
                case "score":
                    GameDataScript.subGameMode = GameDataScript.SubGameModes.score;
                    gameModeImage.sprite = Resources.Load<Sprite>("Textures/LevelGoals/Mode_score");
                    levelDescription.text = LEManager.Get(LEKeys.scoremodedescription);
                    break;
                case "acc":
                    GameDataScript.subGameMode = GameDataScript.SubGameModes.acc;
                    gameModeImage.sprite = Resources.Load<Sprite>("Textures/LevelGoals/Mode_acc");
                    levelDescription.text = LEManager.Get(LEKeys.accmodedescription);
                    break;
                case "timed":
                    GameDataScript.subGameMode = GameDataScript.SubGameModes.timed;
                    gameModeImage.sprite = Resources.Load<Sprite>("Textures/LevelGoals/Mode_timed");
                    levelDescription.text = LEManager.Get(LEKeys.timedmodedescription);
                    break;
                case "fly":
                    GameDataScript.subGameMode = GameDataScript.SubGameModes.fly;
                    gameModeImage.sprite = Resources.Load<Sprite>("Textures/LevelGoals/Mode_Fly");
                    levelDescription.text = LEManager.Get(LEKeys.flymodedescription);
                    break;
                case "coins":
                    GameDataScript.subGameMode = GameDataScript.SubGameModes.coins;
                    gameModeImage.sprite = Resources.Load<Sprite>("Textures/LevelGoals/Mode_Coins");
                    levelDescription.text = LEManager.Get(LEKeys.coinmodedescription);
                    break;
                case "feed":
                    GameDataScript.subGameMode = GameDataScript.SubGameModes.feed;
                    gameModeImage.sprite = Resources.Load<Sprite>("Textures/LevelGoals/Mode_Feed");
                    levelDescription.text = LEManager.Get(LEKeys.feedmodedescription);
                    break;
            }
            // The level setting is stored globally here and also sent with onStartGame in
            // PlayPressed.
            GameDataScript.storyLevelSetting = GameDataScript.levelsdata.lvl[selectedLevel].levelSetting;
        }
    }

    /// <summary>
    /// Moves the panel 22 units down, then DisableGO hides it and puts it back.
    /// </summary>
    public void CloseOverlay()
    {
        GetComponent<RectTransform>().
            DOMoveY(-22, 0.4f).SetEase(Ease.OutBack).SetRelative().OnComplete(DisableGO);
    }

    public void PlayPressed()
    {
        // Nothing happens without a listener or with no lives left; the analytics hit uses the
        // 1-based level number.
        if (onStartGame != null && GameDataScript.gameData.lifesLeft > 0)
        {
            onStartGame(GameDataScript.levelsdata.lvl[selectedLevel].levelSetting);
            Manager.Client.SendEventHit("levelstart","LevelNr" + (selectedLevel+1));
        }
    }

    private void DisableGO()
    {
        gameObject.SetActive(false);
        GetComponent<RectTransform>().position = initPos;
    }

    private void Start()
    {
    }

    private void Update()
    {
        // Refreshed every frame so the food can count stays current while the panel is open.
        cansCountText.text = "x" + GameDataScript.gameData.foodCans;
    }

    /// <summary>
    /// Only raises onOverviewClosed; the slide-out itself is done by CloseOverlay.
    /// </summary>
    public void OnClosePressed()
    {
        if (onOverviewClosed != null)
        {
            onOverviewClosed();
        }
    }
}
