/*
 * Impact effects for the ragdoll hero. Collisions with objects outside a set of name prefixes fire
 * the shared particle burst and play the character's AudioSource with random pitch and volume, at
 * most once every half second.
 */
using UnityEngine;

public class HeroRagdoll : MonoBehaviour {

	private const float constPlayLimiter = 0.5f;

	private Game game;

	private float timerPlayLimiter;

	private ParticleSystem particlesOnCollision;

	private AudioSource heroAudioCollision;

	// Use this for initialization
	void Start () {
		
		game = Camera.main.GetComponent<Game>();


		timerPlayLimiter = constPlayLimiter;
		
		// Shares one particle instance with Hero through this name lookup.
		GameObject particlesInstance = GameObject.Find("CollisionHero(Clone)");
		
		if(particlesInstance != null) {
			particlesOnCollision = particlesInstance.GetComponent<ParticleSystem>();
		} else {

			GameObject itemLoaded = Resources.Load("Prefabs/Particles/CollisionHero", typeof(GameObject)) as GameObject;
			particlesOnCollision = ((GameObject)Instantiate(itemLoaded)).GetComponent<ParticleSystem>();
		}

		// Expects game.goCharacter to exist when Start runs.
		heroAudioCollision = game.goCharacter.GetComponent<AudioSource>();
	}
	
	void OnCollisionEnter(Collision other) {
		
		string collisionTagName = other.gameObject.name.Substring(0, 4);
		
		// Only the first four characters of the other object's name are compared. Contacts with
		// these prefixes produce no effect.
		if(collisionTagName != "Snai" && collisionTagName != "Bear" && collisionTagName != "RMT2" && collisionTagName != "Inva" && collisionTagName != "Hero") {

			if((timerPlayLimiter <= 0.0f) && (game != null) && (game.audioHeroCollision != null)) {
				
				timerPlayLimiter = constPlayLimiter;
				
				particlesOnCollision.transform.position = this.gameObject.transform.position;
				particlesOnCollision.Play();

				heroAudioCollision.pitch = UnityEngine.Random.Range(0.9f, 1.1f);
				heroAudioCollision.volume = UnityEngine.Random.Range(0.4f, 0.9f);
				
				heroAudioCollision.Play();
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
