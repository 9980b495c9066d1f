/*
 * Keeps integer metrics and turns them into achievements once a metric reaches a threshold. A
 * metric is read from PlayerPrefs on its first use and then held in memory, except per-round ones,
 * which start at 0. SetMetric and IncrementMetric record a value and list every achievement on
 * that metric that it now reaches and that has no saved flag. SaveAchievementsAndMetrics writes
 * the persistent metrics and the listed achievements, then rebuilds the display list. Nothing is
 * written to PlayerPrefs until that call.
 */
using System;
using System.Collections.Generic;
using PlayerPrefs = LanvoTia.PlayerPrefs;

public class Achievements {

	public enum AchievementType {
		WORLD2, WORLD3, WORLD4, YELLOWSTARS, REDSTARS, PURPLESTARS, GRANDSTARS, COINS, FINISHES, BULLSEYES,
		ENTIRETARGET, JUMPS, FLIGHTDISTANCE, FLIPSINJUMP, HITLAVA, HITFISH, HITCOW, HITBIRD, NOROCKET, NOEQUIPMENT
	}

	public class AchievementValue {
		/// <summary>
		/// metric is the key in metrics and PlayerPrefs that SetMetric compares against; threshold
		/// is the smallest value that earns the achievement.
		/// </summary>
		public string display, description, iconpath, metric;
		public int threshold;

		public AchievementValue(string display, string description, string icon, string metric, int threshold) {
			this.display = display;
			this.description = description;
			// The icon name gets a fixed prefix, e.g. "World2" becomes "GUI/Statistics/A-World2".
			this.iconpath = "GUI/Statistics/A-" + icon;
			this.metric = metric;
			this.threshold = threshold;
		}
	}

	// WORLDn: stars picked up, at the star cost of world n's first level (Level.cs: 18, 54, 100).
	public static Dictionary<AchievementType, AchievementValue> dictAchievements = new Dictionary<AchievementType, AchievementValue> {
		{ AchievementType.WORLD2, new AchievementValue("World 2 Unlocked", "Collect 18 stars.", "World2", "metricTotalStars", 18) },
		{ AchievementType.WORLD3, new AchievementValue("World 3 Unlocked", "Collect 54 stars.", "World3", "metricTotalStars", 54) },
		{ AchievementType.WORLD4, new AchievementValue("World 4 Unlocked", "Collect 100 stars.", "World4", "metricTotalStars", 100) },
		{ AchievementType.YELLOWSTARS, new AchievementValue("Gold Digger", "Collect 25 gold stars.", "YellowStars", "metricTotalYellowStars", 25) },
		{ AchievementType.REDSTARS, new AchievementValue("Seeing Red", "Collect 25 red stars.", "RedStars", "metricTotalRedStars", 25) },
		{ AchievementType.PURPLESTARS, new AchievementValue("Purple Reign", "Collect 25 purple stars.", "PurpleStars", "metricTotalPurpleStars", 25) },
		{ AchievementType.GRANDSTARS, new AchievementValue("Grand Master", "Win 5 grand stars.", "GrandStars", "metricTotalGrandStars", 5) },
		{ AchievementType.COINS, new AchievementValue("Coin Collector", "Collect 1000 coins.", "Coins", "metricTotalCoins", 1000) },
		{ AchievementType.FINISHES, new AchievementValue("Finisher", "Cross the finish line 20 times.", "Finishes", "metricTotalFinishes", 20) },
		{ AchievementType.BULLSEYES, new AchievementValue("Sharpshooter", "Hit 10 bullseyes.", "Bullseyes", "metricTotalBullseyes", 10) },
		{ AchievementType.ENTIRETARGET, new AchievementValue("Full House", "Light up the entire target.", "EntireTarget", "metricTotalEntireTarget", 1) },
		{ AchievementType.JUMPS, new AchievementValue("Frequent Flyer", "Make 100 jumps.", "Jumps", "metricTotalJumps", 100) },
		{ AchievementType.FLIGHTDISTANCE, new AchievementValue("Long Haul", "Fly 100 metres in one jump.", "FlightDistance", "metricFlightDistance", 100) },
		{ AchievementType.FLIPSINJUMP, new AchievementValue("Triple Flip", "Make 3 flips in one jump.", "FlipsInJump", "metricFlipsInJump", 3) },
		{ AchievementType.HITLAVA, new AchievementValue("Hot Foot", "Bounce off lava 10 times.", "HitLava", "metricHitLava", 10) },
		{ AchievementType.HITFISH, new AchievementValue("Fish Slapper", "Hit 5 fish.", "HitFish", "metricHitFish", 5) },
		{ AchievementType.HITCOW, new AchievementValue("Cow Tipper", "Hit 5 cows.", "HitCow", "metricHitCow", 5) },
		{ AchievementType.HITBIRD, new AchievementValue("Bird Strike", "Hit 5 birds.", "HitBird", "metricHitBird", 5) },
		{ AchievementType.NOROCKET, new AchievementValue("Pedal Power", "Finish without the rocket.", "NoRocket", "metricNoRocket", 1) },
		{ AchievementType.NOEQUIPMENT, new AchievementValue("Purist", "Finish without any equipment.", "NoEquipment", "metricNoEquipment", 1) },
	};

	/// <summary>
	/// Achievements earned through SetMetric; SaveAchievementsAndMetrics writes a saved flag for
	/// each.
	/// </summary>
	public List<AchievementType> listEarnedAchievements = new List<AchievementType>();
	/// <summary>
	/// Rebuilt from the saved flags only, so an achievement shows here once it has been saved.
	/// </summary>
	public List<AchievementType> listAchievementForDisplay = new List<AchievementType>();
	/// <summary>
	/// The in-memory value of each metric used so far. Values here win over the save until they are
	/// written.
	/// </summary>
	Dictionary<string, int> metrics = new Dictionary<string, int>();

	// Metrics are saved under their own names; "...InRound" ones start at 0 each round and aren't saved.
	static bool IsPerRound(string name) { return name.EndsWith("InRound"); }

	static string EarnedKey(AchievementType type) { return "Achievement" + type; }

	int GetMetric(string name) {
		int value;
		if(!metrics.TryGetValue(name, out value)) {
			// Per-round metrics are never read from the save, so each round starts at 0.
			metrics[name] = value = IsPerRound(name) ? 0 : PlayerPrefs.GetInt(name);
		}
		return value;
	}

	public void IncrementMetric(string name) {
		// E.g. with 99 saved under metricTotalJumps, one call makes it 100 and lists JUMPS.
		SetMetric(name, GetMetric(name) + 1);
	}

	public void SetMetric(string name, int value) {
		metrics[name] = value;
		foreach(KeyValuePair<AchievementType, AchievementValue> a in dictAchievements) {
			// Several achievements can share one metric. Setting metricTotalStars to 60 lists
			// WORLD2 and WORLD3 together. The two last checks keep an achievement from being
			// listed twice or again after it is saved.
			if(a.Value.metric == name && value >= a.Value.threshold && !listEarnedAchievements.Contains(a.Key) && PlayerPrefs.GetInt(EarnedKey(a.Key)) == 0) {
				listEarnedAchievements.Add(a.Key);
			}
		}
	}

	public void SaveAchievementsAndMetrics() {
		foreach(KeyValuePair<string, int> m in metrics) {
			// Per-round metrics are only ever held in memory.
			if(!IsPerRound(m.Key)) {
				PlayerPrefs.SetInt(m.Key, m.Value);
			}
		}
		foreach(AchievementType type in listEarnedAchievements) {
			PlayerPrefs.SetInt(EarnedKey(type), 1);
			string name = type.ToString();
			if(name.StartsWith("WORLD")) {
				// "WORLD2" minus its first five letters is "2", so Hero_2 and Transport_2 are
				// flagged as unlocked.
				PlayerPrefs.SetInt("Hero_" + name.Substring(5), 1);
				PlayerPrefs.SetInt("Transport_" + name.Substring(5), 1);
			}
		}
		// Refreshes the display list so the flags just written show at once.
		LoadAchievementsAlreadyEarned();
	}

	public void LoadAchievementsAlreadyEarned() {
		listAchievementForDisplay.Clear();
		// Enum order decides display order, whatever order the achievements were earned in.
		foreach(AchievementType type in Enum.GetValues(typeof(AchievementType))) {
			if(PlayerPrefs.GetInt(EarnedKey(type)) > 0) {
				listAchievementForDisplay.Add(type);
			}
		}
	}
}
