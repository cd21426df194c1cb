// Issue 7 [In-game screens]: pause, game over and revive, goal and progress (with the new-achievement screen), the
// in-game shop, achievements and leaderboard, and the promotions AdsScreenManager schedules, all in a level played as
// the host joins it; then the rules they rest on (GameScreenManager's back stack, PlayerPrefsManager's progress and
// level wrapping, AchievementsManager's conditions and rewards, ShopItemsManager's stock).
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class InGameScreenTests
{
	// ---- helpers -------------------------------------------------------------------------------------------------

	// Taps the centre of the first shown line that starts with this text ("button play @", "button \"\" [ConfigBtn]"),
	// then runs 0.1 s.
	static void Tap(string start) { Play.TapLine(start, 0.1f); }

	static GameScreenManager.GameScreens Current { get { return Managers.Screen.GameScreen.GameScreen; } }

	static void WaitFor(GameScreenManager.GameScreens screen, float seconds = 20) { Play.RunUntil(() => Current == screen, seconds); }

	// Main menu Play, the character's Play, the stage's Play (the stage the progress opens on).
	static void PlayFromMenu()
	{
		Tap("button play @"); Play.Do("run 1");
		Tap("button play @"); Play.Do("run 1");
		Tap("button play @");
	}

	// PlayFromMenu, then the run once the intro ends. With world progress past 0 the start screen's promotion comes
	// first; its Play goes back to the start.
	static void ToRun(bool fresh = true)
	{
		if (fresh) Play.FreshBoot(); else Play.Boot();
		PlayFromMenu();
		Play.RunUntil(() => Managers.Game.State == GameManager.GameState.Run || Play.Show().Contains("screen: Game / ShopPromotion")
			|| Play.Show().Contains("screen: Game / OutOfCoins"), 15);
		if (Managers.Game.State != GameManager.GameState.Run) { Tap("button play @"); Play.RunUntil(() => Managers.Game.State == GameManager.GameState.Run, 10); }
	}

	// The goal's sequence through to its buttons, closing the new-achievement screen on the way if one shows.
	static void ToGoalButtons()
	{
		Play.Do("touch GoalItem");
		Play.RunUntil(() => Play.Show().Contains("[InGameProceedBtn]") || Current == GameScreenManager.GameScreens.NewAchievement, 25);
		if (Current == GameScreenManager.GameScreens.NewAchievement) Tap("button play @");
		Play.RunUntil(() => Play.Show().Contains("[InGameProceedBtn]"), 5);
	}

	static void Prefs(params (string key, int value)[] values)
	{
		PlayerPrefs.DeleteAll();
		foreach (var v in values) PlayerPrefs.SetInt(v.key, v.value);
	}

	static bool Active(string path) { return Managers.Screen.GameScreen.transform.Find(path).gameObject.activeSelf; }

	// ---- one test a job ------------------------------------------------------------------------------------------

	[Fact]
	public void Job1_PauseStopsTimeOpensSettingsResumesAndLeaves()
	{
		ToRun();
		Tap("button pause @");
		float left = Managers.Game.GetTimeLeft();
		Assert.Contains("screen: Game / Pause", Play.Show());
		Assert.Equal(0f, Time.timeScale);
		Play.Do("run 2");
		Assert.Equal(left, Managers.Game.GetTimeLeft());

		// Settings: the config panel replaces the pause buttons; its music toggle and quality box apply and save.
		Tap("button \"\" [ConfigBtn]");
		Assert.DoesNotContain("[InGameMenuBtn]", Play.Show());
		Tap("toggle music_on ");
		Tap("toggle emptyUp ");
		int[] track = Play.RectOf(Play.Line("slider "));
		Play.Do("tap " + (track[0] + track[2] - 2) + " " + (track[1] + track[3] / 2), "run 0.1");
		Assert.True(Managers.Settings.LoadGameSettings_AudioVolume() > 0.9f);
		Assert.Equal(Managers.Settings.LoadGameSettings_AudioVolume(), AudioListener.volume);
		Assert.False(Managers.Settings.LoadGameSettings_IsMusicEnabled());
		Assert.Equal(1, Managers.Settings.LoadGameSettings_GraphicsQuality());
		Assert.Equal(5, QualitySettings.GetQualityLevel());
		Tap("button \"\" [ConfigBtn]");
		Assert.Contains("[InGameMenuBtn]", Play.Show());

		// Pressed again: the run goes on from where it was.
		Tap("button pause @");
		Assert.Equal(GameScreenManager.GameScreens.Run, Current);
		Assert.Equal(1f, Time.timeScale);
		Play.Do("run 1");
		Assert.InRange(Managers.Game.GetTimeLeft(), left - 1.3f, left - 1f);

		// Menu: back to the main menu scene.
		Tap("button pause @");
		Tap("button \"\" [InGameMenuBtn]");
		Play.RunUntil(() => Play.Show().Contains("screen: MainMenu"), 10);
		Assert.Contains("scene: MainMenu", Play.Show());
	}

	[Fact]
	public void Job2_NoHealthLeftOffersReviveWhichNeedsMoreThan200Gold()
	{
		// Stage 1-2 (progress at its stage), with exactly 200 gold: two of its mines take the health to 0.
		Prefs(("Stage Index", 1), ("Player Bank - Gold", 200));
		ToRun(false);
		Play.Do("touch MineItem", "touch MineItem");
		Assert.Equal(GameScreenManager.GameScreens.Failed, Current);
		string shown = Play.Show();
		Assert.Contains("text \"Revive\"", shown);
		Assert.Contains("text \"200 gold\"", shown);

		// 200 is not more than 200: the shop opens on its money page; its Play returns to the game-over buttons.
		Tap("button promote_revive @");
		Assert.Equal(GameScreenManager.GameScreens.Shop, Current);
		Assert.Contains("label \"Free gold\"", Play.Show());
		Tap("button play @");
		Play.Do("run 0.1");
		Assert.Equal(GameScreenManager.GameScreens.Failed, Current);
		Assert.Contains("[InGameRestartBtn]", Play.Show());
		Assert.DoesNotContain("promote_revive", Play.Show());

		// Restart, the mines again, and with 201 gold Revive brings the run back: full health, 10 more seconds.
		Tap("button \"\" [InGameRestartBtn]");
		Play.RunUntil(() => Managers.Game.State == GameManager.GameState.Run, 10);
		PlayerPrefs.SetInt("Player Bank - Gold", 201);
		Play.Do("touch MineItem#1", "touch MineItem#2");
		float left = Managers.Game.GetTimeLeft();
		Tap("button promote_revive @");
		Assert.Equal(GameScreenManager.GameScreens.Run, Current);
		Assert.Equal(GameManager.GameState.Run, Managers.Game.State);
		Assert.Equal(100, Managers.Game.GetHealthValue());
		Assert.InRange(Managers.Game.GetTimeLeft(), left + 9.8f, left + 10f);
	}

	[Fact]
	public void Job3_GoalCountsUpRatesSavesTheRecordUnlocksPaysAndShowsTheNewAchievement()
	{
		ToRun();
		Play.Do("touch CoinItem", "touch CoinItem", "touch CoinItem", "touch GoalItem");
		int score = Managers.Game.GetScore_Value() + (int)Managers.Game.GetTimeLeft() * 2;
		Assert.Equal(GameScreenManager.GameScreens.Goal, Current);

		// The score counts up to the run's score, then on to the score with the time bonus.
		Play.RunUntil(() => GoalScreen.visibleLevelScore > 0, 6);
		Assert.True(GoalScreen.visibleLevelScore < score);
		Play.RunUntil(() => GoalScreen.visibleLevelScore == score, 3);
		Assert.Contains("label \"" + score + "\"", Play.Show());

		// Stars for 1-1's thresholds 10/35/60: 3 + 29 x 2 = 61 is three.
		Assert.Equal(61, score);
		Play.RunUntil(() => Active("PANEL_GOAL/stars/star3"), 3);

		// The record with its place on the leaderboard; the next stage opens.
		Play.RunUntil(() => Play.Show().Contains("1st place"), 6);
		Assert.True(Active("PANEL_GOAL/NewRecordStamp"));
		Assert.False(Managers.Settings.IsStageLocked(0, 1));

		// First Dive: unlocked, its 50 gold and 1 pearl paid on top of the 3 coins, shown, and Play goes back.
		WaitFor(GameScreenManager.GameScreens.NewAchievement, 5);
		Assert.Contains("text \"First Dive\"", Play.Show());
		Assert.Contains("label \"+50\"", Play.Show());
		Assert.False(Managers.Settings.LoadAchievementLockedStatus(0));
		Assert.Equal((53, 1), (Managers.Settings.LoadBankStatus_Gold(), Managers.Settings.LoadBankStatus_Pearls()));
		Tap("button play @");
		Assert.Equal(GameScreenManager.GameScreens.Goal, Current);
		Assert.Contains("[InGameProceedBtn]", Play.Show());

		// Next starts 1-2.
		Tap("button \"\" [InGameProceedBtn]");
		Play.RunUntil(() => Current == GameScreenManager.GameScreens.Start && Play.Show().Contains("text \"Level 1-2\""), 10);
	}

	[Fact]
	public void Job4_ShopAchievementsAndLeaderboardFromGameOverAndGoalReturnThere()
	{
		ToRun();
		WaitFor(GameScreenManager.GameScreens.Failed, 35);
		Play.RunUntil(() => Play.Show().Contains("[InGameShopBtn]"), 12);
		foreach (string button in new[] { "button \"\" [InGameShopBtn]", "button \"Achievements\"", "button \"Leaderboard\"" })
		{
			Tap(button);
			Assert.NotEqual(GameScreenManager.GameScreens.Failed, Current);
			Tap("button play @");
			Assert.Equal(GameScreenManager.GameScreens.Failed, Current);
			Assert.Contains("[InGameRestartBtn]", Play.Show());
		}

		Tap("button \"\" [InGameRestartBtn]");
		Play.RunUntil(() => Managers.Game.State == GameManager.GameState.Run, 10);
		ToGoalButtons();
		Tap("button \"Leaderboard\"");
		Assert.Contains("label \"Level 1-1   " + PlayerPrefs.GetInt("Level Score - 0_0"), Play.Show());
		Tap("button play @");
		Assert.Equal(GameScreenManager.GameScreens.Goal, Current);
		// From the achievements, its shop button and back twice: the goal again.
		Tap("button \"Achievements\"");
		Tap("button shop_btn @");
		Assert.Equal(GameScreenManager.GameScreens.Shop, Current);
		Tap("button play @");
		Assert.Equal(GameScreenManager.GameScreens.Achievements, Current);
		Tap("button play @");
		Assert.Equal(GameScreenManager.GameScreens.Goal, Current);
		Tap("button \"Shop\"");
		Assert.Contains("label \"Speed Boost\"", Play.Show());
		Tap("button play @");
		Assert.Equal(GameScreenManager.GameScreens.Goal, Current);
		Assert.Contains("[InGameProceedBtn]", Play.Show());
	}

	[Fact]
	public void Job5_PromotionsAtTheStartOpenTheShopAndPlayGoesBack()
	{
		// Past world 0 with nothing in stock: the shop promotion; each of its buttons opens the shop (buying nothing
		// on the way), whose Play returns to the start screen.
		Prefs(("World Index", 1), ("Player Bank - Gold", 100));
		Play.Boot();
		PlayFromMenu();
		WaitFor(GameScreenManager.GameScreens.ShopPromotion, 10);
		foreach (string button in new[] { "button promote_speed @", "button promote_shield @", "button promote_magnet @", "button shop_btn @" })
		{
			WaitFor(GameScreenManager.GameScreens.ShopPromotion, 2);
			Tap(button);
			Assert.Equal(GameScreenManager.GameScreens.Shop, Current);
			Assert.Contains("label \"Speed Boost\"", Play.Show());
			Assert.Equal(100, Managers.Settings.LoadBankStatus_Gold());
			Tap("button play @");
			Assert.Equal(GameScreenManager.GameScreens.Start, Current);
			Play.Do("run 0.2");
			Tap("button pause @");
			Tap("button \"\" [InGameRestartBtn]");
		}

		// With a boost in stock and little gold: the out-of-coins promotion; its shop button opens the money page.
		Prefs(("World Index", 1), ("Player Shop Item Stock - 0_0", 1));
		Play.Boot();
		PlayFromMenu();
		WaitFor(GameScreenManager.GameScreens.OutOfCoins, 10);
		Tap("button shop_btn @");
		Assert.Equal(GameScreenManager.GameScreens.Shop, Current);
		Assert.Contains("label \"Free gold\"", Play.Show());
		Tap("button play @");
		Assert.Equal(GameScreenManager.GameScreens.Start, Current);
	}

	// ---- the rules they rest on ----------------------------------------------------------------------------------

	[Fact]
	public void BackStack_ReadsStartWhenUnusedPopsInOrderReplacesItsTopAndThrowsWhenEmptied()
	{
		// Before any push it reads Start; each read pops the latest; a replace swaps the top; an emptied stack throws.
		Play.FreshBoot();
		GameScreenManager screens = Managers.Screen.GameScreen;
		Assert.Equal(GameScreenManager.GameScreens.Start, screens.PreviousGameScreen);
		screens.PreviousGameScreen = GameScreenManager.GameScreens.Run;
		screens.PreviousGameScreen = GameScreenManager.GameScreens.Pause;
		screens.ReplacePreviousGameScreen(GameScreenManager.GameScreens.Shop);
		Assert.Equal(GameScreenManager.GameScreens.Shop, screens.PreviousGameScreen);
		Assert.Equal(GameScreenManager.GameScreens.Run, screens.PreviousGameScreen);
		Assert.Throws<ArgumentOutOfRangeException>(() => screens.RemovePreviousGameScreenList());
	}

	[Fact]
	public void Progress_UnlocksOnlyFromTheFurthestStageCrossesWorldsWrapsAndEndsWithTheCredits()
	{
		Play.FreshBoot();
		PlayerPrefsManager settings = Managers.Settings;
		Func<(int, int)> progress = () => (settings.LoadWorldProgressIndex(), settings.LoadStageProgressIndex());

		// Finishing the furthest stage opens the next one, once (the animation flag reads true once).
		settings.SaveCurrentWorldIndex(0); settings.SaveCurrentStageIndex(0);
		settings.SaveStageProgressIndex();
		Assert.Equal((0, 1), progress());
		Assert.True(settings.ProgressAnimationFlag());
		Assert.False(settings.ProgressAnimationFlag());
		Assert.True(settings.IsStageLocked(0, 2));
		// Replaying an earlier stage moves nothing.
		settings.SaveStageProgressIndex();
		Assert.Equal((0, 1), progress());
		Assert.False(settings.ProgressAnimationFlag());
		// The last stage of world 0 opens world 1's first stage, and every stage of world 0 stays open.
		PlayerPrefs.SetInt("Stage Index", 2);
		settings.SaveCurrentStageIndex(2);
		settings.SaveStageProgressIndex();
		Assert.Equal((1, 0), progress());
		Assert.False(settings.IsStageLocked(0, 2) || settings.IsStageLocked(1, 0));
		Assert.True(settings.IsStageLocked(1, 1));
		// The very last stage opens nothing.
		PlayerPrefs.SetInt("Stage Index", 1);
		settings.SaveCurrentWorldIndex(1); settings.SaveCurrentStageIndex(1);
		Assert.True(settings.IsLastLevel());
		settings.SaveStageProgressIndex();
		Assert.Equal((1, 1), progress());

		// Advancing wraps the stage into the next world, and past the last world back to the first.
		settings.SaveCurrentWorldIndex(0); settings.SaveCurrentStageIndex(2);
		settings.AdvanceCurrentLevel();
		Assert.Equal((1, 0), (settings.LoadCurrentWorldIndex(), settings.LoadCurrentStageIndex()));
		settings.SaveCurrentStageIndex(1);
		settings.AdvanceCurrentLevel();
		Assert.Equal((0, 0), (settings.LoadCurrentWorldIndex(), settings.LoadCurrentStageIndex()));

		// Through the game: Next on the last stage's goal loads the credits scene.
		Prefs(("World Index", 1), ("Stage Index", 1), ("Player Bank - Pearls", 5));
		ToRun(false);
		Assert.Equal((1, 1), (Managers.Settings.LoadCurrentWorldIndex(), Managers.Settings.LoadCurrentStageIndex()));
		ToGoalButtons();
		Tap("button \"\" [InGameProceedBtn]");
		Play.RunUntil(() => Play.Show().Contains("scene: CreditsScene"), 10);
		Assert.Equal(ScreenManager.Screens.AboutCredits, Managers.Screen.currentScreen);
	}

	[Fact]
	public void Achievements_EachSearchUnlocksTheFirstMetOnePaysItsRewardAndKeepsIt()
	{
		// 10 swims started, nothing else: First Dive (50 gold, 1 pearl) first, then Seasoned Swimmer (100, 5), whose
		// gold then meets Treasure Keeper (no gold, 2 pearls); then nothing is left to meet.
		Prefs(("PLAY COUNT", 10));
		Play.Boot();
		AchievementsManager achievements = Managers.Data.Achievements;
		string[] unlocked = new string[4];
		for (int i = 0; i < 4; i++)
		{
			achievements.SearchForNewAchievement();
			unlocked[i] = achievements.newAchievement == null ? null : achievements.newAchievement.name;
		}
		Assert.Equal(new[] { "First Dive", "Seasoned Swimmer", "Treasure Keeper", null }, unlocked);
		Assert.Equal((150, 8), (Managers.Settings.LoadBankStatus_Gold(), Managers.Settings.LoadBankStatus_Pearls()));
		Assert.Equal(new[] { false, true, true, false, true, true, true, false },
			Enumerable.Range(0, 8).Select(Managers.Settings.LoadAchievementLockedStatus).ToArray());

		// A new launch keeps them unlocked; coin conditions read the run (5 coins with the magnet on: Coin Collector
		// first, Magnetic on the next search); a purchase meets Shopper.
		Play.Boot();
		achievements = Managers.Data.Achievements;
		Assert.False(achievements.achievementsList[7].locked);
		ToRun(false);
		Play.Do("touch MagnetItem");
		Assert.True(Managers.Game.PlayerAbilities.IsAbilityActive(PlayerAbility.Abilities.Magnet));
		for (int i = 0; i < 5; i++) Play.Do("touch CoinItem");
		achievements.SearchForNewAchievement();
		Assert.Equal("Coin Collector", achievements.newAchievement.name);
		achievements.SearchForNewAchievement();
		Assert.Equal("Magnetic", achievements.newAchievement.name);
		Assert.Equal((200, 9), (Managers.Settings.LoadBankStatus_Gold(), Managers.Settings.LoadBankStatus_Pearls()));
		achievements.SearchForNewAchievement();
		Assert.Null(achievements.newAchievement);
		Managers.Settings.SavePurchaseCount();
		achievements.SearchForNewAchievement();
		Assert.Equal("Shopper", achievements.newAchievement.name);
	}

	[Fact]
	public void ShopStock_ReadAtLaunch_BuyingAddsAndSavesStock_AndOnlyConsumablesInStockCount()
	{
		Prefs(("Player Bank - Gold", 100), ("Player Bank - Pearls", 2), ("Player Shop Item Stock - 0_1", 2));
		Play.Boot();
		ShopItemsManager shop = Managers.Data.ShopItems;
		// Stock is read back from the saved prefs at launch; only consumables with stock are "in stock".
		Assert.Equal(2, shop.shop_items[0][1].stock);
		Assert.Equal(new[] { "Shield" }, shop.FindShopItemWithStock().Select(i => i.name).ToArray());

		// A consumable: gold and pearls paid, its amount added to the stock and saved, the purchase counted.
		shop.MakePurchase(0, 2, 20, 1);
		Assert.Equal((80, 1), (Managers.Settings.LoadBankStatus_Gold(), Managers.Settings.LoadBankStatus_Pearls()));
		Assert.Equal(1, Managers.Settings.LoadPlayerShopItemStock("0_2"));
		Assert.Equal(1, Managers.Settings.LoadPurchaseCount());
		Assert.Equal(new[] { "Shield", "Magnet" }, shop.FindShopItemWithStock().Select(i => i.name).ToArray());

		// Spending and a pickup's stock go by the same saved key; an upgrade's stock does not count as in stock.
		shop.SpendStockItem(0, 1);
		shop.SpendStockItem(0, 1);
		shop.AddItemCollectedToStock(ShopItem.ShopItemTypes.Boost);
		shop.MakePurchase(1, 0, 0, 0);
		Assert.Equal((0, 1, 1, 1), (Managers.Settings.LoadPlayerShopItemStock("0_1"), Managers.Settings.LoadPlayerShopItemStock("0_0"),
			Managers.Settings.LoadPlayerShopItemStock("0_2"), Managers.Settings.LoadPlayerShopItemStock("1_0")));
		Assert.Equal(new[] { "Speed Boost", "Magnet" }, shop.FindShopItemWithStock().Select(i => i.name).ToArray());

		// Reset empties every stock in memory only: the saved stock stays for the next launch.
		shop.ResetStock();
		Assert.Empty(shop.FindShopItemWithStock());
		Assert.Equal(1, Managers.Settings.LoadPlayerShopItemStock("0_0"));
	}

	[Fact]
	public void InGameAchievementsReset_LeavesForTheMenuThenAndOnlyThen()
	{
		// The reset row at the end of the in-game achievements list, confirmed: Play leaves the level for the main menu.
		ToRun();
		Tap("button pause @");
		Tap("button \"Achievements\"");
		Play.Do("drag 400 500 400 200", "run 1", "drag 400 500 400 200", "run 1", "drag 400 500 400 200", "run 1");
		Play.ShortDragOn("button \"\" [Achievements_ResetRow]");   // a short drag on the row is no tap
		Assert.DoesNotContain("button \"Reset\"", Play.Show());
		Tap("button \"\" [Achievements_ResetRow]");
		Tap("button \"Reset\"");
		Tap("button play @");
		Play.RunUntil(() => Play.Show().Contains("screen: MainMenu"), 10);

		// The next visit to the screen, in the next level, goes back to the pause screen again.
		PlayFromMenu();
		Play.RunUntil(() => Managers.Game.State == GameManager.GameState.Run, 15);
		Tap("button pause @");
		Tap("button \"Achievements\"");
		Tap("button play @");
		Assert.Equal(GameScreenManager.GameScreens.Pause, Current);
	}
}
