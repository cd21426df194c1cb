// Issue 5 [Menus]: the main menu and the screens it opens (settings, achievements, leaderboard, shop, character and
// stage selection, credits), driven by taps on the buttons the screens create; then the rules they rest on
// (ShopItemsManager's purchases and rewards, PlayerPrefsManager's settings and ClearSettings, the locking of characters
// and stages, LeaderboardManager's bests and places).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the menus by tapping lines that Play.Show prints and then checks two things: the screen
/// reached, and the values that Managers.Settings and Managers.Data report afterwards. Each shown
/// line starts with a kind and a name ("button play @", "label \"...\"", "toggle ..."). Every
/// lookup here matches by prefix and takes the first line that fits. Most tests start from
/// Play.FreshBoot; Play.Boot is used after saved values have been written, so the next launch reads
/// them back. SoundProbe's Heard list is static, so it is cleared before each tap whose sound is
/// checked.
/// </summary>
public class MenuTests
{
	// ---- helpers -------------------------------------------------------------------------------------------------

	// Taps the centre of the first shown line that starts with this text ("button play @", "toggle music_",
	// "label \"Shield\""), runs a little and returns what the tap printed.
	static string Tap(string start, float seconds = 0.2f) { return Play.TapLine(start, seconds); }

	/// <summary>
	/// Cuts the eight-character "screen: " prefix from the shown line, so "screen: Shop" gives
	/// "Shop".
	/// </summary>
	static string Screen { get { return Play.Line("screen: ").Substring(8); } }

	/// <summary>
	/// A prefix match over every shown line, so a partial text such as "label \"Reset progress"
	/// finds the full row label.
	/// </summary>
	static bool Shows(string start) { return Play.Show().Split('\n').Any(l => l.StartsWith(start)); }

	/// <summary>
	/// A vertical drag along column x from y1 to y2, followed by 0.2 s of running so the scroll
	/// settles before the next lookup.
	/// </summary>
	static void Drag(int x, int y1, int y2) { Play.Do("drag " + x + " " + y1 + " " + x + " " + y2, "run 0.2"); }

	static void ToCharacterSelection(bool fresh = true)
	{
		// FreshBoot starts with nothing saved; Boot keeps whatever a test has written before
		// calling this.
		if (fresh) Play.FreshBoot(); else Play.Boot();
		// On the main menu, play opens CharacterSelection, as the first test checks.
		Tap("button play @");
	}

	static string Model
	{
		get
		{
			Transform holder = GameObject.Find("Managers/Main Camera/GUI/PANEL_CHAR_MENU/CharacterHolder").transform;
			// The last child of the holder is taken as the model now shown, so its name is the
			// spawned prefab's name plus "(Clone)".
			return holder.GetChild(holder.childCount - 1).gameObject.name;
		}
	}

	static GameObject Star(string name)
	{
		// Each rank object has a "default2" child; tests read its activeSelf to see whether that
		// star is lit.
		return GameObject.Find("Managers/Main Camera/GUI/PANEL_STAGE_MENU/RANK").transform.FindChild(name).FindChild("default2").gameObject;
	}

	// Hears the one-shot sounds AudioManager plays: each lives one frame (a blank clip has no length).
	class SoundProbe : MonoBehaviour
	{
		/// <summary>
		/// Filled every LateUpdate with clip names, so a sound playing for several frames is added
		/// several times; tests therefore use Contains or Empty, never counts.
		/// </summary>
		public static readonly List<string> Heard = new List<string>();

		void LateUpdate()
		{
			// Only sources on objects named "Audio: ..." are counted, so the music sources on the
			// AUDIO object stay out of the list.
			foreach (AudioSource s in (AudioSource[])FindObjectsOfType(typeof(AudioSource)))
				if (s.isPlaying && s.gameObject.name.StartsWith("Audio: ")) Heard.Add(s.clip.name);
		}
	}

	const string ButtonSound = "swimmer_bt_gnr render 001";

	static bool MusicPlaying
	{
		// True when any AudioSource on the AUDIO object under the main camera is playing.
		get { return GameObject.Find("Managers/Main Camera/AUDIO").GetComponents<AudioSource>().Any(s => s.isPlaying); }
	}

	// ---- one test a job ------------------------------------------------------------------------------------------

	[Fact]
	public void MainMenuButtonsOpenTheirScreensEachWithTheButtonSound()
	{
		Play.FreshBoot();
		new GameObject("SoundProbe").AddComponent<SoundProbe>();
		// Each job lists the button to tap, the screen it must open, and the button on that screen
		// that leads back to MainMenu (close on CharacterSelection, play elsewhere).
		foreach (string[] job in new[] {
			new[] { "button play @", "CharacterSelection", "button close @" },
			new[] { "button shop_btn @", "Shop", "button play @" },
			new[] { "button settings_btn @", "Settings", "button play @" },
			new[] { "button achievements_btn @", "Achievements", "button play @" },
			new[] { "button leaderboard_btn @", "Leaderboard", "button play @" } })
		{
			// Clearing first means the sound asserted below comes from this job's tap only.
			SoundProbe.Heard.Clear();
			Tap(job[0]);
			Assert.Equal(job[1], Screen);
			Assert.Contains(ButtonSound, SoundProbe.Heard);
			Tap(job[2]);
			Assert.Equal("MainMenu", Screen);
		}
	}

	[Fact]
	public void SettingsAreSavedWhereTheCodeSavesThemAndRestoredOnTheNextBoot()
	{
		Play.FreshBoot();
		Assert.True(MusicPlaying);
		Tap("button settings_btn @");
		Tap("toggle music_on");
		Tap("toggle sfx_on");
		int[] slider = Play.RectOf(Play.Line("slider "));
		// With the rect read as x, y, width, height, this taps two units inside the right end at
		// mid-height. That sets the volume near its top, which is why it must later exceed 0.6.
		Play.Do("tap " + (slider[0] + slider[2] - 2) + " " + (slider[1] + slider[3] / 2), "run 0.2");
		Tap("toggle emptyUp");                 // the High quality button
		Tap("toggle invert_disabled");
		Tap("toggle language_en");
		Assert.True(Shows("text \"Opções\""));  // the labels change language at once
		Assert.False(MusicPlaying);

		// Reading through Managers.Settings shows what the taps saved. The High toggle is stored
		// as 1, and the tapped language toggle is stored as language 1.
		Assert.False(Managers.Settings.LoadGameSettings_IsMusicEnabled());
		Assert.False(Managers.Settings.LoadGameSettings_IsSFXEnabled());
		float volume = Managers.Settings.LoadGameSettings_AudioVolume();
		Assert.True(volume > 0.6f);
		Assert.Equal(1, Managers.Settings.LoadGameSettings_GraphicsQuality());
		Assert.Equal(1, Managers.Settings.LoadLanguage());
		Assert.True(Managers.Controls.IsInvert());

		// Both engine values are reset before Play.Boot, so the asserts below pass only if the
		// boot restores them from the saved settings. A saved quality of 1 comes back as quality
		// level 5.
		AudioListener.volume = 1f;                     // a new launch starts without them
		QualitySettings.SetQualityLevel(3);
		Play.Boot();
		Assert.Equal(volume, AudioListener.volume);
		Assert.Equal(5, QualitySettings.GetQualityLevel());
		Assert.True(Managers.Controls.IsInvert());
		Assert.False(MusicPlaying);
		Assert.True(Shows("text \"Jogar\""));
		Tap("button settings_btn @");
		Assert.StartsWith("toggle emptyUp @", Play.Line("toggle empty"));      // Low off, High on
		// After the reboot the settings screen draws each toggle in its saved off or selected
		// state.
		foreach (string shown in new[] { "toggle music_off @", "toggle sfx_off @", "toggle emptyDown selected", "toggle language_pt selected", "toggle invert_enabled selected" })
			Assert.True(Shows(shown), shown);
	}

	// The music toggle and the volume slider beside it: a tap belongs to what it began on.
	[Fact]
	public void ATapOnTheMusicToggleLeavesTheVolumeSliderBesideIt()
	{
		Play.FreshBoot();
		Tap("button settings_btn @");
		Tap("toggle music_on");
		Assert.False(MusicPlaying);
		// A fresh boot starts the volume at 0.50.
		Assert.StartsWith("slider value=0.50 ", Play.Line("slider "));
		// Play.Centre with 0.25 gives the point a quarter of the way along the slider, so the tap
		// sets 0.25; the saved value is compared to two decimals.
		Vector2 quarter = Play.Centre(Play.Line("slider "), 0.25f);
		Play.Do(System.FormattableString.Invariant($"tap {quarter.x} {quarter.y}"));
		Assert.StartsWith("slider value=0.25 ", Play.Line("slider "));
		Assert.Equal(0.25f, Managers.Settings.LoadGameSettings_AudioVolume(), 2);
	}

	[Fact]
	public void AchievementsListShowsLockStateAndRewards_AndTheResetRowClearsOnlyAfterConfirm()
	{
		Play.FreshBoot();
		// Marks achievement 0 (First Dive) unlocked. The gold balance of 70 is what Cancel must
		// leave untouched later.
		Managers.Settings.SaveAchievementLockedStatus(0);
		Managers.Settings.SaveBankStatus_Gold(70);
		Play.Boot();
		Tap("button achievements_btn @");
		// Empty labels with a bracket suffix are dropped, so the +2 offsets below step over
		// exactly one text line of a row.
		List<string> lines = Play.Show().Split('\n').Where(l => !l.StartsWith("label \"\" [")).ToList();   // the rows' text only
		// Unlocked "First Dive" shows no rewards; locked "Coin Collector" shows its 20 gold.
		Assert.Equal("label \"Coin Collector\"", lines[lines.FindIndex(l => l.StartsWith("label \"First Dive\"")) + 2].Split(" @")[0]);
		// Two lines after Coin Collector comes "Rewards:", so the locked row shows its reward
		// block, while the unlocked First Dive is followed directly by the next title.
		Assert.Equal("label \"Rewards:\"", lines[lines.FindIndex(l => l.StartsWith("label \"Coin Collector\"")) + 2].Split(" @")[0]);
		Assert.True(Shows("label \"20\""));

		HashSet<string> seen = new HashSet<string>();     // every achievement passes by as drags scroll to the reset row
		// At most ten drags. The loop collects every achievement name seen on the way and stops
		// once the reset row is visible.
		for (int i = 0; i < 10; i++)
		{
			seen.UnionWith(Managers.Data.Achievements.achievementsList.Select(a => a.name).Where(n => Shows("label \"" + n + "\"")));
			if (Shows("label \"Reset progress")) break;
			Drag(400, 500, 250);
		}
		Assert.Equal(Managers.Data.Achievements.achievementsList.Count, seen.Count);
		Play.ShortDragOn("label \"Reset progress");   // a short drag released on the row is no tap
		Assert.False(Shows("button \"Cancel\""));

		// Cancel closes the confirm dialog without clearing anything, so the gold stays 70.
		Tap("label \"Reset progress");
		Tap("button \"Cancel\"");
		Assert.False(Shows("button \"Cancel\""));
		Assert.Equal(70, Managers.Settings.LoadBankStatus_Gold());

		Tap("label \"Reset progress");
		// Confirming resets progress; the list returns to the top with First Dive locked again.
		Tap("button \"Reset\"");
		lines = Play.Show().Split('\n').Where(l => !l.StartsWith("label \"\" [")).ToList();  // back at the top, First Dive locked with its rewards
		Assert.Equal("label \"Rewards:\"", lines[lines.FindIndex(l => l.StartsWith("label \"First Dive\"")) + 2].Split(" @")[0]);
	}

	[Fact]
	public void LeaderboardShowsEachStagesBestScoreAndPlace_ReadBackOnTheNextLaunch()
	{
		Play.FreshBoot();
		// Two records for stage 0,0 leave 1200 as its best, shown with a thousands separator;
		// stage 0,1 gets 300.
		Managers.Data.Leaderboard.SaveStageScore(0, 0, 800);    // each a new record, as GoalScreen saves them
		Managers.Data.Leaderboard.SaveStageScore(0, 0, 1200);
		Managers.Data.Leaderboard.SaveStageScore(0, 1, 300);
		// The reboot makes the leaderboard read the saved scores; stages with no score show
		// "----".
		Play.Boot();
		Tap("button leaderboard_btn @");
		Assert.True(Shows("label \"Level 1-1   1,200   1st place\""));
		Assert.True(Shows("label \"Level 1-2   300   1st place\""));
		foreach (string stage in new[] { "1-3", "2-1", "2-2" })
			Assert.True(Shows("label \"Level " + stage + "   ----\""), stage);
	}

	[Fact]
	public void ShopBuysWithEnoughFunds_OpensOutOfFundsWithout_AndUnlocksCharacters()
	{
		Play.FreshBoot();
		Tap("button shop_btn @");
		Assert.True(Shows("label \"Speed Boost\""));
		Assert.True(Shows("label \"Stock: 0\""));
		// The bank is empty after a fresh boot, so the first purchase opens the out-of-funds
		// dialog.
		Tap("label \"Speed Boost\"");                  // 10 gold, the bank has none
		Assert.True(Shows("label \"Not enough gold or pearls.\""));
		Tap("button \"Cancel\"");
		Assert.False(Shows("label \"Not enough gold or pearls.\""));
		Tap("label \"Speed Boost\"");
		// "More gold" leaves the dialog for the page that holds the Free Offers row.
		Tap("button \"More gold\"");
		Assert.True(Shows("label \"Free Offers\""));
		Assert.False(Shows("label \"Not enough gold or pearls.\""));

		// With 100 gold the 10-gold item leaves 90. Its stock rises to 1, and the bank label shows
		// 90.
		Managers.Settings.SaveBankStatus_Gold(100);
		// On the shop, shop_btn returns to the consumables page.
		Tap("button shop_btn @");                      // back to the consumables
		Tap("label \"Speed Boost\"");
		Assert.Equal(90, Managers.Settings.LoadBankStatus_Gold());
		Assert.True(Shows("label \"Stock: 1\""));
		Assert.True(Shows("label \"90\""));

		Tap("label \"Swimmers\"");
		// 90 - 50 = 40, and character 1 is then unlocked.
		Tap("label \"Napoleon\"");                     // 50 gold
		Assert.Equal(40, Managers.Settings.LoadBankStatus_Gold());
		Assert.False(Managers.Settings.IsCharacterLocked(1));
		Tap("label \"Napoleon\"");                     // already unlocked: not sold again
		Assert.Equal(40, Managers.Settings.LoadBankStatus_Gold());
	}

	[Fact]
	public void CharacterSelectionBrowsesAllCharacters_LockedOnesOfferTheShop_PlaySavesTheChoice()
	{
		ToCharacterSelection();
		// Steps through the first five characters. On a fresh boot only character 0 is unlocked,
		// so only it shows play, and the others show the shop button.
		for (int i = 0; i < 5; i++)
		{
			CharacterData c = Managers.Data.Characters.items[i];
			Assert.True(Shows("label \"" + c.name + "\""), c.name);
			// The expected model name is the last path segment of clean_model plus "(Clone)", so
			// "a/b/Model" gives "Model(Clone)".
			Assert.Equal(c.clean_model.Substring(c.clean_model.LastIndexOf('/') + 1) + "(Clone)", Model);
			Assert.True(Shows("label \"Agility\""));
			Assert.Equal(i > 0, Shows("button shop_btn @"));
			Assert.Equal(i == 0, Shows("button play @"));
			Tap("button arrow_white_red_right @");
		}
		// Five right taps from the first character wrap back to it.
		Assert.True(Shows("label \"Sheephead\""));        // wrapped round
		// Left from the first character wraps to the last one, Shark, which is locked and offers
		// the shop.
		Tap("button arrow_white_red_left @");
		Assert.True(Shows("label \"Shark\""));
		Assert.True(Shows("text \"Unlock this swimmer in the shop\""));
		Tap("button shop_btn @");
		Assert.Equal("Shop", Screen);
		Assert.True(Shows("label \"Unlock Napoleon the wrasse.\""));   // the Unlocks page

		// Character 1 is unlocked directly. Two play taps go from Shop to MainMenu and then to
		// CharacterSelection, which opens on character 0, so one right tap reaches Napoleon.
		Managers.Settings.UnlockCharacter(1);
		Tap("button play @");
		Tap("button play @");
		Tap("button arrow_white_red_right @");
		Assert.True(Shows("label \"Napoleon\""));
		// Play on an unlocked character opens StageSelection and saves its id, here 1.
		Tap("button play @");
		Assert.Equal("StageSelection", Screen);
		Assert.Equal(1, Managers.Settings.LoadCharacterModelId());
		Tap("button close @");
		Assert.True(Shows("label \"Napoleon\""));         // reopens on the saved character
		Tap("button close @");
		Assert.Equal("MainMenu", Screen);
	}

	[Fact]
	public void StageSelectionBrowsesEveryWorldsStages_LockedOnesOfferUnlock_PlayStartsAnOpenOne()
	{
		Play.FreshBoot();
		// What finishing stage 1-1 with two stars and 250 points leaves (GoalScreen's calls).
		Managers.Settings.SaveCurrentWorldIndex(0);
		Managers.Settings.SaveCurrentStageIndex(0);
		Managers.Settings.SetLevelRank(2);
		Managers.Settings.SetLevelScore(250);
		Managers.Data.Leaderboard.SaveStageScore(0, 0, 250);
		// Passing false keeps the values just written instead of wiping them.
		ToCharacterSelection(false);
		Tap("button play @");
		Assert.Equal("StageSelection", Screen);
		Assert.True(Shows("text \"Back\""));
		Assert.True(Shows("text \"Level 1-1\""));
		Assert.True(Shows("text \"Coral Reef\""));
		Assert.True(Shows("text \"250\""));
		Assert.True(Shows("text \"1st place\""));
		Assert.False(Star("star").activeSelf);
		Assert.True(Star("star2").activeSelf && Star("star3").activeSelf);

		// The arrows go through every world's stages and wrap round: 1-2 .. 2-2 locked, then 1-1 again.
		foreach (string[] stage in new[] { new[] { "1-2", "Coral Reef" }, new[] { "1-3", "Coral Reef" }, new[] { "2-1", "Kelp Forest" }, new[] { "2-2", "Kelp Forest" } })
		{
			Tap("button arrow_white_red_right @");
			Assert.True(Shows("text \"Level " + stage[0] + "\"") && Shows("text \"" + stage[1] + "\""), stage[0]);
			Assert.True(Shows("button unlock @") && !Shows("button play @") && !Shows("text \"250\""), stage[0]);
		}
		// The unlock button opens a locked dialog; Cancel closes it, and a second try goes to the
		// shop.
		Tap("button unlock @");
		Assert.True(Shows("label \"This level is locked.\""));
		Tap("button \"Cancel\"");
		Assert.False(Shows("label \"This level is locked.\""));
		Tap("button unlock @");
		Tap("button \"Go to shop\"");
		Assert.Equal("Shop", Screen);
		// Three play taps go from Shop to MainMenu, to CharacterSelection, and back to
		// StageSelection, which reopens on the last browsed stage.
		Tap("button play @");
		Tap("button play @");
		Tap("button play @");
		Assert.True(Shows("text \"Level 2-2\""));             // the browsed stage is kept
	}

	[Fact]
	public void AboutLoadsTheCreditsSceneWhoseTextScrollsAndPlayReturnsToTheMainMenu()
	{
		Play.FreshBoot();
		Tap("button settings_btn @");
		// The 6 s run gives the credits scene time to load before the checks.
		Tap("button about @", 6);
		Assert.True(Shows("scene: CreditsScene"));
		Assert.Equal("AboutCredits", Screen);
		// Records the label's top y. A 300-unit drag from 500 to 200 must move it exactly 300, so
		// the text follows the drag one to one.
		int top = Play.RectOf(Play.Line("label \"Swimmers v1.0.0"))[1];
		Drag(400, 500, 200);
		Assert.Equal(top - 300, Play.RectOf(Play.Line("label \"Swimmers v1.0.0"))[1]);
		Tap("button play @", 6);
		Assert.True(Shows("scene: MainMenu"));
		Assert.Equal("MainMenu", Screen);
	}

	// ---- the rules the screens rest on ---------------------------------------------------------------------------

	[Fact]
	public void PurchasesNeedBothGoldAndPearls_PayExactly_AndAddStockOrOnlyPayByGroup()
	{
		Play.FreshBoot();
		// 20 gold and no pearls. The Magnet below costs both gold and a pearl, so the gold alone
		// is refused and stays at 20.
		Managers.Settings.SaveBankStatus_Gold(20);
		Tap("button shop_btn @");
		Tap("label \"Magnet\"");                       // 20 gold and 1 pearl: gold enough, no pearl
		Assert.True(Shows("label \"Not enough gold or pearls.\""));
		Tap("button \"Cancel\"");
		Assert.Equal(20, Managers.Settings.LoadBankStatus_Gold());
		Managers.Settings.SaveBankStatus_Pearls(1);
		Play.ShortDragOn("label \"Magnet\"");   // a short drag released on the row buys nothing
		Assert.Equal(20, Managers.Settings.LoadBankStatus_Gold());
		// With 20 gold and 1 pearl both fall to zero. The stock key joins group and item index,
		// like "3_0" for MakePurchase(3, 0, ...) below.
		Tap("label \"Magnet\"");                       // exactly enough
		Assert.Equal(0, Managers.Settings.LoadBankStatus_Gold());
		Assert.Equal(0, Managers.Settings.LoadBankStatus_Pearls());
		Assert.Equal(1, Managers.Settings.LoadPlayerShopItemStock("0_2"));

		Managers.Settings.SaveBankStatus_Gold(1000);
		// 1000 - 150 = 850. The purchase count of 2 takes in the Magnet too, and group 3 gains no
		// stock.
		Managers.Data.ShopItems.MakePurchase(3, 0, 150, 0);                 // another group only pays and counts the purchase
		Assert.Equal(850, Managers.Settings.LoadBankStatus_Gold());
		Assert.Equal(2, Managers.Settings.LoadPurchaseCount());
		Assert.Equal(0, Managers.Settings.LoadPlayerShopItemStock("3_0"));
	}

	[Fact]
	public void FreeCoinsRowsCallTheAdServiceOrOpenTheirPage_AndRewardOnlyOnce()
	{
		Play.FreshBoot();
		Tap("button shop_btn @");
		// The more button opens the free coins page. Tap returns what each row printed.
		Tap("button more @");
		string printed = Tap("label \"Like Us\"");
		Assert.Contains("http://www.facebook.com/plugins/like.php", printed);
		// The first Like Us tap pays 50 gold; the repeat tap below prints the same page but leaves
		// the gold at 50.
		Assert.Equal(50, Managers.Settings.LoadBankStatus_Gold());
		// The shop's touch simulation let go of the last tap, so the next row's is no drag from it.
		Assert.Contains("Tapjoy: ShowOffers", Tap("label \"Free Offers\""));
		Assert.Contains("Tapjoy: ShowFullScreenAd", Tap("label \"Featured App\""));
		Assert.Contains("http://www.facebook.com/plugins/like.php", Tap("label \"Like Us\""));
		Assert.Equal(50, Managers.Settings.LoadBankStatus_Gold());
	}

	[Fact]
	public void ClearSettingsWipesBankProgressUnlocksAchievementsAndStockButKeepsTapPoints()
	{
		Play.FreshBoot();
		Managers.Settings.SaveBankStatus_Gold(500);
		Managers.Settings.SaveBankStatus_Pearls(5);
		// World and stage indices are written straight under their keys, and the reboot reads
		// them.
		PlayerPrefs.SetInt("World Index", 1);
		PlayerPrefs.SetInt("Stage Index", 1);
		Managers.Settings.UnlockCharacter(3);
		Managers.Settings.SaveAchievementLockedStatus(0);
		Managers.Settings.SaveTapPoints(7);
		Managers.Settings.SaveLanguage(1);
		Play.Boot();
		// With 500 gold this buys stock for group 0 item 0, and the score gives stage 0,0 a
		// leaderboard place; both must be cleared.
		Managers.Data.ShopItems.MakePurchase(0, 0, 10, 0);
		Managers.Data.Leaderboard.SaveStageScore(0, 0, 100);
		Assert.Equal(1, Managers.Settings.LoadCurrentWorldIndex());
		Assert.False(Managers.Data.Achievements.achievementsList[0].locked);

		// Everything listed returns to zero or locked, and the leaderboard position becomes -1 (no
		// entry), but the saved tap points stay 7.
		Managers.Settings.ClearSettings();
		Assert.Equal(0, Managers.Settings.LoadBankStatus_Gold());
		Assert.Equal(0, Managers.Settings.LoadBankStatus_Pearls());
		Assert.Equal(0, Managers.Settings.LoadWorldProgressIndex());
		Assert.Equal(0, Managers.Settings.LoadCurrentWorldIndex());
		Assert.Equal(0, Managers.Settings.LoadCurrentStageIndex());
		Assert.True(Managers.Settings.IsCharacterLocked(3));
		Assert.True(Managers.Data.Achievements.achievementsList[0].locked);
		Assert.True(Managers.Settings.LoadAchievementLockedStatus(0));
		Assert.Equal(0, Managers.Data.ShopItems.shop_items[0][0].stock);
		Assert.Equal(-1, Managers.Data.Leaderboard.FindLeaderboardPosition(0, 0));
		Assert.Equal(0, Managers.Settings.LoadLanguage());
		Assert.Equal(7, Managers.Settings.LoadTapPoints());
	}

	[Fact]
	public void QualityButtonsActAsARadioPair_LanguageTogglesBack_AndSoundOffSilencesButtons()
	{
		Play.FreshBoot();
		new GameObject("SoundProbe").AddComponent<SoundProbe>();
		Tap("button settings_btn @");
		// Tapping the already selected Low toggle keeps it selected and High unselected, so the
		// pair acts as radio buttons.
		Tap("toggle emptyDown selected");              // Low again: stays the selected one
		Assert.StartsWith("toggle emptyDown selected @", Play.Line("toggle empty"));
		Assert.True(Shows("toggle emptyUp @"));
		Assert.Equal(0, Managers.Settings.LoadGameSettings_GraphicsQuality());

		// Switching to language 1 and back restores language 0 and the label text.
		Tap("toggle language_en");
		Tap("toggle language_pt");
		Assert.Equal(0, Managers.Settings.LoadLanguage());
		Assert.True(Shows("text \"Settings\""));

		// With sound effects off, the play tap below adds nothing to Heard.
		Tap("toggle sfx_on");
		SoundProbe.Heard.Clear();
		Tap("button play @");
		Assert.Equal("MainMenu", Screen);
		Assert.Empty(SoundProbe.Heard);
	}

	[Fact]
	public void StagesOfEarlierWorldsAndUpToTheSavedStageAreOpen_SelectionStartsAtTheFurthest()
	{
		// Saved state is wiped by hand rather than by FreshBoot, and the reach is set to world 1,
		// stage 0.
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("World Index", 1);
		PlayerPrefs.SetInt("Stage Index", 0);
		ToCharacterSelection(false);
		Tap("button play @");
		// Stage selection opens on 2-1, the furthest saved stage, and it is playable.
		Assert.True(Shows("text \"Level 2-1\"") && Shows("button play @"));
		Tap("button arrow_white_red_right @");
		// 2-2 lies beyond the saved stage, so it is locked.
		Assert.True(Shows("text \"Level 2-2\"") && Shows("button unlock @"));
		// Wrapping round reaches world 1, whose stages are all open because the world is earlier
		// than the saved one.
		foreach (string stage in new[] { "1-1", "1-2", "1-3" })
		{
			Tap("button arrow_white_red_right @");
			Assert.True(Shows("text \"Level " + stage + "\"") && Shows("button play @") && !Shows("button unlock @"), stage);
		}
	}
}
