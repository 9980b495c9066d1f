/*
 * Tests that metrics earn achievements, that unsaved progress is lost, that saved achievements are
 * reloaded, and that a save writes unlocks. Each test gets its own empty save folder.
 */
using Xunit;
using UnityEngine;
using PlayerPrefs = LanvoTia.PlayerPrefs;

/// <summary>
/// Tests in the SaveStore collection run one at a time under xUnit.
/// </summary>
[Collection("SaveStore")]
public class AchievementsTests {

	public AchievementsTests() {
		Application.persistentDataPath = Session.NewSaveFolder();
	}

	[Fact]
	public void MetricCrossingThresholdEarnsOnce() {
		Achievements a = new Achievements();
		for(int i = 0; i < 4; i++) {
			a.IncrementMetric("metricHitCow");
		}
		Assert.Empty(a.listEarnedAchievements);
		a.IncrementMetric("metricHitCow");
		a.IncrementMetric("metricHitCow");
		// Setting flips to 3 and then 4 crosses the threshold once; the list keeps the earning
		// order, so HITCOW comes first.
		a.SetMetric("metricFlipsInJump", 3);
		a.SetMetric("metricFlipsInJump", 4);
		Assert.Equal(new[] { Achievements.AchievementType.HITCOW, Achievements.AchievementType.FLIPSINJUMP }, a.listEarnedAchievements);
	}

	[Fact]
	public void UnsavedIsLostAndSavedIsListed() {
		Achievements a = new Achievements();
		a.IncrementMetric("metricNoRocket");
		Achievements b = new Achievements();
		b.LoadAchievementsAlreadyEarned();
		Assert.Empty(b.listAchievementForDisplay);
		// Earned on the first increment, since the metric a never saved did not reach b.
		b.IncrementMetric("metricNoRocket");
		Assert.Single(b.listEarnedAchievements);
		b.SaveAchievementsAndMetrics();
		Achievements c = new Achievements();
		c.LoadAchievementsAlreadyEarned();
		Assert.Equal(new[] { Achievements.AchievementType.NOROCKET }, c.listAchievementForDisplay);
		c.IncrementMetric("metricNoRocket");
		Assert.Empty(c.listEarnedAchievements);
		Assert.Equal("Pedal Power", Achievements.dictAchievements[c.listAchievementForDisplay[0]].display);
	}

	[Fact]
	public void SavingWorld2UnlocksHero2AndTransport2() {
		Achievements a = new Achievements();
		for(int i = 0; i < 18; i++) {
			a.IncrementMetric("metricTotalStars");
		}
		Assert.Contains(Achievements.AchievementType.WORLD2, a.listEarnedAchievements);
		// The unlock is written only when the achievements are saved.
		Assert.Equal(0, PlayerPrefs.GetInt("Hero_2"));
		a.SaveAchievementsAndMetrics();
		Assert.Equal(1, PlayerPrefs.GetInt("Hero_2"));
		Assert.Equal(1, PlayerPrefs.GetInt("Transport_2"));
		Assert.Equal(0, PlayerPrefs.GetInt("Hero_3"));
		Assert.True(Achievements.dictAchievements.Count <= 25);
	}
}
