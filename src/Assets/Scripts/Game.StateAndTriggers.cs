/*
 * Holds the shared fields and state enumerations of the partial Game behaviour, and handles what
 * happens when a race hits a trigger, picks up an item or reaches a camera node. TriggeredCrash,
 * TriggeredFinish and TriggeredFinishTutorial act only while flowCurrent has not completed: they
 * play it backwards at double speed with linear easing and give onTweenComplete a key to run when
 * it finishes. Lava and water triggers push the vehicle upward, and onGetItem records stars and
 * coins in score metrics and PlayerPrefs. OnTriggerEnter and OnTriggerExit keep an overlap count
 * on cameraMan and freeze this object's rigidbody while any overlap remains.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using PlayerPrefs = LanvoTia.PlayerPrefs;

public partial class Game : MonoBehaviour {
	#region WHEEL_ORDER
	/// <summary>
	/// Wheel indices run around the vehicle from front left to front right, then rear right and
	/// rear left.
	/// </summary>
	private const int FRONT_LEFT = 0;
	private const int FRONT_RIGHT = 1;
	private const int REAR_RIGHT = 2;
	private const int REAR_LEFT = 3;
	#endregion

	/// <summary>
	/// The time to auto hide the bottom popup
	/// </summary>
	private const float DefaultBottomPopupAutoHideTextTimeout = 3f;
	/// <summary>
	/// Static reference to a Game, reachable without a scene lookup.
	/// </summary>
	public static Game instance;
	private bool areSettingsAvailable = true;
	/// <summary>
	/// Quick messages and bottom-popup messages wait in separate first-in, first-out queues, so
	/// each kind is shown in the order it was queued.
	/// </summary>
	private Queue<QuickMessageQueueItem> queueQuickMessages = new Queue<QuickMessageQueueItem>();
	private Queue<BottomMessageQueueItem> queueBottomMessages = new Queue<BottomMessageQueueItem>();
	private BottomMessageQueueItem currentBottomMessage;
	private bool isQuickMessageShowing;
	private float timerPlayerPrefsSave = 5.0f;
	private float timerBottomPopupAutoHide = Game.DefaultBottomPopupAutoHideTextTimeout;
	
	/// <summary>
	/// Shortest gap in seconds between two coin pickup sounds; onGetItem resets
	/// timerCoinAudioLimiter to this value each time it plays one.
	/// </summary>
	private const float constCoinAudioLimiter = 1.0f;
	private int iAchievementsPage = 0;
	private int countSecondJump = 0;
	private float maxTimeBeforeConsideredCrashed = 2.0f;
	
	
	private float timerLevelPlayingTime = 60f;
	private bool isAndroidTV = false;

	/// <summary>
	/// Public, so Unity serializes it and it can be tuned in the inspector; starts at 0.1.
	/// </summary>
	public float fInputDeadzone = 0.1f;
	
	/// <summary>
	/// onGetItem plays a coin sound only while this is below zero; at its starting value of 0 that
	/// check fails.
	/// </summary>
	private float timerCoinAudioLimiter = 0;
	
	GameObject goBuyTeaserButton;
	GameObject[] goLevelSelectButtons;
	GameObject goLevelSelectButtonCrown;
	GameObject goLevelSelectImageCrownLock;
	GameObject goLevelSelectButtonRight;
	GameObject goFinale;

	GameObject[] goVehicleWheels;
	WheelCollider[] colliderWheels;
	GameObject goRootEquipment;
	
	FixedJoint jointVehicleToCharacter;
	
	#region TEXT_REFS
	public CameraManager cameraMan;
	Text textLevelSelectCoinBank;
	Text textLevelSelectStarBank;
	Text textStoreCoinBank;
	Text textStoreStarBank;
	Text textPlayingScore;
	Text textPlayingTime;
	Text textPlayingCoins;
	Text textEquipmentItemInfo;
	#endregion
	#region TOGGLE_REFS
	Toggle[] togglesLevelSelectStars;
	#endregion
	#region BUTTON_REFS
	Button buttonParachute;
	Button buttonSpring;
	Button buttonRocket;
	#endregion
	#region SLIDER_REFS
	Slider sliderLeftThumb;
	Slider sliderRightThumb;
	#endregion

	float valueGasPedal;
	float valueGas;
	int selectedInputInterface;
	int flagStarsTheyAreOn = 0;
	bool canUseSkipBoost = false;
	
	bool isLeftJoystickBeingTouched;
	bool isRightJoystickBeingTouched;
	
	bool isLoadingComplete;
	bool shouldDropHat;
	float timeLoadingWait;
	string levelToLoad;
	public Score score;

	/// <summary>
	/// Values from None through InstanceGone count up from 0 to 6, while Attached (8) and Detached
	/// (16) are single bits above that range, so neither equals any of the counted values.
	/// </summary>
	public enum CharacterState {
		None = 0,
		Standing,
		Dancing,
		Teleporting,
		Driving,
		UsingParachute,
		InstanceGone,
		Attached = 1 << 3,
		Detached = 1 << 4,
	}
	
	/// <summary>
	/// Values from None through TutorialInAir count from 0 to 8; InFlight (16), InMotion (32) and
	/// Crashed (64) are separate bits above that range.
	/// </summary>
	public enum VehicleState {
		None = 0,
		Instanced,
		InAir,
		Transforming,
		Normal,
		Teleporting,
		InstanceGone,
		TutorialGrounded,
		TutorialInAir,
		InFlight = 1 << 4,
		InMotion = 1 << 5,
		Crashed = 1 << 6,
	}
	
	public CharacterState stateCharacter = CharacterState.Standing;
	VehicleState stateVehicle;
	VehicleState stateVehiclePrevious;
	public GameState stateGameCurrent;
	GameState stateGamePrevious;
	InterfaceState stateInterface = InterfaceState.Loading;
	InterfaceState statePrevInterface;

	
	Dictionary<string, GameObject> dictInterface;
	Dictionary<string, Transform> dictCamera;
	Dictionary<string, GameObject> dictTransportEquipment;
	Dictionary<string, Sprite> dictSprites;
	Dictionary<string, EquipmentGUIValue> dictEquipmentStore;
	
	GameObject goInterfaceSettings;
	GameObject goInterfaceWheels;
	GameObject goInterfaceRockets;
	GameObject goInterfaceParachutes;
	GameObject goInterfaceSprings;
	GameObject goInterfaceCharacters;
	GameObject goInterfaceVehicles;
	GameObject goInterfaceChooseControlStyle;
	GameObject goInterfaceBottomPopup;
	GameObject goInterfaceQuickText;
	
	GameObject goConfetti;
	
	GoTweenFlow flowCurrent;
	GoTweenChain tweenBoostMeter;
	GoTweenFlow flowTutorial;
	GoTweenFlow flowRocketTween;
	
	ParticleSystem particlesWheelDust;
	ParticleSystem particlesLava;
	ParticleSystem particlesWater;
	
	#region PUBLIC ENTITY REFS
	public GameObject goCharacter;
	public GameObject goVehicle;
	public GameObject goGrandStar;
	#endregion
	#region PRIVATE ENTITY REFS
	GameObject goParachute;
	GameObject goSpring;
	GameObject goRocket;
	#endregion
	
	#region ARRAYS
	public GameObject[] goStars;
	#endregion
	
	VehicleDefinition defVehicle;
	/// <summary>
	/// NotPlaying through PlayingBoostTime count from 1 to 5; FinishLine is 8 and Finished follows
	/// at 9; Crashed through InstantReplay are single bits from 16 up to 512.
	/// </summary>
	public enum GameState {
		None = 0,
		NotPlaying, 
		Tutorial,
		PlayingLoading,
		PlayingGo,
		PlayingBoostTime,
		FinishLine = 1 << 3,
		Finished,
		Crashed = 1 << 4,
		TitleScreen = 1 << 5,
		LevelSelect = 1 << 6,
		Loading = 1 << 7,
		Playing = 1 << 8,
		InstantReplay = 1 << 9
	}
	
	public enum InterfaceState {
		None,
		Loading,
		TitleScreen,
		MainMenu,
		StoreMenu,
		CharacterStore,
		VehicleStore,
		ConsumablesStore,
		LevelSelect,
		PlayingStartCountDown,
		Playing,
		PlayingBoosting,
		PlayingFinishRace,
		PlayingPaused,
		PlayingCrashed,
		ViewpointOrbit,
		Settings,
		Options,
		Credits,
		InAppPurchase,
		TeaserTrailer,
		TeaserTrailerSign,
		ChooseControlStyle,
		Back,
		Crashed,
		FinishLine,
		Equipment,
		Store,
		Stats,
		Development,
		Crown
	}

	/// <summary>
	/// The explicit values 0 and 1 line up with the int stored in selectedInputInterface.
	/// </summary>
	public enum InputInterface {
		AnchoredJoystickSlider = 0,
		FixedJoystickSlider = 1
	}
	
	Vector3 lastVehicleFacing;
	Vector3 rotationVehicleInAirTotals;
	Vector3 positionLastAwardedPoints;
	Vector3 positionAtFlightBeginning;
	
	float timerLandingAmplifiedJoint = 0;
	float timerCrashed = 0.0f;
	float timerDelayedPlayHack = 0.0f;
	int countTotalStarsOnPlay = 0;


	public AudioClip audioVehicleLand;
	public AudioClip audioUseParachute;
	public AudioClip audioItemGoldStar;
	public AudioClip audioItemPurpleStar;
	public AudioClip audioItemBlackStar;
	public AudioClip audioItemCoin;
	public AudioClip audioItemCoinMultiple;
	public AudioClip audioTimesUp;
	public AudioClip audioWipeout;
	public AudioClip audioFinishRing0;
	public AudioClip audioFinishRing1;
	public AudioClip audioFinishRing2;
	public AudioClip audioFinishRing3;
	public AudioClip audioFinishRing4;
	public AudioClip audioButtonPlay;
	public AudioClip audioButtonSelect;
	public AudioClip audioButtonBack;
	public AudioClip audioButtonRestart;
	
	public AudioClip audioFinishLine;
	public AudioClip audioStoreBuy;
	public AudioClip audioStoreCantAfford;
	
	public AudioClip audioTitlescreenLogo;

	public AudioClip audioHeroCollision;
	public AudioClip audioHeroCollisionLava;
	public AudioClip audioHeroCollisionWater;
	public AudioClip audioTransportCollision;
	public AudioClip audioBoost;
	
	ShuffleBagCollection<string> shuffleBag;
	int seedShuffleBag = 0;
	
	#region PRIVATE/FINAL OBJECTS
	public List<GameObject> listSegmentRootCoins;
	public GameObject[] segmentInstances;
	public GameObject[] coinInstances;
	public GameObject[] finishTargetsOn;
	public GameObject[] finishTargetsOff;
	
	public PlayerEquipmentInventory inventory;
	public Level level;
	ParticleSystem particlesLevel;
	Vector3 positionParticlesLevel;
	bool isControllerConnected;
	#endregion
	
	/// <summary>
	/// return the result of the native Android UI_MODE_TYPE_TELEVISION check
	/// </summary>
	bool IsAndroidTV()
	{
		// Asks the running Android activity for its UI mode service and compares the current mode
		// type with the platform's television constant read from
		// android.content.res.Configuration. The result is true only when the two are equal.
		bool flag = false;
	    var actClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
	    var act = actClass.GetStatic<AndroidJavaObject>("currentActivity");

	    var contextClass = new AndroidJavaClass("android.content.Context");
	    var uiService = contextClass.GetStatic<AndroidJavaObject>("UI_MODE_SERVICE");
	    var uiModeManager = act.Call<AndroidJavaObject>("getSystemService",uiService);

	    int uiModeType = uiModeManager.Call<int>("getCurrentModeType");

	    var configClass = new AndroidJavaClass("android.content.res.Configuration");
	    var UI_MODE_TYPE_TELEVISION = configClass.GetStatic<int>("UI_MODE_TYPE_TELEVISION");

	    if(UI_MODE_TYPE_TELEVISION == uiModeType) {
	       flag = true;
	    } else {
	       flag = false;  
	    }
	    return flag;
	}

	/// <summary>
	/// Each overlap adds one to the camera manager's count and freezes this object's rigidbody, so
	/// physics cannot move it while it is inside another collider. Nothing happens when cameraMan
	/// is null.
	/// </summary>
	void OnTriggerEnter( Collider other ) {
		if(cameraMan != null) {
			cameraMan.countCollisionsAtPresent++;
			cameraMan.isUsingPhysicsTemporarily = true;
			collider.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
		}
	}	

	void OnTriggerExit( Collider other ) {
		if(cameraMan != null) {
			cameraMan.countCollisionsAtPresent--;
			// The constraints are released only once the count falls to zero or below, so leaving
			// one of two overlapping colliders keeps the body frozen.
			if(cameraMan.countCollisionsAtPresent <= 0) {
				cameraMan.isUsingPhysicsTemporarily = false;
				collider.rigidbody.constraints = RigidbodyConstraints.None;
			}
		}

	}

	public void TriggeredCrash() {
		// A completed flow is left alone, so a second trigger hit after the flow has finished does
		// not reverse it again.
		if(flowCurrent.state != GoTweenState.Complete) {
			shouldDropHat = true;
			goCharacter.transform.parent = null;
			if(level.currentLevel.objective == LevelValue.LevelObjective.Tutorial) {
				// Setting fixedDeltaTime to timeScale times 0.02 keeps 50 physics steps per scaled
				// second; at 1.34 the step is 0.0268 seconds.
				Time.timeScale = 1.34f;
				Time.fixedDeltaTime = Time.timeScale * 0.02f;
				// In the tutorial a crash does not reverse the flow; the level restarts through
				// the same path as the Restart button, and the method returns early.
				ShowQuickInfo( "Let's try again", Color.yellow, 46 );
				Button_OnDown("Restart");
				return;
			}
			// Doubling the flow's time scale and making every property linear means the reverse
			// playback runs at a steady speed in half the forward time.
			flowCurrent.timeScale = 2f;
			foreach(AbstractTweenProperty ap in flowCurrent.allTweenProperties()) {
				ap.setEaseType(GoEaseType.Linear);
			}
			flowCurrent.playBackwards();
			// The complete handler is set after playBackwards, and the "playing_crashed" key tells
			// onTweenComplete which result to show once the reverse playback reaches the start.
			flowCurrent.setOnCompleteHandler(c => onTweenComplete("playing_crashed", string.Empty) );
			SetupCameraSequence(GameState.Crashed);
		}
	}

	public void TriggeredFinishTutorial() {
		if(flowCurrent.state != GoTweenState.Complete) {
			Time.timeScale = 1.34f;
			Time.fixedDeltaTime = Time.timeScale * 0.02f;
			// The tutorial counts as finished only when the player reaches this trigger at step
			// 14; at any other step it shows a retry message and restarts.
			if(level.currentLevel.indexTutorialStep != 14) {
				ShowQuickInfo( "Let's try again", Color.yellow, 46 );
				Button_OnDown("Restart");
				return;
			}
			// Both bodies are frozen so the vehicle and character stay where they finished while
			// the camera orbits them.
			goVehicle.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
			goCharacter.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
			flowCurrent.timeScale = 2f;
			foreach(AbstractTweenProperty ap in flowCurrent.allTweenProperties()) {
				ap.setEaseType(GoEaseType.Linear);
			}
			flowCurrent.playBackwards();
			flowCurrent.setOnCompleteHandler(c => onTweenComplete("tutorial_finished", string.Empty) );
			// Switches the current camera node to a horizontal orbit: it circles at 15 on X with
			// no Y change, holds a height of 50 and a distance of 5, and the distance does not
			// change.
			cameraMan.GetNode().type = CameraNode.CameraNodeType.OrbitHorizontal;
			cameraMan.GetNode().orbitXSpeed = 15f;
			cameraMan.GetNode().orbitYSpeed = 0f;
			cameraMan.GetNode().orbitY = 50f;
			cameraMan.GetNode().orbitDistance = 5f;
			cameraMan.GetNode().orbitDistanceSpeed = 0f;
			QueueBottomMessage("Basic Training", "You have successfully completed basic training.", Vector2.zero, string.Empty, 3.0f);
			ShowNextBottomMessage();
			// Moves the step past 14, so hitting this trigger again in the same run takes the
			// retry branch above.
			level.currentLevel.indexTutorialStep++;
		}
	}

	public void TriggeredFinish() {
		if(flowCurrent.state != GoTweenState.Complete) {
			// The finish metric is counted before the completion check on the flow matters again,
			// once for each trigger hit while the flow is still running.
			score.achievements.IncrementMetric("metricTotalFinishes");
			
			flowCurrent.timeScale = 2f;
			foreach(AbstractTweenProperty ap in flowCurrent.allTweenProperties()) {
				ap.setEaseType(GoEaseType.Linear);
			}
			flowCurrent.playBackwards();
			flowCurrent.setOnCompleteHandler(c => onTweenComplete("playing_finished", string.Empty) );
			SetupCameraSequence(GameState.FinishLine);
		}
	}
	
	/// <summary>
	/// Each entry restarts the lava particles from the beginning by stopping and then playing them,
	/// and pushes the vehicle up with a force 100 times larger than the water push.
	/// </summary>
	public void TriggeredLava() {
		if(this.goVehicle != null) {
			score.achievements.IncrementMetric("metricHitLava");
			if(particlesLava != null) {
				particlesLava.Stop();
				particlesLava.Play();
			}
			this.goVehicle.rigidbody.AddForce(Vector3.up * 120000.0f);
		}
	}
	public void TriggeredWater() {
		if(this.goVehicle != null) {
			score.achievements.IncrementMetric("metricHitWater");
			if(particlesWater != null) {
				particlesWater.Stop();
				particlesWater.Play();
			}
			this.goVehicle.rigidbody.AddForce(Vector3.up * 1200.0f);
		}
	}
	
	void onDropItem(BaseItem item) {
	}
	
	/// <summary>
	/// Items are sorted by substrings of their GameObject name: a name containing "Star" counts as
	/// a star and one containing "Coin" counts as a coin. A name with both is handled by both
	/// branches unless the star branch returns early.
	/// </summary>
	void onGetItem(BaseItem item) {		
		if(item.gameObject.name.Contains("Star") == true) {
			score.achievements.IncrementMetric("metricTotalStars");
			if(item.gameObject.name.Contains("Gold") == true) {
				if(audioItemGoldStar != null) {
					Camera.main.audio.PlayOneShot(audioItemGoldStar);
				}
				score.achievements.IncrementMetric("metricTotalYellowStars");
			}
			if(item.gameObject.name.Contains("Red") == true) {
				if(audioItemGoldStar != null) {
					Camera.main.audio.PlayOneShot(audioItemGoldStar);
				}
				score.achievements.IncrementMetric("metricTotalRedStars");
			}
			if(item.gameObject.name.Contains("Purple") == true) {
				if(audioItemGoldStar != null) {
					Camera.main.audio.PlayOneShot(audioItemGoldStar);
				}
				score.achievements.IncrementMetric("metricTotalPurpleStars");
			}
			// The Grand check sits inside the star branch, so a grand star's name must also
			// contain "Star". It saves the level's fourth-star key, swaps the finished-screen icon
			// to the lit sprite and saves metrics, then returns before the index parsing and coin
			// handling below.
			if(item.gameObject.name.Contains("Grand") == true) {
				//unlock 4th star
				if(audioItemGoldStar != null) {
					Camera.main.audio.PlayOneShot(audioItemGoldStar);
				}
				PlayerPrefs.SetInt("Star" + level.currentLevel.key + "-10", 1);
				GameObject goStarAtPlacement = GameObject.Find ("GUI/Finished/Canvas/ButtonStarBank/GrandStar");
				Image iconStar = goStarAtPlacement.GetComponent<Image>();
				iconStar.sprite = Resources.Load<Sprite>("GUI/StarTier4_On");
				score.achievements.IncrementMetric("metricTotalGrandStars");
				score.achievements.SaveAchievementsAndMetrics();
				return;
			}
			
			int indexLevelStarDetected;
			// The star's slot comes from the last character of its name, made zero-based: a name
			// ending in "3" sets boolStarsThisRound[2].
			Int32.TryParse(item.gameObject.name.Substring(item.gameObject.name.Length - 1), out indexLevelStarDetected);
			indexLevelStarDetected--;

			score.boolStarsThisRound [indexLevelStarDetected] = true;
			RefreshInterfacePlayingStars(indexLevelStarDetected);
			// The per-level collected count starts at 1 on the first pickup and goes up by one on
			// each later pickup.
			if(PlayerPrefs.HasKey("CountStarsCollected" + level.currentLevel) == true) {
				PlayerPrefs.SetInt("CountStarsCollected" + level.currentLevel, PlayerPrefs.GetInt("CountStarsCollected" + level.currentLevel) + 1);
			} else {
				PlayerPrefs.SetInt("CountStarsCollected" + level.currentLevel, 1);
			}
		}
		// Each coin adds one to the round count and to two metrics, even when the sound limiter
		// blocks the sound.
		if(item.gameObject.name.Contains("Coin") == true) {
			if(audioItemCoin != null && timerCoinAudioLimiter < 0) {
				Camera.main.audio.PlayOneShot(audioItemCoin);
				timerCoinAudioLimiter = Game.constCoinAudioLimiter;
			}
			score.countCoinsThisRound++;
			score.achievements.IncrementMetric("metricTotalCoins");
			score.achievements.IncrementMetric("metricCoinsInRound");
			UpdatePlayingCoinsText();
		}
	}

	/// <summary>
	/// Only node id 100 does anything. Reaching it ends skip-boost use, moves the camera one unit
	/// above and three units behind the character, and aims it at a fixed point far ahead at (0,
	/// 30, 500).
	/// </summary>
	void onCameraNodeBegin( CameraNode node ) {
		if(node.id == 100) {
			Debug.Log("Camera is now following the character!");
			canUseSkipBoost = false;
			cameraMan.camera.transform.position = goCharacter.transform.position - new Vector3(0,-1,3);
			cameraMan.camera.transform.LookAt(new Vector3(0,30,500));
			// Resumes the race flow forward from this camera node.
			flowCurrent.playForward();
			// All four tweens start at time 0 of a self-removing flow: the boost canvas shrinks to
			// zero over half a second while the three ActionDisabled images grow to full size over
			// one second.
			GoTweenFlow flowFadeBoostOut = new GoTweenFlow();
			GameObject go; RectTransform rt;
			go = GameObject.Find ("GUI/Playing/Canvas/BoostCanvas");
			rt = go.GetComponent<RectTransform>();
			flowFadeBoostOut.insert(0, new GoTween(rt, 0.5f, new GoTweenConfig().vector3Prop("localScale", new Vector3(0,0,0), false).setEaseType(GoEaseType.ExpoIn) ) );
			go = GameObject.Find ("GUI/Playing/Canvas/ActionDisabled_1");
			rt = go.GetComponent<RectTransform>();
			flowFadeBoostOut.insert(0, new GoTween(rt, 1f, new GoTweenConfig().vector3Prop("localScale", new Vector3(1,1,1), false).setEaseType(GoEaseType.ExpoIn) ) );
			go = GameObject.Find ("GUI/Playing/Canvas/ActionDisabled_2");
			rt = go.GetComponent<RectTransform>();
			flowFadeBoostOut.insert(0, new GoTween(rt, 1f, new GoTweenConfig().vector3Prop("localScale", new Vector3(1,1,1), false).setEaseType(GoEaseType.ExpoIn) ) );
			go = GameObject.Find ("GUI/Playing/Canvas/ActionDisabled_3");
			rt = go.GetComponent<RectTransform>();
			flowFadeBoostOut.insert(0, new GoTween(rt, 1f, new GoTweenConfig().vector3Prop("localScale", new Vector3(1,1,1), false).setEaseType(GoEaseType.ExpoIn) ) );
			flowFadeBoostOut.autoRemoveOnComplete = true;
			flowFadeBoostOut.playForward();
			// The boost meter chain is destroyed only when one exists, since it can be null.
			if(tweenBoostMeter != null) {
				tweenBoostMeter.destroy();
			}
		}
	}
}
