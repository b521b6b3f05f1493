/*
 * Opens the shop canvas whenever any of four sources raises its open-shop event, storing the
 * requested type in a static field that the shop reads on enable.
 */
using UnityEngine;

public class ShopStageScript : MonoBehaviour{

	[SerializeField] private GameObject ShopCanvas;
	public static string shopType;
	void Start () {

	}

	void Update () {
	}

	public void OnEnable()
	{
		LotteryUiScript.onOpenShop += EnableShop;
		AbilityUiScript.onOpenShop += EnableShop;
		MenuStageScript.onOpenShop += EnableShop;
		GameplayMasterScript.onOpenShop += EnableShop;

	}
	public void OnDisable()
	{
		LotteryUiScript.onOpenShop -= EnableShop;
		AbilityUiScript.onOpenShop -= EnableShop;
		MenuStageScript.onOpenShop -= EnableShop;
		GameplayMasterScript.onOpenShop -= EnableShop;
	}

	/// <Summary>
	/// Possible types: "hearts, "coins", "food"
	/// </Summary>
	public void EnableShop(string type){
		// Must be set before SetActive, because activation runs the shop's OnEnable, which reads
		// it.
		shopType = type;
		ShopCanvas.SetActive(true);
	}
}
