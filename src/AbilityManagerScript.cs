/*
 * Lets the player pick one of four pet abilities and clears the other three whenever one is
 * picked. The AbilityScripts array is read by position (0 Catch, 1 Collect, 2 Fart, 3 Shoot), so
 * its inspector order must match. setAbility is the entry point. Outside story mode it selects
 * directly. In story mode it first takes the ability's price from the saved food-can balance,
 * saves, raises onBuyAbility and logs an analytics event, or raises onBuyAbilityFailed if the
 * balance is short. Each Init method then flags the chosen ability through setAsActiveAbility.
 */
using UnityEngine;

public class AbilityManagerScript : MonoBehaviour
{
    /// <summary>
    /// Must hold four entries, because every method here indexes 0 to 3 directly; a shorter array
    /// throws IndexOutOfRangeException.
    /// </summary>
    public AbilityScript[] AbilityScripts;
    public delegate void buyAbility();
    /// <summary>
    /// Static, so subscribers hear purchases made through any instance; raised only after a
    /// story-mode price has been deducted and saved.
    /// </summary>
    public static event buyAbility onBuyAbility;
    public delegate void buyAbilityFailed();
    /// <summary>
    /// Raised when a story-mode selection of an unlocked ability finds too few food cans; nothing
    /// is deducted in that case.
    /// </summary>
    public static event buyAbility onBuyAbilityFailed;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// Clears every selection each time this object is enabled, so play starts with no chosen
    /// ability. Only Collect and Shoot also get deactivateAbility, which refills their active timer
    /// and returns the shared pet to no behavior.
    /// </summary>
    public void OnEnable()
    {
        AbilityScripts[0].isActive = false;
        
        AbilityScripts[1].isActive = false;
        AbilityScripts[1].deactivateAbility();
        
        AbilityScripts[2].isActive = false;
        
        AbilityScripts[3].isActive = false;
        AbilityScripts[3].deactivateAbility();
    }
    /// <summary>
    /// type must match a case label exactly, and any other string does nothing. Picking an ability
    /// that is already active also does nothing, so it is never paid for twice. In story mode a
    /// locked ability is ignored without raising either event.
    /// </summary>
    public void setAbility(string type)
    {
        switch (type)
        {
            case "Catch":
                if (!AbilityScripts[0].isActive)
                {
                    if (GameDataScript.gameMode != "story")
                    {
                        // Outside story mode the manager does not check isUnlocked.
                        // setAsActiveAbility still refuses a locked ability, but the other three
                        // are cleared regardless.
                        InitCatch();
                    }else if (AbilityScripts[0].isUnlocked)
                    {
                        // In story mode selecting an unlocked ability costs price food cans. A
                        // balance exactly equal to the price is enough and leaves zero.
                        if (GameDataScript.gameData.foodCans >= AbilityScripts[0].price)
                        {
                            // For example, 10 cans and a price of 4 leave 6. The deduction comes
                            // before the Init call and is persisted by the Save that follows.
                            GameDataScript.gameData.foodCans -= AbilityScripts[0].price;
                            InitCatch();
                            GameDataEditor.GDEDataManager.Save();
                            if (onBuyAbility != null)
                                onBuyAbility();
                            SA.Analytics.Google.Manager.Client.SendEventHit("UseAbility", "Story", "Catch", GameDataScript.levelsdata.selectedLevel);
                        }
                        else
                        {
                            // With 3 cans and a price of 4, the balance stays 3 and the ability
                            // stays unselected.
                            if (onBuyAbilityFailed != null)
                                onBuyAbilityFailed();
                        }
                    }
                    
                }
                break;
            case "Collect":
                if (!AbilityScripts[1].isActive)
                {
                    if (GameDataScript.gameMode != "story")
                    {
                        InitCollect();
                    }
                    else if (AbilityScripts[1].isUnlocked)
                    {
                        if (GameDataScript.gameData.foodCans >= AbilityScripts[1].price)
                        {
                            GameDataScript.gameData.foodCans -= AbilityScripts[1].price;
                            InitCollect();
                            GameDataEditor.GDEDataManager.Save();
                            if (onBuyAbility != null)
                                onBuyAbility();
                            SA.Analytics.Google.Manager.Client.SendEventHit("UseAbility", "Story", "Collect", GameDataScript.levelsdata.selectedLevel);
                        }
                        else
                        {
                            if (onBuyAbilityFailed != null)
                                onBuyAbilityFailed();
                        }
                    }
                }
                break;
            case "Fart":
                if (!AbilityScripts[2].isActive)
                {
                    if (GameDataScript.gameMode != "story")
                    {
                        InitFart();
                    }
                    else if (AbilityScripts[2].isUnlocked)
                    {
                        
                        if (GameDataScript.gameData.foodCans >= AbilityScripts[2].price)
                        {
                            GameDataScript.gameData.foodCans -= AbilityScripts[2].price;
                            InitFart();
                            GameDataEditor.GDEDataManager.Save();
                            if (onBuyAbility != null)
                                onBuyAbility();
                            SA.Analytics.Google.Manager.Client.SendEventHit("UseAbility", "Story", "Fart", GameDataScript.levelsdata.selectedLevel);
                        }
                        else
                        {
                            if (onBuyAbilityFailed != null)
                                onBuyAbilityFailed();
                        }
                    }
                }
                break;
            case "Shoot":
                if (!AbilityScripts[3].isActive)
                {
                    if (GameDataScript.gameMode != "story")
                    {
                        InitShoot();
                    }
                    else if (AbilityScripts[3].isUnlocked)
                    {
                        if (GameDataScript.gameData.foodCans >= AbilityScripts[3].price)
                        {
                            GameDataScript.gameData.foodCans -= AbilityScripts[3].price;
                            InitShoot();
                            GameDataEditor.GDEDataManager.Save();
                            if (onBuyAbility != null)
                                onBuyAbility();
                            SA.Analytics.Google.Manager.Client.SendEventHit("UseAbility", "Story", "Shoot", GameDataScript.levelsdata.selectedLevel);
                        }
                        else
                        {
                            if (onBuyAbilityFailed != null)
                                onBuyAbilityFailed();
                        }
                    }
                }
                    
                break;
        }
    }
    /// <summary>
    /// Every Init method follows the same pattern. The chosen slot only gets flagged and bordered,
    /// without changing the pet, and the other three lose isActive. Collect and Shoot, when not
    /// chosen, are also deactivated, which sets the pet back to no behavior. The chosen ability
    /// then takes over the pet from its own Update once it is charged.
    /// </summary>
    private void InitCatch()
    {
        AbilityScripts[0].setAsActiveAbility();
        
        AbilityScripts[1].isActive = false;
        AbilityScripts[1].deactivateAbility();
        
        AbilityScripts[2].isActive = false;
        
        AbilityScripts[3].isActive = false;
        AbilityScripts[3].deactivateAbility();
    }
    private void InitCollect()
    {
        AbilityScripts[0].isActive = false;
        
        AbilityScripts[1].setAsActiveAbility();
        
        AbilityScripts[2].isActive = false;
        
        AbilityScripts[3].isActive = false;
        AbilityScripts[3].deactivateAbility();
    }
    private void InitFart()
    {
        AbilityScripts[0].isActive = false;
        
        AbilityScripts[1].isActive = false;
        AbilityScripts[1].deactivateAbility();
        
        AbilityScripts[2].setAsActiveAbility();
        
        AbilityScripts[3].isActive = false;
        AbilityScripts[3].deactivateAbility();
    }
    private void InitShoot()
    {
        AbilityScripts[0].isActive = false;
        
        AbilityScripts[1].isActive = false;
        AbilityScripts[1].deactivateAbility();
        
        AbilityScripts[2].isActive = false;
        
        AbilityScripts[3].setAsActiveAbility();
    }

}
