// Issue 9, part A: the scripts that scenes and prefabs carry (LogIn, LevelLoader, effects, blinkers, Fluvio examples).
// Each test puts its script on an object as a scene would: the object is built inactive, its inspector fields are set,
// then it is activated, so Awake sees them; then frames run through the engine stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using JsonFx.Json;
using ThinksquirrelSoftware.Fluvio.Emitters;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test resets Host, builds a scene or prefab script's object inactive, sets its fields,
/// activates it, then steps Host.RunFrames or RunSeconds and checks what the script changed. Input
/// goes through Host as well: taps at points found from Host.Show's lines, Type for keyboard text,
/// and Log for printed lines, which NoExceptions scans. Tests that raise GameEventManager events or
/// read Managers.Game start with Play.FreshBoot instead. Changes turns a value sampled each frame
/// into its run of distinct values, at 50 samples a second.
/// </summary>
public class SceneComponentTests
{
	// ---- helpers ----

	static GameObject Inactive(string name)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		return go;
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		// The child is parented through transform.parent, so its position is kept in world space.
		go.transform.parent = parent.transform;
		return go;
	}

	// The centre of the first shown control line that starts with the given text ("button \"Log-In\"", "slider"), or
	// the point ACROSS of the way along it. Host.Show's lines: no game runs here.
	static Vector2 Centre(string lineStart, float across = 0.5f)
	{
		return Play.Centre(Play.LineIn(Host.Show(), lineStart), across);
	}

	static void Tap(Vector2 p) { Host.Tap(p.x, p.y); }

	/// <summary>
	/// Fails if any logged line starts with "Exception", which catches errors the engine only logs.
	/// </summary>
	static void NoExceptions() { Assert.DoesNotContain(Host.Log, l => l.StartsWith("Exception")); }

	// ---- LogIn ----

	[Fact]
	public void LogInRejectsAWrongNameAndLoadsScene2ForTheOwner()
	{
		Host.Reset();
		LogIn login = null;
		// Scenes are indexed in registration order: LogIn is 0 and Two is 2. Loading "Two" is the
		// sign of success.
		Host.RegisterScene("LogIn", () => login = new GameObject("LogIn").AddComponent<LogIn>());
		Host.RegisterScene("One", null);
		Host.RegisterScene("Two", null);
		Host.Start();
		Host.RunFrames(1);

		// Text is typed into the focused field, here the name field. A failed log-in logs the
		// message and leaves scene 0 loaded.
		Host.Type("nobody");
		Host.RunFrames(1);
		Tap(Centre("button \"Log-In\""));
		Assert.Contains("Username or Password was Incorrect", Host.Log);
		Assert.Equal(0, Application.loadedLevel);

		// the right name with a wrong password is refused too
		Tap(Centre("textarea \"nobody\""));
		Host.Type(login.GameOwner);
		Host.RunFrames(1);
		Host.Log.Clear();
		Tap(Centre("button \"Log-In\""));
		Assert.Contains("Username or Password was Incorrect", Host.Log);

		// The empty textarea is the password field.
		Tap(Centre("textarea \"\""));
		Host.Type(login.GameOwnerPassword);
		Host.RunFrames(1);
		Tap(Centre("button \"Log-In\""));
		Assert.Equal("Two", Application.loadedLevelName);
		NoExceptions();
	}

	// ---- LevelLoader ----

	[Fact]
	public void LevelLoaderSpawnsTheLevelsObjectsUnderOneWallsObject()
	{
		Host.Reset();
		// Registers one prefab per PrefabEnum name under "Prefabs/<name>", so every type a level
		// names can be instantiated.
		foreach (string type in Enum.GetNames(typeof(GameEnum.PrefabEnum)))
			Host.RegisterPrefab("Prefabs/" + type, Host.NewPrefab(type));
		TextAsset json = Resources.Load("Levels_Serialized/World1/_Level1") as TextAsset;
		GameObject go = Inactive("LevelLoader");
		go.AddComponent<LevelLoader>().LevelToLoad = json;
		go.SetActive(true);
		Host.RunFrames(1);

		// The same JSON read with JsonReader gives the expected list. Each spawn must become, in
		// order, one child of Walls named after its type plus "(Clone)", placed at GetVector3.
		List<SpawnType> spawns = JsonReader.Deserialize<LevelData>(json.text).ObjectsToSpawn;
		Transform walls = GameObject.Find("Walls").transform;
		Assert.Equal(spawns.Count, walls.childCount);
		for (int i = 0; i < spawns.Count; i++)
		{
			Transform piece = walls.GetChild(i);
			Assert.Equal(spawns[i].PrefabType + "(Clone)", piece.name);
			Assert.Equal(spawns[i].GetVector3(), piece.position);
		}
		NoExceptions();
	}

	// ---- effects ----

	[Fact]
	public void FadeInWaitsItsDelayAfterTheLoadThenFadesAndRemovesItself()
	{
		Host.Reset();
		FadeIn fade = null;
		Host.RegisterScene("First", null);
		// The fade object is built when the second scene loads.
		Host.RegisterScene("Faded", () =>
		{
			GameObject go = Inactive("Fade");
			fade = go.AddComponent<FadeIn>();
			fade.theTexture = new Texture2D(2, 2);
			fade.delayFlag = true;
			fade.delayTime = 1;
			go.SetActive(true);
		});
		Host.Start();
		// Three seconds spent in the first scene show that the 1 s delay is counted from the load,
		// not from start-up.
		Host.RunSeconds(3f);
		Application.LoadLevel(1);
		Host.RunFrames(1);

		Host.RunSeconds(0.5f);
		// 0.5 s after the load, still inside the delay.
		Assert.Equal(1f, GUI.color.a);             // still within the delay counted from the load
		Host.RunSeconds(0.75f);                     // 0.25 s into the fade: 0.9 -> 0 over 0.5 s
		Assert.InRange(GUI.color.a, 0.4f, 0.5f);
		// At 1.55 s the alpha has reached 0, yet the component still exists.
		Host.RunSeconds(0.3f);
		Assert.Equal(0f, GUI.color.a);
		Assert.True(fade != null);
		Host.RunSeconds(0.3f);                      // 1.8 s after the load: gone
		Assert.True(fade == null);
		NoExceptions();
	}

	[Fact]
	public void FlickeringLightWandersWithinItsRangeAndKeepsGoing()
	{
		Host.Reset();
		GameObject go = Inactive("Torch");
		Light light = go.AddComponent<Light>();
		light.range = 5f;
		go.AddComponent<FlickeringLight>().myLight = light;
		go.SetActive(true);

		List<float> ranges = new List<float>();
		// Samples the range once a frame for 500 frames; the last 50 are the 9 s mark and after.
		for (int i = 0; i < 500; i++) { Host.RunFrames(1); ranges.Add(light.range); }
		Assert.All(ranges, r => Assert.InRange(r, 3f, 6f));
		Assert.True(ranges.Max() - ranges.Min() > 1f);
		Assert.True(ranges.Skip(450).Distinct().Count() > 5);   // still changing after 9 s
		NoExceptions();
	}

	[Fact]
	public void LevelUpEffectPlaysItsSoundEmitsItsFiveEmittersInTurnAndGoes()
	{
		Host.Reset();
		GameObject go = Inactive("LevelUp");
		go.AddComponent<AudioSource>().clip = new AudioClip();
		ParticleEmitter[] emitters = Enumerable.Range(0, 5).Select(i => Child(go, "P" + i).AddComponent<ParticleEmitter>()).ToArray();
		foreach (ParticleEmitter e in emitters) e.minEmission = e.maxEmission = 1f;   // one particle a burst: the count is the turns
		go.AddComponent<LevelUpEffect>().particles = emitters;
		go.SetActive(true);
		Func<int[]> turns = () => emitters.Select(e => e.particleCount).ToArray();

		// After the first frame the sound plays and the first three emitters have each burst once.
		Host.RunFrames(1);
		Assert.True(go.audio.isPlaying);
		Assert.Equal(new[] { 1, 1, 1, 0, 0 }, turns());
		Host.RunSeconds(0.1f);
		Assert.Equal(new[] { 1, 1, 1, 1, 0 }, turns());
		Host.RunSeconds(0.5f);
		// By 0.6 s the fifth has burst, and the second has burst three times in all.
		Assert.Equal(new[] { 1, 3, 1, 1, 1 }, turns());
		Host.RunSeconds(1.5f);
		Assert.True(go != null);
		Host.RunSeconds(0.5f);                      // 2 s after the last burst
		Assert.True(go == null);
		NoExceptions();
	}

	[Fact]
	public void SpecialRenderingPutsItsMaterialsInQueue3001()
	{
		Host.Reset();
		Material[] materials = { new Material(), new Material() };
		GameObject go = Inactive("XRay");
		go.AddComponent<SpecialRendering>().materialsToRenderAtXRay = materials;
		go.SetActive(true);
		Host.RunFrames(1);
		// Every material in the array is expected in render queue 3001 after one frame.
		Assert.All(materials, m => Assert.Equal(3001, m.renderQueue));
	}

	// ---- blinkers and animators ----

	// A value sampled after every frame for that long, collapsed to its changes.
	static List<T> Changes<T>(Func<T> value, float seconds)
	{
		// Samples after each of round(seconds × 50) frames, so 0.9 s gives 45 samples. A value
		// equal to the previous one is not added again, so {true, false, true, false} means three
		// switches.
		List<T> seen = new List<T>();
		for (int i = 0; i < Mathf.RoundToInt(seconds * 50); i++)
		{
			Host.RunFrames(1);
			T v = value();
			if (seen.Count == 0 || !Equals(seen[seen.Count - 1], v)) seen.Add(v);
		}
		return seen;
	}

	[Fact]
	public void BlinkBlinksItsRendererUntilTheGamesEventsStopIt()
	{
		Play.FreshBoot();
		Host.Log.Clear();
		// Sets checkpoint_listener before activation, so Awake sees whether this blinker reacts to
		// checkpoints.
		Func<bool, Blink> place = listener =>
		{
			GameObject go = Inactive("Blinker");
			go.AddComponent<MeshRenderer>();
			go.AddComponent<Blink>().checkpoint_listener = listener;
			go.SetActive(true);
			return go.GetComponent<Blink>();
		};
		Blink blink = place(true), deaf = place(false);
		// Within 0.9 s the renderer switches three times.
		Assert.Equal(new[] { true, false, true, false }, Changes(() => blink.renderer.enabled, 0.9f));

		// A checkpoint deactivates only the listening blinker; a completed goal deactivates the
		// other one too.
		GameEventManager.TriggerCheckPoint(10);
		Assert.False(blink.gameObject.activeSelf);
		Assert.True(deaf.gameObject.activeSelf);    // not listening to checkpoints
		GameEventManager.TriggerGoalCompleted();
		Assert.False(deaf.gameObject.activeSelf);
		// While inactive its renderer never changes, so only one value is seen.
		Assert.Single(Changes(() => deaf.renderer.enabled, 1f));

		deaf.gameObject.SetActive(true);            // enabled again, it blinks again
		Assert.True(Changes(() => deaf.renderer.enabled, 1f).Count >= 4);
		NoExceptions();
	}

	[Fact]
	public void BlinkChildBlinksChild0UntilStopped()
	{
		Host.Reset();
		GameObject go = Inactive("Skin");
		GameObject skin = Child(go, "skin");
		BlinkChild blink = go.AddComponent<BlinkChild>();
		go.SetActive(true);

		// The child named "skin" is hidden and shown again within 2.5 s.
		Assert.Equal(new[] { true, false, true }, Changes(() => skin.activeSelf, 2.5f));
		blink.StopBlink();
		// StopBlink leaves the child hidden for the next 3 s while the parent stays active.
		Assert.False(skin.activeSelf);
		Assert.Equal(new[] { false }, Changes(() => skin.activeSelf, 3f));
		Assert.True(go.activeSelf);
		NoExceptions();
	}

	[Fact]
	public void SimpleBlinkBlinksAndFadesItsRendererUntilStopped()
	{
		Host.Reset();
		GameObject go = Inactive("Pearl");
		Renderer renderer = go.AddComponent<MeshRenderer>();
		SimpleBlink blink = go.AddComponent<SimpleBlink>();
		go.SetActive(true);

		List<float> alphas = new List<float>();
		// Records the alpha every frame while returning enabled, so one pass gives both the blink
		// pattern and the fade.
		List<bool> shown = Changes(() => { alphas.Add(renderer.material.color.a); return renderer.enabled; }, 0.9f);
		Assert.Equal(new[] { true, false, true, false }, shown);
		Assert.True(alphas.Min() < 0.8f);           // fading
		// The alpha after sample 25 rises above that at sample 20.
		Assert.True(alphas.Skip(25).Max() > alphas[20]); // reset while hidden

		blink.StopBlink();
		// StopBlink restores full alpha and deactivates the object.
		Assert.Equal(1f, renderer.material.color.a);
		Assert.False(go.activeSelf);
		NoExceptions();
	}

	[Fact]
	public void TextureSwapAnimatorFlipsThroughTheUnderwaterLoopFrames()
	{
		Host.Reset();
		GameObject go = Inactive("Screen");
		Renderer renderer = go.AddComponent<MeshRenderer>();
		go.AddComponent<TextureSwapAnimator>();
		go.SetActive(true);

		// 0.5 s is 25 samples. The texture goes through four loop frames and back to 00; only the
		// first five changes are checked.
		List<string> shown = Changes(() => renderer.material.mainTexture.name, 0.5f);
		Assert.Equal(new[] { "underwater_loop_00", "underwater_loop_01", "underwater_loop_02", "underwater_loop_03", "underwater_loop_00" },
			shown.Take(5));
		NoExceptions();
	}

	[Fact]
	public void CausticMovementSpinsItsTransformEachWayAtItsSpeed()
	{
		Host.Reset();
		Func<int, Transform> place = dir =>
		{
			GameObject go = Inactive("Caustic");
			caustic_movement spin = go.AddComponent<caustic_movement>();
			spin.myTransform = go.transform;
			spin.dir = dir;
			go.SetActive(true);
			return go.transform;
		};
		Transform forward = place(1), back = place(-1);
		Host.RunSeconds(0.5f);
		// +50° in 0.5 s is 100°/s. The reverse spin's -50° reads as 310°, because eulerAngles lie
		// in 0 to 360.
		Assert.InRange(forward.eulerAngles.y, 49f, 51f);
		Assert.InRange(back.eulerAngles.y, 309f, 311f);
	}

	[Fact]
	public void AnimatedProjectorCyclesItsFramesIntoTheProjectorsMaterial()
	{
		Host.Reset();
		Texture2D[] frames = Enumerable.Range(0, 3).Select(i => new Texture2D(2, 2) { name = "f" + i }).ToArray();
		GameObject go = Inactive("Caustics");
		AnimatedProjector animated = go.AddComponent<AnimatedProjector>();
		Projector projector = go.GetComponent<Projector>();
		projector.material = new Material();
		animated.frames = frames;
		animated.fps = 10f;
		go.SetActive(true);

		// At 10 fps each frame lasts 0.1 s, so 0.45 s shows f0, f1, f2, f0 and then f1 from 0.4 s.
		List<string> shown = Changes(() => projector.material.GetTexture("_ShadowTex").name, 0.45f);
		Assert.Equal(new[] { "f0", "f1", "f2", "f0", "f1" }, shown);
		NoExceptions();
	}

	[Fact]
	public void WaterSimpleSetsTheWaveValuesOnItsSharedMaterial()
	{
		Host.Reset();
		GameObject go = Inactive("Water");
		Material mat = new Material();
		go.AddComponent<MeshRenderer>().sharedMaterial = mat;
		go.AddComponent<WaterSimple>();
		go.SetActive(true);
		// A second WaterSimple has no renderer; NoExceptions at the end checks it logged no
		// exception.
		Inactive("Bare").AddComponent<WaterSimple>().gameObject.SetActive(true);   // no renderer: returns quietly
		Host.RunFrames(1);

		// Zero wave offset, an m00 of 1 on the first matrix, and a scale of 0.45 on both axes of
		// the second, to four decimals.
		Assert.Equal(Vector4.zero, mat.GetVector("_WaveOffset"));
		Assert.Equal(1f, mat.GetMatrix("_WaveMatrix").m00);
		Assert.Equal(0.45f, mat.GetMatrix("_WaveMatrix2").m00, 4);
		Assert.Equal(0.45f, mat.GetMatrix("_WaveMatrix2").m11, 4);
		NoExceptions();
	}

	[Fact]
	public void Force2DKeepsXFixed()
	{
		Host.Reset();
		GameObject go = Inactive("Body");
		go.transform.position = new Vector3(3f, 0f, 0f);
		go.AddComponent<Rigidbody>();
		go.AddComponent<Force2D>();
		go.SetActive(true);
		Host.RunFrames(1);
		// The object started at x 3. After a frame only y and z keep the new values, and x returns
		// to 3.
		go.transform.position = new Vector3(10f, 5f, 7f);
		Host.RunFrames(1);
		Assert.Equal(new Vector3(3f, 5f, 7f), go.transform.position);
	}

	[Fact]
	public void ProceduralSinItemsLaysItsCopiesOnASineCurveAndRebuildsOnACountChange()
	{
		Host.Reset();
		GameObject go = Inactive("Coins");
		ProceduralSinItems sin = go.AddComponent<ProceduralSinItems>();
		sin.objectPrefab = Host.NewPrefab("Coin");
		sin.applyRotation = true;
		// A copy already present under the object; after one frame there are exactly 11 children,
		// not 12.
		new GameObject("Coin(Clone)").transform.parent = go.transform;   // made earlier in the editor
		go.SetActive(true);
		Host.RunFrames(1);

		Assert.Equal(11, go.transform.childCount);
		for (int i = 0; i < 11; i++)
		{
			Vector3 p = go.transform.GetChild(i).localPosition;
			// z steps by 20. y = 8.81 sin(0.1z - 1.4z - 0.19) + 41.86, so at i = 0, y = 8.81
			// sin(-0.19) + 41.86 ≈ 40.20. Every y lies within 41.86 ± 8.81.
			float z = 20f * i;
			Assert.Equal(z, p.z, 3);
			Assert.Equal(8.81f * Mathf.Sin(0.1f * z - 1.4f * z - 0.19f) + 41.86f, p.y, 3);
			Assert.InRange(p.y, 33.04f, 50.68f);
		}
		// turned along the curve towards the point half an item on
		Transform first = go.transform.GetChild(0);
		// The point half the 20-unit spacing ahead, at z = 10 on the same curve; the first copy's
		// forward must point at it almost exactly.
		Vector3 ahead = new Vector3(0f, 8.81f * Mathf.Sin(-1.3f * 10f - 0.19f) + 41.86f, 10f);
		Assert.True(Vector3.Dot(first.localRotation * Vector3.forward, (ahead - first.localPosition).normalized) > 0.9999f);

		// Lowering numItems rebuilds the copies, leaving four children after one frame.
		sin.numItems = 4;
		Host.RunFrames(1);
		Assert.Equal(4, go.transform.childCount);
		NoExceptions();
	}

	[Fact]
	public void ParticleEmitterManagerFollowsGameStartGameOverAndBoost()
	{
		Play.FreshBoot();
		Host.Log.Clear();
		GameObject trail = Inactive("Trail");
		ParticleSystem bubbles = new GameObject("Bubbles").AddComponent<ParticleSystem>();
		bubbles.Play();                             // playing on awake, as in the scene
		ParticleSystem[] emitters = { trail.AddComponent<ParticleSystem>(), bubbles };
		GameObject go = Inactive("Emitters");
		go.AddComponent<ParticleEmitterManager>().emitters = emitters;
		go.SetActive(true);
		Host.RunFrames(1);
		// After the first frame the playing emitter has been stopped.
		Assert.False(bubbles.isPlaying);            // stopped until the game starts

		// GameStart activates the trail's object and plays the stopped bubbles.
		GameEventManager.TriggerGameStart();
		Assert.True(trail.activeSelf);
		Assert.True(bubbles.isPlaying);             // a stopped emitter plays again
		GameEventManager.TriggerBoost();
		// Boost gives the first emitter 100 particles and turns its looping off, while the bubbles
		// are cleared to none.
		Assert.Equal(100, emitters[0].particleCount);
		Assert.False(emitters[0].loop);
		Assert.Equal(0, bubbles.particleCount);

		bubbles.Play();
		GameEventManager.TriggerGameOver(false);    // outside a run the game over is dropped
		Assert.True(bubbles.isPlaying);
		// Only in the Run state does a game over stop the emitters.
		Managers.Game.SetState(GameManager.GameState.Run);
		GameEventManager.TriggerGameOver(false);
		Assert.False(bubbles.isPlaying);

		UnityEngine.Object.Destroy(go);                         // a destroyed manager drives its emitters no more
		Host.RunFrames(1);
		GameEventManager.TriggerGameStart();
		Assert.False(bubbles.isPlaying);
		NoExceptions();
	}

	// ---- Fluvio examples ----

	[Fact]
	public void FluvioVersionAndInstructionsSetTheirGuiText()
	{
		Host.Reset();
		GUIText version = new GameObject("Version").AddComponent<FluvioDisplayVersion>().guiText;
		GameObject go = Inactive("Instructions");
		GUIText instructions = go.AddComponent<GUIText>();
		go.AddComponent<FluvioInstructions>();
		go.SetActive(true);
		// The version text is "Fluvio v. " plus VersionInfo.version.
		Assert.Equal("Fluvio v. " + ThinksquirrelSoftware.Fluvio.VersionInfo.version, version.text);
		Assert.Equal("Tap - Pull fluid", instructions.text);
	}

	[Fact]
	public void FluvioParticleCountSliderSetsTheEmittersMaxParticles()
	{
		Host.Reset();
		FluidEmitter emitter = new GameObject("Fluid").AddComponent<FluidEmitter>();
		emitter.maxParticles = 400;
		GameObject go = Inactive("Slider");
		FluvioParticleCountSlider slider = go.AddComponent<FluvioParticleCountSlider>();
		slider.rect = new Rect(10f, 10f, 200f, 40f);
		slider.emitter = emitter;
		slider.max = 800f;
		go.SetActive(true);
		Host.RunFrames(1);
		Assert.Contains("label \"Max Particles: 400\"", Host.Show());

		// Three quarters along a slider whose max is 800 gives 600, which becomes maxParticles and
		// the shown label.
		Tap(Centre("slider", 0.75f));
		Assert.Equal(600, emitter.maxParticles);
		Assert.Contains("label \"Max Particles: 600\"", Host.Show());
		NoExceptions();
	}

	[Fact]
	public void FluvioImageEffectsDisableThemselvesWithoutASupportedShader()
	{
		Host.Reset();
		GameObject camera = Inactive("Camera");
		FluvioFisheye fisheye = camera.AddComponent<FluvioFisheye>();
		FluvioTwirlEffect twirl = camera.AddComponent<FluvioTwirlEffect>();
		twirl.shader = new Shader();
		GameObject other = Inactive("Camera2");
		FluvioTwirlEffect bare = other.AddComponent<FluvioTwirlEffect>();
		camera.SetActive(true);
		other.SetActive(true);
		Host.RunFrames(1);

		// The fisheye, which has no shader, and the twirl without one disable themselves; the
		// twirl given a Shader stays enabled.
		Assert.False(fisheye.enabled);
		Assert.False(bare.enabled);
		Assert.True(twirl.enabled);
		NoExceptions();
	}
}
