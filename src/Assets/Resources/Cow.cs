using UnityEngine;

public class Cow : MonoBehaviour {

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	/// <summary>
	/// Pays 5 coins each time a player, wheel or transport leaves contact. Nothing is paid when no
	/// Game instance exists.
	/// </summary>
	void OnCollisionExit(Collision collision) {
		if (collision.transform.tag == "Player" || collision.transform.name.Contains("Wheel") || collision.transform.name.Contains("Transport")) {
			if (Game.instance != null) {
				Game.instance.GiveCoins (5);
				Game.instance.score.achievements.IncrementMetric("metricHitCow");
			}
		}
	}

}
