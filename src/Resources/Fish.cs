/*
 * Makes a fish leap in arcs around its placed position, switching direction each jump. Between
 * jumps it rests for pauseBetweenJumps seconds, turning toward a fixed rotation with a gentler
 * wiggle. When the player or a vehicle part stops touching it, it pays 25 coins and counts an
 * achievement metric. Start caches the pivot and moves the fish onto its Target child, which sets
 * the arc radius.
 */
using UnityEngine;

public class Fish : MonoBehaviour
{
	private Vector3 thisStartPosition;
	private Vector3 thisTargetPosition;
	public int direction = 1;
	private int rotation = 90;
	private int speed = 45;
	private SkinnedMeshRenderer skinnedMeshRenderer;
	private float fishMorph;
	private float fishMorphSpeed = 20.0f;
	private float pauseBetweenJumps = 5.0f;
	/// <summary>
	/// Time.time before which the fish rests; zero lets the first jump start at once.
	/// </summary>
	private float nextJumpTime = 0.0f;

    // Use this for initialization
    void Start()
    {
		thisStartPosition = transform.position;
		thisTargetPosition = transform.Find("Target").position;
		transform.position = thisTargetPosition;
		if (direction == -1) 
		{
			transform.rotation = Quaternion.Euler (-90, 0, -90);
		} 
		if (direction == 1) 
		{
			transform.rotation = Quaternion.Euler (-90, 0, 90);
		} 
		skinnedMeshRenderer = GetComponent<SkinnedMeshRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
		if (nextJumpTime < Time.time) {
			// At or below pivot height the direction flips and the facing resets, so consecutive
			// jumps arc opposite ways.
			if (transform.position.y <= thisStartPosition.y) {
				direction = direction * -1;
				if (direction == -1) 
				{
					transform.rotation = Quaternion.Euler (-90, 0, -90);
				} 
				if (direction == 1) 
				{
					transform.rotation = Quaternion.Euler (-90, 0, 90);
				} 
			
			}
			if (direction == -1) {
				transform.RotateAround (thisStartPosition, Vector3.forward, speed * Time.deltaTime);
			}
			if (direction == 1) {
				transform.RotateAround (thisStartPosition, -Vector3.forward, speed * Time.deltaTime);
			}
			// The wiggle weight swings between -10 and 10 while jumping and between -2 and 2 while
			// resting.
			fishMorph = (Mathf.Sin (Time.time * fishMorphSpeed) * 10);
			if (fishMorph >= 0) {
				skinnedMeshRenderer.SetBlendShapeWeight (0, 0);
				skinnedMeshRenderer.SetBlendShapeWeight (1, fishMorph);
			} else {
				skinnedMeshRenderer.SetBlendShapeWeight (0, Mathf.Abs (fishMorph));
				skinnedMeshRenderer.SetBlendShapeWeight (1, 0);
			}
		} else {
			transform.rotation = Quaternion.Lerp (transform.rotation, Quaternion.Euler (new Vector3 (0, 180, 0)), Time.deltaTime * 2);
			fishMorph = (Mathf.Sin (Time.time * fishMorphSpeed) * 2);
			if (fishMorph >= 0) {
				skinnedMeshRenderer.SetBlendShapeWeight (0, 0);
				skinnedMeshRenderer.SetBlendShapeWeight (1, fishMorph);
			} else {
				skinnedMeshRenderer.SetBlendShapeWeight (0, Mathf.Abs (fishMorph));
				skinnedMeshRenderer.SetBlendShapeWeight (1, 0);
			}
		}
			// Dropping below pivot height during a jump snaps y back and starts the rest; for
			// example, at Time.time 12 the next jump begins after 17.
			if (transform.position.y < thisStartPosition.y) {
			if (nextJumpTime < Time.time) {
				transform.position = new Vector3 (transform.position.x, thisStartPosition.y, transform.position.z);
				nextJumpTime = Time.time + pauseBetweenJumps;
			}
		}
    }

	void OnCollisionExit(Collision collision) {
		if (collision.transform.tag == "Player" || collision.transform.name.Contains("Wheel") || collision.transform.name.Contains("Transport")) {
			Game.instance.GiveCoins (25);
			Game.instance.score.achievements.IncrementMetric("metricHitFish");
		}
	}
}
