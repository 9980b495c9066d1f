/*
 * Runs the game's per-frame and per-physics-step logic and holds two helpers that count saved star
 * keys in groups of three. Update works in real (unscaled) time for housekeeping: it flushes
 * preferences, auto-hides bottom messages, maps keyboard and gamepad input onto the on-screen
 * equipment buttons by sending synthesized UI events, awards distance points and shows or hides
 * equipment buttons by cooldown. FixedUpdate holds physics off until a start delay runs out, moves
 * from loading to playing, runs the level countdown, applies vehicle controls and advances the
 * tutorial step by step, including slow motion. Both read and change the shared stateGameCurrent,
 * stateVehicle flags and the tutorial fields on level.currentLevel.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using InControl;

public partial class Game : MonoBehaviour
{
	void Update()
	{
        // While the start delay is positive, Update does nothing. Only FixedUpdate counts the
        // delay down, and it turns vehicle and player physics back on when the delay drops below
        // zero, so Update resumes on the frames after that.
        if (timerDelayedPlayHack > 0f)
        {
            return;
        }
		// Unscaled time keeps the flush interval at about five real seconds even while the
		// tutorial runs at timeScale 0.3 or 1.34.
		timerPlayerPrefsSave -= Time.unscaledDeltaTime;
		if (timerPlayerPrefsSave < 0f)
		{
			// Reset to 5 rather than adding 5, so any overshoot is dropped instead of carried into
			// the next interval.
			timerPlayerPrefsSave = 5f;
			LanvoTia.PlayerPrefs.Flush();
		}
		// Only messages with a positive timeoutAutoHide count down. A message with zero or less
		// stays up until something else hides it. When the countdown crosses zero, the next queued
		// message replaces it, or the popup closes if the queue is empty; a 3 second timeout shows
		// for about 3 real seconds.
		if (goInterfaceBottomPopup.activeSelf && currentBottomMessage != null)
		{
			if (currentBottomMessage.timeoutAutoHide > 0f)
			{
				currentBottomMessage.timeoutAutoHide -= Time.unscaledDeltaTime;
				if (currentBottomMessage.timeoutAutoHide < 0f)
				{
					if (queueBottomMessages.Count > 0)
					{
						ShowNextBottomMessage();
					}
					else
					{
						HideBottomPopup();
					}
				}
			}
		}
		// Loading and None ignore input here. Playing maps the bumpers onto the restart and back
		// buttons. Every other interface state hands input to gamepad and keyboard menu
		// navigation.
		switch (stateInterface)
		{
		case InterfaceState.Loading:
			break;
		case InterfaceState.Playing:
			this.timerCoinAudioLimiter -= Time.deltaTime;
			if (InputManager.ActiveDevice.RightBumper.WasPressed && stateInterface == InterfaceState.Playing)
			{
				// The right bumper sends pointer-down to the restart button, like the 'r' key
				// further down. The left bumper sends a click to the back button, like escape.
				// GameObject.Find looks up each button by hierarchy path on every press.
				PointerEventData pointer = new PointerEventData(EventSystem.current);
				GameObject buttonRestart = GameObject.Find("GUI/Playing/Canvas/ButtonRestart");
				ExecuteEvents.Execute<IPointerDownHandler>(buttonRestart, pointer, ExecuteEvents.pointerDownHandler);
			}
			if (InputManager.ActiveDevice.LeftBumper.WasPressed && stateInterface == InterfaceState.Playing)
			{
				PointerEventData pointer = new PointerEventData(EventSystem.current);
				GameObject buttonBack = GameObject.Find("GUI/Playing/Canvas/ButtonBack");
				ExecuteEvents.Execute<IPointerClickHandler>(buttonBack, pointer, ExecuteEvents.pointerClickHandler);
			}
			break;
		case InterfaceState.None:
			break;
		default:
			this.GUIGamePadKeyboardNavigation();
			break;
		}
		switch (stateGameCurrent)
		{
		case GameState.TitleScreen:
			break;
		case GameState.LevelSelect:
			break;
		case GameState.InstantReplay:
			break;
		case GameState.Playing:
			// Star levels count the remaining time down and the tutorial counts its step timer up,
			// both in real seconds, so tutorial waits stay the same length in slow motion.
			// FixedUpdate reads both timers.
			if (this.level.currentLevel.objective == LevelValue.LevelObjective.Stars)
			{
				timerLevelPlayingTime -= Time.unscaledDeltaTime;
			}
			else if (this.level.currentLevel.objective == LevelValue.LevelObjective.Tutorial)
			{
				this.level.currentLevel.timerTutorial += Time.unscaledDeltaTime;
			}
			// Without a spring object the run's equipment is not set up. Returning here also skips
			// the particle following at the end of Update.
			if (this.goSpring == null)
			{
				return;
			}
			// Cooldowns tick only while the matching button is disabled. The buttons are switched
			// back on further down once the timer drops below zero.
			if (!this.buttonParachute.enabled)
			{
				this.inventory.selectedChute.timerCooldown -= Time.deltaTime;
			}
			if (!this.buttonRocket.enabled)
			{
				this.inventory.selectedRocket.timerCooldown -= Time.deltaTime;
			}
			// Each frame can give at most one award of 10 points and 1 distance, and the baseline
			// jumps to the current position. For example, moving 2.5 units forward in one frame
			// gives one award, and the extra 1.5 units is not counted.
			if (this.goCharacter.transform.position.z - this.positionLastAwardedPoints.z > 1f)
			{
				this.positionLastAwardedPoints = this.goCharacter.transform.position;
				this.score.points += 10L;
				this.score.distanceThisRound++;
			}
			this.textPlayingScore.text = string.Empty + this.score.points;
			// Scaled time gathers while the Crashed flag is set. Nothing in this method resets
			// timerCrashed, so once it passes maxTimeBeforeConsideredCrashed, TriggeredCrash is
			// called on each frame that still reaches this point with the flag set.
			if ((this.stateVehicle & VehicleState.Crashed) == VehicleState.Crashed)
			{
				this.timerCrashed += Time.deltaTime;
				if (this.timerCrashed > this.maxTimeBeforeConsideredCrashed)
				{
					this.TriggeredCrash();
				}
			}
			if (Input.GetKeyDown("r"))
			{
				Button_OnDown("Restart");
			}
			if (Input.GetKeyDown("escape"))
			{
				Button_OnClick("Back");
			}
			// While the boost meter tween runs and skipping is allowed, any key skips the star
			// preview. A gamepad button also hides the two Playing panels. The return skips
			// equipment input, the button updates and the particle following for this frame.
			if (this.tweenBoostMeter != null && this.tweenBoostMeter.state == GoTweenState.Running && Input.anyKeyDown && this.canUseSkipBoost)
			{
				if (InputManager.ActiveDevice != null && InputManager.ActiveDevice.AnyButton)
				{
					dictInterface["Playing0"].SetActive(false);
					dictInterface["Playing1"].SetActive(false);
				}
				Button_OnDown("SkipStarPreview");
				return;
			}
			else
			{
				// Rocket and spring get a pointer-down and then a submit event, so they act as if
				// clicked or submitted.
				if (Input.GetKeyDown("i") || InputManager.ActiveDevice.Action3.WasPressed || Input.GetKeyDown("space"))
				{
					if (this.buttonRocket.enabled)
					{
						PointerEventData data = new PointerEventData(EventSystem.current);
						ExecuteEvents.Execute<IPointerDownHandler>(this.buttonRocket.gameObject, data, ExecuteEvents.pointerDownHandler);
						ExecuteEvents.Execute<ISubmitHandler>(this.buttonRocket.gameObject, data, ExecuteEvents.submitHandler);
					}
				}
				if (Input.GetKeyDown("p") || InputManager.ActiveDevice.Action2.WasPressed)
				{
					if (this.buttonSpring.interactable)
					{
						PointerEventData data = new PointerEventData(EventSystem.current);
						ExecuteEvents.Execute<IPointerDownHandler>(this.buttonSpring.gameObject, data, ExecuteEvents.pointerDownHandler);
						ExecuteEvents.Execute<ISubmitHandler>(this.buttonSpring.gameObject, data, ExecuteEvents.submitHandler);
					}
				}
				// The parachute is held. Pressing sends pointer-enter and pointer-down, and
				// releasing o, Action1 or the middle mouse button sends pointer-up and ends its
				// use, but only while the parachute object is active.
				if (Input.GetKeyDown("o") || InputManager.ActiveDevice.Action1.WasPressed)
				{
					if (this.buttonParachute.interactable)
					{
						PointerEventData data = new PointerEventData(EventSystem.current);
						ExecuteEvents.Execute<IPointerEnterHandler>(this.buttonParachute.gameObject, data, ExecuteEvents.pointerEnterHandler);
						ExecuteEvents.Execute<IPointerDownHandler>(this.buttonParachute.gameObject, data, ExecuteEvents.pointerDownHandler);
					}
				}
				if (Input.GetKeyUp("o") || InputManager.ActiveDevice.Action1.WasReleased || Input.GetMouseButtonUp(2))
				{
					if (this.goParachute.activeSelf)
					{
						PointerEventData data = new PointerEventData(EventSystem.current);
						ExecuteEvents.Execute<IPointerUpHandler>(this.buttonParachute.gameObject, data, ExecuteEvents.pointerUpHandler);
						this.EndUsingEquipment(this.inventory.selectedChute);
					}
				}
				// The parachute button shows only in flight and after its cooldown has run out. On
				// the ground it is disabled, which also lets its cooldown keep ticking down.
				if ((this.stateVehicle & VehicleState.InFlight) == VehicleState.InFlight)
				{
					if (this.inventory.selectedChute.timerCooldown < 0f)
					{
						this.buttonParachute.image.enabled = this.buttonParachute.enabled = this.buttonParachute.interactable = true;
					}
				}
				else
				{
					this.buttonParachute.image.enabled = this.buttonParachute.enabled = this.buttonParachute.interactable = false;
				}
				// The bounce tween runs only on a change of state, because enabled is checked
				// before it is set. Without that check, a new 0.5 second scale tween would start
				// every frame.
				if (this.inventory.selectedRocket.timerCooldown < 0f)
				{
					if (!this.buttonRocket.enabled)
					{
						GoTween tween = new GoTween(this.buttonRocket.GetComponent<RectTransform>(), 0.5f, new GoTweenConfig().vector3Prop("localScale", new Vector3(1f, 1f, 1f), false).setEaseType(GoEaseType.BounceInOut));
						tween.autoRemoveOnComplete = true;
						Go.addTween(tween);
					}
					this.buttonRocket.enabled = true;
				}
                else
                {
                    if (this.buttonRocket.enabled)
                    {
                        GoTween tween = new GoTween(this.buttonRocket.GetComponent<RectTransform>(), 0.5f, new GoTweenConfig().vector3Prop("localScale", new Vector3(0f, 0f, 0f), false).setEaseType(GoEaseType.BounceInOut));
                        tween.autoRemoveOnComplete = true;
                        Go.addTween(tween);
                        Debug.Log("Fade rocket button");
                    }
                    this.buttonRocket.enabled = false;
                }
                // The equipment root copies the vehicle's position and rotation each frame, so the
                // attached gear moves with the vehicle.
                UpdateMeshAnimationsByPhysics();
                this.goRootEquipment.transform.position = this.goVehicle.transform.position;
                this.goRootEquipment.transform.rotation = this.goVehicle.transform.rotation;
                UpdateInUseEquipment();
            }
			break;
		case GameState.Crashed:
			// A crashed run keeps its mesh animations and equipment following the vehicle, but
			// takes no input.
			if (this.goSpring == null)
			{
				return;
			}
			this.goRootEquipment.transform.position = this.goVehicle.transform.position;
			this.goRootEquipment.transform.rotation = this.goVehicle.transform.rotation;
			UpdateMeshAnimationsByPhysics();
			break;
		case GameState.FinishLine:
			// Confetti stays 3 units above the character while the finish line state lasts.
			if (this.goConfetti != null)
			{
				this.goConfetti.transform.position = this.goCharacter.transform.position + new Vector3(0f, 3f, 0f);
			}
			UpdateMeshAnimationsByPhysics();
			this.goRootEquipment.transform.position = this.goVehicle.transform.position;
			this.goRootEquipment.transform.rotation = this.goVehicle.transform.rotation;
			break;
		}
		// Lava and water particles follow the character in every state that gets this far.
		if (this.particlesLava != null && this.goCharacter != null)
		{
			this.particlesLava.transform.position = this.goCharacter.transform.position;
		}
		if (this.particlesWater != null && this.goCharacter != null)
		{
			this.particlesWater.transform.position = this.goCharacter.transform.position;
		}
	}
	void FixedUpdate()
	{
		// Inside FixedUpdate, Time.deltaTime is the fixed step. The frame on which the timer
		// crosses zero turns physics on, and every frame returns while the delay is active.
		if (timerDelayedPlayHack > 0f)
		{
			timerDelayedPlayHack -= Time.deltaTime;
			if (timerDelayedPlayHack < 0f)
			{
				this.ToggleVehicleAndPlayerPhysics(true);
			}
			return;
		}

        switch (stateGameCurrent)
        {
            case GameState.Loading:
                // Loading moves on only after loading is complete and more than 3 seconds of
                // waiting have built up. The loading image then slides to x 1400 over 1.5 seconds
                // while the state has already changed to Playing. Clearing the flag and the timer
                // keeps this from running twice.
                if (isLoadingComplete && timeLoadingWait > 3f)
                {
                    GoTweenFlow flow = new GoTweenFlow();
                    GameObject go = GameObject.Find("GUI/Loading/Canvas/Image");
                    RectTransform rt = go.GetComponent<RectTransform>();
                    flow.insert(0f, new GoTween(rt, 1.5f, new GoTweenConfig().vector2Prop("anchoredPosition", new Vector2(1400f, 0f), false).setEaseType(GoEaseType.SineOut)));
                    flow.setOnCompleteHandler(delegate(AbstractGoTween c)
                    {
                        this.onTweenComplete("loading_complete", string.Empty);
                    });
                    flow.autoRemoveOnComplete = true;
                    flow.playForward();
                    ChangeGameState(GameState.Playing);
                    SetupGUIWithSelectedEquipment();
                    dictInterface["Loading"].SetActive(true);
                    timeLoadingWait = 0f;
                    isLoadingComplete = false;
                }
                timeLoadingWait += Time.deltaTime;
                break;
            case GameState.Crashed:
                // The crown on the character is swapped for a free crown with a collider and
                // rigidbody at the same pose. The flag is cleared even when no crown is found, so
                // this runs once per crash.
                if (shouldDropHat)
                {
                    GameObject goHat = getChildGameObject(goCharacter, "Crown(Clone)");
                    if (goHat != null)
                    {
                        Destroy(goHat);
                        GameObject goFallingCrown = (GameObject)Instantiate(Resources.Load("Prefabs/Player/Crown"), goHat.transform.position, goHat.transform.rotation);
                        goFallingCrown.AddComponent<BoxCollider>();
                        goFallingCrown.AddComponent<Rigidbody>().collisionDetectionMode = CollisionDetectionMode.Continuous;
                    }
                    shouldDropHat = false;
                }
                break;
            case GameState.FinishLine:
                break;
            case GameState.InstantReplay:
                break;
            case GameState.Playing:
                // F0 rounds the value, so 14.6 shows as "15" but is already red because it is at
                // or below 15.
                textPlayingTime.text = String.Format("{0:F0}", timerLevelPlayingTime);
                if (timerLevelPlayingTime <= 15f)
                {
                    textPlayingTime.color = Color.red;
                }
                else
                {
                    textPlayingTime.color = Color.white;
                }
                // Setting the state to None stops this block from running again. The character is
                // detached by destroying the joint and thrown upward. The tutorial restarts at
                // once. Other levels play the current flow backwards at double speed with SineIn
                // easing and then report "playing_crashed".
                if (timerLevelPlayingTime <= 0f)
                {
                    Camera.main.audio.PlayOneShot(audioTimesUp);
                    stateGameCurrent = GameState.None;
                    timerLevelPlayingTime = 0f;

                    //Let character go
                    Destroy(jointVehicleToCharacter);
                    Transform tRoot = goCharacter.transform.Find("Root");
                    if (tRoot != null)
                    {
                        tRoot.gameObject.SetActive(true);
                    }
                    goCharacter.rigidbody.AddForce(Vector3.up * 9000f);

                    ShowQuickInfo("Times up!", Vector4.one, 46);

                    //Special case if this is the tutorial
                    if (level.currentLevel.objective == LevelValue.LevelObjective.Tutorial)
                    {
                        ShowQuickInfo("Let's try again", Color.yellow, 46);

                        Button_OnDown("Restart");
                        return;
                    }
                    else
                    {
                        flowCurrent.timeScale = 2f;
                        foreach (AbstractTweenProperty prop in flowCurrent.allTweenProperties())
                        {
                            prop.setEaseType(GoEaseType.SineIn);
                        }
                        flowCurrent.playBackwards();
                        flowCurrent.setOnCompleteHandler(delegate(AbstractGoTween c)
                        {
                            this.onTweenComplete("playing_crashed", string.Empty);
                        });
                    }

                }
                // Returning here also skips the vehicle and character state update, the camera and
                // the level particles below.
                if (this.goSpring == null)
                {
                    return;
                }
                switch (level.currentLevel.objective)
                {
                    case LevelValue.LevelObjective.Tutorial:
                        {
                            //Drive
                            if ((this.stateVehicle & VehicleState.InFlight) != VehicleState.InFlight)
                            {
                                HandleVehicleOnGroundControls();
                            }
                            else
                            {
                                HandleVehicleInFlightControls();
                            }
                            //Trigger messages
                            switch (level.currentLevel.indexTutorialStep)
                            {
                                case 0:
                                    {
                                        QueueBottomMessage("Basic Training", "Learning the basics only takes a few seconds.", Vector2.zero, string.Empty, 3f);
                                        ShowNextBottomMessage();
                                        //Increment
                                        level.currentLevel.indexTutorialStep++;
                                        break;
                                    }
                                case 1:
                                    {
                                        // For the first 2 seconds the vehicle drives itself. A
                                        // push at 5% of wheel force is applied at each rear wheel,
                                        // downforce is added, and speed is limited to
                                        // wheelsMaxVelocity.
                                        if (this.level.currentLevel.timerTutorial < 2f)
                                        {
                                            this.goVehicle.rigidbody.AddForceAtPosition(this.goVehicle.transform.forward * 0.05f * Time.fixedDeltaTime * this.inventory.selectedWheels.forceWheels, this.colliderWheels[REAR_LEFT].transform.position);
                                            this.goVehicle.rigidbody.AddForceAtPosition(this.goVehicle.transform.forward * 0.05f * Time.fixedDeltaTime * this.inventory.selectedWheels.forceWheels, this.colliderWheels[REAR_RIGHT].transform.position);
                                            if (this.defVehicle.constantForceOnGroundY != 0f)
                                            {
                                                this.goVehicle.rigidbody.AddForce(-Vector3.up * this.defVehicle.constantForceOnGroundY, ForceMode.Acceleration);
                                            }
                                            //Clamp velocity
                                            this.goVehicle.rigidbody.velocity = Vector3.ClampMagnitude(this.goVehicle.rigidbody.velocity, inventory.selectedWheels.wheelsMaxVelocity);
                                            // The speed fraction, eased by Hermite, adds extra
                                            // downforce and raises the centre of mass. Its y is
                                            // y(0.25 + 0.75p): with y = 1 it is 0.25 at rest and 1
                                            // at full speed.
                                            float percentVelocity = this.goVehicle.rigidbody.velocity.magnitude / inventory.selectedWheels.wheelsMaxVelocity;
                                            percentVelocity = Mathfx.Hermite(0f, 1f, percentVelocity);
                                            this.goVehicle.rigidbody.AddForce((-Vector3.up * (this.defVehicle.constantForceOnGroundY * 0.75f)) * percentVelocity, ForceMode.Acceleration);
                                            this.goVehicle.rigidbody.centerOfMass = new Vector3(defVehicle.centerOfMass.x, this.defVehicle.centerOfMass.y - (this.defVehicle.centerOfMass.y * .75f - (percentVelocity * (this.defVehicle.centerOfMass.y * .75f))), defVehicle.centerOfMass.z);
                                        }
                                        // After 6 seconds only the spring button stays visible,
                                        // and step 2 gives the prompt.
                                        if (this.level.currentLevel.timerTutorial > 6f)
                                        {
                                            level.currentLevel.indexTutorialStep++;
                                            level.currentLevel.timerTutorial = 0f;
                                            GUITweenVisibility("GUI/Playing/Canvas/ButtonSpring", true);
                                            GUITweenVisibility("GUI/Playing/Canvas/ButtonRocket", false);
                                            GUITweenVisibility("GUI/Playing/Canvas/ButtonParachute", false);
                                        }
                                        break;
                                    }
                                case 2:
                                    {
                                        ShowQuickInfo("Use Spring to jump",Color.white,46);
                                        level.currentLevel.indexTutorialStep++;
                                        level.currentLevel.timerTutorial = 0f;
                                        break;
                                    }
                                case 3:
                                    {
                                        if (level.currentLevel.timerTutorial > 2f)
                                        {
                                            // Setting fixedDeltaTime to timeScale × 0.02 keeps
                                            // physics stepping every 0.02 real seconds, so slow
                                            // motion stays smooth. At 0.3 the step is 0.006 scaled
                                            // seconds.
                                            Time.timeScale = 0.3f;
                                            Time.fixedDeltaTime = Time.timeScale * .02f;
                                            GUITweenHighlight("GUI/Playing/Canvas/ButtonSpring", 2f, 9, 0f);
                                            level.currentLevel.indexTutorialStep++;
                                            level.currentLevel.timerTutorial = 0f;
                                            level.currentLevel.isTutorialWaitingOnInput = true;
                                        }
                                        break;
                                    }
                                case 4:
                                    {
                                        // After 5 seconds with no spring input, normal tutorial
                                        // speed of 1.34 returns and the index goes back to step 2
                                        // to repeat the prompt.
                                        if (level.currentLevel.isTutorialWaitingOnInput && level.currentLevel.timerTutorial > 5f)
                                        {
                                            level.currentLevel.timerTutorial = 0f;
                                            Time.timeScale = 1.34f;
                                            Time.fixedDeltaTime = Time.timeScale * .02f;
                                            level.currentLevel.indexTutorialStep = 2;
                                            level.currentLevel.isTutorialWaitingOnInput = false;
                                        }
                                        break;
                                    }
                                case 5:
                                    {
                                        // Reached once the spring was used. Speed returns to 1.34
                                        // before the praise.
                                        Time.timeScale = 1.34f;
                                        Time.fixedDeltaTime = Time.timeScale * .02f;
                                        level.currentLevel.timerTutorial = 0f;
                                        ShowQuickInfo("Good job!", Color.white, 46);
                                        level.currentLevel.indexTutorialStep++;
                                        break;
                                    }
                                case 6:
                                    {

                                        if (level.currentLevel.timerTutorial > 3f)
                                        {
                                            ShowQuickInfo("Now let's rocket", Color.white, 46);
                                            GUITweenVisibility("GUI/Playing/Canvas/ButtonSpring", false);
                                            GUITweenVisibility("GUI/Playing/Canvas/ButtonRocket", true);
                                            level.currentLevel.timerTutorial = 0f;
                                            level.currentLevel.indexTutorialStep++;
                                        }
                                        break;
                                    }
                                case 7:
                                    {
                                        if (level.currentLevel.timerTutorial > 1.5f)
                                        {
                                            Time.timeScale = .3f;
                                            Time.fixedDeltaTime = Time.timeScale * .02f;
                                            GUITweenHighlight("GUI/Playing/Canvas/ButtonRocket", 2f, 9, 0f);
                                            level.currentLevel.isTutorialWaitingOnInput = true;
                                            level.currentLevel.timerTutorial = 0f;
                                            level.currentLevel.indexTutorialStep++;
                                        }
                                        break;
                                    }
                                case 8:
                                    {
                                        // After 4 seconds with no rocket input, the index goes
                                        // back to 7. The timer is still above 1.5, so step 7 fires
                                        // again on the next physics step, re-highlights the
                                        // rocket, and resets the timer.
                                        if (level.currentLevel.isTutorialWaitingOnInput && level.currentLevel.timerTutorial > 4f)
                                        {
                                            level.currentLevel.indexTutorialStep--;
                                        }
                                        break;
                                    }
                                case 9:
                                    {
                                        GUITweenVisibility("GUI/Playing/Canvas/ButtonRocket", false);

                                        Time.timeScale = 1.34f;
                                        Time.fixedDeltaTime = Time.timeScale * .02f;
                                        ShowQuickInfo("Use ramp to jump", Color.white, 46);
                                        level.currentLevel.indexTutorialStep++;
                                        break;
                                    }
                                case 10:
                                    {
                                        // This step waits until the vehicle is airborne, for
                                        // example from the ramp.
                                        if ((this.stateVehicle & VehicleState.InFlight) == VehicleState.InFlight)
                                        {
                                            ShowQuickInfo("Use Parachute to land", Color.white, 46);
                                            level.currentLevel.indexTutorialStep++;
                                        }
                                        break;
                                    }
                                case 11:
                                    {
                                        GUITweenVisibility("GUI/Playing/Canvas/ButtonParachute", true);

                                        Time.timeScale = .3f;
                                        Time.fixedDeltaTime = Time.timeScale * .02f;
                                        GUITweenHighlight("GUI/Playing/Canvas/ButtonParachute", 2f, 9, 0f);
                                        level.currentLevel.isTutorialWaitingOnInput = true;
                                        level.currentLevel.indexTutorialStep++;
                                        level.currentLevel.timerTutorial = 0f;
                                        break;
                                    }
                                case 12:
                                    {
                                        // While the step still waits for input, a landing (in
                                        // flight on the last step, not now) with the character
                                        // still attached restarts the level. So landing without
                                        // using the parachute means starting over.
                                        if (level.currentLevel.isTutorialWaitingOnInput)
                                        {
                                            if ((this.stateVehiclePrevious & VehicleState.InFlight) == VehicleState.InFlight && (this.stateVehicle & VehicleState.InFlight) != VehicleState.InFlight && (this.stateCharacter & CharacterState.Attached) == CharacterState.Attached && this.stateGameCurrent == GameState.Playing)
                                            {

                                                ShowQuickInfo("Let's try again",Color.yellow,46);
                                                Button_OnDown("Restart");
                                            }
                                        }
                                        break;
                                    }
                                case 13:
                                    {
                                        Time.timeScale = 1.34f;
                                        Time.fixedDeltaTime = Time.timeScale * .02f;
                                        ShowQuickInfo("You learn quick!", Color.white, 46);
                                        ShowQuickInfo("Parachute = Landing", Color.white, 46);
                                        ShowQuickInfo("Coins unlock equipment", Color.white, 46);
                                        ShowQuickInfo("Stars unlock levels", Color.white, 46);
                                        ShowQuickInfo("Have fun", Color.white, 46);

                                        GUITweenVisibility("GUI/Playing/Canvas/ButtonSpring", true);
                                        GUITweenVisibility("GUI/Playing/Canvas/ButtonRocket", true);
                                        GUITweenVisibility("GUI/Playing/Canvas/ButtonParachute", true);

                                        level.currentLevel.indexTutorialStep++;
                                        break;
                                    }
                                case 14:
                                    {
                                        // Step 14 keeps the timer at zero until the index moves to
                                        // 15. The 7.5 second wait of step 15 is measured from that
                                        // moment.
                                        level.currentLevel.timerTutorial = 0f;
                                        break;
                                    }
                                case 15:
                                    {
                                        //Exit back to main menu
                                        if (level.currentLevel.timerTutorial > 7.5f)
                                        {
                                            // The current flow is run forward, completed and
                                            // destroyed before changing to the title screen. Step
                                            // 16 matches no case, so the tutorial logic stops.
                                            DisableAllInterfaces();
                                            flowCurrent.playForward();
                                            flowCurrent.complete();
                                            flowCurrent.destroy();
                                            ChangeInterface(InterfaceState.TitleScreen);
                                            ChangeGameState(GameState.TitleScreen);
                                            //Pass the tutorial
                                            level.currentLevel.indexTutorialStep++;
                                        }
                                        break;
                                    }
                            }

                            break;
                        }
                    default:
                        if ((this.stateVehicle & VehicleState.InFlight) != VehicleState.InFlight)
                        {
                            HandleVehicleOnGroundControls();
                        }
                        else
                        {
                            HandleVehicleInFlightControls();
                        }
                        break;
                }
                break;
        }
		// Vehicle and character flags are recomputed every physics step that gets this far. The
		// tutorial and input code above read them on the next step.
		this.DetermineVehicleAndCharacterState();
		// The camera is updated unless the InstantReplay bit is set in the current game state.
		if ((stateGameCurrent & GameState.InstantReplay) != GameState.InstantReplay)
		{
			this.cameraMan.Update(Time.deltaTime);
		}

        if (particlesLevel != null)
        {
            // The level particles stay centred on the camera: same x, 4 units higher and 100 units
            // ahead in z. The field is reused to avoid making a new vector.
            positionParticlesLevel.x = Camera.main.transform.position.x;
            positionParticlesLevel.z = Camera.main.transform.position.z + 100f;
            positionParticlesLevel.y = Camera.main.transform.position.y + 4f;
            particlesLevel.transform.position = positionParticlesLevel;
        }

    }	
	void LateUpdate()
	{
	}

	   
	/// <summary>
	/// Counts which of the nine keys "Star" + worldlevel + "-1" to "-9" hold a positive value, in
	/// any order, and maps the count to a group: 0–2 gives 0, 3–5 gives 1, 6–8 gives 2 and 9 gives
	/// 3. For example, stars 1, 2 and 7 give a count of 3, so group 1.
	/// </summary>
	int GetStarGroupWorkingOn(string worldlevel)
	{
		int count = 0;
		for (int i = 0; i < 9; i++)
		{
			if (LanvoTia.PlayerPrefs.GetInt("Star" + worldlevel + "-" + (i + 1)) > 0)
			{
				count++;
			}
		}
		if (count < 3)
		{
			return 0;
		}
		if (count >= 3 && count < 6)
		{
			return 1;
		}
		if (count >= 6 && count < 9)
		{
			return 2;
		}
		return 3;
	}
	/// <summary>
	/// Star groups are counted in order. Stars 4–6 are checked only when all of 1–3 are set, and
	/// 7–9 only when all of 1–6 are set. With stars 4–6 set but not 1–3, the tier is 0, while
	/// GetStarGroupWorkingOn gives 1 for the same data. An empty argument uses the current level's
	/// key.
	/// </summary>
	int GetStarTier(string specificlevel = "")
	{
		int count = 0;
		int i;
		int result = 0;
		string worldlevel;
		if (specificlevel.Length > 0)
		{
			worldlevel = specificlevel;
		}
		else
		{
			worldlevel = this.level.currentLevel.key;
		}
		for (i = 0; i < 3; i++)
		{
			if (LanvoTia.PlayerPrefs.GetInt("Star" + worldlevel + "-" + (i + 1)) > 0)
			{
				count++;
			}
			result = 0;
		}
		// With all of the first three stars set, the tier is at least 1, whatever stars 4–6 hold.
		// For example, stars 1–3 plus 4 and 6 give a count of 5, so tier 1.
		if (count == 3)
		{
			for (i = 3; i < 6; i++)
			{
				if (LanvoTia.PlayerPrefs.GetInt("Star" + worldlevel + "-" + (i + 1)) > 0)
				{
					count++;
				}
			}
			result = 1;
		}
		// Reaching six also sets flagStarsTheyAreOn to 2 as a side effect before checking the last
		// group.
		if (count == 6)
		{
			this.flagStarsTheyAreOn = 2;
			for (i = 6; i < 9; i++)
			{
				if (LanvoTia.PlayerPrefs.GetInt("Star" + worldlevel + "-" + (i + 1)) > 0)
				{
					count++;
				}
			}
			result = 2;
		}
		// Only all nine stars, found by the chained checks, give tier 3.
		if (count == 9)
		{
			result = 3;
		}
		return result;
	}
}
