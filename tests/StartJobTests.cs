using System.IO;
using UnityEngine;
using Xunit;
using PlayerPrefs = LanvoTia.PlayerPrefs;

public class StartJobTests
{
	[Fact]
	public void FirstRunShowsTheTitleScreenWithAFreshSave()
	{
		Game game = Jobs.Start();
		Assert.Equal(Game.GameState.TitleScreen, game.stateGameCurrent);
		Assert.Contains("GUI: Titlescreen", Jobs.Do("show"));
		Assert.Equal(0, PlayerPrefs.GetInt("Coins"));
		Assert.Equal(1, PlayerPrefs.GetInt("StatsCountPlays"));
	}

	[Fact]
	public void DamagedSaveIsReportedOnTheTitleScreen()
	{
		string dir = Jobs.NewSaveFolder();
		File.WriteAllText(Path.Combine(dir, PlayerPrefs.fileName), "LanvoTiaPrefs1 aes\nnot a save");
		Jobs.Start(dir);
		Assert.Contains("Saved game was corrupt, had to recreate.", Jobs.Do("show"));
	}

	[Fact]
	public void SaveCarriesOverToTheNextRun()
	{
		string dir = Jobs.NewSaveFolder();
		Jobs.Start(dir);
		Jobs.Do("wait 5");
		Assert.DoesNotContain("StatsCountPlays", File.ReadAllText(Path.Combine(dir, PlayerPrefs.fileName)));
		Jobs.Start(dir);
		Assert.Equal(2, PlayerPrefs.GetInt("StatsCountPlays"));
		Assert.DoesNotContain("corrupt", Jobs.Do("show"));
	}

	[Fact]
	public void LoadingAStarsLevelPlacesItsStarsAndRemembersIt()
	{
		Game game = Jobs.Start();
		game.LoadLevel("1-1");
		Assert.Equal("1-1", game.level.currentLevel.key);
		Assert.Equal("1-1", PlayerPrefs.GetString("LastLevelLoaded"));
		for (int i = 0; i < 9; i++) {
			Assert.Equal(game.level.dictLevels["1-1"].starPositions[i], game.goStars[i].transform.position);
		}
		Assert.Single(GameObject.Find("RootSegments").GetComponentsInChildren<FinishLine>());
		Assert.NotNull(game.goGrandStar);
	}
}
