using UnityEngine;

public class GroundDisc : MonoBehaviour
{
	// Update is called once per frame
	void Update ()
	{
		// Rotates 10 degrees per second in total, spread across the Euler axes by the components
		// of transform.right.
		transform.Rotate(transform.right * Time.deltaTime * 10);
	}
}
