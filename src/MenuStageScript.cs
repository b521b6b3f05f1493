/*
 * Runs the menu stage: it swaps menu and level music as the stage is enabled or disabled, and
 * connects game services at start. It quits on Escape unless the shop is open, and routes the play
 * action to the map, the game stage or a request for the hearts shop.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuStageScript : MonoBehaviour 
{
	public delegate void openShop(string shopType);
	public static event openShop onOpenShop;
	
	public GameObject gamestage;
	public GameObject mapStage;
	public GameObject playerTrans;
	
	public AudioSfxScript audioScript;
	
	public void OnEnable()
	{
		audioScript.playMenuMusic();
		audioScript.stopLevel1Music();
		GameDataScript.ChangeState(GameDataScript.GameState.menu);
	}
	
	public void OnDisable()
	{
		audioScript.stopMenuMusic();
		// Level music resumes on leaving the menu only outside story mode.
		if(GameDataScript.gameMode != "story")
		{
			audioScript.playLevel1Music();
		}
	}
	
	void Start () 
	{
		SA.Analytics.Google.Manager.StartTracking ();
		
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.Connect ();
		}
		// On Android the connection waits until onboarding is complete, while iPhone connects at
		// once.
		if(Application.platform == RuntimePlatform.Android)
		{
			if(GameDataScript.tutorialData.boadingCompleted)
			{
				SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.Connect ();
			}
		}
	}
	
	
	
	void Update() 
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if(!GameDataScript.isShopOpen)
			{
				Application.Quit();
				Debug.Log ("EXIT GAME");
			}
		}
	}
	
	public void startGame()
	{
		
		// In story mode an active menu goes to the map instead of straight into play.
		if(gameObject.activeSelf && GameDataScript.gameMode == "story")
		{
			gameObject.SetActive ( false );
			mapStage.SetActive ( true );
		}
		else if(GameDataScript.gameMode != "story")
		{
			gamestage.SetActive ( true );
			gameObject.SetActive ( false );
			mapStage.SetActive ( false );
		}
		else
		{

			// Play starts only with lives left. With none it raises onOpenShop with "hearts", and
			// if nobody has subscribed nothing happens.
			if(GameDataScript.gameData.lifesLeft > 0)
			{
				gamestage.SetActive ( true );
				gameObject.SetActive ( false );
				mapStage.SetActive ( false );
			}
			else
			{
				if(onOpenShop != null)
				{
					onOpenShop("hearts");
				}
			}
		}
	}
	
	public void hideButton()
	{
	}
	

}
