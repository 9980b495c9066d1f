/*
 * Drives the game's presentation layer: camera cinematics per game state, star-based progression
 * checks, star icon tweens, a queued bottom popup for messages and achievements, highlight and
 * visibility tweens, and locking or unlocking tutorial input. SetupCameraSequence clears the
 * camera man's node list and then queues CameraNode steps that it plays in order, with each state
 * building its own shot list. Star totals are read from PlayerPrefs keys of the form "StarW-L-S",
 * and every unlock check recomputes them through GetTotalStars, which can also write the finale
 * flags. Bottom messages go through queueBottomMessages: QueueBottomMessage only enqueues,
 * ShowNextBottomMessage dequeues and slides the popup in, and tween completion reports back
 * through onTweenComplete with a tag string.
 */
using UnityEngine;
using System.Collections.Generic;
using LanvoTia;
using UnityEngine.UI;
using PlayerPrefs = LanvoTia.PlayerPrefs;

public partial class Game : MonoBehaviour {

    /// <summary>
    /// Rebuilds the camera's shot list for the given state. The Playing state splits again on the
    /// level objective. Nodes are added in playback order. Timed nodes hold for their time value,
    /// and Proximity nodes presumably advance on reaching the target, so the final Proximity node
    /// in each branch is the resting follow shot.
    /// </summary>
    public void SetupCameraSequence(GameState state)
    {
        // Empties the node list first so that shots queued for the previous state don't play
        // before the new ones.
        cameraMan.Clear();
        switch (state)
        {
            case GameState.Playing:
                // During play the camera's rigidbody has all rotation and position axes frozen, so
                // physics can't move it and only the node sequence places it.
                cameraMan.camera.rigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ;

                switch (level.currentLevel.objective)
                {
                    case LevelValue.LevelObjective.Stars:
                                // Do an opener cinematic with all the stars.
                                // Top shot.
                        if (GetStarTier(string.Empty) == 3)
                        {
                            // With GetStarTier returning 3, a single grand-star shot replaces the
                            // tour of individual stars. If no grand star object exists, the same
                            // overhead character shot as the default objective is used instead.
                            if (goGrandStar != null)
                            {
                                // Snaps the camera 50 up and 400 away on z from the grand star
                                // before the node eases back toward it, which gives the opener a
                                // wide starting frame.
                                cameraMan.camera.transform.position = goGrandStar.transform.position + new Vector3(0, 50, 400);
                                cameraMan.camera.transform.LookAt(goGrandStar.transform);
                                CameraNode camNod = new CameraNode();
                                camNod.type = CameraNode.CameraNodeType.TargetPositionAndLookAt;
                                camNod.targetPosition = goGrandStar.transform;
                                camNod.targetLookAt = goGrandStar.transform;
                                camNod.speedLookAt = 1.2f;
                                camNod.speedPosition = 0.2f;
                                camNod.proximityThreasholdForPosition = 0;
                                camNod.cameraTempHeight = 51f;
                                camNod.mode = CameraNode.IterateMode.Timed;
                                camNod.cameraAirLock = false;
                                camNod.time = 6f;
                                camNod.cameraTargetVisibilityCheck = false;
                                cameraMan.AddNode(camNod);

                            }
                            else
                            {
                                // Fallback opener: the camera starts 150 above and 30 along z from
                                // the character, then eases slowly (position speed 0.2) toward the
                                // vehicle for 6 seconds.
                                cameraMan.camera.transform.position = goCharacter.transform.position + new Vector3(0, 150, 30);
                                cameraMan.camera.transform.LookAt(goCharacter.transform.position);
                                CameraNode camNod = new CameraNode();
                                camNod.type = CameraNode.CameraNodeType.TargetPositionAndLookAt;
                                camNod.targetPosition = goVehicle.transform;
                                camNod.targetLookAt = goCharacter.transform;
                                camNod.speedLookAt = 1.2f;
                                camNod.speedPosition = 0.2f;
                                camNod.proximityThreasholdForPosition = 0;
                                camNod.cameraTempHeight = 10;
                                camNod.mode = CameraNode.IterateMode.Timed;
                                camNod.cameraAirLock = false;
                                camNod.time = 6f;
                                camNod.cameraTargetVisibilityCheck = false;
                                cameraMan.AddNode(camNod);                            
                            }
                        }
                        else
                        { 
                            // Tours every active star among the first nine entries of goStars. The
                            // first active star gets a camera snap, an approach and a 2-second
                            // orbit. Each later active star gets one 3-second approach with a
                            // faster look speed of 9. Inactive stars are skipped, so a level with
                            // stars 2 and 5 active snaps to star 2 and then flies to star 5.
                            bool firstTarget = true;
                            for (int s = 0; s < 9; s++)
                            {
                                if (goStars[s].activeSelf)
                                {
                                    if (firstTarget)
                                    {
                                        firstTarget = false;
                                        // Only the first target snaps the camera, to 100 above and
                                        // 100 behind on z. Later stars are reached by flying from
                                        // the previous node's end position.
                                        cameraMan.camera.transform.position = goStars[s].transform.position + new Vector3(0, 100, -100);
                                        cameraMan.camera.transform.LookAt(goStars[s].transform.position);
                                        CameraNode camNod = new CameraNode();
                                        camNod.type = CameraNode.CameraNodeType.TargetPositionAndLookAt;
                                        camNod.targetPosition = goStars[s].transform;
                                        camNod.targetLookAt = goStars[s].transform;
                                        camNod.speedLookAt = 4f;
                                        camNod.speedPosition = 1;
                                        camNod.cameraTempHeight = 70f;
                                        camNod.proximityThreasholdForPosition = 10f;
                                        camNod.time = 1.5f;
                                        camNod.mode = CameraNode.IterateMode.Timed;
                                        cameraMan.AddNode(camNod);

                                        // Orbit node around the same star: it turns horizontally
                                        // at 150 per unit time while its height and distance
                                        // shrink, with orbitYSpeed -5 and orbitDistanceSpeed -4,
                                        // starting from height 50 and distance 25, for 2 seconds.
                                        camNod = new CameraNode();
                                        camNod.type = CameraNode.CameraNodeType.OrbitHorizontal;
                                        camNod.orbitXSpeed = 150f;
                                        camNod.orbitYSpeed = -5f;
                                        camNod.orbitY = 50;
                                        camNod.orbitDistance = 25;
                                        camNod.orbitDistanceSpeed = -4;
                                        camNod.targetPosition = goStars[s].transform;
                                        camNod.targetLookAt = goStars[s].transform;
                                        camNod.speedLookAt = 4f;
                                        camNod.speedPosition = 1;
                                        camNod.cameraTempHeight = 70f;
                                        camNod.proximityThreasholdForPosition = 10f;
                                        camNod.time = 2.0f ;
                                        camNod.mode = CameraNode.IterateMode.Timed;
                                        cameraMan.AddNode(camNod);
                                    }
                                    else
                                    {
                                        CameraNode camNod = new CameraNode();
                                        camNod.type = CameraNode.CameraNodeType.TargetPositionAndLookAt;
                                        camNod.targetPosition = goStars[s].transform;
                                        camNod.targetLookAt = goStars[s].transform;
                                        camNod.speedLookAt = 9f;
                                        camNod.speedPosition = 1;
                                        camNod.cameraTempHeight = 70f;
                                        camNod.proximityThreasholdForPosition = 10f;
                                        camNod.time = 3f;
                                        camNod.mode = CameraNode.IterateMode.Timed;
                                        cameraMan.AddNode(camNod);
                                        
                                    }
                                }
                            }
                        }

                        // Then hone in on the vehicle
                            CameraNode camNod2 = new CameraNode();
                            camNod2.type = CameraNode.CameraNodeType.TargetPositionAndLookAt;
                            camNod2.targetPosition = goCharacter.transform;
                            camNod2.targetLookAt = goCharacter.transform;
                            camNod2.speedLookAt = 4f;
                            camNod2.speedPosition = 1;
                            camNod2.cameraTempHeight = 70f;
                            camNod2.proximityThreasholdForPosition = 10f;
                            camNod2.time = 2.5f;
                            camNod2.mode = CameraNode.IterateMode.Timed;
                            cameraMan.AddNode(camNod2);
                        // Then zoom into rider
                            camNod2 = new CameraNode();
                            // Close-up that ends the Playing sequence. It is tagged id 100, as is
                            // the default objective's final node. It is Proximity-driven, with
                            // fast speeds (30) so it settles quickly behind the rider. The temp
                            // height evaluates to 3.0, and the look target is offset 1 up from the
                            // character.
                            camNod2.id = 100;
                            camNod2.type = CameraNode.CameraNodeType.TargetPositionAndLookAt;
                            camNod2.targetPosition = goVehicle.transform;
                            camNod2.targetLookAt = goCharacter.transform;
                            camNod2.speedLookAt = 30f;
                            camNod2.speedPosition = 30f;
                            camNod2.cameraTempDistance = 6.5f;
                            camNod2.cameraHeight = 2.8f;
                            camNod2.cameraDistance = 6.0f;
                            camNod2.targetLookAtOffset = new Vector3(0.0f, 1f, 0);
                            camNod2.proximityThreasholdForPosition = 0;
                            camNod2.cameraTempHeight = 2.2f+0.8f;
                            camNod2.mode = CameraNode.IterateMode.Proximity;
                            camNod2.cameraAirLock = false;
                            camNod2.cameraTargetVisibilityCheck = false;
                            cameraMan.AddNode(camNod2);

                        break;
                    default:
						    // Any other objective skips the star tour: an overhead shot of 6
						    // seconds from 150 above the character, then the same id 100 close-up
						    // as the Stars branch.
						    cameraMan.camera.transform.position = goCharacter.transform.position + new Vector3(0, 150, 30);
							cameraMan.camera.transform.LookAt(goCharacter.transform.position);
                            // camNod2 is declared in the Stars section. Switch sections share one
                            // scope in C#, so this section reuses that variable and assigns it
                            // fresh before use.
                            camNod2 = new CameraNode();
                            camNod2.type = CameraNode.CameraNodeType.TargetPositionAndLookAt;
                            camNod2.targetPosition = goVehicle.transform;
                            camNod2.targetLookAt = goCharacter.transform;
                            camNod2.speedLookAt = 1.2f;
                            camNod2.speedPosition = 0.2f;
                            camNod2.proximityThreasholdForPosition = 0;
                            camNod2.cameraTempHeight = 10;
                            camNod2.mode = CameraNode.IterateMode.Timed;
                            camNod2.cameraAirLock = false;
                            camNod2.time = 6f;
                            camNod2.cameraTargetVisibilityCheck = false;
                            cameraMan.AddNode(camNod2);   
							
                            // Then zoom into rider
                            camNod2 = new CameraNode();
                            camNod2.id = 100;
                            camNod2.type = CameraNode.CameraNodeType.TargetPositionAndLookAt;
                            camNod2.targetPosition = goVehicle.transform;
                            camNod2.targetLookAt = goCharacter.transform;
                            camNod2.speedLookAt = 30f;
                            camNod2.speedPosition = 30f;
                            camNod2.cameraTempDistance = 6.5f;
                            camNod2.cameraHeight = 2.8f;
                            camNod2.cameraDistance = 6.0f;
                            camNod2.targetLookAtOffset = new Vector3(0.0f, 1f, 0);
                            camNod2.proximityThreasholdForPosition = 0;
                            camNod2.cameraTempHeight = 2.2f+0.8f;
                            camNod2.mode = CameraNode.IterateMode.Proximity;
                            camNod2.cameraAirLock = false;
                            camNod2.cameraTargetVisibilityCheck = false;
                            cameraMan.AddNode(camNod2);     
						break;
                }
                break;
            case GameState.TitleScreen:
                // No node for first position because there's a pre-set position.
                CameraNode node = new CameraNode();
                // The title camera is teleported to the preset anchor, so the single node only has
                // to hold the position and turn toward the title look-at target.
                Camera.main.transform.position = dictCamera["CameraPositionTitleScreen"].position;
                
				node.targetPosition = dictCamera["CameraPositionTitleScreen"];
                node.targetLookAt = dictCamera["CameraLookAtTargetTitleScreen"];
				node.type = CameraNode.CameraNodeType.TargetPositionAndLookAt;
                node.speedLookAt = 1f;
                node.speedPosition = 20f;
                node.proximityThreasholdForPosition = 0;
                node.mode = CameraNode.IterateMode.Proximity;
                node.cameraTargetVisibilityCheck = false;
                cameraMan.AddNode(node);
                break;
            case GameState.LevelSelect:
                // Unlike the title screen, there is no snap here. The camera travels from wherever
                // it was to the level-select anchor at position speed 2.
                CameraNode node2 = new CameraNode();
                node2.targetPosition = dictCamera["CameraPositionLevelSelect"];
                node2.targetLookAt = dictCamera["CameraLookAtTargetLevelSelect"];
                node2.type = CameraNode.CameraNodeType.TargetPositionAndLookAt;
                node2.speedLookAt = 1f;
                node2.speedPosition = 2f;
                node2.proximityThreasholdForPosition = 0;
                node2.mode = CameraNode.IterateMode.Proximity;
                node2.cameraTargetVisibilityCheck = false;
                cameraMan.AddNode(node2);
                break;
            case GameState.Crashed:

                // After a crash the camera follows the character from height 5, with the
                // visibility check on. This is the only Playing-related node besides the finish
                // line's second node that enables it.
                CameraNode camNode = new CameraNode();
                camNode.type = CameraNode.CameraNodeType.TargetPositionAndLookAt;
                camNode.targetPosition = goCharacter.transform;
                camNode.targetLookAt = goCharacter.transform;
                camNode.speedLookAt = 10f;
                camNode.speedPosition = 1f;
                camNode.proximityThreasholdForPosition = 0;
                camNode.cameraHeight =  5f;
                camNode.mode = CameraNode.IterateMode.Proximity;
                camNode.cameraTargetVisibilityCheck = true;
                cameraMan.AddNode(camNode);
                
                break;
            case GameState.FinishLine:
                // First finish-line shot: a slow 3-second timed rise around the character at temp
                // height 30.
                CameraNode camNodeFL1 = new CameraNode();
                camNodeFL1.type = CameraNode.CameraNodeType.TargetPositionAndLookAt;
                camNodeFL1.targetPosition = goCharacter.transform;
                camNodeFL1.targetLookAt = goCharacter.transform;
                camNodeFL1.speedLookAt = 1.2f;
                camNodeFL1.speedPosition = 0.2f;
                camNodeFL1.proximityThreasholdForPosition = 0;
                camNodeFL1.cameraTempHeight = 30f;
                camNodeFL1.mode = CameraNode.IterateMode.Timed;
                camNodeFL1.cameraAirLock = false;
                camNodeFL1.time = 3f;
                camNodeFL1.cameraTargetVisibilityCheck = false;
                cameraMan.AddNode(camNodeFL1);
                
                
                // Second finish-line shot: it keeps following the character from height 5 with X
                // clamping turned off, and it is Proximity-driven, so it ends the sequence.
                CameraNode camNodeFL2 = new CameraNode();
                camNodeFL2.type = CameraNode.CameraNodeType.TargetPositionAndLookAt;
                camNodeFL2.targetPosition = goCharacter.transform;
                camNodeFL2.targetLookAt = goCharacter.transform;
                camNodeFL2.speedLookAt = 5f;
                camNodeFL2.speedPosition = 2f;
                camNodeFL2.proximityThreasholdForPosition = 0;
                camNodeFL2.cameraHeight = 5;
                camNodeFL2.mode = CameraNode.IterateMode.Proximity;
                camNodeFL2.cameraTargetVisibilityCheck = true;
                camNodeFL2.shouldClampX= false;
                cameraMan.AddNode(camNodeFL2);
                break;
        }
    }

    /// <summary>
    /// Deactivates every GameObject stored in dictInterface. Callers then activate only the screen
    /// they need.
    /// </summary>
    private void DisableAllInterfaces()
    {
        foreach (KeyValuePair<string, GameObject> kvp in dictInterface) {
            kvp.Value.SetActive(false);
        }
    }
	
	/// <summary>
	/// Sums the stored value of every star key over 4 worlds, 6 levels and 10 stars per level. For
	/// example, world 2, level 3, star 10 reads "Star2-3-10". With each key holding 0 or 1, the
	/// maximum is 240.
	/// </summary>
	private int GetTotalStars()
	{
		int s = 0;
		for (int worldIndex=0; worldIndex<4;worldIndex++){
			for (int levelIndex=0; levelIndex<6; levelIndex++){
				for (int starIndex=0; starIndex<10;starIndex++)
				{
					s += PlayerPrefs.GetInt("Star" + (worldIndex+1) +"-"+(levelIndex+1)+"-"+(starIndex+1));
				}
			}
		}

        // UNLOCK FINALE!
        if (s >= 240 && !PlayerPrefs.HasKey("Finale"))
        {
            PlayerPrefs.SetInt("Finale", 1);
            PlayerPrefs.SetString("SelectedHat", "Crown");
        }

		return s;
	}
	
	/// <summary>
	/// Works out which level follows the current one and returns that level's star cost. The logic
	/// mirrors IsNextLevelUnlocked, so both must change together.
	/// </summary>
	private int GetNextLevelStarCost()
	{
		int currLevelInt=0;
		// Only the last character of the level key is taken as the level number, which assumes
		// single-digit level indices. If parsing fails, currLevelInt stays 0 and the next level
		// computes as 1.
		string levelInt= level.currentLevel.key.Substring(level.currentLevel.key.Length-1);
		int.TryParse(levelInt, out currLevelInt);
        // The world comes from the saved SelectedWorld rather than from the level key.
        int currWorld = PlayerPrefs.GetInt("SelectedWorld");
        currLevelInt++;
        // Level 6 wraps to level 1 of the next world. For example, "2-6" with SelectedWorld 2
        // becomes "3-1". The world is then capped at 4, so from world 4, level 6 the lookup
        // becomes "4-1".
        if (currLevelInt == 7)
        {
            currLevelInt = 1;
            currWorld++;
        }
        if (currWorld > 4)
        {
            currWorld = 4;
        }
        Debug.Log("GetNextLevelStarCost() : World " + currWorld + " , Level " + currLevelInt);
		// The Dictionary indexer throws KeyNotFoundException if the computed "W-L" key is absent
		// from dictLevels.
		LevelValue levelVal= level.dictLevels[ currWorld + "-"+currLevelInt ];
		return levelVal.starCost;
	}
	
	/// <summary>
	/// Same next-level computation as GetNextLevelStarCost, followed by the star-count unlock test
	/// on the resulting level.
	/// </summary>
	private bool IsNextLevelUnlocked()
	{
		int currLevelInt=0;
		string levelInt= level.currentLevel.key.Substring(level.currentLevel.key.Length-1);
		int.TryParse(levelInt, out currLevelInt);
		int currWorld = PlayerPrefs.GetInt("SelectedWorld");
        currLevelInt++;
        if (currLevelInt == 7)
        {
            currLevelInt = 1;
            currWorld++;
        }
        if (currWorld > 4)
        {
            currWorld = 4;
        }
        Debug.Log("IsNextLevelUnlocked() : World " + currWorld + " , Level " + currLevelInt);
		LevelValue levelVal= level.dictLevels[ currWorld + "-"+currLevelInt ];
		return IsLevelUnlocked(levelVal);
	}
	
	/// <summary>
	/// The parameter shadows the level field, so inside this method level is the LevelValue passed
	/// in. A level counts as unlocked once the recomputed star total reaches its starCost. Each
	/// call rereads all 240 keys and may trigger the finale unlock.
	/// </summary>
	private bool IsLevelUnlocked(LevelValue level)
	{
		if (GetTotalStars()>=level.starCost) 
		{
			return true;
		} else {
			return false;
		}
	}
	
	/// <summary>
	/// Animates the HUD star icon for index i, where i 0 is shown as "Star1". It does nothing when
	/// no level is loaded.
	/// </summary>
	public void RefreshInterfacePlayingStars(int i) 
	{
		if (level.currentLevel==null) 
		{
			return;
		}
        GameObject newStar;

        // In the grand-star case, only index 0 is redirected: Star1 is hidden instantly and the
        // GrandStar icon is animated instead. In every other case GrandStar is hidden and
        // Star(i+1) is animated.
        if (GetStarTier(string.Empty) == 3 && i == 0)
        {
            newStar = GameObject.Find("GUI/Playing/Canvas/Star" + (i + 1));
            newStar.GetComponent<RectTransform>().localScale = Vector3.zero;

            newStar = GameObject.Find("GUI/Playing/Canvas/GrandStar");
        }
        else{

            newStar = GameObject.Find("GUI/Playing/Canvas/GrandStar");
            newStar.GetComponent<RectTransform>().localScale = Vector3.zero;

            newStar = GameObject.Find("GUI/Playing/Canvas/Star"+(i+1));
        }

        RectTransform newStarRect = newStar.GetComponent<RectTransform>();
		GoTweenFlow tflowSlideStar = new GoTweenFlow();
		// Shrinks the chosen icon to zero scale over 0.5 seconds. The onTweenComplete handler
		// receives the "refreshplayingstars_hide" tag and the index as a string to continue from
		// there.
		tflowSlideStar.insert(0f,new GoTween(newStarRect, 0.5f, new GoTweenConfig().vector3Prop("localScale", new Vector3(0, 0, 0)).setEaseType(GoEaseType.BounceInOut)));	
        tflowSlideStar.setOnCompleteHandler((c) =>
        {
            onTweenComplete("refreshplayingstars_hide", i.ToString());
            return;
        });
        tflowSlideStar.autoRemoveOnComplete = true;
        tflowSlideStar.playForward();
	}
	
	/// <summary>
	/// Flashes an Image by alternating its color tween between full white and a 25%-alpha black.
	/// Each step lasts howlong/repeats. With the defaults 2 and 9, each step is about 0.222
	/// seconds, starting after startdelay.
	/// </summary>
	private void GUITweenHighlight(string objpath, float howlong = 2f, int repeats = 9, float startdelay = 0f)
	{
		GameObject goTweenHighlight = GameObject.Find(objpath);
		Image goTweenHighlightImage;
        Color highlight = new Color(1f, 1f, 1f, 1);
        Color lowlight = new Color(0,0,0,0.25f);
        int i = 0;
        float elapsed = howlong/repeats;
		// Only one highlight flow is kept in flowTutorial. Any running one is completed before a
		// new one is built, so calls don't stack on the same field.
		if (flowTutorial!=null) {
			flowTutorial.complete();
		}
		if (goTweenHighlight!=null) {
			goTweenHighlightImage	= goTweenHighlight.GetComponent<Image>();
			if (goTweenHighlightImage!=null) {
		        flowTutorial = new GoTweenFlow();
				// alter highlight/lowlight
				for (i=0;i<repeats;i++) { 
					// Even steps (0, 2, 4, ...) tween to lowlight and odd steps tween to
					// highlight, so the flash starts by dimming.
					if (i%2>0) {
						flowTutorial.insert(startdelay+i*elapsed, new GoTween(goTweenHighlightImage, elapsed, new GoTweenConfig().colorProp("color", highlight).setEaseType(GoEaseType.SineInOut)));		
					} else {
						flowTutorial.insert(startdelay+i*elapsed, new GoTween(goTweenHighlightImage, elapsed, new GoTweenConfig().colorProp("color", lowlight).setEaseType(GoEaseType.SineInOut)));		
					}
				}
				// After the loop, i equals repeats. An odd count such as 9 leaves the last step,
				// step 8, on lowlight, so one extra highlight tween is added at startdelay + 10 ×
				// elapsed. An even count already ends on a highlight step.
				if (i%2!=0) {
					i++;
					// must end on highlight
					flowTutorial.insert(startdelay+i*elapsed, new GoTween(goTweenHighlightImage, elapsed, new GoTweenConfig().colorProp("color", highlight).setEaseType(GoEaseType.SineInOut)));	
				}
		        flowTutorial.autoRemoveOnComplete = true;
		        flowTutorial.playForward();
			}			
		}
	}
	   
	/// <summary>
	/// Slides the popup box down to y -178 over 1.5 seconds. The "hidebottompopup_complete" tag is
	/// passed to onTweenComplete once the slide finishes.
	/// </summary>
	private void HideBottomPopup()
	{
		GoTweenFlow tflowMessage = new GoTweenFlow();
		GameObject goFlowMessage = GameObject.Find("GUI/BottomPopup/Canvas/ImageBackgroundBox");
		RectTransform goFlowMessageRect = goFlowMessage.GetComponent<RectTransform>();
		
		tflowMessage.insert(0f,new GoTween(goFlowMessageRect, 1.5f, new GoTweenConfig().vector2Prop("anchoredPosition", new Vector2(0, -178)).setEaseType(GoEaseType.SineOut)));
		tflowMessage.autoRemoveOnComplete=true;
        tflowMessage.setOnCompleteHandler((c) =>
        {
            onTweenComplete("hidebottompopup_complete", string.Empty);
            return;
        });                 
        tflowMessage.playForward();
	}

    /// <summary>
    /// Only enqueues a message. Nothing appears until ShowNextBottomMessage runs. A zero iconsize
    /// stands for the default 190 × 234 icon size.
    /// </summary>
    public void QueueBottomMessage(string title, string message, Vector2 iconsize,string iconPath = "",float timeUntilAutoHide = DefaultBottomPopupAutoHideTextTimeout)
	{
        BottomMessageQueueItem item = new BottomMessageQueueItem();
        if (iconsize == Vector2.zero)
        {
            iconsize = new Vector2(190, 234);
        }
        item.sTitle = title;
        item.sMessage = message;
        item.sResourcePathForIcon = iconPath;
        item.timeoutAutoHide = timeUntilAutoHide;
        item.iconsize = iconsize;
        queueBottomMessages.Enqueue(item);
    }

	/// <summary>
	/// Does nothing on an empty queue. When the popup is inactive, it dequeues the next item into
	/// currentBottomMessage and slides it in. When the popup is already showing, it dequeues
	/// nothing and shrinks the current title and text instead, reporting
	/// "hidebottompopupmessage_complete".
	/// </summary>
	public void ShowNextBottomMessage() 
	{
        if (queueBottomMessages.Count == 0)
        {
            return;
        }
        if (goInterfaceBottomPopup.activeSelf == false) 
		{
            currentBottomMessage = queueBottomMessages.Dequeue();

            goInterfaceBottomPopup.SetActive(true);
		    GoTweenFlow tflowMessage = new GoTweenFlow();
		    GameObject goFlowMessage = GameObject.Find("GUI/BottomPopup/Canvas/ImageBackgroundBox");
		    RectTransform goFlowMessageRect = goFlowMessage.GetComponent<RectTransform>();
            goFlowMessage = GameObject.Find("GUI/BottomPopup/Canvas/ImageBackgroundBox/TextItemInfo");
            goFlowMessage.GetComponent<Text>().text = currentBottomMessage.sMessage;
            goFlowMessage = GameObject.Find("GUI/BottomPopup/Canvas/ImageBackgroundBox/TextItemTitle");
            goFlowMessage.GetComponent<Text>().text = currentBottomMessage.sTitle;
            Image goFlowMessageIcon = GameObject.Find("GUI/BottomPopup/Canvas/ImageBackgroundBox/MessageImage").GetComponent<Image>();
            RectTransform goFlowMessageIconRect = GameObject.Find("GUI/BottomPopup/Canvas/ImageBackgroundBox/MessageImage").GetComponent<RectTransform>();
            goFlowMessageIconRect.sizeDelta = currentBottomMessage.iconsize;
            // An empty icon path hides the icon image instead of loading a sprite, so text-only
            // messages show no stale sprite.
            if (currentBottomMessage.sResourcePathForIcon.Length > 0)
            {
                goFlowMessageIcon.sprite = Resources.Load<Sprite>(currentBottomMessage.sResourcePathForIcon);
                goFlowMessageIcon.enabled = true;
            }
            else
            {
                goFlowMessageIcon.enabled = false;
            }
            tflowMessage.insert(0f, new GoTween(goFlowMessageRect, 1f, new GoTweenConfig().vector2Prop("anchoredPosition", new Vector3(0, 0, 0)).setEaseType(GoEaseType.SineIn)));
            // Before the flow plays, the box is placed at y -178, the same spot HideBottomPopup
            // tweens it to, so the slide-in runs from there up to 0 over 1 second.
            goFlowMessageRect.anchoredPosition = new Vector2(0, -178);
            
            tflowMessage.autoRemoveOnComplete=true;
            tflowMessage.setOnCompleteHandler((c) =>
            {
                onTweenComplete("showbottompopup_complete", string.Empty);
                return;                
            });
            tflowMessage.playForward();
		} else 
		{
		    GoTweenFlow tflowMessage = new GoTweenFlow();
		    GameObject goFlowMessage = GameObject.Find("GUI/BottomPopup/Canvas/ImageBackgroundBox/TextItemInfo");
		    RectTransform goFlowMessageRect = goFlowMessage.GetComponent<RectTransform>();
            // Both text elements shrink to zero scale together, each starting at time 0.
            tflowMessage.insert(0f, new GoTween(goFlowMessageRect, 1f, new GoTweenConfig().vector3Prop("localScale", new Vector3(0, 0, 0)).setEaseType(GoEaseType.BounceInOut)));
		    goFlowMessage = GameObject.Find("GUI/BottomPopup/Canvas/ImageBackgroundBox/TextItemTitle");
		    goFlowMessageRect = goFlowMessage.GetComponent<RectTransform>();
            tflowMessage.insert(0f, new GoTween(goFlowMessageRect, 1f, new GoTweenConfig().vector3Prop("localScale", new Vector3(0, 0, 0)).setEaseType(GoEaseType.BounceInOut)));
            tflowMessage.autoRemoveOnComplete = true;
            tflowMessage.setOnCompleteHandler((c) =>
            {
                onTweenComplete("hidebottompopupmessage_complete", string.Empty);
                return;
            });
            tflowMessage.playForward();
		}
	}
	
	/// <summary>
	/// Queues one bottom message per earned achievement, then shows the first one. The world
	/// unlocks WORLD2 to WORLD4 list that world's Hero_N and Transport_N equipment names. Every
	/// other type uses its display text and icon from dictAchievements. All messages use a 128 ×
	/// 128 icon size and a 2.5-second auto-hide.
	/// </summary>
	private void ShowAchievementNotices()
	{
        Debug.Log("New Achievement Count: " + score.achievements.listEarnedAchievements.Count.ToString());

        foreach (Achievements.AchievementType a in score.achievements.listEarnedAchievements) {
            switch (a)
            {
                case Achievements.AchievementType.WORLD2:
                    QueueBottomMessage("<color=orange>New Content Unlocked</color>", "World 2, " + instance.inventory.dictEquipment["Hero_2"].name + ", " + instance.inventory.dictEquipment["Transport_2"].name, new Vector2(128, 128), string.Empty, 2.5f);
                    break;
                case Achievements.AchievementType.WORLD3:
                    QueueBottomMessage("<color=orange>New Content Unlocked</color>", "World 3, " + instance.inventory.dictEquipment["Hero_3"].name + ", " + instance.inventory.dictEquipment["Transport_3"].name, new Vector2(128, 128), string.Empty, 2.5f);
                    break;
                case Achievements.AchievementType.WORLD4:
                    QueueBottomMessage("<color=orange>New Content Unlocked</color>", "World 4, " + instance.inventory.dictEquipment["Hero_4"].name + ", " + instance.inventory.dictEquipment["Transport_4"].name, new Vector2(128, 128), string.Empty, 2.5f);
                    break;
                default:
                    QueueBottomMessage("<color=orange>Achievement</color>", Achievements.dictAchievements[a].display, new Vector2(128, 128),Achievements.dictAchievements[a].iconpath,2.5f);
                    break;
            }
                
		}
        // Called once after queuing. If the popup is already active, this call takes the shrink
        // path rather than dequeuing.
        ShowNextBottomMessage();
	}
	
	/// <summary>
	/// Tweens a UI object to full or zero scale over 1 second and, when it has an Image, to alpha 1
	/// or 0 over 0.75 seconds. Objects that aren't found or have no RectTransform are left alone.
	/// </summary>
	private void GUITweenVisibility(string objName, bool visible)
	{
		GameObject go = GameObject.Find(objName);
		RectTransform rect = null;
		Image image = null;
		if (go!=null) {
			rect = go.GetComponent<RectTransform>();
			image = go.GetComponent<Image>();
			if (rect!=null) {
				// play reveal tween again
				GoTweenFlow flowReveal = new GoTweenFlow();
				Color c;
				Vector3 s;
				
				
				if (visible==false) {
					s= new Vector3(0,0,0);
					// The Vector4 converts implicitly to Color, keeping the color white and
					// changing only the alpha.
					c= new Vector4(1,1,1,0f);
				} else {
					s= new Vector3(1,1,1);
					c = new Vector4(1,1,1,1f);
				}
				
				flowReveal.insert(0f,new GoTween(rect, 1f, new GoTweenConfig().vector3Prop("localScale", s).setEaseType(GoEaseType.BounceInOut)));
				if (image!=null) {
					flowReveal.insert(0f,new GoTween(image, 0.75f, new GoTweenConfig().colorProp("color",c).setEaseType(GoEaseType.SineInOut)));	
				}
		        flowReveal.autoRemoveOnComplete = true;
		        flowReveal.playForward();	        
			}
		}
	}
	
	/// <summary>
	/// Only acts during the Playing interface state. It disables the controls of the selected input
	/// scheme plus the Spring, Rocket and Parachute buttons, then re-enables the single button
	/// found at the except path, if one is given.
	/// </summary>
	private void TutorialModeLockInput(string except="")
	{
        if (stateInterface != InterfaceState.Playing) return;
        GameObject go;
        Button btn = null;
        switch (selectedInputInterface) { 
            // Which controls are locked depends on the selected input scheme. The anchored scheme
            // uses two slider thumbs, and the fixed scheme uses one slider plus the forward and
            // reverse buttons found under dictInterface["Playing1"]. Value 2 leaves the controls
            // untouched.
            case (int)InputInterface.AnchoredJoystickSlider:
                sliderLeftThumb.interactable = false;
                sliderRightThumb.interactable = false;
                break;
            case (int)InputInterface.FixedJoystickSlider:
                sliderLeftThumb.interactable = false;
                go = getChildGameObject(dictInterface["Playing1"], "ButtonForward");
                go.GetComponent<Button>().interactable = false;
                go = getChildGameObject(dictInterface["Playing1"], "ButtonReverse");
                go.GetComponent<Button>().interactable = false;
                break;
            case 2:
                break;
        }
        go = GameObject.Find("GUI/Playing/Canvas/ButtonSpring");
        if (go != null)
        {
            btn = go.GetComponent<Button>();
        }
        if (btn != null)
        {
            btn.interactable = false;
        }
        go = GameObject.Find("GUI/Playing/Canvas/ButtonRocket");
        if (go != null)
        {
            btn = go.GetComponent<Button>();
        }
        if (btn != null)
        {
            btn.interactable = false;
        }
        go = GameObject.Find("GUI/Playing/Canvas/ButtonParachute");
        if (go != null) 
		{
			btn = go.GetComponent<Button>();
		}
		if (btn!=null) 
		{
			btn.interactable=false;
		}
		
		if (except!=string.Empty) {
			// btn is cleared first so that, if the except path isn't found, the Parachute button
			// from the previous lookup isn't re-enabled by mistake.
			btn = null;
	        go = GameObject.Find(except);
			if (go!=null) 
			{
				btn = go.GetComponent<Button>();
			}
			if (btn!=null) 
			{
				btn.interactable=true;
			}
		}
	}
	/// <summary>
	/// Mirror of TutorialModeLockInput: it re-enables the same controls for the same input schemes,
	/// again only in the Playing interface state. Here each button lookup is reset to null when its
	/// object is missing.
	/// </summary>
	private void	TutorialModeUnlockInput()
	{
        if (stateInterface != InterfaceState.Playing) return;
        GameObject go;
        switch (selectedInputInterface)
        {
            case (int)InputInterface.AnchoredJoystickSlider:
                sliderLeftThumb.interactable = true;
                sliderRightThumb.interactable = true;
                break;
            case (int)InputInterface.FixedJoystickSlider:
                sliderLeftThumb.interactable = true;
                go = getChildGameObject(dictInterface["Playing1"], "ButtonForward");
                go.GetComponent<Button>().interactable = true;
                go = getChildGameObject(dictInterface["Playing1"], "ButtonReverse");
                go.GetComponent<Button>().interactable = true;
                break;
            case 2:
                break;
        }
		go = GameObject.Find("GUI/Playing/Canvas/ButtonSpring");
		Button btn = go != null ? go.GetComponent<Button>() : null;
		if (btn!=null) 
		{
			btn.interactable=true;
		}
		go = GameObject.Find("GUI/Playing/Canvas/ButtonRocket");
		btn = go != null ? go.GetComponent<Button>() : null;
		if (btn!=null) 
		{
			btn.interactable=true;
		}		
		go = GameObject.Find("GUI/Playing/Canvas/ButtonParachute");
		btn = go != null ? go.GetComponent<Button>() : null;
		if (btn!=null) 
		{
			btn.interactable=true;
		}
	}
}
