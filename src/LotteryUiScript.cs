/*
Handling open the card packs and creating loot cards

 */

using UnityEngine;
using UnityEngine.UI;
using TMPro;
using GameDataEditor;
using LocalizationEditor;


public class LotteryUiScript : MonoBehaviour {

	public Button buyPackButton;
	public GameObject cardPack;
	public GameObject card;

    private MenuUiScript menuScript;
	private Animator anim;
	private Animator animCard;
	/// <summary>
	/// Hashed once; both branches of Unpack fire this trigger on the pack's Animator.
	/// </summary>
	private int unpackHash = Animator.StringToHash ("unpack");
	public GameObject flashParticle;

	public GameObject cardMesh;


	public GameObject clothAndPetImage;
	public TextMeshPro coinsText;
    public TextMeshPro rarityText;

    /// <summary>
    /// Found in Start as the first TextMeshProUGUI under the buy button and set to the pack cost.
    /// </summary>
    private TextMeshProUGUI packPriceTextfield;

	/// <summary>
	/// Public, so the inspector value replaces 200; Unpack, TryUnpack and the price label all read
	/// it.
	/// </summary>
	public int cardPackCost = 200;

	private AbilityUiScript abilityUiScript;

	public TutorialStageScript tutScript;

	public AudioSfxScript audioScript;

	public GameObject dailyBtnGo;

    /// <summary>
    /// True while the next pack is the free daily coin card; set on a new day once onboarding is
    /// done, and cleared by BuildCoinCard or Start.
    /// </summary>
    public bool isDailyCard = true;

    public PetScript petScript;

	public delegate void openShop(string shopType);
	/// <summary>
	/// Raised by TryUnpack with "coins" when the player can't afford a pack.
	/// </summary>
	public static event openShop onOpenShop; 


    public void OnEnable()
    {
	    // OnEnable can run before game data exists, hence the null check; it only switches to the
	    // daily state, and Start also covers the paid state.
	    if (GameDataScript.gameData != null)
	    {
		    if (GameDataScript.gameData.isNewDay && GameDataScript.tutorialData.boadingCompleted)
		    {
			    dailyBtnGo.SetActive(true);
			    buyPackButton.gameObject.SetActive(false);
			    isDailyCard = true;
		    }
	    }
    }


	// Use this for initialization
	void Start () {
	    
        // Both scripts are read from this same GameObject.
        menuScript = GetComponent<MenuUiScript>();
		abilityUiScript = GetComponent<AbilityUiScript>();

		anim = cardPack.GetComponent<Animator>();
		animCard = card.GetComponent<Animator>();

		card.SetActive(false);

		packPriceTextfield = buyPackButton.gameObject.GetComponentInChildren<TextMeshProUGUI>();
		
		packPriceTextfield.text = cardPackCost.ToString();

		// With too few coins, Start leaves the button's interactable state as it was.
		if (GameDataScript.Coins < cardPackCost)
		{
		}
		else
		{
			buyPackButton.interactable = true;		

		}

		if (GameDataScript.gameData.isNewDay && GameDataScript.tutorialData.boadingCompleted)
		{
			dailyBtnGo.SetActive(true);
			buyPackButton.gameObject.SetActive(false);
			isDailyCard = true;
		}
		else
		{
			dailyBtnGo.SetActive(false);
			buyPackButton.gameObject.SetActive(true);
			isDailyCard = false;
		}


        
	}

	// Update is called once per frame
	void Update () {

	}

	void updateLotteryUI()
	{
        
	}

	public void ShowCard()
	{

		// Activates the card before PickCard fills in its image, texture and text and grants the
		// reward.
		card.SetActive(true);
		PickCard();
		flashParticle.SetActive(true);

		menuScript.rotateObject = card;


        buyPackButton.interactable = true;



    }

	public void ResetPack()
	{
		card.SetActive(false);
		cardPack.SetActive(true);
		flashParticle.SetActive(false);
	}

	public void TryUnpack()
	{
		// With 150 coins and a cost of 200, nothing is charged and the coin shop is requested
		// instead.
		if (GameDataScript.Coins >= cardPackCost)
		{
			Unpack();
		}
		else
		{
			if (onOpenShop!= null)
			{
				onOpenShop.Invoke("coins");
			}
		}
	}

	public void Unpack()
	{
        
		// Coins are charged unless the pack holds the free daily card or the onboarding's pet card
		// (as PickCard tells them); those open for free through the branch below on a new day.
		if (GameDataScript.Coins >= cardPackCost && !isDailyCard && GameDataScript.tutorialData.activeTutorial != 11)
		{
			audioScript.playCardUnlock();
			buyPackButton.interactable = false;
			card.SetActive(false);
			cardPack.SetActive(true);

			anim.SetTrigger (unpackHash);

			// Coins are taken when the animation starts, before the card is picked; e.g. 350 coins
			// become 150.
			GameDataScript.Coins -= cardPackCost;
			menuScript.coinsText.text = GameDataScript.Coins.ToString();
        }
		else if (GameDataScript.gameData.isNewDay)
		{
			// Free path: the paid branch was skipped and it is a new day; no coins change.
			audioScript.playCardUnlock();
			buyPackButton.interactable = false;
			card.SetActive(false);
			cardPack.SetActive(true);

			anim.SetTrigger (unpackHash);
		}
        
	}

	void PickCard()
	{

        // Daily card and tutorial 11 can both hold; then a coin card is built and a pet card after
        // it, so the pet image, pet texture and hidden coin text are what remain.
        if (isDailyCard ||  GameDataScript.tutorialData.activeTutorial == 11)
        {
            if (isDailyCard)
            {
                // Range(5, 15) on ints excludes 15, so the daily reward is 50 to 140 coins in
                // steps of 10.
                BuildCoinCard(UnityEngine.Random.Range(5, 15) * 10);
            }

            if (GameDataScript.tutorialData.activeTutorial == 11)
            {
                // The index spans every pet skin, owned or not.
                int randomPet = UnityEngine.Random.Range(0, petScript.petData.unlockedSkins.Count);

                BuildPetCard(randomPet);
            }
        }
        else
        {
        	// Range(0, 100) yields 0 to 99, so hat takes 0 to 20 (21 values), head, body and pants
        	// take 20 values each, and pet takes 81 to 99 (19 values).
        	int cardType = UnityEngine.Random.Range(0, 100);

        	if (cardType <= 20)
        	{
	            //hats
		            int RandomHat = UnityEngine.Random.Range(2, GameDataScript.hatsdata.ClothList.Count);
		            // Cloth indexes start at 2, so the first two entries of every cloth list never
		            // come from a pack.
		            BuildCharacterCard("hat", RandomHat);

	        }

	        if (cardType > 20 && cardType <= 40)
	        {
		        //head
		        int RandomHead = UnityEngine.Random.Range(2, GameDataScript.headsdata.ClothList.Count);
		        BuildCharacterCard("head", RandomHead);
	        }

	        if (cardType > 40 && cardType <= 60)
	        {
		        //body
		        int RandomBody = UnityEngine.Random.Range(2, GameDataScript.bodysdata.ClothList.Count);
		        BuildCharacterCard("body", RandomBody);    
	        }

	        if (cardType > 60 && cardType <= 80)
	        {
		        //pants
		        int RandomPants = UnityEngine.Random.Range(2, GameDataScript.pantsdata.ClothList.Count);
		        BuildCharacterCard("pants", RandomPants);
	        }

	        if (cardType > 80 && cardType <= 100)
	        {
		        //pet
				int randomPet = UnityEngine.Random.Range(0,petScript.petData.unlockedSkins.Count);
		        BuildPetCard(randomPet);
	        }
        }
        
	}

	void BuildCoinCard(int amount)
	{
		dailyBtnGo.SetActive(false);
		buyPackButton.gameObject.SetActive(true);

		// Clears the daily state and swaps back to the buy button, so the next pack costs coins.
		GameDataScript.gameData.isNewDay = false;
		isDailyCard = false;


		audioScript.playCardUnlockCommon();

		//daily coin card
		clothAndPetImage.SetActive(false);
		coinsText.gameObject.SetActive(true);
		coinsText.text = "+" + amount;

		//set rarity
		Renderer rend = cardMesh.GetComponent<Renderer>();
		//rarity Texture
		rend.material.mainTexture = Resources.Load("Textures/Cards/Sticker_Coins_Common") as Texture;

		GameDataScript.Coins += amount;
		menuScript.coinsText.text = GameDataScript.Coins.ToString();

		GDEDataManager.Save();

		rarityText.text = LEManager.GetLocString(LEKeys.common);


		menuScript.indicatorUpdates();
		
		UM_GameServiceManager.Instance.UnlockAchievement("openfreecard");

	}


	/// <summary>
	/// Sets the common character look, then picks the list and preview by type; previews are
	/// numbered clothID+1, e.g. clothID 4 shows Character_5_Hat. Only an item not yet unlocked is
	/// marked new; an owned one is shown unchanged. Unknown types keep the previous sprite.
	/// </summary>
	void BuildCharacterCard(string type, int clothID)
	{

		audioScript.playCardUnlockCommon();
        //character
        clothAndPetImage.SetActive(true);
		coinsText.gameObject.SetActive(false);
	    //set rarity
	    Renderer rendChar = cardMesh.GetComponent<Renderer>();
	    //rarity Texture
	    rendChar.material.mainTexture = Resources.Load("Textures/Cards/Sticker_Character_Common") as Texture;

	    switch (type)
		{
			        case "hat":
			            Debug.Log("Hat number " + clothID);
			            clothAndPetImage.GetComponent<SpriteRenderer>().sprite = Resources.Load <Sprite>("Textures/Previews/Character_" + (clothID + 1) + "_Hat");
			            //unlock new hat
			            if (!GameDataScript.hatsdata.ClothList[clothID].isUnlocked)
			            {
				            GameDataScript.hatsdata.ClothList[clothID].isNew = true;
				            GameDataScript.hatsdata.ClothList[clothID].isUnlocked = true;
                        }
			            break;

			        case "head":
			            clothAndPetImage.GetComponent<SpriteRenderer>().sprite = Resources.Load <Sprite>("Textures/Previews/Character_" + (clothID+1) + "_Head");
			            //unlock new head
			            if (!GameDataScript.headsdata.ClothList[clothID].isUnlocked)
			            {
				            GameDataScript.headsdata.ClothList[clothID].isNew = true;
				            GameDataScript.headsdata.ClothList[clothID].isUnlocked = true;
			            }
			            break;

			        case "body":
			            clothAndPetImage.GetComponent<SpriteRenderer>().sprite = Resources.Load <Sprite>("Textures/Previews/Character_" + (clothID+1) + "_Shirt");
			            //unlock new body
			            if (!GameDataScript.bodysdata.ClothList[clothID].isUnlocked)
			            {
				            GameDataScript.bodysdata.ClothList[clothID].isNew = true;
				            GameDataScript.bodysdata.ClothList[clothID].isUnlocked = true;
			            }
			            break;

			        case "pants":
				        clothAndPetImage.GetComponent<SpriteRenderer>().sprite = Resources.Load <Sprite>("Textures/Previews/Character_" + (clothID+1) + "_Pants");
				        //unlock new pants
				        if (!GameDataScript.pantsdata.ClothList[clothID].isUnlocked)
				        {
					        GameDataScript.pantsdata.ClothList[clothID].isNew = true;
					        GameDataScript.pantsdata.ClothList[clothID].isUnlocked = true;
				        }
				        break;

			        default:
			            break;
		        }

		rarityText.text = LEManager.GetLocString(LEKeys.common);

        GDEDataManager.Save();

        menuScript.indicatorUpdates();
    }


	void BuildPetCard(int petID)
	{
		// isNew is only set for a pet not yet owned; the unlock below runs either way.
		if (!petScript.petData.unlockedSkins[petID])
		{
			petScript.petData.newSkins[petID] = true;
		}

		audioScript.playCardUnlockRare();
        //pets
        clothAndPetImage.SetActive(true);
		coinsText.gameObject.SetActive(false);

		//set rarity
		Renderer rendPets = cardMesh.GetComponent<Renderer>();

		//unlock new pet
		petScript.petData.unlockedSkins[petID] = true;

		// Both lists are edited in place and passed through their Set_ methods before the save.
		petScript.petData.Set_unlockedSkins();

		petScript.petData.Set_newSkins();
		
		//rarity Texture
		rendPets.material.mainTexture = Resources.Load("Textures/Cards/Sticker_Pet_Rare") as Texture;
		rarityText.text = LEManager.GetLocString(LEKeys.rare);

		clothAndPetImage.GetComponent<SpriteRenderer>().sprite = Resources.Load <Sprite>("Textures/Previews/Animal_" + (petID+1));

		GDEDataManager.Save();

		menuScript.indicatorUpdates();


        //tutorial
        if (GameDataScript.tutorialData.activeTutorial == 11)
        {
			// Stores the pet in abilityUiScript.lastValidPetSkin, then advances the tutorial after
			// 1.2 s.
			abilityUiScript.lastValidPetSkin = petID;	
            // Invoke finds StartTut12 by name, so renaming that method means changing this string
            // too.
            Invoke("StartTut12", 1.2f);
            GDEDataManager.Save();
        }
 
	}

	void StartTut12()
	{
        tutScript.nextTutorial();
	}


	public void DailyPressed()
	{
		
	}

}
