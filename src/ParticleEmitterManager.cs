using UnityEngine;

/// <summary>
/// Drives the listed particle systems from game events: on at game start, stopped at game over, a
/// burst on boost.
/// </summary>
public class ParticleEmitterManager : MonoBehaviour
{
		
  	public ParticleSystem[] emitters;
		
	void Start ()
	{
	    GameEventManager.GameStart += GameStart;
	    GameEventManager.GameOver += GameOver;
	    GameEventManager.Boost += Boost;
	    // Emitters stay stopped until the first GameStart event.
	    Stop();
	}
	
	// Releases the static events, so a destroyed manager no longer drives the emitters.
	void OnDestroy ()
	{
	    GameEventManager.GameStart -= GameStart;
	    GameEventManager.GameOver -= GameOver;
	    GameEventManager.Boost -= Boost;
	}
	
	private void GameStart(){
		for (int i=0; i< emitters.Length; i++) {
			emitters[i].gameObject.SetActive(true);
			// Stopped systems on active objects start again only when told to play.
			emitters[i].Play();
		}
	}
	private void Stop(){
		for (int i=0; i< emitters.Length; i++)
		emitters[i].Stop();
	}
	private void GameOver(bool canRevive){
		Stop();
	}		
	/// <summary>
	/// Only the first emitter bursts 100 particles, so the array must hold at least one.
	/// </summary>
	private void Boost(){
		int i=0;		
		emitters[i].loop = false;
        emitters[i].Emit(100);
	}	
}
