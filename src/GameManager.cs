using UnityEngine;
using System.Collections.Generic;
using System;
using JsonFx.Json;

[RequireComponent(typeof(PlayerAbilitiesManager))]
public class GameManager : MonoBehaviour {
	
	public enum GameState {
		Idle,
		Start,
		Run,
		Pause,
		GameOver,
		GameWin,
		Loading
	};
				
	///////////////////////////////
	// CONSTANTS
	public const bool AUTO_USE_COLLECTED_ITEMS = true;
	private const int START_BONUS_TIME = 30; //seconds
	private const int TIMEUP_WARNING_TIME = 5; //seconds
	private const int COIN_VALUE = 1;
	private const int MINE_DAMAGE_VALUE = 50;
	private const int GAS_DAMAGE_VALUE = 10;
	private const int BULLET_DAMAGE_VALUE = 100;
	
	private const int CHECKPOINT_BONUS_TIME = 2;
	private const int CHECKPOINT_BONUS_HEAL = 5;
	private const int CHECKPOINT_BONUS_ENERGY = 5;
	private const int DEFAULT_BONUS_HEAL = 35;
	private const int DEFAULT_REVIVE_HEAL = 100;
			
	private const int DEFAULT_BONUS_ENERGY = 35;
	
	///////////////////////////////
	// OTHERS
	private bool blood_enabled;
	
	///////////////////////////////
	// PLAYER
	private GameObject playerGameObj;
	private AdvancedMovement playerMovementScript;
	
	public GameObject Player {
		get {
			return this.playerGameObj;	
		}
	}
	
	public AdvancedMovement PlayerMovement {
		get {
			return this.playerMovementScript;	
		}
	}
		
	///////////////////////////////
	// MANAGER
	private GameState previousState;
	private GameState currentState;
	public GameState State {
		get {
			return currentState;
		}
	}
	
	public void SetState(GameState newState)
	{
		previousState = currentState;
		currentState = newState;
	}
	
	
	
	//////////////////////////////
	// RANK SYSTEM
	private RankSystem rankSystem;
	
	public int GetLevelRank() {
		return rankSystem.GetLevelRank();
	}
	
	public bool IsNewScoreRecord() {
		return rankSystem.IsNewScoreRecord();
	}
	
	//////////////////////////////
	// MANAGERS ///
	private PlayerAbilitiesManager playerAbilities;
	public PlayerAbilitiesManager PlayerAbilities {
		get { return playerAbilities; }
	}
	
	//////////////////////////
	// GENERAL SETUP THINGS //
	private Vector3 startPosition;
	private Quaternion startRotation;
		
	//////////////////////////////////////////////////////
	// GAME STATUS VALUES (health, score, list of items, etc) 
	private bool timeoutTriggered;
	private float time_left;
	private float health_value;
	private float energy_value;
	private int score_value;
	private int score_coins;
	private int score_coins_using_boost;
	private int score_coins_using_shield;
	private int score_coins_using_magnet;
	private int score_coins_using_multiplier;
	private int score_pearls;
	public List<GameObject> portals;

	private void Start() {
		this.currentState = GameState.Idle;
	}
	
	////////////////////////
	// UPDATE
	private void Update() {
		// Every per-frame step below, including the countdown, only advances while the state is
		// Run, so Start, Pause and the end states freeze the clock.
		if(this.currentState != GameState.Run) {
			return;	
		}
		
		UpdateClock();
	}
	
	/// <summary>
	/// Game over fires on every frame once time_left is negative, because nothing here changes the
	/// state; the warning fires once per crossing, latched by timeoutTriggered.
	/// </summary>
	private void UpdateClock() {		
		time_left -= Time.deltaTime;
		if (time_left < 0f) {
			//Game Over
			GameEventManager.TriggerGameOver(true);
		} else if (!timeoutTriggered && time_left < TIMEUP_WARNING_TIME) {
			timeoutTriggered = true;
			GameEventManager.TriggerTimeOut();	
		}
	}
	
	///////////////////////////
	// APP PAUSE //////////////
	public void OnApplicationPause(bool didPause) {
		// Pausing only pauses a running game; on resume the game stays paused and only the
		// advertisement notification is sent.
		if(didPause && this.State == GameState.Run) {
			Managers.Audio.PlayPauseSound ();
			GameEventManager.TriggerGamePause();
		} else if (!didPause && Managers.Screen.Advertisements != null) {
			Managers.Screen.Advertisements.SendOpenNotification();
		}
	}
	
	
	/////////////////////////////
	// ON LEVEL OPEN / CLOSE ///
	public void InitGameLevel() {		
			// Settings indices are zero based while resource folders count from 1, so world index
			// 0 and stage index 2 load "Levels_Serialized/World1/_Level3".
			int world = Managers.Settings.LoadCurrentWorldIndex() + 1;
			int stage = Managers.Settings.LoadCurrentStageIndex() + 1;
		
			TextAsset file = Resources.Load("Levels_Serialized/World" + world + "/_Level" + stage) as TextAsset;
			LevelData level = JsonReader.Deserialize<LevelData>(file.text);
			GameObject levelContainer = new GameObject();
			Transform levelContainerTransform = levelContainer.transform;
			levelContainer.name = "LevelContainer";
			
			// Terrain prefab types resolve inside the current world's folder; any other type,
			// spawn point included, loads from the shared SerializedPrefabs root.
			foreach (SpawnType spawn in level.ObjectsToSpawn) {
			
				string levelWorld = string.Empty;
				
				switch (spawn.PrefabType.ToString()) {
				case "SeaFloor":
					levelWorld = "World" + world + "/";
					break;
				case "CoralItem":
					levelWorld = "World" + world + "/";
					break;
				case "Rock":
					levelWorld = "World" + world + "/";
					break;
				case "Cliff":
					levelWorld = "World" + world + "/";
					break;
				case "CliffGreen":
					levelWorld = "World" + world + "/";
					break;
				case "CliffRed":
					levelWorld = "World" + world + "/";
					break;
				case "PlayerSpawnPoint":
					levelWorld = string.Empty;
					break;
				default:
					break;
				}
				
				
				
				string prefab_str = "Levels_Serialized/SerializedPrefabs/" + levelWorld + spawn.PrefabType.ToString ();
				
				UnityEngine.Object prefab = Resources.Load(prefab_str);
				Vector3 pos = spawn.GetVector3();
				Quaternion rot = spawn.GetQuaternion();
				
				GameObject go = Instantiate(prefab, pos, rot) as GameObject;
				go.transform.parent = levelContainerTransform;
			}
			
			// The rank system is made here and again in Reset, so each run starts with a fresh
			// one.
			this.rankSystem = new RankSystem();
			
			playerAbilities = gameObject.GetComponent<PlayerAbilitiesManager>();
			playerAbilities.Init();	
			
			// The spawn point must already exist among the spawned objects, since the player model
			// is placed from this position and rotation.
			startPosition = GameObject.FindGameObjectWithTag("PlayerSpawnPoint").transform.position;
			startRotation = GameObject.FindGameObjectWithTag("PlayerSpawnPoint").transform.rotation;
			
			InstantiateCharacterModel();
		
			// Each handler is added once per InitGameLevel; calling it twice without
			// CloseGameLevel would run every handler twice per event.
			GameEventManager.GameStart		+= GameStartEvent;
			GameEventManager.GameOver 		+= GameOverEvent;
			GameEventManager.Restart 		+= RestartEvent;
			GameEventManager.GoalCompleted	+= GoalCompletedEvent;
			GameEventManager.GamePause		+= GamePauseEvent;
			GameEventManager.CheckPoint		+= CheckPointEvent;
			GameEventManager.BeginBoost		+= BoosterItemCollectedEvent;
			GameEventManager.EndBoost		+= BoosterItemEndEvent;
			GameEventManager.CoinCollected	+= CoinItemCollectedEvent;
			GameEventManager.HealthItemCollected	+= HealthItemCollectedEvent;
			GameEventManager.ShieldItemCollected	+= ShieldItemCollected;
			GameEventManager.MagnetItemCollected	+= MagnetItemCollected;
			GameEventManager.MineItemCollected		+= MineItemCollected;
			GameEventManager.PortalItemCollected	+= PortalItemCollected;
			GameEventManager.JumpOutOfWater_Begin	+= JumpOutOfWaterEvent;
		
			// Reset moves the player object, so it must follow InstantiateCharacterModel; if that
			// method returned early, Reset has no player to move.
			Reset();
			SetState(GameState.Start);
	}
	
	/// <summary>
	/// Removes exactly the handlers InitGameLevel added, so Init and Close must stay paired.
	/// </summary>
	public void CloseGameLevel() {
		GameEventManager.GameStart		-= GameStartEvent;
		GameEventManager.GameOver 		-= GameOverEvent;
		GameEventManager.Restart 		-= RestartEvent;
		GameEventManager.GoalCompleted	-= GoalCompletedEvent;
		GameEventManager.GamePause		-= GamePauseEvent;
		GameEventManager.CheckPoint		-= CheckPointEvent;
		GameEventManager.BeginBoost		-= BoosterItemCollectedEvent;
		GameEventManager.EndBoost		-= BoosterItemEndEvent;
		GameEventManager.CoinCollected	-= CoinItemCollectedEvent;
		GameEventManager.HealthItemCollected	-= HealthItemCollectedEvent;
		GameEventManager.ShieldItemCollected	-= ShieldItemCollected;
		GameEventManager.MagnetItemCollected	-= MagnetItemCollected;
		GameEventManager.MineItemCollected		-= MineItemCollected;
		GameEventManager.PortalItemCollected	-= PortalItemCollected;
		GameEventManager.JumpOutOfWater_Begin	-= JumpOutOfWaterEvent;
		
		SetState(GameState.Idle);
	}
	
	private void InstantiateCharacterModel() {
		int id = Managers.Settings.LoadCharacterModelId ();

		if (Managers.Data.Characters == null) {
			Debug.LogWarning ("GameManager - InstantiateCharacterModel - Managers.Data.Characters not found!");
			return;
		}
	
		CharacterData data = Managers.Data.Characters.GetCharacterData (id);
	
		if (data == null)
		{
			Debug.LogWarning("GameManager - InstantiateCharacterModel - Model not found!");
			return;
		}
		
		playerGameObj = Instantiate(Resources.Load(data.player_model), startPosition, startRotation) as GameObject;
		// Read through Managers.Game.Player, so the component comes from the model just
		// instantiated only when Managers.Game is this instance.
		playerMovementScript = Managers.Game.Player.GetComponent<AdvancedMovement> ();
	}
	
	////////////////////////////////
	// INGAME METHODS and EVENTS ///
	
	private void Reset()
	{
		//game status values
		time_left = START_BONUS_TIME;
		//health
		health_value = 100;
		energy_value = 100;
		score_value = 0;
		score_coins = 0;
		score_pearls = 0;
		score_coins_using_boost = 0;
		score_coins_using_shield = 0;
		score_coins_using_magnet = 0;
		score_coins_using_multiplier = 0;
		
		JumpOutOfWater_Reset();
		
		//Rank system
		rankSystem = new RankSystem();
		
		//Player status (position, rotation, state)
		playerGameObj.transform.localPosition = startPosition;
		playerGameObj.transform.rotation = startRotation;
		
		//Camera Y Reset
		Managers.Camera.ResetCameraPosition();
		
		timeoutTriggered = false;
	}
	
	private void GameStartEvent()
	{	    
	    SetState(GameState.Run);
	}
	
	private void GameOverEvent(bool canRevive)
	{
		//setear el estado de habilidades activas.
		Managers.Game.PlayerAbilities.Reset();
		
		SetState(GameState.GameOver);	
	}
	
	private void RestartEvent()
	{
		Reset();
		
		SetState(GameState.Start);
		
		Managers.Time.StartTime();
	}
	
	private void GoalCompletedEvent()
	{
		//setear el estado de habilidades activas.
		Managers.Game.PlayerAbilities.Reset();
		Managers.Audio.ForceStopShieldSound ();
		SetState(GameState.GameWin);
	}
	
	/// <summary>
	/// One event toggles pause; the second call resumes and restores the state saved by SetState
	/// when pausing.
	/// </summary>
	private void GamePauseEvent()
	{
		// Cleared on both pause and resume, so a run paused below 5 seconds shows the time-up
		// warning again after resuming.
		timeoutTriggered = false;
		//PAUSAR TODO EL TIEMPO-> FUNCIONALIDAD EN TIME MANAGER!
		if(currentState != GameState.Pause) {
			SetState(GameState.Pause);
			Managers.Time.StopTime();
			return;
		} 
		
		//QUITAR PAUSA - RESUMIR
		Managers.Time.StartTime();
		SetState(previousState);
	}

	/// <summary>
	/// Adds 10 seconds to the clock, so a revive after running out of time resumes with about 10
	/// seconds left.
	/// </summary>
	public void Revive() {
		time_left += 10;
		timeoutTriggered = false;
		RevivePlayerHealth();
		SetState(GameState.Run);
		Managers.Time.StartTime();
		Managers.Screen.GameScreen.SetGameScreen(GameScreenManager.GameScreens.Run);
	}
	
	//CHECKPOINT EVENT
	private void CheckPointEvent(int checkpoint_bonusPoints) {
		// Adds 2 seconds per checkpoint; the warning is re-armed only if that lifts the clock
		// above 5 seconds.
		time_left += CHECKPOINT_BONUS_TIME;
		score_value += checkpoint_bonusPoints;
		//Se deshabilita el warning de termino de nivel cuando se pasa un checkpoint.
		if (time_left > TIMEUP_WARNING_TIME) {
			timeoutTriggered = false;
		}
		GameEventManager.TriggerScoreChange();
	}
		
	//BOOST EVENT
	private void BoosterItemCollectedEvent() 
	{	
		PlayerAbilities.ActivateManualBooster();
	}
	
	private void BoosterItemEndEvent() 
	{	
		PlayerAbilities.DeactivateManualBooster();
	}

	//COIN ITEM COLLECTED EVENT
	private void CoinItemCollectedEvent()
	{
		bool boost_active = playerAbilities.IsAbilityActive(PlayerAbility.Abilities.Boost);
		bool magnet_active = playerAbilities.IsAbilityActive(PlayerAbility.Abilities.Magnet);
		bool shield_active = playerAbilities.IsAbilityActive(PlayerAbility.Abilities.Shield);
		bool multiplier_active = playerAbilities.IsAbilityActive(PlayerAbility.Abilities.Multiplier);
		
		// Under the multiplier each coin counts 2 toward score and coin totals and toward every
		// active ability tally; otherwise each counts 1.
		if(multiplier_active) {
			score_coins += 2*COIN_VALUE;
			score_value += 2*COIN_VALUE;
			score_coins_using_multiplier += 2;
			if (boost_active) { score_coins_using_boost += 2; }
			if (magnet_active) { score_coins_using_magnet += 2; }
			if (shield_active) { score_coins_using_shield += 2; }
		} else {
			score_coins += COIN_VALUE;
			score_value += COIN_VALUE;
			if (boost_active) { score_coins_using_boost += 1; }
			if (magnet_active) { score_coins_using_magnet += 1; }
			if (shield_active) { score_coins_using_shield += 1; }
		}
		
		GameEventManager.TriggerScoreChange();
	}
	
	//HEALTH ITEM COLLECTED EVENT
	public void HealthItemCollectedEvent()
	{	
		AddAmountToPlayerHealth(DEFAULT_BONUS_HEAL);
	}
	
	//REVIVE HEALTH
	public void RevivePlayerHealth()
	{	
		AddAmountToPlayerHealth(DEFAULT_REVIVE_HEAL);
	}
	
	//AddHealth: Aumenta o disminuye la salud del player. Si la salud esta llena, no se aumenta eun el +n, y si esta 
	// vacia, se le da xp para morir.
	private void AddAmountToPlayerHealth(int amount) {
		
		// An active shield absorbs the whole hit and is used up, even a 100-point bullet.
		if (amount < 0 && playerAbilities.IsAbilityActive(PlayerAbility.Abilities.Shield) )
		{
			//menos vida, shield activo-> nada te pasa. 
			playerAbilities.DeactivateShield();
			return;
		} 
		
		if(blood_enabled && amount < 0) {
			Managers.Camera.DisplayBloodyCamera();
		}
		
		health_value += amount;
		
		if (health_value > 100) {
			health_value = 100;
		} else if (health_value <= 0) {
			// Reaching 0 health ends the game with the revive option passed as true.
			health_value = 0;
			GameEventManager.TriggerGameOver(true);
		}
		// Told after the clamp, so the HUD never shows more than 100 or less than 0.
		GameEventManager.TriggerPlayerHealthChange();
	}
	
	//MINE ITEM COLLECTED EVENT
	public void MineItemCollected()
	{
		Managers.Audio.PlayMineExplosionSound ();
		AddAmountToPlayerHealth(-MINE_DAMAGE_VALUE);
	}
	
	public void BulletHit() {
		AddAmountToPlayerHealth(-BULLET_DAMAGE_VALUE);
	}
	
	//SHIELD ITEM COLLECTED EVENT
	public void ShieldItemCollected(int duration)
	{
		PlayerAbilities.ActivateShield(duration);
	}
	
	
	//MAGNET ITEM COLLECTED EVENT
	public void MagnetItemCollected()
	{
		PlayerAbilities.ActivateMagnet();
	}
	
	
	//PORTAL ITEM COLLECTED EVENT
	public void PortalItemCollected(int id) {
		Debug.Log("PortalItemCollected: " + id);
		int nextId = id + 1;
		if (nextId >= portals.Count)
		{
			nextId = 0;
		}
		playerGameObj.transform.position = portals[nextId].transform.FindChild("SpawnPoint").transform.position;
		playerGameObj.transform.rotation = portals[nextId].transform.rotation;
	}	
	
	
	/////////////////////////////
	// JUMPOUTOFWATER EVENT
	public void JumpOutOfWaterEvent(Vector3 point)
	{
		//cuando se llama, significa que el player pasó por sobre la linea del 
		//agua a cierta velocidad, por lo tanto, si es la primera vez que se llama
		//es el punto inicial de la salida del agua. Como se puede volver a klamar antes
		//de que vuelva a cruzar la linea del agua, o volver a saltar, quiero que la primera vez
		//se quede el que se puso primero.
		bool aboveWater = PlayerMovement.IsAboveWaterLevel ();
		
		//se evalua inmadiatamente, ya que se debe hacer antes, de que se 
		//setee el punto inicial del salto.
		if (jumpOutOfWaterMaxDistanceCovered < 0)
			jumpOutOfWaterMaxDistanceCovered = 0;
		
		if (aboveWater) {
			//significa que esta subiendo sobre el agua.
			JumpOutOfWater_SetEndPoint(point);
			
			Managers.Audio.PlaySFX(AudioManager.SFX_TYPE.water_splash2);	
		} else {
			//significa que esta subiendo bajo el agua.
			JumpOutOfWater_SetInitialPoint(point);
			
			Managers.Audio.PlaySFX(AudioManager.SFX_TYPE.water_splash1);
		}
		
	}
							
	
	
	/////////////////////
	// GETTERS
	//////////////////////////////
	// GET ITEM SCORE & TIMER
	public float GetTimeLeft() {
		return time_left;
	}

	public int GetScore_Coins() {
		return score_coins;
	}
	
	public int GetScore_CoinsUsingBoost() {
		return score_coins_using_boost;
	}
	
	public int GetScore_CoinsUsingMagnet() {
		return score_coins_using_magnet;
	}
	
	public int GetScore_CoinsUsingMultiplier() {
		return score_coins_using_multiplier;
	}
	
	public int GetScore_CoinsUsingShield() {
		return score_coins_using_shield;
	}
	
	public int GetScore_Pearls() {
		return score_pearls;
	}
	
	public int GetScore_Value() {
		return score_value;
	}
	
	public int GetHealthValue() {
		return (int) health_value;
	}
	
	public int GetEnergyValue() {
		return (int) energy_value;
	}
	
	public bool IsGamePaused() {
		return currentState == GameState.Pause;
	}
	
	public bool IsGameRunning() {
		return currentState == GameState.Run;
	}
	
	
	//JUMP OUT OF WATER GETTERS
	
	//JumpOutOfWater_MaxDistanceCovered = maxima distancia recorrida por un salto
	private float jumpOutOfWaterMaxDistanceCovered = -1;
	//Distancia cubierta por el salto actual. Generalmente es mayor a 0 cuando se cruza nuevamente el agua.
	private float jumpOutOfWaterCurrentDistanceCovered = -1;
	
	private Vector3 jumpOutOfWater_initialPoint = Vector3.zero;
	private Vector3 jumpOutOfWater_endPoint = Vector3.zero;
	
	public float GetJumpOutOfWaterMaxDistanceCovered()
	{
		return jumpOutOfWaterMaxDistanceCovered;
	}
	
	/// <summary>
	/// A zero end point means the jump is still in progress, so distance is measured live along the
	/// horizontal plane of the start point.
	/// </summary>
	public float GetJumpOutOfWaterCurrentDistanceCovered()
	{
		if (jumpOutOfWater_endPoint == Vector3.zero)
		{
			Vector3 playerPos = PlayerMovement.GetCurrentPosition();
			Vector3 playerPosAtLevelOfInitialPoint = new Vector3(playerPos.x, jumpOutOfWater_initialPoint.y, playerPos.z);
			// Distances are scaled by 0.1; a 50-unit horizontal jump reports 5.
			jumpOutOfWaterCurrentDistanceCovered = Vector3.Distance(jumpOutOfWater_initialPoint, playerPosAtLevelOfInitialPoint) * 0.1f; //le agrego este factor de manera arbitraria.
		}
		
		return jumpOutOfWaterCurrentDistanceCovered;
	}
	
	public void JumpOutOfWater_SetInitialPoint (Vector3 v)
	{
		jumpOutOfWater_initialPoint = v;
		// A new start point drops the end point, so the current distance is measured live again.
		jumpOutOfWater_endPoint = Vector3.zero;
	}
	
	public void JumpOutOfWater_SetEndPoint (Vector3 v)
	{
		jumpOutOfWater_endPoint = v;
		
		jumpOutOfWaterCurrentDistanceCovered = Vector3.Distance(jumpOutOfWater_initialPoint, jumpOutOfWater_endPoint) * 0.1f; //le agrego este factor de manera arbitraria.
		
		// The max covers all jumps in the run and is cleared only by JumpOutOfWater_Reset.
		if (jumpOutOfWaterCurrentDistanceCovered > jumpOutOfWaterMaxDistanceCovered)
		{
			jumpOutOfWaterMaxDistanceCovered = jumpOutOfWaterCurrentDistanceCovered;
		}
	}
	
	public void JumpOutOfWater_Reset()
	{
		jumpOutOfWaterMaxDistanceCovered = -1;
		jumpOutOfWaterCurrentDistanceCovered = -1;
		jumpOutOfWater_initialPoint = Vector3.zero;
		jumpOutOfWater_endPoint = Vector3.zero;
	}
	
}
