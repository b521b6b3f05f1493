/*
 * Shows the game-over panel after a story level is lost. When enabled it sets the game state to
 * the overlay, fills the localized title and description, and reveals one to three stars by
 * comparing the gameplay score with the level's star thresholds. It then sets the goal icon and
 * description from the current sub mode, saves the game data and sends a level-end analytics
 * event. Everything happens in OnEnable, so the panel refreshes each time it is turned on.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class EndScreenStoryScriptLose : MonoBehaviour
{
	
	[SerializeField] private TextMeshProUGUI loseText;
	[SerializeField] private TextMeshProUGUI descriptionText;
	[SerializeField] private GameObject star1GO;
	[SerializeField] private GameObject star2GO;
	[SerializeField] private GameObject star3GO;

	[SerializeField] private GameplayMasterScript gameplayscript;

	[SerializeField] private UnityEngine.UI.Image levelGoalImg;

	private int selectedLevel;
	
	int tweenScore;
	
	public delegate void starunlock ();
	public static event starunlock onStarUnlock;
	
	void Start ()
	{
		
	}
				
	public void OnEnable ()
	{
		
		GameDataScript.ChangeState(GameDataScript.GameState.gameoverlay);
		loseText.text = LocalizationEditor.LEManager.Get(LocalizationEditor.LEKeys.levelfailed);
		if(GameDataScript.levelsdata.lvl[selectedLevel].type == "score")
		{
			descriptionText.text = LocalizationEditor.LEManager.Get(LocalizationEditor.LEKeys.scoremodedescription);
		}
	

		star1GO.SetActive ( false );
		star2GO.SetActive ( false );
		star3GO.SetActive ( false );
		
		// The stored selectedLevel is 1-based while lvl is indexed from 0, so level 3 reads
		// lvl[2].
		selectedLevel = GameDataScript.levelsdata.selectedLevel - 1;
		tweenScore = 0;

		// A star shows only when the score strictly exceeds its threshold, so a score equal to
		// starScore1 leaves the first star hidden. The three checks are independent of each other.
		if(gameplayscript.score > GameDataScript.levelsdata.lvl[selectedLevel].starScore1)
		{
			star1GO.SetActive ( true );
		}
		
		if(gameplayscript.score > GameDataScript.levelsdata.lvl[selectedLevel].starScore2)
		{
			star2GO.SetActive ( true );
		}
		
		if(gameplayscript.score > GameDataScript.levelsdata.lvl[selectedLevel].starScore3)
		{
			star3GO.SetActive ( true );
		}

		// The sub mode picks both the goal icon, loaded by path from a Resources folder, and the
		// description text. For score mode this repeats the text set above, and any unlisted mode
		// leaves the icon and description unchanged.
		switch (GameDataScript.subGameMode)
		{
			case (GameDataScript.SubGameModes.score):
				levelGoalImg.sprite = Resources.Load<Sprite> ( "Textures/LevelGoals/Mode_score" );
				descriptionText.text = LocalizationEditor.LEManager.Get(LocalizationEditor.LEKeys.scoremodedescription);
				break;
			case (GameDataScript.SubGameModes.acc):
				levelGoalImg.sprite = Resources.Load<Sprite> ( "Textures/LevelGoals/Mode_acc" );
				descriptionText.text = LocalizationEditor.LEManager.Get(LocalizationEditor.LEKeys.accmodedescription);
				break;
			case (GameDataScript.SubGameModes.timed):
				levelGoalImg.sprite = Resources.Load<Sprite> ( "Textures/LevelGoals/Mode_timed" );
				descriptionText.text = LocalizationEditor.LEManager.Get(LocalizationEditor.LEKeys.timedmodedescription);
				break;
			case (GameDataScript.SubGameModes.coins):
				levelGoalImg.sprite = Resources.Load<Sprite> ( "Textures/LevelGoals/Mode_Coins" );
				descriptionText.text = LocalizationEditor.LEManager.Get(LocalizationEditor.LEKeys.coinmodedescription);
				break;
			case (GameDataScript.SubGameModes.fly):
				levelGoalImg.sprite = Resources.Load<Sprite> ( "Textures/LevelGoals/Mode_Fly" );
				descriptionText.text = LocalizationEditor.LEManager.Get(LocalizationEditor.LEKeys.flymodedescription);
				break;
			case (GameDataScript.SubGameModes.feed):
				levelGoalImg.sprite = Resources.Load<Sprite> ( "Textures/LevelGoals/Mode_Feed" );
				descriptionText.text = LocalizationEditor.LEManager.Get(LocalizationEditor.LEKeys.feedmodedescription);
				break;
			default:
				break;
		}

		// Persists game data every time the lose screen is shown.
		GameDataEditor.GDEDataManager.Save();
		
		// Sends the 1-based level number, so a selectedLevel of 2 is reported as LVL_3.
		SA.Analytics.Google.Manager.Client.SendEventHit ("levelend", "LVL_" + (selectedLevel + 1), "LOSE");
		
		
	}
	
	void Update ()
	{
		
	}
}
