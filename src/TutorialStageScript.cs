/*
 * Runs a numbered tutorial overlay on top of the game and menu stages. On a first launch, Start
 * wipes saved data and starts step 0. createTutorial then sets up each step: it resets the generic
 * overlay, then applies step-specific text, pointer positions and delayed actions. nextTutorial
 * either advances the persisted activeTutorial or just dismisses the overlay, depending on
 * isOnboardingtutorial. Update advances steps 3 and 5 automatically from ammo counters, and steps
 * 22 and 23 are started from static events subscribed in OnEnable.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using GameDataEditor;
using System.Collections.Generic;
using TMPro;
using DG.Tweening;
using LocalizationEditor;

public class TutorialStageScript : MonoBehaviour {
	public GameObject gameStage, menuStage;
	public GameObject tutContent, charAndBubble, swipeTutorial;
	public GameObject darkenObject, blockObject;
	public GameObject handTutorial, tutDuck;
	public TextMeshProUGUI tutTextField;
	public Player playerScript;
	public GameplayMasterScript gameplayScript;
	public GameObject tut10Button;
	public GameObject tut11Button;
	public GameObject tut13Button;
	public GameObject tut15Button;
	public GameObject tut19Button;
	public GameObject tut20Button;
	public GameObject tut22Button;

	/// <summary>
	/// Ammo count recorded when step 5 begins, used by Update as the baseline for the five-shot
	/// check.
	/// </summary>
	int throwtutStartAmmo;
	public LotteryUiScript lotteryScript;
	public MenuUiScript menuScript;
	public AbilityUiScript abilityScript;
	/// <summary>
	/// Chooses what nextTutorial does: true advances the persisted onboarding sequence, false only
	/// hides the overlay and resumes play.
	/// </summary>
	bool isOnboardingtutorial;
	public AbilityManagerScript abilityManager;

	public void OnEnable() {
		AbilityScript.onShowChargeTut += Tut22Start;
		MenuUiScript.onShowStoryTutorial += Tut23Start;
	}

	/// <summary>
	/// Unsubscribing here stops the static events from calling this component after it is disabled
	/// or destroyed.
	/// </summary>
	public void OnDisable() {
		AbilityScript.onShowChargeTut -= Tut22Start;
		MenuUiScript.onShowStoryTutorial -= Tut23Start;
	}

	void Start()
	{
		if (GameDataScript.tutorialData.boadingCompleted == false)
		{
			GDEDataManager.ClearSaved();
			GameDataScript.tutorialData.activeTutorial = 0;
			GDEDataManager.Save();
			GameDataScript.gameMode = "arcade";

			createTutorial(0, true);
			menuStage.SetActive(false);
			gameStage.SetActive(true);
		}
		else
		{
			tutContent.SetActive(false);
		}

	}
	void Update()
	{
		// Step 3 ends once the gameplay's tutorial ammo counter is exactly 2.
		if(GameDataScript.tutorialData.activeTutorial == 3 && GameplayMasterScript.TutorialAmmo == 2)
		{
			Debug.Log("Ammo Tutorial done");
			nextTutorial();
		}
		// Example: if step 5 began with 20 ammo, it ends once Ammo is 15 or lower. Gameplay is
		// paused before moving to the next step.
		if (GameDataScript.tutorialData.activeTutorial == 5 && GameplayMasterScript.Ammo <= (throwtutStartAmmo-5))
		{
			GameDataScript.GameplayActive = false;
			Debug.Log("Throw Tutorial done");
			nextTutorial();
		}
	}

	/// <summary>
	/// With onboarding false, the persisted activeTutorial is left alone, so one-off steps such as
	/// 22 and 23 do not move onboarding progress.
	/// </summary>
	public void createTutorial(int tutNumber, bool onboarding = true)
	{
		tutContent.SetActive(true);
		Debug.Log("Creating Tutorial " + tutNumber);
		if (onboarding )
		{
			
			GameDataScript.tutorialData.activeTutorial = tutNumber;
			isOnboardingtutorial = true;
		}else
		{
			isOnboardingtutorial = false;
		}


		// Follow-up steps keep the previous step's overlay. Other steps hide the overlay elements
		// and resume gameplay, then re-enable only the character, darkening or blocker that the
		// step's data asks for.
		if (GameDataScript.tutorialData.tuts[tutNumber].isFollowUp == false) {
			GameDataScript.GameplayActive = true;
			darkenObject.SetActive(false);
			charAndBubble.SetActive(false);
			swipeTutorial.SetActive(false);
			blockObject.SetActive(false);
			handTutorial.SetActive(false);
			tut10Button.SetActive(false);
			tut10Button.SetActive(false);
			tut11Button.SetActive(false);
			tut13Button.SetActive(false);
			tut15Button.SetActive(false);
			tut19Button.SetActive(false);
			tut20Button.SetActive(false);
			tut22Button.SetActive(false);

			tutDuck.SetActive(false);

			tutContent.SetActive(true);
			if (GameDataScript.tutorialData.tuts [tutNumber].animateCharIn)
				charAndBubble.SetActive (true);
			if (GameDataScript.tutorialData.tuts [tutNumber].blockViewAndDarken)
				darkenObject.SetActive (true);
			if (GameDataScript.tutorialData.tuts [tutNumber].blockView)
				blockObject.SetActive (true);
		}
		// The switch runs after the generic reset, so a case that sets GameplayActive to false
		// overrides the reset's true.
		switch (tutNumber) {

		case 0:
			// The character and darkened backdrop appear one second later, through StartTut0.
			Invoke("StartTut0", 1f);
			GameDataScript.GameplayActive = false;
			tutTextField.text = LEManager.Get (LEKeys.Tut0);
			break;
		
		case 1:
			GameDataScript.GameplayActive = false;
			gameplayScript.CreateTutorialAmmo ();
			tutTextField.text = LEManager.Get (LEKeys.Tut1);
			break;

		case 2:
			GameDataScript.GameplayActive = false;
			swipeTutorial.SetActive (true);
			tutTextField.text = LEManager.Get (LEKeys.Tut2);
			break;

		case 3:
			
			// Shooting stays off here; Update ends this step through the TutorialAmmo check.
			playerScript.canShoot = false;
			break;

		case 4:
			playerScript.canShoot = true;
			GameDataScript.GameplayActive = false;
			handTutorial.SetActive(true);
			(handTutorial.GetComponent<RectTransform> ()).anchoredPosition = new Vector2 (-30, 450);
			tutTextField.text = LEManager.Get (LEKeys.Tut3);
			break;

		case 5:
			playerScript.canShoot = true;
			// Baseline for the five-shot check in Update.
			throwtutStartAmmo = GameplayMasterScript.Ammo;
			break;

		case 6:
			
			// The darkened backdrop is a Button. It cannot be pressed until
			// UnlockNextTutorialButton re-enables it 0.6 seconds later.
			darkenObject.GetComponent<Button> ().interactable = false; 
			playerScript.canShoot = false;
			tutTextField.text = LEManager.Get (LEKeys.Tut4);
			Invoke ("UnlockNextTutorialButton", 0.6f);
			break;

		case 7:
			GameDataScript.GameplayActive = false;
			tutDuck.SetActive (true);
			(tutDuck.GetComponent<RectTransform> ()).anchoredPosition = new Vector2 (0, 440);
			handTutorial.SetActive(true);
			(handTutorial.GetComponent<RectTransform> ()).anchoredPosition = new Vector2 (0, 360);
			tutTextField.text = LEManager.Get (LEKeys.Tut5);
			break;

		case 8:
			GameDataScript.GameplayActive = false;
			(tutDuck.GetComponent<RectTransform> ()).anchoredPosition = new Vector2 (0, -407);
			(tutDuck.GetComponent<RectTransform> ()).rotation = Quaternion.Euler (0, 0, 100);
			handTutorial.SetActive (false);
			tutTextField.text = LEManager.Get (LEKeys.Tut6);
			break;
		case 9:
			playerScript.canShoot = true;
			// Step 9 restarts the game through InitGame and lets the player play again.
			gameplayScript.InitGame ();
			GameDataScript.GameplayActive = true;
			break;
		case 10:
			blockObject.SetActive (true);
			blockObject.GetComponent<Button> ().interactable = false;
			Invoke ("StartTut10", 2f);
			break;
		case 11:
			GameDataScript.forceMenu = 1;
			blockObject.SetActive (true);
			blockObject.GetComponent<Button> ().interactable = false;
			// Switches from the game stage to the menu stage, with the blocker shown but not
			// pressable.
			gameStage.SetActive (false);
			menuStage.SetActive (true);
			Invoke ("StartTut11", 1f);
			break;
		case 12:
			Invoke("StartTut0", 1f);
			tutTextField.text = LEManager.Get (LEKeys.Tut8);
			break;
		case 13:
			blockObject.GetComponent<Button> ().interactable = false;
			tut13Button.SetActive (true);
			handTutorial.SetActive(true);
			// The pointer hand is moved onto the highlighted button's world position. Steps 15, 19
			// and 20 do the same.
			handTutorial.transform.position = tut13Button.transform.position;
			break;
		case 14:
			tutTextField.text = LEManager.Get (LEKeys.Tut9);
			break;
		case 15:
			handTutorial.SetActive(true);
			tut15Button.SetActive (true);
			handTutorial.transform.position = tut15Button.transform.position;
			blockObject.GetComponent<Button> ().interactable = false;
			break;
		case 16:
			tutTextField.text = LEManager.Get (LEKeys.Tut10);
			break;
		case 17:
			tutTextField.text = LEManager.Get (LEKeys.Tut11);
			break;
		case 18:
			tutTextField.text = LEManager.Get (LEKeys.Tut12);
			break;
		case 19:
			handTutorial.SetActive(true);
			tut19Button.SetActive (true);
			handTutorial.transform.position = tut19Button.transform.position;
			blockObject.GetComponent<Button> ().interactable = false;
			break;
		case 20:
			handTutorial.SetActive(true);
			tut20Button.SetActive (true);
			handTutorial.transform.position = tut20Button.transform.position;
			blockObject.GetComponent<Button> ().interactable = false;
			break;
		case 21:
			GameDataScript.GameplayActive = false;
			darkenObject.GetComponent<Button> ().interactable = false;
			tutTextField.text = LEManager.Get (LEKeys.Tut14);
			// Time is frozen right after this, so Invoke, which runs on scaled time, would never
			// fire. EndTut21 instead waits 0.7 seconds through
			// CoroutineUtilScript.WaitForRealSeconds before making the backdrop pressable.
			StartCoroutine ("EndTut21");
			Time.timeScale = 0;
			break;
		case 22:
				GameDataScript.GameplayActive = false;
				darkenObject.GetComponent<Button> ().interactable = false;
				handTutorial.SetActive (true);
				tut22Button.SetActive (true);
				tutTextField.text = LEManager.Get (LEKeys.Tut13);
				// Places the hand 0.3 world units above the button.
				handTutorial.transform.position = new Vector3(tut22Button.transform.position.x, tut22Button.transform.position.y + 0.3f, tut22Button.transform.position.z);
				// Time stays frozen until Tut22ButtonPressed sets timeScale back to 1.
				Time.timeScale = 0;
			
			break;
		case 23:
			darkenObject.GetComponent<Button> ().interactable = true; 
			tutTextField.text = LEManager.Get (LEKeys.Tut17);
			charAndBubble.SetActive(true);
			darkenObject.SetActive(true);
			// Step 23 is marked done and saved as soon as it is shown.
			GameDataScript.tutorialData.tuts [23].done = true;
			GDEDataManager.Save ();

			break;
		}
	}

	public void nextTutorial()
	{
		if (isOnboardingtutorial)
		{
			Debug.Log("is Onboarding TUT");
			// Example: from step 5 this stores 6 and builds step 6.
			GameDataScript.tutorialData.activeTutorial++;
			createTutorial (GameDataScript.tutorialData.activeTutorial, true);
		}else
		{
			GameDataScript.GameplayActive = true;
			Debug.Log("is not Boarding TUT");
			darkenObject.SetActive(false);
			charAndBubble.SetActive(false);
			swipeTutorial.SetActive(false);
			blockObject.SetActive(false);
			handTutorial.SetActive(false);

			// Undoes the timeScale of 0 set by steps 21 and 22. The flag is then set back to true
			// for the default path.
			Time.timeScale = 1;
			isOnboardingtutorial = true;
		}
	}

	void StartTut0()
	{
		darkenObject.GetComponent<Button> ().interactable = true;
		charAndBubble.SetActive(true);
		darkenObject.SetActive(true);
	}

	void UnlockNextTutorialButton()
	{
		darkenObject.GetComponent<Button> ().interactable = true;
	}
	/// <summary>
	/// Runs two seconds after step 10 begins. It shows the text, the pointer and the tut10Button
	/// over the blocked view.
	/// </summary>
	void StartTut10()
	{
		darkenObject.GetComponent<Button> ().interactable = false;
		tutTextField.text = LEManager.Get (LEKeys.Tut7);
		GameDataScript.GameplayActive = false;
		handTutorial.SetActive(true);
		tut10Button.SetActive(true);
		(handTutorial.GetComponent<RectTransform> ()).anchoredPosition = new Vector2 (-93, -411);
		charAndBubble.SetActive (true);
	}

	void StartTut11()
	{
		handTutorial.SetActive(true);
		(handTutorial.GetComponent<RectTransform> ()).anchoredPosition = new Vector2 (-6, -326);
		tut11Button.SetActive (true);
		tutTextField.text = LEManager.Get(LEKeys.Tut7);
	}

	/// <summary>
	/// Button handlers for the highlighted steps hide the pointer and then perform the real menu
	/// action that the highlighted button stands for.
	/// </summary>
	public void Tut11ButtonPressed()
	{
		handTutorial.SetActive(false);
		lotteryScript.Unpack ();
	}

	public void Tut13ButtonPressed()
	{
		handTutorial.SetActive(false);
		menuScript.lPetPressed ();
		// The delay lets the menu action play out before the next step is built.
		Invoke ("nextTutorial", 1f);
	}

	public void Tut15ButtonPressed()
	{
		handTutorial.SetActive(false);
		menuScript.lPetPressed ();
		abilityScript.UpgradeAbility ();
		tut15Button.SetActive (false);
		Invoke ("nextTutorial", 1.5f);
	}

	public void Tut19ButtonPressed()
	{
		handTutorial.SetActive(false);
		menuScript.lPlayPressed ();
		Invoke ("nextTutorial", 0.5f);
	}

	public void Tut20ButtonPressed()
	{
		blockObject.SetActive(false);
		handTutorial.SetActive(false);
		tut20Button.SetActive (false);



		// Onboarding ends here. The saved flag makes Start skip the tutorial on later launches,
		// and the view returns to the game stage.
		GameDataScript.tutorialData.boadingCompleted = true;
		GDEDataManager.Save();
		gameStage.SetActive (true);
		menuStage.SetActive (false);
	}

	/// <summary>
	/// Ends the charge tutorial: it resumes time and gameplay, selects the "Catch" ability and
	/// hides the whole overlay.
	/// </summary>
	public void Tut22ButtonPressed()
	{
		Time.timeScale = 1;
		GameDataScript.GameplayActive = true;
		abilityManager.setAbility ("Catch");
		handTutorial.SetActive(false);
		tut22Button.SetActive(false);
		darkenObject.SetActive(false);
		tutContent.SetActive(false);
	}
	IEnumerator EndTut21()
	{
		yield return StartCoroutine(CoroutineUtilScript.WaitForRealSeconds(0.7f));
		darkenObject.GetComponent<Button> ().interactable = true;
	}

	/// <summary>
	/// Handlers for AbilityScript.onShowChargeTut and MenuUiScript.onShowStoryTutorial. They pass
	/// false so onboarding progress is kept.
	/// </summary>
	void Tut22Start()
	{
		createTutorial (22,false);
	}

	void Tut23Start()
	{
		createTutorial (23,false);
	}

}
