/*
 * When enabled, compares the player's highest unlocked level with fixed story levels. For a story
 * not yet watched, it activates that story's object one frame later, which starts its dialogs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StoryRootScript : MonoBehaviour
{

    //dialogs
    [SerializeField] private GameObject[] storyGOs; //needs to be same dimesions as storiesWatched in GameDataScript

    /// <summary>
    /// Index i pairs storyLevels[i] with storyGOs[i] and storiesWatched[i]; for example,
    /// highestUnlocked 21 matches i = 2.
    /// </summary>
    private int[] storyLevels = new int[] { 1, 11, 21, 31, 41, 51 }; //needs to be same dimesions as storiesWatched in GameDataScript

    public void OnEnable()
    {
        for (int i = 0; i < storyLevels.Length; i++)
        {
            if (GameDataScript.levelsdata.highestUnlocked == storyLevels[i])
            {
                if (!GameDataScript.levelsdata.storiesWatched[i])
                {
                    StartCoroutine(ShowStory(i));
                    Debug.Log("Show Story" + i);
                }
            }
        }
        if (GameDataScript.levelsdata.highestUnlocked == 60)
        {
            // Index 6 has no entry in storyLevels, so it is checked here, and storyGOs needs a
            // seventh entry.
            if (!GameDataScript.levelsdata.storiesWatched[6] && GameDataScript.levelsdata.lvl[59].completed)
            {
                StartCoroutine(ShowStory(6)); 
            }
        }
    }

    IEnumerator ShowStory(int StoryId)
    {
        // yield return 0 waits one frame before the object is activated.
        yield return 0;
        storyGOs[StoryId].SetActive(true);
    }

    void Start()
    {
    }

    void Update()
    {

    }


}
