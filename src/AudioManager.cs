/*
 * Runs the game's audio: one-shot sound effects plus background music on two channels. Start loads
 * the volume settings and fills the path tables and lists that map sound names, worlds and
 * characters to Resources paths. It then finds the main camera and builds the two music
 * AudioSources. PlaySFX turns an SFX_TYPE into a path and passes the loaded clip to a Play
 * overload, which spawns a temporary GameObject that is destroyed after the clip's length.
 * PlayMusic turns a screen into a track and alternates channels, while Update calls Crossfade
 * about every half second to step volume fades and to restart a track on the other channel shortly
 * before it ends.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

public class AudioManager : MonoBehaviour {
	
	#region ENUMS
	
		private enum MusicCrossfadeState
		{
			NONE = 0, TYPE1, TYPE2
		};
	
		/// <summary>
		/// PlayMusic maps these screens to tracks; values it has no case for, such as SETTINGS or
		/// SHOP, return early and leave the current music playing.
		/// </summary>
		public enum SCREEN_TYPE
		{
			SPLASH = 0, 
			MAIN_MENU, 
			SETTINGS, 
			CHAR_MENU, 
			STAGE_MENU, 
			SHOP, 
			ACHIEVEMENTS, 
			CREDITS,
			LEADERBOARD,
			NEW_ACHIEVEMENT,
			GAME_START,
			GAME_RUN,
			GAME_PAUSE,
			GAME_OVER,
			REVIVE_OPTION,
			GAME_WIN
		};
	
		/// <summary>
		/// Every member except char_sfx is looked up in sfx_table by its ToString() text, so each
		/// member's spelling must match its key in InitSFX; a member with no key plays nothing.
		/// </summary>
		public enum SFX_TYPE
		{
			char_sfx = 0,
			generic_item_pickup,
			health_item_pickup,
			portal_item_pickup,
			coin_item_pickup,
			checkpoint,
			activate_shield,
			deactivate_shield,
			activate_magnet,
			deactivate_magnet,
			activate_shapeshift,
			deactivate_shapeshift,
			activate_boost,
			activate_randomizer,
			mine_explosion,
			bullet_fired,
			bullet_hit,
			pause,
			unpause,
			water_splash1,
			water_splash2,
			gas_leak,
			timeout,
			bite,
			level_rank1,
			level_rank2,
			level_rank3,
			first_goal,
			goal,
			score_counter,
			new_record,
			new_achievement,
			item_locked,
			negative_locked,
			skill_disabled,			
			level_start,
			level_ready,
			btn_generic,
			btn_start,
			btn_advance_level,
			btn_pop,
			btn_back,
			btn_proceed, 
			btn_settings_open,
			btn_settings_close,
			btn_toggle
		};
	
	#endregion
	
	/// <summary>
	/// Two music sources let an outgoing track fade out while the incoming one fades in, and
	/// musicChan alternates between them.
	/// </summary>
	private const int AUDIO_CHANNELS_COUNT = 2;

	private MusicCrossfadeState music_crossfade_state = MusicCrossfadeState.TYPE1;
						
	private bool music_enabled = true;
	private bool sfx_enabled = true;
	
	/// <summary>
	/// Both tables map string keys to Resources paths without file extensions, which is the form
	/// Resources.Load takes.
	/// </summary>
	private Hashtable menu_music_table = new Hashtable();
	private Hashtable sfx_table = new Hashtable();	
	
	private AudioSource music_channel_1;
	private AudioSource music_channel_2;
	/// <summary>
	/// One fade clock shared by every channel. It is reset to 0 when a fade starts and advanced by
	/// 0.5 on each Crossfade step, then divided by a channel's transitionTime to give that
	/// channel's Lerp progress.
	/// </summary>
	private float deltaTransitionTime;
	
	/// <summary>
	/// Indexed by world index, 0 to 4.
	/// </summary>
	private List<string>[] level_music_files;
	private List<string>[] level_ambient_files;
	
	/// <summary>
	/// Indexed by character model id, 0 to 4.
	/// </summary>
	private List<string>[] sfx_chars;
	
	/// <summary>
	/// Main camera transform; sounds played without a position are parented to it.
	/// </summary>
	private Transform SoundLocation = null;
	
	private bool sound_menu_location_flag;
	
	private static GameObject sGameObj;
	private AudioSource[] sources;
	/// <summary>
	/// Per-channel fade start and target volumes, which Crossfade lerps between.
	/// </summary>
	private float[] oldVolume;
	private float[] newVolume;
	float[] transitionStart;
	/// <summary>
	/// Per-channel fade length, in the same units as deltaTransitionTime. The tiny starting value
	/// makes a freshly set volume apply fully on the first step after the clock moves, without
	/// dividing by zero.
	/// </summary>
	float[] transitionTime;
	/// <summary>
	/// Index of the channel now playing music. It is -1 until PlayMusic first runs, which tells
	/// PlayMusicAtCurrentPath there is no old channel to fade out.
	/// </summary>
	private int musicChan = -1;
	/// <summary>
	/// Resources path of the last requested track, also compared against new requests to skip a
	/// repeat of the same track.
	/// </summary>
	string currentSongName = string.Empty;
	/// <summary>
	/// Accumulates time between Crossfade steps in Update.
	/// </summary>
	float myTimer;
	
	/// <summary>
	/// Handles to single-instance item sounds: while a handle is non-null, a new play request is
	/// ignored. Play destroys the sound's object after the clip length, and Unity's == null then
	/// reports true, so the next activation can sound again.
	/// </summary>
	private AudioSource shieldActiveSound;
	private AudioSource boostActiveSound;
	private AudioSource randomizerItemActiveSound;

	#region INIT_MUSIC
	
	private void InitMenuMusic(){
		
		string _filepath_ = "Sounds/Music/";
		
		menu_music_table["achievements"] = _filepath_ + "Achievements/Achievements - Urban legend by Sam Ridley Composer cc3  optimized";
		menu_music_table["credits"] = _filepath_ + "Credits/Arcade80kbps IndieGameMusic_com mention would be nice Niko Vale";
		menu_music_table["level_failed"] = _filepath_ + "LevelFailed/LevelFailedMusic - Assembling the Weapon - (Dark epic orchestral hybrid) by Sam Ridley Composer cc3 optimized";
		menu_music_table["level_failed_countdown"] = _filepath_ + "LevelFailed/Original_Video_Game_Music_08_Boiler_Bonanza countdown";
		menu_music_table["main_theme"] = _filepath_ + "MainTheme/Original_Video_Game_Music-17_Bonus_World_Door";
		menu_music_table["new_achievement"] = _filepath_ + "NewAchievement/new achievement - Atom Hub Toolshed_contextual_demo by Tomas Reed cc3 _ optimized";
		menu_music_table["pause_menu"] = _filepath_ + "PauseMenu/pause - Under Water by Jamie Lorn _cc3 _optimized";
		menu_music_table["shop"] = _filepath_ + "Shop/The Woven Dream - Tomas Reed cc3 _ optimized";
		
	}
	
	private void InitLevelMusic(){
		
		string _filepath_ = "Sounds/Music/Levels/Song/";
		
		// Five world lists; the same track may appear in several worlds.
		level_music_files = new List<string>[5];
		for(int i=0; i<level_music_files.Length; i++) level_music_files[i] = new List<string>();
		
		level_music_files[0].Add(_filepath_ + "Original_Video_Game_Music_08_Boiler_Bonanza pt1 optimized");
		level_music_files[0].Add(_filepath_ + "Original_Video_Game_Music_08_Boiler_Bonanza pt2 optimized");
		level_music_files[0].Add(_filepath_ + "Original_Video_Game_Music_08_Boiler_Bonanza pt3 optimized");
		level_music_files[1].Add(_filepath_ + "Underwater_cc3_sndmaker_k optimized");
		level_music_files[1].Add(_filepath_ + "trouble bath cc0 - rmx - optimized");
		level_music_files[2].Add(_filepath_ + "game music 2 - earthshapers by PMN Music Creations _cc3 optimized");
		level_music_files[2].Add(_filepath_ + "game music 3 - earthshapers by PMN Music Creations _cc3 optimized");
		level_music_files[2].Add(_filepath_ + "game music 3 part 2 - earthshapers by PMN Music Creations _cc3 optimized");
		level_music_files[3].Add(_filepath_ + "Maximum Power by Sam Ridley Composer  cc3 p1 optimized");
		level_music_files[3].Add(_filepath_ + "Maximum Power by Sam Ridley Composer  cc3 p2 optimized");
		level_music_files[3].Add(_filepath_ + "metaphasic shuffle - game bg 2 - cc3_sndmaker_j optimized");
		level_music_files[3].Add(_filepath_ + "To the Racetrack (Epic hybrid) - Creative Commons License by Sam Ridley Composer c3 - p1 - optimized");
		level_music_files[3].Add(_filepath_ + "To the Racetrack (Epic hybrid) - Creative Commons License by Sam Ridley Composer c3 - p2 - optimized");
		level_music_files[3].Add(_filepath_ + "To the Racetrack (Epic hybrid) - Creative Commons License by Sam Ridley Composer c3 - p3 - optimized");
		level_music_files[3].Add(_filepath_ + "To the Racetrack (Epic hybrid) - Creative Commons License by Sam Ridley Composer c3 - p4 - optimized");
		level_music_files[3].Add(_filepath_ + "Original_Video_Game_Music_08_Boiler_Bonanza pt1 optimized");
		level_music_files[3].Add(_filepath_ + "Original_Video_Game_Music_08_Boiler_Bonanza pt2 optimized");
		level_music_files[3].Add(_filepath_ + "Original_Video_Game_Music_08_Boiler_Bonanza pt3 optimized");
		level_music_files[3].Add(_filepath_ + "Underwater_cc3_sndmaker_k optimized");
		level_music_files[3].Add(_filepath_ + "trouble bath cc0 - rmx - optimized");
		level_music_files[4].Add(_filepath_ + "game music 4 p1 - earthshapers by PMN Music Creations _cc3 optimized");
		level_music_files[4].Add(_filepath_ + "gimra - game bg1 - cc3 PMN Music Creations optimized");
		level_music_files[4].Add(_filepath_ + "gimra - game bg2 - cc3 PMN Music Creations optmized");
		level_music_files[4].Add(_filepath_ + "gimra - game bg3 - cc3 PMN Music Creations optimized");
		level_music_files[4].Add(_filepath_ + "First Flight (Epic choir orchestral hybrid music) by Sam Ridley Composer cc3 - game bg1 - optimized");
		level_music_files[4].Add(_filepath_ + "Original_Video_Game_Music_08_Boiler_Bonanza pt1 optimized");
		level_music_files[4].Add(_filepath_ + "Original_Video_Game_Music_08_Boiler_Bonanza pt2 optimized");
		level_music_files[4].Add(_filepath_ + "Original_Video_Game_Music_08_Boiler_Bonanza pt3 optimized");
		level_music_files[4].Add(_filepath_ + "Underwater_cc3_sndmaker_k optimized");
		level_music_files[4].Add(_filepath_ + "trouble bath cc0 - rmx - optimized");
		level_music_files[4].Add(_filepath_ + "Maximum Power by Sam Ridley Composer  cc3 p1 optimized");
		level_music_files[4].Add(_filepath_ + "Maximum Power by Sam Ridley Composer  cc3 p2 optimized");
		level_music_files[4].Add(_filepath_ + "To the Racetrack (Epic hybrid) - Creative Commons License by Sam Ridley Composer c3 - p1 - optimized");
		level_music_files[4].Add(_filepath_ + "To the Racetrack (Epic hybrid) - Creative Commons License by Sam Ridley Composer c3 - p3 - optimized");
	}
	
	private string GetCurrentLevelMusic(){
		// The saved world index picks the list and must lie in 0 to 4. Random.Range with int
		// bounds excludes the upper bound, so any entry from 0 to Count-1 can be chosen; for
		// example, world 1 gives index 0 or 1.
		List<string> m_files = level_music_files[Managers.Settings.LoadCurrentWorldIndex()];
		int _rand_index_ = UnityEngine.Random.Range(0,m_files.Count);
		return m_files[_rand_index_];
	}
	
	#endregion
	
	#region INIT_AMBIENT
	
	private void InitLevelAmbient(){
		
		string _filepath_ = "Sounds/Music/Levels/Ambient/";
		
		level_ambient_files = new List<string>[5];
		for(int i=0; i<level_ambient_files.Length; i++) level_ambient_files[i] = new List<string>();
		
		level_ambient_files[0].Add(_filepath_ + "31432__sndmaker_e__bubblesrealslow-2 cc3 otimized");
		level_ambient_files[0].Add(_filepath_ + "323281_SOUNDDOGS__ambience_descent optimized");
		level_ambient_files[0].Add(_filepath_ + "323281_SOUNDDOGS__ambience_descent optimized1");
		level_ambient_files[0].Add(_filepath_ + "bg - cc3_sndmaker-l_mermaids-dancing-in-bla 1");
		level_ambient_files[0].Add(_filepath_ + "bg - cc3_sndmaker-l_mermaids-dancing-in-bla 2");
		level_ambient_files[0].Add(_filepath_ + "344886_SOUNDDOGS__ambience otimized");
		level_ambient_files[0].Add(_filepath_ + "344888_SOUNDDOGS__ambience_cave optimized");
		level_ambient_files[0].Add(_filepath_ + "Space Explorers optimized");
		level_ambient_files[0].Add(_filepath_ + "Spacial Winds optimized");
		
	}
	
	private string GetCurrentLevelAmbient(){
		// Ambient tracks come from list 0 whatever the current world is.
		List<string> m_files = level_ambient_files[0];
		int _rand_index_ = UnityEngine.Random.Range(0,m_files.Count);
		return m_files[_rand_index_];
	}
	
	#endregion
	
	#region INIT_SFX
	
	private void InitSFXchars(){
		
		string _filepath_ = "Sounds/SFX/chars/";
		
		
		sfx_chars = new List<string>[5];
		for(int i=0; i<sfx_chars.Length; i++) sfx_chars[i] = new List<string>();
		
		sfx_chars[0].Add(_filepath_+"sheephead_sound");
		sfx_chars[1].Add(_filepath_+"napoleon_sound Large Bubble cc3 sndmaker_g");
		sfx_chars[2].Add(_filepath_+"piranha_sound1");
		sfx_chars[2].Add(_filepath_+"piranha_sound2");
		sfx_chars[3].Add(_filepath_+"Dolphin Sound 1 - optimized");
		sfx_chars[3].Add(_filepath_+"Dolphin Sound 2 - optimized");
		sfx_chars[3].Add(_filepath_+"Dolphin Sound 3 - optimized");
		sfx_chars[4].Add(_filepath_+"shark_sound1 Burp");
		sfx_chars[4].Add(_filepath_+"shark_sound2");
		sfx_chars[4].Add(_filepath_+"shark_sound3");
		
	}
	
	private string GetCurrentCharSFX(){
		// The saved character model id must lie in 0 to 4. Characters 0 and 1 have one sound, 2
		// has two, and 3 and 4 have three; one of them is drawn at random.
		List<string> _files = sfx_chars[Managers.Settings.LoadCharacterModelId()];
		int _rand_index_ = UnityEngine.Random.Range(0,_files.Count);
		return _files[_rand_index_];
	}
	
	/// <summary>
	/// Makes the same random pick as GetCurrentCharSFX, but for an explicit character index, which
	/// must lie in 0 to 4.
	/// </summary>
	private string GetCharSFX(int char_index){
		List<string> _files = sfx_chars[char_index];
		int _rand_index_ = UnityEngine.Random.Range(0,_files.Count);
		return _files[_rand_index_];
	}
	
	private void InitSFX(){
		
		string _filepath_ = "Sounds/SFX/";
		
		// Keys must equal SFX_TYPE member names because PlaySFX_AtLocation looks them up with
		// stype.ToString(); activate_magnet and btn_pop point to the same clip.
		sfx_table["health_item_pickup"] = _filepath_ + "HealthPickup/138410__sndmaker_a__item-collect-2 optimized";
		sfx_table["coin_item_pickup"] = _filepath_ + "CoinPickup/coin_pickup optimized";
		sfx_table["checkpoint"] = _filepath_ + "Checkpoint/IGFX_CheckPoint_01";
		sfx_table["activate_shield"] = _filepath_ + "ShieldItem/Sndmaker_h's Twisted SFX + Scapes by sndmaker_i cc3 - shield long and louder";
		sfx_table["deactivate_shield"] = _filepath_ + "ShieldItem/Sndmaker_h's Twisted SFX + Scapes by sndmaker_i cc3 - shield deactivate";
		sfx_table["activate_shapeshift"] = _filepath_ + "ShapeshiftItem/shapeshift optimized";
		sfx_table["deactivate_shapeshift"] = _filepath_ + "ShapeshiftItem/unshapeshift optimized";
		sfx_table["activate_magnet"] = _filepath_ + "Btn/146727__sndmaker_f__energy optimized";
		sfx_table["deactivate_magnet"] = _filepath_ + "MagnetItem/magnet off";
		sfx_table["activate_boost"] = _filepath_ + "SpeedUp/boost optimized";
		sfx_table["activate_randomizer"] = _filepath_ + "RandomizerItem/IGFX_Randomizer_02";
		sfx_table["mine_explosion"] = _filepath_ + "MineItem/HZRD_HitBomb_01";
		sfx_table["bullet_fired"] = _filepath_ + "Bullet/bullet_fired longer 2";
		sfx_table["bullet_hit"] = _filepath_ + "Bullet/bullet_hit";
		sfx_table["pause"] = _filepath_ + "Pause_Unpause/167127__sndmaker_b__pause";
		sfx_table["unpause"] = _filepath_ + "Pause_Unpause/167126__sndmaker_b__unpause";
		sfx_table["water_splash1"] = _filepath_ + "mysplashes_1";
		sfx_table["water_splash2"] = _filepath_ + "mysplashes_2";
		sfx_table["timeout"] = _filepath_ + "Clock/IGFX_Clock_01";
		sfx_table["level_rank1"] = _filepath_ + "LevelRank/rank1 optimized";
		sfx_table["level_rank2"] = _filepath_ + "LevelRank/rank2 optimized";
		sfx_table["level_rank3"] = _filepath_ + "LevelRank/rank3 optimized";
		sfx_table["score_counter"] = _filepath_ + "ScoreCounter/INTF_ScoreCounter_01";
		sfx_table["new_record"] = _filepath_ + "NewRecord/bumerang optimized";
		sfx_table["item_locked"] = _filepath_ + "LockedItem/INTF_LockedItem_01";
		sfx_table["skill_disabled"] = _filepath_ + "Btn/ITFC_bt_in-game_grl";
		sfx_table["negative_locked"] = _filepath_ + "LockedItem/ITFC_bt_negative_locked";
		sfx_table["level_start"] = _filepath_ + "Start/IGFX_Go_01";
		sfx_table["level_ready"] = _filepath_ + "Start/IGFX_Ready_01";
		sfx_table["goal"] = _filepath_ + "Goal/goal_jingle";
		sfx_table["first_goal"] = _filepath_ + "Goal/113989__sndmaker_c__gewonnen";
		sfx_table["btn_generic"] = _filepath_ + "Btn/swimmer_bt_gnr render 001";
		sfx_table["btn_start"] = _filepath_ + "Btn/BotaoGenerico_preset02 eq";
		sfx_table["btn_advance_level"] = _filepath_ + "Btn/BotaoGenerico_preset02 pitched eq";
		sfx_table["btn_pop"] = _filepath_ + "Btn/146727__sndmaker_f__energy optimized";
		sfx_table["btn_back"] = _filepath_ + "Btn/176238__sndmaker_d__sci-fi-short-error";
		
	}
	
	#endregion
	
	// Use this for initialization
	void Start () {
		
		// LOAD VOLUME SETTINGS
		AudioListener.volume 	= Managers.Settings.LoadGameSettings_AudioVolume();
		// These flags gate later calls: sfx_enabled is checked on every PlaySFX, and music_enabled
		// in PlayMusic and Crossfade.
		music_enabled = Managers.Settings.LoadGameSettings_IsMusicEnabled();
		sfx_enabled = Managers.Settings.LoadGameSettings_IsSFXEnabled();
		
		// The tables are filled before anything can request a sound by name.
		InitSFX();
		InitMenuMusic();
		InitLevelMusic();
		InitLevelAmbient();
		InitSFXchars();		
		
		// Requires an object tagged MainCamera in the scene; Play(clip) parents effects to its
		// transform.
		SoundLocation = GameObject.FindGameObjectWithTag("MainCamera").transform;
		
		// Needs a child path Main Camera/AUDIO under this object, where the music sources are
		// added.
		InitChannels();
		
		// Subscriptions come last, once the tables, camera and channels their handlers use exist.
		GameEventManager.CoinCollected += PlayCoinCollectSound;
		GameEventManager.CheckPoint += PlayCheckpointSound;
	}
	
	/// <summary>
	/// Turning music on restarts the last requested track on channel 0 at full volume with no fade;
	/// PlayMusic records that track even while music is off. Turning music off first applies each
	/// channel's current fade volume, then stops and clears every playing channel, since Crossfade
	/// returns early while music is disabled.
	/// </summary>
	public void SetMusicEnabled(bool val){
		music_enabled = val;
		if(music_enabled){
			musicChan = 0;
			PlayMusicAtCurrentPath(-1);
		}
		else if(sources != null){
			for (int i = 0; i < sources.Length; i++){
				if (sources[i].clip != null){
					sources[i].volume = Mathf.Lerp(oldVolume[i], newVolume[i], Mathf.Min(1f, deltaTransitionTime / transitionTime[i]));
					if (sources[i].isPlaying){
						sources[i].Stop();
						sources[i].clip = null;
					}
				}				
			}
		}
	}
	
	public void SetSFXEnabled(bool val){
		sfx_enabled = val;
	}
	
	/// <summary>
	/// Uses Unity's immediate-mode GUI, so it must be called from an OnGUI method. It draws a
	/// 20-pixel strip along the bottom of the screen.
	/// </summary>
	public void DrawCurrentSongLabel(){
		GUI.Label(new Rect(0, Screen.height-20, Screen.width, 20), "Playing: "+currentSongName);
	}
	
	// Update is called once per frame
	void Update () 
	{
		//if an if clause in a frame is too slow, we could use a timer instead
		if (Time.timeScale >  0) myTimer += Time.deltaTime; else myTimer = myTimer + 0.025f;
		// When timeScale is 0, Time.deltaTime is 0, so the fixed 0.025 added per frame keeps fades
		// and track restarts running during pause, at about 20 frames per step. Resetting to 0
		// instead of subtracting keeps steps at least 0.5 s apart, which matches the 0.5 that
		// Crossfade adds to deltaTransitionTime.
		if (myTimer > 0.5)
		{
			Crossfade();
			myTimer = 0;
		}
		
	}
	
	/// <summary>
	/// Builds the two music sources on the AUDIO object at full volume with no pending fade.
	/// Setting musicChan back to -1 makes the next PlayMusic start without a crossfade.
	/// </summary>
	private void InitChannels()
	{
		//CONFIGURE MUSIC CHANNELS
		sGameObj = transform.FindChild("Main Camera").FindChild("AUDIO").gameObject;
		musicChan = -1;
		sources = new AudioSource[AUDIO_CHANNELS_COUNT];
		oldVolume = new float[sources.Length];
		newVolume = new float[sources.Length];
		transitionStart = new float[sources.Length];
		transitionTime = new float[sources.Length];
		for (int i = 0; i < sources.Length; i++)
		  {
			 sources[i] = sGameObj.AddComponent(typeof(AudioSource)) as AudioSource;
			 oldVolume[i] = 1;
			 newVolume[i] = 1;
			 transitionStart[i] = 0;
			 transitionTime[i] = 0.00001f;
		  }
	}

	/// <summary>
	/// Plays at the main camera rather than at a world position.
	/// </summary>
	public AudioSource PlaySFX(SFX_TYPE stype){
		return PlaySFX_AtLocation(stype, null);
	}
	
	/// <summary>
	/// Returns the spawned AudioSource, or null when effects are disabled or the type has no path.
	/// char_sfx draws a random sound for the current character; any other type is looked up in
	/// sfx_table by name. With an emitter, the sound is placed once at the emitter's position in
	/// 3D; without one, it is parented to the main camera.
	/// </summary>
	public AudioSource PlaySFX_AtLocation(SFX_TYPE stype, Transform emitter){
		
		if(!sfx_enabled){
			return null;
		}
		
		string _rsc_path = string.Empty;
		
		switch(stype){
		
			case SFX_TYPE.char_sfx:
				_rsc_path = GetCurrentCharSFX();
				break;
			
			default:
				if(sfx_table.ContainsKey(stype.ToString())){
					_rsc_path = sfx_table[ stype.ToString() ] as string;
				}
				break;
		}
		
		if(_rsc_path != string.Empty){
			
			if(emitter != null){
				return Play(Resources.Load(_rsc_path) as AudioClip, emitter.position);				
			}
			else{
				return Play(Resources.Load(_rsc_path) as AudioClip);
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Returns without doing anything before any music has played.
	/// </summary>
	public void StopCurrentSong(){
		
		if(musicChan < 0 || sources[musicChan] == null){
			return;
		}
		
		sources[musicChan].Stop();
		// Setting both fade ends to 0 keeps Crossfade from raising the stopped channel's volume
		// again.
		SetVolume(musicChan, 0);
		// Forgotten, so asking for the same track again starts it.
		currentSongName = string.Empty;
	}
	
	#region SPECIFIC_SFX
	
	/// <summary>
	/// Only ranks 1 to 3 have a sound; any other value plays nothing.
	/// </summary>
	public void PlayRankSound(int rank){
		
		switch(rank){
			case 1: 
				PlaySFX(SFX_TYPE.level_rank1);
				break;
			case 2: 
				PlaySFX(SFX_TYPE.level_rank2);
				break;
			case 3: 
				PlaySFX(SFX_TYPE.level_rank3);
				break;
		}
	}
	
	public void PlayReadySound(){
		PlaySFX(SFX_TYPE.level_ready);
	}
	
	public void PlayStartSound(){
		PlaySFX(SFX_TYPE.level_start);
	}
	
	public void PlayPauseSound(){
		PlaySFX(SFX_TYPE.pause);
	}
	
	public void PlayUnPauseSound(){
		PlaySFX(SFX_TYPE.unpause);
	}
	
	public void PlayPanelOpenSound(){
		PlaySFX(SFX_TYPE.btn_settings_open);
	}
	
	public void PlayPanelCloseSound(){
		PlaySFX(SFX_TYPE.btn_settings_close);
	}
	
	public void PlayBtnSound(){
		PlaySFX(SFX_TYPE.btn_generic);
	}

	public void PlayBtnStartSound(){
		PlaySFX(SFX_TYPE.btn_start);
	}
	
	public void PlayBtnAdvanceLevelSound(){
		PlaySFX(SFX_TYPE.btn_advance_level);
	}
	
	public void PlayCoolBtnSound(){
		PlaySFX(SFX_TYPE.btn_pop);
	}
	
	public void PlayTimeOutWarningSound(){
		PlaySFX(SFX_TYPE.timeout);
	}
	
	public void PlayScoreCounterSound(){
		PlaySFX(SFX_TYPE.score_counter);
	}
	
	public void PlayNewRecordSound(){
		PlaySFX(SFX_TYPE.new_record);
	}

	public void PlayAchievementsSound(){

	}
	
	public void PlayFirstGoalSound(){
		PlaySFX(SFX_TYPE.first_goal);
	}

	public void PlayGoalSound(){
		PlaySFX(SFX_TYPE.goal);
	}
	
	public void PlayExitMenuSound(){
		PlaySFX(SFX_TYPE.btn_back);
	}
	
	public void PlayCoinCollectSound(){
		PlaySFX(SFX_TYPE.coin_item_pickup);
	}
	
	/// <summary>
	/// The int parameter is needed to subscribe to GameEventManager.CheckPoint in Start and is not
	/// read.
	/// </summary>
	public void PlayCheckpointSound(int checkpoint_bonusPoints){
		PlaySFX(SFX_TYPE.checkpoint);
	}
	
	public void PlayMineExplosionSound(){
		PlaySFX(SFX_TYPE.mine_explosion);
	}
	
	public void PlayItemLockedSound(){
		PlaySFX(SFX_TYPE.item_locked);
	}
	
	public void PlayNegativeLockedSound(){
		PlaySFX(SFX_TYPE.negative_locked);
	}
	
	public void PlaySkillDisabledSound(){
		PlaySFX(SFX_TYPE.skill_disabled);
	}
	
	/// <summary>
	/// The handle blocks overlapping shield sounds until ForceStopShieldSound clears it or Play's
	/// timed destroy removes the object when the clip ends.
	/// </summary>
	public void PlayActiveShieldSound(){
		if(shieldActiveSound == null){
			shieldActiveSound = PlaySFX(SFX_TYPE.activate_shield);
		}
	}
	
	/// <summary>
	/// The active sound stops even outside a run, but the deactivation sound plays only while the
	/// game runs.
	/// </summary>
	public void PlayDeactiveShieldSound(){
		ForceStopShieldSound();
		if(Managers.Game.IsGameRunning()){
			PlaySFX(SFX_TYPE.deactivate_shield);
		}
	}
	
	/// <summary>
	/// Destroys the spawned object at once instead of waiting for the timed destroy set in Play,
	/// then clears the handle so the next activation can play.
	/// </summary>
	public void ForceStopShieldSound(){
		if(shieldActiveSound != null){
			shieldActiveSound.Stop();
			Destroy(shieldActiveSound.gameObject);
			shieldActiveSound = null;
		}
	}
	
	public void PlayActiveMagnetSound(){
		PlaySFX(SFX_TYPE.activate_magnet);
	}
	
	public void PlayDeactiveMagnetSound(){
		if(Managers.Game.IsGameRunning()){
			PlaySFX(SFX_TYPE.deactivate_magnet);
		}
	}
	
	public void PlayShapeshiftSound(){
		PlaySFX(SFX_TYPE.activate_shapeshift);
	}
	
	public void PlayUnshapeshiftSound(){
		PlaySFX(SFX_TYPE.deactivate_shapeshift);
	}
	
	/// <summary>
	/// Follows the same single-instance rule as the shield sound.
	/// </summary>
	public void PlayBoostSound(){
		if(boostActiveSound == null){
			boostActiveSound = PlaySFX(SFX_TYPE.activate_boost);
		}
	}
	
	public void ForceStopBoostSound(){
		if(boostActiveSound != null){
			boostActiveSound.Stop();
			Destroy(boostActiveSound.gameObject);
			boostActiveSound = null;
		}
	}
	
	/// <summary>
	/// Follows the same single-instance rule as the shield sound.
	/// </summary>
	public void PlayRandomizerItemActiveSound(){
		if(randomizerItemActiveSound == null){
			randomizerItemActiveSound = PlaySFX(SFX_TYPE.activate_randomizer);
		}
	}
	
	public void ForceStopRandomizerItemActiveSound(){
		if(randomizerItemActiveSound != null){
			randomizerItemActiveSound.Stop();
			Destroy(randomizerItemActiveSound.gameObject);
			randomizerItemActiveSound = null;
		}
	}
	
	/// <summary>
	/// Reuses the btn_pop clip; the deactivation below reuses the shield-off clip.
	/// </summary>
	public void PlayActiveMultiplierSound(){
		if(Managers.Game.IsGameRunning()){
			PlaySFX(SFX_TYPE.btn_pop);
		}
	}
	
	public void PlayDeactiveMultiplierSound(){
		if(Managers.Game.IsGameRunning()){
			PlaySFX(SFX_TYPE.deactivate_shield);
		}
	}
	
	/// <summary>
	/// Returns null when the game is not running or effects are off. Otherwise the sound is placed
	/// at the emitter's position in 3D.
	/// </summary>
	public AudioSource PlayBulletFiredSound(Transform emitter){
		
		AudioSource audio_source = null;
		
		if(Managers.Game.IsGameRunning())
			audio_source = PlaySFX_AtLocation(SFX_TYPE.bullet_fired, emitter);
		
		return audio_source;
	}
	
	public void PlayBulletHitSound(){
		
		if(Managers.Game.IsGameRunning())
			PlaySFX(SFX_TYPE.bullet_hit);
		
	}
	
	#endregion	
	
	// -------------------- MUSIC ------------------
	
	public void PlayMusic(SCREEN_TYPE stype){
		
		if(sources.Length == 0)
			return;
		
		string _rsc_path = string.Empty;
		
		bool _loop_ = false;
		
		// Menu screens use fixed tracks from menu_music_table; GAME_START draws a random ambient
		// track, and GAME_RUN a random track for the saved world.
		switch(stype){
			
			case SCREEN_TYPE.SPLASH:
			 
				_rsc_path = menu_music_table["main_theme"] as string;
				_loop_ = true;
			break;
			
			case SCREEN_TYPE.MAIN_MENU: 
				_rsc_path = menu_music_table["main_theme"] as string;
				_loop_ = true;
			break;
			
			case SCREEN_TYPE.NEW_ACHIEVEMENT: 
				_rsc_path = menu_music_table["new_achievement"] as string;
			break;
			
			case SCREEN_TYPE.CREDITS: 
				_rsc_path = menu_music_table["credits"] as string;
			break;
			
			case SCREEN_TYPE.GAME_START: 
				_rsc_path = GetCurrentLevelAmbient();
				_loop_ = false;
			break;
			
			case SCREEN_TYPE.GAME_RUN: 
				_rsc_path = GetCurrentLevelMusic();
				_loop_ = false;
			break;
			
			case SCREEN_TYPE.GAME_PAUSE: 
				_rsc_path = menu_music_table["pause_menu"] as string;
				_loop_ = false;
			break;
			
			case SCREEN_TYPE.REVIVE_OPTION: 
				_rsc_path = menu_music_table["level_failed_countdown"] as string;
				_loop_ = false;
			break;
			
			case SCREEN_TYPE.GAME_OVER: 
				_rsc_path = menu_music_table["level_failed"] as string;
				_loop_ = false;
			break;

			// Other screens keep whatever is playing.
			default:
				return;
		}
		
		// A request for the track already recorded is ignored, so re-entering a menu does not
		// restart its theme. For GAME_RUN, a fresh random draw can match the old path, and then
		// nothing changes.
		if(currentSongName == _rsc_path){
			return;
		}
		else
			currentSongName = _rsc_path;
			
		// The path is recorded before this check so that SetMusicEnabled(true) can start it later.
		if(!music_enabled){
			return;
		}
		
		// Example: on the first call musicChan is -1, so oldChannel is -1 and channel 0 starts at
		// full volume. The next call fades channel 0 out and channel 1 in, and the one after that
		// switches back to channel 0.
		int oldChannel = musicChan;
		
		musicChan++;
		if (musicChan >= sources.Length) musicChan = 0;	
		
		PlayMusicAtCurrentPath(oldChannel);
	}
	
	/// <summary>
	/// Loads the recorded track onto musicChan and starts it; the caller must already have set
	/// musicChan to a valid index.
	/// </summary>
	public void PlayMusicAtCurrentPath(int oldChannel){
		
		if(currentSongName == string.Empty){
			return;
		}
		
		sources[musicChan].clip = Resources.Load(currentSongName) as AudioClip;
		sources[musicChan].rolloffMode = AudioRolloffMode.Linear;
		sources[musicChan].pitch = 1f;
		sources[musicChan].bypassEffects = true;
		sources[musicChan].Play();
		// Resetting the shared clock makes the fades below start from zero progress.
		deltaTransitionTime = 0;
		
		if (oldChannel >= 0) {
			// Forcing 0 first makes the fade-in start from silence instead of from this channel's
			// last volume. Traced with transitionTime 2 and 0.5 added per Crossfade step, progress
			// goes 0, 0.25, 0.5, 0.75, 1, so the swap completes in four steps.
			SetVolume(musicChan, 0f);
			SetVolume(musicChan, 1f, 2f);
			// The old channel fades from its current volume; once it reaches 0, Crossfade stops it
			// and clears its clip.
			SetVolume(oldChannel, 0f, 2f);
		}
		else 
			SetVolume(musicChan, 1f);
	}
	
	/// <summary>
	/// Runs about every 0.5 s from Update. For each channel with a clip, it sets the volume to the
	/// Lerp from oldVolume to newVolume at progress deltaTransitionTime divided by transitionTime,
	/// capped at 1.
	/// </summary>
	private void Crossfade()
	{ 
		if(!music_enabled)
			return;
			
		for (int i = 0; i < sources.Length; i++) {
			
			if(sources[i].clip != null){
				
				sources[i].volume = Mathf.Lerp(oldVolume[i],newVolume[i],Mathf.Min(1f,deltaTransitionTime/ transitionTime[i]));
				// Stop sound if non-audible, saving resources
				if (newVolume[i] <= 0 && sources[i].volume <= 0 && sources[i].isPlaying) {
					// A channel that has faded fully out is stopped and its clip cleared, so later
					// steps skip it.
					sources[i].Stop();
					sources[i].clip = null;
				}else if (sources[i].isPlaying && sources[i].volume == 1 && sources[i].clip.length - sources[i].time < 5f) { //Start next 
					// Dropping just below 1 stops this branch from firing again for the same
					// channel, and the fade-out that follows starts from 0.99.
					sources[i].volume = 0.99f;
					// When fewer than 5 seconds remain, the same clip restarts from the beginning
					// on the other channel, so a track repeats with a 2-second overlap. The volume
					// == 1 test means this happens only after a fade-in has fully finished.
					musicChan++;
					if (musicChan >= sources.Length) musicChan = 0;	
					sources[musicChan].clip = sources[i].clip; //Reload clip in next channel
					sources[musicChan].rolloffMode = AudioRolloffMode.Linear; //Apply rolloff
					sources[musicChan].pitch = 1f; //Define pitch
					sources[musicChan].bypassEffects = true; //Sound directly to audio listener for crispier sound or play inside 3d world for distance / area based sound
					sources[musicChan].Play(); //Start playing (muted!)
					deltaTransitionTime = 0; //Start crossfade timer
					SetVolume(musicChan, 0f); 
					SetVolume(musicChan, 1f, 2f); //2f is the time it takes for Crossfade
					SetVolume(i, 0f, 2f); 
				}
			}
			
		}
		//Advance crossfade timer by time since last frame
		deltaTransitionTime += 0.5f;	
	}
	
	/// <summary>
	/// Plays at the main camera, parented to it.
	/// </summary>
	public AudioSource Play (AudioClip clip) {
		return Play(clip, SoundLocation, 1f, 1f);
	}
	
	public AudioSource Play(AudioClip clip, Transform emitter) {
		return Play(clip, emitter, 1f, 1f);
	}
	
	public AudioSource Play(AudioClip clip, Transform emitter, float volume) {
		return Play (clip, emitter, volume, 1f);
	}
	
	/// <summary>
	/// Creates a throwaway object under the emitter so the sound follows it, and destroys it after
	/// clip.length seconds. A minDistance of 10000 with logarithmic rolloff keeps the sound at full
	/// volume anywhere within that range, and doppler is off. The clip must be non-null, since its
	/// name and length are read.
	/// </summary>
	public AudioSource Play (AudioClip clip, Transform emitter, float volume, float pitch) {
		//Create an empty game object
		GameObject go = new GameObject("Audio: " + clip.name);
		go.transform.position = emitter.position;
		go.transform.parent = emitter;
		
		//Create the source
		AudioSource source = go.AddComponent<AudioSource>();
		source.clip = clip;
		source.volume = volume;
		source.pitch = pitch;
		source.bypassEffects = true;
		source.dopplerLevel = 0;
		source.rolloffMode = AudioRolloffMode.Logarithmic;
		source.minDistance = 10000;
		source.Play();
		Destroy(go, clip.length);
		return source;		
	}
	
	public AudioSource Play (AudioClip clip, Vector3 point) {
		return Play(clip, point, 1f, 1f);
	}
	
	public AudioSource Play (AudioClip clip, Vector3 point, float volume) {
		return Play(clip, point, volume, 1f);
	}
	
	/// <summary>
	/// Creates an unparented object at a fixed point with full 3D settings: linear rolloff from
	/// full volume at 95 units to silence at 180, strong doppler and a 360-degree spread. The
	/// object is destroyed after the clip length.
	/// </summary>
	public AudioSource Play (AudioClip clip, Vector3 point, float volume, float pitch) {
		//Create an empty game object
		GameObject go = new GameObject("Audio: " + clip.name);
		go.transform.position = point;
		
		//Create the source
		AudioSource source = go.AddComponent<AudioSource>();
		source.clip = clip;
		source.volume = volume;
		source.pitch = pitch;
		source.bypassEffects = false;
		source.dopplerLevel = 5;
		source.rolloffMode = AudioRolloffMode.Linear;
		source.minDistance = 95;
		source.maxDistance = 180;
		source.panLevel = 1;
		source.spread = 360;
		source.Play();
		Destroy (go, clip.length);
		return source;
	}
	
	/// <summary>
	/// Sets a channel's volume at once and makes both fade ends equal, so Crossfade holds it there
	/// whatever the clock reads.
	/// </summary>
	public void SetVolume(int i, float newVol) {
	   oldVolume[i] = newVol;
	   newVolume[i] = newVol;
	   sources[i].volume = newVol;
	}
	
	/// <summary>
	/// Starts a fade from the current volume to newVol over time, measured in deltaTransitionTime
	/// units. Progress reads the shared clock, so callers reset deltaTransitionTime to 0 just
	/// before, as PlayMusicAtCurrentPath and Crossfade do; otherwise the fade starts part way
	/// through.
	/// </summary>
	public void SetVolume(int i, float newVol, float time) {
		oldVolume[i] = sources[i].volume;
	   newVolume[i] = newVol;
		transitionStart[i] = Time.time;
		transitionTime[i] = time;
	}
	
	/// <summary>
	/// Applies to every channel holding clip c; during a loop restart, both channels hold the same
	/// clip.
	/// </summary>
	public void SetVolume(AudioClip c, float newVol) {
		for(int i=0; i<sources.Length; i++) {
			AudioSource s = sources[i];
			if (s.clip == c) {
				oldVolume[i] = newVol;
			   	newVolume[i] = newVol;
			  	s.volume = newVol;
			}
		}
	}
	
	/// <summary>
	/// Fade version of the clip-matched overload, with the same shared-clock rule as the index
	/// version.
	/// </summary>
	public void SetVolume(AudioClip c, float newVol, float time) {
		for(int i=0; i<sources.Length; i++) {
			AudioSource s = sources[i];
			if (s.clip == c) {
				oldVolume[i] = s.volume;
			   	newVolume[i] = newVol;
				transitionStart[i] = Time.time;
				transitionTime[i] = time;
			}
		}
	}
}
