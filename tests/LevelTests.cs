// Issue 6 [Level]: playing stage 1-1 through the host: loading, start and run, steering, pickups, power-ups from stock,
// checkpoints and tutorial items, then the rules they rest on (GameManager's scoring, health and clock, RankSystem,
// PlayerAbilitiesManager, the stage progress in PlayerPrefsManager).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using Xunit;

public class LevelTests
{
	// ---- helpers -------------------------------------------------------------------------------------------------

	// Main menu Play, the character's Play, the stage's Play: stage 1-1 loads and shows its start screen.
	static void ToLevel(bool fresh = true)
	{
		// With fresh false the saved state stays as it is, so a test can set up gold, a purchase,
		// an achievement or a saved score first and keep them into the level, as Job5, Job8 and
		// RankSystem do.
		if (fresh) Play.FreshBoot(); else Play.Boot();
		Play.TapLine("button play @", 1);
		Play.TapLine("button play @", 1);
		// The stage screen opens on the furthest open stage: back to 1-1.
		for (int i = 0; i < 5 && !Play.Show().Contains("text \"Level 1-1\""); i++) Play.TapLine("button arrow_white_red_left @");
		Play.TapLine("button play @");
		// Both the Start state and the stage's label must hold before RunUntil returns, within the
		// bound of 10 it is given.
		Play.RunUntil(() => Managers.Game.State == GameManager.GameState.Start && Play.Show().Contains("text \"Level 1-1\""), 10);
	}

	// The run started by the intro's end.
	static void ToRun(bool fresh = true)
	{
		ToLevel(fresh);
		// Waits with a bound of 5 for the Run state, with no tap of its own.
		Play.RunUntil(() => Managers.Game.State == GameManager.GameState.Run, 5);
	}

	/// <summary>
	/// eulerAngles.x lies in [0, 360), and a positive x tilts the nose down. An x of 340 reads as
	/// 20 (nose up), and an x of 15 reads as -15 (nose down).
	/// </summary>
	static float PitchUp { get { float x = Managers.Game.Player.transform.eulerAngles.x; return x > 180f ? 360f - x : -x; } }

	static PlayerAbility[] Abilities
	{
		// An ability counts as active while its PlayerAbility component is enabled, so Empty and
		// Single here count the running power-ups on the GameManager's PlayerAbilities child.
		get { return Managers.Game.transform.FindChild("PlayerAbilities").GetComponents<PlayerAbility>().Where(a => a.enabled).ToArray(); }
	}

	static bool Active(PlayerAbility.Abilities type) { return Managers.Game.PlayerAbilities.IsAbilityActive(type); }

	// ---- one test a job ------------------------------------------------------------------------------------------

	[Fact]
	public void Job1_PlayLoadsStage1_1FromItsJsonPlacesTheCharacterAndShowsTheStartScreen()
	{
		ToLevel();
		string shown = Play.Show();
		Assert.Contains("scene: EmptyScene", shown);
		Assert.Contains("text \"Level 1-1\"", shown);

		// Reads the same stage file the game loads, from the output directory. Each ObjectsToSpawn
		// entry must match the LevelContainer child at the same index, so the children have to
		// keep the file's order.
		JsonElement[] spawned = JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory,
			"Resources/Levels_Serialized/World1/_Level1.json"))).RootElement.GetProperty("ObjectsToSpawn").EnumerateArray().ToArray();
		Transform level = GameObject.Find("LevelContainer").transform;
		Assert.Equal(spawned.Length, level.childCount);
		for (int i = 0; i < spawned.Length; i++)
		{
			Transform t = level.GetChild(i);
			// Each spawned name is the entry's PrefabType plus Unity's "(Clone)" suffix.
			Assert.Equal(spawned[i].GetProperty("PrefabType").GetString() + "(Clone)", t.gameObject.name);
			Assert.Equal(new Vector3(spawned[i].GetProperty("PosX").GetSingle(), spawned[i].GetProperty("PosY").GetSingle(),
				spawned[i].GetProperty("PosZ").GetSingle()), t.position);
			// Of the rotation, only the w component is compared with the file.
			Assert.Equal(spawned[i].GetProperty("RotW").GetSingle(), t.rotation.w);
		}

		GameObject player = Managers.Game.Player;
		Assert.Equal("Sheephead_Player(Clone)", player.name);
		Assert.Equal("Player", player.tag);
		// The swimmer is placed exactly at the object tagged PlayerSpawnPoint.
		Assert.Equal(GameObject.FindGameObjectWithTag("PlayerSpawnPoint").transform.position, player.transform.position);
		Assert.True(Managers.Camera.mainCamGameObj.GetComponent<GameCamera>().enabled);
		Assert.True(Managers.Controls.enabled);
		Assert.Single(Managers.Controls.GetComponentsInChildren<TouchControl>());
		// The intro shows its ready sprite and then its go sprite, each within a bound of 3.
		Play.RunUntil(() => Play.Show().Contains("sprite start_screen_ready"), 3);
		Play.RunUntil(() => Play.Show().Contains("sprite start_screen_go"), 3);
	}

	[Fact]
	public void Job2_ATapAfterTheIntroStartsTheRunAndTheHudAndClockRun()
	{
		ToLevel();
		// The tap at y 40 lies in the top band, so it leaves the state at Start. The tap at y 400
		// starts the run.
		Play.Do("run 2.5", "tap 480 40");                  // the top band (the pause button's) does not start it
		Assert.Equal(GameManager.GameState.Start, Managers.Game.State);
		Play.Do("tap 480 400");
		Assert.Equal(GameManager.GameState.Run, Managers.Game.State);
		string shown = Play.Show();
		Assert.Contains("screen: Game / Run", shown);
		Assert.Contains("text \"0\"", shown);      // score
		Assert.Contains("text \"100\"", shown);    // health
		// The tap's 0.1 s plus 1.9 s makes 2 s of run. The range around 28 therefore expects the
		// clock to start at 30 s.
		Play.Do("run 1.9");                                 // the tap itself held 0.1 s of the run
		Assert.InRange(Managers.Game.GetTimeLeft(), 27.9f, 28.1f);
	}

	[Fact]
	public void Job3_AVerticalDragTurnsTheSwimmerAndItsDepthFollows()
	{
		ToRun();
		Vector3 start = Managers.Game.Player.transform.position;
		// Dragging up the screen, from y 400 to y 200, pitches the swimmer up by between 10 and 45
		// degrees.
		Play.Do("drag 480 400 480 200");
		Assert.InRange(PitchUp, 10f, 45f);
		// After only 0.04 s the swimmer must have gained more than 0.3 in height and more than 1
		// in forward distance.
		Play.Do("run 0.04");
		Vector3 later = Managers.Game.Player.transform.position;
		Assert.True(later.y > start.y + 0.3f, "rises: " + later);
		Assert.True(later.z > start.z + 1f, "keeps its speed: " + later);
		// The show output prints the pitch with one decimal in invariant culture, so the test
		// formats its own value the same way.
		Assert.Contains("pitch " + PitchUp.ToString("0.0", CultureInfo.InvariantCulture), Play.Show());

		// Dragging down the screen pitches the swimmer below level, and after 2 s it is deeper
		// than before.
		Play.Do("drag 480 200 480 600");
		Assert.True(PitchUp < 0f);
		float y = Managers.Game.Player.transform.position.y;
		Play.Do("run 2");
		Assert.True(Managers.Game.Player.transform.position.y < y);
	}

	[Fact]
	public void Job4_EachPickupActsOnContactHidesItsModelAndComesBackOnRestart()
	{
		ToRun();
		Play.Do("touch CoinItem", "touch MineItem");
		// A coin adds 1 to the score and a mine takes 50 health, giving (1, 50).
		Assert.Equal((1, 50), (Managers.Game.GetScore_Value(), Managers.Game.GetHealthValue()));
		Assert.Contains(" camera shaking explosions 5", Play.Show());
		Play.Do("touch HealthItem", "touch ShieldItem", "touch MagnetItem", "touch MultiplierItem", "touch BoosterItem");
		// The health item lifts 50 to 85, which is 35 per pickup.
		Assert.Equal(85, Managers.Game.GetHealthValue());
		Assert.Equal(2f, Managers.Game.PlayerMovement.boostSpeedModifier);
		Play.Do("leave BoosterItem", "touch ShapeshifterItem");
		foreach (PlayerAbility.Abilities a in new[] { PlayerAbility.Abilities.Shield, PlayerAbility.Abilities.Magnet,
			PlayerAbility.Abilities.Multiplier, PlayerAbility.Abilities.Shapeshift_pirana })
			Assert.True(Active(a), a.ToString());
		Play.Do("run 1");                                  // the mine's model hides after 0.25 s, the coins' sprays end
		// The second ';'-separated part of the host's "level:" line lists the hidden items by
		// NAME#N.
		string hidden = Play.Line("level:").Split(';')[1];
		foreach (string item in new[] { "CoinItem#1", "HealthItem#1", "ShieldItem#1", "MineItem#1", "MagnetItem#1",
			"MultiplierItem#1", "ShapeshifterItem#1" })
			Assert.Contains(item, hidden);
		Assert.Contains("emitting [GasItem#1]", Play.Show());

		Play.TapLine("button pause @", 1);
		Play.TapLine("button \"\" [InGameRestartBtn]", 1);
		// After the restart the hidden list is empty, the score is back to 0 and no ability is
		// enabled.
		Assert.Contains("hidden [];", Play.Show());
		Assert.Equal(0, Managers.Game.GetScore_Value());
		Assert.Empty(Abilities);

		// The randomizer rolls its power-up on the top of the screen, then gives it.
		Play.RunUntil(() => Managers.Game.State == GameManager.GameState.Run, 5);
		// After 1 s the roll is drawn at x 454, y 0, with nothing given yet. After 4.3 s more,
		// exactly one ability runs, the roll is gone and the randomizer is hidden.
		Play.Do("touch RandomizerItem", "run 1");
		Assert.Empty(Abilities);
		Assert.Contains(" @454,0,", Play.Show());
		Play.Do("run 4.3");
		Assert.Single(Abilities);
		Assert.DoesNotContain(" @454,0,", Play.Show());
		Assert.Contains("RandomizerItem#1", Play.Line("level:").Split(';')[1]);
	}

	[Fact]
	public void Job5_AStockButtonSpendsOneAndItsPowerUpEndsAfterItsTime()
	{
		Play.FreshBoot();
		Managers.Settings.SaveBankStatus_Gold(10);
		// The comment on this line marks the purchase as one Boost. The arguments are kept as they
		// stand.
		Managers.Data.ShopItems.MakePurchase(0, 0, 10, 0);   // one Boost
		// The fresh boot already happened above, so ToRun(false) keeps the gold and the bought
		// Boost.
		ToRun(false);
		Assert.Contains("text \"x1\"", Play.Show());
		Play.TapLine("button bolt1 @");
		Assert.True(Active(PlayerAbility.Abilities.Boost));
		Assert.Equal(2f, Managers.Game.PlayerMovement.boostSpeedModifier);
		Assert.DoesNotContain("text \"x1\"", Play.Show());
		// Spending from the button lowers the shop's saved stock for Boost from 1 to 0.
		Assert.Equal(0, Managers.Data.ShopItems.FindAllShopItemsAbilities().First(i => i.type == ShopItem.ShopItemTypes.Boost).stock);

		// None in stock: a tap on the shield changes nothing.
		Play.TapLine("button shield1 @");
		Assert.False(Active(PlayerAbility.Abilities.Shield));

		// After 15 s the boost has ended and the speed modifier is back to 1.
		Play.Do("run 15");
		Assert.False(Active(PlayerAbility.Abilities.Boost));
		Assert.Equal(1f, Managers.Game.PlayerMovement.boostSpeedModifier);
	}

	[Fact]
	public void Job6_ACheckpointAddsTimeAndBonusOnceAndTheGoalCompletesTheLevel()
	{
		ToRun();
		float time = Managers.Game.GetTimeLeft();
		Play.Do("touch CheckpointItem1");
		Assert.Equal(10, Managers.Game.GetScore_Value());
		// A checkpoint adds 10 points and about 2 s; the touch's own frame takes a little off,
		// hence 1.9.
		Assert.InRange(Managers.Game.GetTimeLeft(), time + 1.9f, time + 2.0f);
		// #1 names the first object called CheckpointItem1 in scene order. A second contact with
		// it adds nothing, and the lower bound of 1.8 only allows for the clock that kept running.
		Play.Do("touch CheckpointItem1#1");
		Assert.Equal(10, Managers.Game.GetScore_Value());
		Assert.InRange(Managers.Game.GetTimeLeft(), time + 1.8f, time + 2.0f);

		// The bank is set to 123 before the goal so that the goal screen's label can be checked
		// for it after 7 s.
		Managers.Settings.SaveBankStatus_Gold(123);
		Play.Do("touch GoalItem");
		Assert.Equal(GameManager.GameState.GameWin, Managers.Game.State);
		Assert.Contains("screen: Game / Goal", Play.Show());
		Assert.Contains("label \"123\"", Play.Do("run 7", "show"));   // the bank shows after the score

	}

	[Fact]
	public void Job7_ATutorialItemStopsTimeUntilATapClosesIt()
	{
		ToRun();
		Play.Do("touch TutorialItem1");
		// A time scale of 0 also freezes the level clock, which stays unchanged through 1 s of
		// run.
		Assert.Equal(0f, Time.timeScale);
		float time = Managers.Game.GetTimeLeft();
		Assert.Contains("sprite tutorial animation", Play.Show());
		Play.Do("run 1");
		Assert.Equal(time, Managers.Game.GetTimeLeft());

		Play.Do("tap 480 400", "run 1");
		Assert.Equal(1f, Time.timeScale);
		Assert.DoesNotContain("sprite tutorial animation", Play.Show());
		// After the closing tap and 1 s, at least 0.9 s has come off the clock.
		Assert.True(Managers.Game.GetTimeLeft() < time - 0.9f);
	}

	// Flying Fish asks a jump of 5 m out of the water: a jump of the swimmer's own speed wins it at the goal, the slower
	// shapeshift form's shorter jump does not.
	[Fact]
	public void Job8_AJumpOutOfTheWaterOf5mOrMoreWinsFlyingFishAtTheGoal()
	{
		// The shapeshifted pass runs first. Each pass boots fresh, so the first pass's
		// achievements do not carry over.
		foreach (bool shapeshifted in new[] { true, false })
		{
			Play.FreshBoot();
			Managers.Settings.SaveAchievementLockedStatus(0);   // First Dive, which the first goal would win first
			ToRun(false);
			// The swimmer without the shapeshift waits 20 s before its jump.
			Play.Do(shapeshifted ? "touch ShapeshifterItem" : "run 20");   // the swimmer's jump comes late in the run
			Play.Do("drag 480 400 480 200");
			TouchTheSurfaceWhereItIsCrossed(true);
			TouchTheSurfaceWhereItIsCrossed(false);
			// The largest distance covered out of the water between the surface touches on the way
			// up and on the way down.
			float jump = Managers.Game.GetJumpOutOfWaterMaxDistanceCovered();
			Assert.True(shapeshifted ? jump > 1f && jump < 5f : jump >= 5f, "jump " + jump);
			Play.Do("touch GoalItem", "run 20");
			// Achievement 6 stays locked (true) after the jump under 5 m and is unlocked (false)
			// after the jump of 5 m or more.
			Assert.Equal(shapeshifted, Managers.Settings.LoadAchievementLockedStatus(6));
		}
	}

	// The surface's trigger is met just before the swimmer crosses it: from below on the way up, from above on the way down.
	static void TouchTheSurfaceWhereItIsCrossed(bool rising)
	{
		Transform player = Managers.Game.Player.transform;
		float last = player.position.y;
		// Tries up to 200 steps of 0.02 s, that is 4 s, before failing.
		for (int frame = 0; frame < 200; frame++)
		{
			Play.Do("run 0.02");
			float y = player.position.y;
			// 2y - last is the next height extrapolated from the last step, with the surface taken
			// at y 0. For last -0.6 and y -0.2 that gives 0.2, which is at least 0, so the touch
			// comes while the swimmer is still below.
			if (rising ? 2f * y - last >= 0f : 2f * y - last < 0f)
			{
				// The swimmer must still be on the side it is leaving: below 0 when rising, at or
				// above 0 when falling.
				Assert.Equal(rising, y < 0f);
				Play.Do("touch WaterLevel", "leave WaterLevel");
				return;
			}
			last = y;
		}
		Assert.Fail("the swimmer does not cross the surface");
	}

	// ---- the rules the jobs rest on ------------------------------------------------------------------------------

	[Fact]
	public void Scoring_ACoinCountsOnceUntilRestartAndTwiceUnderTheMultiplierWithItsTallies()
	{
		ToRun();
		// A second contact with the same coin adds nothing.
		Play.Do("touch CoinItem#1", "touch CoinItem#1");
		Assert.Equal(1, Managers.Game.GetScore_Value());
		Play.Do("touch MultiplierItem", "touch ShieldItem", "touch CoinItem#2");
		// Under the multiplier, coin #2 adds 2, giving a score of 3. The tallies count points, not
		// coins, so the multiplier and shield tallies are 2 each.
		Assert.Equal(3, Managers.Game.GetScore_Value());
		Assert.Equal(3, Managers.Game.GetScore_Coins());
		Assert.Equal(2, Managers.Game.GetScore_CoinsUsingMultiplier());
		Assert.Equal(2, Managers.Game.GetScore_CoinsUsingShield());
		Assert.Equal(0, Managers.Game.GetScore_CoinsUsingBoost());
		Assert.Contains("text \"3\"", Play.Show());

		// The restart clears the tallies and makes coin #1 collectable again.
		GameEventManager.TriggerRestart();
		Play.RunUntil(() => Managers.Game.State == GameManager.GameState.Run, 5);
		Play.Do("touch CoinItem#1");
		Assert.Equal(1, Managers.Game.GetScore_Value());
		Assert.Equal(0, Managers.Game.GetScore_CoinsUsingMultiplier());
	}

	[Fact]
	public void Health_StaysWithin0And100_AndNoHealthEndsTheGame()
	{
		ToRun();
		Play.Do("touch HealthItem");
		// At 100, a health item stays at 100, and the HUD shows the clamped value.
		Assert.Equal(100, Managers.Game.GetHealthValue());
		Assert.Contains("text \"100\"", Play.Show());      // the HUD too: told after the clamp
		Play.Do("touch MineItem");
		Assert.Equal(50, Managers.Game.GetHealthValue());

		// From 50 health, a bullet hit leaves 0, and the game is over within 1 s.
		Managers.Game.BulletHit();
		Play.Do("run 1");
		Assert.Equal(0, Managers.Game.GetHealthValue());
		Assert.Equal(GameManager.GameState.GameOver, Managers.Game.State);
		Assert.Contains("screen: Game / Failed", Play.Show());
	}

	[Fact]
	public void Clock_WarnsBelow5_ACheckpointReArmsTheWarning_PauseFreezesIt_AndGameOverAt0()
	{
		int warnings = 0;
		ToRun();
		GameEventManager.TimeOut += () => warnings++;
		// After 24.8 s about 5.2 s are left, so there is no warning yet. After 0.4 s more, 4.8 s
		// are left and the first warning comes.
		Play.Do("run 24.8");
		Assert.Equal(0, warnings);
		Play.Do("run 0.4");
		Assert.Equal(1, warnings);
		Assert.Contains("TIME UP", Play.Show());

		Play.TapLine("button pause @");
		float paused = Managers.Game.GetTimeLeft();
		Play.Do("run 3");
		Assert.Equal(paused, Managers.Game.GetTimeLeft());
		Play.TapLine("button pause @");
		Play.Do("run 0.1");
		Assert.True(Managers.Game.GetTimeLeft() < paused);
		// Resuming from the pause while under 5 s raises the warning a second time.
		Assert.Equal(2, warnings);                            // a pause re-arms the warning

		Play.Do("touch CheckpointItem1");
		Assert.True(Managers.Game.GetTimeLeft() > 5f);
		// The checkpoint's 2 s lifts the clock above 5, so falling back below 5 raises a third
		// warning.
		Play.RunUntil(() => warnings == 3, 2);                     // so does a checkpoint that lifts the clock above 5 s

		Play.RunUntil(() => Managers.Game.State == GameManager.GameState.GameOver, 6);
		Assert.True(Managers.Game.GetTimeLeft() < 0f);
		// Running out to below 0 gives game over with no further warning.
		Assert.Equal(3, warnings);
		Assert.Contains("screen: Game / Failed", Play.Show());
	}

	// Rank: score + 2 x whole seconds left must pass the stage's ratings (10, 35, 60); a record must beat the saved score.
	[Fact]
	public void RankSystem_RanksScorePlusTimeAndSavesOnlyARecord()
	{
		ToRun();
		// 58 passes the ratings 10 and 35 but not 60, so the rank is 2.
		Play.Do("touch GoalItem");                          // 0 + 29 x 2 = 58
		Assert.Equal(2, Managers.Game.GetLevelRank());
		Assert.True(Managers.Game.IsNewScoreRecord());
		Play.Do("run 1");
		Assert.Equal(58, Managers.Settings.LoadLevelScore(0, 0));
		Assert.Equal(2, Managers.Settings.LoadLevelRank(0));

		ToRun(false);
		// 72 passes all three ratings, so the rank is 3, and it beats the saved 58.
		Play.Do("touch CheckpointItem1", "touch GoalItem");  // 10 + 31 x 2 = 72
		Assert.Equal(3, Managers.Game.GetLevelRank());
		Assert.True(Managers.Game.IsNewScoreRecord());
		Play.Do("run 1");
		Assert.Equal(72, Managers.Settings.LoadLevelScore(0, 0));

		ToRun(false);
		// After 10 s, 19 whole seconds remain, so the score is 38 and the rank 2. That is below
		// 72, so the saved score and the saved rank 3 both stay.
		Play.Do("run 10", "touch GoalItem");                // 0 + 19 x 2 = 38: not a record
		Assert.Equal(2, Managers.Game.GetLevelRank());
		Assert.False(Managers.Game.IsNewScoreRecord());
		Play.Do("run 1");
		Assert.Equal(72, Managers.Settings.LoadLevelScore(0, 0));
		Assert.Equal(3, Managers.Settings.LoadLevelRank(0));
	}

	[Fact]
	public void Abilities_ARepeatRestartsTheTimer_BoostsShareTheSpeed_AndShapeshiftEndsRestoringTheSwimmer()
	{
		ToRun();
		Play.Do("touch MultiplierItem", "run 10");
		// A repeat while the multiplier is active adds no second component, and its timer counts
		// from the repeat: the multiplier is still on 10 s later but gone 15.5 s later.
		Managers.Game.PlayerAbilities.ActivateMultiplier();
		Assert.Single(Abilities);
		Play.Do("run 10");
		Assert.True(Active(PlayerAbility.Abilities.Multiplier));
		Play.Do("run 5.5");
		Assert.False(Active(PlayerAbility.Abilities.Multiplier));

		GameEventManager.TriggerRestart();
		Play.RunUntil(() => Managers.Game.State == GameManager.GameState.Run, 5);
		Play.Do("touch BoosterItem");
		// Leaving the booster pickup does not end the timed boost that ActivateBooster started, so
		// the modifier stays 2 until the 15 s have run.
		Managers.Game.PlayerAbilities.ActivateBooster();
		Play.Do("leave BoosterItem");
		Assert.Equal(2f, Managers.Game.PlayerMovement.boostSpeedModifier);   // the timed boost still runs
		Play.Do("run 15");
		Assert.False(Active(PlayerAbility.Abilities.Boost));
		Assert.Equal(1f, Managers.Game.PlayerMovement.boostSpeedModifier);

		GameEventManager.TriggerRestart();
		Play.RunUntil(() => Managers.Game.State == GameManager.GameState.Run, 5);
		float walkSpeed = Managers.Game.PlayerMovement.walkSpeed;
		// The ShapeShiftItem is given a new prefab with a Fin child. After the touch the swimmer
		// carries _SHAPESHIFT/Fin, and after 20.1 s that child is gone, _MAIN_CHAR is active and
		// walkSpeed is back to its old value.
		GameObject form = Host.NewPrefab("Form");                       // the pickup's own form is the one taken
		Host.NewPrefab("Fin").transform.parent = form.transform;
		UnityEngine.Object.FindObjectOfType<ShapeShiftItem>().prefab = form;
		Play.Do("touch ShapeshifterItem");
		Assert.NotNull(Managers.Game.Player.transform.FindChild("_SHAPESHIFT/Fin"));
		Assert.NotEqual(walkSpeed, Managers.Game.PlayerMovement.walkSpeed);
		Play.Do("run 20.1");
		Assert.Equal(walkSpeed, Managers.Game.PlayerMovement.walkSpeed);
		Assert.Null(Managers.Game.Player.transform.FindChild("_SHAPESHIFT"));
		Assert.True(Managers.Game.Player.transform.FindChild("_MAIN_CHAR").gameObject.activeSelf);
	}
}
