/*
 * Handles every UI button press through one method that branches first on the current game state
 * and then on the button's name string. Most branches do the same thing: play a click sound,
 * double the speed of the shared flowCurrent tween flow, switch all its properties to CubicIn
 * easing, play it backwards, and register a handler that calls onTweenComplete with a transition
 * key once the outgoing animation ends. The actual screen change therefore happens in
 * onTweenComplete, after the reverse animation, and not in this method. Other branches act at
 * once: coin-card purchases, sound and quality settings, the control-style panel and developer
 * tools read and write PlayerPrefs keys such as "Coins", "SelectedWorld" and "QualitySettings".
 * Inside each state the name checks are separate ifs, not an else chain, so every check is
 * evaluated on each click.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using LanvoTia;
using PlayerPrefs = LanvoTia.PlayerPrefs;

public partial class Game : MonoBehaviour
{
	/// <summary>
	/// buttonName is the only input; it is compared by exact match except for the "CoinCard" and
	/// "LevelSlot" checks, which use Contains, so any name holding those substrings takes those
	/// branches.
	/// </summary>
	public void Button_OnClick(string buttonName)
	{
		// Read once before the switch; the LevelSelect world and slot branches use this value,
		// while the FinishLine "Next" branch reads the key again into the same variable.
		int world = PlayerPrefs.GetInt("SelectedWorld");
		
		// Checked ahead of the state switch so the bottom popup can be dismissed in any game
		// state; the early return stops it from also matching a state handler.
		if (buttonName == "BottomPopupOk")
		{
			HideBottomPopup();
			return;
		}

		// States not listed below fall through the switch, so their clicks do nothing apart from
		// the popup check above.
		switch (stateGameCurrent)
		{
		case GameState.TitleScreen:
			// Endless reuses the level-select slot transition with the fixed slot string "0-1"
			// instead of a world-level pair chosen by the player.
			if (buttonName == "Endless")
			{
				Camera.main.audio.PlayOneShot(audioButtonSelect);
				// timeScale 2 makes the reverse run at double speed, and the CubicIn ease applied
				// to every property before playBackwards shapes that exit. The same four steps
				// recur in almost every transition branch below.
				flowCurrent.timeScale = 2f;
				foreach (AbstractTweenProperty tp in flowCurrent.allTweenProperties())
				{
					tp.setEaseType(GoEaseType.CubicIn);
				}
				flowCurrent.playBackwards();
				flowCurrent.setOnCompleteHandler(delegate(AbstractGoTween c) {
					onTweenComplete("levelselect_slot", "0-1");
				});
			}

			// coin card
			if (dictInterface["Coins"].activeSelf && buttonName.Contains("CoinCard"))
			{
				// dictEquipmentStore is keyed by the full button name, and its entry's itemkey
				// indexes inventory.dictEquipment for price, name and description. A missing key
				// in either dictionary throws.
				if (!dictEquipmentStore[buttonName].isUnlocked)
				{
					int coinCost = inventory.dictEquipment[dictEquipmentStore[buttonName].itemkey].coins;

					// The comparison is inclusive, so a balance equal to the price is enough; for
					// example 120 coins and a cost of 120 leave 0 after the purchase.
					if (PlayerPrefs.GetInt("Coins") >= coinCost)
					{
						// The balance is read again here rather than reused from the check above;
						// both reads happen in the same call.
						PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") - coinCost);

						// All card children are located by hierarchy path under
						// GUI/Coins/Canvas/<buttonName>, so renaming a card object in the scene
						// breaks these lookups.
						GameObject.Find("GUI/Coins/Canvas/" + buttonName + "/Cost").GetComponent<Text>().text = string.Empty;
						Image imageIcon = GameObject.Find("GUI/Coins/Canvas/" + buttonName + "/Icon").GetComponent<Image>();
						// The unlocked icon is loaded from Resources at GUI/Coins/<itemkey>, so
						// each purchasable item needs a sprite named after its key.
						imageIcon.sprite = Resources.Load<Sprite>("GUI/Coins/" + dictEquipmentStore[buttonName].itemkey);
						Button buttonMain = GameObject.Find("GUI/Coins/Canvas/" + buttonName).GetComponent<Button>();

						imageIcon.enabled = true;

						GameObject goCoinsSlot = GameObject.Find("GUI/Coins/Canvas/" + buttonName);

						RectTransform rectImage = GameObject.Find("GUI/Coins/Canvas/" + buttonName + "/Icon").GetComponent<RectTransform>();
						// The icon starts at zero scale and the tween below grows it to full size
						// over 0.5 seconds with linear easing, giving a pop-in effect.
						rectImage.localScale = Vector3.zero;

						GoTween goTweenIcon = new GoTween(rectImage, 0.5f, new GoTweenConfig().vector3Prop("localScale", new Vector3(1f, 1f, 1f)).setEaseType(GoEaseType.Linear), null);
						// autoRemoveOnComplete lets Go drop the tween when it finishes, because
						// nothing else keeps a reference to it.
						goTweenIcon.autoRemoveOnComplete = true;
						Go.addTween(goTweenIcon);

						// SpriteState is a struct, so it is copied out, edited and assigned back;
						// editing button.spriteState in place would not change the button.
						SpriteState spriteStateCard = buttonMain.spriteState;
						buttonMain.image.sprite = Resources.Load<Sprite>("GUI/Coins/CoinCard_InActive");
						spriteStateCard.highlightedSprite = Resources.Load<Sprite>("GUI/Coins/CoinCard_Background");
						spriteStateCard.pressedSprite = Resources.Load<Sprite>("GUI/Coins/CoinCard_Selected");
						buttonMain.spriteState = spriteStateCard;

						// The unlock is recorded both in memory and in PlayerPrefs under the item
						// key with value 1, so the card stays unlocked after a restart.
						dictEquipmentStore[buttonName].isUnlocked = true;
						PlayerPrefs.SetInt(dictEquipmentStore[buttonName].itemkey, 1);

						// The coin bank label is refreshed from the stored balance after the
						// deduction.
						GameObject.Find("GUI/Coins/Canvas/ButtonCoinBank/Text").GetComponent<Text>().text = PlayerPrefs.GetInt("Coins").ToString();

						Camera.main.audio.PlayOneShot(audioStoreBuy);

						// The message is queued and then shown straight away, displaying the item
						// name under a green heading for 3 units of the queue's duration.
						QueueBottomMessage("<color=green>Equipment Unlocked</color>",inventory.dictEquipment[dictEquipmentStore[buttonName].itemkey].name,Vector2.zero,"GUI/Coins/" + dictEquipmentStore[buttonName].itemkey,3);
						ShowNextBottomMessage();
						
					}
					else
					{
						// When the price is not met nothing is deducted or unlocked; only the
						// refusal sound and a white quick-info text at size 46 appear.
						Camera.main.audio.PlayOneShot(audioStoreCantAfford);

						ShowQuickInfo("Not enough coins!",new Vector4(1f,1f,1f,1f),46);
					}
				}
				else
				{
					// Clicking an already unlocked card only shows the item name in red with its
					// description; no coins change.
					QueueBottomMessage("<color=red>" + inventory.dictEquipment[dictEquipmentStore[buttonName].itemkey].name + "</color>",inventory.dictEquipment[dictEquipmentStore[buttonName].itemkey].description,Vector2.zero,"GUI/Coins/" + dictEquipmentStore[buttonName].itemkey,3);
					ShowNextBottomMessage();
				}

			}

			// statistics
			if (dictInterface["Statistics"].activeSelf && buttonName == "NextWorld")
			{
				// In the title state, NextWorld and PreviousWorld page through statistics and only
				// apply while the Statistics panel is active.
				Camera.main.audio.PlayOneShot(audioButtonSelect);

				// Pages run from 0 to 4. At page 4 the click plays the sound but starts no
				// transition, and the stats screen is rebuilt through the same "titlescreen_stats"
				// key used to open it.
				if (iAchievementsPage < 4)
				{
					iAchievementsPage++;

					flowCurrent.timeScale = 2f;
					foreach (AbstractTweenProperty tp in flowCurrent.allTweenProperties())
					{
						tp.setEaseType(GoEaseType.CubicIn);
					}
					flowCurrent.playBackwards();
					flowCurrent.setOnCompleteHandler(delegate(AbstractGoTween c) {
						onTweenComplete("titlescreen_stats", string.Empty);
					});
				}
			}
			if (dictInterface["Statistics"].activeSelf && buttonName == "PreviousWorld")
			{
				Camera.main.audio.PlayOneShot(audioButtonSelect);
				
				// Lower bound is page 0; at page 0 only the sound plays.
				if (iAchievementsPage > 0)
				{
					iAchievementsPage--;
					
					flowCurrent.timeScale = 2f;
					foreach (AbstractTweenProperty tp in flowCurrent.allTweenProperties())
					{
						tp.setEaseType(GoEaseType.CubicIn);
					}
					flowCurrent.playBackwards();
					flowCurrent.setOnCompleteHandler(delegate(AbstractGoTween c) {
						onTweenComplete("titlescreen_stats", string.Empty);
					});
				}
			}

			// Opens the development screen through the usual reverse-and-complete transition.
			if (buttonName == "Development")
			{
				Camera.main.audio.PlayOneShot(audioButtonSelect);
				flowCurrent.timeScale = 2f;
				foreach (AbstractTweenProperty tp in flowCurrent.allTweenProperties())
				{
					tp.setEaseType(GoEaseType.CubicIn);
				}
				flowCurrent.playBackwards();
				flowCurrent.setOnCompleteHandler(delegate(AbstractGoTween c) {
					onTweenComplete("titlescreen_development", string.Empty);
				});
			}
			// The Developer checks only apply while that panel is active. LoadTest skips the exit
			// animation and changes the game state directly to Playing.
			if (dictInterface["Developer"].activeSelf && buttonName == "LoadTest")
			{
				Camera.main.audio.PlayOneShot(audioButtonSelect);
				ChangeGameState(GameState.Playing);
			}
			// Zeroes the coin balance, 216 star keys from "Star1-1-1" to "Star4-6-9" (4 sectors by
			// 6 levels by 9 stars), and the 24 finish counts from "FinishCount1-1" to
			// "FinishCount4-6".
			if (dictInterface["Developer"].activeSelf && buttonName == "ResetPlayerPrefs")
			{
				Camera.main.audio.PlayOneShot(audioButtonSelect);
				
				PlayerPrefs.SetInt("Coins", 0);
				
				for (int iSector = 0; iSector < 4; iSector++)
				{
					for (int iLevel = 0; iLevel < 6; iLevel++)
					{
						for (int i = 0; i < 9; i++)
						{
							PlayerPrefs.SetInt("Star" + (iSector + 1) + "-" + (iLevel + 1) + "-" + (i + 1), 0);
						}
						PlayerPrefs.SetInt("FinishCount" + (iSector + 1) + "-" + (iLevel + 1), 0);
					}
				}

				PlayerPrefs.DeleteAll();
			}
			// Adds 500 to whatever balance is stored, with no upper limit applied here.
			if (dictInterface["Developer"].activeSelf && buttonName == "GetCoins")
			{
				Camera.main.audio.PlayOneShot(audioButtonSelect);

				PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + 500);
			}
			if (dictInterface["Developer"].activeSelf && buttonName == "GiveBundle1")
			{
				Camera.main.audio.PlayOneShot(audioButtonSelect);
			}
			if (dictInterface["Developer"].activeSelf && buttonName == "TakeBundle1")
			{
				Camera.main.audio.PlayOneShot(audioButtonSelect);
			}
			// Writes 1 to every star key from "Star1-1-1" to "Star4-6-10" (4 by 6 by 10, 240 keys)
			// and to each of the 24 finish counts.
			if (dictInterface["Developer"].activeSelf && buttonName == "UnlockStars")
			{
				Camera.main.audio.PlayOneShot(audioButtonSelect);

				for (int iSector = 0; iSector < 4; iSector++)
				{
					for (int iLevel = 0; iLevel < 6; iLevel++)
					{
						for (int i = 0; i < 10; i++)
						{
							PlayerPrefs.SetInt("Star" + (iSector + 1) + "-" + (iLevel + 1) + "-" + (i + 1), 1);
						}
						PlayerPrefs.SetInt("FinishCount" + (iSector + 1) + "-" + (iLevel + 1), 1);
					}
				}
				
				// Marks heroes and transports 2 to 4 as unlocked with value 1.
				PlayerPrefs.SetInt("Hero_2", 1);
				PlayerPrefs.SetInt("Hero_3", 1);
				PlayerPrefs.SetInt("Hero_4", 1);
				PlayerPrefs.SetInt("Transport_2", 1);
				PlayerPrefs.SetInt("Transport_3", 1);
				PlayerPrefs.SetInt("Transport_4", 1);
			}

			// This Developer-only Back and the later Back branch guarded by !activeSelf exclude
			// each other, so one press starts only one transition.
			if (dictInterface["Developer"].activeSelf && buttonName == "Back")
			{
				Camera.main.audio.PlayOneShot(audioButtonBack);
				flowCurrent.timeScale = 2f;
				foreach (AbstractTweenProperty tp in flowCurrent.allTweenProperties())
				{
					tp.setEaseType(GoEaseType.CubicIn);
				}
				flowCurrent.playBackwards();
				flowCurrent.setOnCompleteHandler(delegate(AbstractGoTween c) {
					onTweenComplete("titlescreen_back", string.Empty);
				});
			}
			// Play uses its own sound clip, audioButtonPlay, and otherwise follows the standard
			// transition to "titlescreen_play".
			if (buttonName == "Play")
			{
				Camera.main.audio.PlayOneShot(audioButtonPlay);
				flowCurrent.timeScale = 2f;
				foreach (AbstractTweenProperty tp in flowCurrent.allTweenProperties())
				{
					tp.setEaseType(GoEaseType.CubicIn);
				}
				flowCurrent.playBackwards();
				flowCurrent.setOnCompleteHandler(delegate(AbstractGoTween c) {
					onTweenComplete("titlescreen_play", string.Empty);
				});
			}
			// Besides the UI transition, Store clears cameraMan and adds one new node aimed at the
			// dictCamera entries CameraPositionStats and CameraLookAtTargetStats, the same targets
			// the Stats branch uses.
			if (buttonName == "Store")
			{
				Camera.main.audio.PlayOneShot(audioButtonSelect);
				flowCurrent.timeScale = 2f;
				foreach (AbstractTweenProperty tp in flowCurrent.allTweenProperties())
				{
					tp.setEaseType(GoEaseType.CubicIn);
				}
				flowCurrent.playBackwards();
				flowCurrent.setOnCompleteHandler(delegate(AbstractGoTween c) {
					onTweenComplete("titlescreen_store", string.Empty);
				});

				cameraMan.Clear();
				CameraNode cameraNode = new CameraNode();
				cameraNode.targetPosition = dictCamera["CameraPositionStats"];
				cameraNode.targetLookAt = dictCamera["CameraLookAtTargetStats"];
				cameraNode.type = CameraNode.CameraNodeType.TargetPositionAndLookAt;
				cameraNode.speedLookAt = 1f;
				// The position moves at speed 2 and the look-at at speed 1. The node uses
				// Proximity iteration with a position threshold of 0.
				cameraNode.speedPosition = 2f;
				cameraNode.proximityThreasholdForPosition = 0f;
				cameraNode.mode = CameraNode.IterateMode.Proximity;
				cameraMan.AddNode(cameraNode);
			}
			// Stats repeats the Store transition with the "titlescreen_stats" key and sets up an
			// identical camera node.
			if (buttonName == "Stats")
			{
				Camera.main.audio.PlayOneShot(audioButtonSelect);
				flowCurrent.timeScale = 2f;
				foreach (AbstractTweenProperty tp in flowCurrent.allTweenProperties())
				{
					tp.setEaseType(GoEaseType.CubicIn);
				}
				flowCurrent.playBackwards();
				flowCurrent.setOnCompleteHandler(delegate(AbstractGoTween c) {
					onTweenComplete("titlescreen_stats", string.Empty);
				});

				cameraMan.Clear();
				CameraNode cameraNode = new CameraNode();
				cameraNode.targetPosition = dictCamera["CameraPositionStats"];
				cameraNode.targetLookAt = dictCamera["CameraLookAtTargetStats"];
				cameraNode.type = CameraNode.CameraNodeType.TargetPositionAndLookAt;
				cameraNode.speedLookAt = 1f;
				cameraNode.speedPosition = 2f;
				cameraNode.proximityThreasholdForPosition = 0f;
				cameraNode.mode = CameraNode.IterateMode.Proximity;
				cameraMan.AddNode(cameraNode);
			}
			// AudioListener.volume is Unity's global volume. Any value above 0 counts as on and is
			// muted to 0; a muted listener is restored to 1, so an earlier level such as 0.5
			// becomes 1. The volume is not saved to PlayerPrefs here.
			if (buttonName == "ToggleSound")
			{
				Camera.main.audio.PlayOneShot(audioButtonSelect);

				GameObject go;
				Button button;

				go = GameObject.Find("GUI/Equipment/Canvas/Settings/ButtonSound");
				button = go.GetComponent<Button>();

				if (AudioListener.volume > 0f)
				{
					// The normal and hover sprites show the new state, while the pressed sprite
					// shows the state the next press will switch to.
					button.image.sprite = Resources.Load<Sprite>("GUI/Equipment/Settings/Sound_Off");
					SpriteState spriteState = button.spriteState;
					spriteState.highlightedSprite = Resources.Load<Sprite>("GUI/Equipment/Settings/Sound_Off_Hover");
					spriteState.pressedSprite = Resources.Load<Sprite>("GUI/Equipment/Settings/Sound_On");
					button.spriteState = spriteState;
					AudioListener.volume = 0f;
				}
				else
				{
					button.image.sprite = Resources.Load<Sprite>("GUI/Equipment/Settings/Sound_On");
					SpriteState spriteState = button.spriteState;
					spriteState.highlightedSprite = Resources.Load<Sprite>("GUI/Equipment/Settings/Sound_On_Hover");
					spriteState.pressedSprite = Resources.Load<Sprite>("GUI/Equipment/Settings/Sound_Off");
					button.spriteState = spriteState;
					AudioListener.volume = 1f;
				}
			}

			// The three quality buttons map to Unity quality indices 0, 2 and 4, and the index is
			// stored under "QualitySettings".
			if (buttonName == "QualityLow")
			{
				Camera.main.audio.PlayOneShot(audioButtonSelect);
				QualitySettings.SetQualityLevel(0);
				PlayerPrefs.SetInt("QualitySettings", 0);

				GameObject go;
				Button button;
				
				go = GameObject.Find("GUI/Equipment/Canvas/Settings/ButtonQualityLow");
				button = go.GetComponent<Button>();
				button.image.sprite = Resources.Load<Sprite>("GUI/Equipment/Settings/QualityLow_On");
				// The chosen button gets its _On sprite and is made non-interactable, and the
				// other two get _Off sprites and are re-enabled, so exactly one option shows as
				// selected.
				button.interactable = false;
				
				go = GameObject.Find("GUI/Equipment/Canvas/Settings/ButtonQualityMed");
				button = go.GetComponent<Button>();
				button.image.sprite = Resources.Load<Sprite>("GUI/Equipment/Settings/QualityMed_Off");
				button.interactable = true;

				go = GameObject.Find("GUI/Equipment/Canvas/Settings/ButtonQualityHigh");
				button = go.GetComponent<Button>();
				button.image.sprite = Resources.Load<Sprite>("GUI/Equipment/Settings/QualityHigh_Off");
				button.interactable = true;
			}

			if (buttonName == "QualityMed")
			{
				Camera.main.audio.PlayOneShot(audioButtonSelect);
				QualitySettings.SetQualityLevel(2);
				PlayerPrefs.SetInt("QualitySettings", 2);

				GameObject go;
				Button button;

				go = GameObject.Find("GUI/Equipment/Canvas/Settings/ButtonQualityMed");
				button = go.GetComponent<Button>();
				button.image.sprite = Resources.Load<Sprite>("GUI/Equipment/Settings/QualityMed_On");
				button.interactable = false;
				
				go = GameObject.Find("GUI/Equipment/Canvas/Settings/ButtonQualityLow");
				button = go.GetComponent<Button>();
				button.image.sprite = Resources.Load<Sprite>("GUI/Equipment/Settings/QualityLow_Off");
				button.interactable = true;

				go = GameObject.Find("GUI/Equipment/Canvas/Settings/ButtonQualityHigh");
				button = go.GetComponent<Button>();
				button.image.sprite = Resources.Load<Sprite>("GUI/Equipment/Settings/QualityHigh_Off");
				button.interactable = true;
			}

			if (buttonName == "QualityHigh")
			{
				Camera.main.audio.PlayOneShot(audioButtonSelect);
				// Unlike the low and medium branches, this overload passes false for applying
				// expensive changes, so settings Unity classes as expensive, such as
				// anti-aliasing, are not applied on this switch.
				QualitySettings.SetQualityLevel(4, false);
				PlayerPrefs.SetInt("QualitySettings", 4);

				GameObject go;
				Button button;

				go = GameObject.Find("GUI/Equipment/Canvas/Settings/ButtonQualityHigh");
				button = go.GetComponent<Button>();
				button.image.sprite = Resources.Load<Sprite>("GUI/Equipment/Settings/QualityHigh_On");
				button.interactable = false;
				
				go = GameObject.Find("GUI/Equipment/Canvas/Settings/ButtonQualityMed");
				button = go.GetComponent<Button>();
				button.image.sprite = Resources.Load<Sprite>("GUI/Equipment/Settings/QualityMed_Off");
				button.interactable = true;
				
				go = GameObject.Find("GUI/Equipment/Canvas/Settings/ButtonQualityLow");
				button = go.GetComponent<Button>();
				button.image.sprite = Resources.Load<Sprite>("GUI/Equipment/Settings/QualityLow_Off");
				button.interactable = true;
			}
			
			// Activates the control-style panel and highlights the stored choice. If
			// selectedInputInterface matches neither style, both images keep their current
			// sprites.
			if (buttonName == "ChooseControlStyle")
			{
				Camera.main.audio.PlayOneShot(audioButtonSelect);

				goInterfaceChooseControlStyle.SetActive(true);

				if (selectedInputInterface == (int)InputInterface.AnchoredJoystickSlider)
				{
					GameObject go;
					go = GameObject.Find("GUI/Equipment/Canvas/ChooseControlStyle/ControlBasic");
					go.GetComponent<Image>().sprite = Resources.Load<Sprite>("GUI/Popupbox/ControlBasic_Off");
					go = GameObject.Find("GUI/Equipment/Canvas/ChooseControlStyle/ControlPrecision");
					go.GetComponent<Image>().sprite = Resources.Load<Sprite>("GUI/Popupbox/ControlPrecision_On");
				}
				else if (selectedInputInterface == (int)InputInterface.FixedJoystickSlider)
				{
					GameObject go;					
					go = GameObject.Find("GUI/Equipment/Canvas/ChooseControlStyle/ControlBasic");
					go.GetComponent<Image>().sprite = Resources.Load<Sprite>("GUI/Popupbox/ControlBasic_On");
					go = GameObject.Find("GUI/Equipment/Canvas/ChooseControlStyle/ControlPrecision");
					go.GetComponent<Image>().sprite = Resources.Load<Sprite>("GUI/Popupbox/ControlPrecision_Off");
				}

				GoTweenFlow goTweenFlow = new GoTweenFlow();

				GameObject goControlStyle = GameObject.Find("GUI/Equipment/Canvas/ChooseControlStyle");
				RectTransform rectStyleScreen = goControlStyle.GetComponent<RectTransform>();

				// The tween targets anchoredPosition (0,0). The panel is placed at y -800 before
				// playForward, so it rises from below into place over one second.
				goTweenFlow.insert(0f, new GoTween(rectStyleScreen, 1f, new GoTweenConfig().vector2Prop("anchoredPosition", new Vector2(0f, 0f)).setEaseType(GoEaseType.CubicIn), null));
				
				rectStyleScreen.anchoredPosition = new Vector2(0f, -800f);

				goTweenFlow.autoRemoveOnComplete = true;
				goTweenFlow.playForward();
			}

			// Basic maps to FixedJoystickSlider and Precision to AnchoredJoystickSlider; the
			// enum's int value is stored under "SelectedPlayInterface".
			if (buttonName == "ControlStyleBasic")
			{
				Camera.main.audio.PlayOneShot(audioButtonSelect);

				selectedInputInterface = (int)InputInterface.FixedJoystickSlider;
				PlayerPrefs.SetInt("SelectedPlayInterface", selectedInputInterface);

				GameObject go;
				go = GameObject.Find("GUI/Equipment/Canvas/ChooseControlStyle/ControlBasic");
				go.GetComponent<Image>().sprite = Resources.Load<Sprite>("GUI/Popupbox/ControlBasic_On");
				go = GameObject.Find("GUI/Equipment/Canvas/ChooseControlStyle/ControlPrecision");
				go.GetComponent<Image>().sprite = Resources.Load<Sprite>("GUI/Popupbox/ControlPrecision_Off");

				// The settings label is set to the matching style name so it agrees with the
				// stored choice.
				go = GameObject.Find("GUI/Equipment/Canvas/Settings/ControlTypeText");
				Text textControlType = go.GetComponent<Text>();
				textControlType.text = "Basic";

				GoTweenFlow goTweenFlow = new GoTweenFlow();
				
				GameObject goControlStyle = GameObject.Find("GUI/Equipment/Canvas/ChooseControlStyle");
				RectTransform rectStyleScreen = goControlStyle.GetComponent<RectTransform>();
				
				// On close the panel slides to y 800, above its resting point. The next open
				// resets it to -800, so it always enters from below.
				goTweenFlow.insert(0f, new GoTween(rectStyleScreen, 1f, new GoTweenConfig().vector2Prop("anchoredPosition", new Vector2(0f, 800f)).setEaseType(GoEaseType.CubicIn), null));
				
				goTweenFlow.autoRemoveOnComplete = true;

				// The panel is hidden through the "choosecontrolstyle_hide" key only after the
				// slide finishes.
				goTweenFlow.setOnCompleteHandler(delegate(AbstractGoTween c) {
					onTweenComplete("choosecontrolstyle_hide", string.Empty);
				});

				goTweenFlow.playForward();

			}

			// Same steps as the Basic branch with the Precision values: AnchoredJoystickSlider is
			// stored, the images swap highlight, and the label reads "Precision".
			if (buttonName == "ControlStylePrecision")
			{
				Camera.main.audio.PlayOneShot(audioButtonSelect);

				selectedInputInterface = (int)InputInterface.AnchoredJoystickSlider;
				PlayerPrefs.SetInt("SelectedPlayInterface", selectedInputInterface);

				GameObject go;
				go = GameObject.Find("GUI/Equipment/Canvas/ChooseControlStyle/ControlBasic");
				go.GetComponent<Image>().sprite = Resources.Load<Sprite>("GUI/Popupbox/ControlBasic_Off");
				go = GameObject.Find("GUI/Equipment/Canvas/ChooseControlStyle/ControlPrecision");
				go.GetComponent<Image>().sprite = Resources.Load<Sprite>("GUI/Popupbox/ControlPrecision_On");

				go = GameObject.Find("GUI/Equipment/Canvas/Settings/ControlTypeText");
				Text textControlType = go.GetComponent<Text>();
				textControlType.text = "Precision";
				
				GoTweenFlow goTweenFlow = new GoTweenFlow();
				
				GameObject goControlStyle = GameObject.Find("GUI/Equipment/Canvas/ChooseControlStyle");
				RectTransform rectStyleScreen = goControlStyle.GetComponent<RectTransform>();
				
				goTweenFlow.insert(0f, new GoTween(rectStyleScreen, 1f, new GoTweenConfig().vector2Prop("anchoredPosition", new Vector2(0f, 800f)).setEaseType(GoEaseType.CubicIn), null));
				
				goTweenFlow.autoRemoveOnComplete = true;
				
				goTweenFlow.setOnCompleteHandler(delegate(AbstractGoTween c) {
					onTweenComplete("choosecontrolstyle_hide", string.Empty);
				});
				
				goTweenFlow.playForward();
			}

			// Standard Back from title sub-screens, used only when the Developer panel is not
			// open.
			if (buttonName == "Back" && !dictInterface["Developer"].activeSelf)
			{
				Camera.main.audio.PlayOneShot(audioButtonBack);
				flowCurrent.timeScale = 2f;
				foreach (AbstractTweenProperty tp in flowCurrent.allTweenProperties())
				{
					tp.setEaseType(GoEaseType.CubicIn);
				}
				flowCurrent.playBackwards();
				flowCurrent.setOnCompleteHandler(delegate(AbstractGoTween c) {
					onTweenComplete("titlescreen_back", string.Empty);
				});
			}
			// Equipment in the title state uses the "titlescreen_equipment" key; the level-select
			// version below uses its own key.
			if (buttonName == "Equipment")
			{
				Camera.main.audio.PlayOneShot(audioButtonSelect);
				flowCurrent.timeScale = 2f;
				foreach (AbstractTweenProperty tp in flowCurrent.allTweenProperties())
				{
					tp.setEaseType(GoEaseType.CubicIn);
				}
				flowCurrent.playBackwards();
				flowCurrent.setOnCompleteHandler(delegate(AbstractGoTween c) {
					onTweenComplete("titlescreen_equipment", string.Empty);
				});
			}
			break;
		// Level-select handlers. The settings and control-style branches here repeat the
		// title-state ones and act on the same GUI/Equipment objects, so a change to one copy
		// needs the same change in the other.
		case GameState.LevelSelect:
			// Clears all 240 star keys for 4 sectors, 6 levels and 10 stars, with no sound or
			// transition; finish counts and coins are left as they are.
			if (buttonName == "ResetStars")
			{
				for (int iSector = 0; iSector < 4; iSector++)
				{
					for (int iLevel = 0; iLevel < 6; iLevel++)
					{
						for (int i = 0; i < 10; i++)
						{
							PlayerPrefs.SetInt("Star" + (iSector + 1) + "-" + (iLevel + 1) + "-" + (i + 1), 0);
						}
					}
				}
			}
			// Passes "Random" as the slot string instead of a world-level pair.
			if (buttonName == "GenerateLevel")
			{
				Camera.main.audio.PlayOneShot(audioButtonSelect);
				flowCurrent.timeScale = 2f;
				foreach (AbstractTweenProperty tp in flowCurrent.allTweenProperties())
				{
					tp.setEaseType(GoEaseType.CubicIn);
				}
				flowCurrent.playBackwards();
				flowCurrent.setOnCompleteHandler(delegate(AbstractGoTween c) {
					onTweenComplete("levelselect_slot", "Random");
				});
			}
			// Same sound toggle as in the title state, including the 0 and 1 volume rule.
			if (buttonName == "ToggleSound")
			{
				Camera.main.audio.PlayOneShot(audioButtonSelect);
				
				GameObject go;
				Button button;
				
				go = GameObject.Find("GUI/Equipment/Canvas/Settings/ButtonSound");
				button = go.GetComponent<Button>();
				
				if (AudioListener.volume > 0f)
				{
					button.image.sprite = Resources.Load<Sprite>("GUI/Equipment/Settings/Sound_Off");
					SpriteState spriteState = button.spriteState;
					spriteState.highlightedSprite = Resources.Load<Sprite>("GUI/Equipment/Settings/Sound_Off_Hover");
					spriteState.pressedSprite = Resources.Load<Sprite>("GUI/Equipment/Settings/Sound_On");
					button.spriteState = spriteState;
					AudioListener.volume = 0f;
				}
				else
				{
					button.image.sprite = Resources.Load<Sprite>("GUI/Equipment/Settings/Sound_On");
					SpriteState spriteState = button.spriteState;
					spriteState.highlightedSprite = Resources.Load<Sprite>("GUI/Equipment/Settings/Sound_On_Hover");
					spriteState.pressedSprite = Resources.Load<Sprite>("GUI/Equipment/Settings/Sound_Off");
					button.spriteState = spriteState;
					AudioListener.volume = 1f;
				}
			}
			// Same quality handling as the title state: indices 0, 2 and 4, persisted under
			// "QualitySettings".
			if (buttonName == "QualityLow")
			{
				Camera.main.audio.PlayOneShot(audioButtonSelect);
				QualitySettings.SetQualityLevel(0);
				PlayerPrefs.SetInt("QualitySettings", 0);
				
				GameObject go;
				Button button;
				
				go = GameObject.Find("GUI/Equipment/Canvas/Settings/ButtonQualityLow");
				button = go.GetComponent<Button>();
				button.image.sprite = Resources.Load<Sprite>("GUI/Equipment/Settings/QualityLow_On");
				button.interactable = false;
				
				go = GameObject.Find("GUI/Equipment/Canvas/Settings/ButtonQualityMed");
				button = go.GetComponent<Button>();
				button.image.sprite = Resources.Load<Sprite>("GUI/Equipment/Settings/QualityMed_Off");
				button.interactable = true;
				
				go = GameObject.Find("GUI/Equipment/Canvas/Settings/ButtonQualityHigh");
				button = go.GetComponent<Button>();
				button.image.sprite = Resources.Load<Sprite>("GUI/Equipment/Settings/QualityHigh_Off");
				button.interactable = true;
			}
			if (buttonName == "QualityMed")
			{
				Camera.main.audio.PlayOneShot(audioButtonSelect);
				QualitySettings.SetQualityLevel(2);
				PlayerPrefs.SetInt("QualitySettings", 2);
				
				GameObject go;
				Button button;
				
				go = GameObject.Find("GUI/Equipment/Canvas/Settings/ButtonQualityMed");
				button = go.GetComponent<Button>();
				button.image.sprite = Resources.Load<Sprite>("GUI/Equipment/Settings/QualityMed_On");
				button.interactable = false;
				
				go = GameObject.Find("GUI/Equipment/Canvas/Settings/ButtonQualityLow");
				button = go.GetComponent<Button>();
				button.image.sprite = Resources.Load<Sprite>("GUI/Equipment/Settings/QualityLow_Off");
				button.interactable = true;
				
				go = GameObject.Find("GUI/Equipment/Canvas/Settings/ButtonQualityHigh");
				button = go.GetComponent<Button>();
				button.image.sprite = Resources.Load<Sprite>("GUI/Equipment/Settings/QualityHigh_Off");
				button.interactable = true;
			}
			if (buttonName == "QualityHigh")
			{
				Camera.main.audio.PlayOneShot(audioButtonSelect);
				QualitySettings.SetQualityLevel(4, false);
				PlayerPrefs.SetInt("QualitySettings", 4);
				
				GameObject go;
				Button button;
				
				go = GameObject.Find("GUI/Equipment/Canvas/Settings/ButtonQualityHigh");
				button = go.GetComponent<Button>();
				button.image.sprite = Resources.Load<Sprite>("GUI/Equipment/Settings/QualityHigh_On");
				button.interactable = false;
				
				go = GameObject.Find("GUI/Equipment/Canvas/Settings/ButtonQualityMed");
				button = go.GetComponent<Button>();
				button.image.sprite = Resources.Load<Sprite>("GUI/Equipment/Settings/QualityMed_Off");
				button.interactable = true;
				
				go = GameObject.Find("GUI/Equipment/Canvas/Settings/ButtonQualityLow");
				button = go.GetComponent<Button>();
				button.image.sprite = Resources.Load<Sprite>("GUI/Equipment/Settings/QualityLow_Off");
				button.interactable = true;
			}

			// Opens the control-style panel as in the title state, starting at y -800 and sliding
			// to 0.
			if (buttonName == "ChooseControlStyle")
			{
				Camera.main.audio.PlayOneShot(audioButtonSelect);
				
				goInterfaceChooseControlStyle.SetActive(true);
				
				if (selectedInputInterface == (int)InputInterface.AnchoredJoystickSlider)
				{
					GameObject go;
					go = GameObject.Find("GUI/Equipment/Canvas/ChooseControlStyle/ControlBasic");
					go.GetComponent<Image>().sprite = Resources.Load<Sprite>("GUI/Popupbox/ControlBasic_Off");
					go = GameObject.Find("GUI/Equipment/Canvas/ChooseControlStyle/ControlPrecision");
					go.GetComponent<Image>().sprite = Resources.Load<Sprite>("GUI/Popupbox/ControlPrecision_On");
				}
				else if (selectedInputInterface == (int)InputInterface.FixedJoystickSlider)
				{
					GameObject go;					
					go = GameObject.Find("GUI/Equipment/Canvas/ChooseControlStyle/ControlBasic");
					go.GetComponent<Image>().sprite = Resources.Load<Sprite>("GUI/Popupbox/ControlBasic_On");
					go = GameObject.Find("GUI/Equipment/Canvas/ChooseControlStyle/ControlPrecision");
					go.GetComponent<Image>().sprite = Resources.Load<Sprite>("GUI/Popupbox/ControlPrecision_Off");
				}
				
				GoTweenFlow goTweenFlow = new GoTweenFlow();
				
				GameObject goControlStyle = GameObject.Find("GUI/Equipment/Canvas/ChooseControlStyle");
				RectTransform rectStyleScreen = goControlStyle.GetComponent<RectTransform>();
				
				goTweenFlow.insert(0f, new GoTween(rectStyleScreen, 1f, new GoTweenConfig().vector2Prop("anchoredPosition", new Vector2(0f, 0f)).setEaseType(GoEaseType.CubicIn), null));
				
				rectStyleScreen.anchoredPosition = new Vector2(0f, -800f);
				
				goTweenFlow.autoRemoveOnComplete = true;
				goTweenFlow.playForward();
			}
			
			// Stores FixedJoystickSlider and closes the panel upward, as in the title-state Basic
			// branch.
			if (buttonName == "ControlStyleBasic")
			{
				Camera.main.audio.PlayOneShot(audioButtonSelect);
				
				selectedInputInterface = (int)InputInterface.FixedJoystickSlider;
				PlayerPrefs.SetInt("SelectedPlayInterface", selectedInputInterface);
				
				GameObject go;
				go = GameObject.Find("GUI/Equipment/Canvas/ChooseControlStyle/ControlBasic");
				go.GetComponent<Image>().sprite = Resources.Load<Sprite>("GUI/Popupbox/ControlBasic_On");
				go = GameObject.Find("GUI/Equipment/Canvas/ChooseControlStyle/ControlPrecision");
				go.GetComponent<Image>().sprite = Resources.Load<Sprite>("GUI/Popupbox/ControlPrecision_Off");
				
				go = GameObject.Find("GUI/Equipment/Canvas/Settings/ControlTypeText");
				Text textControlType = go.GetComponent<Text>();
				textControlType.text = "Basic";
				
				GoTweenFlow goTweenFlow = new GoTweenFlow();
				
				GameObject goControlStyle = GameObject.Find("GUI/Equipment/Canvas/ChooseControlStyle");
				RectTransform rectStyleScreen = goControlStyle.GetComponent<RectTransform>();
				
				goTweenFlow.insert(0f, new GoTween(rectStyleScreen, 1f, new GoTweenConfig().vector2Prop("anchoredPosition", new Vector2(0f, 800f)).setEaseType(GoEaseType.CubicIn), null));
				
				goTweenFlow.autoRemoveOnComplete = true;
				
				goTweenFlow.setOnCompleteHandler(delegate(AbstractGoTween c) {
					onTweenComplete("choosecontrolstyle_hide", string.Empty);
				});
				
				goTweenFlow.playForward();
				
			}			
			
			// Stores AnchoredJoystickSlider and closes the panel upward, as in the title-state
			// Precision branch.
			if (buttonName == "ControlStylePrecision")
			{
				Camera.main.audio.PlayOneShot(audioButtonSelect);
				
				selectedInputInterface = (int)InputInterface.AnchoredJoystickSlider;
				PlayerPrefs.SetInt("SelectedPlayInterface", selectedInputInterface);
				
				GameObject go;
				go = GameObject.Find("GUI/Equipment/Canvas/ChooseControlStyle/ControlBasic");
				go.GetComponent<Image>().sprite = Resources.Load<Sprite>("GUI/Popupbox/ControlBasic_Off");
				go = GameObject.Find("GUI/Equipment/Canvas/ChooseControlStyle/ControlPrecision");
				go.GetComponent<Image>().sprite = Resources.Load<Sprite>("GUI/Popupbox/ControlPrecision_On");
				
				go = GameObject.Find("GUI/Equipment/Canvas/Settings/ControlTypeText");
				Text textControlType = go.GetComponent<Text>();
				textControlType.text = "Precision";
				
				GoTweenFlow goTweenFlow = new GoTweenFlow();
				
				GameObject goControlStyle = GameObject.Find("GUI/Equipment/Canvas/ChooseControlStyle");
				RectTransform rectStyleScreen = goControlStyle.GetComponent<RectTransform>();
				
				goTweenFlow.insert(0f, new GoTween(rectStyleScreen, 1f, new GoTweenConfig().vector2Prop("anchoredPosition", new Vector2(0f, 800f)).setEaseType(GoEaseType.CubicIn), null));
				
				goTweenFlow.autoRemoveOnComplete = true;
				
				goTweenFlow.setOnCompleteHandler(delegate(AbstractGoTween c) {
					onTweenComplete("choosecontrolstyle_hide", string.Empty);
				});
				
				goTweenFlow.playForward();
			}

			if (buttonName == "Equipment")
			{
				Camera.main.audio.PlayOneShot(audioButtonSelect);
				flowCurrent.timeScale = 2f;
				foreach (AbstractTweenProperty tp in flowCurrent.allTweenProperties())
				{
					tp.setEaseType(GoEaseType.CubicIn);
				}
				flowCurrent.playBackwards();
				flowCurrent.setOnCompleteHandler(delegate(AbstractGoTween c) {
					onTweenComplete("levelselect_equipment", string.Empty);
				});
			}
			// The handler is chosen from stateInterface when the click happens, not when the
			// animation ends: Crown leads to "crown_back", every other interface state to
			// "titlescreen_back".
			if (buttonName == "Back")
			{
				Camera.main.audio.PlayOneShot(audioButtonBack);
				flowCurrent.timeScale = 2f;
				foreach (AbstractTweenProperty tp in flowCurrent.allTweenProperties())
				{
					tp.setEaseType(GoEaseType.CubicIn);
				}
				flowCurrent.playBackwards();
				if (stateInterface == InterfaceState.Crown)
				{
					flowCurrent.setOnCompleteHandler(delegate(AbstractGoTween c) {
						onTweenComplete("crown_back", string.Empty);
					});
				}
				else
				{
					flowCurrent.setOnCompleteHandler(delegate(AbstractGoTween c) {
						onTweenComplete("titlescreen_back", string.Empty);
					});
				}
			}
			// Crown opens through the "levelselect_crown" key, which the Back branch above pairs
			// with InterfaceState.Crown.
			if (buttonName == "Crown")
			{
				Camera.main.audio.PlayOneShot(audioButtonSelect);
				flowCurrent.timeScale = 2f;
				foreach (AbstractTweenProperty tp in flowCurrent.allTweenProperties())
				{
					tp.setEaseType(GoEaseType.CubicIn);
				}
				flowCurrent.playBackwards();
				flowCurrent.setOnCompleteHandler(delegate(AbstractGoTween c) {
					onTweenComplete("levelselect_crown", string.Empty);
				});
			}
			// Worlds run from 1 to 4. The new world is saved before the exit animation starts, and
			// at world 4 the click only plays the sound.
			if (buttonName == "NextWorld")
			{
				Camera.main.audio.PlayOneShot(audioButtonSelect);
				if (world < 4)
				{
					PlayerPrefs.SetInt("SelectedWorld", world + 1);
					
					flowCurrent.timeScale = 2f;
					foreach (AbstractTweenProperty tp in flowCurrent.allTweenProperties())
					{
						tp.setEaseType(GoEaseType.CubicIn);
					}
					flowCurrent.playBackwards();
					flowCurrent.setOnCompleteHandler(delegate(AbstractGoTween c) {
						onTweenComplete("levelselect_worldchange", string.Empty);
					});
				}
			}
			// Lower bound is world 1; for example, world 3 becomes 2 and then
			// "levelselect_worldchange" runs.
			if (buttonName == "PreviousWorld")
			{
				Camera.main.audio.PlayOneShot(audioButtonSelect);
				if (world > 1)
				{
					PlayerPrefs.SetInt("SelectedWorld", world - 1);

					flowCurrent.timeScale = 2f;
					foreach (AbstractTweenProperty tp in flowCurrent.allTweenProperties())
					{
						tp.setEaseType(GoEaseType.CubicIn);
					}
					flowCurrent.playBackwards();
					flowCurrent.setOnCompleteHandler(delegate(AbstractGoTween c) {
						onTweenComplete("levelselect_worldchange", string.Empty);
					});
				}
			}
			// Only the last character of the button name is used as the level number, combined
			// with the world read at the top. For example, world 2 and "LevelSlot5" give slot
			// "2-5"; a name ending in "12" would give "2-2".
			if (buttonName.Contains("LevelSlot"))
			{
				Camera.main.audio.PlayOneShot(audioButtonSelect);
				flowCurrent.timeScale = 2f;
				foreach (AbstractTweenProperty tp in flowCurrent.allTweenProperties())
				{
					tp.setEaseType(GoEaseType.CubicIn);
				}
				flowCurrent.playBackwards();
				flowCurrent.setOnCompleteHandler(delegate(AbstractGoTween c) {
					onTweenComplete("levelselect_slot", world + "-" + buttonName[buttonName.Length - 1]);
				});
			}
			break;
		// Crashed and FinishLine share the Back and Restart handling. Tutorial levels unlock input
		// and return to the title screen, and every other objective returns through
		// "playing_back".
		case GameState.Crashed:
			if (buttonName == "Back")
			{
				LevelValue.LevelObjective lvlObj = level.currentLevel.objective;
				switch(lvlObj){
				case LevelValue.LevelObjective.Tutorial:
					// Input is unlocked before the transition starts, so the tutorial lock does
					// not carry over to the next screen.
					TutorialModeUnlockInput();
					Camera.main.audio.PlayOneShot(audioButtonBack);
					flowCurrent.timeScale = 2f;
					foreach (AbstractTweenProperty tp in flowCurrent.allTweenProperties())
					{
						tp.setEaseType(GoEaseType.CubicIn);
					}
					flowCurrent.playBackwards();
					flowCurrent.setOnCompleteHandler(delegate(AbstractGoTween c) {
						onTweenComplete("titlescreen_back", string.Empty);
					});
					break;
				default:
					Camera.main.audio.PlayOneShot(audioButtonBack);
					flowCurrent.timeScale = 2f;
					foreach (AbstractTweenProperty tp in flowCurrent.allTweenProperties())
					{
						tp.setEaseType(GoEaseType.CubicIn);
					}
					flowCurrent.playBackwards();
					flowCurrent.setOnCompleteHandler(delegate(AbstractGoTween c) {
						onTweenComplete("playing_back", string.Empty);
					});
					break;
				}
			}
			// Restart uses its own sound clip and the "playing_restart" key.
			if (buttonName == "Restart")
			{
				Camera.main.audio.PlayOneShot(audioButtonRestart);
				flowCurrent.timeScale = 2f;
				foreach (AbstractTweenProperty tp in flowCurrent.allTweenProperties())
				{
					tp.setEaseType(GoEaseType.CubicIn);
				}
				flowCurrent.playBackwards();
				flowCurrent.setOnCompleteHandler(delegate(AbstractGoTween c) {
					onTweenComplete("playing_restart", string.Empty);
				});
			}
			break;
		case GameState.FinishLine:
			if (buttonName == "Back")
			{
				LevelValue.LevelObjective lvlObj = level.currentLevel.objective;
				switch(lvlObj){
				case LevelValue.LevelObjective.Tutorial:
					TutorialModeUnlockInput();
					Camera.main.audio.PlayOneShot(audioButtonBack);
					flowCurrent.timeScale = 2f;
					foreach (AbstractTweenProperty tp in flowCurrent.allTweenProperties())
					{
						tp.setEaseType(GoEaseType.CubicIn);
					}
					flowCurrent.playBackwards();
					flowCurrent.setOnCompleteHandler(delegate(AbstractGoTween c) {
						onTweenComplete("titlescreen_back", string.Empty);
					});
					break;
				default:
					Camera.main.audio.PlayOneShot(audioButtonBack);
					flowCurrent.timeScale = 2f;
					foreach (AbstractTweenProperty tp in flowCurrent.allTweenProperties())
					{
						tp.setEaseType(GoEaseType.CubicIn);
					}
					flowCurrent.playBackwards();
					flowCurrent.setOnCompleteHandler(delegate(AbstractGoTween c) {
						onTweenComplete("playing_back", string.Empty);
					});
					break;
				}
			}
			// Only the FinishLine state offers a direct return to the title screen, through
			// "playing_titlescreen".
			if (buttonName == "Titlescreen")
			{
				Camera.main.audio.PlayOneShot(audioButtonBack);
				flowCurrent.timeScale = 2f;
				foreach (AbstractTweenProperty tp in flowCurrent.allTweenProperties())
				{
					tp.setEaseType(GoEaseType.CubicIn);
				}
				flowCurrent.playBackwards();
				flowCurrent.setOnCompleteHandler(delegate(AbstractGoTween c) {
					onTweenComplete("playing_titlescreen", string.Empty);
				});
			}
			if (buttonName == "Restart")
			{
				Camera.main.audio.PlayOneShot(audioButtonRestart);
				flowCurrent.timeScale = 2f;
				foreach (AbstractTweenProperty tp in flowCurrent.allTweenProperties())
				{
					tp.setEaseType(GoEaseType.CubicIn);
				}
				flowCurrent.playBackwards();
				flowCurrent.setOnCompleteHandler(delegate(AbstractGoTween c) {
					onTweenComplete("playing_restart", string.Empty);
				});
			}
			// Works out the next level from the last character of the current level key. If that
			// character is not a digit, TryParse leaves 0, so the result is level 1 of the same
			// world.
			if (buttonName == "Next")
			{
				string levelDigit = level.currentLevel.key.Substring(level.currentLevel.key.Length - 1);
				int currentLevel;
				int.TryParse(levelDigit, out currentLevel);
				world = PlayerPrefs.GetInt("SelectedWorld");
				currentLevel++;
				// Levels run from 1 to 6, so level 7 wraps to level 1 of the next world. For
				// example, key ending "6" in world 2 gives "3-1".
				if (currentLevel == 7)
				{
					currentLevel = 1;
					world++;
				}
				// The world is capped at 4, so finishing level 6 of world 4 leads to "4-1".
				// "SelectedWorld" is not written here; only the slot string carries the new world.
				if (world > 4)
				{
					world = 4;
				}
				Camera.main.audio.PlayOneShot(audioButtonSelect);
				flowCurrent.timeScale = 2f;
				foreach (AbstractTweenProperty tp in flowCurrent.allTweenProperties())
				{
					tp.setEaseType(GoEaseType.CubicIn);
				}
				flowCurrent.playBackwards();
				flowCurrent.setOnCompleteHandler(delegate(AbstractGoTween c) {
					onTweenComplete("levelselect_slot", world + "-" + currentLevel);
				});
			}
			break;
		// While playing, only Back is handled, using the same tutorial split as the end states.
		case GameState.Playing:
			if (buttonName == "Back")
			{
				LevelValue.LevelObjective lvlObj = level.currentLevel.objective;
				switch(lvlObj){
				case LevelValue.LevelObjective.Tutorial:
					TutorialModeUnlockInput();
					Camera.main.audio.PlayOneShot(audioButtonBack);
					flowCurrent.timeScale = 2f;
					foreach (AbstractTweenProperty tp in flowCurrent.allTweenProperties())
					{
						tp.setEaseType(GoEaseType.CubicIn);
					}
					flowCurrent.playBackwards();
					flowCurrent.setOnCompleteHandler(delegate(AbstractGoTween c) {
						onTweenComplete("titlescreen_back", string.Empty);
					});
					break;
				default:
					Camera.main.audio.PlayOneShot(audioButtonBack);
					flowCurrent.timeScale = 2f;
					foreach (AbstractTweenProperty tp in flowCurrent.allTweenProperties())
					{
						tp.setEaseType(GoEaseType.CubicIn);
					}
					flowCurrent.playBackwards();
					flowCurrent.setOnCompleteHandler(delegate(AbstractGoTween c) {
						onTweenComplete("playing_back", string.Empty);
					});

					// For non-tutorial levels the three ActionDisabled images also shrink to zero
					// scale over one second in their own flow, which removes itself when done and
					// runs alongside the reverse of flowCurrent.
					GoTweenFlow goTweenFlow = new GoTweenFlow();
					GameObject goAction = GameObject.Find("GUI/Playing/Canvas/ActionDisabled_1");
					RectTransform rectAction = goAction.GetComponent<RectTransform>();
					goTweenFlow.insert(0f, new GoTween(rectAction, 1f, new GoTweenConfig().vector3Prop("localScale", new Vector3(0f, 0f)).setEaseType(GoEaseType.Linear), null));
					goAction = GameObject.Find("GUI/Playing/Canvas/ActionDisabled_2");
					rectAction = goAction.GetComponent<RectTransform>();
					goTweenFlow.insert(0f, new GoTween(rectAction, 1f, new GoTweenConfig().vector3Prop("localScale", new Vector3(0f, 0f)).setEaseType(GoEaseType.Linear), null));
					goAction = GameObject.Find("GUI/Playing/Canvas/ActionDisabled_3");
					rectAction = goAction.GetComponent<RectTransform>();
					goTweenFlow.insert(0f, new GoTween(rectAction, 1f, new GoTweenConfig().vector3Prop("localScale", new Vector3(0f, 0f)).setEaseType(GoEaseType.Linear), null));
					goTweenFlow.autoRemoveOnComplete = true;
					goTweenFlow.playForward();
					break;
				}
			}
			break;
		}
	}

}
