// Host program: the prefabs the level and the character screens load, under their Resources paths, each with only the
// children, tags, components and inspector values that its scripts read.
using System.Xml;
using UnityEngine;

static class HostPrefabs
{
	const string Serialized = "Levels_Serialized/SerializedPrefabs/";

	public static void Register()
	{
		GameObject shapeshiftModel = RegisterCharacters();

		Register("PlayerSpawnPoint", Tagged(Host.NewPrefab("PlayerSpawnPoint"), "PlayerSpawnPoint"));
		for (int world = 1; world <= 5; world++)
			Host.RegisterPrefab(Serialized + "World" + world + "/SeaFloor", Host.NewPrefab("SeaFloor"));

		// The water surface: Underwater reads its height by tag; WaterSplasher splashes where the player crosses it. It
		// spans any run: the 30 s clock, two checkpoints' 2 s each and a revive's 10 s at the boosted 270 units a second
		// reach z 11880 from the level's start at 0.
		GameObject water = Tagged(Host.NewPrefab("WaterLevel"), "WaterLevel");
		Trigger(water).size = new Vector3(1000f, 1f, 24000f);
		water.AddComponent<WaterSplasher>().Prefab = Host.NewPrefab("WaterSplash");
		Register("WaterLevel", water);

		// Coin: child 0 the spray, 1 the 2x spray, 2 the coin itself.
		GameObject coin = Tagged(Item("CoinItem"), "CoinItem");
		coin.AddComponent<CoinItem>();
		Child(coin, "CoinSpray", false).AddComponent<ParticleEmitter>();
		Child(coin, "CoinSpray2x", false).AddComponent<ParticleEmitter>();
		Child(coin, "Coin", true);
		Register("CoinItem", coin);

		Register("CheckpointItem1", Checkpoint("CheckpointItem1", false));
		Register("CheckpointItem2", Checkpoint("CheckpointItem2", false));
		Register("GoalItem", Checkpoint("GoalItem", true));

		GameObject mine = Item("MineItem");
		mine.AddComponent<MineItem>().Prefab = Host.NewPrefab("MineExplosion");
		Child(mine, "Mine", true);
		Register("MineItem", mine);

		GameObject gas = Item("GasItem");
		gas.AddComponent<GasItem>();
		Child(gas, "Bubbles3", true).AddComponent<ParticleEmitter>().emit = false;
		Register("GasItem", gas);

		GameObject booster = Item("BoosterItem");
		booster.AddComponent<Booster>();
		Register("BoosterItem", booster);

		// The turret fires its pooled bullets from gun1 and gun2. A bullet: child 0 its model, a trail, a rigidbody, a
		// trigger, and the debris it scatters on a hit.
		GameObject bullet = Item("Bullet");
		bullet.AddComponent<Rigidbody>();
		bullet.AddComponent<Bullet>().Prefab = Host.NewPrefab("BulletDebris");
		Child(bullet, "Model", true).AddComponent<TrailRenderer>();
		GameObject turret = Host.NewPrefab("GunItem");
		ShootingItem shooting = turret.AddComponent<ShootingItem>();
		shooting.bulletPrefab = bullet;
		shooting.gun1 = Child(turret, "Gun1", true).transform;
		shooting.gun1.localPosition = new Vector3(-1f, 0f, 0f);
		shooting.gun2 = Child(turret, "Gun2", true).transform;
		shooting.gun2.localPosition = new Vector3(1f, 0f, 0f);
		Register("GunItem", turret);

		// World 1's coral, with an enemy fish wandering by it: child 0 its skin, a sound for its kill, a trigger.
		GameObject coral = Host.NewPrefab("CoralItem");
		GameObject fish = Child(coral, "EnemyFish", true);
		Trigger(fish);
		fish.AddComponent<AudioSource>().clip = Resources.Load("Sounds/SFX/chars/piranha_sound1") as AudioClip;
		fish.AddComponent<Runner_EnemyAI_Fish>();
		Child(fish, "Skin", true);
		Host.RegisterPrefab(Serialized + "World1/CoralItem", coral);

		// One-per-run pickups: the script hides child 0, the pickup's model, when collected.
		Register("HealthItem", Pickup<HealthItem>("HealthItem"));
		Register("MagnetItem", Pickup<MagnetItem>("MagnetItem"));
		Register("MultiplierItem", Pickup<MultiplierItem>("MultiplierItem"));
		Register("RandomizerItem", Pickup<RandomizerItem>("RandomizerItem"));
		Register("ShieldItem", Pickup<ShieldItem>("ShieldItem"));
		GameObject shapeshifter = Pickup<ShapeShiftItem>("ShapeshifterItem");
		shapeshifter.GetComponent<ShapeShiftItem>().prefab = shapeshiftModel;
		Register("ShapeshifterItem", shapeshifter);

		// TutorialItemN opens tutorial N-1 (TutorialScreen's cases 0..16 show tutorial_msg1..17).
		for (int n = 1; n <= 17; n++)
		{
			GameObject tutorial = Item("TutorialItem" + n);
			tutorial.AddComponent<OpenTutorialItem>().tutorial_index = n - 1;
			Register("TutorialItem" + n, tutorial);
		}
	}

	// Each character's clean_model (shown in the changing room, and the shapeshift form) and player_model, at the paths
	// the character XML names. Returns the dolphin's clean model (id 3), which the level's shapeshift pickup gives.
	static GameObject RegisterCharacters()
	{
		TextAsset xml = Resources.Load("XML/GameCharacterProfiles") as TextAsset;
		XmlDocument doc = new XmlDocument();
		doc.LoadXml(xml.text);
		GameObject dolphin = null;
		foreach (XmlNode character in doc.GetElementsByTagName("character"))
		{
			string id = character["element_id"].InnerText.Trim();
			string cleanPath = character["clean_model"].InnerText.Trim();
			string playerPath = character["player_model"].InnerText.Trim();

			GameObject clean = Host.NewPrefab(Name(cleanPath));
			Child(clean, "Body", true).AddComponent<CapsuleCollider>();
			Host.RegisterPrefab(cleanPath, clean);
			if (id == "3") dolphin = clean;

			// AdvancedMovement brings the CharacterController, the player's collider. Its inspector speed: at the run screen's
			// 0.135 that is 135 units (13.5 m) a second, so a jump out of the water carries about 6 m (the shapeshift forms
			// swap in 255 to 435).
			GameObject player = Tagged(Host.NewPrefab(Name(playerPath)), "Player");
			player.AddComponent<AdvancedMovement>().walkSpeed = 1000f;
			Child(player, "CameraTarget", true);
			Child(player, "SHIELD", false);
			Child(player, "MAGNET", false).AddComponent<MagnetPlayerItem>();
			Child(player, "_MAIN_CHAR", true);
			Host.RegisterPrefab(playerPath, player);
		}
		return dolphin;
	}

	// A checkpoint ring, or the goal: children CoinSpray, circles (0 = the lit ring, 1 = the plain ring) and score_bonus.
	static GameObject Checkpoint(string name, bool isGoal)
	{
		GameObject go = Item(name);
		CheckPoint checkpoint = go.AddComponent<CheckPoint>();
		checkpoint.isGoal = isGoal;
		checkpoint.rotationVelocity = new Vector3(0f, 0f, 30f);
		checkpoint.spin_fx_duration = 2;
		if (!isGoal) Child(go, "CoinSpray", false).AddComponent<ParticleEmitter>();
		GameObject circles = Child(go, "circles", true);
		Child(circles, "circle_lit", false).AddComponent<MeshRenderer>();
		Child(circles, "circle", true).AddComponent<MeshRenderer>();
		Child(go, "score_bonus", false);
		return go;
	}

	static GameObject Pickup<T>(string name) where T : MonoBehaviour
	{
		GameObject go = Item(name);
		go.AddComponent<T>();
		Child(go, "Model", true);
		return go;
	}

	// A level object with a trigger collider.
	static GameObject Item(string name)
	{
		GameObject go = Host.NewPrefab(name);
		Trigger(go);
		return go;
	}

	static BoxCollider Trigger(GameObject go)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.isTrigger = true;
		return box;
	}

	static GameObject Tagged(GameObject go, string tag)
	{
		go.tag = tag;
		return go;
	}

	static GameObject Child(GameObject parent, string name, bool active)
	{
		GameObject go = Host.NewPrefab(name);
		go.transform.parent = parent.transform;
		go.SetActive(active);
		return go;
	}

	static void Register(string type, GameObject prefab)
	{
		Host.RegisterPrefab(Serialized + type, prefab);
	}

	static string Name(string path)
	{
		return path.Substring(path.LastIndexOf('/') + 1);
	}
}
