/*
 * Starts the game on fresh or prepared save folders and checks the title screen, the save file and
 * level loading. Each test calls Session.Start first, then reads game state and the static
 * PlayerPrefs that the run loaded.
 */
using System.IO;
using UnityEngine;
using Xunit;
using PlayerPrefs = LanvoTia.PlayerPrefs;

public class StartTests
{
	[Fact]
	public void FirstRunShowsTheTitleScreenWithAFreshSave()
	{
		Game game = Session.Start();
		Assert.Equal(Game.GameState.TitleScreen, game.stateGameCurrent);
		Assert.Contains("GUI: Titlescreen", Session.Do("show"));
		// A new folder counts as the first run, so the play count starts at 1.
		Assert.Equal(0, PlayerPrefs.GetInt("Coins"));
		Assert.Equal(1, PlayerPrefs.GetInt("StatsCountPlays"));
	}

	[Fact]
	public void DamagedSaveIsReportedOnTheTitleScreen()
	{
		string dir = Session.NewSaveFolder();
		// A header line followed by text that is not save data makes loading fail.
		File.WriteAllText(Path.Combine(dir, PlayerPrefs.fileName), "LanvoTiaPrefs1 aes\nnot a save");
		Session.Start(dir);
		Assert.Contains("Saved game was corrupt, had to recreate.", Session.Do("show"));
	}

	[Fact]
	public void SaveCarriesOverToTheNextRun()
	{
		string dir = Session.NewSaveFolder();
		Session.Start(dir);
		Session.Do("wait 5");
		// The key name must not appear as plain text in the written file.
		Assert.DoesNotContain("StatsCountPlays", File.ReadAllText(Path.Combine(dir, PlayerPrefs.fileName)));
		Session.Start(dir);
		// The second start reads the saved count and adds one.
		Assert.Equal(2, PlayerPrefs.GetInt("StatsCountPlays"));
		Assert.DoesNotContain("corrupt", Session.Do("show"));
	}

	[Fact]
	public void LoadingAStarsLevelPlacesItsStarsAndRemembersIt()
	{
		Game game = Session.Start();
		game.LoadLevel("1-1");
		Assert.Equal("1-1", game.level.currentLevel.key);
		Assert.Equal("1-1", PlayerPrefs.GetString("LastLevelLoaded"));
		// The stars level places nine stars at the positions listed for it.
		for (int i = 0; i < 9; i++) {
			Assert.Equal(game.level.dictLevels["1-1"].starPositions[i], game.goStars[i].transform.position);
		}
		Assert.Single(GameObject.Find("RootSegments").GetComponentsInChildren<FinishLine>());
		Assert.NotNull(game.goGrandStar);
	}
}
