using UnityEngine;
using UnityEngine.UI;

public partial class Game : MonoBehaviour { 
	private void UpdateNavigationForLevelSelectButtons() {
		int worldIndex = LanvoTia.PlayerPrefs.GetInt("SelectedWorld");
		
		// Main UI Navigation Input
		Button buttonMainUI = GameObject.Find("GUI/LevelSelect/Canvas/ButtonBack").GetComponent<Button>();
		Navigation buttonMainUINav = buttonMainUI.navigation;
		if(worldIndex == 1) {
			buttonMainUINav.selectOnDown = goLevelSelectButtons[0].GetComponent<Button>();
		} else {
			buttonMainUINav.selectOnDown = GameObject.Find("GUI/LevelSelect/Canvas/ButtonLeft").GetComponent<Button>();
		}
		buttonMainUI.navigation = buttonMainUINav;

		// Port world 0
		Button buttonLevelWorld0 = goLevelSelectButtons[0].GetComponent<Button>();
		Navigation buttonLevelWorld0Nav = buttonLevelWorld0.navigation;
		if(worldIndex == 1) {
			buttonLevelWorld0Nav.selectOnLeft = null;
			buttonLevelWorld0Nav.selectOnUp = buttonMainUI.GetComponent<Button>();
		} else {
			buttonLevelWorld0Nav.selectOnLeft = GameObject.Find("GUI/LevelSelect/Canvas/ButtonLeft").GetComponent<Button>();
			buttonLevelWorld0Nav.selectOnUp = buttonMainUI.GetComponent<Button>();
		}
		buttonLevelWorld0.navigation = buttonLevelWorld0Nav;
		
		// Port world 2
		Button buttonLevelWorld3 = goLevelSelectButtons[2].GetComponent<Button>();
		Navigation buttonLevelWorld3Nav = buttonLevelWorld3.navigation;
		if(worldIndex == 4) {
			buttonLevelWorld3Nav.selectOnRight = null;
		} else {
			buttonLevelWorld3Nav.selectOnRight = GameObject.Find("GUI/LevelSelect/Canvas/ButtonRight").GetComponent<Button>();
		}
		buttonLevelWorld3.navigation = buttonLevelWorld3Nav;

		// Port world 1
		if(!goLevelSelectButtons[1].GetComponent<Button>().interactable) {
			buttonLevelWorld0 = goLevelSelectButtons[0].GetComponent<Button>();
			buttonLevelWorld0Nav = buttonLevelWorld0.navigation;
			buttonLevelWorld0Nav.selectOnRight = null;
			buttonLevelWorld0Nav.selectOnDown = null;
			buttonLevelWorld0.navigation = buttonLevelWorld0Nav;
		} 
		else {
			buttonLevelWorld0 = goLevelSelectButtons[0].GetComponent<Button>();
			buttonLevelWorld0Nav = buttonLevelWorld0.navigation;
			buttonLevelWorld0Nav.selectOnRight = goLevelSelectButtons[1].GetComponent<Button>();
			if(!goLevelSelectButtons[3].GetComponent<Button>().interactable) {
				buttonLevelWorld0Nav.selectOnDown = null;
			} else {
				buttonLevelWorld0Nav.selectOnDown = goLevelSelectButtons[3].GetComponent<Button>();
			}
			buttonLevelWorld0.navigation = buttonLevelWorld0Nav;
		}
		
		// Port world 2
		if(!goLevelSelectButtons[2].GetComponent<Button>().interactable) {
			buttonLevelWorld0 = goLevelSelectButtons[1].GetComponent<Button>();
			buttonLevelWorld0Nav = buttonLevelWorld0.navigation;
			buttonLevelWorld0Nav.selectOnRight = null;
			buttonLevelWorld0Nav.selectOnDown = null;
			buttonLevelWorld0.navigation = buttonLevelWorld0Nav;
		} 
		else {
			buttonLevelWorld0 = goLevelSelectButtons[1].GetComponent<Button>();
			buttonLevelWorld0Nav = buttonLevelWorld0.navigation;
			buttonLevelWorld0Nav.selectOnRight = goLevelSelectButtons[2].GetComponent<Button>();
			if(!goLevelSelectButtons[4].GetComponent<Button>().interactable) {
				buttonLevelWorld0Nav.selectOnDown = null;
			} else {
				buttonLevelWorld0Nav.selectOnDown = goLevelSelectButtons[4].GetComponent<Button>();
			}
			buttonLevelWorld0.navigation = buttonLevelWorld0Nav;
		}
		
		// Port world 3
		if(!goLevelSelectButtons[3].GetComponent<Button>().interactable) {
			buttonLevelWorld0 = goLevelSelectButtons[2].GetComponent<Button>();
			buttonLevelWorld0Nav = buttonLevelWorld0.navigation;
			buttonLevelWorld0Nav.selectOnDown = null;
			buttonLevelWorld0.navigation = buttonLevelWorld0Nav;
		} 
		else {
			buttonLevelWorld0 = goLevelSelectButtons[2].GetComponent<Button>();
			buttonLevelWorld0Nav = buttonLevelWorld0.navigation;
			if(!goLevelSelectButtons[5].GetComponent<Button>().interactable) {
				buttonLevelWorld0Nav.selectOnDown = null;
			} else {
				buttonLevelWorld0Nav.selectOnDown = goLevelSelectButtons[5].GetComponent<Button>();
			}
			buttonLevelWorld0.navigation = buttonLevelWorld0Nav;
		}
	}
}
