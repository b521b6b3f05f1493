/*
 * Tests for the pet screen, the card-pack lottery and the daily free pack, driven through a test
 * host. Menu starts an onboarded game with chosen coins, pet level and new-day flag. Each test
 * clicks buttons by name and checks the text dump in Screen. Restart then shows what the save
 * kept. Pet and Unlocked read the stored data fresh on each call, so they see changes made during
 * a test.
 */
using System;
using System.Linq;
using GameDataEditor;
using LocalizationEditor;
using UnityEngine;
using Xunit;

public class PetCardPackTests : GameTest
{
	// the menu past the onboarding, with these coins and pet level, on a new day or not
	void Menu (int coins, int petLevel = 0, bool newDay = false)
	{
		StartOnboarded (() => {
			GameDataScript.tutorialData.activeTutorial = 20;
			GameDataScript.gameData.coins = coins;
			GameDataScript.gameData.isNewDay = newDay;
			// Storing today's date when not on a new day keeps the daily pack from being offered
			// as fresh.
			GameDataScript.gameData.dateLastSeen = newDay ? "" : DateTime.Today.ToString ();
			Pet.level = petLevel;
		});
	}

	/// <summary>
	/// A new GDEPetData is built on every read, so asserts after Restart see the reloaded values.
	/// </summary>
	static GDEPetData Pet => new GDEPetData (GDEItemKeys.Pet_Pet);

	// unlocked items of hats, heads, bodies, pants, then pet skins
	static int[] Unlocked () => new[] { GameDataScript.hatsdata, GameDataScript.headsdata, GameDataScript.bodysdata, GameDataScript.pantsdata }
		.Select (c => c.ClothList.Count (i => i.isUnlocked)).Append (Pet.unlockedSkins.Count (u => u)).ToArray ();

	[Fact]
	public void PetScreenUpgradesAndStepsSkins ()
	{
		Menu (100);
		Click ("lPet");
		// At level 0 the upgrade costs 5, so 100 coins become 95 and level 1 then costs 40 × 1 =
		// 40.
		Assert.Contains ("upgradePriceText: 5\n", Screen);
		Click ("upgadeButton");
		Assert.Contains ("coinsAmountText: 95\n", Screen);
		Assert.Contains ("upgradePriceText: 40\n", Screen);
		// Level 1 is shown as "01" after the localized label.
		Assert.Contains ("petLevelText: " + LEManager.Get (LEKeys.petLevel) + "01", Screen);
		Click ("PetNext");
		Assert.Contains ("<b>Bella</b>\\n" + LEManager.Get (LEKeys.petBreed) + " <b>" + LEManager.Get (LEKeys.petBreedLabrador), Screen);
		Assert.Contains ("button petBuyButton pressable\ntext  buyButtonText: $0.99", Screen);
		Click ("petBuyButton");   // the store answers unpaid
		Assert.Contains ("button petBuyButton pressable", Screen);
		Assert.False (Pet.unlockedSkins[1]);
		Click ("lPlay");          // back to the last skin the player owns
		Click ("lPet");
		Assert.Contains ("<b>Buddy</b>", Screen);
		Assert.DoesNotContain ("petBuyButton", Screen);
		// Restart reloads from the save, proving the upgrade and the coin spend were written.
		Restart ();
		Assert.Equal (1, Pet.level);
		Assert.Equal (95, GameDataScript.Coins);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void PaidPetPurchaseUnlocksTheSkin ()
	{
		Menu (0);
		Click ("lPet");
		Click ("PetPrevious");    // wraps to the last skin
		Assert.Contains ("<b>Shelly</b>", Screen);
		// Makes the next store purchase succeed, unlike the unpaid answer in the test above.
		UM_InAppPurchaseManager.PayNextPurchaseForTest ();
		Click ("petBuyButton");
		Assert.DoesNotContain ("petBuyButton", Screen);
		Click ("lPlay");
		Restart ();
		// Skin 8 is the one PetPrevious wrapped to; buying it also makes it the selected skin.
		Assert.True (Pet.unlockedSkins[8]);
		Assert.Equal (8, Pet.petSkin);
		Assert.Empty (Host.Errors);
	}

	// price 5 at level 0, then 40 x level; exactly enough coins buys; too few opens the coin shop; 30 is the cap
	[Theory]
	[InlineData (0, 5, "5", 1, 0, false)]
	[InlineData (0, 4, "5", 0, 4, true)]
	[InlineData (29, 1160, "1160", 30, 0, false)]
	[InlineData (30, 5000, "MAX", 30, 5000, false)]
	public void UpgradePriceCapAndShortCoins (int level, int coins, string price, int levelAfter, int coinsAfter, bool shop)
	{
		// Case 29 → 30: price 40 × 29 = 1160 with exactly 1160 coins leaves 0. At 30 the price
		// reads MAX and 5000 coins stay untouched.
		Menu (coins, level);
		Click ("lPet");
		Assert.Contains ("upgradePriceText: " + price + "\n", Screen);
		Click ("upgadeButton");
		Assert.Equal (shop, Screen.Contains ("shopTypeText: COIN-SHOP"));
		Assert.Equal (coinsAfter, GameDataScript.Coins);
		Assert.Equal (levelAfter, Pet.level);
		Assert.Empty (Host.Errors);
	}

	// the upgrade to each ability's level unlocks it with its cooldown; the next one stays locked
	[Theory]
	[InlineData (1, 1, "17")]
	[InlineData (10, 2, "55")]
	[InlineData (20, 3, "60")]
	[InlineData (30, 4, "65")]
	public void AbilitiesUnlockAtTheirLevels (int level, int ability, string cooldown)
	{
		// Ordered so that ability number n uses keys[n - 1].
		string[] keys = { GDEItemKeys.Ability_AbilityCatch, GDEItemKeys.Ability_AbilityCollect1, GDEItemKeys.Ability_AbilityFart, GDEItemKeys.Ability_AbilityShoot };
		string button = "button buttonAbility0" + ability;
		// Starts one level short so the single upgrade reaches the unlock level. The 5000 coins
		// cover the largest price, 40 × 29 = 1160.
		Menu (5000, level - 1);
		Click ("lPet");
		// While locked, the cooldown text shows the level it needs instead of a time.
		Assert.Contains (button + " disabled\ntext  cooldownText: @LVL " + level + "\n", Screen);
		Click ("upgadeButton");
		Assert.Contains (button + " pressable\ntext  cooldownText: " + LEManager.Get (LEKeys.cooldown) + "\\n<size=20>" + cooldown + " SEC\n", Screen);
		// Ability 4 is the last, so it has no next button to check.
		if (ability < 4)
			Assert.Contains ("button buttonAbility0" + (ability + 1) + " disabled", Screen);
		Assert.True (new GDEAbilityData (keys[ability - 1]).isUnlocked);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void CardPackOpensForCoinsAndRevealsOnClipEvent ()
	{
		Menu (200);
		Click ("lLottery");
		Assert.Contains ("packPriceText: 200", Screen);
		UnityEngine.Random.InitState (66);   // roll 20: a hat
		Click ("buyPackButton");
		Assert.Contains ("coinsAmountText: 0\n", Screen);
		Assert.DoesNotContain ("rarityText", Screen);   // not before the clip event
		// One second lets the reveal animation reach its event, which fills in the rarity.
		Host.Wait (1f);
		Assert.Contains ("rarityText: " + LEManager.GetLocString (LEKeys.common), Screen);
		Assert.True (Marked ("hatsButton"));
		Restart ();
		// The starting counts are 2, 2, 2, 2, 1, and the hat card raises the first to 3.
		Assert.Equal (new[] { 3, 2, 2, 2, 1 }, Unlocked ());
		Assert.Empty (Host.Errors);
	}

	// the roll's bands: 0-20 hat, 21-40 head, 41-60 body, 61-80 pants, 81-99 pet (seeds give the band edges)
	[Theory]
	[InlineData (66, 0)]
	[InlineData (97, 1)]
	[InlineData (17, 2)]
	[InlineData (48, 3)]
	[InlineData (4, 4)]
	public void CardBandsUnlockTheirKindWithNewMarkers (int seed, int kind)
	{
		// Same order as the first four entries of Unlocked, so kind indexes both.
		string[] tabs = { "hatsButton", "headsButton", "bodiesButton", "trousersButton" };
		Menu (200);
		Click ("lLottery");
		UnityEngine.Random.InitState (seed);
		Click ("buyPackButton");
		Host.Wait (1f);
		var expected = new[] { 2, 2, 2, 2, 1 };
		// For example, kind 4 (a pet card) gives 2, 2, 2, 2, 2.
		expected[kind]++;
		Assert.Equal (expected, Unlocked ());
		for (int i = 0; i < 4; i++)
			Assert.Equal (i == kind, Marked (tabs[i]));
		// Clothing cards mark the character button, and only pet cards mark the pet button.
		Assert.Equal (kind < 4, Marked ("lChar"));
		Assert.Equal (kind == 4, Marked ("lPet"));
		Assert.Contains ("rarityText: " + LEManager.GetLocString (kind < 4 ? LEKeys.common : LEKeys.rare), Screen);
		if (kind == 4) {   // the new skin (8): owned, marked new until seen
			Click ("lPet");
			Click ("PetPrevious");
			Assert.DoesNotContain ("petBuyButton", Screen);
			Assert.True (Scene.Named ("newPetIndicator").activeSelf);
			Assert.False (Marked ("lPet"));
		}
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void PackShortOfCoinsOpensCoinShop ()
	{
		// One coin short of the 200 price, so nothing is charged.
		Menu (199);
		Click ("lLottery");
		Click ("buyPackButton");
		Host.Wait (1f);
		Assert.Contains ("shopTypeText: COIN-SHOP", Screen);
		Assert.DoesNotContain ("rarityText", Screen);
		Assert.Equal (199, GameDataScript.Coins);
		Assert.Empty (Host.Errors);
	}

	// free on a new day (no coins charged), 50..140 coins, then the buy button until the next day
	[Fact]
	public void DailyPackIsFreeOnceADay ()
	{
		Menu (300, 0, true);
		Click ("lLottery");
		Assert.DoesNotContain ("buyPackButton", Screen);
		UnityEngine.Random.InitState (8);   // draws the top of 50..140
		Click ("dailyBtnGo");
		Host.Wait (1f);
		// The gain is measured from the starting 300, which the daily pack does not charge.
		int gain = GameDataScript.Coins - 300;
		Assert.Equal (140, gain);
		Assert.Contains ("cardCoinsText: +" + gain + "\n", Screen);
		Assert.Contains ("button buyPackButton pressable", Screen);
		Assert.DoesNotContain ("dailyBtnGo", Screen);
		Restart ();
		Click ("lLottery");
		Assert.DoesNotContain ("dailyBtnGo", Screen);
		Assert.Equal (300 + gain, GameDataScript.Coins);
		// Moving the last-seen date back a day and saving makes the next Restart count as a new
		// day.
		GameDataScript.gameData.dateLastSeen = DateTime.Today.AddDays (-1).ToString ();
		GDEDataManager.Save ();
		Restart ();
		Assert.Contains ("button dailyBtnGo pressable", Screen);
		Assert.Empty (Host.Errors);
	}
}
