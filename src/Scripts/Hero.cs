/*
 * Hero character effects. Collisions play a hero impact sound and a particle burst at most once
 * per second, and Update drives a random eye blink through blend shape 1 of the skinned mesh.
 */
using UnityEngine;

public class Hero : MonoBehaviour {

	private const float constPlayLimiter = 1.0f;

	private Game game;

	private float timerPlayLimiter;

	private ParticleSystem particlesOnCollision;

	private AudioSource heroAudioCollision;

	private SkinnedMeshRenderer skinnedMeshRenderer;
	private float blinkMorph;
	private bool eyesClosed;
	private float lastBlink;
	private float blinkSpeed = 25;
	private float blinkLength = 0.25f;
	private float nextBlink = 10;

	// Use this for initialization
	void Start () {
		
		game = Camera.main.GetComponent<Game>();
		
		timerPlayLimiter = constPlayLimiter;

		// Reuses a particle instance that already exists and loads the prefab only if none does,
		// so every script that looks up this name shares one instance.
		GameObject particlesInstance = GameObject.Find("CollisionHero(Clone)");

		if(particlesInstance != null) {
			particlesOnCollision = particlesInstance.GetComponent<ParticleSystem>();
		} else {
			GameObject itemLoaded = Resources.Load("Prefabs/Particles/CollisionHero", typeof(GameObject)) as GameObject;
			particlesOnCollision = ((GameObject)Instantiate(itemLoaded)).GetComponent<ParticleSystem>();
		}

		if(game.goCharacter != null) {
			heroAudioCollision = game.goCharacter.GetComponent<AudioSource>();
		}
		
		skinnedMeshRenderer = this.GetComponent<SkinnedMeshRenderer>();

		lastBlink = Time.time;
		nextBlink = Time.time + UnityEngine.Random.Range(0.5f, 7);
	}
	
	void OnCollisionEnter(Collision other) {
	
		string collisionTagName = other.gameObject.name.Substring(0, 4);

		if((timerPlayLimiter <= 0.0f) && (game != null) && (game.audioHeroCollision != null)) {
			
			Camera.main.audio.PlayOneShot(game.audioHeroCollision);

			timerPlayLimiter = constPlayLimiter;

			particlesOnCollision.transform.position = this.gameObject.transform.position;
			particlesOnCollision.Play();
				
			// Only the pitch and volume of the character's AudioSource are set here; this method
			// does not play it.
			if(heroAudioCollision != null) {

				heroAudioCollision.pitch = UnityEngine.Random.Range(0.9f, 1.1f);
				heroAudioCollision.volume = UnityEngine.Random.Range(0.5f, 1.0f);
			}
		}
	}

	// Update is called once per frame
	void Update () {
		
		if(timerPlayLimiter > 0.0f) {
			timerPlayLimiter -= Time.deltaTime;
		}

		// Closing adds 25 to the weight each frame. Once the weight passes 100 the eyes count as
		// closed, and lastBlink is refreshed every frame while nextBlink is in the past.
		if(nextBlink < Time.time) {
			if (!eyesClosed && blinkMorph <= 100) {
				skinnedMeshRenderer.SetBlendShapeWeight (1, blinkMorph); 
				blinkMorph += blinkSpeed;
			}
			else {
				eyesClosed = true;
				lastBlink = Time.time;
			}
		}

		// Opening removes 25 each frame. Once the weight drops below 0, the next blink is set 0.5
		// to 7 seconds ahead, leaning toward the middle because two ranges are summed.
		if(lastBlink + blinkLength > Time.time) {
			if (eyesClosed && blinkMorph >= 0) {
				skinnedMeshRenderer.SetBlendShapeWeight (1, blinkMorph);
				blinkMorph -= blinkSpeed;
			} else {
				eyesClosed = false;

				nextBlink = Time.time + (UnityEngine.Random.Range(0.25f, 3.5f) + UnityEngine.Random.Range(0.25f, 3.5f));
			}
		}
	}
}
