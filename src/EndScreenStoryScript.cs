/*
 * Runs the results screen for a finished story level each time it is enabled. A linear DOTween
 * tween counts tweenScore from 0 to the run's score; ScoreCounting shows each value and reveals up
 * to three stars as thresholds are passed, and FinishCounting pulses the score text. Right after
 * starting the tween, OnEnable updates the saved level record: it marks the level completed, keeps
 * the best score, sets the star rating from it, unlocks the next level, unlocks the second and
 * third modes once highestUnlocked passes 20 and 40, and saves. Three static events report the
 * start of the count, each star and the end of the count to any subscribers.
 */
using GameDataEditor;
using LocalizationEditor;
using UnityEngine;

using TMPro;

using DG.Tweening;


public class EndScreenStoryScript : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI congratsText;
    [SerializeField] private TextMeshProUGUI levelText;
    [SerializeField] private TextMeshProUGUI scoreText;

    [SerializeField] private GameObject star1GO;
    [SerializeField] private GameObject star2GO;
    [SerializeField] private GameObject star3GO;


    [SerializeField] private GameObject StarPfxPrefab;

    [SerializeField] private GameplayMasterScript gameplayscript;

    public delegate void starunlock();

    /// <summary>
    /// Raised once for each star revealed during the count, so at most three times per showing.
    /// </summary>
    public static event starunlock onStarUnlock;

    public delegate void startCountScore();

    public static event startCountScore onStartCountScore;

    public delegate void stopCountScore();

    /// <summary>
    /// Raised by FinishCounting after the count tween completes.
    /// </summary>
    public static event stopCountScore onStopCountScore;

    /// <summary>
    /// Zero-based index into levelsdata.lvl, set in OnEnable from the stored one-based
    /// selectedLevel; e.g. a stored 5 reads lvl[4].
    /// </summary>
    private int selectedLevel;
    private int tweenScore;



    private void Start()
    {
        
    }

    public void OnEnable()
    {
        GameDataScript.ChangeState(GameDataScript.GameState.gameoverlay);
        selectedLevel = GameDataScript.levelsdata.selectedLevel - 1;

        congratsText.text = LEManager.Get(LEKeys.congratulation);
        levelText.text = "LEVEL " + GameDataScript.levelsdata.lvl[selectedLevel].number + " " + LEManager.Get(LEKeys.completed);

        star1GO.SetActive(false);
        star2GO.SetActive(false);
        star3GO.SetActive(false);

        tweenScore = 0;

        //if level score below 50, be quicker then above 50 points
	    float duration = gameplayscript.score < 50 ? 1 : 2.5f;
	    
        // Tweens tweenScore linearly from 0 to the final score; ScoreCounting runs on each update
        // and FinishCounting at the end. A score of 120 over 2.5 s climbs about 48 points per
        // second.
        DOTween.To(() => tweenScore, x => tweenScore = x, gameplayscript.score, duration)
	        .OnUpdate(ScoreCounting)
	        .OnComplete(FinishCounting)
	        .SetEase(Ease.Linear);

	    if (onStartCountScore != null)
	    {
		    onStartCountScore.Invoke();
	    }



        // setup star and score
        GameDataScript.levelsdata.lvl[selectedLevel].completed = true;

        // Keeps the best score; a tie rewrites the same value.
        if ( gameplayscript.score >= GameDataScript.levelsdata.lvl[selectedLevel].score)
        {
            GameDataScript.levelsdata.lvl[selectedLevel].score= gameplayscript.score;
        }
        // The rating follows the best score kept above, so a replay with a lower score keeps the
        // stars already earned. Checks run in ascending order, so the highest threshold reached wins.
        if (GameDataScript.levelsdata.lvl[selectedLevel].score >= GameDataScript.levelsdata.lvl[selectedLevel].starScore1)
        {
            GameDataScript.levelsdata.lvl[selectedLevel].starRating = 1;
        }
        if (GameDataScript.levelsdata.lvl[selectedLevel].score >= GameDataScript.levelsdata.lvl[selectedLevel].starScore2)
        {
            GameDataScript.levelsdata.lvl[selectedLevel].starRating = 2;

        }
        if (GameDataScript.levelsdata.lvl[selectedLevel].score >= GameDataScript.levelsdata.lvl[selectedLevel].starScore3)
        {
            GameDataScript.levelsdata.lvl[selectedLevel].starRating = 3;

        }

        //unlock next level
        if (GameDataScript.levelsdata.lvl[selectedLevel].number == GameDataScript.levelsdata.highestUnlocked)
        {
            // Only finishing the highest unlocked level opens another, and only if one exists;
            // with 60 available levels, finishing level 60 leaves highestUnlocked at 60.
            if (GameDataScript.levelsdata.availableLevels > GameDataScript.levelsdata.lvl[selectedLevel].number)
            {
                GameDataScript.levelsdata.highestUnlocked += 1;
            }
        }

        //Unlock second game mode
        if (GameDataScript.levelsdata.highestUnlocked > 20 && !GameDataScript.gameData.level2unlocked)
        {
            // Flag 1 marks the second mode as new; EndScreenScript lights the home badge for it
            // and LevelSelectUiScript clears it when that mode is viewed while unlocked.
            GameDataScript.gameData.newLevelUnlocked = 1;

            GameDataScript.gameData.level2unlocked = true;

            UM_GameServiceManager.Instance.UnlockAchievement("unlocklevel2");

            GDEDataManager.Save();
        }

        //Unlock third game mode
        if (GameDataScript.levelsdata.highestUnlocked > 40 && !GameDataScript.gameData.level3unlocked)
        {
            // When both thresholds are passed in one run, this overwrites the flag with 2.
            GameDataScript.gameData.newLevelUnlocked = 2;

            GameDataScript.gameData.level3unlocked = true;

            UM_GameServiceManager.Instance.UnlockAchievement("unlocklevel3");

            GDEDataManager.Save();
        }

        // Saves the completion, best score, rating and level unlock even when neither mode unlock
        // ran.
        GDEDataManager.Save();
        // The event label is LVL_ followed by the one-based level number, and the value is the
        // saved star rating.
        SA.Analytics.Google.Manager.Client.SendEventHit("levelend", "LVL_"+(selectedLevel+1), "Win", GameDataScript.levelsdata.lvl[selectedLevel].starRating, false);
    }

    private void ScoreCounting()
    {
        scoreText.text = tweenScore.ToString();

        // Stars follow the counted score of this run, not the saved best, and activeSelf keeps
        // each one from appearing twice; OnEnable hides all three first.
        if (!star1GO.activeSelf && tweenScore >= GameDataScript.levelsdata.lvl[selectedLevel].starScore1)
        {
            star1GO.SetActive(true);
            // From() animates the scale up from 0 to its set value with an overshoot.
            star1GO.GetComponent<RectTransform>().DOScale(0, 0.3f).From().SetEase(Ease.OutBack);
            Instantiate(StarPfxPrefab, star1GO.GetComponent<RectTransform>().position, Quaternion.identity);
            
            if(onStarUnlock!=null)
            {
                onStarUnlock.Invoke();
            }

        }

        if (!star2GO.activeSelf && tweenScore >= GameDataScript.levelsdata.lvl[selectedLevel].starScore2)
        {
            star2GO.SetActive(true);
            star2GO.GetComponent<RectTransform>().DOScale(0, 0.3f).From().SetEase(Ease.OutBack);
            Instantiate(StarPfxPrefab, star2GO.GetComponent<RectTransform>().position, Quaternion.identity);

            if(onStarUnlock!=null)
            {
                onStarUnlock.Invoke();
            }
        }

        if (!star3GO.activeSelf && tweenScore >= GameDataScript.levelsdata.lvl[selectedLevel].starScore3)
        {
            star3GO.SetActive(true);
            star3GO.GetComponent<RectTransform>().DOScale(0, 0.3f).From().SetEase(Ease.OutBack);
            Instantiate(StarPfxPrefab, star3GO.GetComponent<RectTransform>().position, Quaternion.identity);
            
            if(onStarUnlock!=null)
            {
                onStarUnlock.Invoke();
            }
        }

    }

    private void FinishCounting()
    {
        // Pulses the final score: up to 1.3 in 0.3 s, then back to 1 in 0.3 s.
        Sequence sequence = DOTween.Sequence();
        sequence.Append(scoreText.gameObject.GetComponent<RectTransform>().DOScale(1.3f, 0.3f).SetEase(Ease.OutBack));
        sequence.Append(scoreText.gameObject.GetComponent<RectTransform>().DOScale(1, 0.3f).SetEase(Ease.InBack));

        if (onStopCountScore != null)
        {
            onStopCountScore.Invoke();
        }
    }

    // Update is called once per frame
    void Update ()
    {
        
    }



}
