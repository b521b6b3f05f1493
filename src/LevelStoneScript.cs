/*
 * Shows one level's stone on the map: active or inactive art and child 6 depending on whether the
 * level is unlocked, plus the level number and 0 to 3 stars from the saved rating. The stone whose
 * number equals highestUnlocked waits one frame, then sends its position to
 * LevelMapScript.initDynamicObjects. Pressing a stone stores it as the selected level and raises
 * onLevelPressed, which LevelMapScript handles by opening the pre-level overlay.
 */
using TMPro;
using UnityEngine;


//for visuals on level map screen
public class LevelStoneScript : MonoBehaviour
{
    //these game objects are mappanels and lock1 etc
    [SerializeField] private GameObject activeImageGO;
    [SerializeField] private GameObject inActiveImageGO;
    [SerializeField] private GameObject Star1GO;
    [SerializeField] private GameObject Star2GO;
    /// <summary>
    /// One-based level number; init reads lvl[levelNumber-1].
    /// </summary>
    public int levelNumber;
    [SerializeField] private GameObject Star3GO;
    [SerializeField] private GameObject preLevelOverlayGO;
    [SerializeField] private TextMeshProUGUI levelText;
    [SerializeField] private LevelMapScript mapStageScript;

    
    public delegate void levelPressedDel();
    public static event levelPressedDel onLevelPressed;


    // Start is called before the first frame update
    void Start()
    {
        init();
    }

    // Update is called once per frame
    void Update()
    {
        
    }


    public void OnEnable () {

        // Skips init until the level data exists; Start calls init as well, so on first activation
        // it can run twice, which is harmless because init resets the stars first.
        if (GameDataScript.levelsdata != null) {

            init();
        
        }

    }


    //get position of the highest level stone
    //and send it to the map
    //set camera to highest level stone
    //set character position to highest level stone
    System.Collections.IEnumerator SetCharcterPosition() {
        // Yielding 0 waits one frame, so the position is read after this frame rather than during
        // init.
        yield return 0;
        mapStageScript.initDynamicObjects(gameObject.GetComponent<RectTransform>().position);
        
    }

 


    void init()
    {
        
        // Stars are cleared first so re-running init with a lower rating leaves no stale stars.
        Star1GO.SetActive(false);
        Star2GO.SetActive(false);
        Star3GO.SetActive(false);

        if (levelNumber == GameDataScript.levelsdata.highestUnlocked) {

            StartCoroutine(SetCharcterPosition());
        }


        // Levels above highestUnlocked show the inactive art and hide child 6; highestUnlocked
        // itself counts as unlocked.
        if (levelNumber > GameDataScript.levelsdata.highestUnlocked)
        {
            activeImageGO.SetActive(false);
            inActiveImageGO.SetActive(true);
            transform.GetChild(6).gameObject.SetActive(false);

        }
        else
        {
            activeImageGO.SetActive(true);
            inActiveImageGO.SetActive(false);
            transform.GetChild(6).gameObject.SetActive(true);
        }


        levelText.text = levelNumber.ToString();



        // Ratings outside 0 to 3 fall to default and show no stars.
        switch (GameDataScript.levelsdata.lvl[levelNumber-1].starRating)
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
            default:
                break;
        }

    }



    public void LevelPressed()
    {

        GameDataScript.levelsdata.selectedLevel  = levelNumber;
        Debug.Log("SelectedLEvel is " + GameDataScript.levelsdata.selectedLevel);

        // Guarded so a press with no listeners still stores the selection without throwing.
        if(onLevelPressed != null)
            onLevelPressed();

    }


}
