/*
 * Switches HUD pieces on and off by game state whenever GameDataScript.onChangeState fires, and
 * rewrites the coin total every frame. The pieces are the navbar (the first child of this object),
 * the coin display and the heart display. State changes that happen while this object is disabled
 * are not applied, because the handler is only subscribed between OnEnable and OnDisable.
 */
using UnityEngine;
using TMPro;

public class HudStageScript : MonoBehaviour
{
   /// <summary>
   /// The coin text is read from this object's first child, so that child must carry a
   /// TextMeshProUGUI.
   /// </summary>
   [SerializeField] private GameObject coinsDisplayGO;
   [SerializeField] private GameObject heartdisplayGO;
    // Start is called before the first frame update
    public void OnEnable()
    {
        GameDataScript.onChangeState += StateChange;

    }

    public void OnDisable(){
        GameDataScript.onChangeState -= StateChange;

    }

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Looked up each frame rather than cached, so any coin change, including purchases, shows
        // on the next frame.
        coinsDisplayGO.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = GameDataScript.Coins.ToString();
    }



    //it is better to decide which states hud needs to be in the state it are rather than off, 
    // this is so deactivating objects when off stage atleast dont need to be reactivated 

    //like coinsdisplau is only deactivated when it need to be and activated when,
    // if it iswas other way around deactivating all hud objects and then activating the ones that are needed then you'd need to reactive the coindisplay 
    // which already should be active, so consolide the code o that only goes around if its necesssary
    //if needed redisiner and fo anyone of these checks on a list this is a less ideal solution ut should be okay.

    void StateChange()
    {

        // Table of the cases: menu shows the navbar and coins but hides hearts; map, gameoverlay
        // and shop show all three; game hides all three.
        switch (GameDataScript.gameState)
        {
            case GameDataScript.GameState.menu:

                //navbar display
                this.gameObject.transform.GetChild(0).gameObject.SetActive(true);
                //gold display
                coinsDisplayGO.SetActive(true);
                //heart display
                heartdisplayGO.SetActive(false);
                break;

            case GameDataScript.GameState.map:

                //navbar display
                this.gameObject.transform.GetChild(0).gameObject.SetActive(true);
                //gold display
                coinsDisplayGO.SetActive(true);
                //heart display
                heartdisplayGO.SetActive(true);
                break;

            case GameDataScript.GameState.game:

                //navbar display
                this.gameObject.transform.GetChild(0).gameObject.SetActive(false);
                //gold display
                coinsDisplayGO.SetActive(false);
               
                heartdisplayGO.SetActive(false);
                break;

            case GameDataScript.GameState.gameoverlay:

                //navbar display
                this.gameObject.transform.GetChild(0).gameObject.SetActive(true);
                //gold display
                coinsDisplayGO.SetActive(true);
                //heart display
                heartdisplayGO.SetActive(true);
                break;

            case GameDataScript.GameState.shop:

                //navbar display
                this.gameObject.transform.GetChild(0).gameObject.SetActive(true);
                //gold display
                coinsDisplayGO.SetActive(true);
                //heart display
                heartdisplayGO.SetActive(true);
                break;

            // Any other state leaves every piece as it was.
            default:
                break;

        }



    }
}
