/*
 * Sets up the scene-wide Game component. Start caches GUI and scene objects, writes default
 * preferences, loads the last level, fills a twelve-card coin store from a seeded shuffle bag and
 * finishes on the title screen. LoadLevel builds a level by chaining segment prefabs end to end
 * under a fresh "RootSegments" object. It collects their coins into listSegmentRootCoins, which
 * InstantiateSegmentCoinsUsingRootList later activates, and places the nine stars, the finish
 * targets and the grand star. SetupVehicleAndPlayer spawns the vehicle, character and equipment
 * parts, then calls SelectEquipment for each part, which reads dictTransportEquipment and
 * goVehicle and adds to the emptied dictSprites. It leaves physics off until
 * ToggleVehicleAndPlayerPhysics(true) is called.
 */
using UnityEngine;
using System.Collections.Generic;
using LanvoTia;
using UnityEngine.UI;
using System;
using PlayerPrefs = LanvoTia.PlayerPrefs;

public partial class Game : MonoBehaviour {

	/// <summary>
	/// Order matters here: listSegmentRootCoins, goStars and level are all created before the first
	/// LoadLevel call, because LoadLevel adds to the list and indexes goStars.
	/// </summary>
	void Start () {

		// Store a self-reference.
		instance = this;

		// Determine whether we're on setting available device.
		if(isAndroidTV) {
			areSettingsAvailable = false;
		}
		else {
			areSettingsAvailable = true;
		}

		// General settings.
		Application.targetFrameRate = 60;
		// This runs before any preference is read or written in this method.
		PlayerPrefs.EnableEncryption(true);

		// Instantiate member variables.
		goLevelSelectButtons = new GameObject[6];
		// Both the previous and current interface state start out equal, at None.
		statePrevInterface = stateInterface = InterfaceState.None;
		dictSprites = new Dictionary<string, Sprite>();
		positionParticlesLevel = Vector3.zero;
		// GameObject.Find only returns active objects, and GetComponent on its null result throws,
		// so these GUI paths must exist and be active when Start runs.
		textLevelSelectCoinBank = GameObject.Find("GUI/LevelSelect/Canvas/ButtonCoinBank/Text").GetComponent<Text>();
		textLevelSelectStarBank = GameObject.Find("GUI/LevelSelect/Canvas/ButtonStarBank/Text").GetComponent<Text>();
		goLevelSelectButtonRight = GameObject.Find("GUI/LevelSelect/Canvas/ButtonRight");
		goLevelSelectButtonCrown = GameObject.Find("GUI/LevelSelect/Canvas/ButtonRightCrown");
		goLevelSelectImageCrownLock = GameObject.Find("GUI/LevelSelect/Canvas/ImageCrownLock");
		listSegmentRootCoins = new List<GameObject>();
		
		// If "Sound" was never saved, the listener keeps whatever state the scene gave it; any
		// stored value above zero turns it on.
		if(PlayerPrefs.HasKey("Sound")) {
			if(PlayerPrefs.GetInt("Sound") > 0) {
				Camera.main.GetComponent<AudioListener>().enabled = true;
			}
			else {
				Camera.main.GetComponent<AudioListener>().enabled = false;
			}
		}

		// Locate all known camera positions in the scene, so we can use them later.
		dictCamera = new Dictionary<string, Transform>();
		// GetComponentsInChildren includes the "CameraPositions" object itself, so its own name
		// also becomes a key. Two children with the same name would make Dictionary.Add throw.
		Transform[] arrayCamTransform = GameObject.Find("CameraPositions").transform.GetComponentsInChildren<Transform>();
		foreach(var trans in arrayCamTransform) {
			dictCamera.Add(trans.gameObject.name, trans);
		}
		
		// Locate all goal stars.
		goStars = new GameObject[9];
		goStars[0] = GameObject.Find("GoldStar1");
		goStars[1] = GameObject.Find("GoldStar2");
		goStars[2] = GameObject.Find("GoldStar3");
		goStars[3] = GameObject.Find("RedStar1");
		goStars[4] = GameObject.Find("RedStar2");
		goStars[5] = GameObject.Find("RedStar3");
		goStars[6] = GameObject.Find("PurpleStar1");
		goStars[7] = GameObject.Find("PurpleStar2");
		goStars[8] = GameObject.Find("PurpleStar3");
		
		// Create a level instance.
		level = new Level();
		
		// LoadLevel indexes dictLevels without checking, so a saved key that no longer exists
		// falls back to "0-0" instead of throwing KeyNotFoundException.
		if(PlayerPrefs.HasKey("LastLevelLoaded")) {
			string lastLevelLoaded = PlayerPrefs.GetString("LastLevelLoaded");
			if(level.dictLevels.ContainsKey(lastLevelLoaded)) {
				LoadLevel(lastLevelLoaded);
			}
			else {
				LoadLevel("0-0");
			}
		}
		else {
			LoadLevel("0-0");
		}
		
		// Instantiate re-usable services.
		inventory = new PlayerEquipmentInventory();
		cameraMan = new CameraManager();
		cameraMan.setOnNodeBegin(onCameraNodeBegin);
		
		// Instantiate interface tags to groups.
		goInterfaceSettings = GameObject.Find("GUI/Equipment/Canvas/Settings");
		goInterfaceWheels = GameObject.Find("GUI/Equipment/Canvas/Wheels");
		goInterfaceRockets = GameObject.Find("GUI/Equipment/Canvas/Rockets");
		goInterfaceParachutes = GameObject.Find("GUI/Equipment/Canvas/Parachutes");
		goInterfaceSprings = GameObject.Find("GUI/Equipment/Canvas/Springs");
		goInterfaceCharacters = GameObject.Find("GUI/Equipment/Canvas/Characters");
		goInterfaceVehicles = GameObject.Find("GUI/Equipment/Canvas/Vehicles");
		goInterfaceChooseControlStyle = GameObject.Find("GUI/Equipment/Canvas/ChooseControlStyle");
		// These panels are deactivated only after being found, since Find can't locate inactive
		// objects.
		goInterfaceChooseControlStyle.SetActive(false);
		goInterfaceBottomPopup = GameObject.Find("GUI/BottomPopup");
		goInterfaceBottomPopup.SetActive(false);
		goInterfaceQuickText = GameObject.Find("GUI/QuickInfo");
		goInterfaceQuickText.SetActive(false);
		textEquipmentItemInfo = GameObject.Find("GUI/Equipment/Canvas/ImageBackgroundBox/TextItemInfo").GetComponent<Text>();
		
		// Instantiate interface.
		dictInterface = new Dictionary<string, GameObject>();
		dictInterface.Add("Playing", GameObject.Find("GUI/Playing"));
		dictInterface.Add("Playing0", GameObject.Find("GUI/Playing/TheRowan"));
		dictInterface.Add("Playing1", GameObject.Find("GUI/Playing/TheMilo"));
		dictInterface.Add("Titlescreen", GameObject.Find("GUI/Titlescreen"));
		dictInterface.Add("Crashed", GameObject.Find("GUI/Crashed"));
		dictInterface.Add("LevelSelect", GameObject.Find("GUI/LevelSelect"));
		dictInterface.Add("Finished", GameObject.Find("GUI/Finished"));
		dictInterface.Add("Statistics", GameObject.Find("GUI/Statistics"));
		dictInterface.Add("Developer", GameObject.Find("GUI/Developer"));
		dictInterface.Add("Equipment", GameObject.Find("GUI/Equipment"));
		dictInterface.Add("Coins", GameObject.Find("GUI/Coins"));
		dictInterface.Add("Loading", GameObject.Find("GUI/Loading"));
		dictInterface.Add("Crown", GameObject.Find("GUI/Crown"));
		// There are 18 toggles, 6 slots × 3 stars. Slot i, star j lands at (i-1)*3+(j-1); for
		// example, slot 2, star 3 goes to index 5.
		togglesLevelSelectStars = new Toggle[18];
		int loopNum = 0;
		for (int i = 1; i < 7; i++) {
			for(int j = 1; j < 4; j++) {
				togglesLevelSelectStars[loopNum] = GameObject.Find("GUI/LevelSelect/Canvas/ButtonLevelSlot"+i+"/ToggleStar"+j).GetComponent<Toggle>();
				loopNum++;
			}
			// Slots 1-6 fill indices 0-5 of the six-element array created at the top of Start.
			goLevelSelectButtons[i-1] = GameObject.Find("GUI/LevelSelect/Canvas/ButtonLevelSlot"+i);
		}
		goBuyTeaserButton = GameObject.Find("GUI/LevelSelect/Canvas/ButtonBuyTeaser");
		buttonParachute = GameObject.Find("GUI/Playing/Canvas/ButtonParachute").GetComponent<Button>();
		buttonSpring = GameObject.Find("GUI/Playing/Canvas/ButtonSpring").GetComponent<Button>();
		buttonRocket = GameObject.Find("GUI/Playing/Canvas/ButtonRocket").GetComponent<Button>();
		textPlayingScore = GameObject.Find("GUI/Playing/Canvas/TextScore").GetComponent<Text>();
		textPlayingTime = GameObject.Find("GUI/Playing/Canvas/TextTime").GetComponent<Text>();
		textPlayingCoins = GameObject.Find("GUI/Playing/Canvas/TextCoins").GetComponent<Text>();

		// Determine inventory intialised status.
		if(!PlayerPrefs.HasKey("SelectedWheels")) {
			PlayerPrefs.SetString("SelectedWheels", "Wheel_1");
		}
		if(!PlayerPrefs.HasKey("SelectedParachute")) {
			PlayerPrefs.SetString("SelectedParachute", "Parachute_1");
		}
		if(!PlayerPrefs.HasKey("SelectedSpring")) {
			PlayerPrefs.SetString("SelectedSpring", "Spring_1");
		}
		if(!PlayerPrefs.HasKey("SelectedRocket")) {
			PlayerPrefs.SetString("SelectedRocket", "Rocket_1");
		}
		if(!PlayerPrefs.HasKey("SelectedTransport")) {
			PlayerPrefs.SetString("SelectedTransport", "Transport_1");
		}
		if(!PlayerPrefs.HasKey("SelectedHero")) {
			PlayerPrefs.SetString("SelectedHero", "Hero_1");
		}
		if(!PlayerPrefs.HasKey("SelectedPlayInterface")) {
			PlayerPrefs.SetInt("SelectedPlayInterface", (int)InputInterface.AnchoredJoystickSlider);
		}
		// The key is guaranteed to exist by this point, since the line above writes it when
		// absent.
		selectedInputInterface = PlayerPrefs.GetInt("SelectedPlayInterface");
		
		// Create the shuffle bag using a randomly generated seed.
		if(!PlayerPrefs.HasKey("ShuffleSeed")) {
			// The integer Range excludes its upper bound, so the seed falls in 1-9998. It is saved
			// so that every later launch seeds the generator identically.
			seedShuffleBag = UnityEngine.Random.Range (1,9999);
			PlayerPrefs.SetInt("ShuffleSeed", seedShuffleBag);
		}
		else {
			seedShuffleBag = PlayerPrefs.GetInt("ShuffleSeed");
		}
		System.Random seededRandomNumberGenerator = new System.Random(seedShuffleBag);
		shuffleBag = new ShuffleBagCollection<string>(seededRandomNumberGenerator);
		// The bag holds exactly twelve names, matching the twelve Next calls made while filling
		// the store below.
		shuffleBag.Add("Rocket_2");
		shuffleBag.Add("Rocket_3");
		shuffleBag.Add("Rocket_4");
		shuffleBag.Add("Parachute_2");
		shuffleBag.Add("Parachute_3");
		shuffleBag.Add("Parachute_4");
		shuffleBag.Add("Spring_2");
		shuffleBag.Add("Spring_3");
		shuffleBag.Add("Spring_4");
		shuffleBag.Add("Wheel_2");
		shuffleBag.Add("Wheel_3");
		shuffleBag.Add("Wheel_4");
		
		if(!PlayerPrefs.HasKey("SelectedWorld")) {
			PlayerPrefs.SetInt("SelectedWorld", 1);
		}
		
		// Check if this is the first game run, and reset the data, if so.
		if(PlayerPrefs.HasKey("StatsCountPlays")) {
			PlayerPrefs.SetInt("StatsCountPlays", PlayerPrefs.GetInt("StatsCountPlays") + 1);
		}
		else {
			// Reset coin count.
			PlayerPrefs.SetInt("Coins", 0);
			// Reset level stars.
			for(int worldNum = 0; worldNum < 4; worldNum++) {
				for(int levelNum = 0; levelNum < 6; levelNum++) {
					for(int starNum = 0; starNum < 9; starNum++) {
						// This writes keys "Star1-1-1" through "Star4-6-9", which is 4×6×9 = 216
						// star keys, plus 24 "FinishCount" keys such as "FinishCount2-3".
						PlayerPrefs.SetInt("Star"+(worldNum+1)+"-"+(levelNum+1)+"-"+(starNum+1), 0);				
					}
					PlayerPrefs.SetInt("FinishCount"+(worldNum+1)+"-"+(levelNum+1), 0);				
				}
			}
			// Reset play count.
			PlayerPrefs.SetInt("StatsCountPlays", 1);
			// Reset equipment.
			PlayerPrefs.SetInt("Rocket_2", 0);
			// The Hero and Transport keys are reset here too, although only Rocket, Parachute,
			// Spring and Wheel names go into the shuffle bag.
			PlayerPrefs.SetInt("Rocket_3", 0);
			PlayerPrefs.SetInt("Rocket_4", 0);
			PlayerPrefs.SetInt("Parachute_2", 0);
			PlayerPrefs.SetInt("Parachute_3", 0);
			PlayerPrefs.SetInt("Parachute_4", 0);
			PlayerPrefs.SetInt("Spring_2", 0);
			PlayerPrefs.SetInt("Spring_3", 0);
			PlayerPrefs.SetInt("Spring_4", 0);
			PlayerPrefs.SetInt("Wheel_2", 0);
			PlayerPrefs.SetInt("Wheel_3", 0);
			PlayerPrefs.SetInt("Wheel_4", 0);
			PlayerPrefs.SetInt("Hero_2", 0);
			PlayerPrefs.SetInt("Hero_3", 0);
			PlayerPrefs.SetInt("Hero_4", 0);
			PlayerPrefs.SetInt("Transport_2", 0);
			PlayerPrefs.SetInt("Transport_3", 0);
			PlayerPrefs.SetInt("Transport_4", 0);
		}
		
		// Check the coins amount in range.
		if(PlayerPrefs.HasKey("Coins")) {
			// The coin total is clamped on every launch, not just the first. For example, a stored
			// 12000 becomes 9999 and -5 becomes 0.
			PlayerPrefs.SetInt("Coins", Mathf.Clamp(PlayerPrefs.GetInt("Coins"),0,9999));
		}

		// Instantiate equipment store.
		dictEquipmentStore = new Dictionary<string, EquipmentGUIValue>();
		// Card names are padded to two digits: slot 0 gives "CoinCard01", slot 8 gives
		// "CoinCard09", slot 9 gives "CoinCard10" and slot 11 gives "CoinCard12".
		for(int slotNum = 0; slotNum < 12; slotNum++) {
			string equipmentName = shuffleBag.Next();
			string cardName = "";
			if(slotNum < 9) {
				cardName = "CoinCard0"+(slotNum+1);
			}
			else {
				cardName = "CoinCard"+(slotNum+1);
			}
			bool unlocked;
			// An item counts as unlocked when its own preference key, named after the equipment,
			// holds a value above zero.
			if(PlayerPrefs.GetInt(equipmentName) > 0) {
				unlocked = true;
			}
			else {
				unlocked = false;
			}
			dictEquipmentStore.Add(cardName, new EquipmentGUIValue(equipmentName, unlocked));
		}
		
		// Initialise particle system.
		particlesLava = GameObject.Find("ParticleSystemLava").GetComponent<ParticleSystem>();
		// Both particle systems start stopped.
		particlesLava.Stop();
		particlesWater = GameObject.Find("ParticleSystemWater").GetComponent<ParticleSystem>();
		particlesWater.Stop();
		
		// Begin on game title.
		ChangeGameState(GameState.TitleScreen);
	}

	/// <summary>
	/// Shows the banked coins plus this round's coins as "banked + round" while the round has any;
	/// for example, 120 banked and 5 collected shows "120 + 5". Otherwise it shows the banked count
	/// alone.
	/// </summary>
	public void UpdatePlayingCoinsText() {
		
		if(score.countCoinsThisRound > 0) {
			textPlayingCoins.text = (PlayerPrefs.GetInt("Coins")+" + "+score.countCoinsThisRound).ToString();
		}
		else {
			textPlayingCoins.text = PlayerPrefs.GetInt("Coins").ToString();
		}
	}
	
	/// <summary>
	/// Does nothing for a null segment. GetComponentsInChildren without an argument skips inactive
	/// objects, so coins that are disabled at scan time are neither listed nor given callbacks.
	/// </summary>
	public void FindAndAddSegmentCoinsToList(GameObject segment) {
		
		if(segment == null) {
			return;
		}

		// Instantiate all coins to segment.
		Coin[] arrayComponent = segment.transform.GetComponentsInChildren<Coin>();
		foreach(Coin coin in arrayComponent) {
			listSegmentRootCoins.Add(coin.gameObject);
			coin.setOnPlayerGet(onGetItem);
			coin.setOnPlayerDrop(onDropItem);
			// Each coin gets its get and drop callbacks before its level-load handler runs.
			coin.doOnLevelLoad();
		}
	}
	
	/// <summary>
	/// Relies on the list filled during LoadLevel. Each entry must still carry a Coin component, or
	/// the location check below dereferences null.
	/// </summary>
	public void InstantiateSegmentCoinsUsingRootList() {
		
		// Instantiate those coins which belong to this segment.
		GameObject gameObject;
		Coin coin;
		for(int coinIndex = 0; coinIndex < listSegmentRootCoins.Count; coinIndex++) {
			gameObject = listSegmentRootCoins[coinIndex];
			coin = gameObject.GetComponent<Coin>();
			// Only coins whose location is world get their play handler; coins in any other
			// location are skipped.
			if(coin.GetLocation() == BaseItem.BaseItemLocation.world) {
				coin.doOnLevelPlay();
			}
		}
	}

	/// <summary>
	/// Throws KeyNotFoundException for an unknown key. The key is saved as the last loaded level
	/// before anything is built.
	/// </summary>
	public void LoadLevel(string key) {

		level.currentLevel = level.dictLevels[key];
		level.currentLevel.key = key;
		PlayerPrefs.SetString("LastLevelLoaded", key);

		// A level with a theme is generated from its seed.
		bool isGenerated = level.currentLevel.theme != LevelValue.LevelTheme.None;
		// Themed levels rebuild random tables and load prefabs from "Prefabs/Endless/" instead of
		// "Prefabs/Levels/".
		if(isGenerated) {
			level.BuildRandomTables();
		}

		// Remove the previous level.
		GameObject goRootSegments = GameObject.Find("RootSegments");
		if(goRootSegments != null) {
			// DestroyImmediate removes the old root at once. A deferred Destroy would leave two
			// objects named "RootSegments" in the scene until the end of the frame.
			DestroyImmediate(goRootSegments);
		}
		goRootSegments = new GameObject("RootSegments");

		// Place the segments end to end.
		listSegmentRootCoins.Clear();
		segmentInstances = new GameObject[level.currentLevel.segments.Length];
		Vector3 positionSegment = Vector3.zero;
		// Each segment is spawned at the previous segment's Endpoint position. For example, if the
		// first segment sits at the origin with its Endpoint at (50,0,0), the second is placed at
		// (50,0,0). A segment with no Endpoint makes the next one reuse its own position.
		for(int i = 0; i < segmentInstances.Length; i++) {
			GameObject goSegment = (GameObject)Instantiate(Resources.Load((isGenerated ? "Prefabs/Endless/" : "Prefabs/Levels/") + level.currentLevel.segments[i], typeof(GameObject)), positionSegment, Quaternion.identity);
			goSegment.transform.parent = goRootSegments.transform;
			GameObject goEndpoint = getChildGameObject(goSegment, "Endpoint");
			if(goEndpoint != null) {
				positionSegment = goEndpoint.transform.position;
			}
			if(isGenerated) {
				// Populating before the coin scan means anything these calls add under the segment
				// is also checked for coins.
				level.PopulateSegmentRandomly(goSegment);
				level.GridPopulateSegment(goSegment);
			}
			FindAndAddSegmentCoinsToList(goSegment);
			segmentInstances[i] = goSegment;
		}

		// Place the stars where this level has them.
		for(int i = 0; i < goStars.Length; i++) {
			if(level.currentLevel.starPositions != null && i < level.currentLevel.starPositions.Length) {
				goStars[i].transform.position = level.currentLevel.starPositions[i];
			}
			goStars[i].GetComponent<Star>().doOnLevelLoad();
		}

		// Locate the finish targets and the grand star.
		finishTargetsOff = new GameObject[5];
		finishTargetsOn = new GameObject[5];
		string[] finishTargetNames = { "Red", "White1", "Black1", "White2", "Black2" };
		Transform[] arrayLevelTransforms = goRootSegments.GetComponentsInChildren<Transform>(true);
		foreach(Transform trans in arrayLevelTransforms) {
			for(int i = 0; i < 5; i++) {
				if(trans.name == "TargetCollider_" + finishTargetNames[i] + "_Off") {
					finishTargetsOff[i] = trans.gameObject;
				}
				if(trans.name == "TargetCollider_" + finishTargetNames[i] + "_On") {
					finishTargetsOn[i] = trans.gameObject;
				}
			}
		}
		GrandStar[] arrayGrandStars = goRootSegments.GetComponentsInChildren<GrandStar>(true);
		// Resetting to null keeps the previous level's grand star from lingering. Only the first
		// GrandStar found is used.
		goGrandStar = null;
		if(arrayGrandStars.Length > 0) {
			goGrandStar = arrayGrandStars[0].gameObject;
			arrayGrandStars[0].doOnLevelLoad();
		}

		// The level's particles.
		if(particlesLevel != null) {
			Destroy(particlesLevel.gameObject);
		}
		GameObject goParticles = (GameObject)Instantiate(Resources.Load("Prefabs/Particles/" + level.currentLevel.particles, typeof(GameObject)));
		particlesLevel = goParticles.GetComponent<ParticleSystem>();

		// Nothing in this method sets this flag back to false.
		isLoadingComplete = true;
	}

	/// <summary>
	/// Uses the star group from GetStarGroupWorkingOn, promoted from 3 to 4 when the level's "-10"
	/// star key (for example "Star1-2-10") is above zero. Groups 0-2 show stars 0-2, 3-5 or 6-8.
	/// Group 3 shows no regular stars but enables the grand star, and group 4 hides everything.
	/// </summary>
	void ActivateAvailableStars() {

		score.starGroupOnPlay = GetStarGroupWorkingOn(level.currentLevel.key);
		if(score.starGroupOnPlay == 3 && PlayerPrefs.GetInt("Star" + level.currentLevel.key + "-10") > 0) {
			score.starGroupOnPlay = 4;
		}

		// Only the stars of the group being worked on are shown.
		for(int i = 0; i < goStars.Length; i++) {
			if(i / 3 == score.starGroupOnPlay) {
				Star star = goStars[i].GetComponent<Star>();
				star.setOnPlayerGet(onGetItem);
				star.doOnLevelPlay();
			}
			else {
				goStars[i].SetActive(false);
			}
		}
		if(goGrandStar != null) {
			if(score.starGroupOnPlay == 3) {
				GrandStar grandStar = goGrandStar.GetComponent<GrandStar>();
				grandStar.setOnPlayerGet(onGetItem);
				grandStar.doOnLevelPlay();
			}
			else {
				goGrandStar.SetActive(false);
			}
		}
	}

	/// <summary>
	/// The search walks the root and its active descendants depth-first. It skips the root itself,
	/// which GetComponentsInChildren includes, and returns the first name that contains the text,
	/// or null.
	/// </summary>
	public static GameObject getChildGameObject(GameObject fromGameObject, string withName) {

		Transform[] ts = fromGameObject.transform.GetComponentsInChildren<Transform>();
		foreach (Transform t in ts) {
			if(t.gameObject.name.Contains(withName) && !fromGameObject.Equals(t.gameObject)) {
				return t.gameObject;
			}
		}
		
		return null;
	}

	/// <summary>
	/// Does nothing except unload unused assets when the name isn't in the inventory. Parachute,
	/// rocket and spring names must already be keys in dictTransportEquipment, or the lookup
	/// throws.
	/// </summary>
	private void SelectEquipment(string name) {

		Equipment equipment;
		if(inventory.dictEquipment.TryGetValue(name, out equipment)) {

			switch(equipment.type) {

			case Equipment.EquipmentType.Parachute:

				inventory.selectedChute = equipment;
				goParachute = dictTransportEquipment[name];
				goParachute.SetActive(false);
				
				string key;
				// Removes sprite entries keyed as the name plus index 4, 3 and 2 plus "_", each
				// with On and Off.
				for(int keyIndex = 4; keyIndex > 1; keyIndex--) {
					key = name+keyIndex+"_";
					if(dictSprites.ContainsKey(key+"On")) {
						dictSprites[key+"On"] = null;
						dictSprites.Remove(key+"On");
					}
					
					if(dictSprites.ContainsKey(key+"Off")) {
						dictSprites[key+"Off"] = null;
						dictSprites.Remove(key+"Off");
					}
				}
				
				key = name+"_";
				// Dictionary.Add throws on an existing key. SetupVehicleAndPlayer empties
				// dictSprites before its calls here, so a repeat addition during the same setup
				// would throw.
				dictSprites.Add(key+"On", Resources.Load<Sprite>("GUI/Playing/"+key+"On"));
				dictSprites.Add(key+"Off", Resources.Load<Sprite>("GUI/Playing/"+key+"Off"));
				break;
				
			case Equipment.EquipmentType.Rocket:
				// The cleanup uses the previously selected rocket's charge count with the new
				// name. It is skipped when no rocket was selected before.
				if(inventory.selectedRocket != null) {
					for(int keyIndex = inventory.selectedRocket.countRocketCharges; keyIndex > 1; keyIndex--) {
						key = name+"_"+keyIndex+"x_";
						if(dictSprites.ContainsKey(key+"On")) {
							dictSprites[key+"On"] = null;
							dictSprites.Remove(key+"On");
						}
						
						if(dictSprites.ContainsKey(key+"Off")) {
							dictSprites[key+"Off"] = null;
							dictSprites.Remove(key+"Off");
						}
					}
				}
				
				inventory.selectedRocket = equipment;
				// Selecting a rocket refills the available rockets to its full charge count.
				inventory.countRocketsAvailable = equipment.countRocketCharges;
				
				// A rocket named "Rocket_2" with 3 charges loads "Rocket_2_3x_", "Rocket_2_2x_"
				// and "Rocket_2_1x_" On/Off sprites, six in all.
				for(int keyIndex = equipment.countRocketCharges; keyIndex > 0; keyIndex--) {
					key = name+"_"+keyIndex+"x_";
					dictSprites.Add(key+"On", Resources.Load<Sprite>("GUI/Playing/"+key+"On"));
					dictSprites.Add(key+"Off", Resources.Load<Sprite>("GUI/Playing/"+key+"Off"));
				}
				
				goRocket = dictTransportEquipment[name];
				goRocket.SetActive(false);
				break;
				
			case Equipment.EquipmentType.Spring:
				
				inventory.selectedSpring = equipment;
				goSpring = dictTransportEquipment[name];
				goSpring.SetActive(false);
				
				for(int keyIndex = 4; keyIndex > 1; keyIndex--) {
					key = name+keyIndex+"_";
					if(dictSprites.ContainsKey(key+"On")) {
						dictSprites[key+"On"] = null;
						dictSprites.Remove(key+"On");
					}
					
					if(dictSprites.ContainsKey(key+"Off")) {
						dictSprites[key+"Off"] = null;
						dictSprites.Remove(key+"Off");
					}
				}
				
				key = name+"_";
				dictSprites.Add(key+"On", Resources.Load<Sprite>("GUI/Playing/"+key+"On"));
				dictSprites.Add(key+"Off", Resources.Load<Sprite>("GUI/Playing/"+key+"Off"));

				// Only "Spring_4" also loads "Spring_4_Booster_On" and "Spring_4_Booster_Off".
				if(equipment.key == "Spring_4") {
					dictSprites.Add(key+"Booster_On", Resources.Load<Sprite>("GUI/Playing/"+key+"Booster_On"));
					dictSprites.Add(key+"Booster_Off", Resources.Load<Sprite>("GUI/Playing/"+key+"Booster_Off"));
				}
				break;
				
			case Equipment.EquipmentType.Wheels:
				
				inventory.selectedWheels = equipment;
				
				// The four wheel anchors are found by name inside goVehicle, so the vehicle must
				// be spawned before wheels are selected.
				goVehicleWheels[FRONT_LEFT] = getChildGameObject(goVehicle, "WheelFrontLeft");
				goVehicleWheels[FRONT_RIGHT] = getChildGameObject(goVehicle, "WheelFrontRight");
				goVehicleWheels[REAR_RIGHT] = getChildGameObject(goVehicle, "WheelRearRight");
				goVehicleWheels[REAR_LEFT] = getChildGameObject(goVehicle, "WheelRearLeft");
				// Left anchors move by -offset and right anchors by +offset on world x. For
				// example, with an offset of 0.2 a front-left anchor at x = -1 ends at -1.2.
				goVehicleWheels[FRONT_LEFT].transform.position += new Vector3(-equipment.wheelsAxleOffset, 0, 0);
				goVehicleWheels[REAR_LEFT].transform.position += new Vector3(-equipment.wheelsAxleOffset, 0, 0);
				goVehicleWheels[REAR_RIGHT].transform.position += new Vector3(equipment.wheelsAxleOffset, 0, 0);
				goVehicleWheels[FRONT_RIGHT].transform.position += new Vector3(equipment.wheelsAxleOffset, 0, 0);
				
				for(int k = 0; k < 4; k++) {
					
					GameObject goWheel = (GameObject)Instantiate(Resources.Load("Prefabs/Player/"+name));
					GameObject goWheelMesh = getChildGameObject(goWheel, "Mesh");
					goWheel.transform.parent = goVehicleWheels[k].transform;
					// Destroy is deferred to the end of the frame. The wheel copy under the
					// vehicle ends up without its own Rigidbody.
					Destroy(goWheel.GetComponent<Rigidbody>());
					
					goWheel.transform.localPosition = Vector3.zero;
					goWheel.transform.localRotation = Quaternion.identity;
					
					// After this loop the array holds the wheel meshes, not the anchors found
					// above.
					goVehicleWheels[k] = goWheelMesh;
					colliderWheels[k] = getChildGameObject(goWheel, "WheelCollider").GetComponent<WheelCollider>();
				}
				break;
			}
		}

		// Unload all the currently unused assets.
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// Passing false makes both bodies kinematic, stops their collision detection and disables all
	/// four wheel colliders. colliderWheels must already be filled by the wheel selection.
	/// </summary>
	private void ToggleVehicleAndPlayerPhysics(bool enabled) {

		goVehicle.rigidbody.isKinematic = !enabled;
		goCharacter.rigidbody.isKinematic = !enabled;
		goVehicle.rigidbody.detectCollisions = enabled;
		goCharacter.rigidbody.detectCollisions = enabled;
		colliderWheels[FRONT_LEFT].enabled = enabled;
		colliderWheels[FRONT_RIGHT].enabled = enabled;
		colliderWheels[REAR_RIGHT].enabled = enabled;
		colliderWheels[REAR_LEFT].enabled = enabled;
	}

	/// <summary>
	/// Destroy is deferred to the end of the frame. The fields keep pointing at the destroyed
	/// objects until they are reassigned.
	/// </summary>
	private void DestroyVehicleAndPlayer() {

		if(goVehicle != null) {
			Destroy(goVehicle);
		}

		if(goCharacter != null) {
			Destroy(goCharacter);
		}
		
		if(goRootEquipment != null) {		
			Destroy(goRootEquipment);
		}
	}

	/// <summary>
	/// Spawns a fresh vehicle and character each call. The lookup arrays are recreated first,
	/// because the wheel selection fills them.
	/// </summary>
	private void SetupVehicleAndPlayer() {

		// Create new part lookup tables.
		colliderWheels = new WheelCollider[4];
		goVehicleWheels = new GameObject[4];
		
		if(goVehicle != null) {
			DestroyImmediate(goVehicle);
		}
		if(goCharacter != null) {
			DestroyImmediate(goCharacter);
		}
		// Instantiate names the copy after the prefab plus "(Clone)", so the definition lookup
		// receives a name like "Transport_1(Clone)".
		goVehicle = (GameObject)Instantiate(Resources.Load("Prefabs/Player/"+PlayerPrefs.GetString("SelectedTransport")));
		defVehicle = VehicleDefinition.GetVehicleDefinition(goVehicle.name);

		// Character instantiation.
		string heroName = PlayerPrefs.GetString("SelectedHero");
		goCharacter = (GameObject)Instantiate(Resources.Load("Prefabs/Player/"+heroName));
		goCharacter.transform.parent = goVehicle.transform;
		goCharacter.transform.localPosition = Vector3.zero;
		
		// Hat Addition.
		SkinnedMeshRenderer goCharacterSkinnedMeshRenderer = goCharacter.GetComponent<SkinnedMeshRenderer>();
		if(PlayerPrefs.HasKey("SelectedHat")) {
			string SelectedHat = PlayerPrefs.GetString("SelectedHat");
			// No hat is added when the saved name is empty or contains "none". The hat is attached
			// to the character's first child whose name contains "Hat", using that bone's world
			// rotation.
			if(SelectedHat.Length > 0 && !SelectedHat.Contains("none")) {
				GameObject goCharacterHat = (GameObject)Instantiate(Resources.Load("Prefabs/Player/"+SelectedHat));
				GameObject goCharacterHatBone = getChildGameObject(goCharacter, "Hat");
				goCharacterHat.transform.parent = goCharacterHatBone.transform;
				goCharacterHat.transform.localPosition = Vector3.zero;
				goCharacterHat.transform.rotation = goCharacterHatBone.transform.rotation;
			}
		}
		
		if(goCharacterSkinnedMeshRenderer != null) {
			// Blend shape 0 is set to full weight only when the character root itself has a
			// SkinnedMeshRenderer.
			goCharacterSkinnedMeshRenderer.SetBlendShapeWeight(0, 100);
		}
		// Transform.Find looks only at the given path below the character, not the whole
		// hierarchy.
		Transform skeletonRootObject = goCharacter.transform.Find("Root");
		if(skeletonRootObject != null) {
			skeletonRootObject.gameObject.SetActive(false);
		}

		// Reset stack of equipment GameObjects, clean up any previous inventory.
		if(dictTransportEquipment != null) {
			dictTransportEquipment.Clear();
		}
		else {
			dictTransportEquipment = new Dictionary<string, GameObject>();
		}
		
		if(goRootEquipment != null) {
			Destroy(goRootEquipment);
		}
		goRootEquipment = new GameObject("Equipment");
		
		// Instantiate parts.
		GameObject goPart;
		string key;
		// Tutorial levels always use the "_1" parts whatever the saved choices are. Each part is
		// parented under the new "Equipment" root, left inactive and keyed by its prefab name for
		// SelectEquipment.
		if(level.currentLevel.objective == LevelValue.LevelObjective.Tutorial) {
			key = "Spring_1";
		}
		else {
			key = PlayerPrefs.GetString("SelectedSpring");
		}
		string springTemplateName = key;
		goPart = (GameObject)Instantiate(Resources.Load("Prefabs/Player/"+key));
		goPart.transform.parent = goRootEquipment.transform;
		goPart.SetActive(false);
		dictTransportEquipment[key] = goPart;
		
		if(level.currentLevel.objective == LevelValue.LevelObjective.Tutorial) {
			key = "Rocket_1";
		}
		else {
			key = PlayerPrefs.GetString("SelectedRocket");
		}
		string rocketTemplateName = key;
		goPart = (GameObject)Instantiate(Resources.Load("Prefabs/Player/"+key));
		goPart.transform.parent = goRootEquipment.transform;
		goPart.SetActive(false);
		dictTransportEquipment[key] = goPart;
		
		if(level.currentLevel.objective == LevelValue.LevelObjective.Tutorial) {
			key = "Parachute_1";
		}
		else {
			key = PlayerPrefs.GetString("SelectedParachute");
		}
		string chuteTemplateName = key;
		goPart = (GameObject)Instantiate(Resources.Load("Prefabs/Player/"+key));
		goPart.transform.parent = goRootEquipment.transform;
		goPart.SetActive(false);
		dictTransportEquipment[key] = goPart;
		
		// Vehicle particle system instantiation.
		particlesWheelDust = getChildGameObject(goVehicle, "ParticleSystemWheelDust").GetComponent<ParticleSystem>();
		particlesWheelDust.enableEmission = false;
		
		// Emptying the sprites first keeps the Add calls in SelectEquipment from hitting existing
		// keys.
		if(dictSprites != null) {
			dictSprites.Clear();
		}
		else {
			dictSprites = new Dictionary<string, Sprite>();
		}

		if(level.currentLevel.objective == LevelValue.LevelObjective.Tutorial) {
			key = "Wheel_1";
		}
		else {
			key = PlayerPrefs.GetString("SelectedWheels");
		}
		string wheelsTemplateName = key;
		
		// The order is chute, spring, rocket, then wheels. The rocket cleanup still sees the
		// previous rocket selection from an earlier setup. Wheels are spawned straight from
		// Resources, so they get no dictTransportEquipment entry.
		SelectEquipment(chuteTemplateName);
		SelectEquipment(springTemplateName);
		SelectEquipment(rocketTemplateName);
		SelectEquipment(wheelsTemplateName);

		// The vehicle is moved to the start marker in the first segment, and both tracked
		// positions take that same value. This needs segmentInstances from LoadLevel.
		positionAtFlightBeginning = positionLastAwardedPoints = goVehicle.transform.position = getChildGameObject(segmentInstances[0], "GameObjectPlayerStartPosition").transform.position;
		goVehicle.rigidbody.centerOfMass = defVehicle.centerOfMass;
		// A joint is added only when the spawned vehicle has no FixedJoint. Otherwise
		// jointVehicleToCharacter and stateCharacter aren't set here.
		if(goVehicle.GetComponent<FixedJoint>() == null) {
			jointVehicleToCharacter = goVehicle.AddComponent<FixedJoint>();
			jointVehicleToCharacter.breakForce = defVehicle.characterBreakForce;
			jointVehicleToCharacter.breakTorque = defVehicle.characterBreakTorque;
			jointVehicleToCharacter.connectedBody = goCharacter.rigidbody;
			stateCharacter = CharacterState.Attached;
		}
		lastVehicleFacing = goVehicle.transform.TransformDirection(Vector3.forward);
		goVehicle.SetActive(true);
		goCharacter.SetActive(true);
		// Setup ends with physics off, leaving both bodies kinematic and non-colliding.
		ToggleVehicleAndPlayerPhysics(false);
	}
	
	/// <summary>
	/// Unity calls this on enable; it does nothing here.
	/// </summary>
	void OnEnable() {
	}

}
