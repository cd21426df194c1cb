// The scripts that the level's objects and the main camera carry (Underwater, GameCamera, WaterSplasher, MagnetPlayerItem,
// the turret's ShootingItem and Bullet, Runner_EnemyAI_Fish), run where the host puts them, and PortalItem, which no scene
// carries, put on an object by its test as a scene would.
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelObjectTests
{
	[Fact]
	public void UnderwaterFogAndBackgroundFollowTheCameraDepthAgainstTheWaterLevel()
	{
		RenderSettings.fog = false;
		StartRun(1);
		GameObject camera = GameObject.FindGameObjectWithTag("MainCamera");
		Assert.True(camera.transform.position.y < GameObject.FindGameObjectWithTag("WaterLevel").transform.position.y);
		Assert.Equal(GameObject.FindGameObjectWithTag("WaterLevel").transform.position.y, Underwater.underwaterLevel);
		Assert.True(RenderSettings.fog);
		Assert.Equal(new Color(0.1f, 0.3f, 0.4f, 0.1f), camera.camera.backgroundColor);
		Assert.Equal(0.0096f, RenderSettings.fogDensity, 4);

		// The swimmer (and the camera after it) above the surface: the next depth check clears the fog.
		Player().transform.position = new Vector3(0f, 10f, 20f);
		Play.Do("run 0.3");
		Assert.True(camera.transform.position.y > Underwater.underwaterLevel);
		Assert.False(RenderSettings.fog);
		Assert.Equal(camera.GetComponent<Underwater>().fogDensity, RenderSettings.fogDensity);
	}

	[Fact]
	public void GameCameraFollowsTheCameraTargetFromTheSideAndAMineShakesIt()
	{
		StartRun(1);
		Transform camera = GameObject.FindGameObjectWithTag("MainCamera").transform;
		Transform target = Player().transform.Find("CameraTarget");
		Assert.Equal(target.position + new Vector3(16f, 2f, 4f), camera.position);
		Quaternion look = camera.rotation;

		Play.Do("touch MineItem");
		Play.Do("run 0.5");
		Assert.Equal(target.position + new Vector3(16f, 2f, 4f), camera.position);
		Assert.True(Differ(look, camera.rotation), "the mine shakes the camera");
		Play.Do("run 2");
		Assert.Equal(target.position + new Vector3(16f, 2f, 4f), camera.position);
		Assert.False(Differ(look, camera.rotation), "the shake ends");
	}

	// The camera outlives the level: in the next game from the menu, a mine shakes it again and the fog follows again.
	[Fact]
	public void TheCameraScriptsWorkAgainInTheNextGame()
	{
		StartRun(1);
		Play.TapLine("button pause @", 1);
		Play.TapLine("button \"\" [InGameMenuBtn]", 8);
		PlayStage(1);
		Transform camera = GameObject.FindGameObjectWithTag("MainCamera").transform;
		Quaternion look = camera.rotation;
		Play.Do("touch MineItem", "run 0.5");
		Assert.True(Differ(look, camera.rotation), "the mine shakes the camera");

		RenderSettings.fog = true;
		Player().transform.position = new Vector3(0f, 10f, 20f);
		Play.Do("run 0.3");
		Assert.False(RenderSettings.fog);
	}

	[Fact]
	public void CrossingTheSurfaceSplashesDropsTheShieldAndStartsTheJumpOutOfWater()
	{
		StartRun(1);
		Play.Do("touch ShieldItem");
		Assert.True(Managers.Game.PlayerAbilities.IsAbilityActive(PlayerAbility.Abilities.Shield));

		// Another object than the player entering the surface makes no splash.
		GameObject water = GameObject.FindGameObjectWithTag("WaterLevel");
		water.SendMessage("OnTriggerEnter", GameObject.FindGameObjectWithTag("CoinItem").collider);
		Assert.Empty(Splashes());

		Player().transform.position = new Vector3(0f, water.transform.position.y, 20f);   // the swimmer at the surface
		string shown = Play.Do("touch WaterLevel", "show");
		Assert.NotEmpty(Splashes());
		Assert.All(Splashes(), s => Assert.Equal(water.transform.position.y, s.transform.position.y));
		Assert.False(Managers.Game.PlayerAbilities.IsAbilityActive(PlayerAbility.Abilities.Shield));
		Assert.Matches("text \"[0-9.]+m\"", shown);   // the jump-out-of-water distance label
	}

	[Fact]
	public void TheMagnetPullsAndCollectsTheCoinsWithinReach()
	{
		StartRun(1);
		CoinItem[] coins = Object.FindObjectsOfType<CoinItem>();
		CoinItem far = coins.OrderBy(c => c.transform.position.z).Last();   // z 99, far from the magnet at z 48
		Vector3 farPosition = far.transform.position;
		CoinItem[] near = coins.Where(c => Mathf.Abs(c.transform.position.z - 48f) < 9f).ToArray();

		Play.Do("touch MagnetItem", "run 0.1");
		Assert.True(Player().transform.Find("MAGNET").gameObject.activeSelf);
		Assert.NotEmpty(near);
		Assert.All(near, c => Assert.True(c.collected));
		Assert.True(Managers.Game.GetScore_Value() >= near.Length);
		Assert.False(far.collected);
		Assert.Equal(farPosition, far.transform.position);
	}

	[Fact]
	public void APortalSpinsPlaysItsSoundAndReportsItsIdOnceAnEntry()
	{
		Play.FreshBoot();
		GameObject go = new GameObject("Portal");
		go.AddComponent<BoxCollider>().isTrigger = true;
		go.AddComponent<AudioSource>().clip = Resources.Load("Sounds/SFX/mysplashes_1") as AudioClip;
		PortalItem portal = go.AddComponent<PortalItem>();
		portal.rotationVelocity = new Vector3(0f, 0f, 10f);
		portal.portal_id = 3;
		portal.spin_fx_duration = 1;
		Collider visitor = new GameObject("Visitor").AddComponent<BoxCollider>();
		System.Collections.Generic.List<int> reported = new System.Collections.Generic.List<int>();
		GameEventManager.PortalItemCollected += reported.Add;

		Play.Do("run 1");
		Assert.Equal(10f, go.transform.eulerAngles.z, 1);
		Assert.False(go.audio.isPlaying);

		go.SendMessage("OnTriggerEnter", visitor);
		go.SendMessage("OnTriggerEnter", visitor);   // a second entry while it spins fast reports nothing
		Assert.Equal(new[] { 3 }, reported);
		Assert.True(go.audio.isPlaying);
		float before = go.transform.eulerAngles.z;
		Play.Do("run 0.1");
		Assert.Equal((before + 100f) % 360f, go.transform.eulerAngles.z, 1);

		Play.Do("run 1.5");   // the fast spin is over: a new entry reports again
		go.SendMessage("OnTriggerEnter", visitor);
		Assert.Equal(new[] { 3, 3 }, reported);
		GameEventManager.PortalItemCollected -= reported.Add;
	}

	[Fact]
	public void APortalEntrySendsThePlayerToTheNextPortalsSpawnPoint()
	{
		StartRun(1);
		Managers.Game.portals = new System.Collections.Generic.List<GameObject>();
		for (int i = 0; i < 2; i++)
		{
			GameObject go = new GameObject("Portal" + i);
			go.AddComponent<AudioSource>();
			go.AddComponent<PortalItem>().portal_id = i;
			go.transform.position = new Vector3(0f, -5f, 300f * (i + 1));
			GameObject spawn = new GameObject("SpawnPoint");
			spawn.transform.parent = go.transform;
			spawn.transform.localPosition = new Vector3(0f, 0f, 20f);
			Managers.Game.portals.Add(go);
		}
		Managers.Game.portals[0].SendMessage("OnTriggerEnter", Player().collider);
		Assert.Equal(new Vector3(0f, -5f, 620f), Player().transform.position);
	}

	[Fact]
	public void TheTurretFiresItsPooledBulletsAShieldTakesOneHitAndABulletHitCosts100Health()
	{
		StartRun(2);
		ShootingItem turret = Object.FindObjectOfType<ShootingItem>();
		Bullet[] bullets = Object.FindObjectsOfType<Bullet>();
		Assert.Equal(turret.AmmoPerClip, bullets.Length);
		Assert.All(bullets.Where(b => !b.enabledFlag), b => Assert.Equal(ShootingItem.stackPosition, b.transform.position));

		// The first shot 3.95 s after the level's load, then one each 0.95 s, from the pool in turn, along the turret's aim.
		int firedBefore = bullets.Count(b => b.enabledFlag);
		Play.Do("run 1");
		Bullet[] fired = bullets.Where(b => b.enabledFlag).ToArray();
		Assert.Equal(firedBefore + 1, fired.Length);
		for (int i = 0; i < fired.Length; i++)   // the guns take turns, gun2 first
			Assert.Equal((i % 2 == 0 ? turret.gun2 : turret.gun1).position, fired[i].transform.position);
		Assert.All(fired, b => Assert.Equal(turret.transform.forward * turret.Force, b.rigidbody.velocity));

		// A parked bullet hurts nobody; a shield takes a fired one's hit, and that bullet's second contact counts
		// nothing; the next costs 100 health, so the run is over.
		bullets.First(b => !b.enabledFlag).SendMessage("OnTriggerEnter", Player().collider);
		Play.Do("touch ShieldItem", Touch(fired[0]), Touch(fired[0]));
		Assert.Equal(100, Managers.Game.GetHealthValue());
		Assert.False(Managers.Game.PlayerAbilities.IsAbilityActive(PlayerAbility.Abilities.Shield));
		Assert.False(Player().transform.FindChild("SHIELD").gameObject.activeSelf);
		Play.Do(Touch(fired[1]));
		Assert.Equal(0, Managers.Game.GetHealthValue());
		Assert.False(fired[1].enabledFlag);
		Assert.Contains("screen: Game / Failed", Play.Do("run 1", "show"));
	}

	[Fact]
	public void AnEnemyFishWandersAndThePlayersContactKillsIt()
	{
		StartRun(2);
		Runner_EnemyAI_Fish fish = Object.FindObjectOfType<Runner_EnemyAI_Fish>();
		Vector3 start = fish.transform.position;
		float path = 0f;
		for (int i = 0; i < 50; i++)
		{
			Vector3 before = fish.transform.position;
			Host.RunFrames(1);
			path += Vector3.Distance(before, fish.transform.position);
		}
		Assert.True(Vector3.Distance(start, fish.transform.position) > 3f, "the fish wanders");
		Assert.Equal(fish.moveSpeed, path, 1);   // once a frame, at its own speed

		// A bullet's contact is no kill; the player's is: the skin hides and the kill sound plays.
		Bullet bullet = Object.FindObjectOfType<Bullet>();
		fish.SendMessage("OnTriggerEnter", bullet.collider);
		Assert.True(fish.transform.GetChild(0).gameObject.activeSelf);
		int kills = 0;
		GameEventManager.GameEvent counter = () => kills++;
		GameEventManager.Kill += counter;
		Play.Do("touch EnemyFish");
		GameEventManager.Kill -= counter;
		Assert.Equal(1, kills);
		Assert.False(fish.transform.GetChild(0).gameObject.activeSelf);
		Assert.True(fish.audio.isPlaying);
	}

	// ---- helpers ----

	// A launch with the first `stage` stages of world 1 open, Play through the character and stage screens onto the last
	// open one, and the run started once the intro is over.
	static void StartRun(int stage)
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("Stage Index", stage - 1);
		Play.Boot();
		PlayStage(stage);
	}

	// From the main menu: Play, the swimmer's Play and the stage's Play, then the run once the intro is over.
	static void PlayStage(int stage)
	{
		Play.TapLine("button play @", 1);
		Play.TapLine("button play @", 2);
		Assert.Contains("text \"Level 1-" + stage + "\"", Play.Show());
		Play.TapLine("button play @");
		for (int i = 0; i < 40 && Managers.Game.State != GameManager.GameState.Run; i++) Play.Do("run 0.25");
		Assert.Equal(GameManager.GameState.Run, Managers.Game.State);
	}

	static GameObject Player()
	{
		return GameObject.FindGameObjectWithTag("Player");
	}

	// The host's touch command for this very object (NAME#N in scene order).
	static string Touch(Component c)
	{
		Transform[] same = ((Transform[])Object.FindObjectsOfType(typeof(Transform))).Where(t => t.gameObject.name == c.gameObject.name).ToArray();
		return "touch " + c.gameObject.name.Replace("(Clone)", "") + "#" + (System.Array.IndexOf(same, c.transform) + 1);
	}

	static bool Differ(Quaternion a, Quaternion b)
	{
		return Mathf.Abs(a.x - b.x) + Mathf.Abs(a.y - b.y) + Mathf.Abs(a.z - b.z) + Mathf.Abs(a.w - b.w) > 0.0001f;
	}

	static GameObject[] Splashes()
	{
		return ((Transform[])Object.FindObjectsOfType(typeof(Transform))).Where(t => t.gameObject.name == "WaterSplash(Clone)").Select(t => t.gameObject).ToArray();
	}
}
