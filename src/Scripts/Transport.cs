/*
 * Vehicle collision effects while the character is attached: a sound and a particle burst at the
 * contact point, at most once per second. Repeated ground-on-ground contacts are skipped, and once
 * play leaves the Playing state only three more effects can fire.
 */
using UnityEngine;

public class Transport : MonoBehaviour {

	private const float constPlayLimiter = 1.0f;

	private const int constMaxCollisionsAfterPlayingState = 3;
		
	private Game game;
	
	private float timerPlayLimiter;

	private int countCollisionsAfterPlayingState;
	
	private ParticleSystem particlesOnCollision;

	private string previousCollisionTag = "Ground";

	// Use this for initialization
	void Start () {

		countCollisionsAfterPlayingState = 0;

		game = Camera.main.GetComponent<Game>();

		timerPlayLimiter = constPlayLimiter;

		GameObject particlesInstance = GameObject.Find("CollisionTransport(Clone)");
		
		if(particlesInstance != null) {
			particlesOnCollision = particlesInstance.GetComponent<ParticleSystem>();
		} else {
			
			GameObject itemLoaded = Resources.Load("Prefabs/Particles/CollisionTransport", typeof(GameObject)) as GameObject;
			particlesOnCollision = ((GameObject)Instantiate(itemLoaded)).GetComponent<ParticleSystem>();
		}

		previousCollisionTag = "Ground";
	}

	void OnCollisionEnter(Collision other) {
		
		if (game.stateCharacter == Game.CharacterState.Attached) {
			
			// This passes unless both this contact and the last handled contact were Ground.
			// Rolling along the ground stays quiet, but landing after hitting something else
			// plays.
			if(other.gameObject.tag != "Ground" || previousCollisionTag != "Ground") {

				if((timerPlayLimiter <= 0.0f) && (game != null)) {
				
					if(countCollisionsAfterPlayingState < constMaxCollisionsAfterPlayingState && (game.audioHeroCollision != null)) {

						Camera.main.audio.PlayOneShot(game.audioTransportCollision);

						timerPlayLimiter = constPlayLimiter;

						particlesOnCollision.transform.position = other.contacts[0].point;

						particlesOnCollision.Play();
					}

					// Counts only contacts that got past the timer. After three of them outside
					// Playing, the effects stop until Start runs again.
					if((game.stateGameCurrent & Game.GameState.Playing) != Game.GameState.Playing) {
						countCollisionsAfterPlayingState++;
					}
				}

				previousCollisionTag = other.gameObject.tag;
			}
		}
	}

	// Update is called once per frame
	void Update () {

		if(timerPlayLimiter > 0.0f) {			
			timerPlayLimiter -= Time.deltaTime;
		}
	}
}
