/*
 * Lava surface that animates two blend shapes. When a solid player collider enters its trigger, it
 * plays a hit sound at most once per second, counts the hit and calls game.TriggeredLava.
 */
using UnityEngine;

public class Lava : MonoBehaviour {

	private const float constPlayLimiter = 1.0f;
	
	private Game game;
	
	private float timerPlayLimiter;

	private SkinnedMeshRenderer skinnedMeshRenderer;

	private float lavaMorph0;
	private float lavaMorph1;

	private float lavaMorph0Speed = 0.15f;
	private float lavaMorph1Speed = 0.1f;

	// Use this for initialization
	void Start () {

		timerPlayLimiter = constPlayLimiter;
		
		game = Camera.main.GetComponent<Game>();

		skinnedMeshRenderer = GetComponent<SkinnedMeshRenderer>();
	}
	
	void OnTriggerEnter(Collider other) {
		
		if (other.gameObject.tag == "Player" && other.isTrigger == false) {
			
			if(timerPlayLimiter <= 0.0f && game.audioHeroCollisionLava != null) {

				Camera.main.audio.PlayOneShot(game.audioHeroCollisionLava);

				timerPlayLimiter = constPlayLimiter;
			}

			// Counting and triggering happen on every entry, even while the sound is held back.
			game.score.achievements.IncrementMetric("metricHitLaval");

			game.TriggeredLava();
		}
	}

	// Update is called once per frame
	void Update () {

		if(timerPlayLimiter > 0.0f) {
			timerPlayLimiter -= Time.deltaTime;
		}


		// Each sine is mapped to the range 0 to 100. The two shapes cycle every 2π/0.15 ≈ 42
		// seconds and 2π/0.1 ≈ 63 seconds.
		lavaMorph0 = Mathf.Sin(Time.time * lavaMorph0Speed) * 50 + 50;
		lavaMorph1 = Mathf.Sin(Time.time * lavaMorph1Speed) * 50 + 50;

		skinnedMeshRenderer.SetBlendShapeWeight (0, lavaMorph0);
		skinnedMeshRenderer.SetBlendShapeWeight (1, lavaMorph1);

	}
}
