/*
 * Finish trigger that acts when a player collider enters while the Playing flag is set. It plays
 * the finish sound and then either ends the tutorial or records and triggers a normal finish.
 */
using UnityEngine;

public class FinishLine : MonoBehaviour {

	private Game game;

	// Use this for initialization
	void Start () {		

		game = Camera.main.GetComponent<Game>();
	}

	void OnTriggerEnter(Collider other) {

		if (other.gameObject.tag == "Player" && ((game.stateGameCurrent & Game.GameState.Playing) == Game.GameState.Playing)) {

			Camera.main.audio.PlayOneShot(game.audioFinishLine);

			if(game.level.currentLevel.objective == LevelValue.LevelObjective.Tutorial) {
				game.TriggeredFinishTutorial();
			} else {
				game.stateGameCurrent = Game.GameState.FinishLine;

				game.score.achievements.IncrementMetric("metricTotalFinishes");

				game.TriggeredFinish();
			}
		}
	}
}
