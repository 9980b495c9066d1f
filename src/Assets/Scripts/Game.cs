/*
 * Handles startup settings and the animation-finished events that drive the game's screens. Awake
 * picks a quality level and input interface, from stored preferences or fixed values on Android
 * TV. onTweenComplete is the shared callback for tween flows: each event name runs its own branch,
 * and most branches finish the current screen's flow and then switch game state or interface. Some
 * branches call onTweenComplete again when a new flow finishes, so message popups run in a chain.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public partial class Game : MonoBehaviour {

	void Awake() {

		// The Android TV check runs once here; settingsAvailable and the input interface both
		// depend on it.
		isAndroidTV = IsAndroidTV();

		if (isAndroidTV) {
			// Android TV ignores any stored quality and always uses level 5. The settings screen
			// is turned off and interface 2 is forced and saved.
			QualitySettings.SetQualityLevel (5, false);
			areSettingsAvailable = false;
			LanvoTia.PlayerPrefs.SetInt( "SelectedPlayInterface", 2 );
			selectedInputInterface = 2;
		} else {
			areSettingsAvailable = true;

			// On other platforms a stored quality value wins. Otherwise level 0 is set and saved,
			// so the next launch takes the stored branch.
			if (LanvoTia.PlayerPrefs.HasKey ("QualitySettings") == true) {
				QualitySettings.SetQualityLevel (LanvoTia.PlayerPrefs.GetInt ("QualitySettings"), false);
			} else {
				QualitySettings.SetQualityLevel (0);
				LanvoTia.PlayerPrefs.SetInt ("QualitySettings", 0);
			}
			// The saved input interface is only read here. AnchoredJoystickSlider is the default
			// on first run and is also saved.
			if (LanvoTia.PlayerPrefs.HasKey ("SelectedPlayInterface") == true) {
				selectedInputInterface = LanvoTia.PlayerPrefs.GetInt ("SelectedPlayInterface");
			} else {
				selectedInputInterface = (int)InputInterface.AnchoredJoystickSlider;
				LanvoTia.PlayerPrefs.SetInt ("SelectedPlayInterface", (int)InputInterface.AnchoredJoystickSlider);
			}
		}
	}

	/// <summary>
	/// name picks the branch. data carries extra detail, such as the level to load or the star
	/// index. Most branches return, so at most one normally runs.
	/// </summary>
	private void onTweenComplete(string name, string data = "") {
		
		if (name == "Rocket_EndUse") {
			// The rocket's flow is destroyed and the field cleared before the equipment ends, so a
			// new ignition starts with no old tween.
			flowRocketTween.destroy ();
			flowRocketTween = null;
			EndUsingEquipment ( inventory.selectedRocket );
			if (goRocket != null) {
				goRocket.SetActive (false);
			}
			inventory.selectedRocket.isIgnited = false;
		}
		
		if ( name == "Spring_4" ) {
			// SpriteState is a struct, so it is changed on a copy and assigned back to the button.
			SpriteState ss = buttonSpring.spriteState;
			ss.pressedSprite = dictSprites["Spring_4_On"];
			buttonSpring.spriteState = ss;
			buttonSpring.image.sprite = dictSprites["Spring_4_Off"];
			
			EndUsingEquipment ( inventory.selectedSpring );
			goSpring.SetActive(false);
			return;
		}
		
		if ( name == "showquickinfo_complete" ) {
			goInterfaceQuickText.SetActive(false);
			isQuickMessageShowing = false;
			// The quick text is hidden when its tween ends and the next queued message is shown,
			// so messages appear one after another.
			ShowNextQuickInfoMessage ();
		}
		
		if ( name == "hidebottompopupmessage_complete" ) {
			// With an empty queue the popup stays hidden and the chain stops.
			if (queueBottomMessages.Count == 0) {
				return;
			}
			
			currentBottomMessage = queueBottomMessages.Dequeue ();
			GoTweenFlow flow = new GoTweenFlow ();
			
			GameObject go = GameObject.Find ("GUI/BottomPopup/Canvas/ImageBackgroundBox/TextItemInfo");
			if (go == null) {
				return;
			}
			RectTransform rt = go.GetComponent<RectTransform> ();
			go.GetComponent<Text>().text = currentBottomMessage.sMessage;
			
			Image image = GameObject.Find ("GUI/BottomPopup/Canvas/ImageBackgroundBox/MessageImage").GetComponent<Image>();
			// An empty icon path hides the image instead of loading a sprite.
			if (currentBottomMessage.sResourcePathForIcon.Length != 0)
			{
				image.sprite = Resources.Load<Sprite> ( currentBottomMessage.sResourcePathForIcon );
				image.enabled = true;
			} else {
				image.enabled = false;
			}
			
			go.GetComponent<Text>().text = currentBottomMessage.sMessage;
			GameObject.Find ("GUI/BottomPopup/Canvas/ImageBackgroundBox/TextItemTitle").GetComponent<Text>().text = currentBottomMessage.sTitle;
			
			// The message text and title both scale to one over one second. Both tweens are
			// inserted at time zero, so they run together.
			flow.insert (0,
				new GoTween (rt, 1,
					new GoTweenConfig ()
					.vector3Prop ("localScale", Vector3.one)
					.setEaseType (GoEaseType.BackOut)
				)
			);
			
			go = GameObject.Find ("GUI/BottomPopup/Canvas/ImageBackgroundBox/TextItemTitle");
			rt = go.GetComponent<RectTransform> ();
			
			flow.insert (0,
				new GoTween (rt, 1,
					new GoTweenConfig ()
					.vector3Prop ("localScale", Vector3.one)
					.setEaseType (GoEaseType.BackOut)
				)
			);

			flow.autoRemoveOnComplete = true;
			// The flow reports back through this same callback under a name whose branch does
			// nothing.
			flow.setOnCompleteHandler ((c) => {
				onTweenComplete("shownextbottompopupmessage_complete", "");
			});
			flow.playForward ();
			
			return;
		}
		
		if ( name == "shownextbottompopupmessage_complete" ) {
			return;
		}

		if ( name == "hidebottompopup_complete" ) {
			goInterfaceBottomPopup.SetActive(false);
			return;
		}

		/*
		 * Titlescreen complete tween has LOGO in , Everything else in
		 */
		if ( name == "titlescreen_complete" ) {
            Camera.main.GetComponent<AudioSource>().PlayOneShot(audioTitlescreenLogo);
			EventSystem.current.SetSelectedGameObject ( GameObject.Find ( "GUI/Titlescreen/Canvas/ButtonPlay" ) );
			// A corrupt-save notice is queued once, after the title logo has animated in. The flag
			// is then cleared so it does not show again.
			if ( LanvoTia.PlayerPrefs.wasCorrupt == true ) {
				QueueBottomMessage("Error", "Saved game was corrupt, had to recreate.", Vector2.zero, "", 3.0f);
				ShowNextBottomMessage();
				LanvoTia.PlayerPrefs.wasCorrupt = false;
			}
			return;
		}

		if ( name == "levelselect_complete" ) {
			int levelNumber = 0;
			// The slot button comes from the last character of the level key. A key ending in '7'
			// selects ButtonLevelSlot7. A non-digit leaves 0, which is raised to 1.
			int.TryParse(level.currentLevel.key.Substring(level.currentLevel.key.Length-1), out levelNumber);
			if ( levelNumber < 1 ) {
				levelNumber = 1;
			}
			EventSystem.current.SetSelectedGameObject ( GameObject.Find ( "GUI/LevelSelect/Canvas/ButtonLevelSlot" + levelNumber.ToString() ) );
			return;
		}
		
		if ( name == "titlescreen_play" ) {
			// Menu transitions share one pattern. Interfaces are disabled and the current flow is
			// played, forced to its end state and destroyed before the next state or interface
			// starts.
			DisableAllInterfaces();
			flowCurrent.playForward();
			flowCurrent.complete();
			flowCurrent.destroy();
			ChangeGameState(GameState.LevelSelect);
			return;
		}

		if ( name == "titlescreen_store" ) {
			DisableAllInterfaces();
			flowCurrent.playForward();
			flowCurrent.complete();
			flowCurrent.destroy();
			ChangeInterface(InterfaceState.Store);
			return;
		}
		
		if ( name == "titlescreen_stats" ) {
			DisableAllInterfaces();
			flowCurrent.playForward();
			flowCurrent.complete();
			flowCurrent.destroy();
			ChangeInterface(InterfaceState.Stats);
			return;
		}
		
		if ( name == "titlescreen_development" ) {
			DisableAllInterfaces();
			flowCurrent.playForward();
			flowCurrent.complete();
			flowCurrent.destroy();
			ChangeInterface(InterfaceState.Development);
			return;
		}
		
		if ( name == "titlescreen_equipment" ) {
			DisableAllInterfaces();
			flowCurrent.playForward();
			flowCurrent.complete();
			flowCurrent.destroy();
			ChangeInterface(InterfaceState.Equipment);
			return;
		}

		if ( name == "levelselect_equipment" ) {
			DisableAllInterfaces();
			flowCurrent.playForward();
			flowCurrent.complete();
			flowCurrent.destroy();
			ChangeInterface(InterfaceState.Equipment);
			return;
		}
		

		if ( name == "crown_back" ) {
			DisableAllInterfaces();
			flowCurrent.playForward();
			flowCurrent.complete();
			flowCurrent.destroy();
			ChangeGameState(GameState.LevelSelect);
			if ( goFinale != null ) {
				Destroy ( goFinale );
			}
			return;
		}
		
		if ( name == "titlescreen_back" ) {
			DisableAllInterfaces();
			flowCurrent.playForward();
			flowCurrent.complete();
			flowCurrent.destroy();
			
			// Back from Equipment returns to the interface that opened it. The listed states
			// return to the title screen. Other states, such as Crown, only get the disabling
			// above.
			switch (stateInterface) {
				case InterfaceState.Equipment: {
					ChangeInterface(statePrevInterface);
					break;
				}
				case InterfaceState.TitleScreen:
				case InterfaceState.Store:
				case InterfaceState.Development:
				case InterfaceState.Stats:
				case InterfaceState.LevelSelect:
				case InterfaceState.Playing:
				case InterfaceState.Crashed:
				case InterfaceState.FinishLine:
				case InterfaceState.Loading: {
					ChangeInterface(InterfaceState.TitleScreen);
					ChangeGameState(GameState.TitleScreen);
					break;
				}
			}
			
			return;
		}
		
		if ( name == "levelselect_crown" ) {
			DisableAllInterfaces();
			flowCurrent.playForward();
			flowCurrent.complete();
			flowCurrent.destroy();
			// The finale prefab is placed at the Finish child of RootSegments and kept in
			// goFinale, so crown_back can destroy it later.
			goFinale = (GameObject)Instantiate(Resources.Load("Prefabs/Finale"), getChildGameObject(GameObject.Find("RootSegments"), "Finish").transform.position, Quaternion.identity);
			
			CameraNode cnHolder = new CameraNode();
			// The first node copies the camera's current node, so the move starts from where the
			// camera already is. It then pulls out to distance and height 120 over one second.
			cnHolder = cameraMan.GetNode().Copy();
			cnHolder.time = 1;
			cnHolder.type = CameraNode.CameraNodeType.TargetPositionAndLookAt;
			cnHolder.mode = CameraNode.IterateMode.Timed;
			cnHolder.targetLookAt = goFinale.transform;
			cnHolder.cameraHeight = 120;
			cnHolder.cameraDistance = 120;
			cnHolder.speedLookAt = 10;
			cnHolder.speedPosition = 1;
			
			// Old nodes are cleared first so the camera follows only this three-step path.
			cameraMan.Clear();
			cameraMan.AddNode(cnHolder);			// first node, where it starts from
			
			// The second node closes to distance 15 at the same height for two seconds.
			cnHolder = new CameraNode();
			cnHolder.targetPosition = goFinale.transform;
			cnHolder.targetLookAt = goFinale.transform;
			cnHolder.type = CameraNode.CameraNodeType.TargetPositionAndLookAt;
			cnHolder.targetLookAtOffset = new Vector3 ( 0, 2.0f, 0 );
			cnHolder.cameraDistance = 15;
			cnHolder.cameraHeight = 120;
			cnHolder.speedLookAt = 1;
			cnHolder.speedPosition = 2;
			cnHolder.proximityThreasholdForPosition = 0;
			cnHolder.mode = CameraNode.IterateMode.Timed;
			cnHolder.time = 2.0f;
			cameraMan.AddNode(cnHolder);

			// The last node uses Proximity mode and a threshold of 0, bringing the camera to 4
			// units away and 2 high, looking 2.6 above the finale.
			cnHolder = new CameraNode();
			cnHolder.targetPosition = goFinale.transform;
			cnHolder.targetLookAt = goFinale.transform;
			cnHolder.type = CameraNode.CameraNodeType.TargetPositionAndLookAt;
			cnHolder.targetLookAtOffset = new Vector3 ( 0, 2.6f, 0 );
			cnHolder.cameraDistance = 4;
			cnHolder.cameraHeight = 2f;
			cnHolder.speedLookAt = 1;
			cnHolder.speedPosition = 2;
			cnHolder.proximityThreasholdForPosition = 0;
			cnHolder.mode = CameraNode.IterateMode.Proximity;
			cameraMan.AddNode(cnHolder);

			ChangeInterface(InterfaceState.Crown);
			return;
		}

		if ( name == "levelselect_worldchange" ) {
			DisableAllInterfaces();
			flowCurrent.playForward();
			flowCurrent.complete();
			flowCurrent.destroy();
			ChangeGameState(GameState.LevelSelect);
			return;
		}

		if ( name == "levelselect_slot" ) {
			// The loading flags are reset and the level key from data is stored. The Loading state
			// can then start LoadLevel through loading_begin.
			isLoadingComplete = false;
			timeLoadingWait = 0;
			
			levelToLoad = data;
			DisableAllInterfaces();
			flowCurrent.playForward();
			flowCurrent.complete();
			flowCurrent.destroy();
			ChangeGameState(GameState.Loading);
			ChangeInterface(InterfaceState.Loading);
		}

		if ( name == "developer_back" ) {
			DisableAllInterfaces();
			flowCurrent.playForward();
			flowCurrent.complete();
			flowCurrent.destroy();
			ChangeInterface(InterfaceState.TitleScreen);
			ChangeGameState(GameState.TitleScreen);
			return;
		}
		
		if ( name == "playing_back" ) {
			DisableAllInterfaces();
			flowCurrent.playForward();
			flowCurrent.complete();
			flowCurrent.destroy();
			// animate bring UI in
			ChangeGameState(GameState.LevelSelect);
			return;
		}
		
		if ( name == "playing_crashed" ) {
			DisableAllInterfaces();
			flowCurrent.playForward();
			flowCurrent.complete();
			flowCurrent.destroy();
			// animate bring UI in
			ChangeGameState(GameState.Crashed);
			return;
		}
		
		if ( name == "playing_titlescreen" ) {
			DisableAllInterfaces();
			flowCurrent.playForward();
			flowCurrent.complete();
			flowCurrent.destroy();
			// animate bring UI in
			ChangeGameState(GameState.TitleScreen);
			return;
		}
		
		if ( name == "playing_finished" ) {
			DisableAllInterfaces();
			flowCurrent.playForward();
			flowCurrent.complete();
			flowCurrent.destroy();
			// animate bring UI in
			ChangeGameState(GameState.FinishLine);
			return;
		}

		if ( name == "tutorial_finished" ) {
			DisableAllInterfaces();
			flowCurrent.playForward();
			flowCurrent.complete();
			flowCurrent.destroy();
			return;
		}

		if ( name == "playing_restart" ) {
			DisableAllInterfaces();
			flowCurrent.playForward();
			flowCurrent.complete();
			flowCurrent.destroy();
			ChangeGameState(GameState.Playing);
			return;
		}
		
		// loading_begin uses the levelToLoad value stored by the levelselect_slot branch.
		if ( name == "loading_begin" ) {
			LoadLevel(levelToLoad);
			return;
		}
		
		if ( name == "loading_complete" ) {
			dictInterface["Loading"].SetActive(false);
			return;
		}
		
		if ( name == "choosecontrolstyle_hide" ) {
			// The control-style panel's position is reset to zero after hiding it, so it is in
			// place for the next time it is shown.
			GameObject goPanel = GameObject.Find("GUI/Equipment/Canvas/ChooseControlStyle");
			RectTransform rectPanel = goPanel.GetComponent<RectTransform>();
			goInterfaceChooseControlStyle.SetActive(false);
			rectPanel.anchoredPosition = Vector2.zero;
			return;
		}
		
		if ( name == "refreshplayingstars_hide" ) {
			Debug.Log("Refresh playing star "+data);
			// data holds the star index within its tier. If it does not parse, star 0 is used.
			int starNumber = 0;
			int.TryParse(data, out starNumber);
			int starTier = GetStarTier("");
			// Stars are numbered three per tier. Tier 1, star 2 gives starID 5, and the saved key
			// ends in "-6".
			int starID = (starTier*3)+starNumber;
			GameObject goHolder;
			RectTransform rtHolder = null;
			Image imageStarImage = null;
			// Tier 3 shows a single GrandStar image. Lower tiers use Star1 to Star3, chosen by
			// starNumber plus one.
			if (starTier == 3 ) {
				goHolder = GameObject.Find("GUI/Playing/Canvas/GrandStar");
				if ( goHolder != null ) {
					rtHolder = goHolder.GetComponent<RectTransform>();
					imageStarImage = goHolder.GetComponent<Image>();
				}
			} else {
				goHolder = GameObject.Find("GUI/Playing/Canvas/Star"+(starNumber+1));
				if ( goHolder != null ) {
					rtHolder = goHolder.GetComponent<RectTransform>();
					imageStarImage = goHolder.GetComponent<Image>();
				}
			}
			
			// A star counts as earned if it was saved earlier or already won this round. Either
			// way it is marked for this round and shown with the tier's _On sprite.
			if (LanvoTia.PlayerPrefs.GetInt("Star"+level.currentLevel.key+"-"+(starID+1).ToString()) > 0 || score.boolStarsThisRound[starNumber] == true) {
				score.boolStarsThisRound[starNumber] = true;
				if ( imageStarImage != null ) {
					imageStarImage.sprite = Resources.Load<Sprite>("GUI/StarTier"+(starTier+1).ToString()+"_On");
				}
			} else {
				if ( imageStarImage != null ) {
					imageStarImage.sprite = Resources.Load<Sprite>("GUI/StarTier"+(starTier+1).ToString()+"_Off");
				}
			}
			
			if ( imageStarImage != null ) {
				GoTweenFlow flow = new GoTweenFlow();
				// The star pops back to full scale after a half-second delay. The grand star only
				// animates for index 0, so it pops once, not once per star.
				if (starTier != 3 ) {
					flow.insert(0.5f,
						new GoTween (rtHolder, 0.5f,
						             new GoTweenConfig()
						             .vector3Prop("localScale", new Vector3(1,1,1))
						             .setEaseType(GoEaseType.BackOut)
						             )
					            );
				} else {
					if ( starNumber == 0 ) {
						flow.insert(0.5f,
						            new GoTween (rtHolder, 0.5f,
						                         new GoTweenConfig()
						                         .vector3Prop("localScale", new Vector3(1,1,1))
						                         .setEaseType(GoEaseType.BackOut)
						                         )
					            );
					}	
				}    
				flow.autoRemoveOnComplete = true;
				flow.playForward();
			}
		}
	}

}
