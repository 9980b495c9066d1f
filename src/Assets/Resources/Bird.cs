/*
 * Flies the object in a horizontal circle around where it was placed, bobs it up and down on a
 * sine wave, and flaps two blend shapes only while it is rising. When the player or a vehicle part
 * stops touching it, it pays 25 coins and counts an achievement metric. Start must run before
 * Update because it caches the orbit centre, the start of flight and the renderer.
 */
using System;
using UnityEngine;

public class Bird : MonoBehaviour
{
    /// <summary>
    /// Orbit centre, taken before Start moves the object onto its Target child.
    /// </summary>
    private Vector3 thisStartPosition;
    private Vector3 thisTargetPosition;
    public int speed = 45;
    public float frequency = 1.5f;
    public int amplitude = 10;
    public bool clockwise;
    private SkinnedMeshRenderer skinnedMeshRenderer;
    private float birdMorph;
    private float birdMorphSpeed = 20.0f;
    private float birdDirectionY;
    private float birdLastY;
    private Game game;

    // Use this for initialization
    void Start()
    {
        game = Camera.main.GetComponent<Game>();
        thisStartPosition = transform.position;
        thisTargetPosition = transform.Find("Target").position;
        // The orbit radius becomes the horizontal distance between Target and the placed position.
        transform.position = thisTargetPosition;
        if (clockwise)
        {
            transform.rotation = Quaternion.Euler(transform.eulerAngles.x, 180, transform.eulerAngles.z);
        }
        skinnedMeshRenderer = GetComponent<SkinnedMeshRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        if (clockwise)
        {
            transform.RotateAround(thisStartPosition, Vector3.up, speed * Time.deltaTime);
        }
        if (!clockwise)
        {
            transform.RotateAround(thisStartPosition, -Vector3.up, speed * Time.deltaTime);
        }
        Vector3 pos = transform.position;
        // Height is overwritten, not added to, so it stays bounded: with frequency 1.5 and
        // amplitude 10, y swings between Target.y-10 and Target.y+10 about every 4.2 seconds.
        pos.y = thisTargetPosition.y + Mathf.Sin(Time.time * frequency) * amplitude;
        transform.position = pos;
        birdDirectionY = transform.position.y - birdLastY;
        // The value runs from -100 to 100, and its sign picks which shape gets its magnitude.
        birdMorph = (Mathf.Sin(Time.time * birdMorphSpeed) * 100);
        if (birdDirectionY > 0)
        {
            if (birdMorph >= 0)
            {
                skinnedMeshRenderer.SetBlendShapeWeight(0, 0);
                skinnedMeshRenderer.SetBlendShapeWeight(1, birdMorph);
            }
            else
            {
                skinnedMeshRenderer.SetBlendShapeWeight(0, Mathf.Abs(birdMorph));
                skinnedMeshRenderer.SetBlendShapeWeight(1, 0);
            }
        }
        else
        {
            // When falling or level, both shapes are zeroed so the wings hold still.
            skinnedMeshRenderer.SetBlendShapeWeight(0, 0);
            skinnedMeshRenderer.SetBlendShapeWeight(1, 0);
        }
        birdLastY = transform.position.y;
    }

    void OnCollisionExit(Collision collision)
    {
        // This runs on separation, so contact that has not yet ended pays nothing.
        if (collision.transform.tag == "Player" || collision.transform.name.Contains("Wheel") || collision.transform.name.Contains("Transport"))
        {
            game.GiveCoins(25);
            game.score.achievements.IncrementMetric("metricHitBird");
        }
    }
}
