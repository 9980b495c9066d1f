/*
 * Base class for collectable items. It holds each item's state, its location (world or player) and
 * a saved transform, and it hands the item between world and player through two callbacks.
 * doOnLevelLoad saves the placed transform and hides the item. doOnLevelPlay restores that
 * transform, shows the item and sets it idle. A subclass Update animates a pickup and then calls
 * doOnPlayerGet. beginPlayerDrop shows the item again for a drop animation that ends in
 * doOnPlayerDrop.
 */
using UnityEngine;
using System;

public abstract class BaseItem : MonoBehaviour {

	protected enum BaseItemState {									// States of the item
		hidden,															// Not to be updated but must keep data
		idle,															// Updated but not interacting with anybody
		playerproximitytriggered,										// Updated and interacting with player
		gettingdropped,													// Event
		gettingpickedup,												// Event
	}
	
	public enum BaseItemLocation {										// Where's the item
		world,
		player
	}


	protected Game _game;

	/// <summary>
	/// Sub-step within the gettingpickedup and gettingdropped states, reset to 0 whenever one of
	/// them starts.
	/// </summary>
	protected int _indexLogicStep;

	protected float _timerLogicStep;

	protected float _speedRotation = 100.0f;

	protected float _speedAttract = 20.0f;

	protected float _proximityToPlayerAttractTrigger = 10.0f;

	protected float _proximityToPlayerCollectTrigger = 1.5f;

	protected float _timerCollisionTriggerEnabledDelay = 1.0f;

	/// <summary>
	/// Vehicle speed as a fraction of the selected wheels' top speed, refreshed by subclasses each
	/// frame.
	/// </summary>
	protected float _speedOfPlayer;

	protected Vector3 _direction = Vector3.zero;

	protected BaseItemState _state;

	protected BaseItemLocation _location;

	protected BaseItemTransform _lastSavedTransform;

	protected Action<BaseItem> _onPlayerGet;

	protected Action<BaseItem> _onPlayerDrop;


	public BaseItemLocation GetLocation() {

		return(_location);
	}

	public void setOnPlayerGet(Action<BaseItem> onPlayerGet) {

		_onPlayerGet = onPlayerGet;
	}

	public void setOnPlayerDrop(Action<BaseItem> onPlayerDrop) {
		
		_onPlayerDrop = onPlayerDrop;
	}

	protected virtual void Initialize() {
		
		_game = Camera.main.GetComponent<Game> ();
	}

	protected void SaveCurrentTransform() {

		if(_lastSavedTransform == null) {
			_lastSavedTransform = new BaseItemTransform();
		}
		_lastSavedTransform.position = this.gameObject.transform.position;
		_lastSavedTransform.scale = this.gameObject.transform.localScale;
		_lastSavedTransform.rotation = this.gameObject.transform.rotation;
	}

	protected void AssignLastSavedTransform() {

		// Before the first save there is nothing to restore, so the transform is left unchanged.
		if(_lastSavedTransform != null) {
			this.gameObject.transform.position = _lastSavedTransform.position;
			this.gameObject.transform.localScale = _lastSavedTransform.scale;
			this.gameObject.transform.rotation = _lastSavedTransform.rotation;
		}
	}

	public virtual void doOnLevelLoad() {

		SaveCurrentTransform ();

		this.gameObject.SetActive (false);

		_state = BaseItemState.hidden;

		_location = BaseItemLocation.world;
	}

	public virtual void doOnLevelPlay() {
		
		AssignLastSavedTransform ();
		
		this.gameObject.SetActive (true);

		_indexLogicStep = 0;
		
		_timerCollisionTriggerEnabledDelay = 1.0f;
		
		_timerLogicStep = 0.0f;
		
		_state = BaseItemState.idle;

		_location = BaseItemLocation.world;
	}

	public virtual void doOnLevelReset() {

		_location = BaseItemLocation.world;
	}

	public virtual void beginPlayerDrop() {
		
		_state = BaseItemState.gettingdropped;

		_indexLogicStep = 0;

		this.gameObject.SetActive(true);
	}

	protected virtual void doOnPlayerGet() {

		// With no get callback set, the item keeps its state and stays visible.
		if (_onPlayerGet != null) {

			_onPlayerGet(this);

			_location = BaseItemLocation.player;

			_state = BaseItemState.hidden;

			// Restores the saved transform, so the item that was shrunk and moved by its pickup
			// animation reappears at its saved place on the next doOnLevelPlay.
			AssignLastSavedTransform();

			this.gameObject.SetActive(false);
		}
	}
	
	protected virtual void doOnPlayerDrop() {

		if (_onPlayerDrop != null) {
			
			_onPlayerDrop(this);

			_state = BaseItemState.idle;

			_location = BaseItemLocation.world;

			// Saving here makes the drop landing spot the place the item returns to after later
			// pickups and level plays.
			SaveCurrentTransform();
		}
	}
}
