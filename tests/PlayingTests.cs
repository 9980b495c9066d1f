/*
 * Plays levels through Session.Do and checks game state, score, PlayerPrefs and vehicle physics
 * afterwards. Play seeds optional prefs and opens level 1-1. Stop puts the vehicle at rest and
 * level, so Forward can measure z travel from a known start. Until polls in 0.1 s steps, and
 * Finish triggers the finish line and, when asked, the red target. Vehicle reads Scene.game on
 * each use, so it follows the vehicle of the current run.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using PlayerPrefs = LanvoTia.PlayerPrefs;

// Playing a level, as a player and the physics engine would, through the example.
public class PlayingTests
{
	// Title -> Play -> level slot 1 (1-1); the tour runs on until the camera follows the rider.
	static Game Play(params string[] prefs)
	{
		Game game = Session.Start();
		// Prefs come in name/value pairs. A value that parses as an int is stored with SetInt and
		// any other with SetString, and an unpaired last name is skipped by i + 1 < Length. For
		// example, Play("SelectedParachute", "Parachute_4", "Parachute_4", "1") stores the string
		// Parachute_4 and the int 1.
		for (int i = 0; i + 1 < prefs.Length; i += 2) {
			int n;
			if (int.TryParse(prefs[i + 1], out n)) PlayerPrefs.SetInt(prefs[i], n);
			else PlayerPrefs.SetString(prefs[i], prefs[i + 1]);
		}
		Session.Do("click GUI/Titlescreen/Canvas/ButtonPlay", "wait 2", "click GUI/LevelSelect/Canvas/ButtonLevelSlot1", "wait 14");
		Assert.Equal(Game.GameState.Playing, game.stateGameCurrent);
		return game;
	}

	static Rigidbody Vehicle { get { return Scene.game.goVehicle.GetComponent<Rigidbody>(); } }

	static void Stop()
	{
		// Zeroing both velocities and the rotation gives each measurement the same resting start
		// at identity rotation, so z travel means forward travel.
		Vehicle.velocity = Vector3.zero;
		Vehicle.angularVelocity = Vector3.zero;
		Scene.game.goVehicle.transform.rotation = Quaternion.identity;
	}

	// Runs the commands from standstill and says how far forward the vehicle went.
	static float Forward(params string[] commands)
	{
		Stop();
		float z = Scene.game.goVehicle.transform.position.z;
		Session.Do(commands);
		return Scene.game.goVehicle.transform.position.z - z;
	}

	// Runs frames until the condition holds (at most the given seconds); returns what was printed.
	static string Until(System.Func<bool> done, float seconds = 20f)
	{
		string o = "";
		// Runs at most seconds × 10 polls of 0.1 s (200 for the default 20 s) and stops early once
		// done holds; the assert after it fails the test if time ran out.
		for (int i = 0; i < seconds * 10 && !done(); i++) o += Session.Do("wait 0.1", "show");
		Assert.True(done());
		return o;
	}

	static string Finish(int waitBeforeTarget = -1)
	{
		string o = Session.Do("trigger Finish Hero_1");
		// The default -1 skips the target; 0 or more waits that many seconds after the finish and
		// then hits the red target.
		if (waitBeforeTarget >= 0) o += Session.Do("wait " + waitBeforeTarget, "trigger TargetCollider_Red_Off Hero_1");
		// Eight more seconds let the finish flow play out before the printout is taken.
		return o + Session.Do("wait 8", "show");
	}

	// ---- A stars level.

	[Fact]
	public void StarTourIsSkippedByAKeyWithABoost()
	{
		Game game = Session.Start();
		// After only 5 s the tour is still going: star group 0 means the first three stars are
		// active and the vehicle has not moved.
		Session.Do("click GUI/Titlescreen/Canvas/ButtonPlay", "wait 2", "click GUI/LevelSelect/Canvas/ButtonLevelSlot1", "wait 5");
		Assert.Contains("star group: 0", Session.Do("show"));
		Assert.True(Scene.game.goStars.Take(3).All(s => s.activeSelf) && !Scene.game.goStars.Skip(3).Any(s => s.activeSelf));
		Assert.Equal(0f, Vehicle.velocity.magnitude);
		// Space held for two frames ends the tour and pushes the vehicle above 1 along z.
		Session.Do("key space down", "frames 2", "key space up");
		Assert.True(Vehicle.velocity.z > 1f);
	}

	[Fact]
	public void StarsAndCoinsArePickedUpAndDistanceScores()
	{
		Game game = Play();
		string shown = Session.Do("goto GoldStar2", "wait 1", "goto Coin1", "wait 1", "show");
		// Collecting GoldStar2 marks only the middle of three stars, "-*-"; the coin shows as 0
		// banked plus 1 this round.
		Assert.Contains("stars this round: -*-", shown);
		Assert.Contains("coins this round: 1", shown);
		Assert.Contains("GUI/Playing/Canvas/TextCoins: 0 + 1", shown);
		Assert.True(game.score.points > 0);
		Assert.Contains("TextScore: " + game.score.points, Session.Do("show"));
	}

	[Fact]
	public void KeysGamepadAndPrecisionSlidersDriveForward()
	{
		Play();
		// Each input, held for a second from rest, must carry the vehicle past 5 units; the last
		// check shows it does not without input.
		Assert.True(Forward("key w down", "wait 1", "key w up") > 5f);
		Assert.True(Forward("pad RightTrigger 1", "wait 1", "pad RightTrigger 0") > 5f);
		// The two TheRowan sliders both at -1 drive forward until released.
		Assert.True(Forward("slider GUI/Playing/TheRowan/SliderLeft -1", "slider GUI/Playing/TheRowan/SliderRight -1", "wait 1",
			"release GUI/Playing/TheRowan/SliderLeft", "release GUI/Playing/TheRowan/SliderRight") > 5f);
		Assert.True(Forward("wait 1") < 5f);
	}

	// The ground turns the vehicle by the front wheels' steer angle, and rolling friction stops it;
	// the steering torque yaws it the same way as the wheels.
	[Fact]
	public void LeftAndRightSteerToOppositeSidesAndTheVehicleStopsWithoutThrottle()
	{
		Play();
		float[] yaw = new float[2];
		// Runs the same drive for each arrow key from rest and keeps the sideways x travel and the
		// yaw rate at the end of the 2 s.
		float[] sideways = new[] { "LeftArrow", "RightArrow" }.Select((key, i) => {
			Stop();
			float x = Scene.game.goVehicle.transform.position.x;
			Session.Do("key w down", "key " + key + " down", "wait 2");
			yaw[i] = Vehicle.angularVelocity.y;
			Session.Do("key " + key + " up", "key w up");
			return Scene.game.goVehicle.transform.position.x - x;
		}).ToArray();
		// Left must end more than 1 unit toward negative x and right more than 1 toward positive,
		// with yaw of matching sign.
		Assert.True(sideways[0] < -1f && sideways[1] > 1f);
		Assert.True(yaw[0] < 0f && yaw[1] > 0f, yaw[0] + " " + yaw[1]);
		// Fifteen seconds without throttle must end with speed exactly 0, not just small.
		Session.Do("wait 15");
		Assert.Equal(0f, Vehicle.velocity.magnitude);
	}

	[Fact]
	public void BasicStyleDrivesWithTheForwardButton()
	{
		// The style is read at start: chosen in one run, played in the next.
		string dir = Session.NewSaveFolder();
		Session.Start(dir);
		// The test uses value 1 for the Basic style, whose panel is TheMilo; Flush writes it so
		// the second Start in the same folder reads it.
		PlayerPrefs.SetInt("SelectedPlayInterface", 1);
		PlayerPrefs.Flush();
		Session.Start(dir);
		Session.Do("click GUI/Titlescreen/Canvas/ButtonPlay", "wait 2", "click GUI/LevelSelect/Canvas/ButtonLevelSlot1", "wait 14");
		// Held, ButtonForward drives past 5 units in a second; released, the vehicle stays under
		// 5.
		Assert.True(Forward("press GUI/Playing/TheMilo/ButtonForward", "wait 1") > 5f);
		Assert.True(Forward("release GUI/Playing/TheMilo/ButtonForward", "wait 1") < 5f);
		Stop();
		// Forward plus SliderLeft at -1 must yaw the vehicle toward negative y, the same sign as
		// the left arrow in the steering test.
		Session.Do("press GUI/Playing/TheMilo/ButtonForward", "slider GUI/Playing/TheMilo/SliderLeft -1", "wait 1");
		Assert.True(Vehicle.angularVelocity.y < -0.001f, "yaws left with the wheels: " + Vehicle.angularVelocity.y);
	}

	[Fact]
	public void SpringLiftsAndParachute4SlowsTimeWhileHeld()
	{
		Game game = Play("SelectedParachute", "Parachute_4", "Parachute_4", "1");
		Stop();
		// The spring gives upward speed within 0.2 s and counts one use.
		Session.Do("press GUI/Playing/Canvas/ButtonSpring", "wait 0.2");
		Assert.True(Vehicle.velocity.y > 0f);
		Assert.Equal(1, game.score.countUseSpring);
		// With the vehicle set airborne, holding the parachute drops the time scale to 0.3.
		Session.Do("grounded off", "wait 0.5", "press GUI/Playing/Canvas/ButtonParachute", "wait 0.2");
		Assert.Contains("time scale: 0.3", Session.Do("show"));
		// Steering under the parachute tilts the vehicle the same way from the keys and the stick.
		float[] tilt = new[] { "key d down", "pad LeftStickX 1" }.Select(steer => {
			Stop();
			// Each steer is undone by text replacement: "key d down" becomes "key d up" and "pad
			// LeftStickX 1" becomes "pad LeftStickX 0"; both must leave the nose pointing down
			// (forward.y below 0).
			Session.Do(steer, "wait 0.5", steer.Replace("down", "up").Replace(" 1", " 0"));
			return Scene.game.goVehicle.transform.forward.y;
		}).ToArray();
		Assert.True(tilt[0] < 0f && tilt[1] < 0f, tilt[0] + " " + tilt[1]);
		Session.Do("release GUI/Playing/Canvas/ButtonParachute", "wait 0.2");
		// Releasing the parachute puts the time scale at 1.34, not 1, and counts one use.
		Assert.Equal(1.34f, Time.timeScale);
		Assert.Equal(1, game.score.countUseParachute);
	}

	[Fact]
	public void RocketHasThreeChargesThenItsButtonGoes()
	{
		Game game = Play();
		// Three presses spend the three charges; after them the button is gone, and a fourth press
		// reports it not found or not active.
		for (int i = 0; i < 3; i++) Session.Do("press GUI/Playing/Canvas/ButtonRocket", "wait 3");
		Assert.Equal(3, game.score.countUseRocket);
		Assert.Contains("not found or not active", Program.Do("press GUI/Playing/Canvas/ButtonRocket"));
	}

	[Fact]
	public void Rocket4CostsTwoBankedCoinsAndNeedsThem()
	{
		// Starts with 3 banked coins. One Rocket_4 use takes 2, leaving 1, so the second press is
		// refused with "Need coins" and the use count stays 1.
		Game game = Play("SelectedRocket", "Rocket_4", "Rocket_4", "1", "Coins", "3");
		Session.Do("press GUI/Playing/Canvas/ButtonRocket", "wait 3");
		Assert.Equal(1, PlayerPrefs.GetInt("Coins"));
		Assert.Equal(1, game.score.countUseRocket);
		Assert.Contains("Need coins", Session.Do("press GUI/Playing/Canvas/ButtonRocket", "frames 1", "show"));
		Assert.Equal(1, game.score.countUseRocket);
	}

	// One flip is 230 degrees of turning in the air; each pays a coin and 1000 points on landing upright.
	[Fact]
	public void FlipsAreCountedOnLandingAndPaidInCoins()
	{
		Game game = Play();
		Stop();
		long points = game.score.points;
		Session.Do("grounded off", "frames 3");
		float step = Time.fixedDeltaTime;
		Vehicle.angularVelocity = new Vector3(Mathf.Deg2Rad * 500f / (30 * step), 0, 0);	// ~500 degrees over 30 fixed steps
		Session.Do("wait 0.75");
		Stop();
		string shown = Session.Do("grounded on", "frames 3", "show");
		// 500 degrees holds two whole flips of 230 (460) but not three (690). Landing upright
		// therefore counts 2 flips in one jump and pays 2 coins and at least 2 × 1000 points.
		Assert.Equal(2, game.score.countFlips);
		Assert.Equal(1, game.score.countJumps);
		Assert.Contains("coins this round: 2", shown);
		Assert.Contains("+2 Coins", shown);
		Assert.True(game.score.points >= points + 2000);
	}

	[Fact]
	public void TimeRunsOutAfterSixtySeconds()
	{
		Game game = Play();
		// 45 s of waiting, then up to 20 s of polling, must reach the time limit; the run ends as
		// a crash with "Times up!" and the crash is counted for 1-1.
		Session.Do("wait 45");
		Assert.Contains("Times up!", Until(() => game.stateGameCurrent == Game.GameState.Crashed));
		Assert.Equal(1, PlayerPrefs.GetInt("CountCrashes1-1"));
	}

	// ---- The finish.

	[Fact]
	public void FinishSavesStarsScoreTimeAndTheBullseyePays()
	{
		Game game = Play();
		// Collecting all three gold stars before the finish saves Star1-1-1 to 3 and leaves
		// Star1-1-4 at 0.
		Session.Do("goto GoldStar1", "wait 1", "goto GoldStar2", "wait 1", "goto GoldStar3", "wait 1");
		string shown = Session.Do("trigger Finish Hero_1", "wait 2", "show");
		Assert.Contains("state: FinishLine  interface: FinishLine", shown);
		Assert.Contains("TextItemTitle: <color=orange>Achievement</color>", shown);
		Session.Do("trigger TargetCollider_Red_Off Hero_1", "wait 2");
		// These checks read the printout taken before the target hit, so the star bank, best score
		// and level name are already shown at the finish line.
		Assert.Contains("ButtonStarBank/StarCount: 3", shown);
		Assert.Contains("BestScore: NEW Best Score!", shown);
		Assert.Contains("ButtonStarBank/LevelName: 1-1 Flatland", shown);
		Assert.Equal(new[] { 1, 1, 1, 0 }, new[] { 1, 2, 3, 4 }.Select(i => PlayerPrefs.GetInt("Star1-1-" + i)));
		// The saved best score equals the round's points and the saved time is over 30 s; the coin
		// count of 50 and the first lit target follow the red bullseye.
		Assert.Equal(game.score.points, (long)PlayerPrefs.GetFloat("BestScore1-1"));
		Assert.True(PlayerPrefs.GetFloat("BestTime1-1") > 30f);
		Assert.Equal(1, PlayerPrefs.GetInt("FinishCount1-1"));
		Assert.Equal(50, game.score.countCoinsThisRound);
		Assert.True(game.finishTargetsOn[0].activeSelf);
		Session.Do("click GUI/Finished/Canvas/ButtonHome", "wait 3");
		Assert.Equal(Game.GameState.TitleScreen, game.stateGameCurrent);
	}

	[Fact]
	public void FinishSavesTheStarGroupWorkedOn()
	{
		// Stars 1 to 3 already saved put the level on group 1, with star 0 of the first group
		// hidden.
		Game game = Play("Star1-1-1", "1", "Star1-1-2", "1", "Star1-1-3", "1");
		Assert.Equal(1, game.score.starGroupOnPlay);
		Assert.False(game.goStars[0].activeSelf);
		Session.Do("goto RedStar2", "wait 1");
		Finish();
		// RedStar2 in group 1 is star 3 × 1 + 2 = 5, so keys 1 to 3 stay set, 5 is added, and 4
		// and 6 stay 0.
		Assert.Equal(new[] { 1, 1, 1, 0, 1, 0 }, Enumerable.Range(1, 6).Select(i => PlayerPrefs.GetInt("Star1-1-" + i)));
	}

	// DEFECT (reported): the bullseye comes while the finish flow plays back; onGetItem looks up the
	// Finished interface (not shown yet) and throws, and the finish then saves group 3's "stars" over Star-10.
	[Fact]
	public void GrandStarIsWonByABullseyeOnTheLastTier()
	{
		// Range(1, 9) flattened into pairs gives 18 strings, saving stars 1 to 9, so the level
		// opens on group 3 with the grand star shown.
		string[] prefs = Enumerable.Range(1, 9).SelectMany(i => new[] { "Star1-1-" + i, "1" }).ToArray();
		Game game = Play(prefs);
		Assert.Equal(3, game.score.starGroupOnPlay);
		Assert.True(game.goGrandStar.activeSelf);
		// Waits 2 s after the finish, then hits the red target.
		Finish(2);
		Assert.Equal(1, PlayerPrefs.GetInt("Star1-1-10"));
		// A replay after the grand star moves to group 4.
		Session.Do("click GUI/Finished/Canvas/ButtonReplay", "wait 14");
		Assert.Equal(4, game.score.starGroupOnPlay);
	}

	[Fact]
	public void NextIsGatedByStarsThenLoadsTheNextLevel()
	{
		Game game = Play();
		// With no star taken, the Next button shows a gate of 1 and clicking it stays on the
		// finish line; one gold star on the replay removes the label, and Next loads 1-2.
		Assert.Contains("ButtonNextLevel/Text: 1", Finish());
		Session.Do("click GUI/Finished/Canvas/ButtonNextLevel", "wait 3");
		Assert.Equal(Game.GameState.FinishLine, game.stateGameCurrent);
		Session.Do("click GUI/Finished/Canvas/ButtonReplay", "wait 14", "goto GoldStar1", "wait 1");
		Assert.DoesNotContain("ButtonNextLevel/Text", Finish());
		Session.Do("click GUI/Finished/Canvas/ButtonNextLevel", "wait 14");
		Assert.Equal("1-2", game.level.currentLevel.key);
		Assert.Equal(Game.GameState.Playing, game.stateGameCurrent);
	}

	// ---- A crash.

	[Fact]
	public void CrashDropsTheRoundsCoinsAndIsCounted()
	{
		Game game = Play();
		Session.Do("goto Coin1", "wait 1", "goto Coin2", "wait 1");
		Assert.Equal(2, game.score.countCoinsThisRound);
		// Breaking the joint crashes the run: the 2 round coins are dropped, not banked, so Coins
		// stays 0, and one crash is counted for 1-1.
		string shown = Session.Do("break-joint", "wait 3", "show");
		Assert.Contains("state: Crashed  interface: Crashed", shown);
		Assert.Contains("2 Coins Dropped", shown);
		Assert.Equal(0, game.score.countCoinsThisRound);
		Assert.Equal(0, PlayerPrefs.GetInt("Coins"));
		Assert.Equal(1, PlayerPrefs.GetInt("CountCrashes1-1"));
		Session.Do("wait 3");
		// Three seconds on, every root coin of the segments is back in the world location.
		Assert.All(game.listSegmentRootCoins, c => Assert.Equal(BaseItem.BaseItemLocation.world, c.GetComponent<Coin>().GetLocation()));
		Session.Do("click GUI/Crashed/Canvas/ButtonReplay", "wait 3");
		Assert.Equal(Game.GameState.Playing, game.stateGameCurrent);
		// Crashed offers a replay, which resumes Playing, and a way back to level select.
		Session.Do("break-joint", "wait 3", "click GUI/Crashed/Canvas/ButtonLevelSelect", "wait 3");
		Assert.Equal(Game.GameState.LevelSelect, game.stateGameCurrent);
	}

	// Spring_3 turns the vehicle over; it comes down with its wheels off the ground.
	[Fact]
	public void Spring3JumpDownUpsideDownIsACrashOnceStoppedAndTheCrownFalls()
	{
		// Neither value parses as an int, so both go in with SetString.
		Game game = Play("SelectedSpring", "Spring_3", "SelectedHat", "Crown");
		// After 3 s airborne the run is still Playing. 5 s more makes it Crashed, and the crown
		// drops off with its own Rigidbody and no parent.
		Session.Do("press GUI/Playing/Canvas/ButtonSpring", "grounded off", "wait 3");
		Assert.Equal(Game.GameState.Playing, game.stateGameCurrent);
		Session.Do("wait 5");
		Assert.Equal(Game.GameState.Crashed, game.stateGameCurrent);
		GameObject crown = GameObject.Find("Crown(Clone)");
		Assert.NotNull(crown.GetComponent<Rigidbody>());
		Assert.Null(crown.transform.parent);
	}

	// ---- The tutorial.

	[Fact]
	public void TutorialStepsThroughSpringRocketAndParachuteToTheTitle()
	{
		Game game = Session.Start();
		// Help loads tutorial level 0-1, which by 14 s waits at step 4 with time slowed to 0.3.
		Session.Do("click GUI/Titlescreen/Canvas/ButtonHelp", "wait 14");
		Assert.Equal("0-1", game.level.currentLevel.key);
		Assert.Equal(4, game.level.currentLevel.indexTutorialStep);
		Assert.Contains("time scale: 0.3", Session.Do("show"));
		// Each lesson moves the step on by 4: spring 4 to 8, rocket with a jump 8 to 12, then the
		// parachute and a landing bring the praise text.
		Session.Do("press GUI/Playing/Canvas/ButtonSpring", "wait 6");
		Assert.Equal(8, game.level.currentLevel.indexTutorialStep);
		Session.Do("press GUI/Playing/Canvas/ButtonRocket", "wait 2", "grounded off", "wait 1");
		Assert.Equal(12, game.level.currentLevel.indexTutorialStep);
		Session.Do("press GUI/Playing/Canvas/ButtonParachute", "wait 0.5", "release GUI/Playing/Canvas/ButtonParachute", "grounded on", "wait 1");
		Assert.Contains("You learn quick!", Session.Do("show"));
		// Finishing the tutorial goes to the title after 11 s, at step 16.
		Session.Do("trigger Finish Hero_1", "wait 11");
		Assert.Equal(Game.GameState.TitleScreen, game.stateGameCurrent);
		Assert.Equal(16, game.level.currentLevel.indexTutorialStep);
	}

	[Fact]
	public void TutorialRetriesAfterACrashOrALandingWithoutTheParachute()
	{
		Game game = Session.Start();
		Session.Do("click GUI/Titlescreen/Canvas/ButtonHelp", "wait 8");
		float z = game.goVehicle.transform.position.z;
		// A crash in the tutorial does not end the run: it goes on from further back, rider
		// Attached.
		Session.Do("break-joint", "wait 4");
		Assert.Equal(Game.GameState.Playing, game.stateGameCurrent);
		Assert.True(game.goVehicle.transform.position.z < z);
		Assert.Equal(Game.CharacterState.Attached, game.stateCharacter);
		Until(() => game.level.currentLevel.indexTutorialStep == 4);
		Session.Do("press GUI/Playing/Canvas/ButtonSpring");
		Until(() => game.level.currentLevel.indexTutorialStep == 8);
		Session.Do("press GUI/Playing/Canvas/ButtonRocket", "wait 2", "grounded off", "wait 1");
		Assert.Equal(12, game.level.currentLevel.indexTutorialStep);
		Session.Do("grounded on", "frames 3");
		// Landing without the parachute sends the step back below 4 for a retry.
		Until(() => game.level.currentLevel.indexTutorialStep < 4);
	}

	[Fact]
	public void TutorialBackReachesTheTitleOnceTheRocketsAreSpent()
	{
		Game game = Session.Start();
		Session.Do("click GUI/Titlescreen/Canvas/ButtonHelp", "wait 14");
		// Three rocket uses spend the tutorial's charges and remove the button; Back then reaches
		// the title.
		for (int i = 0; i < 3; i++) Session.Do("press GUI/Playing/Canvas/ButtonRocket", "wait 2");
		Assert.Contains("not found or not active", Program.Do("press GUI/Playing/Canvas/ButtonRocket"));
		Session.Do("click GUI/Playing/Canvas/ButtonBack", "wait 3");
		Assert.Equal(Game.GameState.TitleScreen, game.stateGameCurrent);
	}

	// ---- The generated level.

	// Level.cs places the scenery where a ray cast down meets its segment's ground.
	[Fact]
	public void GeneratedLevelsSceneryLiesOnItsSegments()
	{
		Game game = Session.Start();
		Session.Do("click GUI/Titlescreen/Canvas/ButtonPlay", "wait 2", "click GUI/LevelSelect/Canvas/ButtonGenerateLevel", "wait 8");
		// Takes each segment's direct children whose name ends in "(Clone)", with their world
		// position, their segment-local position and whether the segment is a cave.
		var scenery = game.segmentInstances.SelectMany(segment => segment.transform.Cast<Transform>()
			.Where(t => t.name.EndsWith("(Clone)")).Select(t => new { t.position, local = segment.transform.InverseTransformPoint(t.position), cave = segment.name.Contains("Cave") })).ToList();
		Assert.True(scenery.Count > 100);
		Assert.DoesNotContain(scenery, s => s.position.sqrMagnitude == 0f);
		// Each item must sit inside the segment's local box (|x| at most 70, z from 0 to 300, y
		// below 2) and none at the world origin.
		Assert.All(scenery, s => Assert.True(Mathf.Abs(s.local.x) <= 70f && s.local.z >= 0f && s.local.z <= 300f && s.local.y < 2f, s.local.ToString()));
		Assert.DoesNotContain(scenery, s => !s.cave && s.local.y < -1f);	// only a cave has rocks sunk below its ground
	}

	[Fact]
	public void GeneratedLevelLoadsPlaysAndFinishes()
	{
		Game game = Session.Start();
		string shown = Session.Do("click GUI/Titlescreen/Canvas/ButtonPlay", "wait 2", "click GUI/LevelSelect/Canvas/ButtonGenerateLevel", "wait 8", "show");
		// The level is the Random one, with more than two segments and the finish last.
		Assert.Contains("state: Playing  interface: Playing  level: Random", shown);
		Assert.True(game.segmentInstances.Length > 2);
		Assert.EndsWith("Segment_Finish(Clone)", game.segmentInstances.Last().name);
		// Going to the finish and triggering it reaches the FinishLine state.
		Assert.Contains("FinishLine", Session.Do("goto Finish", "trigger Finish Hero_1", "wait 3", "show"));
	}

	// ---- Music.

	[Fact]
	public void MusicFollowsTheGameState()
	{
		Session.Start();
		// Each state has its own track and volume: title 0.35, level select 0.25 on the same
		// track, silence just after picking a level and after a crash, and SnailDrums at 0.10 in
		// play.
		Assert.Contains("music: Titlescreen 0.35", Session.Do("wait 3", "show"));
		Assert.Contains("music: Titlescreen 0.25", Session.Do("click GUI/Titlescreen/Canvas/ButtonPlay", "wait 4", "show"));
		Assert.Contains("music: (silence) 0.00", Session.Do("click GUI/LevelSelect/Canvas/ButtonLevelSlot1", "wait 2", "show"));
		Assert.Contains("music: SnailDrums 0.10", Session.Do("wait 12", "show"));
		Assert.Contains("music: (silence) 0.00", Session.Do("break-joint", "wait 5", "show"));
	}

	// ---- World scripts in a played level.

	[Fact]
	public void AnimalsPayCoinsOnAHitAndLavaThrowsTheVehicleUp()
	{
		Game game = Play();
		Stop();
		// Each collision is entered then exited; cow, fish and bird hits pay 5, 25 and 25 coins,
		// 55 in all.
		Session.Do("collide Cow Transport_1", "collide Cow Transport_1 exit", "collide Fish Hero_1", "collide Fish Hero_1 exit",
			"collide Bird WheelFrontLeft", "collide Bird WheelFrontLeft exit");
		Assert.Equal(5 + 25 + 25, game.score.countCoinsThisRound);
		// Lava throws the vehicle up faster than 10 within two frames.
		Session.Do("trigger Lava Hero_1", "frames 2");
		Assert.True(Vehicle.velocity.y > 10f);
		Vector3 bird = GameObject.Find("RootSegments/Flatland(Clone)/Bird").transform.position;
		// After the crash the pieces touch the foliage, and the bird must end up away from where
		// it was.
		Session.Do("break-joint", "wait 1", "collide Transport_1 Foliage", "collide Hero_1 Foliage", "collide Spine Foliage", "wait 1");
		Assert.NotEqual(bird, GameObject.Find("RootSegments/Flatland(Clone)/Bird").transform.position);
	}
}
