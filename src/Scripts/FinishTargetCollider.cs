/*
 * Ring collider of the finish target. The first player or wheel touch switches off this ring,
 * turns on the matching entry of finishTargetsOn and pays coins for the ring, from 50 for the red
 * centre down to 5 for the outer ring. A red hit also counts bullseyes per level, updates
 * achievement metrics and can start the GrandStar sequence.
 */
using UnityEngine;

public class FinishTargetCollider : MonoBehaviour {

	private Game game;

	// Use this for initialization
	void Start () {

		game = Camera.main.GetComponent<Game>();
	}

	void OnTriggerEnter(Collider other) {

		if (other.gameObject.tag == "Player" || other.gameObject.name.Contains("Wheel")) {

			// Disabling itself right away means each ring pays out once until something
			// reactivates it.
			if(this.gameObject.activeSelf){
				
				this.gameObject.SetActive(false);

				if(this.gameObject.name == "TargetCollider_Red_Off") {

					game.finishTargetsOn[0].SetActive(true);

					Camera.main.audio.PlayOneShot(game.audioFinishRing4);

					// The key joins the fixed prefix with currentLevel's string form. The first
					// hit stores 1, and each later hit adds 1.
					if (PlayerPrefs.HasKey("CountBullseye" + game.level.currentLevel)) {

						PlayerPrefs.SetInt("CountBullseye" + game.level.currentLevel, PlayerPrefs.GetInt("CountBullseye" + game.level.currentLevel) + 1);
						
					} else {
						
						PlayerPrefs.SetInt("CountBullseye" + game.level.currentLevel, 1);
					}

					game.GiveCoins(50);

					game.score.achievements.IncrementMetric("metricTotalBullseyes");

					if(game.goGrandStar != null) {
						// Only when score.starGroupOnPlay is 3 does the bullseye hand over to
						// GrandStar.
						if(game.score.starGroupOnPlay == 3) {
							game.goGrandStar.GetComponent<GrandStar>().TheyHitBullseye();
						}
					}

					if (other.gameObject.name.Contains("Hero_1")) {
						game.score.achievements.IncrementMetric("metricTotalBullseyesHero1");
					}
					if (other.gameObject.name.Contains("Hero_2")) {
						game.score.achievements.IncrementMetric("metricTotalBullseyesHero2");
					}
					if (other.gameObject.name.Contains("Hero_3")) {
						game.score.achievements.IncrementMetric("metricTotalBullseyesHero3");
					}
					if (other.gameObject.name.Contains("Hero_4")) {
						game.score.achievements.IncrementMetric("metricTotalBullseyesHero4");
					}

					bool fullTarget = true;

					// This needs at least five entries. Because it runs only on a red hit, the
					// whole-target metric counts only when red is the last ring lit.
					for(int i = 0; i < 5; i ++) {
						if(game.finishTargetsOn[i].activeSelf == false) {
							fullTarget = false;
						}
					}

					if(fullTarget) {
						game.score.achievements.IncrementMetric("metricTotalEntireTarget");
					}
				}

				if(this.gameObject.name == "TargetCollider_White1_Off") {

					game.finishTargetsOn[1].SetActive(true);

					Camera.main.audio.PlayOneShot(game.audioFinishRing3);

					game.GiveCoins(25);
				}

				if(this.gameObject.name == "TargetCollider_Black1_Off") {

					game.finishTargetsOn[2].SetActive(true);

					Camera.main.audio.PlayOneShot(game.audioFinishRing2);

					game.GiveCoins(15);
				}

				if(this.gameObject.name == "TargetCollider_White2_Off") {

					game.finishTargetsOn[3].SetActive(true);

					Camera.main.audio.PlayOneShot(game.audioFinishRing1);

					game.GiveCoins(10);
				}

				if(this.gameObject.name == "TargetCollider_Black2_Off") {

					game.finishTargetsOn[4].SetActive(true);

					Camera.main.audio.PlayOneShot(game.audioFinishRing0);

					game.GiveCoins(5);
				}
			}

		}

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
