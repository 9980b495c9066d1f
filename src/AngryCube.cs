/*
 * Drives an enemy cube through looping timed step sequences after the base update has advanced the
 * step timer and applied proximity switching. Idle waits 5 s, faces the player, waits 2 s and hops
 * straight up. Attack repeats the pattern with 0.2 s and 0.4 s waits and a forward hop. Programs
 * without a case leave the cube inert.
 */
using UnityEngine;

public class AngryCube : BaseEnemyCube {



    protected override void Update() {
        base.Update();
        switch(currentProgram) {
case EnemyProgram.idle:
        switch(iStep) {
            case 0:
                if(timeOnThisStep > 5) { 
                NextStep();
                }
                break;
            case 1:
                LookAtPlayer();
                NextStep();
                break;
            case 2:
                if (timeOnThisStep > 2)
                {
                    NextStep();
                }
                break;
            case 3:
                Hop();
                NextStep();
                break;
            case 4:
                ChangeStep(0);
                break;
        }

        break;
case EnemyProgram.attack:


        switch(iStep) {
            case 0:
                // NextStep zeroes the timer, so each wait counts from entering the step.
                if(timeOnThisStep > .2f) { 
                NextStep();
                }
                break;
            case 1:
                LookAtPlayer();
                NextStep();
                break;
            case 2:
                if (timeOnThisStep > .4f)
                {
                    NextStep();
                }
                break;
            case 3:
                HopForward();
                NextStep();
                break;
            case 4:
                ChangeStep(0);
                break;
        }



        break;
}
}
    
}
