/*
 * Fires the game-result event after game over, either one second later or, when a score is still
 * due, once the batch begun by the next score addition completes; the waiting flag is reset on
 * each game setup.
 */
using UnityEngine;
using System.Collections;

public class GameOverScoreHelper : Singleton<GameOverScoreHelper>
{
	bool _waitForScore;


	protected GameOverScoreHelper() {}


	void Awake()
	{
		EventManager.onGameSetup += OnGameSetup;
	}


	void OnDestroy()
	{
		EventManager.onGameSetup -= OnGameSetup;
	}


	void OnGameSetup()
	{
		_waitForScore = false;
	}


	public void TriggerGameOver( bool waitForScore )
	{
		// A repeated call cancels the pending delay, so two calls without waiting fire one result,
		// one second after the second call.
		StopCoroutine( "StartResultCR" );

		if( _waitForScore )
			return;

		if( waitForScore )
		{
			_waitForScore = true;
			EventManager.onAddScore -= OnAddScore;
			EventManager.onAddScore += OnAddScore;
		}
		else
			StartCoroutine( "StartResultCR" );
	}


	void OnAddScore( int amount, int combo, ScoreType scoreType )
	{
		EventManager.onAddScore -= OnAddScore;
		EventManager.onAllAddScoresComplete -= OnAllAddScoresComplete;
		EventManager.onAllAddScoresComplete += OnAllAddScoresComplete;
	}


	void OnAllAddScoresComplete()
	{
		EventManager.onAllAddScoresComplete -= OnAllAddScoresComplete;
		EventManager.FireGameResult();
	}


	IEnumerator StartResultCR()
	{
		yield return new WaitForSeconds( 1f );
		EventManager.FireGameResult();
	}
}
