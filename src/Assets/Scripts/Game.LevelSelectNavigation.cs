/*
 * Rewires keyboard and gamepad navigation among the level select screen's buttons for the world
 * stored under "SelectedWorld". It first links the back button, the first and third slot buttons
 * and the left and right arrow buttons according to the world number. It then links slots 0 to 2
 * rightward to their neighbour and downward to the slot three places on, leaving a link empty when
 * its target button is not interactable. goLevelSelectButtons must hold at least six entries, each
 * carrying a Button.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class Game : MonoBehaviour { 
	private void UpdateNavigationForLevelSelectButtons() {
		// World 1 gets no left arrow target and world 4 gets no right arrow target; any other
		// value links both arrows.
		int worldIndex = LanvoTia.PlayerPrefs.GetInt("SelectedWorld");
		
		// Main UI Navigation Input
		Button buttonMainUI = GameObject.Find("GUI/LevelSelect/Canvas/ButtonBack").GetComponent<Button>();
		// Navigation is a struct, so each edit works on a copy that takes effect only once it is
		// assigned back to the button, as every block here does.
		Navigation buttonMainUINav = buttonMainUI.navigation;
		if(worldIndex == 1) {
			buttonMainUINav.selectOnDown = goLevelSelectButtons[0].GetComponent<Button>();
		} else {
			buttonMainUINav.selectOnDown = GameObject.Find("GUI/LevelSelect/Canvas/ButtonLeft").GetComponent<Button>();
		}
		buttonMainUI.navigation = buttonMainUINav;

		// Level slot 1
		Button buttonLevelSlot = goLevelSelectButtons[0].GetComponent<Button>();
		Navigation buttonLevelSlotNav = buttonLevelSlot.navigation;
		if(worldIndex == 1) {
			buttonLevelSlotNav.selectOnLeft = null;
			buttonLevelSlotNav.selectOnUp = buttonMainUI;
		} else {
			buttonLevelSlotNav.selectOnLeft = GameObject.Find("GUI/LevelSelect/Canvas/ButtonLeft").GetComponent<Button>();
			buttonLevelSlotNav.selectOnUp = buttonMainUI;
		}
		buttonLevelSlot.navigation = buttonLevelSlotNav;
		
		// Level slot 3
		Button buttonLevelSlot3 = goLevelSelectButtons[2].GetComponent<Button>();
		Navigation buttonLevelSlot3Nav = buttonLevelSlot3.navigation;
		if(worldIndex == 4) {
			buttonLevelSlot3Nav.selectOnRight = null;
		} else {
			buttonLevelSlot3Nav.selectOnRight = GameObject.Find("GUI/LevelSelect/Canvas/ButtonRight").GetComponent<Button>();
		}
		buttonLevelSlot3.navigation = buttonLevelSlot3Nav;

		// Level slot 2
		if(!goLevelSelectButtons[1].GetComponent<Button>().interactable) {
			buttonLevelSlot = goLevelSelectButtons[0].GetComponent<Button>();
			buttonLevelSlotNav = buttonLevelSlot.navigation;
			// Without an interactable second slot, the first slot loses both its right and its
			// down link, even when slot index 3 is interactable.
			buttonLevelSlotNav.selectOnRight = null;
			buttonLevelSlotNav.selectOnDown = null;
			buttonLevelSlot.navigation = buttonLevelSlotNav;
		} 
		else {
			buttonLevelSlot = goLevelSelectButtons[0].GetComponent<Button>();
			buttonLevelSlotNav = buttonLevelSlot.navigation;
			buttonLevelSlotNav.selectOnRight = goLevelSelectButtons[1].GetComponent<Button>();
			// Down runs from index n to index n plus three, so slot 0 leads to slot 3 and slot 1
			// to slot 4.
			if(!goLevelSelectButtons[3].GetComponent<Button>().interactable) {
				buttonLevelSlotNav.selectOnDown = null;
			} else {
				buttonLevelSlotNav.selectOnDown = goLevelSelectButtons[3].GetComponent<Button>();
			}
			buttonLevelSlot.navigation = buttonLevelSlotNav;
		}
		
		// Level slot 3
		if(!goLevelSelectButtons[2].GetComponent<Button>().interactable) {
			buttonLevelSlot = goLevelSelectButtons[1].GetComponent<Button>();
			buttonLevelSlotNav = buttonLevelSlot.navigation;
			buttonLevelSlotNav.selectOnRight = null;
			buttonLevelSlotNav.selectOnDown = null;
			buttonLevelSlot.navigation = buttonLevelSlotNav;
		} 
		else {
			buttonLevelSlot = goLevelSelectButtons[1].GetComponent<Button>();
			buttonLevelSlotNav = buttonLevelSlot.navigation;
			buttonLevelSlotNav.selectOnRight = goLevelSelectButtons[2].GetComponent<Button>();
			if(!goLevelSelectButtons[4].GetComponent<Button>().interactable) {
				buttonLevelSlotNav.selectOnDown = null;
			} else {
				buttonLevelSlotNav.selectOnDown = goLevelSelectButtons[4].GetComponent<Button>();
			}
			buttonLevelSlot.navigation = buttonLevelSlotNav;
		}
		
		// Level slot 4
		if(!goLevelSelectButtons[3].GetComponent<Button>().interactable) {
			// Only the down link is set for the third slot, so its right link keeps the arrow
			// target chosen earlier from the world number.
			buttonLevelSlot = goLevelSelectButtons[2].GetComponent<Button>();
			buttonLevelSlotNav = buttonLevelSlot.navigation;
			buttonLevelSlotNav.selectOnDown = null;
			buttonLevelSlot.navigation = buttonLevelSlotNav;
		} 
		else {
			buttonLevelSlot = goLevelSelectButtons[2].GetComponent<Button>();
			buttonLevelSlotNav = buttonLevelSlot.navigation;
			if(!goLevelSelectButtons[5].GetComponent<Button>().interactable) {
				buttonLevelSlotNav.selectOnDown = null;
			} else {
				buttonLevelSlotNav.selectOnDown = goLevelSelectButtons[5].GetComponent<Button>();
			}
			buttonLevelSlot.navigation = buttonLevelSlotNav;
		}
	}
}
