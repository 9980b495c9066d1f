/*
 * Routes on-screen button presses and releases, identified by name strings, to game actions
 * according to stateGameCurrent. Button_OnDown first handles restarting and skipping the boost
 * preview in the playing, crashed or finish-line states. Then, only while playing, it sets the gas
 * pedal and starts parachute, spring or rocket use, advancing the tutorial step when the tutorial
 * is waiting on that input. Button_OnUp clears the pedal and slider values and ends parachute use.
 */
using UnityEngine;
using UnityEngine.UI;

#pragma warning disable 108,114



public partial class Game : MonoBehaviour
{

	#region Methods
	public void Button_OnDown( string buttonName )
	{

		// Any other state returns here, so the second switch below only ever runs in these three
		// states.
		switch( stateGameCurrent ) {
		case GameState.Playing:
		case GameState.Crashed:
		case GameState.FinishLine:
			if( buttonName == "Restart" ) {
				cameraMan.camera.rigidbody.constraints = RigidbodyConstraints.FreezePositionX 
					| RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
				Camera.main.audio.PlayOneShot( audioButtonRestart );
				// Collected coins are reset only in Playing or FinishLine; in Crashed this step is
				// skipped.
				if( stateGameCurrent == GameState.Playing || stateGameCurrent == GameState.FinishLine ) {
					for( int i = 0; i < listSegmentRootCoins.Count; i++ ) {
						var coin = listSegmentRootCoins[i].GetComponent<Coin>();
						if( coin.GetLocation() == BaseItem.BaseItemLocation.player ) {
							coin.doOnLevelReset();// coin was collected, so we don't want that in our restart transition
						}
					}
				}
				// The current flow is replayed backwards at double speed with SineIn easing, and
				// once it finishes onTweenComplete receives "playing_restart".
				flowCurrent.timeScale = 2;
				foreach (AbstractTweenProperty property in flowCurrent.allTweenProperties() ) {
					property.setEaseType( GoEaseType.SineIn );
				}
				flowCurrent.playBackwards();
				flowCurrent.setOnCompleteHandler( (c) => {
					onTweenComplete( "playing_restart", string.Empty );
				});
			}
			if( buttonName == "SkipStarPreview" ) {
				// With no boost meter tween running there is no preview to skip.
				if( tweenBoostMeter == null )
					return;
				Go.removeTween( tweenBoostMeter );
				tweenBoostMeter.destroy();
				if( audioBoost != null )
					Camera.main.audio.PlayOneShot( audioBoost );
				cameraMan.camera.transform.position = goCharacter.transform.position - new Vector3( 0, -1, 3 );
				cameraMan.camera.transform.LookAt( new Vector3( 0, 30, 500 ) );
				cameraMan.GotoLastNode();
				// The rocket force is scaled by the boost meter's current x scale, so a meter
				// stopped at 0.5 gives half the rocket's force.
				goVehicle.rigidbody.AddForce( goVehicle.transform.forward * inventory.selectedRocket.forceRocket * GameObject.Find( "GUI/Playing/Canvas/BoostCanvas/BoostMeter" ).GetComponent<RectTransform>().localScale.x );
			}
			break;
		default:
			return;
		}

		switch( stateGameCurrent ) {
		case GameState.Playing:
			if( buttonName == "Forward" ) {
				valueGasPedal = 1f;
			}
			if( buttonName == "Reverse" ) {
				valueGasPedal = -1f;
			}
			if( buttonName == "Parachute" && buttonParachute.interactable ) {
				if( level.currentLevel.objective == LevelValue.LevelObjective.Tutorial && level.currentLevel.indexTutorialStep == 12 && level.currentLevel.isTutorialWaitingOnInput ) {
					flowTutorial.complete();
					level.currentLevel.isTutorialWaitingOnInput = false;
					level.currentLevel.indexTutorialStep++;
				}
				BeginUsingEquipment( inventory.selectedChute );
			}
			if( buttonName == "Spring" && buttonSpring.interactable ) {
				if( level.currentLevel.objective == LevelValue.LevelObjective.Tutorial && level.currentLevel.indexTutorialStep == 4 && level.currentLevel.isTutorialWaitingOnInput ) {
					flowTutorial.complete();
					level.currentLevel.isTutorialWaitingOnInput = false;
					level.currentLevel.indexTutorialStep++;
				}
				BeginUsingEquipment( inventory.selectedSpring );
			}
			if( buttonName == "Rocket" && buttonRocket.interactable ) {
				if( level.currentLevel.objective == LevelValue.LevelObjective.Tutorial ) {
					flowTutorial.complete();
					// In a tutorial, a rocket press always completes flowTutorial, but the step
					// only advances when it is step 8 and waiting on input.
					if( level.currentLevel.indexTutorialStep == 8 && level.currentLevel.isTutorialWaitingOnInput ) {
						level.currentLevel.isTutorialWaitingOnInput = false;
						level.currentLevel.indexTutorialStep++;
					}
				}
				// Every rocket except "Rocket_4" needs a rocket left in inventory.
				if( inventory.selectedRocket.key != "Rocket_4" && inventory.countRocketsAvailable > 0 && buttonRocket.enabled ) {
					BeginUsingEquipment( inventory.selectedRocket );
				}
				// "Rocket_4" depends on the stored coin count instead, needing at least 2 coins,
				// and otherwise shows a "Need coins" message.
				if( inventory.selectedRocket.key == "Rocket_4" && buttonRocket.enabled ) {
					if( LanvoTia.PlayerPrefs.GetInt( "Coins" ) >= 2 ) {
						BeginUsingEquipment( inventory.selectedRocket );
					} else {
						ShowQuickInfo( "Need coins", Color.white, 46 );
					}

				}
			}
			break;
		}
	}

	public void Button_OnUp( string buttonName ){
		switch( stateGameCurrent ) {
		case GameState.Playing:
		case GameState.Crashed:
			if( buttonName == "Reverse" || buttonName == "Forward" ) {
				valueGasPedal = 0f;
			}
			/// zero out the horizontal amount when on-screen you release your finger
			if( buttonName == "LeftSlider" && sliderLeftThumb != null ) {
				sliderLeftThumb.value = 0f;
			}
			if( buttonName == "RightSlider" && sliderRightThumb != null ) {
				sliderRightThumb.value = 0f;
			}

			// When goSpring is null this returns before the parachute release is handled, so
			// EndUsingEquipment runs only while goSpring exists.
			if( goSpring == null ) {
				return;
			}

			if( buttonName == "Parachute" ) {
				EndUsingEquipment( inventory.selectedChute );
			}

			break;
		default:
			return;
		}

	}
	#endregion


    
}
