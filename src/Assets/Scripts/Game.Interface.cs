/*
 * Switches the game UI to one named screen. Each call records the previous and new state, hides
 * every screen, and cuts short the intro animation of the screen being left. It then turns on the
 * requested canvas and fills it from saved prefs, level data, score and inventory. Most widgets
 * enter by one pattern: a GoTween is queued toward the widget's current anchored position or
 * toward full scale, and only then is the widget moved off-screen or shrunk to zero, so the tween
 * plays it back into its layout place. Several flows call onTweenComplete with a tag when they
 * finish, which hands control back to the rest of the game.
 */
using UnityEngine;
using System;
using System.Text;
using System.Xml.Serialization;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using LanvoTia;

public partial class Game : MonoBehaviour {

	#region Interface Functions

	// - - -
	// Interface
	// - - -

	private void ChangeInterface(InterfaceState state)
	{
		// Shared loop index, reused by the star, card and hide loops of several cases below.
		int y;

		// - - -
		// Internal Variables
		// - - -
		int selectedWorld = LanvoTia.PlayerPrefs.GetInt("SelectedWorld");
		// Read on every call, not only when entering Playing, so the Playing case picks up the
		// control layout chosen most recently.
		selectedInputInterface = LanvoTia.PlayerPrefs.GetInt("SelectedPlayInterface");
		int countWorld;
		int countLevel;
		string textLevel = string.Empty;
		// Index into the flat togglesLevelSelectStars array across all level slots. Each slot the
		// loop visits advances it by three, so slot n (0-based) owns entries 3n to 3n+2.
		int countStars = 0;

		Text text;
		Text textDisabled;
		Image image;
		Button button;
		GameObject go;
		RectTransform rect;
		GoTweenFlow flow;
		Image backgroundImage;

		// Default card sprite for unlocked levels. The LevelSelect case replaces it for worlds 1
		// to 6.
		Sprite spriteLevelUnlocked = Resources.Load<Sprite>("GUI/LevelSelect/LevelCard_Off");

		// Offsets added to a widget's resting anchoredPosition to park it off-screen before its
		// tween brings it back. Horizontal offsets use two thirds of the screen width, e.g. 1920 /
		// 1.5 = 1280; vertical offsets use the full height.
		Vector2 vAnchoredIn_Left = new Vector2(-(Screen.width / 1.5f), 0f);
		Vector2 vAnchoredIn_Right = new Vector2(Screen.width / 1.5f, 0f);
		Vector2 vAnchoredIn_Down = new Vector2(0f, -1f * Screen.height);
		Vector2 vAnchoredIn_Up = new Vector2(0f, 1f * Screen.height);

		LevelValue currentLevel;

		// - - -
		// Assignments
		// - - -
		statePrevInterface = stateInterface;
		stateInterface = state;

		// Because every screen is hidden first, each case below only has to enable its own canvas.
		DisableAllInterfaces();

		// Completing the old flow before destroying it moves its tweens to their end values. This
		// leaves widgets from an interrupted intro at their resting places, not mid-flight or
		// off-screen. That matters because the next entrance reads those positions as its tween
		// targets.
		if(flowCurrent != null)
		{
			flowCurrent.complete();
			flowCurrent.destroy();
			flowCurrent = null;
		}

		// - - -
		// Change Interface
		// - - -
		switch (state) 
		{
			// Crown screen: only the logo, which drops in from one screen height above.
			case InterfaceState.Crown:
			
				// The camera's rigidbody is frozen while this menu is shown.
				cameraMan.camera.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
				dictInterface["Crown"].SetActive(true);
				
				flowCurrent = new GoTweenFlow();
				
				go = GameObject.Find("GUI/Crown/Canvas/ImageLogo");
				rect = go.GetComponent<RectTransform>();
				image = go.GetComponent<Image>();
				
				// The tween target is captured from the current anchoredPosition before the offset
				// on the next line is applied. Swapping these two lines would animate the logo
				// toward the off-screen point instead of back into place.
				flowCurrent.insert(0f, new GoTween(rect, 1.5f, new GoTweenConfig().vector2Prop("anchoredPosition", rect.anchoredPosition).setEaseType(GoEaseType.BackOut)));
				rect.anchoredPosition += vAnchoredIn_Up;
				
				flowCurrent.playForward();
				break;

			// Title screen: the logo falls from above and Play rises from below at time 0. The
			// four side buttons slide in from the left and right starting one second later.
			case InterfaceState.TitleScreen:
				cameraMan.camera.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
				dictInterface["Titlescreen"].SetActive(true);

				flowCurrent = new GoTweenFlow();
				
				go = GameObject.Find("GUI/Titlescreen/Canvas/ImageLogo");
				rect = go.GetComponent<RectTransform>();
				image = go.GetComponent<Image>();
				
				flowCurrent.insert(0f, new GoTween(rect, 1.5f, new GoTweenConfig().vector2Prop("anchoredPosition", rect.anchoredPosition).setEaseType(GoEaseType.BackOut)));
				rect.anchoredPosition += vAnchoredIn_Up;
			
				go = GameObject.Find("GUI/Titlescreen/Canvas/ButtonPlay");
				rect = go.GetComponent<RectTransform>();
				image = go.GetComponent<Image>();
				
				flowCurrent.insert(0f, new GoTween(rect, 1.5f, new GoTweenConfig().vector2Prop("anchoredPosition", rect.anchoredPosition).setEaseType(GoEaseType.BackOut)));
				rect.anchoredPosition += vAnchoredIn_Down;
				
				go = GameObject.Find("GUI/Titlescreen/Canvas/ButtonHelp");
				rect = go.GetComponent<RectTransform>();
				image = go.GetComponent<Image>();
				
				// Inserted at 1 s, so with 1.5 s tweens the side buttons land at 2.5 s, which is
				// when the whole flow ends.
				flowCurrent.insert(1f, new GoTween(rect, 1.5f, new GoTweenConfig().vector2Prop("anchoredPosition", rect.anchoredPosition).setEaseType(GoEaseType.BackOut)));
				rect.anchoredPosition += vAnchoredIn_Left;
				
				go = GameObject.Find("GUI/Titlescreen/Canvas/ButtonCoins");
				rect = go.GetComponent<RectTransform>();
				image = go.GetComponent<Image>();
				
				flowCurrent.insert(1f, new GoTween(rect, 1.5f, new GoTweenConfig().vector2Prop("anchoredPosition", rect.anchoredPosition).setEaseType(GoEaseType.BackOut)));
				rect.anchoredPosition += vAnchoredIn_Left;
				
				go = GameObject.Find("GUI/Titlescreen/Canvas/ButtonEquipment");
				rect = go.GetComponent<RectTransform>();
				image = go.GetComponent<Image>();
				
				flowCurrent.insert(1f, new GoTween(rect, 1.5f, new GoTweenConfig().vector2Prop("anchoredPosition", rect.anchoredPosition).setEaseType(GoEaseType.BackOut)));
				rect.anchoredPosition += vAnchoredIn_Right;
				
				go = GameObject.Find("GUI/Titlescreen/Canvas/ButtonStats");
				rect = go.GetComponent<RectTransform>();
				image = go.GetComponent<Image>();
				
				flowCurrent.insert(1f, new GoTween(rect, 1.5f, new GoTweenConfig().vector2Prop("anchoredPosition", rect.anchoredPosition).setEaseType(GoEaseType.BackOut)));
				rect.anchoredPosition += vAnchoredIn_Right;
				
				// Fires once, after the last tween in the flow ends, and passes the tag
				// "titlescreen_complete" to onTweenComplete.
				flowCurrent.setOnCompleteHandler((c) => { onTweenComplete("titlescreen_complete"); });
				flowCurrent.playForward();

				break;

			// In-game HUD: control sliders, action buttons, score, time, coins, star targets and
			// the boost meter.
			case InterfaceState.Playing:
				dictInterface["Playing"].SetActive(true);

				// SpriteState is a struct, so it is copied, changed and assigned back to the
				// button. Changing the copy alone would not alter the button.
				SpriteState ss = buttonRocket.spriteState;
				buttonRocket.gameObject.SetActive(true);
				// The sprite key combines the selected rocket key, the number of rockets left and
				// a suffix; a key of rocketA with 2 rockets gives rocketA_2x_On here and
				// rocketA_2x_Off for the idle image.
				ss.pressedSprite = dictSprites[inventory.selectedRocket.key + "_" + inventory.countRocketsAvailable.ToString() + "x_On"];
				buttonRocket.spriteState = ss;
				buttonRocket.image.sprite = dictSprites[inventory.selectedRocket.key + "_" + inventory.countRocketsAvailable.ToString() + "x_Off"];

				flowCurrent = new GoTweenFlow();

				// The saved control layout picks the input panel. Layout 0 uses two sliders,
				// layout 1 uses one slider plus forward and reverse buttons, and value 2 turns
				// both panels off.
				switch(selectedInputInterface)
				{
					case (int)InputInterface.AnchoredJoystickSlider:
						dictInterface["Playing0"].SetActive(true);
						// The sliders are stored in fields so that code elsewhere in the class can
						// read them during play.
						sliderLeftThumb = getChildGameObject(dictInterface["Playing0"], "SliderLeft").GetComponent<Slider>();
						sliderRightThumb = getChildGameObject(dictInterface["Playing0"], "SliderRight").GetComponent<Slider>();
						go = getChildGameObject(dictInterface["Playing0"], "SliderLeft");
						rect = go.GetComponent<RectTransform>();
						flowCurrent.insert(0f, new GoTween(rect, 1.5f, new GoTweenConfig().vector2Prop("anchoredPosition", rect.anchoredPosition).setEaseType(GoEaseType.BackOut)));
						rect.anchoredPosition += vAnchoredIn_Left;
						
						go = getChildGameObject(dictInterface["Playing0"], "SliderRight");
						rect = go.GetComponent<RectTransform>();
						flowCurrent.insert(0f, new GoTween(rect, 1.5f, new GoTweenConfig().vector2Prop("anchoredPosition", rect.anchoredPosition).setEaseType(GoEaseType.BackOut)));
						rect.anchoredPosition += vAnchoredIn_Right;
						break;

					case (int)InputInterface.FixedJoystickSlider:
						dictInterface["Playing1"].SetActive(true);
						sliderLeftThumb = getChildGameObject(dictInterface["Playing1"], "SliderLeft").GetComponent<Slider>();
						go = getChildGameObject(dictInterface["Playing1"], "SliderLeft");
						rect = go.GetComponent<RectTransform>();
						flowCurrent.insert(0f, new GoTween(rect, 1.5f, new GoTweenConfig().vector2Prop("anchoredPosition", rect.anchoredPosition).setEaseType(GoEaseType.BackOut)));
						rect.anchoredPosition += vAnchoredIn_Left;
						
						go = getChildGameObject(dictInterface["Playing1"], "ButtonForward");
						rect = go.GetComponent<RectTransform>();
						flowCurrent.insert(0f, new GoTween(rect, 1.5f, new GoTweenConfig().vector2Prop("anchoredPosition", rect.anchoredPosition).setEaseType(GoEaseType.BackOut)));
						rect.anchoredPosition += vAnchoredIn_Right;
						
						go = getChildGameObject(dictInterface["Playing1"], "ButtonReverse");
						rect = go.GetComponent<RectTransform>();
						flowCurrent.insert(0f, new GoTween(rect, 1.5f, new GoTweenConfig().vector2Prop("anchoredPosition", rect.anchoredPosition).setEaseType(GoEaseType.BackOut)));
						rect.anchoredPosition += vAnchoredIn_Right;
						break;
						
					// Layout 2 shows neither on-screen control panel.
					case 2:
						dictInterface["Playing0"].SetActive(false);
						dictInterface["Playing1"].SetActive(false);
						break;
				}


				// The three ActionDisabled overlays are shrunk to zero and get no tween, so they
				// start each run hidden.
				go = GameObject.Find("GUI/Playing/Canvas/ActionDisabled_1");
				rect = go.GetComponent<RectTransform>();
				rect.localScale = Vector3.zero;
				
				go = GameObject.Find("GUI/Playing/Canvas/ActionDisabled_2");
				rect = go.GetComponent<RectTransform>();
				rect.localScale = Vector3.zero;
				
				go = GameObject.Find("GUI/Playing/Canvas/ActionDisabled_3");
				rect = go.GetComponent<RectTransform>();
				rect.localScale = Vector3.zero;
				
				// The rocket, parachute and spring buttons do not slide; each grows from zero
				// scale to full size. The rocket and parachute images are reset to white so an
				// earlier tint does not carry over.
				go = buttonRocket.gameObject;
				rect = go.GetComponent<RectTransform>();
				rect.localScale = Vector3.zero;
				image = go.GetComponent<Image>();
				image.color = Color.white;
				flowCurrent.insert(0f, new GoTween(rect, 1.5f, new GoTweenConfig().vector3Prop("localScale", Vector3.one).setEaseType(GoEaseType.BackOut)));
			
				go = buttonParachute.gameObject;
				rect = go.GetComponent<RectTransform>();
				rect.localScale = Vector3.zero;
				image = go.GetComponent<Image>();
				image.color = Color.white;
				flowCurrent.insert(0f, new GoTween(rect, 1.5f, new GoTweenConfig().vector3Prop("localScale", Vector3.one).setEaseType(GoEaseType.BackOut)));
			
				go = buttonSpring.gameObject;
				rect = go.GetComponent<RectTransform>();
				rect.localScale = Vector3.zero;
				flowCurrent.insert(0f, new GoTween(rect, 1.5f, new GoTweenConfig().vector3Prop("localScale", Vector3.one).setEaseType(GoEaseType.BackOut)));
				
				go = GameObject.Find("GUI/Playing/Canvas/ButtonBack");
				rect = go.GetComponent<RectTransform>();
				image = go.GetComponent<Image>();
				image.color = Color.white;
				flowCurrent.insert(0f, new GoTween(rect, 1.5f, new GoTweenConfig().vector2Prop("anchoredPosition", rect.anchoredPosition).setEaseType(GoEaseType.BackOut)));
				rect.anchoredPosition += vAnchoredIn_Left;
				
				go = GameObject.Find("GUI/Playing/Canvas/ButtonRestart");
				rect = go.GetComponent<RectTransform>();
				flowCurrent.insert(0f, new GoTween(rect, 1.5f, new GoTweenConfig().vector2Prop("anchoredPosition", rect.anchoredPosition).setEaseType(GoEaseType.BackOut)));
				rect.anchoredPosition += vAnchoredIn_Right;
				
				go = GameObject.Find("GUI/Playing/Canvas/TextScore");
				rect = go.GetComponent<RectTransform>();
				flowCurrent.insert(0f, new GoTween(rect, 1.5f, new GoTweenConfig().vector2Prop("anchoredPosition", rect.anchoredPosition).setEaseType(GoEaseType.BackOut)));
				rect.anchoredPosition += vAnchoredIn_Left;
				
				go = GameObject.Find("GUI/Playing/Canvas/TextTime");
				rect = go.GetComponent<RectTransform>();

				// The time text keeps its position tween either way, so its scale alone decides
				// whether it shows: full size on Stars levels, zero otherwise.
				if(level.currentLevel.objective == LevelValue.LevelObjective.Stars)
				{
					rect.localScale = Vector3.one;
				} else {
					rect.localScale = Vector3.zero;
				}

				flowCurrent.insert(0f, new GoTween(rect, 1.5f, new GoTweenConfig().vector2Prop("anchoredPosition", rect.anchoredPosition).setEaseType(GoEaseType.BackOut)));
				rect.anchoredPosition += vAnchoredIn_Right;
				
				go = GameObject.Find("GUI/Playing/Canvas/Coin");
				rect = go.GetComponent<RectTransform>();
				flowCurrent.insert(0f, new GoTween(rect, 1.5f, new GoTweenConfig().vector2Prop("anchoredPosition", rect.anchoredPosition).setEaseType(GoEaseType.BackOut)));
				rect.anchoredPosition += vAnchoredIn_Down;
				
				go = GameObject.Find("GUI/Playing/Canvas/TextCoins");
				rect = go.GetComponent<RectTransform>();
				flowCurrent.insert(0f, new GoTween(rect, 1.5f, new GoTweenConfig().vector2Prop("anchoredPosition", rect.anchoredPosition).setEaseType(GoEaseType.BackOut)));
				rect.anchoredPosition += vAnchoredIn_Down;
				
				// On Stars levels below tier 3, the three small stars drop in. At tier 3 only the
				// grand star drops in. Other objectives hide all four.
				if(level.currentLevel.objective == LevelValue.LevelObjective.Stars)
				{
					if(GetStarTier() != 3)
					{
						for(y = 0; y<3; y++)
						{
							go = GameObject.Find("GUI/Playing/Canvas/Star" + (y+1));
							rect = go.GetComponent<RectTransform>();
							// The start offset grows with the star index, giving 0.2, 0.4 and 0.6
							// s, so the stars land one after another.
							flowCurrent.insert((y + 1) * 0.2f, new GoTween(rect, 1.5f, new GoTweenConfig().vector2Prop("anchoredPosition", rect.anchoredPosition).setEaseType(GoEaseType.BackOut)));
							rect.anchoredPosition += vAnchoredIn_Down;
						}
					} else {
						go = GameObject.Find("GUI/Playing/Canvas/GrandStar");
						rect = go.GetComponent<RectTransform>();
						flowCurrent.insert(0.2f, new GoTween(rect, 1.5f, new GoTweenConfig().vector2Prop("anchoredPosition", rect.anchoredPosition).setEaseType(GoEaseType.BackOut)));
						rect.anchoredPosition += vAnchoredIn_Down;
					}
				} else {
					// Stars are hidden by scale only; no tween is queued for them.
					for(y = 0; y<3; y++)
					{
						go = GameObject.Find("GUI/Playing/Canvas/Star" + (y+1));
						rect = go.GetComponent<RectTransform>();
						rect.localScale = Vector3.zero;
					}
					
					go = GameObject.Find("GUI/Playing/Canvas/GrandStar");
					rect = go.GetComponent<RectTransform>();
					rect.localScale = Vector3.zero;
				}

				// The boost panel is shown on every level except tutorials.
				if(level.currentLevel.objective != LevelValue.LevelObjective.Tutorial)
				{
					// This flow is local rather than flowCurrent, so the complete-and-destroy step
					// at the top of the next call does not touch it. autoRemoveOnComplete lets it
					// clean itself up.
					GoTweenFlow show = new GoTweenFlow();
					
					go = GameObject.Find("GUI/Playing/Canvas/BoostCanvas");
					rect = go.GetComponent<RectTransform>();
					rect.localScale = Vector3.zero;
					show.insert(0f, new GoTween(rect, 0.5f, new GoTweenConfig().vector3Prop("localScale", new Vector3(1f, 1f, 1f)).setEaseType(GoEaseType.BackOut)));
					show.autoRemoveOnComplete = true;
					show.playForward();
				
					// The previous pulse chain is destroyed first so two chains never animate the
					// same meter scale at once.
					if(tweenBoostMeter != null)
					{
						tweenBoostMeter.destroy();
					}
					
					go = GameObject.Find("GUI/Playing/Canvas/BoostCanvas/BoostMeter");
					rect = go.GetComponent<RectTransform>();
					// The meter starts with zero width and pulses its x scale toward 1 in
					// ping-pong loops. It runs 25 iterations of 0.5 s, about 12.5 s in all.
					rect.localScale = new Vector3(0f, 1f, 1f);
					tweenBoostMeter = new GoTweenChain();
					tweenBoostMeter.append(new GoTween(rect, 0.5f, new GoTweenConfig().vector3Prop("localScale", new Vector3(1f, 1f, 1f)).setIterations(25, GoLoopType.PingPong)));
					tweenBoostMeter.autoRemoveOnComplete = true;
					tweenBoostMeter.play();
				} else {
					// In a tutorial the boost panel is hidden at once, with no animation.
					go = GameObject.Find("GUI/Playing/Canvas/BoostCanvas");
					rect = go.GetComponent<RectTransform>();
					rect.localScale = Vector3.zero;
				}
				break;
			// Level select for the saved world: banks, arrows, the crown or lock for the last
			// world, and six level cards with their star toggles.
			case InterfaceState.LevelSelect:
				cameraMan.camera.rigidbody.constraints = RigidbodyConstraints.FreezeAll;

				// The vehicle and player from the last run are removed when this menu opens.
				DestroyVehicleAndPlayer();
				
				cameraMan.camera.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
				
				dictInterface["LevelSelect"].SetActive(true);
				// The coin bank shows the saved Coins value, and the star bank shows the total
				// from GetTotalStars.
				textLevelSelectCoinBank.text = LanvoTia.PlayerPrefs.GetInt("Coins").ToString();
				textLevelSelectStarBank.text = GetTotalStars().ToString();
				
				flowCurrent = new GoTweenFlow();
				
				go = GameObject.Find("GUI/LevelSelect/Canvas/ImageLogo");
				rect = go.GetComponent<RectTransform>();
				image = go.GetComponent<Image>();

				// The title sprite path is built from the world number, e.g. world 2 loads
				// GUI/LevelSelect/World2Title.
				image.sprite = Resources.Load<Sprite>("GUI/LevelSelect/World" + selectedWorld + "Title");

				flowCurrent.insert(0f, new GoTween(rect, 1.5f, new GoTweenConfig().vector2Prop("anchoredPosition", rect.anchoredPosition).setEaseType(GoEaseType.BackOut)));
				rect.anchoredPosition += vAnchoredIn_Up;
				
				go = GameObject.Find("GUI/LevelSelect/Canvas/ButtonCoinBank");
				rect = go.GetComponent<RectTransform>();
				image = go.GetComponent<Image>();
				
				flowCurrent.insert(0f, new GoTween(rect, 1.5f, new GoTweenConfig().vector2Prop("anchoredPosition", rect.anchoredPosition).setEaseType(GoEaseType.BackOut)));
				rect.anchoredPosition += vAnchoredIn_Left;
				
				go = GameObject.Find("GUI/LevelSelect/Canvas/ButtonBack");
				rect = go.GetComponent<RectTransform>();
				image = go.GetComponent<Image>();
				
				flowCurrent.insert(0f, new GoTween(rect, 1.5f, new GoTweenConfig().vector2Prop("anchoredPosition", rect.anchoredPosition).setEaseType(GoEaseType.BackOut)));
				rect.anchoredPosition += vAnchoredIn_Left;
				
				go = GameObject.Find("GUI/LevelSelect/Canvas/ButtonStarBank");
				rect = go.GetComponent<RectTransform>();
				flowCurrent.insert(0f, new GoTween(rect, 1.5f, new GoTweenConfig().vector2Prop("anchoredPosition", rect.anchoredPosition).setEaseType(GoEaseType.BackOut)));
				rect.anchoredPosition += vAnchoredIn_Right;
				
				go = GameObject.Find("GUI/LevelSelect/Canvas/ButtonEquipment");
				rect = go.GetComponent<RectTransform>();
				flowCurrent.insert(0f, new GoTween(rect, 1.5f, new GoTweenConfig().vector2Prop("anchoredPosition", rect.anchoredPosition).setEaseType(GoEaseType.BackOut)));
				rect.anchoredPosition += vAnchoredIn_Right;

				// LEVEL SELECT NAVIGATION BUTTONS
				go = GameObject.Find("GUI/LevelSelect/Canvas/ButtonLeft");
				button = go.GetComponent<Button>();
				rect = go.GetComponent<RectTransform>();
				flowCurrent.insert(0f, new GoTween(rect, 1.5f, new GoTweenConfig().vector2Prop("anchoredPosition", rect.anchoredPosition).setEaseType(GoEaseType.BackOut)));
				rect.anchoredPosition += vAnchoredIn_Left;

				// On world 1 only the left arrow's image is hidden; its Button component is not
				// disabled here. For worlds below 1 neither branch runs, so the image keeps its
				// earlier state.
				if(selectedWorld == 1)
				{
					button.image.enabled = false;
				} else if(selectedWorld > 1)
				{
					button.image.enabled = true;
				}
				
				// On world 4 the right arrow is removed. A crown button takes its place when the
				// Finale key exists; otherwise a lock image does. Whichever is shown slides in
				// from the right.
				if(selectedWorld == 4)
				{
					goLevelSelectButtonRight.SetActive(false);
					if(LanvoTia.PlayerPrefs.HasKey("Finale"))
					{
						goLevelSelectButtonCrown.SetActive(true);
						goLevelSelectImageCrownLock.SetActive(false);
						rect = goLevelSelectButtonCrown.GetComponent<RectTransform>();
						flowCurrent.insert(0f, new GoTween(rect, 1.5f, new GoTweenConfig().vector2Prop("anchoredPosition", rect.anchoredPosition).setEaseType(GoEaseType.BackOut)));
						rect.anchoredPosition += vAnchoredIn_Right;
					} else {
						goLevelSelectButtonCrown.SetActive(false);
						goLevelSelectImageCrownLock.SetActive(true);
						rect = goLevelSelectImageCrownLock.GetComponent<RectTransform>();
						flowCurrent.insert(0f, new GoTween(rect, 1.5f, new GoTweenConfig().vector2Prop("anchoredPosition", rect.anchoredPosition).setEaseType(GoEaseType.BackOut)));
						rect.anchoredPosition += vAnchoredIn_Right;
					}
				} else {
					// On other worlds both crown widgets are hidden and the right arrow is turned
					// back on before it is animated.
					goLevelSelectButtonCrown.SetActive(false);
					goLevelSelectImageCrownLock.SetActive(false);
					goLevelSelectButtonRight.SetActive(true);
					
					go = GameObject.Find("GUI/LevelSelect/Canvas/ButtonRight");
					button = go.GetComponent<Button>();
					rect = go.GetComponent<RectTransform>();
					flowCurrent.insert(0f, new GoTween(rect, 1.5f, new GoTweenConfig().vector2Prop("anchoredPosition", rect.anchoredPosition).setEaseType(GoEaseType.BackOut)));
					rect.anchoredPosition += vAnchoredIn_Right;
				}
				
				// Set Level Unlocked Sprite
				switch (selectedWorld)
				{
					case 1:
						spriteLevelUnlocked = Resources.Load<Sprite>("GUI/LevelSelect/LevelCard_Off");
						break;
						
					case 2:
						spriteLevelUnlocked = Resources.Load<Sprite>("GUI/LevelSelect/LevelCard2_Off");
						break;
						
					case 3:
						spriteLevelUnlocked = Resources.Load<Sprite>("GUI/LevelSelect/LevelCard3_Off");
						break;
						
					case 4:
						spriteLevelUnlocked = Resources.Load<Sprite>("GUI/LevelSelect/LevelCard4_Off");
						break;

					case 5:
						spriteLevelUnlocked = Resources.Load<Sprite>("GUI/LevelSelect/LevelCard5_Off");
						break;

					case 6:
						spriteLevelUnlocked = Resources.Load<Sprite>("GUI/LevelSelect/LevelCard6_Off");
						break;
				}
					
				// Set Banner
				image = goBuyTeaserButton.GetComponent<Image>();
				button = goBuyTeaserButton.GetComponent<Button>();
				rect = goBuyTeaserButton.GetComponent<RectTransform>();

				flowCurrent.insert(0f, new GoTween(rect, 1.5f, new GoTweenConfig().vector2Prop("anchoredPosition", rect.anchoredPosition).setEaseType(GoEaseType.BackOut)));
				rect.anchoredPosition += vAnchoredIn_Down * 2;
				
				ss = button.spriteState;
				image.sprite = Resources.Load<Sprite>("GUI/LevelSelect/BuyTeaserWorld" + selectedWorld);
				ss.pressedSprite = image.sprite;
				button.spriteState = ss;
	
				// Whatever world is selected, this count ends at six, so every slot goes through
				// the active branch of the loop.
				var countActiveButtonsForThisWorld = 0;
				goBuyTeaserButton.SetActive(false);
				
				if(selectedWorld == 1)
				{
					countActiveButtonsForThisWorld = 2;
				}

				countActiveButtonsForThisWorld = 6;
				
				// Slot countLevel maps to the level key world-(countLevel+1), e.g. world 2, slot 0
				// is 2-1.
				for(countLevel = 0; countLevel < 6; countLevel++)
				{
					if(countLevel < countActiveButtonsForThisWorld)
					{
						goLevelSelectButtons[countLevel].SetActive(true);

						// Ensure level exceutes of it exists
						if(level.dictLevels.ContainsKey(selectedWorld + "-" + (countLevel+1)))
						{
							currentLevel = level.dictLevels[selectedWorld + "-" + (countLevel + 1)];
							
							if(currentLevel != null)
							{
								// The card label puts the number and the level name on two lines,
								// e.g. "2 - 1\nName".
								textLevel = selectedWorld + " - " + (countLevel + 1) + "\n" + currentLevel.name;
								
								text = GameObject.Find("GUI/LevelSelect/Canvas/ButtonLevelSlot" + (countLevel + 1) + "/Text").GetComponent<Text>();
								button = GameObject.Find("GUI/LevelSelect/Canvas/ButtonLevelSlot" + (countLevel + 1)).GetComponent<Button>();
								image = GameObject.Find("GUI/LevelSelect/Canvas/ButtonLevelSlot" + (countLevel + 1)).GetComponent<Image>();
								rect = GameObject.Find("GUI/LevelSelect/Canvas/ButtonLevelSlot" + (countLevel + 1)).GetComponent<RectTransform>();
								textDisabled = GameObject.Find("GUI/LevelSelect/Canvas/ButtonLevelSlot" + (countLevel+1) + "/TextLocked").GetComponent<Text>();
								// The locked text is cleared first, so only locked cards fill it
								// below.
								textDisabled.text = string.Empty;
								// Specify whether or not level is unlocked
								if((selectedWorld) == 1 && countLevel == 0)
								{
									button.interactable = true;
									image.sprite = spriteLevelUnlocked;
								} else if(IsLevelUnlocked(currentLevel))
								{
									button.interactable = true;
									image.sprite = spriteLevelUnlocked;
								} else {
									button.interactable = false;
									// Clearing textLevel also affects the star block below: the
									// tier-0 check needs a non-empty label, so a locked card shows
									// no filled tier-0 stars.
									textLevel = string.Empty;
									textDisabled.text = currentLevel.starCost.ToString();
								}

								ss = button.spriteState;
								ss.highlightedSprite = Resources.Load<Sprite>("GUI/LevelSelect/LevelCard_Highlighted");
								ss.pressedSprite = Resources.Load<Sprite>("GUI/LevelSelect/LevelCardBig_Active");
								
								button.spriteState = ss;
								
								// Cards start at 0.1, 0.2 … 0.6 s and take 1 s each. Slots 0–2
								// start 900 units below, and slots 3–5 start 1100 below, so each
								// row comes from its own depth.
								flowCurrent.insert((countLevel + 1) * 0.1f, new GoTween(rect, 1f, new GoTweenConfig().vector2Prop("anchoredPosition", rect.anchoredPosition).setEaseType(GoEaseType.BackOut)));
								if(countLevel < 3)
								{
									rect.anchoredPosition -= new Vector2(0f, 900f);
								} else {
									rect.anchoredPosition -= new Vector2(0f, 1100f);
								}
								
								text.text = textLevel;
								
								// Star prefs use the key Star{world}-{level}-{n}, where n = i + 1
								// + tier × 3. Tier 0 reads stars 1–3, tier 1 reads 4–6, tier 2
								// reads 7–9, and the tier-3 check with i = 0 reads star 10.
								int starGroupWorkingOn = GetStarGroupWorkingOn(selectedWorld + "-" + (countLevel + 1));
								int i = 0;
								bool isStarTier3 = false;

								// At tier 3 the card switches to the big-star sprites if star 10
								// is earned, and the three small toggles are hidden in the loop
								// below.
								if(starGroupWorkingOn == 3)
								{
									if(LanvoTia.PlayerPrefs.GetInt("Star" + selectedWorld + "-" + (countLevel + 1) + "-" + (i + 1 + (starGroupWorkingOn * 3))) > 0)
									{
										isStarTier3 = true;
										ss = button.spriteState;

										image.sprite = Resources.Load<Sprite>("GUI/LevelSelect/LevelCardBigStar_Off");
										ss.highlightedSprite = Resources.Load<Sprite>("GUI/LevelSelect/LevelCardBigStar_Highlighted");
										ss.pressedSprite = Resources.Load<Sprite>("GUI/LevelSelect/LevelCardBigStar_Active");
										button.spriteState = ss;
									}
								}

								for(i=0;i<3;i++)
								{
									GameObject.Find("GUI/LevelSelect/Canvas/ButtonLevelSlot" + (countLevel + 1) + "/ToggleStar" + (i + 1)).GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
									
									// At tier 3 without star 10, the tier drops to 2 on the first
									// pass, so this slot shows the tier-2 stars 7–9 and later
									// passes follow tier 2.
									if(starGroupWorkingOn == 3 && isStarTier3)
									{
										GameObject.Find("GUI/LevelSelect/Canvas/ButtonLevelSlot" + (countLevel + 1) + "/ToggleStar" + (i + 1)).GetComponent<RectTransform>().localScale = Vector3.zero;
									} else if(starGroupWorkingOn == 3 && !isStarTier3) {
										starGroupWorkingOn = 2;
									}
									
									// Tier 0: an earned star is checked and gets the plain active
									// sprite. An unearned star is unchecked.
									if(starGroupWorkingOn == 0)
									{
										if(LanvoTia.PlayerPrefs.GetInt("Star" + selectedWorld + "-" + (countLevel + 1) + "-" + (i + 1)) > 0 && textLevel.Length > 0)
										{
											togglesLevelSelectStars[countStars].isOn = true;
											GameObject.Find("GUI/LevelSelect/Canvas/ButtonLevelSlot" + (countLevel + 1) + "/ToggleStar" + (i + 1) + "/Background/Checkmark").GetComponent<Image>().sprite = Resources.Load<Sprite>("GUI/LevelSelect/Star_Active");
										} else {
											togglesLevelSelectStars[countStars].isOn = false;
										}
									}
									
									// Tier 1: every toggle is turned on. Earned tier-1 stars use
									// the red sprite, and the rest keep the plain sprite.
									if(starGroupWorkingOn == 1)
									{
										if(LanvoTia.PlayerPrefs.GetInt("Star" + selectedWorld + "-" + (countLevel + 1) + "-" + (i + 1 + (starGroupWorkingOn * 3))) > 0)
										{
											togglesLevelSelectStars[countStars].isOn = true;
											GameObject.Find("GUI/LevelSelect/Canvas/ButtonLevelSlot" + (countLevel + 1) + "/ToggleStar" + (i + 1) + "/Background/Checkmark").GetComponent<Image>().sprite = Resources.Load<Sprite>("GUI/LevelSelect/StarRed_Active");
										} else {
											togglesLevelSelectStars[countStars].isOn = true;
											GameObject.Find("GUI/LevelSelect/Canvas/ButtonLevelSlot" + (countLevel + 1) + "/ToggleStar" + (i + 1) + "/Background/Checkmark").GetComponent<Image>().sprite = Resources.Load<Sprite>("GUI/LevelSelect/Star_Active");
										}
									}
									
									// Tier 2 follows the tier-1 pattern one step up: earned stars
									// are purple, and the rest are red.
									if(starGroupWorkingOn == 2)
									{
										if(LanvoTia.PlayerPrefs.GetInt("Star" + selectedWorld + "-" + (countLevel + 1) + "-" + (i + 1 + (starGroupWorkingOn * 3))) > 0)
										{
											togglesLevelSelectStars[countStars].isOn = true;
											GameObject.Find("GUI/LevelSelect/Canvas/ButtonLevelSlot" + (countLevel + 1) + "/ToggleStar" + (i + 1) + "/Background/Checkmark").GetComponent<Image>().sprite = Resources.Load<Sprite>("GUI/LevelSelect/StarPurple_Active");
										} else {
											togglesLevelSelectStars[countStars].isOn = true;
											GameObject.Find("GUI/LevelSelect/Canvas/ButtonLevelSlot" + (countLevel + 1) + "/ToggleStar" + (i + 1) + "/Background/Checkmark").GetComponent<Image>().sprite = Resources.Load<Sprite>("GUI/LevelSelect/StarRed_Active");
										}
									}
									
									// Advances once per small star, three times per slot, so the
									// next slot's toggles line up.
									countStars++;
								}
							}
						} else {
							// A key with no level data labels the card "Doesn't Exist". Three
							// toggles are skipped so later slots stay aligned.
							textLevel = selectedWorld + " - " + (countLevel + 1) + "\n Doesn't Exist";
							GameObject.Find("GUI/LevelSelect/Canvas/ButtonLevelSlot" + (countLevel + 1) + "/Text").GetComponent<Text>().text = textLevel;
							countStars += 3;
						}
					} else {
						goLevelSelectButtons[countLevel].SetActive(false);
					}
				}
					
				// Runs after every slot has been turned on or off, so the button navigation sees
				// the final set of cards.
				UpdateNavigationForLevelSelectButtons();
					
				// The tag "levelselect_complete" is passed on after the last card has landed.
				flowCurrent.setOnCompleteHandler((c) => { onTweenComplete("levelselect_complete"); });
					
				flowCurrent.playForward();
				break;
			// Crash screen: a result image and the replay, level select, back and restart buttons.
			case InterfaceState.Crashed:
				dictInterface["Crashed"].SetActive(true);
				
				flowCurrent = new GoTweenFlow();
				
				go = GameObject.Find("GUI/Crashed/Canvas/Image");
				rect = go.GetComponent<RectTransform>();
				image = go.GetComponent<Image>();
				
				// A run timer at or below zero shows the time-out image; otherwise the wipe-out
				// image is used.
				if(timerLevelPlayingTime <= 0)
				{
					image.sprite = Resources.Load<Sprite>("GUI/Crashed/TimeOut");
				} else {
					image.sprite = Resources.Load<Sprite>("GUI/Crashed/WipeOut");
				}

				// Every widget on this screen starts at 2.5 s, so nothing moves for the first 2.5
				// s after the crash.
				flowCurrent.insert(2.5f, new GoTween(rect, 1.5f, new GoTweenConfig().vector2Prop("anchoredPosition", rect.anchoredPosition).setEaseType(GoEaseType.BackOut)));
				rect.anchoredPosition += vAnchoredIn_Up;
				
				go = GameObject.Find("GUI/Crashed/Canvas/ButtonReplay");
				rect = go.GetComponent<RectTransform>();
				image = go.GetComponent<Image>();
				
				flowCurrent.insert(2.5f, new GoTween(rect, 1.5f, new GoTweenConfig().vector2Prop("anchoredPosition", rect.anchoredPosition).setEaseType(GoEaseType.BackOut)));
				rect.anchoredPosition += vAnchoredIn_Down;
				
				go = GameObject.Find("GUI/Crashed/Canvas/ButtonLevelSelect");
				rect = go.GetComponent<RectTransform>();
				image = go.GetComponent<Image>();
				
				flowCurrent.insert(2.5f, new GoTween(rect, 1.5f, new GoTweenConfig().vector2Prop("anchoredPosition", rect.anchoredPosition).setEaseType(GoEaseType.BackOut)));
				rect.anchoredPosition += vAnchoredIn_Down;
				
				go = GameObject.Find("GUI/Crashed/Canvas/ButtonBack");
				rect = go.GetComponent<RectTransform>();
				flowCurrent.insert(2.5f, new GoTween(rect, 1.5f, new GoTweenConfig().vector2Prop("anchoredPosition", rect.anchoredPosition).setEaseType(GoEaseType.BackOut)));
				rect.anchoredPosition += vAnchoredIn_Left;
				
				go = GameObject.Find("GUI/Crashed/Canvas/ButtonRestart");
				rect = go.GetComponent<RectTransform>();
				flowCurrent.insert(2.5f, new GoTween(rect, 1.5f, new GoTweenConfig().vector2Prop("anchoredPosition", rect.anchoredPosition).setEaseType(GoEaseType.BackOut)));
				rect.anchoredPosition += vAnchoredIn_Right;
				
				flowCurrent.playForward();
				
				// Replay gets the EventSystem selection, so keyboard or gamepad input starts on
				// it.
				EventSystem.current.SetSelectedGameObject(GameObject.Find("GUI/Crashed/Canvas/ButtonReplay"));
				break;

			// Finish screen: the goal banner at 0 s, side buttons at 2 s, then stars and bottom
			// buttons at 2.5 s.
			case InterfaceState.FinishLine:
				dictInterface["Finished"].SetActive(true);
				flowCurrent = new GoTweenFlow();
				go = GameObject.Find("GUI/Finished/Canvas/Goal");
				rect = go.GetComponent<RectTransform>();
				image = go.GetComponent<Image>();
				flowCurrent.insert(0f, new GoTween(rect, 1.5f, new GoTweenConfig().vector2Prop("anchoredPosition", rect.anchoredPosition).setEaseType(GoEaseType.BackOut)));
				rect.anchoredPosition += vAnchoredIn_Up;
				
				go = GameObject.Find("GUI/Finished/Canvas/ButtonBack");
				rect = go.GetComponent<RectTransform>();
				image = go.GetComponent<Image>();
				
				flowCurrent.insert(2f, new GoTween(rect, 1.5f, new GoTweenConfig().vector2Prop("anchoredPosition", rect.anchoredPosition).setEaseType(GoEaseType.BackOut)));
				rect.anchoredPosition += vAnchoredIn_Left;
				
				go = GameObject.Find("GUI/Finished/Canvas/ButtonRestart");
				rect = go.GetComponent<RectTransform>();
				image = go.GetComponent<Image>();
				
				flowCurrent.insert(2f, new GoTween(rect, 1.5f, new GoTweenConfig().vector2Prop("anchoredPosition", rect.anchoredPosition).setEaseType(GoEaseType.BackOut)));
				rect.anchoredPosition += vAnchoredIn_Right;
				
				go = GameObject.Find("GUI/Finished/Canvas/ButtonCoinBank");
				rect = go.GetComponent<RectTransform>();
				image = go.GetComponent<Image>();
				
				flowCurrent.insert(2f, new GoTween(rect, 1.5f, new GoTweenConfig().vector2Prop("anchoredPosition", rect.anchoredPosition).setEaseType(GoEaseType.BackOut)));
				rect.anchoredPosition += vAnchoredIn_Left;
				
				go = GameObject.Find("GUI/Finished/Canvas/ButtonStarBank");
				rect = go.GetComponent<RectTransform>();
				image = go.GetComponent<Image>();
				
				flowCurrent.insert(2f, new GoTween(rect, 1.5f, new GoTweenConfig().vector2Prop("anchoredPosition", rect.anchoredPosition).setEaseType(GoEaseType.BackOut)));
				rect.anchoredPosition += vAnchoredIn_Right;
				
				// Tiers 0–2 show three small stars from this round's results. Their sprite is
				// StarTier{tier+1}_On or _Off, e.g. tier 1 uses StarTier2.
				int tier = score.starGroupOnPlay;
				Debug.Log("star tier is " + tier);

				// Display 3 stars in the finished card if working on 3 stars
				if(tier < 3)
				{
					// hide the grand star
					go = GameObject.Find("GUI/Finished/Canvas/ButtonStarBank/GrandStar");
					rect = go.GetComponent<RectTransform>();
					rect.localScale = Vector3.zero;
					
					for(y = 0; y<3; y++)
					{
						go = GameObject.Find("GUI/Finished/Canvas/ButtonStarBank/Star" + (y + 1));
						
						image = go.GetComponent<Image>();
						rect = go.GetComponent<RectTransform>();

						if(score.boolStarsThisRound[y])
						{
							image.sprite = Resources.Load<Sprite>("GUI/StarTier" + (tier + 1) + "_On");
						} else {
							image.sprite = Resources.Load<Sprite>("GUI/StarTier" + (tier + 1) + "_Off");
						}
						
						rect.localScale = Vector3.zero;
						
						// Inside this branch tier is below 3, so the condition holds for all three
						// stars and each grows in at 2.5 s.
						if(tier != 3 || (tier >= 3 && y == 0))
						{
							flowCurrent.insert(2.5f, new GoTween(rect, 1f, new GoTweenConfig().vector3Prop("localScale", new Vector3(1f, 1f, 1f)).setEaseType(GoEaseType.BackOut)));
						}
					}
				} else {
					// From tier 3 up only the grand star shows. Its sprite depends on whether
					// Star{levelKey}-10 is earned, and the small stars are hidden. y is set to 0
					// so the shared condition below holds.
					y = 0;
					go = GameObject.Find("GUI/Finished/Canvas/ButtonStarBank/GrandStar");
					
					image = go.GetComponent<Image>();
					rect = go.GetComponent<RectTransform>();
					
					if(LanvoTia.PlayerPrefs.GetInt("Star" + level.currentLevel.key + "-10") > 0)
					{
						image.sprite = Resources.Load<Sprite>("GUI/StarTier4_On");
					} else {
						image.sprite = Resources.Load<Sprite>("GUI/StarTier4_Off");
					}
					
					rect.localScale = Vector3.zero;
					
					if(tier != 3 || (tier >= 3 && y == 0))
					{
						flowCurrent.insert(2.5f, new GoTween(rect, 1f, new GoTweenConfig().vector3Prop("localScale", new Vector3(1f, 1f, 1f)).setEaseType(GoEaseType.BackOut)));
					}
					
					for(y = 0; y<3; y++)
					{
						go = GameObject.Find("GUI/Finished/Canvas/ButtonStarBank/Star" + (y + 1));
						rect = go.GetComponent<RectTransform>();
						rect.localScale = Vector3.zero;
					}
				}

				// count total star
				GameObject.Find("GUI/Finished/Canvas/ButtonStarBank/StarCount").GetComponent<Text>().text = GetTotalStars().ToString();
				
				go = GameObject.Find("GUI/Finished/Canvas/ButtonHome");
				rect = go.GetComponent<RectTransform>();
				image = go.GetComponent<Image>();
				flowCurrent.insert(2.5f, new GoTween(rect, 1.5f, new GoTweenConfig().vector2Prop("anchoredPosition", rect.anchoredPosition).setEaseType(GoEaseType.BackOut)));
				rect.anchoredPosition += vAnchoredIn_Down;
				
				go = GameObject.Find("GUI/Finished/Canvas/ButtonLevelSelect");
				rect = go.GetComponent<RectTransform>();
				image = go.GetComponent<Image>();
				flowCurrent.insert(2.5f, new GoTween(rect, 1.5f, new GoTweenConfig().vector2Prop("anchoredPosition", rect.anchoredPosition).setEaseType(GoEaseType.BackOut)));
				rect.anchoredPosition += vAnchoredIn_Down;
				
				go = GameObject.Find("GUI/Finished/Canvas/ButtonReplay");
				rect = go.GetComponent<RectTransform>();
				image = go.GetComponent<Image>();
				flowCurrent.insert(2.5f, new GoTween(rect, 1.5f, new GoTweenConfig().vector2Prop("anchoredPosition", rect.anchoredPosition).setEaseType(GoEaseType.BackOut)));
				rect.anchoredPosition += vAnchoredIn_Down;
				
				go = GameObject.Find("GUI/Finished/Canvas/ButtonNextLevel");
				rect = go.GetComponent<RectTransform>();
				image = go.GetComponent<Image>();
				flowCurrent.insert(2.5f, new GoTween(rect, 1.5f, new GoTweenConfig().vector2Prop("anchoredPosition", rect.anchoredPosition).setEaseType(GoEaseType.BackOut)));
				rect.anchoredPosition += vAnchoredIn_Down;
				
				flowCurrent.playForward();
				
				// Replay gets the EventSystem selection, as on the crash screen.
				EventSystem.current.SetSelectedGameObject(GameObject.Find("GUI/Finished/Canvas/ButtonReplay"));
				break;
			
			// Equipment screen: main tab toggles with icons for the selected items.
			case InterfaceState.Equipment:
				dictInterface["Equipment"].SetActive(true);
				// A synthetic pointer event used to submit a tab toggle, so its handlers run as if
				// it had been pressed.
				PointerEventData pointer = new PointerEventData(EventSystem.current);

				// If a tab was saved last time, its toggle is found by appending the saved name,
				// e.g. Characters gives ToggleCharacters, then selected and submitted.
				// GameObject.Find only returns active objects, so the Settings check is false once
				// that toggle has been deactivated.
				if(LanvoTia.PlayerPrefs.HasKey("LastEquipmentMainToggle"))
				{
					string lastMainToggle = LanvoTia.PlayerPrefs.GetString("LastEquipmentMainToggle");
					//hack: EventSystem is not set to selected GOs as expected
					EventSystem.current.SetSelectedGameObject(GameObject.Find("GUI/Equipment/Canvas/ToggleGroupMainButtons/Toggle" + lastMainToggle));

					ExecuteEvents.Execute<ISubmitHandler>(EventSystem.current.currentSelectedGameObject, pointer, ExecuteEvents.submitHandler);
					Debug.Log("Last: " + lastMainToggle);
					if(!areSettingsAvailable && GameObject.Find("GUI/Equipment/Canvas/ToggleGroupMainButtons/ToggleSettings"))
					{
						GameObject.Find("GUI/Equipment/Canvas/ToggleGroupMainButtons/ToggleSettings").SetActive(false);
					}
				} else {
					// On the first visit the Settings tab opens if settings are available,
					// otherwise Characters. The choice is saved for next time.
					if(areSettingsAvailable)
					{
						GameObject.Find("GUI/Equipment/Canvas/ToggleGroupMainButtons/ToggleSettings").GetComponent<Toggle>().OnSubmit(pointer);
						LanvoTia.PlayerPrefs.SetString("LastEquipmentMainToggle", "Settings");
					} else {
						GameObject.Find("GUI/Equipment/Canvas/ToggleGroupMainButtons/ToggleSettings").SetActive(false);
						GameObject.Find("GUI/Equipment/Canvas/ToggleGroupMainButtons/ToggleCharacters").GetComponent<Toggle>().OnSubmit(pointer);
						LanvoTia.PlayerPrefs.SetString("LastEquipmentMainToggle", "Characters");
					}
				}
				
				flowCurrent = new GoTweenFlow();

				go = GameObject.Find("GUI/Equipment/Canvas/ToggleGroupMainButtons");
				rect = go.GetComponent<RectTransform>();
				flowCurrent.insert(0f, new GoTween(rect, 1f, new GoTweenConfig().vector2Prop("anchoredPosition", rect.anchoredPosition).setEaseType(GoEaseType.BackOut)));
				// The tab group's start point is assigned outright, not added: it begins at one
				// screen down plus two thirds of a screen right, and tweens back to the position
				// captured above.
				rect.anchoredPosition = vAnchoredIn_Down + vAnchoredIn_Right;

				go = GameObject.Find("GUI/Equipment/Canvas/ButtonBack");
				rect = go.GetComponent<RectTransform>();
				flowCurrent.insert(0f, new GoTween(rect, 1.5f, new GoTweenConfig().vector2Prop("anchoredPosition", rect.anchoredPosition).setEaseType(GoEaseType.BackOut)));
				rect.anchoredPosition += vAnchoredIn_Left;
				
				
				// Each tab overlay shows the selected item's icon from GUI/Coins/{saved key}. It
				// grows from zero and fades in over 0.5 s, staggered 0.2 s apart: characters 0,
				// springs 0.2, wheels 0.4, rockets 0.6, parachutes 0.8, vehicles 1.0.
				go = GameObject.Find("GUI/Equipment/Canvas/ToggleGroupMainButtons/ToggleCharacters/Background/Overlay");
				image = go.GetComponent<Image>();
				rect = go.GetComponent<RectTransform>();
				image.sprite = Resources.Load<Sprite>("GUI/Coins/" + LanvoTia.PlayerPrefs.GetString("SelectedHero"));
				rect.localScale = Vector3.zero;
				flowCurrent.insert(0f, new GoTween(rect, 1, new GoTweenConfig().vector3Prop("localScale", new Vector3(1, 1, 1)).setEaseType(GoEaseType.BackOut)));

				flowCurrent.insert(0f, new GoTween(image, 0.5f, new GoTweenConfig().colorProp("color", new Vector4(1, 1, 1, 1)).setEaseType(GoEaseType.Linear)));
				
				go = GameObject.Find("GUI/Equipment/Canvas/ToggleGroupMainButtons/ToggleSprings/Background/Overlay");
				image = go.GetComponent<Image>();
				rect = go.GetComponent<RectTransform>();
				image.sprite = Resources.Load<Sprite>("GUI/Coins/" + LanvoTia.PlayerPrefs.GetString("SelectedSpring"));
				// Alpha starts at 0 so the colour tween below fades the icon in.
				image.color = new Vector4(1, 1, 1, 0);
				rect.localScale = Vector3.zero;
				flowCurrent.insert(0.2f, new GoTween(rect, 1, new GoTweenConfig().vector3Prop("localScale", new Vector3(1, 1, 1)).setEaseType(GoEaseType.BackOut)));

				flowCurrent.insert(0.2f, new GoTween(image, 0.5f, new GoTweenConfig().colorProp("color", new Vector4(1, 1, 1, 1)).setEaseType(GoEaseType.Linear)));
				
				go = GameObject.Find("GUI/Equipment/Canvas/ToggleGroupMainButtons/ToggleWheels/Background/Overlay");
				image = go.GetComponent<Image>();
				rect = go.GetComponent<RectTransform>();
				image.sprite = Resources.Load<Sprite>("GUI/Coins/" + LanvoTia.PlayerPrefs.GetString("SelectedWheels"));
				image.color = new Vector4(1, 1, 1, 0);
				rect.localScale = Vector3.zero;
				flowCurrent.insert(0.4f, new GoTween(rect, 1, new GoTweenConfig().vector3Prop("localScale", new Vector3(1, 1, 1)).setEaseType(GoEaseType.BackOut)));

				flowCurrent.insert(0.4f, new GoTween(image, 0.5f, new GoTweenConfig().colorProp("color", new Vector4(1, 1, 1, 1)).setEaseType(GoEaseType.Linear)));
				
				go = GameObject.Find("GUI/Equipment/Canvas/ToggleGroupMainButtons/ToggleRockets/Background/Overlay");
				image = go.GetComponent<Image>();
				rect = go.GetComponent<RectTransform>();
				image.sprite = Resources.Load<Sprite>("GUI/Coins/" + LanvoTia.PlayerPrefs.GetString("SelectedRocket"));
				image.color = new Vector4(1, 1, 1, 0);
				rect.localScale = Vector3.zero;
				flowCurrent.insert(0.6f, new GoTween(rect, 1, new GoTweenConfig().vector3Prop("localScale", new Vector3(1, 1, 1)).setEaseType(GoEaseType.BackOut)));

				flowCurrent.insert(0.6f, new GoTween(image, 0.5f, new GoTweenConfig().colorProp("color", new Vector4(1, 1, 1, 1)).setEaseType(GoEaseType.Linear)));
				
				go = GameObject.Find("GUI/Equipment/Canvas/ToggleGroupMainButtons/ToggleParachutes/Background/Overlay");
				image = go.GetComponent<Image>();
				rect = go.GetComponent<RectTransform>();
				image.sprite = Resources.Load<Sprite>("GUI/Coins/" + LanvoTia.PlayerPrefs.GetString("SelectedParachute"));
				image.color = new Vector4(1, 1, 1, 0);
				rect.localScale = Vector3.zero;
				flowCurrent.insert(0.8f, new GoTween(rect, 1, new GoTweenConfig().vector3Prop("localScale", new Vector3(1, 1, 1)).setEaseType(GoEaseType.BackOut)));

				flowCurrent.insert(0.8f, new GoTween(image, 0.5f, new GoTweenConfig().colorProp("color", new Vector4(1, 1, 1, 1)).setEaseType(GoEaseType.Linear)));
				
				go = GameObject.Find("GUI/Equipment/Canvas/ToggleGroupMainButtons/ToggleVehicles/Background/Overlay");
				image = go.GetComponent<Image>();
				rect = go.GetComponent<RectTransform>();
				image.sprite = Resources.Load<Sprite>("GUI/Coins/" + LanvoTia.PlayerPrefs.GetString("SelectedTransport"));
				image.color = new Vector4(1, 1, 1, 0);
				rect.localScale = Vector3.zero;
				flowCurrent.insert(1.0f, new GoTween(rect, 1, new GoTweenConfig().vector3Prop("localScale", new Vector3(1, 1, 1)).setEaseType(GoEaseType.BackOut)));
				
				flowCurrent.insert(1.0f, new GoTween(image, 0.5f, new GoTweenConfig().colorProp("color", new Vector4(1, 1, 1, 1)).setEaseType(GoEaseType.Linear)));
				// Back gets the EventSystem selection.
				EventSystem.current.SetSelectedGameObject(GameObject.Find("GUI/Equipment/Canvas/ButtonBack"));
				
				flowCurrent.play();
				
				break;

			// Loading card for levelToLoad: its title, the tutorial box or the best-score stats,
			// and the stars of the tier being played.
			case InterfaceState.Loading:
				dictInterface["Loading"].SetActive(true);
				
				// Set the text
				if(level.dictLevels.ContainsKey(levelToLoad))
				{
					currentLevel = level.dictLevels[levelToLoad];
					
					switch (currentLevel.objective)
					{
						case LevelValue.LevelObjective.Tutorial:
							text = GameObject.Find("GUI/Loading/Canvas/Image/Text").GetComponent<Text>();
							text.text = levelToLoad + " " + currentLevel.name;
							
							go = GameObject.Find("GUI/Loading/Canvas/Image/TutorialBox");
							go.GetComponent<RectTransform>().localScale = Vector3.one;
							
							go = GameObject.Find("GUI/Loading/Canvas/Image/TextBestScore");
							go.GetComponent<RectTransform>().localScale = Vector3.zero;
							
							go = GameObject.Find("GUI/Loading/Canvas/Image/TextBestTime");
							go.GetComponent<RectTransform>().localScale = Vector3.zero;
							
							go = GameObject.Find("GUI/Loading/Canvas/Image/TextTimesPlayed");
							go.GetComponent<RectTransform>().localScale = Vector3.zero;
							
							go = GameObject.Find("GUI/Loading/Canvas/Image/TextTimesCrashed");
							go.GetComponent<RectTransform>().localScale = Vector3.zero;
							
							go = GameObject.Find("GUI/Loading/Canvas/Image/TextTimesFinished");
							go.GetComponent<RectTransform>().localScale = Vector3.zero;
							break;
						case LevelValue.LevelObjective.Stars:
							go = GameObject.Find("GUI/Loading/Canvas/Image/TutorialBox");
							go.GetComponent<RectTransform>().localScale = Vector3.zero;
							
							text = GameObject.Find("GUI/Loading/Canvas/Image/Text").GetComponent<Text>();
							text.text = levelToLoad + " " + currentLevel.name;
							
							go = GameObject.Find("GUI/Loading/Canvas/Image/TextBestScore");
							go.GetComponent<RectTransform>().localScale = Vector3.one;
							text = go.GetComponent<Text>();
							// A stat missing from prefs shows "0" rather than reading an absent
							// key.
							if(LanvoTia.PlayerPrefs.HasKey("BestScore" + levelToLoad))
							{
								// "F0" rounds to a whole number with no decimals, e.g. 123.6 shows
								// as 124.
								text.text = LanvoTia.PlayerPrefs.GetFloat("BestScore" + levelToLoad).ToString("F0");
							} else {
								text.text = "0";
							}
							
							go = GameObject.Find("GUI/Loading/Canvas/Image/TextBestTime");
							go.GetComponent<RectTransform>().localScale = Vector3.one;
							text = go.GetComponent<Text>();
							if(LanvoTia.PlayerPrefs.HasKey("BestTime" + levelToLoad))
							{
								text.text = LanvoTia.PlayerPrefs.GetFloat("BestTime" + levelToLoad).ToString("F0");
							} else {
								text.text = "0";
							}
							
							go = GameObject.Find("GUI/Loading/Canvas/Image/TextTimesPlayed");
							go.GetComponent<RectTransform>().localScale = Vector3.one;
							text = go.GetComponent<Text>();
							if(LanvoTia.PlayerPrefs.HasKey("CountPlays" + levelToLoad))
							{
								text.text = LanvoTia.PlayerPrefs.GetInt("CountPlays" + levelToLoad).ToString();
							} else {
								text.text = "0";
							}
							
							go = GameObject.Find("GUI/Loading/Canvas/Image/TextTimesCrashed");
							go.GetComponent<RectTransform>().localScale = Vector3.one;
							text = go.GetComponent<Text>();
							if(LanvoTia.PlayerPrefs.HasKey("CountCrashes" + levelToLoad))
							{
								text.text = LanvoTia.PlayerPrefs.GetInt("CountCrashes" + levelToLoad).ToString();
							} else {
								text.text = "0";
							}
							
							go = GameObject.Find("GUI/Loading/Canvas/Image/TextTimesFinished");
							go.GetComponent<RectTransform>().localScale = Vector3.one;
							text = go.GetComponent<Text>();
							if(LanvoTia.PlayerPrefs.HasKey("FinishCount" + levelToLoad))
							{
								text.text = LanvoTia.PlayerPrefs.GetInt("FinishCount" + levelToLoad).ToString();
							} else {
								text.text = "0";
							}
							break;
					}
				}

				// A local flow rather than flowCurrent, so the next call does not complete or
				// destroy it. When it ends it passes "loading_begin" to onTweenComplete.
				flow = new GoTweenFlow();
				
				go = GameObject.Find("GUI/Loading/Canvas/Image");
				rect = go.GetComponent<RectTransform>();
				image = go.GetComponent<Image>();

				// The card moves linearly to a fixed target of zero from two horizontal offsets
				// left, e.g. x = -2560 on a 1920-wide screen.
				flow.insert(0f, new GoTween(rect, 1f, new GoTweenConfig().vector2Prop("anchoredPosition", Vector2.zero).setEaseType(GoEaseType.Linear)));
				rect.anchoredPosition = vAnchoredIn_Left * 2f;
				
				int indexStar = 0;
				int starRank = GetStarTier(levelToLoad);

				if(starRank != 3)
				{
					// hide the grand star
					go = GameObject.Find("GUI/Loading/Canvas/Image/GrandStar");
					
					rect = go.GetComponent<RectTransform>();
					rect.localScale = Vector3.zero;
					
					// Loop y covers the three prefs of the current tier: tier 1 reads
					// Star{level}-4 to -6 and uses StarTier2 sprites. indexStar picks widgets
					// Star1–Star3 and staggers them at 0.5, 0.7 and 0.9 s.
					for(y = (starRank * 3); y<((starRank + 1) * 3); y++)
					{
						go = GameObject.Find("GUI/Loading/Canvas/Image/Star" + (indexStar + 1));
						
						image = go.GetComponent<Image>();
						rect = go.GetComponent<RectTransform>();

						if(LanvoTia.PlayerPrefs.GetInt("Star" + levelToLoad + "-" + (y + 1)) > 0)
						{
							image.sprite = Resources.Load<Sprite>("GUI/StarTier" + (starRank + 1) + "_On");
						} else {
							image.sprite = Resources.Load<Sprite>("GUI/StarTier" + (starRank + 1) + "_Off");
						}
						
						rect.localScale = Vector3.zero;
						
						// In this branch starRank is not 3, so each of the three stars is queued.
						if(starRank != 3 || (starRank == 3 && indexStar == 0))
						{
							flow.insert(0.5f + indexStar * 0.2f, new GoTween(rect, 1f, new GoTweenConfig().vector3Prop("localScale", new Vector3(1f, 1f, 1f)).setEaseType(GoEaseType.BackOut)));
						}
						indexStar++;
					}
				} else {
					// At tier 3 only the grand star shows. Its sprite depends on Star{level}-10
					// and uses StarTier4, and it grows in at 0.5 s while the small stars are
					// hidden.
					indexStar = 0;
					go = GameObject.Find("GUI/Loading/Canvas/Image/GrandStar");
					
					image = go.GetComponent<Image>();
					rect = go.GetComponent<RectTransform>();
					
					if(LanvoTia.PlayerPrefs.GetInt("Star" + levelToLoad + "-10") > 0)
					{
						image.sprite = Resources.Load<Sprite>("GUI/StarTier" + (starRank + 1) + "_On");
					} else {
						image.sprite = Resources.Load<Sprite>("GUI/StarTier" + (starRank + 1) + "_Off");
					}
					
					rect.localScale = Vector3.zero;
					
					flow.insert(0.5f + indexStar * 0.2f, new GoTween(rect, 1f, new GoTweenConfig().vector3Prop("localScale", new Vector3(1f, 1f, 1f)).setEaseType(GoEaseType.BackOut)));

					for(y = 0; y<3; y++)
					{
						go = GameObject.Find("GUI/Loading/Canvas/Image/Star" + (y+1));
						rect = go.GetComponent<RectTransform>();
						rect.localScale = Vector3.zero;
					}
				}

				flow.setOnCompleteHandler((c) => { onTweenComplete("loading_begin"); });
				flow.autoRemoveOnComplete = true;
				flow.playForward();
				break;
			// - - -
			// STATS PAGE
			// - - -
			case InterfaceState.Stats:
				dictInterface["Statistics"].SetActive(true);
				// A new Score is created on each visit, and its achievements list gives the order
				// of entries.
				score = new Score();
				
				flowCurrent = new GoTweenFlow();
				
				go = GameObject.Find("GUI/Statistics/Canvas/Image");
				rect = go.GetComponent<RectTransform>();
				
				flowCurrent.insert(0f, new GoTween(rect, 1.5f, new GoTweenConfig().vector2Prop("anchoredPosition", rect.anchoredPosition).setEaseType(GoEaseType.BackOut)));
				rect.anchoredPosition += vAnchoredIn_Up;
				
				go = GameObject.Find("GUI/Statistics/Canvas/ButtonBack");
				rect = go.GetComponent<RectTransform>();
				
				flowCurrent.insert(0f, new GoTween(rect, 1.5f, new GoTweenConfig().vector2Prop("anchoredPosition", rect.anchoredPosition).setEaseType(GoEaseType.BackOut)));
				rect.anchoredPosition += vAnchoredIn_Left;
				
				go = GameObject.Find("GUI/Statistics/Canvas/Panel");
				rect = go.GetComponent<RectTransform>();
				
				flowCurrent.insert(0f, new GoTween(rect, 1.5f, new GoTweenConfig().vector2Prop("anchoredPosition", rect.anchoredPosition).setEaseType(GoEaseType.BackOut)));
				rect.anchoredPosition += vAnchoredIn_Down * 2f;
				
				Text textDescription;
				Image imageIcon;
				// Page p shows list entries 5p to 5p+4 in widgets Slot1 to Slot5, e.g. page 2
				// shows entries 10–14. Entries past the end of the list show a locked placeholder.
				for(int iAchievementPosition = iAchievementsPage * 5; iAchievementPosition < (iAchievementsPage * 5) + 5; iAchievementPosition++)
				{
					go = GameObject.Find("GUI/Statistics/Canvas/Panel/Slot" + ((iAchievementPosition - iAchievementsPage * 5) + 1));
					text = go.GetComponent<Text>();
					
					textDescription = GameObject.Find("GUI/Statistics/Canvas/Panel/Slot" + ((iAchievementPosition - iAchievementsPage * 5) + 1) + "Description").GetComponent<Text>();
					
					imageIcon = GameObject.Find("GUI/Statistics/Canvas/Panel/Slot" + ((iAchievementPosition - iAchievementsPage * 5) + 1) + "Icon").GetComponent<Image>();
					
					if(iAchievementPosition < score.achievements.listAchievementForDisplay.Count)
					{
						text.text = Achievements.dictAchievements[score.achievements.listAchievementForDisplay[iAchievementPosition]].display;
						textDescription.text = Achievements.dictAchievements[score.achievements.listAchievementForDisplay[iAchievementPosition]].description;
						
						imageIcon.sprite = Resources.Load<Sprite>(Achievements.dictAchievements[score.achievements.listAchievementForDisplay[iAchievementPosition]].iconpath);
					} else {
						text.text = "?????";
						textDescription.text = "Achieve this achievement to unlock the achievement.";
						imageIcon.sprite = Resources.Load<Sprite>("GUI/Statistics/A-Locked");
					}
				}
				
				go = GameObject.Find("GUI/Statistics/Canvas/ButtonLeft");
				button = go.GetComponent<Button>();
				rect = go.GetComponent<RectTransform>();
				// The left arrow is hidden and disabled on page 0. Disabling the Button component
				// as well as its image stops it from being clicked.
				if(iAchievementsPage == 0)
				{
					button.image.enabled = false;
					button.enabled = false;
				} else {
					button.image.enabled = true;
					button.enabled = true;
				}
				
				flowCurrent.insert(0f, new GoTween(rect, 1.5f, new GoTweenConfig().vector2Prop("anchoredPosition", rect.anchoredPosition).setEaseType(GoEaseType.BackOut)));
				rect.anchoredPosition += vAnchoredIn_Left;
				
				go = GameObject.Find("GUI/Statistics/Canvas/ButtonRight");
				button = go.GetComponent<Button>();
				rect = go.GetComponent<RectTransform>();
				
				// The right arrow is hidden and disabled on page 3, so paging stops at page 3.
				if(iAchievementsPage == 3)
				{
					button.image.enabled = false;
					button.enabled = false;
				} else {
					button.image.enabled = true;
					button.enabled = true;
				}
				
				flowCurrent.insert(0f, new GoTween(rect, 1.5f, new GoTweenConfig().vector2Prop("anchoredPosition", rect.anchoredPosition).setEaseType(GoEaseType.BackOut)));
				rect.anchoredPosition += vAnchoredIn_Right;
				
				
				flowCurrent.playForward();
				
				// Back gets the EventSystem selection.
				EventSystem.current.SetSelectedGameObject(GameObject.Find("GUI/Statistics/Canvas/ButtonBack"));
				break;
			
			// Developer page: an image and a back button.
			case InterfaceState.Development:
				dictInterface["Developer"].SetActive(true);
				
				flowCurrent = new GoTweenFlow();
				
				go = GameObject.Find("GUI/Developer/Canvas/Image");
				rect = go.GetComponent<RectTransform>();
				
				flowCurrent.insert(0f, new GoTween(rect, 1.5f, new GoTweenConfig().vector2Prop("anchoredPosition", rect.anchoredPosition).setEaseType(GoEaseType.BackOut)));
				rect.anchoredPosition += vAnchoredIn_Up;
				
				go = GameObject.Find("GUI/Developer/Canvas/ButtonBack");
				rect = go.GetComponent<RectTransform>();
				
				flowCurrent.insert(0f, new GoTween(rect, 1.5f, new GoTweenConfig().vector2Prop("anchoredPosition", rect.anchoredPosition).setEaseType(GoEaseType.BackOut)));
				rect.anchoredPosition += vAnchoredIn_Left;
				
				EventSystem.current.SetSelectedGameObject(GameObject.Find("GUI/Developer/Canvas/ButtonBack"));
				
				flowCurrent.playForward();
				break;
			// Coin store: banks, navigation buttons and twelve equipment cards.
			case InterfaceState.Store:
				DisableAllInterfaces();
				
				dictInterface["Coins"].SetActive(true);
				flowCurrent = new GoTweenFlow();
				
				go = GameObject.Find("GUI/Coins/Canvas/ButtonCoinBank");
				rect = go.GetComponent<RectTransform>();
				
				flowCurrent.insert(0f, new GoTween(rect, 1.5f, new GoTweenConfig().vector2Prop("anchoredPosition", rect.anchoredPosition).setEaseType(GoEaseType.BackOut)));
				rect.anchoredPosition += vAnchoredIn_Left;
				
				go = GameObject.Find("GUI/Coins/Canvas/ButtonBack");
				rect = go.GetComponent<RectTransform>();
				
				flowCurrent.insert(0f, new GoTween(rect, 1.5f, new GoTweenConfig().vector2Prop("anchoredPosition", rect.anchoredPosition).setEaseType(GoEaseType.BackOut)));
				rect.anchoredPosition += vAnchoredIn_Left;
				
				go = GameObject.Find("GUI/Coins/Canvas/ButtonStarBank");
				rect = go.GetComponent<RectTransform>();
				
				flowCurrent.insert(0f, new GoTween(rect, 1.5f, new GoTweenConfig().vector2Prop("anchoredPosition", rect.anchoredPosition).setEaseType(GoEaseType.BackOut)));
				rect.anchoredPosition += vAnchoredIn_Right;
				
				go = GameObject.Find("GUI/Coins/Canvas/ButtonEquipment");
				rect = go.GetComponent<RectTransform>();
				
				flowCurrent.insert(0f, new GoTween(rect, 1.5f, new GoTweenConfig().vector2Prop("anchoredPosition", rect.anchoredPosition).setEaseType(GoEaseType.BackOut)));
				rect.anchoredPosition += vAnchoredIn_Right;
				
				// Both bank labels are refreshed from the star total and the saved Coins value.
				GameObject.Find("GUI/Coins/Canvas/ButtonStarBank/Text").GetComponent<Text>().text = GetTotalStars().ToString();
				GameObject.Find("GUI/Coins/Canvas/ButtonCoinBank/Text").GetComponent<Text>().text = LanvoTia.PlayerPrefs.GetInt("Coins").ToString();
				
				// Card names are zero-padded to two digits: y = 0 gives CoinCard01, y = 8 gives
				// CoinCard09, y = 9 gives CoinCard10.
				for(y=0;y<12;y++)
				{
					string cardName;
					if(y<9)
					{
						cardName = "CoinCard0" + (y+1);
					} else {
						cardName = "CoinCard" + (y+1);
					}
						
					// dictEquipmentStore maps each card to an item key and an unlock flag. The key
					// names the icon sprite and looks up the item's price in
					// inventory.dictEquipment.
					string equippedItemKey = dictEquipmentStore[cardName].itemkey;
					text = GameObject.Find("GUI/Coins/Canvas/" + cardName + "/Cost").GetComponent<Text>();
					go = GameObject.Find("GUI/Coins/Canvas/" + cardName);
					button = go.GetComponent<Button>();
					ss = button.spriteState;
					image = GameObject.Find("GUI/Coins/Canvas/" + cardName + "/Icon").GetComponent<Image>();
					// An unlocked card hides its price, shows the item icon on the open
					// background, and the icon grows in at 1 s.
					if(dictEquipmentStore[cardName].isUnlocked)
					{
						// Make the icon
						// Make the card look open
						text.text = string.Empty;
						image.enabled = true;
						image.sprite = Resources.Load<Sprite>("GUI/Coins/" + equippedItemKey);
						
						go = GameObject.Find("GUI/Coins/Canvas/" + cardName);
						backgroundImage = go.GetComponent<Image>();
						backgroundImage.sprite = Resources.Load<Sprite>("GUI/Coins/CoinCard_Background");
						
						rect = GameObject.Find("GUI/Coins/Canvas/" + cardName + "/Icon").GetComponent<RectTransform>();
						rect.localScale = Vector3.zero;
						flowCurrent.insert(1f, new GoTween(rect, 1f, new GoTweenConfig().vector3Prop("localScale", new Vector3(1, 1, 1)).setEaseType(GoEaseType.BackOut)));
						
						button.image.sprite = Resources.Load<Sprite>("GUI/Coins/CoinCard_InActive");
						ss.highlightedSprite = Resources.Load<Sprite>("GUI/Coins/CoinCard_Background");
						ss.pressedSprite = Resources.Load<Sprite>("GUI/Coins/CoinCard_Selected");
					} else {
						// A locked card shows its coin price, hides the icon and uses the locked
						// card sprites.
						text.text = (inventory.dictEquipment[equippedItemKey].coins).ToString();
						image.enabled = false;
						button.image.sprite = Resources.Load<Sprite>("GUI/Coins/CoinCard");

						ss.highlightedSprite = Resources.Load<Sprite>("GUI/Coins/CoinCard_LockedHover");
						ss.pressedSprite = Resources.Load<Sprite>("GUI/Coins/CoinCard_Selected");
					}
					
					rect = go.GetComponent<RectTransform>();
					// Cards start 0.1 s apart, from 0.1 to 1.2 s. Rows of four start 900, 1100 and
					// 1300 units below, so each lower row travels further.
					flowCurrent.insert((y+1) * 0.1f, new GoTween(rect, 1f, new GoTweenConfig().vector2Prop("anchoredPosition", rect.anchoredPosition).setEaseType(GoEaseType.BackOut)));
					if(y<4)
					{
						rect.anchoredPosition -= new Vector2(0f, 900f);
					} else if(y >= 4 && y < 8)
					{
						rect.anchoredPosition -= new Vector2(0f, 1100f);
					} else {
						rect.anchoredPosition -= new Vector2(0f, 1300f);
					}
					
					// The SpriteState copy changed in either branch is written back here.
					button.spriteState = ss;
					
					flowCurrent.playForward();
					
					EventSystem.current.SetSelectedGameObject(GameObject.Find("GUI/Coins/Canvas/ButtonBack"));
				}
				break;
		}
	}

	#endregion
}
