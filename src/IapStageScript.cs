/*
 * Connects to the in-app purchase service on Start and records the outcome in a static flag that
 * other code reads through isInited. When a purchase succeeds for the product "3000coins", it adds
 * 3000 coins, saves, and sends an analytics event. Handlers for other purchase results or product
 * ids do nothing.
 */
using UnityEngine;
using SA.Analytics.Google;

public class IapStageScript : MonoBehaviour
{
    public static bool _isInited = false;

    // Start is called before the first frame update
    public void OnEnable() {
        UM_InAppPurchaseManager.Client.OnPurchaseFinished += OnPurchaseFlowFinishedAction;

    }

    public void OnDisable(){
        UM_InAppPurchaseManager.Client.OnPurchaseFinished -= OnPurchaseFlowFinishedAction;
    }

    void Awake() {

        // Subscribed in Awake so the handler exists before Start calls Connect.
        UM_InAppPurchaseManager.Client.OnServiceConnected += OnBillingConnectFinishedAction;
    }
    
    void Start()
    {
        UM_InAppPurchaseManager.Client.Connect();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnBillingConnectFinishedAction(UM_BillingConnectionResult result)
    {
        // The handler removes itself first, so only the first connection result is handled.
        UM_InAppPurchaseManager.Client.OnServiceConnected -= OnBillingConnectFinishedAction;
        if (result.isSuccess)
        {


            Debug.Log("Connected");
            _isInited = true;
        }
        else
        {

            Debug.Log("Failed to connect");
            _isInited = false;
        }



    }

    public static bool isInited
    {
        get
        {
            return _isInited;
        }
    }


    public void RestorePurchases()
    {
        UM_InAppPurchaseManager.Client.RestorePurchases();

    }

    private void OnPurchaseFlowFinishedAction(UM_PurchaseResult result)
    {

        if (result.isSuccess)
        {

            // Other product ids are ignored even when the purchase succeeded.
            if (result.product.id == "3000coins")
            {
                GameDataScript.Coins += 3000;

                
                // Saved immediately so the credited coins persist even if the app closes right
                // after.
                GameDataEditor.GDEDataManager.Save();




                // The highest unlocked level is sent as the event value.
                Manager.Client.SendEventHit("BuyWithMoney", "Coins", "Coins3", GameDataScript.levelsdata.highestUnlocked, false);

                
            }
            
            
            
       
        }
    }



}
