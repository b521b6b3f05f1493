/*
 * Drives the shop panel. When enabled, it shows the page named by ShopStageScript.shopType, slides
 * its stand and tab buttons in, and listens for in-app purchase results. Cans and hearts cost
 * coins; each purchase is deducted, saved, announced through static events and sent as an
 * analytics hit. Coin packs are bought with real money and credited when the purchase callback
 * reports success. A coin shortage switches the panel to the coin page.
 */
using System.Collections;
using System.Collections.Generic;
using GameDataEditor;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class ShopScript: MonoBehaviour{

	[SerializeField] private GameObject heartShopGO;
	[SerializeField] private GameObject coinShopGO;
	[SerializeField] private GameObject canShopGO;


	[SerializeField] private TextMeshProUGUI shopTypeText;

	[SerializeField] private GameObject shopStandGO;
	[SerializeField] private GameObject HeartsButtonGO;
	[SerializeField] private GameObject CoinsButtonGO;
	[SerializeField] private GameObject CanButtonGO;

	private const int CAN1_PRICE = 100;
	private const int CAN2_PRICE = 180;
	private const int CAN3_PRICE = 250;
	private const int HEART_PRICE = 100;
	[SerializeField] private Button Can1BuyBtn;
	[SerializeField] private Button Can2BuyBtn;
	[SerializeField] private Button Can3BuyBtn;
	[SerializeField] private Button HeartBuyBtn;

	[SerializeField] private Button CloseShopBtn;

	public delegate void restoreHeart();
	public static event restoreHeart onRestoreHeart;

	public delegate void buyShopItem();
	public static event buyShopItem onBuyShopItem;

	public delegate void notEnoughcoins();
	public static event notEnoughcoins onNotEnoughcoins;

	/// <summary>
	/// Reads the shop type, so it must be stored before the object is activated. The stand and tab
	/// buttons are hidden and closing is locked until the tweens run. The purchase listener is
	/// added here and removed in OnDisable, so results are handled only while the shop is active.
	/// </summary>
	public void OnEnable()
	{
		InitShop(ShopStageScript.shopType);
		shopStandGO.SetActive(false);

		HeartsButtonGO.SetActive(false);
		CoinsButtonGO.SetActive(false);
		CanButtonGO.SetActive(false);
		CloseShopBtn.interactable = false;
		StartCoroutine(TweenThem());

	    //Set Listener for buy callback
	    UM_InAppPurchaseManager.Client.OnPurchaseFinished += OnPurchaseFlowFinishedAction;
	}

	public void OnDisable()
	{
	    //Remove Listener for buy callback
	    UM_InAppPurchaseManager.Client.OnPurchaseFinished -= OnPurchaseFlowFinishedAction;
	}

	private IEnumerator TweenThem()
	{
		yield return 0;
		shopStandGO.SetActive(true);
		HeartsButtonGO.SetActive(true);
		CoinsButtonGO.SetActive(true);
		CanButtonGO.SetActive(true);
		// From() starts each tween at the given value and moves it to its layout position.
		// SetUpdate(true) runs the tween on unscaled time, so it plays even when timeScale is
		// zero. The buttons rise 20 units relative, with 0.3, 0.4 and 0.5 s delays, so they pop in
		// one after another.
		shopStandGO.GetComponent<RectTransform>().DOMoveX(-8f,0.4f).From().SetEase(Ease.OutBack).SetUpdate(true);
		HeartsButtonGO.GetComponent<RectTransform>().DOMoveY(-20f,0.4f).From().SetEase(Ease.OutBack).SetDelay(0.3f).SetRelative().SetUpdate(true);
		CoinsButtonGO.GetComponent<RectTransform>().DOMoveY(-20f,0.4f).From().SetEase(Ease.OutBack).SetDelay(0.4f).SetRelative().SetUpdate(true);
		// The close button unlocks only when this last tween completes, about 0.9 s after it
		// starts (0.5 s delay + 0.4 s).
		CanButtonGO.GetComponent<RectTransform>().DOMoveY(-20f,0.4f).From().SetEase(Ease.OutBack).SetDelay(0.5f).SetRelative().SetUpdate(true)
		.OnComplete(EnableCloseBtn);
		GameDataScript.isShopOpen = true;
	}


	void Start () {

	}

	private void EnableCloseBtn()
	{
		CloseShopBtn.interactable = true;
	}

	/// <summary>
	/// Possible types: "hearts, "coins", "coinsNoError", "food"
	/// </summary>
	/// <param name="type"></param>
	public void InitShop(string type)
	{
		switch (type) {
			
			case "hearts":
				shopTypeText.text = "HEARTS-SHOP";
				heartShopGO.SetActive(true);
				coinShopGO.SetActive(false);
				canShopGO.SetActive(false);
				HeartsButtonGO.GetComponent<Button>().interactable = false;
				CoinsButtonGO.GetComponent<Button>().interactable = true;
				CanButtonGO.GetComponent<Button>().interactable = true;
				break;
			case "coins":
				shopTypeText.text = "COIN-SHOP";
				heartShopGO.SetActive(false);
				coinShopGO.SetActive(true);
				canShopGO.SetActive(false);
				HeartsButtonGO.GetComponent<Button>().interactable = true;
				CoinsButtonGO.GetComponent<Button>().interactable = false;
				CanButtonGO.GetComponent<Button>().interactable = true;
				if(onNotEnoughcoins != null)
				{
					onNotEnoughcoins();
				}
				break;
			case "coinsNoError":
				shopTypeText.text = "COIN-SHOP";
				heartShopGO.SetActive(false);
				coinShopGO.SetActive(true);
				canShopGO.SetActive(false);
				HeartsButtonGO.GetComponent<Button>().interactable = true;
				CoinsButtonGO.GetComponent<Button>().interactable = false;
				CanButtonGO.GetComponent<Button>().interactable = true;
				break;
			case "food":
				shopTypeText.text = "FOOD-SHOP";
				heartShopGO.SetActive(false);
				coinShopGO.SetActive(false);
				canShopGO.SetActive(true);
				HeartsButtonGO.GetComponent<Button>().interactable = true;
				CoinsButtonGO.GetComponent<Button>().interactable = true;
				CanButtonGO.GetComponent<Button>().interactable = false;
				break;
				
			default:
				break;
		}
		UpdateStoreButtons();
	}

	private void UpdateStoreButtons()
	{
		// A heart can be bought only while lives are below HeartManagerScript.MAX_LIFES.
		if(GameDataScript.gameData.lifesLeft >= HeartManagerScript.MAX_LIFES)
		{
			HeartBuyBtn.interactable = false;
		}else{
			HeartBuyBtn.interactable = true;
		}
	}

	// Handles the functionality when a buy button gets pressed
	public void buyCan1()
	{
		// The check is strict, so coins equal to the price are enough: 100 coins buys five cans
		// and leaves 0. Otherwise the coin page opens and onNotEnoughcoins fires.
		if(GameDataScript.Coins < CAN1_PRICE)
		{
			InitShop("coins");
		}else{
			GameDataScript.gameData.foodCans += 5;
			GameDataScript.Coins -= CAN1_PRICE;
			GDEDataManager.Save();

			if(onBuyShopItem != null)
			{
				onBuyShopItem();
			}

			SA.Analytics.Google.Manager.Client.SendEventHit("BuyWithCoins", "Food", "Can1", GameDataScript.levelsdata.highestUnlocked, false);
		}

	}
	public void buyCan2()
	{
		// Same flow as buyCan1: 180 coins for 10 cans.
		if(GameDataScript.Coins < CAN2_PRICE)
		{
			InitShop("coins");
		}else{
			GameDataScript.gameData.foodCans += 10;
			GameDataScript.Coins -= CAN2_PRICE;
			GDEDataManager.Save();

			if (onBuyShopItem != null)
			{
				onBuyShopItem();
			}

			SA.Analytics.Google.Manager.Client.SendEventHit("BuyWithCoins", "Food", "Can2", GameDataScript.levelsdata.highestUnlocked, false);
		}
	}

	public void buyCan3()
	{
		// 250 coins for 30 cans, the lowest price per can of the three.
		if(GameDataScript.Coins < CAN3_PRICE)
		{
			InitShop("coins");
		}else{
			GameDataScript.gameData.foodCans += 30;
			GameDataScript.Coins -= CAN3_PRICE;
			GDEDataManager.Save();

			if (onBuyShopItem != null)
			{
				onBuyShopItem();
			}

			SA.Analytics.Google.Manager.Client.SendEventHit("BuyWithCoins", "Food", "Can3", GameDataScript.levelsdata.highestUnlocked, false);
		} 
	}

	public void buyHeart()
	{

		if(GameDataScript.Coins < HEART_PRICE)
		{
			InitShop("coins");
		}else{
			GameDataScript.gameData.lifesLeft += 1;
			GameDataScript.Coins -= HEART_PRICE;
			GDEDataManager.Save();

			if (onRestoreHeart != null)
			{
				onRestoreHeart();
			}

			// Rerun after the life is added, so the button locks if this purchase reached the cap.
			UpdateStoreButtons();
			SA.Analytics.Google.Manager.Client.SendEventHit("BuyWithCoins", "Food", "Heart", GameDataScript.levelsdata.highestUnlocked, false);
		}
	}
    void Update () {
        // Escape uses the same gate as the close button, so it works only after the intro tweens
        // finish.
        if (Input.GetKeyDown(KeyCode.Escape) == true && CloseShopBtn.interactable)
        {
            CloseShop();
        }
    }

    public void CloseShop()
	{
		// Clears the flag set in TweenThem. Deactivating also runs OnDisable, which drops the
		// purchase listener.
		GameDataScript.isShopOpen = false;
		gameObject.SetActive(false);
	}

	public void TryBuyObject()
	{
	}

	public void TryBuyCoins1()
	{
		// When IapStageScript.isInited is false, this only starts a connection and does not queue
		// the purchase, so the player must tap again.
		if (IapStageScript.isInited)
	    {
	        UM_InAppPurchaseManager.Client.Purchase("coins1");
	        
	    } else
	    {
	        UM_InAppPurchaseManager.Client.Connect();
	    }
	}

		public void TryBuyCoins2()
	{
		if (IapStageScript.isInited)
	    {
	        UM_InAppPurchaseManager.Client.Purchase("coins2");
	        
	    } else
	    {
	        UM_InAppPurchaseManager.Client.Connect();
	    }
	}
		public void TryBuyCoins3()
	{
		if (IapStageScript.isInited)
	    {
	        UM_InAppPurchaseManager.Client.Purchase("3000coins");
	        
	    } else
	    {
	        UM_InAppPurchaseManager.Client.Connect();
	    }
	}

	private void OnPurchaseFlowFinishedAction(UM_PurchaseResult result)
    {
        // onBuyShopItem fires for every successful purchase before the product id is checked.
        // Coins are credited and saved here only for coins1 (300) and coins2 (1500).
        if (result.isSuccess)
        {
            if(onBuyShopItem != null)
			{
				onBuyShopItem();
			}
            if(result.product.id == "coins1")
            {
            	GameDataScript.Coins += 300;
				GDEDataManager.Save();
				SA.Analytics.Google.Manager.Client.SendEventHit("BuyWithMoney", "Coins", "Coins1", GameDataScript.levelsdata.highestUnlocked, false);
            }
			if(result.product.id == "coins2")
            {
				GameDataScript.Coins += 1500;
				GDEDataManager.Save();
				SA.Analytics.Google.Manager.Client.SendEventHit("BuyWithMoney", "Coins", "Coins2", GameDataScript.levelsdata.highestUnlocked, false);
            }
        }
    }
}
