/*
 * Drives the main menu. Four nav buttons slide a shared screens panel and a models root sideways
 * to show the play, character, pet or lottery view. Dragging rotates the current model, which
 * eases back to a rest rotation when released. The coin label follows GameDataScript.Coins through
 * upgrade and reward-video events, and each nav button's first child acts as a badge set from
 * coin, pet, clothing and level data. The sibling lottery, ability, character and level-select
 * components are fetched in Start and must exist before indicatorUpdates or any nav handler runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;
using TMPro;

public class MenuUiScript : MonoBehaviour
{
	public delegate void showStoryTutorial();
	public static event showStoryTutorial onShowStoryTutorial;



	public GameObject modelsRoot;
	public GameObject ScreensRoot;

	public TextMeshProUGUI coinsText;
	
	public Button lLottery;
	public Button lPet;
	public Button lChar;
	public Button lPlay;

	/// <summary>
	/// Set by the nav handlers to 1 for lottery, 2 for pet, 3 for character and 4 for play.
	/// </summary>
	int MenuState = 0;

	public GameObject playerRotRoot;
	public GameObject petRotRoot;
	public GameObject cardPackRotRoot;
	public GameObject rotateObject;

	/// <summary>
	/// Fetched from this same GameObject in Start and null until then, which is why OnEnable checks
	/// lotteryScript.
	/// </summary>
	LotteryUiScript lotteryScript;
	AbilityUiScript abilityScript;
	CharacterUiScript characterScript;
	LevelSelectUiScript levelselectScript;

	/// <summary>
	/// Scales the horizontal drag to degrees of yaw, so a 100-pixel drag to the right turns the
	/// model by -80 degrees about Y.
	/// </summary>
	float xfriction = 0.8f;
	float lastx ;	
	bool inputActive = false;

	/// <summary>
	/// Rest rotation, in Euler angles, that the dragged model eases back to while no input is held.
	/// </summary>
	Vector3 RotOffset;

	public bool customizeMode = false;
	public bool menuAnimFinished = false;

	bool StoryTutShownOnEnable = false;

	public void OnEnable()
	{
		GameDataEditor.GDEDataManager.Init("gde_data", false);

		// Removed again in OnDisable, so a hidden menu does not change the coin label.
		AbilityUiScript.onUpgradePet += purchaseUpgrade;
		AdStageScript.onRewardVideoCompleted += RewardVideo;

		// Before the first Start the script references are not set yet; Start does the same.
		if(GameDataScript.gameData != null && lotteryScript != null)
		{
			indicatorUpdates();
			coinsText.text = GameDataScript.Coins.ToString();
		}
		// ForceMenu runs 0.2 s later and clears the request once it handles it.
		if(GameDataScript.forceMenu != 0)
		{
			Invoke ("ForceMenu", 0.2f);
		}
		StartCoroutine(ShowStoryTutorial());
	}
	
	public void OnDisable()
	{
		AbilityUiScript.onUpgradePet -= purchaseUpgrade;
		AdStageScript.onRewardVideoCompleted -= RewardVideo;
	}
	
	public void RewardVideo()
	{
		// Each completed reward video grants 50 coins.
		GameDataScript.Coins += 50;
		coinsText.text = GameDataScript.Coins.ToString();
	}
	
	public void DisableNavButtons()
	{
		// customizeMode stops the buttons from being slid down twice. It is cleared only when the
		// last tween of EnableNavButtons completes and calls MenuIsIn.
		float slideDuration = .3f;
		if(!customizeMode)
		{
			customizeMode = true;
			// Each button drops 10 units from its current position, with delays staggered by 0.05
			// s so they leave one after another.
			lLottery.gameObject.GetComponent<RectTransform>().DOMoveY(-10f, slideDuration,false).SetEase(Ease.InBack).SetRelative(true).SetDelay(0f);
			lPet.gameObject.GetComponent<RectTransform>().DOMoveY(-10f, slideDuration,false).SetEase(Ease.InBack).SetRelative(true).SetDelay(0.05f);
			lChar.gameObject.GetComponent<RectTransform>().DOMoveY(-10f, slideDuration,false).SetEase(Ease.InBack).SetRelative(true).SetDelay(0.1f);
			lPlay.gameObject.GetComponent<RectTransform>().DOMoveY(-10f, slideDuration,false).SetEase(Ease.InBack).SetRelative(true).SetDelay(0.15f);
		}

	}
	
	void Start()
	{
		lotteryScript = GetComponent<LotteryUiScript>();
		abilityScript = GetComponent<AbilityUiScript>();
		characterScript = GetComponent<CharacterUiScript>();
		levelselectScript = GetComponent<LevelSelectUiScript>();

		rotateObject = playerRotRoot;

		// Seeds lastx so the first held frame does not produce a large jump.
		lastx = Input.mousePosition.x;

		// The character view is the starting view, so its button starts disabled, as lCharPressed
		// would leave it.
		lChar.interactable = false;

		RotOffset = new Vector3(0f,0f,0f);

		coinsText.text = GameDataScript.Coins.ToString();

		indicatorUpdates();

		// Dates are compared as date strings. A change sets isNewDay, which
		// CheckForNewLotteryScreenStuff treats as a reason to show the lottery badge.
		if(GameDataScript.gameData.dateLastSeen != System.DateTime.Today.ToString())
		{
			GameDataScript.gameData.isNewDay = true;
			GameDataScript.gameData.dateLastSeen = System.DateTime.Today.ToString();
		}

	}

	IEnumerator ShowStoryTutorial()
	{

		// Waits one frame. Then, only after onboarding, if tuts[23] is not done and a listener
		// exists, it sets currentLevel to -1, raises the event and opens the play view.
		yield return 0;

		if(GameDataScript.tutorialData.boadingCompleted && !GameDataScript.tutorialData.tuts[23].done)
		{

			if(onShowStoryTutorial != null)
			{	
				GameDataScript.gameData.currentLevel = -1;
				onShowStoryTutorial();
				lPlayPressed();
			}
		}

	}
	
	public void EnableNavButtons ()
	{
		float slideDuration = .3f;
		
		lLottery.gameObject.GetComponent<RectTransform>().DOMoveY(10f, slideDuration,false).SetEase(Ease.OutBack).SetRelative(true).SetDelay(0f);
		lPet.gameObject.GetComponent<RectTransform>().DOMoveY(10f, slideDuration,false).SetEase(Ease.OutBack).SetRelative(true).SetDelay(0.05f);
		lChar.gameObject.GetComponent<RectTransform>().DOMoveY(10f, slideDuration,false).SetEase(Ease.OutBack).SetRelative(true).SetDelay(0.1f);
		// Only the last button's tween calls MenuIsIn, so DisableNavButtons works again only after
		// all four have risen.
		lPlay.gameObject.GetComponent<RectTransform>().DOMoveY(10f, slideDuration,false).SetEase(Ease.OutBack).SetRelative(true).SetDelay(0.15f).OnComplete(MenuIsIn);
	}

	public void MenuIsIn()
	{
		customizeMode = false;
	}
	public void StartAnimsDone()
	{
		menuAnimFinished = true;

	}

	void Update()
	{
		if(Input.GetMouseButtonDown(0))
		{
			lastx = Input.mousePosition.x;
			inputActive = true;
		}
		if(Input.GetMouseButtonUp(0))
		{
			inputActive = false;
		}
		
		if(Input.GetMouseButton(0))
		{
			// Each held frame rotates by the movement since the last frame. Going from x=200 to
			// x=210 gives a diffx of 10 and a yaw of -8 degrees.
			float diffx= Input.mousePosition.x - lastx;
			rotateObject.transform.Rotate(new Vector3(0f,diffx * xfriction * -1,0f));
			lastx = Input.mousePosition.x;
		}

        // Only the first touch is tracked. Began and Ended set and clear inputActive just as the
        // mouse button does.
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
				lastx = Input.GetTouch(0).position.x;
				inputActive = true;
			}
		}
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Ended)
            {
				inputActive = false;
			}
		}
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {                     
				float diffx= Input.GetTouch(0).position.x - lastx;
				rotateObject.transform.Rotate(new Vector3(0f,diffx * xfriction * -1,0f));
				lastx = Input.GetTouch(0).position.x;
			}
		}

		// Lerp with t = deltaTime*5 closes a share of the remaining angle each frame, about 8% at
		// 60 fps, which gives an ease-out toward RotOffset.
		if(!inputActive)
		{
   			rotateObject.transform.rotation = Quaternion.Lerp(rotateObject.transform.rotation,Quaternion.Euler(RotOffset),Time.deltaTime*5);

		}



		
	}

	public void lPlayPressed()
	{

		// Each view is an anchor x on ScreensRoot paired with a world x on modelsRoot: play -855
		// and -22, character 0 and 1.32, pet 855 and 23.32, lottery 1710 and 45.32.
		ScreensRoot.GetComponent<RectTransform>().DOAnchorPos(new Vector2(-855,0),0.35f,false).SetEase(Ease.OutSine).OnComplete(ActivateMenu4);
		modelsRoot.transform.DOMoveX(-22f, 0.35f,false).SetEase(Ease.OutSine);
		
		// DisableLowerButtons makes all four buttons interactable. The pressed one is then turned
		// off, so only the current view's button is inert.
		DisableLowerButtons();
		lPlay.interactable = false;

		MenuState = 4;

		// Every view except lottery resets the card pack, and every view restores the last valid
		// pet skin.
		lotteryScript.ResetPack();
		abilityScript.SetLastValidPetSkin();
	}

	public void lCharPressed ()
	{
		ScreensRoot.GetComponent<RectTransform>().DOAnchorPos(new Vector2(0 ,0),0.35f,false).SetEase(Ease.OutSine).OnComplete(ActivateMenu3);
		modelsRoot.transform.DOMoveX(1.32f, 0.35f,false).SetEase(Ease.OutSine);

		DisableLowerButtons();
		lChar.interactable = false;
		rotateObject = playerRotRoot;

		RotOffset = new Vector3(0f,0f,0f);

		MenuState = 3;

		if(MenuState == 3)
		{
			modelsRoot.gameObject.SetActive(true);
		}

		lotteryScript.ResetPack();
		abilityScript.SetLastValidPetSkin();


	}

	public void lPetPressed ()
	{
		ScreensRoot.GetComponent<RectTransform>().DOAnchorPos(new Vector2(855,0),0.35f,false).SetEase(Ease.OutSine).OnComplete(ActivateMenu2);
		modelsRoot.transform.DOMoveX(23.32f, 0.35f,false).SetEase(Ease.OutSine);

		DisableLowerButtons();
		// The pet view rests at a tilted angle instead of at zero.
		RotOffset = new Vector3(-2f,25f,-0.9f);
		rotateObject = petRotRoot;
		lPet.interactable = false;

		MenuState = 2;

		lotteryScript.ResetPack();
		abilityScript.SetLastValidPetSkin();
	}

	public void lLotteryPressed ()
	{
		ScreensRoot.GetComponent<RectTransform>().DOAnchorPos(new Vector2(1710,0),0.35f,false).SetEase(Ease.OutSine).OnComplete(ActivateMenu1);
		modelsRoot.transform.DOMoveX(45.32f, 0.35f,false).SetEase(Ease.OutSine);

		DisableLowerButtons();
		
		rotateObject = cardPackRotRoot;
		RotOffset = new Vector3(0f,0f,0f);
		
		lLottery.interactable = false;

		MenuState = 1;

		abilityScript.SetLastValidPetSkin();
	}
	void ForceMenu ()
	{
		// Values 2 and 3 both open the pet view. Each handled case clears forceMenu so it acts
		// once, while any other value stays set.
		switch(GameDataScript.forceMenu)
		{
		case 1:
			lLotteryPressed();
			GameDataScript.forceMenu = 0;
			break;
		case 2:
			lPetPressed();
			GameDataScript.forceMenu = 0;
			break;
		case 3:
			lPetPressed();
			GameDataScript.forceMenu = 0;
			break;
		case 4:
			lCharPressed();
			GameDataScript.forceMenu = 0;
			break;
		default:
			break;
		}
	}

	void ActivateMenu4()
	{
	}
	void ActivateMenu3()
	{
	}
	void ActivateMenu2()
	{
	}
	void ActivateMenu1()
	{
	}

	void DisableLowerButtons()
	{
		lPlay.interactable = true;
		lLottery.interactable = true;
		lPet.interactable = true;
		lChar.interactable = true;
	}

	public void purchaseUpgrade(int cost)
	{
		// Subtracts the cost from the shared coin total without checking the balance, then
		// refreshes the label.
		GameDataScript.Coins -= cost;
		coinsText.text = GameDataScript.Coins.ToString();
	}
	
	public void indicatorUpdates()
	{
		CheckForNewLotteryScreenStuff();
		CheckForNewPetScreenStuff();
		CheckForNewCharacterScreenStuff();
		CheckForNewPlayScreenStuff();
	}
	
	void CheckForNewLotteryScreenStuff()
	{
		// The lottery badge and the buy-pack button's second child both show when a pack is
		// affordable or it is a new day.
		if(GameDataScript.Coins >= lotteryScript.cardPackCost || GameDataScript.gameData.isNewDay)
		{
			lLottery.gameObject.transform.GetChild(0).gameObject.SetActive(true);
			lotteryScript.buyPackButton.gameObject.transform.GetChild(1).gameObject.SetActive(true);
		}
		else
		{
			lLottery.gameObject.transform.GetChild(0).gameObject.SetActive(false);
			lotteryScript.buyPackButton.gameObject.transform.GetChild(1).gameObject.SetActive(false);
		}
	}
	
	void CheckForNewPetScreenStuff()
	{
		// Any new skin, or an affordable upgrade while the pet level is below 30, lights the pet
		// badge. The upgrade indicator depends only on the upgrade condition.
		bool isNew = false;
        for (int j = 0; j < abilityScript.petscript.petData.newSkins.Count; j++)
        {
            if (abilityScript.petscript.petData.newSkins[j] == true)
            {
				isNew = true;
			}
		}
		if(abilityScript.upgradeCost <= GameDataScript.Coins && abilityScript.petscript.petData.level < 30)
		{
			isNew = true;
			abilityScript.newUpgradeIndicator.SetActive(true);
		}
		else
		{
			abilityScript.newUpgradeIndicator.SetActive(false);
		}
		
		if(isNew)
		{
			lPet.gameObject.transform.GetChild(0).gameObject.SetActive(true);
		}
		else
		{
			lPet.gameObject.transform.GetChild(0).gameObject.SetActive(false);
		}
	}
	

	void CheckForNewCharacterScreenStuff()
	{
		// In each clothing list a single new item lights that category's badge, and the
		// per-category flag stops a later non-new item from switching it back off. An empty list
		// leaves that badge as it was.
		bool oneIsNew = false;

		bool hatIsNew = false;
		bool headIsNew = false;
		bool bodyIsNew = false;
		bool pantsIsNew = false;


		//HATS
        for (int k = 0; k < GameDataScript.hatsdata.ClothList.Count; k++)
        {
            if (GameDataScript.hatsdata.ClothList[k].isNew == true)
            {
				oneIsNew = true;
				hatIsNew = true;
				characterScript.hatsButton.transform.GetChild(0).gameObject.SetActive(true);
			}
			else
			{
				if(!hatIsNew)
				{
					characterScript.hatsButton.transform.GetChild(0).gameObject.SetActive(false);
				}
			}
		}
		//HEADS

        for (int m = 0; m < GameDataScript.headsdata.ClothList.Count; m++)
        {
            if (GameDataScript.headsdata.ClothList[m].isNew == true)
            {
				oneIsNew = true;
				headIsNew = true;
				characterScript.headsButton.transform.GetChild(0).gameObject.SetActive(true);
			}
			else
			{
				if(!headIsNew)
				{
					characterScript.headsButton.transform.GetChild(0).gameObject.SetActive(false);
				}
			}
		}

		//BODIES

        for (int b = 0; b < GameDataScript.bodysdata.ClothList.Count; b++)
        {
            if (GameDataScript.bodysdata.ClothList[b].isNew == true)
            {
				oneIsNew = true;
				bodyIsNew = true;
				characterScript.bodiesButton.transform.GetChild(0).gameObject.SetActive(true);
			}
			else
			{
				if(!bodyIsNew)
				{
					characterScript.bodiesButton.transform.GetChild(0).gameObject.SetActive(false);
				}
			}
		}

		//PANTS

        for (int b = 0; b < GameDataScript.pantsdata.ClothList.Count; b++)
        {
            if (GameDataScript.pantsdata.ClothList[b].isNew == true)
            {
				oneIsNew = true;
				pantsIsNew = true;
				characterScript.trousersButton.transform.GetChild(0).gameObject.SetActive(true);
			}
			else
			{
				if(!pantsIsNew)
				{
					characterScript.trousersButton.transform.GetChild(0).gameObject.SetActive(false);
				}
			}
		}
		
		// The character badge shows if any of the four categories had a new item.
		if(oneIsNew )
		{
			lChar.gameObject.transform.GetChild(0).gameObject.SetActive(true);
		}
		else
		{
			lChar.gameObject.transform.GetChild(0).gameObject.SetActive(false);
		}

	}

	void CheckForNewPlayScreenStuff()
	{

         // Any non-zero newLevelUnlocked lights the play badge.
         if (GameDataScript.gameData.newLevelUnlocked != 0)
        {
            lPlay.gameObject.transform.GetChild(0).gameObject.SetActive(true);
		}
		else
		{
			lPlay.gameObject.transform.GetChild(0).gameObject.SetActive(false);
		}
	}

	

	//Shop

	public void TryBuyCoins()
	{
		// Before the purchase client is initialized, a press only starts the connection, and the
		// player must press again to buy.
		if(IapStageScript.isInited)
		{
			UM_InAppPurchaseManager.Client.Purchase(  "3000coins" );
		}
		else
		{
			UM_InAppPurchaseManager.Client.Connect();
		}
	}

}
