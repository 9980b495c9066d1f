/*
 * Runs the game's top-level state machine and the per-frame vehicle state for the Game component.
 * ChangeGameState resets or totals up the round depending on the target state, writes per-level
 * counters, best score, best time, stars and coins to the PlayerPrefs store, and then switches the
 * camera sequence and interface. ShowQuickInfo feeds a queue that ShowNextQuickInfoMessage drains
 * one tweened message at a time, guarded by isQuickMessageShowing.
 * DetermineVehicleAndCharacterState rebuilds the vehicle and character flags from the joint,
 * wheels and velocity, and scores flips when a flight ends, while UpdateMeshAnimationsByPhysics
 * spins the wheel meshes and scales engine pitch and camera distance from speed.
 */
using UnityEngine;
using System;
using LanvoTia;
using UnityEngine.UI;
using PlayerPrefs = LanvoTia.PlayerPrefs;

public partial class Game : MonoBehaviour {

	#region Highlevel Game State Methods

	/// <summary>
	/// Changes the game state.
	/// </summary>
	/// <param name="state">State.</param>
	public void ChangeGameState(GameState state)
	{
		// The outgoing state is saved first, and stateGameCurrent is assigned only after the
		// switch, so any method called from the cases below still reads the old current state.
		stateGamePrevious = stateGameCurrent;

		// The counter i is reused across cases: as a loop index, as a count of dropped coins and
		// as the star group at the finish line.
		int i = 0;
		// Every state change resets the time scale, and fixedDeltaTime is kept at 0.02 times that
		// scale, here 0.0268.
		Time.timeScale = 1.34f;
		Time.fixedDeltaTime = Time.timeScale * 0.02f;

		switch(state)
		{
			//Pause your game...
			case GameState.InstantReplay:

				break;


			//Game is playing
			case GameState.Playing:

				// Removes a crown instance left from an earlier run, found by its clone name,
				// along with any confetti spawned by a previous finish line.
				GameObject goCrown = GameObject.Find("Crown(Clone)");

				if (goCrown != null)
				{
					Destroy(goCrown);
				}

				if (goConfetti != null)
				{
					Destroy(goConfetti);
				}

				// Pending quick messages from the previous state are dropped before this run
				// queues its own.
				if (queueQuickMessages != null)
				{
					queueQuickMessages.Clear();
				}


				canUseSkipBoost = true;

				countTotalStarsOnPlay = GetTotalStars();

				timerDelayedPlayHack = 0.25f;


				// Per-level play counter under "CountPlays" plus the level key: the first play
				// writes 1 and later plays add 1. Crashes, flips and jumps use the same pattern.
				if (PlayerPrefs.HasKey("CountPlays" + level.currentLevel.key))
				{
					PlayerPrefs.SetInt("CountPlays" + level.currentLevel.key, PlayerPrefs.GetInt("CountPlays" + level.currentLevel.key) + 1);
				}
				else
				{
					PlayerPrefs.SetInt("CountPlays" + level.currentLevel.key, 1);
				}
				

				//setup level time up
				timerLevelPlayingTime = 60.0f;


				if (sliderLeftThumb != null)
				{
					sliderLeftThumb.value = 0;
				}

				if (sliderRightThumb != null)
				{
					sliderRightThumb.value = 0;
				}

				valueGasPedal = 0;

				//Set up a new score
				score = new Score();
				
				// The fresh Score exists before vehicle setup and the interface change, so both
				// see zeroed round values.
				SetupVehicleAndPlayer();
				ChangeInterface(Game.InterfaceState.Playing);
				

				//Activate the Stars for this level, according to what's in the Star Bank
				if (level.currentLevel.objective == LevelValue.LevelObjective.Stars)
				{
					ActivateAvailableStars();
				}

				if (level.currentLevel.objective == LevelValue.LevelObjective.Tutorial)
				{
					// A tutorial level restarts from its first step with its timer cleared.
					level.currentLevel.indexTutorialStep = 0;
					level.currentLevel.timerTutorial = 0f;
				}



				SetupCameraSequence(state);
				InstantiateSegmentCoinsUsingRootList();


				buttonSpring.enabled = true;
				buttonSpring.interactable = true;

				countSecondJump = 0;
				rotationVehicleInAirTotals = Vector3.zero;

				UpdatePlayingCoinsText();

				timerCrashed = 0f;


				// All five finish targets are switched back to their off look; finishTargetsOff[0]
				// is later used to place the confetti.
				for (i = 0; i < 5; i++)
				{
					finishTargetsOn[i].SetActive(false);
					finishTargetsOff[i].SetActive(true);
				}

				switch (level.currentLevel.objective)
				{
				case LevelValue.LevelObjective.Stars:
					// starGroupOnPlay values 0 to 3 name the star color to collect, and 4 shows a
					// gold completion message (254, 212, 67 over 255). Any other value shows
					// nothing.
					switch (score.starGroupOnPlay)
					{
					case 0:
						ShowQuickInfo("Collect Gold Stars", new Vector4(1f, 1f, 1f, 1f), 60);
						break;
					case 1:
						ShowQuickInfo("Collect Red Stars", new Vector4(1f, 1f, 1f, 1f), 60);
						break;
					case 2:
						ShowQuickInfo("Collect Purple Stars", new Vector4(1f, 1f, 1f, 1f), 60);
						break;
					case 3:
						ShowQuickInfo("Collect Grand Star", new Vector4(1f, 1f, 1f, 1f), 60);
						break;
					case 4:
						ShowQuickInfo("Level Completed", new Vector4(254f / 255f, 212f / 255f, 67f / 255f, 1f), 60);
						break;
					}
					break;
				// Objectives other than Stars and FlyBy, such as Tutorial, get no opening message.
				case LevelValue.LevelObjective.FlyBy:
					ShowQuickInfo("Good Luck!", new Vector4(1f, 1f, 1f, 1f), 60);
					break;
				}

				ShowNextBottomMessage();

				break;


			//Game is on the title screen
			case GameState.TitleScreen:

				SetupCameraSequence(state);

				ChangeInterface(Game.InterfaceState.TitleScreen);

				break;



			//Player Crashed
			case GameState.Crashed:

				// Each achievement earned this round posts a quick message. The world types share
				// one generic text, while the others show their display text from dictAchievements
				// prefixed with "-".
				foreach (Achievements.AchievementType achievementKey in score.achievements.listEarnedAchievements)
				{
					switch (achievementKey)
					{
						case Achievements.AchievementType.WORLD2:
						case Achievements.AchievementType.WORLD3:
						case Achievements.AchievementType.WORLD4:
						instance.ShowQuickInfo("Almost unlocked content!", new Vector4(0.9f, 0.5f, 0f, 1f), 54);
						break;

						default:
						instance.ShowQuickInfo("-" + Achievements.dictAchievements[achievementKey].display, new Vector4(0.9f, 0.5f, 0f, 1f), 54);
						break;
					}
				}

				if (PlayerPrefs.HasKey("CountCrashes" + level.currentLevel.key))
				{
					PlayerPrefs.SetInt("CountCrashes" + level.currentLevel.key, PlayerPrefs.GetInt("CountCrashes" + level.currentLevel.key) + 1);
				}
				else
				{
					PlayerPrefs.SetInt("CountCrashes" + level.currentLevel.key, 1);
				}

				SetupCameraSequence(state);

				ChangeInterface(Game.InterfaceState.Crashed);


				//If you fail, turn all the coins that have been collected into player type coins, which can be dropped
				if (listSegmentRootCoins != null)
				{
					// Only coins whose location is the player start dropping, and i counts them,
					// so three such coins show "3 Coins Dropped".
					i = 0;

					for (int k = 0; k < listSegmentRootCoins.Count; k++)
					{
						Coin coin = listSegmentRootCoins[k].GetComponent<Coin>();

						if (coin.GetLocation() == BaseItem.BaseItemLocation.player)
						{
							coin.beginPlayerDrop();
							i++;
						}
					}

					if (i > 0)
					{
						ShowQuickInfo( i.ToString() + " Coins Dropped", Vector4.one, 46);
					}

				}

				// The round's coin count is zeroed after the drop, so UpdatePlayingCoinsText shows
				// zero.
				score.countCoinsThisRound = 0;
				UpdatePlayingCoinsText();

				// Any active parachute use is ended on a crash.
				EndUsingEquipment(inventory.selectedChute);

				break;

			case GameState.LevelSelect:


				SetupCameraSequence(state);
				ChangeInterface(Game.InterfaceState.LevelSelect);
				break;


			case GameState.FinishLine:


				// Each unused piece of equipment bumps its own metric, so a run that used none
				// increments four metrics.
				if (score.countUseSpring == 0)
				{
					score.achievements.IncrementMetric("metricNoSpring");
				}

				if (score.countUseParachute == 0)
				{
					score.achievements.IncrementMetric("metricNoParachute");
				}

				if (score.countUseRocket == 0)
				{
					score.achievements.IncrementMetric("metricNoRocket");
				}

				if (score.countUseParachute == 0 && score.countUseSpring == 0 && score.countUseRocket == 0)
				{
					score.achievements.IncrementMetric("metricNoEquipment");
				}


				score.achievements.SaveAchievementsAndMetrics();

				// Notices follow the save above. The coin save after them clamps round coins to
				// 0–500 and the bank to 0–9999, so 9800 plus 350 stores 9999.
				ShowAchievementNotices();

				//Save the player's coins
				PlayerPrefs.SetInt("Coins", Mathf.Clamp(PlayerPrefs.GetInt("Coins") + ( Mathf.Clamp(score.countCoinsThisRound, 0, 500)), 0, 9999));

				//Save the total stars won
				i = score.starGroupOnPlay;

				// The three star flags of group i go under "Star" + key + "-" + n, with n = k + 1
				// + 3i, so group 1 writes n = 4, 5 and 6. Uncollected stars are written as 0,
				// overwriting earlier values.
				if (level.currentLevel != null)
				{
					for (int k = 0; k < 3; k++)
					{
						if (score.boolStarsThisRound[k])
						{
							PlayerPrefs.SetInt("Star" + level.currentLevel.key + "-" + (k + 1 + (i * 3)), 1);
						}
						else
						{
							PlayerPrefs.SetInt("Star" + level.currentLevel.key + "-" + (k + 1 + (i * 3)), 0);
						}
					}

					//Level's Completed++
					PlayerPrefs.SetInt("FinishCount" + level.currentLevel.key, PlayerPrefs.GetInt("FinishCount" + level.currentLevel.key) + 1);
				}



				//Show the victory interface
				SetupCameraSequence(state);
				ChangeInterface(Game.InterfaceState.FinishLine);
				// Confetti appears 10 units up and 10 back from the first finish target and is
				// kept in goConfetti so the next Playing state destroys it.
				goConfetti = (GameObject)Instantiate(Resources.Load("Prefabs/Particles/Confetti1", typeof(GameObject)), finishTargetsOff[0].transform.position + new Vector3(0f, 10f, -10f), Quaternion.identity);

				// The label starts as "Your Score" and changes only when no best exists yet or the
				// stored best is strictly beaten; a tie keeps the old best.
				GameObject.Find("GUI/Finished/Canvas/ButtonStarBank/BestScore").GetComponent<UnityEngine.UI.Text>().text = "Your Score";

				if (PlayerPrefs.HasKey("BestScore" + level.currentLevel.key))
				{
					if (score.points > PlayerPrefs.GetFloat("BestScore" + level.currentLevel.key))
					{
						PlayerPrefs.SetFloat("BestScore" + level.currentLevel.key, score.points);
						GameObject.Find("GUI/Finished/Canvas/ButtonStarBank/BestScore").GetComponent<UnityEngine.UI.Text>().text = "NEW Best Score!";
					}
				}
				else
				{
					PlayerPrefs.SetFloat("BestScore" + level.currentLevel.key, score.points);
					GameObject.Find("GUI/Finished/Canvas/ButtonStarBank/BestScore").GetComponent<UnityEngine.UI.Text>().text = "NEW Best Score!";
				}

				GameObject.Find("GUI/Finished/Canvas/ButtonStarBank/Score").GetComponent<UnityEngine.UI.Text>().text = score.points.ToString("F0");




				//Best Time
				GameObject.Find("GUI/Finished/Canvas/ButtonStarBank/BestTime").GetComponent<UnityEngine.UI.Text>().text = "Your Time";

				// The value stored as best time is timerLevelPlayingTime itself, and a larger
				// value replaces the stored one.
				if (PlayerPrefs.HasKey("BestTime" + level.currentLevel.key))
				{
					if (timerLevelPlayingTime > PlayerPrefs.GetFloat("BestTime" + level.currentLevel.key))
					{
						PlayerPrefs.SetFloat("BestTime" + level.currentLevel.key, timerLevelPlayingTime);
						GameObject.Find("GUI/Finished/Canvas/ButtonStarBank/BestTime").GetComponent<UnityEngine.UI.Text>().text = "NEW Best Time!";
					}
				}
				else
				{
					PlayerPrefs.SetFloat("BestTime" + level.currentLevel.key, timerLevelPlayingTime);
					GameObject.Find("GUI/Finished/Canvas/ButtonStarBank/BestTime").GetComponent<UnityEngine.UI.Text>().text = "NEW Best Time!";
				}

				// The shown time is 60 minus the timer, so a timer of 42.4 gives 17.6, which
				// prints as "18 seconds".
				GameObject.Find("GUI/Finished/Canvas/ButtonStarBank/Time").GetComponent<UnityEngine.UI.Text>().text = ( 60.0f - timerLevelPlayingTime).ToString("F0") + " seconds";


				//Level Name
				GameObject.Find("GUI/Finished/Canvas/ButtonStarBank/LevelName").GetComponent<UnityEngine.UI.Text>().text = level.currentLevel.key + " " + level.currentLevel.name;
				

				//Player's Coin Purse
				GameObject.Find("GUI/Finished/Canvas/ButtonCoinBank/AddedCoins").GetComponent<UnityEngine.UI.Text>().text = "+" + score.countCoinsThisRound.ToString();
				// The bank label reads back the coin total just saved above.
				GameObject.Find("GUI/Finished/Canvas/ButtonCoinBank/Coins").GetComponent<UnityEngine.UI.Text>().text = PlayerPrefs.GetInt("Coins").ToString();

				//Stop using the parachute
				EndUsingEquipment(inventory.selectedChute);



				//Moving on is gated by the amount of stars the player collected
				UnityEngine.UI.Button buttonNextLevel = GameObject.Find("GUI/Finished/Canvas/ButtonNextLevel").GetComponent<UnityEngine.UI.Button>();
				UnityEngine.UI.Text textNextLevelStars = GameObject.Find("GUI/Finished/Canvas/ButtonNextLevel/Text").GetComponent<UnityEngine.UI.Text>();

				// If the stars held fall short of the next level's cost, the button is disabled
				// and shows the shortfall; with 7 held and a cost of 10 it shows "3".
				int amountLeft = GetTotalStars() - GetNextLevelStarCost();

				Debug.Log("Total stars held: " + GetTotalStars().ToString() + " Next level cost: " + GetNextLevelStarCost().ToString());

				if (amountLeft < 0)
				{
					buttonNextLevel.interactable = false;
					textNextLevelStars.text = Mathf.Abs(amountLeft).ToString();
				}
				else
				{
					buttonNextLevel.interactable = true;
					textNextLevelStars.text = string.Empty;
				}

				break;
		}

		// The new state is committed last, after all side effects of the switch.
		stateGameCurrent = state;
	}


	/// <summary>
	/// Gives the player the coins sound fx, show quick info, and add to the coin bank.
	/// </summary>
	/// <param name="count">Count.</param>
	public void GiveCoins(int count)
	{
		// Negative counts become 0 and large ones cap at 500, so "+0 Coins" can still be shown.
		count = Mathf.Clamp(count, 0, 500);

		ShowQuickInfo("+" + count.ToString() + " Coins", Vector4.one);
		score.countCoinsThisRound += count;

		//Add coins to player data
		PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + count);

		// GameObject.Find returns only active objects, so these labels update only while the
		// finish panel is showing.
		GameObject go = GameObject.Find("GUI/Finished/Canvas/ButtonCoinBank/AddedCoins");
		
		if (go != null)
		{
			go.GetComponent<UnityEngine.UI.Text>().text = "+ " + score.countCoinsThisRound.ToString();
		}

		go = GameObject.Find("GUI/Finished/Canvas/ButtonCoinBank/Coins");
		
		if (go != null)
		{
			go.GetComponent<UnityEngine.UI.Text>().text = PlayerPrefs.GetInt("Coins").ToString();
		}
	}



	/// <summary>
	/// Adds a quick info message to a queue, and ShowNextQuickInfoMessage displays the next one on the screen.
	/// </summary>
	/// <param name="str">String.</param>
	/// <param name="color">Color.</param>
	public void ShowQuickInfo(string str, Vector4 color, int fontsize = 46)
	{
		QuickMessageQueueItem item = new QuickMessageQueueItem();
		item.sMessage = str;
		item.color = color;
		item.fontsize = fontsize;

		// Messages queue up; only the first one starts a tween directly, and later ones wait in
		// the queue.
		queueQuickMessages.Enqueue(item);

		if (!isQuickMessageShowing)
		{
			ShowNextQuickInfoMessage();
		}
	}

	private void ShowNextQuickInfoMessage()
	{
		// With an empty queue nothing is shown and isQuickMessageShowing is left unchanged.
		GoTweenFlow flow = new GoTweenFlow();

		if (queueQuickMessages.Count > 0)
		{
			goInterfaceQuickText.SetActive(true);

			GameObject go = GameObject.Find("GUI/QuickInfo/Canvas/TextInfo");

			// If the text object is missing, the message stays queued and the showing flag stays
			// false.
			if (go == null)
			{
				return;
			}

			RectTransform transform = go.GetComponent<RectTransform>();
			Text text = go.GetComponent<Text>();

			// Each message starts at y = 200 with zero scale, so it grows in as it rises.
			transform.anchoredPosition = new Vector2 (0f, 200f);

			QuickMessageQueueItem item = queueQuickMessages.Dequeue();
			text.text = item.sMessage;
			text.fontSize = item.fontsize;
			
			transform.transform.localScale = Vector3.zero;
			// Over the first 0.75 s the message rises to 240 and scales to 1, and its color tweens
			// to the item color over 1 s.
			flow.insert(0f, new GoTween(transform, 0.75f, new GoTweenConfig().vector2Prop("anchoredPosition", new Vector2(0f, 240.0f)).setEaseType(GoEaseType.SineOut)));
			flow.insert(0f, new GoTween(text, 1f, new GoTweenConfig().colorProp("color", item.color).setEaseType(GoEaseType.SineOut)));
			flow.insert(0f, new GoTween(transform, 0.75f, new GoTweenConfig().vector3Prop("localScale", new Vector3(1f, 1f, 1f)).setEaseType(GoEaseType.SineOut)));

			// From 0.75 s it rises to 300 for 1 s, and from 1.5 s its alpha fades to 0, so the
			// whole flow lasts 2 s.
			flow.insert(0.75f, new GoTween(transform, 1f, new GoTweenConfig().vector2Prop("anchoredPosition", new Vector2(0f, 300.0f)).setEaseType(GoEaseType.SineOut)));
			flow.insert(1.5f, new GoTween(text, 0.5f, new GoTweenConfig().colorProp("color", new Vector4(item.color.x, item.color.y, item.color.z, 0f)).setEaseType(GoEaseType.SineOut)));
			
			
			
			// When the flow completes, onTweenComplete receives the "showquickinfo_complete" tag.
			flow.setOnCompleteHandler((c) => onTweenComplete( "showquickinfo_complete", string.Empty));
			flow.autoRemoveOnComplete = true;
			flow.playForward();

			// Set after the flow starts; while it is true, ShowQuickInfo only enqueues.
			isQuickMessageShowing = true;
		}
	}


	#endregion
	
	#region Vehicle and Player Physics

	private void DetermineVehicleAndCharacterState ()
	{
		// Without a vehicle, none of the state flags are touched.
		if (goVehicle == null)
		{
			return;
		}
		
		
		stateVehiclePrevious = stateVehicle;
		
		// Both flags are rebuilt from scratch every call; only stateVehiclePrevious keeps the last
		// frame, for edge detection.
		stateVehicle = VehicleState.None;
		stateCharacter = CharacterState.None;
		
		// Because stateCharacter was just reset to None, this branch runs whenever the joint is
		// null.
		if (jointVehicleToCharacter == null && stateCharacter != Game.CharacterState.Detached)
		{
			//What do you do when the joint breaks? It means you've crashed. Game Over.
			stateVehicle = stateVehicle | VehicleState.Crashed;
			stateCharacter = CharacterState.Detached;
			
			// The detached character gets drag and gravity, and its box colliders become triggers.
			goCharacter.rigidbody.drag = 0.2f;
			goCharacter.rigidbody.useGravity = true;
			
			foreach (BoxCollider col in goCharacter.GetComponents<BoxCollider>())
			{
				col.isTrigger = true;
			}
			
			// The "Root" child is shown only while the character is detached and hidden while it
			// is attached.
			Transform t = goCharacter.transform.Find("Root");
			
			if (t != null)
			{
				t.gameObject.SetActive(true);
			}
			
			SkinnedMeshRenderer smr = goCharacter.GetComponent<SkinnedMeshRenderer>();
			
			if (smr != null)
			{
				smr.SetBlendShapeWeight(0, 0);
			}
			
			// Releases the constraints that the in-flight branch may have frozen on the rigidbody
			// of this component's collider.
			collider.rigidbody.constraints = RigidbodyConstraints.None;

		}
		else
		{
			stateCharacter = CharacterState.Attached;

			goCharacter.rigidbody.drag = 0f;
			goCharacter.rigidbody.useGravity = false;
			
			Transform t = goCharacter.transform.Find("Root");
			if (t != null)
			{
				t.gameObject.SetActive(false);
			}
		}

		// The vehicle counts as in flight only when none of the four wheel colliders is grounded.
		if (colliderWheels[FRONT_LEFT].isGrounded == false && colliderWheels[FRONT_RIGHT].isGrounded == false && 
		    colliderWheels[REAR_RIGHT].isGrounded == false && colliderWheels[REAR_LEFT].isGrounded == false)
		{
			//Vehicle is in the air, which is very different from jumping!
			stateVehicle |= VehicleState.InFlight;
			this.particlesWheelDust.enableEmission = false;

			if (goVehicle.audio.isPlaying) {
				goVehicle.audio.Pause();
			}
			
			if (jointVehicleToCharacter != null)
			{
				// While airborne with the character still jointed, the collider's rigidbody is
				// frozen; touching the ground or detaching releases it.
				collider.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
			}
			
			// The camera air lock is on during flight unless the parachute is out.
			if (!goParachute.activeSelf)
			{
				cameraMan.GetNode().cameraAirLock = true;
			}
			else
			{
				cameraMan.GetNode().cameraAirLock = false;
			}

			// This runs only on the first frame of a flight, when the previous frame was not
			// InFlight.
			if ((stateVehiclePrevious & VehicleState.InFlight) != VehicleState.InFlight)
			{
				//Vehicle just jumped, so record the height
				positionAtFlightBeginning = goVehicle.transform.position;
				
				//And reinit the rotation tracker so you know when the vehicle has landed back and is in control again.
				rotationVehicleInAirTotals = Vector3.zero;
				
				//it also prepares the gui
				buttonParachute.image.enabled = true;
				buttonParachute.enabled = true;
				buttonParachute.interactable = true;
				
				// With "Spring_4", the spring button stays usable at takeoff once countSecondJump
				// is at least 1; every other spring hides it.
				if (inventory.selectedSpring.key == "Spring_4")
				{
					if (countSecondJump < 1)
					{
						buttonSpring.image.enabled = false;
						buttonSpring.enabled = false;
						buttonSpring.interactable = false;
					}
				}
				else
				{
					buttonSpring.image.enabled = false;
					buttonSpring.enabled = false;
					buttonSpring.interactable = false;
				}
			}
			
			// During flight with "Spring_4", the button hides once countSecondJump exceeds 1.
			if (inventory.selectedSpring.key == "Spring_4")
			{
				if (countSecondJump > 1)
				{
					buttonSpring.image.enabled = false;
					buttonSpring.enabled = false;
					buttonSpring.interactable = false;
				}
			}
		}
		else
		{
			// On the ground, the spring button comes back if it was disabled, and the second-jump
			// count resets.
			cameraMan.GetNode().cameraAirLock = false;
			collider.rigidbody.constraints = RigidbodyConstraints.None;
			
			if (!buttonSpring.enabled)
			{
				buttonSpring.image.enabled = true;
				buttonSpring.enabled = true;
				buttonSpring.interactable = true;
				this.countSecondJump = 0;
			}
		}	


		
		if (jointVehicleToCharacter != null)
		{
			//Keep the character joint as flexible as possible, if the game
			//still needs a little help keeping the character on the vehicle,
			//increase the vehicle character joint break forces drastically over a moment
			//because we never want to see the player jammed under a chair. :D
			if (timerLandingAmplifiedJoint > 0)
			{
				timerLandingAmplifiedJoint = timerLandingAmplifiedJoint - Time.deltaTime;
			}
			// When the amplification timer runs out, the joint returns to the vehicle definition's
			// base break force and torque.
			if (timerLandingAmplifiedJoint <= 0)
			{
				timerLandingAmplifiedJoint = 0;
				jointVehicleToCharacter.breakForce = defVehicle.characterBreakForce;
				jointVehicleToCharacter.breakTorque = defVehicle.characterBreakTorque;
			}
		}


		// Above 2 units/s the vehicle counts as moving, and grounded motion turns on wheel dust
		// and engine audio.
		if (goVehicle.rigidbody.velocity.magnitude > 2f)
		{
			stateVehicle = stateVehicle | VehicleState.InMotion;


			if ((stateVehicle & VehicleState.InFlight) != VehicleState.InFlight)
			{
				particlesWheelDust.enableEmission = true;

				if (!goVehicle.audio.isPlaying){
					goVehicle.audio.Play();
				}
			}
		}

		// Below 3 units/s on the ground this turns them off again, so at 2.5 both blocks run and
		// dust and audio end up off.
		if (goVehicle.rigidbody.velocity.magnitude < 3f && (stateVehicle & VehicleState.InFlight) != VehicleState.InFlight)
		{
			particlesWheelDust.enableEmission = false;

			if (goVehicle.audio.isPlaying) {
				goVehicle.audio.Pause();
			}
		}

		// The vehicle's up axis in world space; a negative y means it is upside down.
		Vector3 relativeUp = goVehicle.rigidbody.transform.TransformDirection(Vector3.up);

		// Upside down while not marked InMotion (speed at most 2) adds the Crashed flag.
		if (relativeUp.y < 0 && (stateVehicle & VehicleState.InMotion) != Game.VehicleState.InMotion)
		{
			//In flight, and flipped directly over - game over
			stateVehicle = stateVehicle | VehicleState.Crashed;
		}

		// A landing is the frame where InFlight was set last call and is clear now; flips are
		// scored only while attached and Playing.
		if ((stateVehiclePrevious & VehicleState.InFlight) == VehicleState.InFlight)
		{
			if ((stateVehicle & VehicleState.InFlight) != VehicleState.InFlight)
			{
				if (((stateCharacter & CharacterState.Attached) == CharacterState.Attached)
				    && stateGameCurrent == Game.GameState.Playing)
				{
					//Jump just ended
					//Every 230 degrees of total rotation counts as a flip, worth 1 coin

					rotationVehicleInAirTotals = (rotationVehicleInAirTotals * Mathf.Rad2Deg);

					// Absolute degrees on all three axes are summed, and each full 230 counts as
					// one flip: 400 + 30 + 10 = 440 gives 1 flip, and 470 gives 2.
					float totalRotation = Mathf.Abs(rotationVehicleInAirTotals.x) 
							+ Mathf.Abs(rotationVehicleInAirTotals.y) 
								+ Mathf.Abs(rotationVehicleInAirTotals.z);

					int countFlips = 0;

					if (totalRotation > 230)
					{
						countFlips = (int)(totalRotation / 230);
					}

					// Landing stows the parachute, hides its button and starts the chute cooldown.
					if (this.goParachute.activeSelf)
					{
						this.goParachute.SetActive(false);

						buttonParachute.image.enabled = false;
						buttonParachute.enabled = false;
						buttonParachute.interactable = false;

						inventory.selectedChute.timerCooldown = inventory.selectedChute.cooldown;
					}

					// The "Spring_4" rocket stops its smoke and shrinks to zero over 0.5 s, then
					// reports the "Spring_4" tag to onTweenComplete.
					if (this.goSpring.activeSelf && inventory.selectedSpring.key == "Spring_4")
					{
						GoTweenFlow flow = new GoTweenFlow();
						flow.insert(0f, new GoTween(getChildGameObject(goSpring, "ParticleSystemRocketSmokeRight").GetComponent<ParticleSystem>(), 0.75f, new GoTweenConfig().boolProp("enableEmission", false)));
						flow.insert(0f, new GoTween(getChildGameObject(goSpring, "ParticleSystemRocketSmokeLeft").GetComponent<ParticleSystem>(), 0.75f, new GoTweenConfig().boolProp("enableEmission", false)));
						flow.insert(0f, new GoTween(this.goSpring.transform, 0.5f, new GoTweenConfig().vector3Prop("localScale", Vector3.zero).setEaseType(GoEaseType.SineOut)));

						
						flow.setOnCompleteHandler(c => onTweenComplete( "Spring_4", string.Empty));
						flow.autoRemoveOnComplete = true;
						flow.playForward();
					}


					if (countFlips > score.mostFlipsInSingleJump)
					{
						//new high score!!
						score.mostFlipsInSingleJump = countFlips;
					}

					score.countJumps++;


					score.countFlips += countFlips;
					// Each flip is worth 1000 points and one coin this round, so 2 flips add 2000
					// points and 2 coins.
					score.points += (countFlips * 1000);

					score.achievements.IncrementMetric("metricTotalJumps");
					// Flight distance is the straight-line distance from takeoff to landing,
					// truncated to an int.
					int thisDistance = (int)Mathf.Abs(Vector3.Distance(positionAtFlightBeginning, goVehicle.transform.position));
					score.achievements.SetMetric("metricFlightDistance", thisDistance);

					// Flip counts are written only when at least one flip happened, while the jump
					// count grows on every scored landing.
					if (countFlips > 0)
					{
						if (PlayerPrefs.HasKey("CountFlips" + level.currentLevel.key))
						{
							PlayerPrefs.SetInt("CountFlips" + level.currentLevel.key, PlayerPrefs.GetInt("CountFlips" + level.currentLevel.key) + countFlips);
						}
						else
						{
							PlayerPrefs.SetInt("CountFlips" + level.currentLevel.key, countFlips);
						}
					}


					if (PlayerPrefs.HasKey("CountJumps" + level.currentLevel.key))
					{
						PlayerPrefs.SetInt("CountJumps" + level.currentLevel.key, PlayerPrefs.GetInt("CountJumps" + level.currentLevel.key) + 1);
					}
					else
					{
						PlayerPrefs.SetInt("CountJumps" + level.currentLevel.key, 1);
					}
					

					if (countFlips > 0)
					{
						if (countFlips == 1)
						{
							// A single flip plays the single-coin sound; more than one plays the
							// multiple-coin sound.
							Camera.main.audio.PlayOneShot(audioItemCoin);
						}
						else
						{
							Camera.main.audio.PlayOneShot(audioItemCoinMultiple);
						}

						if (countFlips == 1)
						{

							ShowQuickInfo("+" + countFlips.ToString() + " Coin", Vector4.one);
						}
						else
						{
							ShowQuickInfo("+" + countFlips.ToString() + " Coins", Vector4.one);
						}

						score.countCoinsThisRound += countFlips;
						score.achievements.SetMetric("metricFlipsInJump", countFlips);

						this.UpdatePlayingCoinsText();
					}

					buttonSpring.image.enabled = true;
					buttonSpring.enabled = true;
					buttonSpring.interactable = true;

					this.countSecondJump = 0;

					rotationVehicleInAirTotals = Vector3.zero;

					// The landing sound is skipped on the round's first jump.
					if (score.countJumps > 1)
					{
						Camera.main.audio.PlayOneShot(audioVehicleLand);
					}

					//This player is stunting
					if (relativeUp.y > 0.4f && timerLandingAmplifiedJoint <= 0 && Mathf.Abs(relativeUp.x) < 0.7f)
					{
						// An upright landing (up.y > 0.4 and |up.x| < 0.7) triples the joint's
						// break limits for 0.5 s, which the timer block above counts down and then
						// resets.
						jointVehicleToCharacter.breakForce = defVehicle.characterBreakForce * 3f;
						jointVehicleToCharacter.breakTorque = defVehicle.characterBreakTorque * 3f;
						timerLandingAmplifiedJoint = 0.5f;
					}
				}
			}
		}
	}



		private void UpdateMeshAnimationsByPhysics()
		{
			// iterate trough the wheels
			for (int i=0; i < 4; i++)
			{
				// Wheel colliders report rpm, and rpm × 6 gives degrees per second (360 / 60),
				// scaled by the frame time.
				goVehicleWheels[i].transform.Rotate(colliderWheels[i].rpm * 6 * Time.deltaTime, 0f, 0f);
			}

			// Speed as a fraction of the selected wheels' maximum; at speed 10 with a maximum of
			// 20 this is 0.5.
			float perVehicleMaxThrottleDecimal = ((goVehicle.rigidbody.velocity.magnitude) / (inventory.selectedWheels.wheelsMaxVelocity));

			// Pitch is 1.5 times that fraction, clamped to 0.5–1.5, so 0.5 gives 0.75.
			goVehicle.audio.pitch = Mathf.Clamp(Mathf.Abs(perVehicleMaxThrottleDecimal * 1.5f), .5f, 1.5f);

			if ((stateGameCurrent & GameState.Playing) == GameState.Playing)
			{
				// Camera distance grows with speed from 5.5; a fraction of 0.5 gives 6.75.
				cameraMan.GetNode().cameraDistance = 5.5f + (2.5f * perVehicleMaxThrottleDecimal);
			}
		}

	#endregion
}
