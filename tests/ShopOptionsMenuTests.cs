/*
 * Checks the shop's tabs and prices, the in-app purchase answers, the sound switches, the menu's
 * sliding screens, the HUD and its new markers, and the text benchmark. StartWith builds each save
 * from a string of key and value pairs, swapping single quotes for double quotes so the values can
 * be written inside C# strings. Data reads the loaded game data back for checks after clicks and
 * restarts.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// the shop, options, menu and HUD, and the TMPro benchmark
public class ShopOptionsMenuTests : GameTest
{
	// a save past the onboarding, plus 'item.field':value pairs, then the scene
	void StartWith (string values = "")
	{
		StartWithSave (values.Replace ('\'', '"'));
	}

	static GameDataEditor.GDEGameData Data => GameDataScript.gameData;


	[Fact]
	public void ShopFromTheHudSellsCansAndEscapeClosesIt ()
	{
		StartWith (",'GameData.coins':500,'GameData.foodCans':5");
		Click ("CoinsPlus");
		Assert.Contains ("shopTypeText: COIN-SHOP", Screen);
		Click ("CanButtonGO");
		Assert.Contains ("shopTypeText: FOOD-SHOP", Screen);
		Click ("Can1BuyBtn");
		// A 5-can pack costs 100, so 500 coins fall to 400, and after the restart 5 cans have
		// become 10.
		Assert.Contains ("coinsAmountText: 400", Screen);
		Host.Key (KeyCode.Escape);
		Host.Wait (0.5f);
		Assert.DoesNotContain ("shopTypeText", Screen);
		// Here Escape closes the shop and must not ask to quit.
		Assert.False (Host.QuitRequested);
		Click ("lPet");
		Click ("lChar");
		Assert.DoesNotContain ("coinsText: 500", Screen);   // the menu shows the HUD's count alone
		Restart ();
		Assert.Equal ((400, 10), (Data.coins, Data.foodCans));
		Assert.Empty (Host.Errors);
	}

	[Theory]
	[InlineData ("Can1BuyBtn", 5, 100)]
	[InlineData ("Can2BuyBtn", 10, 180)]
	[InlineData ("Can3BuyBtn", 30, 250)]
	public void CansCostTheirPriceAndTooFewCoinsSwitchToTheCoinTab (string button, int cans, int price)
	{
		StartWith (",'GameData.coins':" + price + ",'GameData.foodCans':0");
		Click ("CoinsPlus");
		Click ("CanButtonGO");
		Click (button);
		// Each price exactly matches the starting coins, so the first buy leaves 0. The second buy
		// has too little and only switches to the coin tab.
		Assert.Equal ((0, cans), (Data.coins, Data.foodCans));
		Assert.Contains ("shopTypeText: FOOD-SHOP", Screen);
		Click (button);
		Assert.Equal ((0, cans), (Data.coins, Data.foodCans));
		Assert.Contains ("shopTypeText: COIN-SHOP", Screen);
		Assert.Contains ("button CanButtonGO pressable", Screen);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void AHeartCosts100AndCannotBeBoughtWhenFull ()
	{
		StartWith (",'GameData.coins':250,'GameData.lifesLeft':4,'GameData.loseLifeTimeStamp':'" + DateTime.Now.ToBinary () + "'");
		Click ("CoinsPlus");
		Click ("HeartsButtonGO");
		Assert.Contains ("shopTypeText: HEARTS-SHOP", Screen);
		Click ("HeartBuyBtn");
		Assert.Equal ((150, 5), (Data.coins, Data.lifesLeft));
		// At 5 lives the hearts are full, so the buy button is disabled and Host.Click reports it
		// could not press it.
		Assert.Contains ("button HeartBuyBtn disabled", Screen);
		Assert.False (Host.Click ("HeartBuyBtn"));
		Assert.Equal (150, Data.coins);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void MoneyPurchasesAnswerUnpaidUnlessTheStorePays ()
	{
		StartWith (",'GameData.coins':0");
		Click ("BuyCoins");
		Click ("CoinsPlus");
		// Without a paid answer from the store, none of the packs adds coins.
		foreach (var b in new[] { "Coins1", "Coins2", "Coins3" })
			Click (b);
		Assert.Equal (0, Data.coins);
		int[] gains = { 300, 1500, 3000 };
		for (int i = 0; i < 3; i++) {
			// Pays only the next purchase. The three packs give 300, 1500 and 3000, for running
			// totals of 300, 1800 and 4800.
			UM_InAppPurchaseManager.PayNextPurchaseForTest ();
			Click ("Coins" + (i + 1));
			Assert.Equal (gains.Take (i + 1).Sum (), Data.coins);
		}
		Click ("CloseShopBtn");
		UM_InAppPurchaseManager.PayNextPurchaseForTest ();
		Click ("BuyCoins");
		// The menu's BuyCoins pack adds 3000, taking 4800 to 7800.
		Assert.Equal (7800, Data.coins);
		Click ("Options");
		Click ("RestoreBtnGo");
		Assert.Contains ("[store] restore purchases: nothing to restore", Log);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void MusicAndSoundSwitchesAreSavedAndAppliedAfterARestart ()
	{
		StartWith ();
		var audio = Scene.GameData.GetComponent<AudioSfxScript> ();
		Click ("Options");
		Click ("MusicOffBtnGo");
		Click ("SoundOffBtnGo");
		// Music off mutes both music sources and sound off mutes the effects source. The restarts
		// show that the switches were saved.
		Assert.True (audio.menuMusic.mute && audio.level1Music.mute && audio.sfxSource.mute);
		Restart ();
		audio = Scene.GameData.GetComponent<AudioSfxScript> ();
		Assert.True (audio.menuMusic.mute && audio.level1Music.mute && audio.sfxSource.mute);
		Click ("Options");
		Assert.Contains ("button MusicOnBtnGo pressable", Screen);
		Assert.Contains ("button SoundOnBtnGo pressable", Screen);
		Click ("MusicOnBtnGo");
		Click ("SoundOnBtnGo");
		Restart ();
		audio = Scene.GameData.GetComponent<AudioSfxScript> ();
		Assert.False (audio.menuMusic.mute || audio.level1Music.mute || audio.sfxSource.mute);
		Click ("Options");
		Assert.Contains ("button MusicOffBtnGo pressable", Screen);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void MenuScreensSlideInFreeCoinsSurviveARestartAndEscapeQuits ()
	{
		StartWith (",'GameData.coins':10");
		var row = Scene.Named ("ScreensRoot").GetComponent<RectTransform> ();
		// Each menu button slides ScreensRoot in steps of 855 units and stays disabled while its
		// screen shows.
		foreach (var (button, x) in new[] { ("lLottery", 1710f), ("lPet", 855f), ("lChar", 0f), ("lPlay", -855f) }) {
			Click (button);
			Assert.Equal (x, row.anchoredPosition.x, 1f);
			Assert.Contains ("button " + button + " disabled", Screen);
		}
		Click ("FreeCoins");
		// FreeCoins adds 50 to the 10, and the restart keeps the 60.
		Assert.Contains ("coinsAmountText: 60", Screen);
		Restart ();
		Assert.Contains ("coinsAmountText: 60", Screen);
		Host.Key (KeyCode.Escape);
		// On the menu, Escape asks to quit after one frame.
		Host.Step (Host.FrameTime);
		Assert.True (Host.QuitRequested);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void TheHudShowsCoinsHeartsAndNavBarPerState ()
	{
		StartWith ();
		void Shows (bool nav, bool coins, bool hearts)
		{
			var s = Screen;
			Assert.Equal ((nav, coins, hearts), (s.Contains ("button Options"), s.Contains ("coinsAmountText"), s.Contains ("heartsAmountText")));
		}
		// The menu shows the nav bar and coins, and the map adds hearts. An arcade round hides all
		// three.
		Shows (true, true, false);
		Click ("lPlay");
		Click ("PreviousLevel");
		Click ("PlayButton");
		Shows (true, true, true);
		Click ("MapHome");
		Shows (true, true, false);
		Click ("NextLevel");
		Click ("PlayButton");
		Shows (false, false, false);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void NewMarkersFollowTheDataAndANewDayFlagsTheDailyPack ()
	{
		StartWith (",'GameData.coins':0,'GameData.isNewDay':false,'GameData.dateLastSeen':'x','GameData.newLevelUnlocked':1,'Hats.ClothList[2].isNew':true");
		// A dateLastSeen that is not a date turns isNewDay on at load, showing the daily button
		// instead of the pack.
		Assert.True (Data.isNewDay);
		Assert.Contains ("button dailyBtnGo pressable", Screen);
		Assert.DoesNotContain ("buyPackButton", Screen);
		// The unlocked level marks lPlay and the new hat marks lChar and hatsButton. Once 5 coins
		// are saved lPet is marked, and with newLevelUnlocked at 0 lPlay is no longer marked.
		Assert.Equal ((false, true, true, true), (Marked ("lPet"), Marked ("lChar"), Marked ("hatsButton"), Marked ("lPlay")));
		Data.isNewDay = false;
		Data.coins = 5;
		Data.newLevelUnlocked = 0;
		GameDataEditor.GDEDataManager.Save ();
		Restart ();
		Assert.False (Data.isNewDay);
		Assert.Contains ("button buyPackButton", Screen);
		Assert.Equal ((true, false), (Marked ("lPet"), Marked ("lPlay")));
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void MenuDucksFallAndComeBackFromTheTopAtAKeptSpeed ()
	{
		StartWith ();
		var duck = Scene.Named ("menuDuck1").transform;
		Host.Wait (60f);   // a few falls of 22 units
		// The bounds cover any point of a fall, and the speed range shows that the falling speed
		// stays within 0.5 to 4 rather than growing over the minute.
		Assert.InRange (duck.position.y, -12.5f, 10f);
		Assert.InRange (duck.GetComponent<Rigidbody2D> ().velocity.magnitude, 0.5f, 4f);
		Assert.Empty (Host.Errors);
	}

	[Theory]
	[InlineData (0)]
	[InlineData (1)]
	public void BenchmarkSpawnsItsLabelsOfTheChosenKind (int spawnType)
	{
		Program.LoadBenchmark (spawnType);
		Host.Step (Host.FrameTime);
		// Both kinds spawn twelve labels reading @. spawnType 1 uses TextMesh and spawnType 0 uses
		// TextMeshPro.
		Assert.Equal (12, Screen.Split ('\n').Count (l => l == "text  New Game Object: @"));
		var label = GameObject.Find ("New Game Object");
		Assert.Equal (spawnType == 1, label.GetComponent<TextMesh> () != null);
		Assert.Equal (spawnType == 0, label.GetComponent<TMPro.TextMeshPro> () != null);
		Assert.Empty (Host.Errors);
	}
}
