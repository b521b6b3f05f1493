/*
 * Drives one ability button: it loads the ability's reload and active durations and its unlock
 * state, counts the recharge, and switches the shared PetScript into the matching behavior.
 * OnEnable sets the starting state. In story mode, the current level's abilitiesAvailable list
 * overrides the stored unlock flag and shortens the reload to one second. Update runs each frame:
 * while the pet is not using this behavior it adds time to chargeTime and shows a countdown. Once
 * charged, it calls activateAbility if the ability was selected; a timed active period then ends
 * in deactivateAbility, which frees the pet to recharge.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AbilityScript : MonoBehaviour
{
    public Image abilityImage;
    public GameObject borderImage;
    public GameObject abilityActiveImage;
    public GameObject abiltyTimerGo;
    public delegate void showChargeTut();
    public static event showChargeTut onShowChargeTut;

    public delegate void abilityIsCharged();
    public static event abilityIsCharged onAbilityIsCharged;


    /// <summary>
    /// Set in OnEnable from saved data, or from the level's list in story mode. While false, Update
    /// skips everything except hiding the border.
    /// </summary>
    public bool isUnlocked;
    public PetScript petScript;
    public PetScript.PetBehaviors ability;
    /// <summary>
    /// Whether the player has selected this ability; in this code it becomes true only through
    /// setAsActiveAbility, which requires isUnlocked.
    /// </summary>
    public bool isActive;
    /// <summary>
    /// True only on frames where Update added charge. This lets the next frame raise
    /// onAbilityIsCharged exactly when charging stops.
    /// </summary>
    public bool isCharging;
    /// <summary>
    /// Seconds of charge built up. The ability can fire once this reaches reloadTime, and
    /// activateAbility sets it back to 0.
    /// </summary>
    float chargeTime;
    float reloadTime;
    /// <summary>
    /// Full length of one active period in seconds. A value of -1 skips the countdown in Update, so
    /// the period never ends there.
    /// </summary>
    float activeTime;
    /// <summary>
    /// Seconds left in the current active period; refilled to activeTime by deactivateAbility.
    /// </summary>
    float activeFor;
    GameDataEditor.GDEAbilityData abilityData;
    /// <summary>
    /// OnEnable stores selectedLevel minus one, so a selectedLevel of 1 reads lvl[0].
    /// </summary>
    int selectedStoryLevel;
    [SerializeField] GameObject canPriceGo;
    /// <summary>
    /// Food cans that AbilityManagerScript takes when this ability is picked in story mode.
    /// </summary>
    public int price;

    /// <summary>
    /// Resets the button on each enable. Because chargeTime starts at 0, an unlocked ability
    /// outside story mode must charge for its full reload before first use.
    /// </summary>
    public void OnEnable()
    {
        chargeTime = 0;
        canPriceGo.SetActive(false);

        if (GameDataScript.gameMode == "story")
        {
            selectedStoryLevel = GameDataScript.levelsdata.selectedLevel - 1;
        }

        // Each case uses its own data key and its own position in abilitiesAvailable: 0 Catch, 1
        // Collect, 2 Fart, 3 Shoot, the same order AbilityManagerScript uses.
        switch (ability)
        {
            case PetScript.PetBehaviors.Catch:
                abilityData = new GameDataEditor.GDEAbilityData(GameDataEditor.GDEItemKeys.Ability_AbilityCatch);
                reloadTime = abilityData.reloadTime;
                activeTime = abilityData.activeTime;
                activeFor = abilityData.activeTime;
                isUnlocked = abilityData.isUnlocked;
                if(GameDataScript.gameMode == "story")
                {
                    
                    // An empty list locks the ability for this level, as does a false entry.
                    if(GameDataScript.levelsdata.lvl[selectedStoryLevel].abilitiesAvailable.Count > 0)
                    {
                        if(GameDataScript.levelsdata.lvl[selectedStoryLevel].abilitiesAvailable[0])
                        {
                            // Setting chargeTime equal to reloadTime makes the ability usable at
                            // once, and the one-second reload applies to later recharges. The
                            // price tag is shown because picking the ability costs cans.
                            reloadTime = 1f;
                            isUnlocked = true;
                            chargeTime = reloadTime;
                            canPriceGo.SetActive(true);
                        }
                        else
                        {
                            chargeTime = 0;
                            isUnlocked = false;
                            abilityImage.fillAmount = 0f;
                        }
                    }else
                    {
                        chargeTime = 0;
                        isUnlocked = false;
                        abilityImage.fillAmount = 0f;
                    }
                }
                break;
            case PetScript.PetBehaviors.Fart:
                abilityData = new GameDataEditor.GDEAbilityData(GameDataEditor.GDEItemKeys.Ability_AbilityFart);
                reloadTime = abilityData.reloadTime;
                activeTime = abilityData.activeTime;
                activeFor = abilityData.activeTime;
                isUnlocked = abilityData.isUnlocked;
                if (GameDataScript.gameMode == "story")
                {
                    if (GameDataScript.levelsdata.lvl[selectedStoryLevel].abilitiesAvailable.Count > 0)
                    {
                        if (GameDataScript.levelsdata.lvl[selectedStoryLevel].abilitiesAvailable[2])
                        {
                            reloadTime = 1f;
                            activeTime = abilityData.activeTime;
                            isUnlocked = true;
                            chargeTime = reloadTime;
                            canPriceGo.SetActive(true);
                        }
                        else
                        {
                            chargeTime = 0;
                            isUnlocked = false;
                            abilityImage.fillAmount = 0f;
                        }
                    }else
                    {
                        chargeTime = 0;
                        isUnlocked = false;
                        abilityImage.fillAmount = 0f;
                    }
                }
                break;
            case PetScript.PetBehaviors.Collect:
                abilityData = new GameDataEditor.GDEAbilityData(GameDataEditor.GDEItemKeys.Ability_AbilityCollect1);
                reloadTime = abilityData.reloadTime;
                activeTime = abilityData.activeTime;
                activeFor = abilityData.activeTime;
                isUnlocked = abilityData.isUnlocked;

                if (GameDataScript.gameMode == "story")
                {
                    if (GameDataScript.levelsdata.lvl[selectedStoryLevel].abilitiesAvailable.Count > 0)
                    {
                        if (GameDataScript.levelsdata.lvl[selectedStoryLevel].abilitiesAvailable[1])
                        {
                            reloadTime = 1f;
                            activeTime = abilityData.activeTime;
                            isUnlocked = true;
                            chargeTime = reloadTime;
                            canPriceGo.SetActive(true);
                        }
                        else
                        {
                            chargeTime = 0;
                            isUnlocked = false;
                            abilityImage.fillAmount = 0f;
                        }
                    }else
                    {
                        chargeTime = 0;
                        isUnlocked = false;
                        abilityImage.fillAmount = 0f;
                    }
                }
                break;
            case PetScript.PetBehaviors.Shoot:
                abilityData = new GameDataEditor.GDEAbilityData(GameDataEditor.GDEItemKeys.Ability_AbilityShoot);
                reloadTime = abilityData.reloadTime;
                activeTime = abilityData.activeTime;
                activeFor = abilityData.activeTime;
                isUnlocked = abilityData.isUnlocked;

                if (GameDataScript.gameMode == "story")
                {
                    if (GameDataScript.levelsdata.lvl[selectedStoryLevel].abilitiesAvailable.Count > 0)
                    {
                        if (GameDataScript.levelsdata.lvl[selectedStoryLevel].abilitiesAvailable[3])
                        {
                            reloadTime = 1f;
                            activeTime = abilityData.activeTime;
                            isUnlocked = true;
                            chargeTime = reloadTime;
                            canPriceGo.SetActive(true);
                        }
                        else
                        {
                            chargeTime = 0;
                            isUnlocked = false;
                            abilityImage.fillAmount = 0f;
                        }
                    }else
                    {
                        chargeTime = 0;
                        isUnlocked = false;
                        abilityImage.fillAmount = 0f;
                    }
                }
                break;
        }
        // Locked abilities never show the countdown, since Update skips charging for them.
        if (!isUnlocked)
        {
            abiltyTimerGo.SetActive(false);
        }
    }
    void Start()
    {
        // Hides the active marker unless the pet already uses this behavior at start.
        if (petScript.behavior != ability)
        {
            abilityActiveImage.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (isUnlocked)
        {
            //Charging and the Timer
            if (chargeTime < reloadTime && petScript.behavior != ability)
            {
                // Charging pauses while the pet is in this ability's behavior, so a running
                // ability does not recharge.
                chargeTime += Time.deltaTime;
                isCharging = true;
                abiltyTimerGo.SetActive(true);
                // The extra second keeps the display from reaching 00:00 before charging ends. For
                // example, with reloadTime 30 and chargeTime 12.4 the span is 18.6 s and shows
                // 00:18; at chargeTime 29.5 it is 1.5 s and shows 00:01.
                System.TimeSpan t = System.TimeSpan.FromSeconds(reloadTime + 1 - chargeTime);
                abiltyTimerGo.GetComponent<TextMeshProUGUI>().text = string.Format("{0:00}:{1:00}", t.Minutes, t.Seconds);
            }
            else
            {
                // isCharging is still true only on the first frame after charging stops, so the
                // event fires once per recharge.
                if (isCharging && onAbilityIsCharged != null)
                    onAbilityIsCharged();

                abiltyTimerGo.SetActive(false);
                isCharging = false;
                if (isActive)
                {
                    // This runs every frame while the ability is selected. activateAbility acts
                    // only at full charge and resets chargeTime to 0, so the pet is switched once
                    // per charge.
                    activateAbility();
                    if (GameDataScript.gameMode == "story" && activeFor <= 0)
                    {
                    }
                }
                // Outside story mode, the charge tutorial is raised the first time this branch
                // runs. It is then marked done so it does not repeat.
                if (!GameDataScript.tutorialData.tuts[22].done && GameDataScript.gameMode != "story")
                {
                    if (onShowChargeTut != null)
                        onShowChargeTut();

                    GameDataScript.tutorialData.tuts[22].done = true;
                }
            }
            // In story mode the selection lasts only while the pet uses this behavior. Once the
            // pet switches away, the ability must be bought again; one bought while it recharges
            // waits for the charge.
            if (GameDataScript.gameMode == "story" && petScript.behavior != ability && !isCharging)
            {
                isActive = false;
                borderImage.SetActive(false);
            }
            // Shows charge progress from 0 to 1; with the story-mode reloadTime of 1, half a
            // second of charge gives 0.5.
            abilityImage.fillAmount = chargeTime / reloadTime;

            if (petScript.behavior != ability)
            {
                abilityActiveImage.SetActive(false);
            }

            //Active and the Timer
            if (isActive && petScript.behavior == ability && activeTime != -1)
            {
                activeFor -= Time.deltaTime;
                abilityActiveImage.transform.GetComponent<Image>().fillAmount = activeFor / activeTime;
                if (activeFor <= 0)
                {
                    // Ending the period returns the pet to no behavior, which lets the charging
                    // branch run again on the next frame.
                    deactivateAbility();
                }
            }
        }
        // This also runs for locked abilities, so the border is hidden whenever the selection is
        // cleared.
        if (!isActive)
        {
            borderImage.SetActive(false);
        }
    }

    /// <summary>
    /// Does nothing until chargeTime reaches reloadTime. It then spends the charge, shows the
    /// active marker and puts the pet into the matching behavior. An ability value outside the four
    /// cases still spends the charge and shows the marker, but leaves the pet unchanged.
    /// </summary>
    public void activateAbility()
    {
        if (chargeTime >= reloadTime)
        {
            chargeTime = 0;
            abilityActiveImage.SetActive(true);

            switch (ability)
            {
                case PetScript.PetBehaviors.Catch:
                    //catch ability
                    petScript.SetBehavior(PetScript.PetBehaviors.Catch);

                    break;
                case PetScript.PetBehaviors.Fart:
                    //Fart ability
                    petScript.SetBehavior(PetScript.PetBehaviors.Fart);
                    break;
                case PetScript.PetBehaviors.Collect:
                    //Collect ability
                    petScript.SetBehavior(PetScript.PetBehaviors.Collect);
                    break;
                case PetScript.PetBehaviors.Shoot:
                    //Shoot ability
                    petScript.SetBehavior(PetScript.PetBehaviors.Shoot);
                    break;
            }
        }

    }


    /// <summary>
    /// Only flags the selection and shows its border; the pet's behavior changes later, when Update
    /// finds the ability charged. A locked ability is left as it is.
    /// </summary>
    public void setAsActiveAbility()
    {
        if (isUnlocked)
        {
            isActive = true;
            borderImage.SetActive(true);
        }
    }
    /// <summary>
    /// Refills activeFor and returns the pet to no behavior in every mode, but clears the selection
    /// only in story mode. Outside story mode isActive stays true, so Update activates the ability
    /// again by itself after recharging.
    /// </summary>
    public void deactivateAbility()
    {
        if(GameDataScript.gameMode == "story")
        {
            isActive = false;
            borderImage.SetActive(false);
        }
        activeFor = activeTime;
        abilityActiveImage.SetActive(false);
        petScript.SetBehavior(PetScript.PetBehaviors.None);
    }


   
}
