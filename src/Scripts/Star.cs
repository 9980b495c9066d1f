/*
 * Star item with the same spin, attraction and shrink pickup as Coin, but with no drop animation.
 * Update moves to attraction when the character comes within 10 units during play, and to pickup
 * below 1.5 units. After 0.6 seconds of shrinking it calls doOnPlayerGet.
 */
using UnityEngine;

public class Star : BaseItem {

	// Use this for initialization
	void Start () {
		
		Initialize ();
	}
	
	
	public override void doOnLevelLoad() {
		
		base.doOnLevelLoad ();
	}
	
	public override void doOnLevelPlay() {
		
		base.doOnLevelPlay ();
	}
	
	protected override void doOnPlayerGet() {
		
		base.doOnPlayerGet ();
	}
	
	protected override void doOnPlayerDrop() {
		
		base.doOnPlayerDrop ();
	}
	
	// Update is called once per frame
	void Update () {
		
		if (_state == BaseItemState.hidden) {
			return;
		}
		
		if (_game == null) {
			return;
		}
		
		if (_game.goCharacter == null) {
			return;
		}
		
		// The moves below undo this division, so each frame the star closes in by (20 + vehicle
		// speed) × deltaTime.
		_speedOfPlayer = _game.goVehicle.rigidbody.velocity.magnitude / _game.inventory.selectedWheels.wheelsMaxVelocity;
		
		if (_state == BaseItemState.idle) {
			
			transform.Rotate (transform.up * Time.deltaTime * _speedRotation);
			
			if(((_game.stateGameCurrent & Game.GameState.Playing) == Game.GameState.Playing) && Vector3.Distance(transform.position, _game.goCharacter.transform.position) < _proximityToPlayerAttractTrigger) {
				_state = BaseItemState.playerproximitytriggered;
			}
			
			return;
		}
		
		if (_state == BaseItemState.playerproximitytriggered) {
			
			transform.Rotate (transform.up * Time.deltaTime * _speedRotation * 2.0f);
			
			// MoveTowards never overshoots, so the star stops on the character when the step
			// exceeds the distance.
			transform.position = Vector3.MoveTowards(transform.position, _game.goCharacter.transform.position, Time.deltaTime * _speedAttract + _speedOfPlayer * _game.inventory.selectedWheels.wheelsMaxVelocity * Time.deltaTime);
			
			if(Vector3.Distance(transform.position, _game.goCharacter.transform.position) < _proximityToPlayerCollectTrigger) {
				
				_state = BaseItemState.gettingpickedup;
				
				_indexLogicStep = 0;
				
				_timerLogicStep = 0.6f;
			}
			
			return;
		}
		
		
		if (_state == BaseItemState.gettingpickedup) {
			
			switch(_indexLogicStep) {
				
			case 0:
				
				transform.position = Vector3.MoveTowards(transform.position, _game.goCharacter.transform.position, Time.deltaTime * _speedAttract + _speedOfPlayer * _game.inventory.selectedWheels.wheelsMaxVelocity * Time.deltaTime);
				
				transform.Rotate (transform.up * Time.deltaTime * _speedRotation * 3.0f);
				
				// The lerp factor is tied to deltaTime, so about 30% of the size is left after 0.6
				// seconds at any steady frame rate.
				transform.localScale = Vector3.Lerp (transform.localScale, Vector3.zero, 2.0f * Time.deltaTime);
				
				_timerLogicStep -= Time.deltaTime;
				
				if (_timerLogicStep <= 0.0f) {
					
					_indexLogicStep ++;
				}
				
				break;
				
			case 1:
				
				// This repeats every frame until the base method hides the star, which needs a get
				// callback to be set.
				doOnPlayerGet();
				
				break;
			}
		}
	}
}
