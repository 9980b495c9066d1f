/*
 * Base behaviour for enemy cubes: subclasses run a step sequence per program, while this class
 * tracks time on the current step, finds the player by tag and switches programs by distance. A
 * subclass that overrides Update must call the base first, so the timer and program are current
 * before its step switch runs.
 */
using UnityEngine;

public class BaseEnemyCube : MonoBehaviour {
	
    public enum EnemyProgram { none, idle, attack, retreat };

    protected EnemyProgram currentProgram;

    public EnemyProgram proximityProgram;
    protected Transform transformAtStart;
    protected GameObject objPlayer;
    protected int iStep;
    protected float timeOnThisStep;
    public float MovementForce;
    public float proximityDistanceToActivate;

    private void Start() {
        
        objPlayer = GameObject.FindGameObjectWithTag("Player");
        iStep = 0;
        timeOnThisStep = 0;
        transformAtStart = transform;
        currentProgram = EnemyProgram.idle;
    }
	
    protected void LookAwayFromPlayer() {
        if(objPlayer == null) {
            Debug.Log("[ERROR] => Traget object is null , Can't Rotate");
            return;
        }

        // The vector from player to cube makes the cube face directly away from the player.
        Quaternion rotation = Quaternion.LookRotation(transform.position - objPlayer.transform.position);
        transform.rotation = rotation;

    }

    protected void LookAtPlayer() {
        if (objPlayer == null)
        {
            Debug.Log("[ERROR] => Traget object is null , Can't Rotate");
            return;
        }

        transform.LookAt(objPlayer.transform.position);
    }

    protected void Hop() {
        if(objPlayer == null) {
            Debug.Log("[ERROR] => Traget object is null");

            return;
        }

        rigidbody.AddForce(Vector3.up*MovementForce, ForceMode.Impulse);
    }
    protected void HopForward()
    {
        if (objPlayer == null)
        {
            Debug.Log("[ERROR] => Traget object is null");

            return;
        }

        // Forward plus up launches at about 45 degrees when the cube is level; for example,
        // forward (0,0,1) gives an impulse of (0,1,1) times MovementForce.
        rigidbody.AddForce((rigidbody.transform.forward + Vector3.up) * MovementForce , ForceMode.Impulse);
    }

    protected void ChangeProgram(EnemyProgram program) {
        currentProgram = program;
    }
    protected void NextStep() {

        ChangeStep(iStep+1);

    }
    protected void ChangeStep(int step) {

        timeOnThisStep = 0;

        iStep = step;
    
    
    }

    protected virtual void Update() {
        // Until a tagged player exists, each frame returns early here, so step timers stay frozen.
        if(objPlayer == null) { objPlayer = GameObject.FindGameObjectWithTag("Player"); return;}

        timeOnThisStep += Time.deltaTime;


        // A zero or negative distance turns proximity switching off entirely.
        if(proximityDistanceToActivate > 0) {
            
            if(Vector3.Distance(objPlayer.transform.position , transform.position) < proximityDistanceToActivate) {


                // Checking first keeps the sequence from restarting every frame while the player
                // stays in range.
                if (currentProgram != proximityProgram)
                {
                    ChangeProgram(proximityProgram);
                    ChangeStep(0);
                }


            }

            // A distance exactly equal to the threshold matches neither test and changes nothing.
            if (Vector3.Distance(objPlayer.transform.position, transform.position) > proximityDistanceToActivate){


                if (currentProgram == proximityProgram)
                {
                    ChangeProgram(EnemyProgram.idle);
                    ChangeStep(0);
                }

            }
        }


    }
    
}
