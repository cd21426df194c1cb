// Host program: does Unity's part for the game's scripts. It registers the scenes and prefabs, starts scene 0,
// then runs typed commands from standard input (run, tap, drag, type, touch, leave, relaunch, show, quit).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

public static class GameHost
{
	const string Usage = "commands: run SECONDS | tap X Y | drag X1 Y1 X2 Y2 | type TEXT | touch NAME[#N] | leave NAME[#N] | relaunch | show | quit";

	// Objects the player has touched, so a repeated "touch NAME" reaches the next one of that name.
	static readonly List<GameObject> touched = new List<GameObject>();

	/// <summary>Starts the game as a launch of the app does: scenes and prefabs registered, scene 0 loaded.</summary>
	public static void Boot()
	{
		Host.Reset();
		ClearGameStaticEvents();
		touched.Clear();
		HostScenes.Register();
		HostPrefabs.Register();
		Host.Start();
	}

	/// <summary>Runs one typed command and returns what it prints (the game's log lines included).</summary>
	public static string Execute(string commandLine)
	{
		string line = (commandLine ?? "").Trim();
		int space = line.IndexOf(' ');
		string cmd = (space < 0 ? line : line.Substring(0, space)).ToLowerInvariant();
		string rest = space < 0 ? "" : line.Substring(space + 1).Trim();

		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try
		{
			switch (cmd)
			{
				case "run": Host.RunSeconds(Numbers(rest, 1)[0]); break;
				case "tap": { float[] n = Numbers(rest, 2); Host.Tap(n[0], n[1]); } break;
				case "drag": { float[] n = Numbers(rest, 4); Host.Drag(n[0], n[1], n[2], n[3]); } break;
				case "type": Host.Type(rest); Host.RunFrames(1); break;
				case "touch": Contact(rest, true); break;
				case "leave": Contact(rest, false); break;
				case "relaunch": Boot(); break;
				case "show": output.WriteLine(Show()); break;
				case "quit": case "": break;
				default: output.WriteLine("unknown command '" + cmd + "'; " + Usage); break;
			}
		}
		catch (FormatException e) { output.WriteLine(e.Message + "; " + Usage); }
		finally { Console.SetOut(console); }
		return output.ToString().TrimEnd();
	}

	public static void Main()
	{
		Boot();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string command = line.Trim();
			if (command.Length == 0) continue;
			if (command.StartsWith("#")) { Console.WriteLine(command); continue; }
			Console.WriteLine("> " + command);
			string result = Execute(command);
			if (result.Length > 0) Console.WriteLine(result);
			if (command.ToLowerInvariant() == "quit") break;
		}
	}

	// Host.Show's lines, after the scene's line the game's current screen (and in a game, the game screen).
	static string Show()
	{
		string shown = Host.Show();
		if (Managers.Screen == null) return shown;
		string screen = "screen: " + Managers.Screen.currentScreen;
		if (Managers.Screen.currentScreen == ScreenManager.Screens.Game && Managers.Screen.GameScreen != null)
			screen += " / " + Managers.Screen.GameScreen.GameScreen;
		int firstLine = shown.IndexOf('\n');
		return (firstLine < 0 ? shown + "\n" + screen : shown.Substring(0, firstLine + 1) + screen + shown.Substring(firstLine)) + LevelLines() + EnemyLines() + GoalLines();
	}

	// While the goal panel shows: its 3D stars that are lit and the new-record stamp.
	static string GoalLines()
	{
		GameObject goal = GameObject.Find("Managers/Main Camera/GUI/PANEL_GOAL");
		if (goal == null) return "";
		Transform stars = goal.transform.FindChild("stars");
		int lit = 0;
		for (int i = 0; i < stars.childCount; i++)
			if (stars.GetChild(i).gameObject.activeSelf) lit++;
		return "\ngoal panel: " + lit + " star(s)" + (goal.transform.FindChild("NewRecordStamp").gameObject.activeSelf ? ", new record stamp" : "");
	}

	// In a level: the run as GameManager keeps it (and the time-up label), the player's place and pitch (degrees, nose up
	// positive), the camera's shake, the mine explosions, the level objects whose model is hidden and the emitting ones
	// (NAME#N as touch numbers them).
	static string LevelLines()
	{
		if (Managers.Game == null || Managers.Game.Player == null) return "";
		GameManager game = Managers.Game;
		List<string> abilities = new List<string>();
		foreach (PlayerAbility ability in game.transform.FindChild("PlayerAbilities").GetComponents<PlayerAbility>())
			if (ability.enabled) abilities.Add(ability.Type.ToString());
		GameObject timeUp = GameObject.Find("EVENT_INFO_LABELS/TTF TIME UP");
		Transform player = game.Player.transform;
		float pitch = player.eulerAngles.x > 180f ? 360f - player.eulerAngles.x : -player.eulerAngles.x;
		int explosions = 0;
		foreach (Transform t in (Transform[])UnityEngine.Object.FindObjectsOfType(typeof(Transform)))
			if (t.gameObject.name == "MineExplosion(Clone)") explosions++;
		List<string> hidden = new List<string>(), emitting = new List<string>();
		GameObject level = GameObject.Find("LevelContainer");
		Dictionary<string, int> numbers = new Dictionary<string, int>();
		for (int i = 0; level != null && i < level.transform.childCount; i++)
		{
			Transform item = level.transform.GetChild(i);
			string name = item.gameObject.name.Replace("(Clone)", "");
			numbers[name] = numbers.ContainsKey(name) ? numbers[name] + 1 : 1;
			Transform model = item.FindChild("Coin") ?? item.FindChild("Model") ?? item.FindChild("Mine") ?? item.FindChild("circles");
			if (model != null && !model.gameObject.activeSelf) hidden.Add(name + "#" + numbers[name]);
			foreach (ParticleEmitter emitter in item.GetComponentsInChildren<ParticleEmitter>())
				if (emitter.emit) { emitting.Add(name + "#" + numbers[name]); break; }
		}
		return string.Format(CultureInfo.InvariantCulture,
			"\ngame: {0} time {1:0.0}{2} score {3} health {4} abilities [{5}]\nplayer: {6} at ({7:0.00}, {8:0.00}, {9:0.00}) pitch {10:0.0}{11}{12}" +
			"\nlevel: {13} objects; hidden [{14}]; emitting [{15}]",
			game.State, game.GetTimeLeft(), timeUp != null && timeUp.activeInHierarchy ? " TIME UP" : "", game.GetScore_Value(),
			game.GetHealthValue(), string.Join(" ", abilities), game.Player.name, player.position.x, player.position.y,
			player.position.z, pitch, Camera.main != null && Camera.main.GetComponent<iTween>() != null ? " camera shaking" : "",
			explosions > 0 ? " explosions " + explosions : "", level == null ? 0 : level.transform.childCount,
			string.Join(" ", hidden), string.Join(" ", emitting));
	}

	// In a level holding them: how many of the turret's pooled bullets are in flight, and each enemy fish's place, "killed"
	// once its skin is hidden.
	static string EnemyLines()
	{
		string lines = "";
		Bullet[] bullets = (Bullet[])UnityEngine.Object.FindObjectsOfType(typeof(Bullet));
		if (bullets.Length > 0)
			lines += "\nturret: " + Array.FindAll(bullets, b => b.enabledFlag).Length + " of " + bullets.Length + " bullets fired";
		foreach (Runner_EnemyAI_Fish fish in (Runner_EnemyAI_Fish[])UnityEngine.Object.FindObjectsOfType(typeof(Runner_EnemyAI_Fish)))
			lines += string.Format(CultureInfo.InvariantCulture, "\nfish: {0} at ({1:0.00}, {2:0.00}, {3:0.00}){4}", fish.name,
				fish.transform.position.x, fish.transform.position.y, fish.transform.position.z,
				fish.transform.GetChild(0).gameObject.activeSelf ? "" : " killed");
		return lines;
	}

	static float[] Numbers(string text, int count)
	{
		string[] parts = text.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (parts.Length != count) throw new FormatException("expected " + count + " number(s)");
		float[] values = new float[count];
		for (int i = 0; i < count; i++)
			if (!float.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out values[i]))
				throw new FormatException("not a number: '" + parts[i] + "'");
		return values;
	}

	// The host's stand-in for physics: the player's collider enters (or leaves) the named object's trigger. Both sides get
	// the message, as in Unity. On entering, the player is first placed at the object, where such a contact happens, but
	// for the water surface, which spans the level: the player crosses it where it is.
	static void Contact(string name, bool enter)
	{
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		if (player == null) { Console.WriteLine("no player (no active object tagged Player)"); return; }
		int number;
		GameObject target = FindByName(name, enter, out number);
		if (target == null) { Console.WriteLine("no active object named '" + name + "'"); return; }

		string message = enter ? "OnTriggerEnter" : "OnTriggerExit";
		if (enter)
		{
			if (target.tag != "WaterLevel") player.transform.position = target.transform.position;
			if (!touched.Contains(target)) touched.Add(target);
		}
		Console.WriteLine("player " + (enter ? "touches " : "leaves ") + PathOf(target.transform) + " #" + number);
		target.SendMessage(message, player.collider, SendMessageOptions.DontRequireReceiver);
		if (player != null && target != null)
			player.SendMessage(message, target.collider, SendMessageOptions.DontRequireReceiver);
		Host.RunFrames(1);
	}

	// NAME is an object's name (a clone matches without "(Clone)"), or a path a/b; NAME#N picks the N-th such object in
	// scene order. Without #N, touch takes the first one not touched yet, and leave the one touched last.
	static GameObject FindByName(string name, bool preferUntouched, out int number)
	{
		number = 0;
		int hash = name.LastIndexOf('#');
		int index;
		if (hash > 0 && int.TryParse(name.Substring(hash + 1), out index)) name = name.Substring(0, hash).Trim();
		else index = 0;

		List<GameObject> matches = new List<GameObject>();
		if (name.Contains("/"))
		{
			GameObject found = GameObject.Find(name);
			if (found != null) matches.Add(found);
		}
		else
		{
			foreach (Transform t in (Transform[])UnityEngine.Object.FindObjectsOfType(typeof(Transform)))
				if (t.gameObject.name == name || t.gameObject.name == name + "(Clone)") matches.Add(t.gameObject);
		}
		if (matches.Count == 0 || index < 0 || index > matches.Count) return null;
		if (index == 0)
		{
			touched.RemoveAll(g => g == null);
			index = 1;
			if (preferUntouched)
			{
				for (int i = matches.Count; i >= 1; i--)
					if (!touched.Contains(matches[i - 1])) index = i;
			}
			else
			{
				for (int i = touched.Count - 1; i >= 0; i--)
					if (matches.Contains(touched[i])) { index = matches.IndexOf(touched[i]) + 1; break; }
			}
		}
		number = index;
		return matches[index - 1];
	}

	static string PathOf(Transform t)
	{
		return t.parent == null ? t.gameObject.name : PathOf(t.parent) + "/" + t.gameObject.name;
	}

	// A launch of the app starts with the game's static events empty; a second Boot in the same process does the same.
	static void ClearGameStaticEvents()
	{
		foreach (Type type in typeof(Managers).Assembly.GetTypes())
		{
			if (type.ContainsGenericParameters) continue;
			foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (typeof(Delegate).IsAssignableFrom(f.FieldType) && !f.IsLiteral && !f.IsInitOnly) f.SetValue(null, null);
		}
	}
}
