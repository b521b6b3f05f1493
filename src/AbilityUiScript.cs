/*
 * Drives the pet upgrade and pet skin screen: it raises the pet's level, unlocks four ability
 * buttons at fixed levels, shows each ability's cooldown and the next upgrade price, and sells
 * locked skins through in-app purchases. Start, UpgradeAbility and the purchase callback all lead
 * into the same refresh methods, which read petscript.petData for level and skin state. The coin
 * cost, shop requests and unlocks are announced through static events for other components to act
 * on. upgradeCost is shared state: UpdateTextfields sets it, and TryUpgradePet and the
 * onUpgradePet event read it.
 */
using GameDataEditor;
using LocalizationEditor;
using SA.Analytics.Google;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AbilityUiScript : MonoBehaviour
{

    /// <summary>
    /// One button per ability; each becomes interactable once the pet reaches that ability's
    /// required level.
    /// </summary>
    public Button buttonAbility01;
    public Button buttonAbility02;
    public Button buttonAbility03;
    public Button buttonAbility04;

    public delegate void upgadePet(int cost);
    public delegate void abilityUnlocked();
    public delegate void openShop(string shopType);
    public delegate void upgradeAbility();

    /// <summary>
    /// These events are static, so subscribers need no reference to this component; each is
    /// null-checked before raising because it may have no listeners.
    /// </summary>
    public static event upgadePet onUpgradePet;
    public static event abilityUnlocked onAbilityUnlocked;
    public static event openShop onOpenShop;
    public static event upgradeAbility onUpgradeAbility;

    public Button upgadeButton;
    public TextMeshProUGUI petLevelText;
    public TextMeshProUGUI upgradePriceText;

    public TextMeshProUGUI petDescritionText;

    public Image abilityConnectorBar;

    private MenuUiScript menuScript;

    /// <summary>
    /// Pet levels at which abilities one to four unlock; UpgradeAbility raises onAbilityUnlocked
    /// exactly when the new level equals one of them.
    /// </summary>
    int ability1RequiredLevel = 1;
    int ability2RequiredLevel = 10;
    int ability3RequiredLevel = 20;
    int ability4RequiredLevel = 30;

    /// <summary>
    /// Upgrades stop at this level, and it also scales the connector bar, so level 30 fills the bar
    /// completely.
    /// </summary>
    int maxLevel = 30;

    /// <summary>
    /// Base cooldowns in seconds; SetCooldownTimes subtracts half a second per pet level, with a
    /// different level cap for each ability.
    /// </summary>
    float cooldownAbility1 = 17.5f;
    float cooldownAbility2 = 60f;
    float cooldownAbility3 = 70f;
    float cooldownAbility4 = 80f;

    /// <summary>
    /// Price of the next upgrade, recomputed by UpdateTextfields after every level change.
    /// </summary>
    public int upgradeCost;

    private GDEAbilityData abilityData;

    /// <summary>
    /// Index of the most recent skin confirmed as unlocked; SetLastValidPetSkin uses it to fall
    /// back from a previewed locked skin.
    /// </summary>
    public int lastValidPetSkin;

    public GameObject petBuyButton;

    public PetScript petscript;

    public GameObject newPetIndicator;
    public GameObject newUpgradeIndicator;

    public TextMeshProUGUI buyButtonText;

    /// <summary>
    /// The two subscriptions are removed again in OnDisable, so a disabled screen gets no purchase
    /// or skin callbacks; game data and the en-US localization set are initialised before Start
    /// reads them.
    /// </summary>
    public void OnEnable()
    {
        UM_InAppPurchaseManager.Client.OnPurchaseFinished += OnPurchaseFlowFinishedAction;
        GDEDataManager.Init("gde_data", false);
        PetScript.onPetSkinUpdated += UpdatePetDescription;
        LEManager.CurrentLocSet = "en-US";
    }

    public void OnDisable()
    {
        UM_InAppPurchaseManager.Client.OnPurchaseFinished -= OnPurchaseFlowFinishedAction;
        PetScript.onPetSkinUpdated -= UpdatePetDescription;
    }

    void Start()
    {
        // MenuUiScript must sit on the same GameObject; it is used here and after every upgrade or
        // skin change to refresh indicators.
        menuScript = GetComponent<MenuUiScript>();
        menuScript.coinsText.text = GameDataScript.Coins.ToString();
        SetAbilityBar();
        UpdateAbilityIcons();
        SetCooldownTimes();
        UpdateTextfields();
    }

    void Update()
    {
    }

    /// <summary>
    /// Entry point for the upgrade button: goes on to UpgradeAbility when coins cover upgradeCost,
    /// otherwise asks listeners to open the coin shop; at max level it does nothing.
    /// </summary>
    public void TryUpgradePet()
    {
        if (petscript.petData.level < maxLevel)
        {
            if (GameDataScript.Coins >= upgradeCost)
            {
                UpgradeAbility();
            }
            else if (GameDataScript.Coins < upgradeCost)
            {
                if (onOpenShop != null && petscript.petData.level < maxLevel)
                    onOpenShop("coins");
            }
        }
    }

    /// <summary>
    /// Coins are not deducted here; onUpgradePet carries the price to its listeners. There is no
    /// coin check in this method, so callers other than TryUpgradePet bypass it.
    /// </summary>
    public void UpgradeAbility()
    {
        if (petscript.petData.level < maxLevel)
        {
            // The level is raised before any refresh so the bar, icons, cooldowns and texts all
            // reflect the new level.
            petscript.petData.level++;
            SetAbilityBar();
            UpdateAbilityIcons();
            // upgradeCost still holds the price of the level just bought because UpdateTextfields
            // runs later: going from level 2 to 3 sends 80, then the label becomes 120.
            if (onUpgradePet != null)
            {
                onUpgradePet(upgradeCost);
            }
            if (onUpgradeAbility != null)
            {
                onUpgradeAbility();
            }
            UpdateTextfields();
            SetCooldownTimes();
            menuScript.indicatorUpdates();
            // Persists the changed level through the game data manager.
            GDEDataManager.Save();

            // Level 1 counts too, so the first upgrade from level 0 unlocks ability one and fires
            // the event.
            if (petscript.petData.level == ability1RequiredLevel ||
                petscript.petData.level == ability2RequiredLevel ||
                petscript.petData.level == ability3RequiredLevel ||
                petscript.petData.level == ability4RequiredLevel)
                if (onAbilityUnlocked != null)
                {
                    onAbilityUnlocked();
                }
        }
    }

    /// <summary>
    /// Each button is enabled from its required level on and disabled below it, so level 15 enables
    /// buttons one and two only.
    /// </summary>
    void UpdateAbilityIcons()
    {
        if (petscript.petData.level >= ability1RequiredLevel)
        {
            buttonAbility01.interactable = true;
        }
        else
        {
            buttonAbility01.interactable = false;
        }
        if (petscript.petData.level >= ability2RequiredLevel)
        {
            buttonAbility02.interactable = true;
        }
        else
        {
            buttonAbility02.interactable = false;
        }
        if (petscript.petData.level >= ability3RequiredLevel)
        {
            buttonAbility03.interactable = true;
        }
        else
        {
            buttonAbility03.interactable = false;
        }
        if (petscript.petData.level >= ability4RequiredLevel)
        {
            buttonAbility04.interactable = true;
        }
        else
        {
            buttonAbility04.interactable = false;
        }
    }

    void SetAbilityBar()
    {
        // Fill is level divided by maxLevel, so level 15 gives 0.5.
        abilityConnectorBar.fillAmount = (1f / maxLevel) * petscript.petData.level;
    }

    private void UpdateTextfields()
    {
        // Level 0 costs 5 coins; every later level costs 40 times the current level, so level 3
        // costs 120.
        if (petscript.petData.level == 0)
        {
            upgradeCost = (40 * petscript.petData.level) + 5;
        }
        else
        {
            upgradeCost = 40 * petscript.petData.level;
        }
        // The same price is also written to the game data's currentCardPackCost field.
        GameDataScript.gameData.currentCardPackCost = upgradeCost;
        upgradePriceText.text = upgradeCost.ToString();
        // At max level the numeric price is replaced by MAX, and TryUpgradePet ignores presses.
        if (petscript.petData.level == maxLevel)
        {
            upgradePriceText.text = "MAX";
        }
        // Levels below 10 get a leading zero, so level 7 shows as 07 after the localized prefix.
        petLevelText.text = petscript.petData.level < 10
            ? LEManager.Get(LEKeys.petLevel) + "0" + petscript.petData.level
            : LEManager.Get(LEKeys.petLevel) + petscript.petData.level;
    }

    /// <summary>
    /// For each ability, loads its data entry, computes the reload time from a capped level, and
    /// writes either the localized cooldown or the required level into the button's child text.
    /// </summary>
    private void SetCooldownTimes()
    {
        abilityData = new GDEAbilityData(GDEItemKeys.Ability_AbilityCatch);
        // Ability one's level bonus stops at level 10: 17.5 minus 0.5 per level, bottoming out at
        // 12.5 seconds.
        int tempLevel = ability2RequiredLevel;

        if (petscript.petData.level > ability2RequiredLevel)
        {
            tempLevel = ability2RequiredLevel;
        }
        else
        {
            tempLevel = petscript.petData.level;
        }

        abilityData.reloadTime = cooldownAbility1 - tempLevel * 0.5f;

        // isUnlocked is only ever set true here; below the required level the button text shows
        // the level needed instead.
        if (petscript.petData.level >= ability1RequiredLevel)
        {
            abilityData.isUnlocked = true;
            buttonAbility01.GetComponentInChildren<TextMeshProUGUI>().text = LEManager.
                Get(LEKeys.cooldown) + "\n<size=20>" + abilityData.reloadTime + " SEC";
        }
        else
        {
            buttonAbility01.GetComponentInChildren<TextMeshProUGUI>().text = "@LVL " + ability1RequiredLevel;
        }

        abilityData = new GDEAbilityData(GDEItemKeys.Ability_AbilityCollect1);
        // Ability two counts levels up to 20, so its cooldown falls from 60 to 50 seconds.
        tempLevel = ability3RequiredLevel;

        if (petscript.petData.level > ability3RequiredLevel)
        {
            tempLevel = ability3RequiredLevel;
        }
        else
        {
            tempLevel = petscript.petData.level;
        }

        abilityData.reloadTime = cooldownAbility2 - tempLevel * 0.5f;

        if (petscript.petData.level >= ability2RequiredLevel)
        {
            abilityData.isUnlocked = true;
            buttonAbility02.GetComponentInChildren<TextMeshProUGUI>().text = LEManager.Get(LEKeys.cooldown) +
                "\n<size=20>" + abilityData.reloadTime + " SEC";
        }
        else
        {
            buttonAbility02.GetComponentInChildren<TextMeshProUGUI>().text = "@LVL " + ability2RequiredLevel;
        }

        abilityData = new GDEAbilityData(GDEItemKeys.Ability_AbilityFart);
        // Ability three counts levels up to 30, reaching 55 seconds at level 30.
        tempLevel = ability4RequiredLevel;

        if (petscript.petData.level > ability4RequiredLevel)
        {
            tempLevel = ability4RequiredLevel;
        }
        else
        {
            tempLevel = petscript.petData.level;
        }

        abilityData.reloadTime = cooldownAbility3 - tempLevel * 0.5f;

        if (petscript.petData.level >= ability3RequiredLevel)
        {
            abilityData.isUnlocked = true;
            buttonAbility03.GetComponentInChildren<TextMeshProUGUI>().text = LEManager.Get(LEKeys.cooldown) +
                "\n<size=20>" + abilityData.reloadTime + " SEC";
        }
        else
        {
            buttonAbility03.GetComponentInChildren<TextMeshProUGUI>().text = "@LVL " + ability3RequiredLevel;
        }

        abilityData = new GDEAbilityData(GDEItemKeys.Ability_AbilityShoot);
        // Ability four also counts up to maxLevel, giving 80 seconds at level 0 and 65 at level
        // 30, though it only unlocks at level 30.
        tempLevel = maxLevel;

        if (petscript.petData.level > maxLevel)
        {
            tempLevel = maxLevel;
        }
        else
        {
            tempLevel = petscript.petData.level;
        }

        abilityData.reloadTime = cooldownAbility4 - tempLevel * 0.5f;

        if (petscript.petData.level >= ability4RequiredLevel)
        {
            abilityData.isUnlocked = true;
            buttonAbility04.GetComponentInChildren<TextMeshProUGUI>().text = LEManager.
                Get(LEKeys.cooldown) + "\n<size=20>" + abilityData.reloadTime + " SEC";
        }
        else
        {
            buttonAbility04.GetComponentInChildren<TextMeshProUGUI>().text = "@LVL " + ability4RequiredLevel;
        }
    }

    /// <summary>
    /// Runs on each skin change and after a purchase: shows the store price of the current skin,
    /// the pet's name and localized breed, the buy button for locked skins, and a one-time new-skin
    /// marker.
    /// </summary>
    private void UpdatePetDescription()
    {
        string localizedPrice = string.Empty;
        // Store product ids are pet followed by the 1-based skin number, so skin index 0 matches
        // pet1; if none matches, the buy button text stays empty.
        foreach (UM_InAppProduct product in UM_InAppPurchaseManager.InAppProducts)
        {
            if (product.id == "pet" + (petscript.petData.petSkin + 1))
            {
                localizedPrice = product.LocalizedPrice;
            }
        }
        buyButtonText.text = localizedPrice;

        string temp_name = petscript.petData.name;
        string temp_breed = string.Empty;
        // Unknown breeds fall back to the mixed-breed label.
        switch (petscript.petData.breed)
        {
            case "Mixed":
                temp_breed = LEManager.Get(LEKeys.petBreedMixed);
                break;
            case "Labrador":
                temp_breed = LEManager.Get(LEKeys.petBreedLabrador);
                break;
            case "Huskey":
                temp_breed = LEManager.Get(LEKeys.petBreedHuskey);
                break;
            case "Pig":
                temp_breed = LEManager.Get(LEKeys.petBreedPig);
                break;
            case "Beagle":
                temp_breed = LEManager.Get(LEKeys.petBreedBeagle);
                break;
            case "British":
                temp_breed = LEManager.Get(LEKeys.petBreedShortHair);
                break;
            case "Tabby":
                temp_breed = LEManager.Get(LEKeys.petBreedTabbyCat);
                break;
            case "Poodle":
                temp_breed = LEManager.Get(LEKeys.petBreedPoodle);
                break;
            case "Turtle":
                temp_breed = LEManager.Get(LEKeys.petBreedTurtle);
                break;
            default:
                temp_breed = LEManager.Get(LEKeys.petBreedMixed);
                break;
        }

        petDescritionText.text = LEManager.Get
            (LEKeys.petName) + " <b>" + temp_name + "</b>\n" +
                LEManager.Get(LEKeys.petBreed) + " <b>" + temp_breed + "</b>\n";

        // Only an unlocked skin updates lastValidPetSkin, so previewing locked skins keeps the
        // fallback pointing at the last owned one.
        if (petscript.petData.unlockedSkins[petscript.petData.petSkin])
        {
            lastValidPetSkin = petscript.petData.petSkin;
            petBuyButton.SetActive(false);
        }
        else
        {
            petBuyButton.SetActive(true);
        }

        // The new-skin flag is cleared as soon as it is shown and written back with Set_newSkins,
        // so the marker appears once per skin.
        if (petscript.petData.newSkins[petscript.petData.petSkin])
        {
            newPetIndicator.SetActive(true);
            petscript.petData.newSkins[petscript.petData.petSkin] = false;
            petscript.petData.Set_newSkins();
        }
        else
        {
            newPetIndicator.SetActive(false);
        }

        menuScript.indicatorUpdates();
    }

    /// <summary>
    /// Reverts to the last unlocked skin, reapplies it on the pet and saves.
    /// </summary>
    public void SetLastValidPetSkin()
    {
        petscript.petData.petSkin = lastValidPetSkin;
        petscript.SetPetSkin();
        GDEDataManager.Save();
    }

    /// <summary>
    /// Without an initialised store it only connects, and the player must press again to start the
    /// purchase.
    /// </summary>
    public void TryBuyPet()
    {
        if (IapStageScript.isInited)
            UM_InAppPurchaseManager.Client.Purchase("pet" + (petscript.petData.petSkin + 1));
        else
            UM_InAppPurchaseManager.Client.Connect();
    }

    /// <summary>
    /// Failed purchases are ignored. A successful id pet1 to pet9 unlocks skin index 0 to 8; the
    /// skin write-back, save and analytics event follow for any successful id.
    /// </summary>
    private void OnPurchaseFlowFinishedAction(UM_PurchaseResult result)
    {
        if (result.isSuccess)
        {
            switch (result.product.id)
            {
                case "pet1":
                    petscript.petData.unlockedSkins[0] = true;
                    break;
                case "pet2":
                    petscript.petData.unlockedSkins[1] = true;
                    break;
                case "pet3":
                    petscript.petData.unlockedSkins[2] = true;
                    break;
                case "pet4":
                    petscript.petData.unlockedSkins[3] = true;
                    break;
                case "pet5":
                    petscript.petData.unlockedSkins[4] = true;
                    break;
                case "pet6":
                    petscript.petData.unlockedSkins[5] = true;
                    break;
                case "pet7":
                    petscript.petData.unlockedSkins[6] = true;
                    break;
                case "pet8":
                    petscript.petData.unlockedSkins[7] = true;
                    break;
                case "pet9":
                    petscript.petData.unlockedSkins[8] = true;
                    break;
            }
            petscript.petData.Set_unlockedSkins();
            // The currently shown skin becomes the fallback skin after a purchase.
            lastValidPetSkin = petscript.petData.petSkin;
            GDEDataManager.Save();
            // The event value sent is the highest unlocked story level.
            Manager.Client.SendEventHit(
                "BuyWithMoney",
                "Pet",
                "anyPet",
                GameDataScript.levelsdata.highestUnlocked);
            UpdatePetDescription();
        }
    }
}
