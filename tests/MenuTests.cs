/*
 * Drives the menus through Session.Do command strings (click, toggle, key, pad, wait, show). Each
 * test checks both the printed "show" text and the LanvoTia.PlayerPrefs values the menus read and
 * write. Each test begins with Session.Start and seeds prefs directly to reach states that would
 * otherwise take play to earn. Press and Pad wrap a full press and release, so one call is one
 * step of menu navigation.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using PlayerPrefs = LanvoTia.PlayerPrefs;

// The menus, played through the example's commands.
public class MenuTests
{
	/// <summary>
	/// Down and up sit one frame apart, with a frame after the release, so a single call reads as
	/// one press.
	/// </summary>
	static string Press(string key)
	{
		return Session.Do("key " + key + " down", "frames 1", "key " + key + " up", "frames 1");
	}

	/// <summary>
	/// Same pattern for a gamepad control: full deflection 1, then back to 0.
	/// </summary>
	static string Pad(string control)
	{
		return Session.Do("pad " + control + " 1", "frames 1", "pad " + control + " 0", "frames 1");
	}

	[Fact]
	public void LevelSelectShowsWorldsAndLocksCardsByStarCost()
	{
		Session.Start();
		// One saved star for 1-1 makes the star bank read 1, below slot 3's lock cost of 3 shown
		// as TextLocked.
		PlayerPrefs.SetInt("Star1-1-1", 1);
		string shown = Session.Do("click ButtonPlay", "wait 2", "show");
		Assert.Contains("state: LevelSelect", shown);
		Assert.Contains("ButtonStarBank/Text: 1\n", shown);
		Assert.Contains("ButtonLevelSlot2/Text: 1 - 2\\nLakeview", shown);
		Assert.Contains("ButtonLevelSlot3/TextLocked: 3", shown);
		// Only the first star toggle of slot 1 is on, matching the one saved key.
		Assert.True(GameObject.Find("GUI/LevelSelect/Canvas/ButtonLevelSlot1/ToggleStar1").GetComponent<Toggle>().isOn);
		Assert.False(GameObject.Find("GUI/LevelSelect/Canvas/ButtonLevelSlot1/ToggleStar2").GetComponent<Toggle>().isOn);
		// Clicking a locked card leaves the screen on LevelSelect.
		Assert.Contains("state: LevelSelect", Session.Do("click ButtonLevelSlot3", "wait 2", "show"));
		// ButtonRight moves to world 2, whose first card shows a cost of 18, and stores 2 in
		// SelectedWorld; ButtonLeft returns to world 1 and stores 1.
		Assert.Contains("ButtonLevelSlot1/TextLocked: 18", Session.Do("click ButtonRight", "wait 2", "show"));
		Assert.Equal(2, PlayerPrefs.GetInt("SelectedWorld"));
		Assert.Contains("ButtonLevelSlot1/Text: 1 - 1", Session.Do("click ButtonLeft", "wait 2", "show"));
		Assert.Equal(1, PlayerPrefs.GetInt("SelectedWorld"));
	}

	[Fact]
	public void LevelSlotShowsItsFiguresThenPlaysTheLevel()
	{
		Session.Start();
		// Seeded figures for 1-1 appear on the loading screen 0.7 s after the click.
		PlayerPrefs.SetInt("CountPlays1-1", 4);
		PlayerPrefs.SetInt("CountCrashes1-1", 3);
		PlayerPrefs.SetFloat("BestScore1-1", 1234f);
		string loading = Session.Do("click ButtonPlay", "wait 2", "click ButtonLevelSlot1", "wait 0.7", "show");
		Assert.Contains("interface: Loading", loading);
		Assert.Contains("Image/Text: 1-1 Flatland", loading);
		Assert.Contains("TextBestScore: 1234", loading);
		Assert.Contains("TextTimesPlayed: 4", loading);
		Assert.Contains("TextTimesCrashed: 3", loading);
		string playing = Session.Do("wait 5", "show");
		Assert.Contains("state: Playing  interface: Playing  level: 1-1", playing);
		Assert.Contains("vehicle: Transport_1(Clone)", playing);
		// Starting the level adds one play, so 4 becomes 5.
		Assert.Equal(5, PlayerPrefs.GetInt("CountPlays1-1"));
	}

	[Fact]
	public void StoreSellsCardsOnlyForEnoughCoins()
	{
		Session.Start();
		Session.Do("click ButtonCoins", "wait 3");
		// With no coins the card is refused and Coins stays 0.
		Assert.Contains("TextInfo: Not enough coins!", Session.Do("click CoinCard01", "show"));
		Assert.Equal(0, PlayerPrefs.GetInt("Coins"));
		PlayerPrefs.SetInt("Coins", 600);
		// From 600 coins the purchase leaves 350, so CoinCard01 costs 250, and its cost label goes
		// away once bought.
		string bought = Session.Do("click CoinCard01", "show");
		Assert.Contains("Equipment Unlocked", bought);
		Assert.DoesNotContain("CoinCard01/Cost", bought);
		Assert.Contains("ButtonCoinBank/Text: 350", bought);
		// The toggle store (cards as toggles) buys through Toggle_ValueChange.
		Assert.Contains(" unlocked!", Session.Do("wait 4", "toggle GUI/Coins/Canvas/CoinCard02 on", "show"));
		// The toggle purchase takes another 250, so 350 becomes 100.
		Assert.Equal(100, PlayerPrefs.GetInt("Coins"));
	}

	[Fact]
	public void EquipmentChoosesUnlockedItemsOnlyAndSettings()
	{
		Session.Start();
		const string main = "GUI/Equipment/Canvas/ToggleGroupMainButtons/", heroes = "GUI/Equipment/Canvas/Characters/ToggleGroupCharacters/";
		Session.Do("click ButtonEquipment", "wait 3", "toggle " + main + "ToggleCharacters on");
		// Hero_2 is locked, so its toggle refuses the input and SelectedHero keeps Hero_1.
		Assert.Contains("not interactable", Session.Do("toggle " + heroes + "ToggleHero_2 on"));
		Assert.Equal("Hero_1", PlayerPrefs.GetString("SelectedHero"));
		PlayerPrefs.SetInt("Hero_2", 1);
		// After unlocking Hero_2 the test moves to the Wheels tab and back to Characters before
		// choosing again, and this time the choice is saved.
		Session.Do("toggle " + main + "ToggleWheels on", "toggle " + main + "ToggleCharacters on", "toggle " + heroes + "ToggleHero_2 on");
		Assert.Equal("Hero_2", PlayerPrefs.GetString("SelectedHero"));
		// ButtonQualityLow stores quality level 0; the first ButtonSound click mutes the listener,
		// and the second click at the end brings volume back to 1.
		Session.Do("toggle " + main + "ToggleSettings on", "click GUI/Equipment/Canvas/Settings/ButtonQualityLow", "click GUI/Equipment/Canvas/Settings/ButtonSound");
		Assert.Equal(0, PlayerPrefs.GetInt("QualitySettings"));
		Assert.Equal(0f, AudioListener.volume);
		string style = Session.Do("click GUI/Equipment/Canvas/Settings/ButtonChooseControlStyle", "wait 1.5",
			"click GUI/Equipment/Canvas/ChooseControlStyle/ControlBasic", "wait 1.5", "show");
		Assert.Contains("ControlTypeText: Basic", style);
		// The Basic control style is stored as the int value of FixedJoystickSlider.
		Assert.Equal((int)Game.InputInterface.FixedJoystickSlider, PlayerPrefs.GetInt("SelectedPlayInterface"));
		Session.Do("click GUI/Equipment/Canvas/Settings/ButtonSound");
		Assert.Equal(1f, AudioListener.volume);
	}

	// Equipment opens on its last main tab, refreshed: a wheel just bought can be chosen at once.
	[Fact]
	public void EquipmentOpensOnItsLastTabWithAPurchaseChoosable()
	{
		Session.Start();
		// 3000 coins leaves room to keep buying cards until a wheel comes up.
		PlayerPrefs.SetInt("Coins", 3000);
		// Leaving Equipment on the Wheels tab is what the later reopen relies on.
		Session.Do("click ButtonEquipment", "wait 3", "toggle GUI/Equipment/Canvas/ToggleGroupMainButtons/ToggleWheels on",
			"click GUI/Equipment/Canvas/ButtonBack", "wait 3", "click ButtonCoins", "wait 3");
		string wheel = null;
		// Buys cards in order, CoinCard01, CoinCard02 and so on (ToString("00") pads to two
		// digits), until one of Wheel_2, Wheel_3 or Wheel_4 is saved as unlocked.
		for (int card = 1; wheel == null; card++) {
			Session.Do("click CoinCard" + card.ToString("00"), "wait 4");
			wheel = new[] { "Wheel_2", "Wheel_3", "Wheel_4" }.FirstOrDefault(key => PlayerPrefs.GetInt(key) == 1);
		}
		Session.Do("click GUI/Coins/Canvas/ButtonBack", "wait 3", "click ButtonEquipment", "wait 3");
		// An empty result means the toggle took the input, so a wheel bought after Equipment was
		// last open can be chosen straight away.
		Assert.Equal("", Session.Do("toggle GUI/Equipment/Canvas/Wheels/ToggleGroupWheels/Toggle" + wheel + " on"));
		Assert.Equal(wheel, PlayerPrefs.GetString("SelectedWheels"));
	}

	[Fact]
	public void StatsPagesShowEarnedAchievementsFiveAPage()
	{
		Session.Start();
		// Six achievements against five slots a page: the first five fill page one, the sixth is
		// slot 1 of page two, and slot 2 there reads ?????.
		foreach (string a in new[] { "WORLD2", "WORLD3", "WORLD4", "YELLOWSTARS", "REDSTARS", "PURPLESTARS" })
			PlayerPrefs.SetInt("Achievement" + a, 1);
		string first = Session.Do("click ButtonStats", "wait 3", "show");
		Assert.Contains("interface: Stats", first);
		Assert.Contains("Panel/Slot1: World 2 Unlocked", first);
		Assert.Contains("Panel/Slot5: Seeing Red", first);
		string second = Session.Do("click GUI/Statistics/Canvas/ButtonRight", "wait 3", "show");
		Assert.Contains("Panel/Slot1: Purple Reign", second);
		Assert.Contains("Panel/Slot2: ?????", second);
		Assert.Contains("Panel/Slot1: World 2 Unlocked", Session.Do("click GUI/Statistics/Canvas/ButtonLeft", "wait 3", "show"));
		Assert.Contains("interface: TitleScreen", Session.Do("click GUI/Statistics/Canvas/ButtonBack", "wait 3", "show"));
	}

	[Fact]
	public void DeveloperMenuGivesCoinsUnlocksStarsResetsAndLoadsATest()
	{
		Session.Start();
		Assert.Contains("interface: Development", Session.Do("click GUI/Titlescreen/Canvas/ButtonDevelopment", "wait 2", "show"));
		// ButtonGetCoins gives 500 from zero; ButtonUnlockStars sets Star4-6-10 and unlocks Hero_4
		// as well.
		Session.Do("click GUI/Developer/Canvas/ButtonGetCoins", "click GUI/Developer/Canvas/ButtonUnlockStars");
		Assert.Equal(500, PlayerPrefs.GetInt("Coins"));
		Assert.Equal(1, PlayerPrefs.GetInt("Star4-6-10"));
		Assert.Equal(1, PlayerPrefs.GetInt("Hero_4"));
		// Reset deletes the keys outright, so HasKey is false rather than the value being zero.
		Session.Do("click GUI/Developer/Canvas/ButtonResetPlayerPrefs");
		Assert.False(PlayerPrefs.HasKey("Coins"));
		Assert.False(PlayerPrefs.HasKey("Star4-6-10"));
		Assert.Contains("interface: TitleScreen", Session.Do("click GUI/Developer/Canvas/ButtonBack", "wait 3", "show"));
		// LoadTest on a fresh game (after ResetPlayerPrefs the game expects a restart).
		Session.Start();
		string test = Session.Do("click GUI/Titlescreen/Canvas/ButtonDevelopment", "wait 2", "click GUI/Developer/Canvas/ButtonLoadTest", "wait 3", "show");
		Assert.Contains("state: Playing  interface: Playing", test);
	}

	[Fact]
	public void CrownUnlocksAt240StarsAndRunsTheFinale()
	{
		Session.Start();
		PlayerPrefs.SetInt("SelectedWorld", 4);
		// Sets every star key, worlds 1 to 4, levels 1 to 6, stars 1 to 10 (4 × 6 × 10 = 240),
		// except Star1-1-2. The count is 239, so there is no crown button and no Finale key.
		for (int w = 1; w <= 4; w++)
			for (int l = 1; l <= 6; l++)
				for (int s = 1; s <= 10; s++) PlayerPrefs.SetInt("Star" + w + "-" + l + "-" + s, w == 1 && l == 1 && s == 2 ? 0 : 1);
		Session.Do("click ButtonPlay", "wait 2");
		Assert.Null(GameObject.Find("GUI/LevelSelect/Canvas/ButtonRightCrown"));
		Assert.False(PlayerPrefs.HasKey("Finale"));
		PlayerPrefs.SetInt("Star1-1-2", 1);
		// With the last star saved the count is 240, and leaving LevelSelect and opening it again
		// puts Crown in SelectedHat.
		Session.Do("click ButtonBack", "wait 3", "click ButtonPlay", "wait 2");
		Assert.Equal("Crown", PlayerPrefs.GetString("SelectedHat"));
		Assert.Contains("interface: Crown", Session.Do("click ButtonRightCrown", "wait 3", "show"));
		// The Crown screen places the Finale at z 250, and going back removes it again.
		Assert.Contains("Finale(Clone) at (0.0, 0.0, 250.0)", Session.Do("where Finale"));
		Assert.Contains("interface: LevelSelect", Session.Do("click GUI/Crown/Canvas/ButtonBack", "wait 3", "show"));
		Assert.Contains("not found", Session.Do("where Finale"));
		// The crown then rides on the hero's Hat when a level is played.
		Assert.Contains("Hero_1(Clone)/Hat/Crown(Clone)", Session.Do("click ButtonLevelSlot1", "wait 6", "where Crown"));
	}

	[Fact]
	public void KeyboardAndGamepadMoveThroughTheMenusAndPress()
	{
		Session.Start();
		for (int s = 1; s <= 9; s++) PlayerPrefs.SetInt("Star1-1-" + s, 1);
		// Focus starts on ButtonPlay, and Action1 on the pad presses it.
		Assert.Contains("selected: GUI/Titlescreen/Canvas/ButtonPlay", Session.Do("show"));
		Pad("Action1");
		Assert.Contains("selected: GUI/LevelSelect/Canvas/ButtonLevelSlot1", Session.Do("wait 3", "show"));
		// Stick up moves focus from slot 1 to ButtonBack; stick down at -1 returns it.
		Pad("LeftStickY");
		Assert.Contains("selected: GUI/LevelSelect/Canvas/ButtonBack", Session.Do("show"));
		Session.Do("pad LeftStickY -1", "frames 1", "pad LeftStickY 0", "frames 1");
		Assert.Contains("selected: GUI/LevelSelect/Canvas/ButtonLevelSlot1", Session.Do("show"));
		Press("RightArrow");
		Assert.Contains("selected: GUI/LevelSelect/Canvas/ButtonLevelSlot2", Session.Do("show"));
		// Down from slot 2 lands on slot 5, three cards on.
		Pad("DPadDown");
		Assert.Contains("selected: GUI/LevelSelect/Canvas/ButtonLevelSlot5", Session.Do("show"));
		// Return plays the focused card, level 1-5.
		Press("return");
		Assert.Contains("state: Playing  interface: Playing  level: 1-5", Session.Do("wait 6", "show"));
		Session.Do("click GUI/Playing/Canvas/ButtonBack", "wait 3");
		// After ButtonBack leaves the level, escape goes on to the title screen.
		Press("escape");
		Assert.Contains("interface: TitleScreen", Session.Do("wait 3", "show"));
	}
}
