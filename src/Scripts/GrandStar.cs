/*
 * Item that stays in place and spins until TheyHitBullseye starts its reward sequence. The
 * sequence points the camera at the star, raises it while it grows to double size, then raises it
 * faster while it shrinks away. Finally it hides the star and starts the FinishLine camera
 * sequence. Its get callback runs at the start of the sequence and does not hide the star.
 */
using UnityEngine;

public class GrandStar : BaseItem {

	private Game game;

	// Use this for initialization
	void Start () {

		// Held alongside the base _game set by Initialize. Update checks _game but calls
		// SetupCameraSequence through this field.
		game = Game.instance;

		_proximityToPlayerCollectTrigger = 2.5f;
		_speedRotation = 50.0f;

		Initialize ();
	}
	
	
	public override void doOnLevelLoad() {
		
		base.doOnLevelLoad ();
	}
	
	public override void doOnLevelPlay() {

		base.doOnLevelPlay ();
	}
	
	protected override void doOnPlayerGet() {

		if (_onPlayerGet != null) {
			_onPlayerGet (this);
		}
	}
	
	protected override void doOnPlayerDrop() {

		base.doOnPlayerDrop ();
	}

	public void TheyHitBullseye() {

		_state = BaseItemState.playerproximitytriggered;
		_indexLogicStep = 0;
		
		Debug.Log ("GrandStar:TheyHitBullseye");

		// Replaces any queued camera nodes with a single node that both targets and looks at the
		// star.
		CameraNode cameraNode = new CameraNode();

		cameraNode.type = CameraNode.CameraNodeType.TargetLookAt;
		cameraNode.targetPosition = this.gameObject.transform;
		cameraNode.id = 1;
		cameraNode.targetLookAt = this.gameObject.transform;
		cameraNode.speedLookAt = 1.0f;
		cameraNode.speedPosition = 0.1f;
		cameraNode.proximityThreasholdForPosition = 0.0f;
		cameraNode.cameraTempHeight = 5.0f;
		cameraNode.mode = CameraNode.IterateMode.Proximity;
		cameraNode.time = 7.0f;
		cameraNode.cameraAirLock = false;
		cameraNode.cameraTargetVisibilityCheck = false;

		Game.instance.cameraMan.Clear();
		Game.instance.cameraMan.AddNode(cameraNode);

		doOnPlayerGet ();
	}
	
	// Update is called once per frame
	void Update () {

		if(_state == BaseItemState.hidden) {
			return;
		}
		
		if(_game == null) {
			return;
		}
		
		if(_game.goCharacter == null) {
			return;
		}

		if (_state == BaseItemState.idle) {
			
			transform.Rotate (transform.up * Time.deltaTime * _speedRotation);

			return;
		}

		if (_state == BaseItemState.playerproximitytriggered) {
			
			transform.Rotate (transform.up * Time.deltaTime * _speedRotation * 2.0f);
			
			transform.position += Vector3.up *  Time.deltaTime * 10.0f;
			
			transform.localScale = Vector3.Lerp (transform.localScale, Vector3.one * 2.0f, 2.0f * Time.deltaTime);

			switch(_indexLogicStep) {
			case 0:
				// Scale lerps toward 2 at 2 × deltaTime, so from scale 1 it reaches 1.95 after
				// roughly 1.5 seconds.
				if(transform.localScale.x >= 1.95f) {
					_indexLogicStep = 1;
				}
				break;
			case 1:

				_indexLogicStep = 0;
			
				_state = BaseItemState.gettingpickedup;

				break;
			}
			
			return;
		}


		if (_state == BaseItemState.gettingpickedup) {
			
			switch(_indexLogicStep) {

			case 0:
				
				transform.Rotate (transform.up * Time.deltaTime * _speedRotation * 3.0f);

				transform.position += Vector3.up * Time.deltaTime * 30.0f;
				
				transform.localScale = Vector3.Lerp (transform.localScale, Vector3.zero, 0.8f * Time.deltaTime);

				// Shrinking from 2 at 0.8 × deltaTime takes about 5.8 seconds to drop below 0.02,
				// while the star rises 30 units per second.
				if(transform.localScale.x < 0.02f) {
					
					_indexLogicStep ++;
				}

				break;
				
			case 1:

				_location = BaseItemLocation.player;

				_state = BaseItemState.hidden;

				AssignLastSavedTransform();

				this.gameObject.SetActive(false);

				Debug.Log("GRANDSTAR DONE");

				game.SetupCameraSequence(Game.GameState.FinishLine);

				// Step 2 matches no case, and the hidden state already stops Update before the
				// switch.
				_indexLogicStep ++;
				
				break;
			}
		}

	}
}
