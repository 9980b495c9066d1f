/*
 * Plays this object's AudioSource when something collides with it, at most once per second, with a
 * random pitch of 0.8 to 1.2 and a volume of 0.15 to 0.35.
 */
using UnityEngine;

public class Foliage : MonoBehaviour {

	private const float constPlayLimiter = 1.0f;
		
	private Game game;

	private float timerPlayLimiter;

	private AudioSource foliageCollision;

	// Use this for initialization
	void Start () {
		
		game = Camera.main.GetComponent<Game>();

		// Starting the timer full keeps the first second silent.
		timerPlayLimiter = constPlayLimiter;

		foliageCollision = this.GetComponent<AudioSource>();
	}
	
	void OnCollisionEnter(Collision other) {
		
		if((timerPlayLimiter <= 0.0f) && (game != null) && (foliageCollision != null)) {

			timerPlayLimiter = constPlayLimiter;

			foliageCollision.pitch = UnityEngine.Random.Range(0.8f, 1.2f);
			foliageCollision.volume = UnityEngine.Random.Range(0.15f, 0.35f);
			foliageCollision.Play();
		}
	}

	// Update is called once per frame
	void Update () {
	
		if(timerPlayLimiter > 0.0f) {
			
			timerPlayLimiter -= Time.deltaTime;
		}
	}
}
