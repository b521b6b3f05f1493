// Stand-in for the in-app purchase manager: connects at once, every purchase comes back unpaid unless a test pays for it; products from Resources/store_products.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

public class UM_InAppProduct
{
	public string id;
	public string LocalizedPrice;
}

public class UM_PurchaseResult
{
	public bool isSuccess;
	public UM_InAppProduct product;
}

public class UM_BillingConnectionResult
{
	public bool isSuccess;
}

public class UM_InAppPurchaseManager
{
	public static readonly UM_InAppPurchaseManager Client = new UM_InAppPurchaseManager();

	static List<UM_InAppProduct> products;
	static bool payNext;

	public event Action<UM_PurchaseResult> OnPurchaseFinished;
	public event Action<UM_BillingConnectionResult> OnServiceConnected;
	public bool IsConnected { get; private set; }
	// Every product id asked for, in order (public for tests).
	public readonly List<string> Purchases = new List<string>();

	// The store's products as set in the game's store settings file.
	public static List<UM_InAppProduct> InAppProducts
	{
		get
		{
			if (products == null)
			{
				products = new List<UM_InAppProduct>();
				TextAsset file = Resources.Load<TextAsset>("store_products");
				if (file != null)
					foreach (JsonElement p in JsonDocument.Parse(file.text).RootElement.GetProperty("products").EnumerateArray())
						products.Add(new UM_InAppProduct { id = p.GetProperty("id").GetString(), LocalizedPrice = p.GetProperty("price").GetString() });
			}
			return products;
		}
	}

	// Test hook only: the next purchase is paid. No game code or start command calls it.
	public static void PayNextPurchaseForTest() { payNext = true; }

	public void Connect()
	{
		IsConnected = true;
		Debug.Log("[store] connected");
		OnServiceConnected?.Invoke(new UM_BillingConnectionResult { isSuccess = true });
	}

	public void Purchase(string productId)
	{
		Purchases.Add(productId);
		UM_InAppProduct product = InAppProducts.Find(p => p.id == productId) ?? new UM_InAppProduct { id = productId, LocalizedPrice = string.Empty };
		bool paid = payNext && IsConnected && InAppProducts.Contains(product);
		payNext = false;
		Debug.Log("[store] purchase " + productId + " " + product.LocalizedPrice + ": " + (paid ? "paid" : "not paid"));
		OnPurchaseFinished?.Invoke(new UM_PurchaseResult { isSuccess = paid, product = product });
	}

	public void RestorePurchases()
	{
		Debug.Log("[store] restore purchases: nothing to restore");
	}
}
