using UnityEngine;

public class ScaredCube : BaseEnemyCube {
	
	// Update is called once per frame
	protected override void Update () {
		base.Update();
		switch (currentProgram) 
		{
		case EnemyProgram.idle:
			// Idle loop: wait 0.5 s, face away from the player, wait 0.3 s, hop, then start again.
			switch (iStep) 
			{
			case 0:
				if(timeOnThisStep>0.5f)
					NextStep();
				break;
			case 1:
				LookAwayFromPlayer();
				NextStep();
				break;
			case 2:
				if(timeOnThisStep>0.3f)
					NextStep();
				break;
			case 3:
				Hop();
				NextStep();
				break;
			case 4:
				ChangeStep(0);
				break;
			}//	switch (iStep)
			break;
		}// switch (currentProgram)
		
	}//	void Update ()
}
