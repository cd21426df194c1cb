/*
 * Works as a static event hub: gameplay code raises events through the Trigger methods, and other
 * code subscribes to react. C# lets an event be invoked only inside its declaring class, so each
 * event here has a matching Trigger method, which calls it only when a handler is attached.
 * Handlers run synchronously on the caller's thread, in subscription order. Because the events are
 * static, handlers stay attached across scenes until removed with -=, which also keeps their
 * target objects reachable.
 */
using UnityEngine;

public static class GameEventManager {
	
	public delegate void GameEvent();
    /// <summary>
    /// Used by ShapeShiftItemCollected to pass a prefab and a duration.
    /// </summary>
    public delegate void GameEventWithArgs(GameObject go, int duration);
	/// <summary>
	/// The meaning of the int depends on the event: shield duration, portal id, checkpoint bonus
	/// points or tutorial index, going by the Trigger parameter names.
	/// </summary>
	public delegate void GameEventWithArgs2(int value);
    public delegate void GameEventWithArgs3(int duration, int factor);
    /// <summary>
    /// Used by the jump-out-of-water begin and end events to pass a world point.
    /// </summary>
    public delegate void GameEventWithArgs4(Vector3 point);
    /// <summary>
    /// Used by GameOver to pass whether a revive is allowed.
    /// </summary>
    public delegate void GameEventWithArgs5(bool flag);
	
	public static event GameEvent ScoreChange;
	public static event GameEvent PlayerHealthChange;
	public static event GameEvent MagnetItemCollected;
    public static event GameEvent MultiplierItemCollected;
	
	public static event GameEvent GameCleanUp;
	public static event GameEvent GameStart;

    #region positive events

    public static event GameEvent Restart;
	public static event GameEvent ProceedFromGameOver;
    public static event GameEvent ProceedFromGameWin;
    public static event GameEvent Boost;
    public static event GameEvent BeginBoost;
    public static event GameEvent EndBoost;
	
	public static event GameEvent CoinCollected;
	public static event GameEvent GoalCompleted;
	public static event GameEvent ItemCollected;
	public static event GameEvent HealthItemCollected;
	public static event GameEvent MineItemCollected;
	public static event GameEvent GasItemCollected;
    public static event GameEvent RandomizerItemCollected;
    
    #endregion

    public static event GameEvent Kill;
	public static event GameEvent TimeOut;
	public static event GameEvent LevelCompleted;
    public static event GameEvent Combo;

    public static event GameEvent ProceedToStageMenu;
    public static event GameEvent GamePause;
    public static event GameEventWithArgs ShapeShiftItemCollected;
    public static event GameEventWithArgs2 ShieldItemCollected;
    public static event GameEventWithArgs2 PortalItemCollected;
    public static event GameEventWithArgs2 CheckPoint;
    public static event GameEventWithArgs2 OpenTutorial;

    public static event GameEventWithArgs4 JumpOutOfWater_Begin;
    public static event GameEventWithArgs4 JumpOutOfWater_End;

    public static event GameEventWithArgs5 GameOver;

    #region trigger functions

    public static void TriggerJumpOutOfWater_Begin(Vector3 point)
    {
        // The null check skips the call when nobody is subscribed, because invoking an event with
        // no handlers throws NullReferenceException. Every trigger below follows the same pattern.
        if (JumpOutOfWater_Begin != null)
            JumpOutOfWater_Begin(point);
    }

    public static void TriggerJumpOutOfWater_End(Vector3 point)
    {
        if (JumpOutOfWater_End != null)
            JumpOutOfWater_End(point);
    }

    public static void TriggerScoreChange() {
		// If a handler throws, the handlers after it in the list do not run, and the exception
		// reaches the caller of the trigger.
		if (ScoreChange != null)
			ScoreChange();
	}
	
	public static void TriggerPlayerHealthChange() {
		if (PlayerHealthChange != null)
			PlayerHealthChange();
	}

    public static void TriggerGameStart()
    {
		if (GameStart != null)
			GameStart();
	}

    #region Trigger positive events

    /// <summary>
    /// Gameover event, raised only while the game is running.
    /// </summary>
    public static void TriggerGameOver(bool canRevive)
    {
        // When the state is anything but Run, or no handler is attached, the event is dropped
        // rather than queued, and the caller gets no sign of which happened.
        if (GameOver != null && Managers.Game.State == GameManager.GameState.Run)
        {
            GameOver(canRevive);
            return;
        }
    }
    
    public static void TriggerRestart() {
		if (Restart != null)
			Restart();		
	}
	
	public static void TriggerProceedFromGameOver() {
		if (ProceedFromGameOver != null)
			ProceedFromGameOver();				
	}
    
    public static void TriggerProceedFromGameWin() 
    {
        if (ProceedFromGameWin != null)
            ProceedFromGameWin();
    }

    public static void TriggerGoalCompleted() {
		if (GoalCompleted != null)
			GoalCompleted();
	}
	
	public static void TriggerItemCollected() {
		if (ItemCollected != null)
			ItemCollected();
	}

	public static void TriggerCoinCollected() {
		if (CoinCollected != null)
			CoinCollected();
	}
	
	public static void TriggerHealthItemCollected() {
		if (HealthItemCollected != null)
			HealthItemCollected();
	}

    public static void TriggerCheckPoint(int checkpoint_bonusPoints)
    {
        // The bonus value reaches handlers unchanged; no range check is made here.
        if (CheckPoint != null)
            CheckPoint(checkpoint_bonusPoints);
    }

    public static void TriggerOpenTutorial(int index)
    {
        if (OpenTutorial != null)
            OpenTutorial(index);
    }

    #endregion
    #region negative events

    /// <summary>
    /// Player is dead.
    /// </summary>
    public static void TriggerKill()
    {
        if (Kill != null)
            Kill();
	}
	
	public static void TriggerTimeOut() {
		if (TimeOut != null)
			TimeOut();		
	}

    #endregion

    public static void TriggerLevelCompleted() {
		if (LevelCompleted != null)
			LevelCompleted();		
	}
	
	public static void TriggerBoost() {
        if (Boost != null)
			Boost();
	}

    public static void TriggerBeginBoost()
    {
        if (BeginBoost != null)
            BeginBoost();
    }

    public static void TriggerEndBoost()
    {
        if (EndBoost != null)
            EndBoost();
    }

    public static void TriggerCombo()
    {
        if (Combo != null)
            Combo();
    }

    public static void TriggerMineItemCollected() 
    {
		if (MineItemCollected != null)
			MineItemCollected();
	}
    
    public static void TriggerMagnetItemCollected() 
    {
        if (MagnetItemCollected != null)
            MagnetItemCollected();
    }

    public static void TriggerRandomizerItemCollected()
    {
        if (RandomizerItemCollected != null)
            RandomizerItemCollected();
    }
    
    public static void TriggerShapeShiftItemCollected(GameObject prefab, int duration) 
    {
        // The prefab reference and the duration are passed through as given, so null, zero or
        // negative values arrive at handlers unchanged.
        if (ShapeShiftItemCollected != null)
            ShapeShiftItemCollected(prefab, duration);
    }
    
    public static void TriggerShieldItemCollected(int duration) 
    {
        if (ShieldItemCollected != null)
            ShieldItemCollected(duration);
    }

    public static void TriggerPortalItemCollected(int id) 
    {
        // The id is forwarded as is; this class does not check it against any list of portals.
        if (PortalItemCollected != null)
            PortalItemCollected(id);
    }
    
    public static void TriggerMultiplierItemCollected() 
    {
        if (MultiplierItemCollected != null)
            MultiplierItemCollected();
    }
    
    public static void TriggerGasItemCollected() {
		if (GasItemCollected != null)
			GasItemCollected();
	}

    public static void TriggerProceedToStageMenu()
    {
        if (ProceedToStageMenu != null)
            ProceedToStageMenu();
    }

    public static void TriggerGamePause()
    {
        if (GamePause != null)
            GamePause();
    }

    public static void TriggerGameCleanUp() {
        // Handlers attached to this event run in subscription order, so any handler that relies on
        // another's cleanup must subscribe after it.
        if (GameCleanUp != null)
            GameCleanUp();
	}

    #endregion

}
