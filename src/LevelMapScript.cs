/*
 * Runs the level map screen. On enable it scrolls to the bottom, switches the game state to map,
 * hooks the stone and overlay events, swaps to menu music, evaluates five star locks and may
 * request an interstitial ad. Each lock compares the total stars across all levels with a
 * threshold (15, 35, 65, 100, 140) and can pin or advance highestUnlocked at levels 10 to 51. The
 * stone for the highest unlocked level later calls initDynamicObjects to place the particles, the
 * player marker and the scroll position.
 */
using UnityEngine;
using DG.Tweening;

public class LevelMapScript : MonoBehaviour
{

    //handles back button not yet animated
    [SerializeField] private GameObject preLevelOverlayGO;
   
    [SerializeField] private GameObject stoneParticles;

    [SerializeField] private GameObject menuStage;

    [SerializeField] private AudioSfxScript audioScript;

    [SerializeField] private GameObject playerMap;

    [SerializeField] private UnityEngine.UI.ScrollRect scrollrect;

    public Vector3 highestLevelStonePosV2;



    public int totalStars = 0;
    /// <summary>
    /// Thresholds are cumulative totals of starRating over every level, not stars within one
    /// section.
    /// </summary>
    private const int LOCK1STARS = 15;
    private const int LOCK2STARS = 35;
    private const int LOCK3STARS = 65;
    private const int LOCK4STARS = 100;
    private const int LOCK5STARS = 140;



    [SerializeField] private GameObject Lock1Go;
    [SerializeField] private GameObject Lock2Go;
    [SerializeField] private GameObject Lock3Go;
    [SerializeField] private GameObject Lock4Go;
    [SerializeField] private GameObject Lock5Go;

    
    public delegate void showInterstitialAd();
    /// <summary>
    /// Raised only when it has subscribers; CheckForInterstitial checks for null before invoking.
    /// </summary>
    public static event showInterstitialAd onShowInterstitialAd;

    private const int AD_INTERVAL = 2;
    /// <summary>
    /// An ad needs highestUnlocked strictly above 11 and at least 2 plays since the last ad.
    /// </summary>
    private const int MIN_AD_LEVEL = 11;
    // Start is called before the first frame update

    public void OnEnable(){
        // Starts at the bottom; initDynamicObjects may move it once the highest stone reports its
        // position.
        scrollrect.verticalNormalizedPosition = 0;
        
        // ChangeState fires onChangeState, which makes HudStageScript show the navbar, coins and
        // hearts.
        GameDataScript.ChangeState(GameDataScript.GameState.map);
        
        LevelStoneScript.onLevelPressed += OnLevelPressed;
        PreLevelOverlayScript.onOverviewClosed += OnOverlayClosed;

        preLevelOverlayGO.SetActive(false);
        stoneParticles.SetActive(true);
        audioScript.stopLevel1Music();

        audioScript.playMenuMusic();

        SetLevelLocks();

        // Runs after SetLevelLocks, so the ad check sees any highestUnlocked change made there.
        CheckForInterstitial();
	
		
		GameDataScript.gameMode = "story";
    }

    //shows an interstitial ad when the map opens after enough plays since the last ad
    private void CheckForInterstitial() {

        // Example: highestUnlocked 12 with 2 plays shows the ad and resets the counter;
        // highestUnlocked 11 never qualifies.
        if(GameDataScript.levelsdata.highestUnlocked > MIN_AD_LEVEL && GameDataScript.gameData.gamePlaysSinceLastAd >= AD_INTERVAL && onShowInterstitialAd != null) {

            onShowInterstitialAd();
            GameDataScript.gameData.gamePlaysSinceLastAd = 0;
        }

        // Saves on every map open, whether or not an ad was shown.
        GameDataEditor.GDEDataManager.Save();

    }

    void SetLevelLocks() {

        // Reset before summing so re-enabling the map does not add onto the previous total.
        totalStars = 0;
        for (int i = 0; i < GameDataScript.levelsdata.lvl.Count; i++)
        {
            totalStars += GameDataScript.levelsdata.lvl[i].starRating;
        }

        Debug.Log("Total Stars: " + totalStars);

        // The progress label sits at child 0 and then its child 0 of the lock, e.g. "12/15".
        Lock1Go.transform.GetChild(0).GetChild(0).GetComponent<TMPro.TextMeshProUGUI>().text = totalStars + "/" + LOCK1STARS;


        // lvl is zero-based, so lvl[9] is level 10. With level 10 starred and level 11 unplayed,
        // 14 total stars pins highestUnlocked at 10 and 15 stars sets it to 11.
        if ((GameDataScript.levelsdata.lvl[9].starRating > 0) && (GameDataScript.levelsdata.lvl[10].starRating == 0) && totalStars < LOCK1STARS)
        {
            GameDataScript.levelsdata.highestUnlocked = 10;
            GameDataEditor.GDEDataManager.Save();
        } 


        if ((GameDataScript.levelsdata.lvl[9].starRating > 0) && (GameDataScript.levelsdata.lvl[10].starRating == 0) && totalStars >= LOCK1STARS)
        {
            GameDataScript.levelsdata.highestUnlocked = 11;
            GameDataEditor.GDEDataManager.Save();
        } 

        // A reached lock is hidden; this method only deactivates locks and never turns them back
        // on.
        if (totalStars >= LOCK1STARS )
        {
            
            
            
          Lock1Go.SetActive(false);
           
        }
        else
        {
            // Child 1 is set to -32 degrees, then tweened to 30 over 0.8 s in an endless yoyo.
            // Restart replays the tween from the start on each enable.
            Lock1Go.transform.GetChild(1).gameObject.GetComponent<RectTransform>().rotation = Quaternion.Euler(new Vector3(0, 0,-32));
            Lock1Go.transform.GetChild(1).gameObject.GetComponent<RectTransform>().DORotate(new Vector3(0, 0, 30), 0.8f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutQuad).Restart();
        }


        Lock2Go.transform.GetChild(0).GetChild(0).GetComponent<TMPro.TextMeshProUGUI>().text = totalStars + "/" + LOCK2STARS;

        // Same gate for the second lock: level 20 starred and level 21 unplayed; 35 stars sets
        // highestUnlocked to 21, fewer pins it at 20.
        if ((GameDataScript.levelsdata.lvl[19].starRating > 0) && (GameDataScript.levelsdata.lvl[20].starRating == 0) && totalStars < LOCK2STARS)
        {
            GameDataScript.levelsdata.highestUnlocked = 20;
            GameDataEditor.GDEDataManager.Save();
        } 

        if ((GameDataScript.levelsdata.lvl[19].starRating > 0) && (GameDataScript.levelsdata.lvl[20].starRating == 0) && totalStars >= LOCK2STARS)
        {
            GameDataScript.levelsdata.highestUnlocked = 21;
            GameDataEditor.GDEDataManager.Save();
        }

        if (totalStars >= LOCK2STARS)
        {
            
            
            
          Lock2Go.SetActive(false);
           
        }
        else
        {
            Lock2Go.transform.GetChild(1).gameObject.GetComponent<RectTransform>().rotation = Quaternion.Euler(new Vector3(0, 0,-30));
            Lock2Go.transform.GetChild(1).gameObject.GetComponent<RectTransform>().DORotate(new Vector3(0, 0, 30), 0.8f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutQuad).Restart();
        }


        Lock3Go.transform.GetChild(0).GetChild(0).GetComponent<TMPro.TextMeshProUGUI>().text = totalStars + "/" + LOCK3STARS;

        // Third gate between levels 30 and 31 at 65 stars.
        if ((GameDataScript.levelsdata.lvl[29].starRating > 0) && (GameDataScript.levelsdata.lvl[30].starRating == 0) && totalStars < LOCK3STARS)
        {
            GameDataScript.levelsdata.highestUnlocked = 30;
            GameDataEditor.GDEDataManager.Save();
        } 

        if ((GameDataScript.levelsdata.lvl[29].starRating > 0) && (GameDataScript.levelsdata.lvl[30].starRating == 0) && totalStars >= LOCK3STARS)
        {
            GameDataScript.levelsdata.highestUnlocked = 31;
            GameDataEditor.GDEDataManager.Save();
        }

        if (totalStars >= LOCK3STARS)
        {
            
            
            
          Lock3Go.SetActive(false);
           
        }
        else
        {
            Lock3Go.transform.GetChild(1).gameObject.GetComponent<RectTransform>().rotation = Quaternion.Euler(new Vector3(0, 0,-30));
            Lock3Go.transform.GetChild(1).gameObject.GetComponent<RectTransform>().DORotate(new Vector3(0, 0, 30), 0.8f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutQuad).Restart();
        }



        
        Lock4Go.transform.GetChild(0).GetChild(0).GetComponent<TMPro.TextMeshProUGUI>().text = totalStars + "/" + LOCK4STARS;

        // Fourth gate between levels 40 and 41 at 100 stars.
        if ((GameDataScript.levelsdata.lvl[39].starRating > 0) && (GameDataScript.levelsdata.lvl[40].starRating == 0) && totalStars < LOCK4STARS)
        {
            GameDataScript.levelsdata.highestUnlocked = 40;
            GameDataEditor.GDEDataManager.Save();
        } 

        if ((GameDataScript.levelsdata.lvl[39].starRating > 0) && (GameDataScript.levelsdata.lvl[40].starRating == 0) && totalStars >= LOCK4STARS)
        {
            GameDataScript.levelsdata.highestUnlocked = 41;
            GameDataEditor.GDEDataManager.Save();
        }

        if (totalStars >= LOCK4STARS)
        {
            
            
            
          Lock4Go.SetActive(false);
           
        }
        else
        {
            Lock4Go.transform.GetChild(1).gameObject.GetComponent<RectTransform>().rotation = Quaternion.Euler(new Vector3(0, 0,-30));
            Lock4Go.transform.GetChild(1).gameObject.GetComponent<RectTransform>().DORotate(new Vector3(0, 0, 30), 0.8f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutQuad).Restart();
        }


        
        Lock5Go.transform.GetChild(0).GetChild(0).GetComponent<TMPro.TextMeshProUGUI>().text = totalStars + "/" + LOCK5STARS;

        // Fifth gate between levels 50 and 51 at 140 stars; lvl must hold at least 51 entries for
        // these indices.
        if ((GameDataScript.levelsdata.lvl[49].starRating > 0) && (GameDataScript.levelsdata.lvl[50].starRating == 0) && totalStars < LOCK5STARS)
        {
            GameDataScript.levelsdata.highestUnlocked = 50;
            GameDataEditor.GDEDataManager.Save();
        } 

        if ((GameDataScript.levelsdata.lvl[49].starRating > 0) && (GameDataScript.levelsdata.lvl[50].starRating == 0) && totalStars >= LOCK5STARS)
        {
            GameDataScript.levelsdata.highestUnlocked = 51;
            GameDataEditor.GDEDataManager.Save();
        }


        if (totalStars >= LOCK5STARS)
        {
            
            
            
          Lock5Go.SetActive(false);
           
        }
        else
        {
            Lock5Go.transform.GetChild(1).gameObject.GetComponent<RectTransform>().rotation = Quaternion.Euler(new Vector3(0, 0,-30));
            Lock5Go.transform.GetChild(1).gameObject.GetComponent<RectTransform>().DORotate(new Vector3(0, 0, 30), 0.8f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutQuad).Restart();
        }
        
    }

    public void OnDisable(){
        LevelStoneScript.onLevelPressed -= OnLevelPressed;
        PreLevelOverlayScript.onOverviewClosed -= OnOverlayClosed;
        // Menu music stops here and starts again on the next OnEnable.
        audioScript.stopMenuMusic();

    }

    /// <summary>
    /// The parameter hides the public field of the same name. The marker is placed 2 units left of
    /// and 0.5 above the stone. Example: an anchored y of 3512 gives (3512-300)/6424 = 0.5 scroll;
    /// at 300 or below the scroll stays at the bottom.
    /// </summary>
    public void initDynamicObjects(Vector3 highestLevelStonePosV2){
        
        stoneParticles.GetComponent<RectTransform>().position = highestLevelStonePosV2;
        playerMap.GetComponent<RectTransform>().position = new Vector3(highestLevelStonePosV2.x - 2, highestLevelStonePosV2.y +.5f, highestLevelStonePosV2.z); 
        Debug.Log(playerMap.GetComponent<RectTransform>().anchoredPosition.y + " PLayer Position");
        if(playerMap.GetComponent<RectTransform>().anchoredPosition.y > 300){
            scrollrect.verticalNormalizedPosition = (playerMap.GetComponent<RectTransform>().anchoredPosition.y - 300)/6424;
        }else{
            scrollrect.verticalNormalizedPosition = 0;
        }
    }

    // Update is called once per frame
    void Start()
    {
        
    }

    void Update()
    {

        if (Input.GetKeyDown(KeyCode.Escape)){
            
            // Escape only returns home while no shop is open.
            if(!GameDataScript.isShopOpen){
                OnHomePressed();
            }
       
        }
    }

    public void OnLevelPressed()
    {
        // Opened through LevelStoneScript.onLevelPressed; the particles are hidden while the
        // overlay is up.
        preLevelOverlayGO.SetActive(true);
        stoneParticles.SetActive(false);

    }

    public void OnOverlayClosed(){

        stoneParticles.SetActive(true);
        // The overlay's own CloseOverlay does the closing; this only restores the particles first.
        preLevelOverlayGO.GetComponent<PreLevelOverlayScript>().CloseOverlay();
    }

    public void OnHomePressed()
    {
        // Deactivating runs OnDisable, which unsubscribes and stops the menu music.
        this.gameObject.SetActive(false);
        menuStage.SetActive(true);

    }


}
