/*
 * Checks the random level builder and the shuffle bag. GenerateRandomLevel points a new Level at
 * its "Random" entry, sets the seed and builds the tables. The same seed must then give the same
 * segment list, from the grass start to the finish. A transition may appear only where
 * DetermineSegmentTransition, reached by reflection because it is not public, names one for its
 * two neighbours.
 */
using System.Collections.Generic;
using Xunit;

public class LevelTests
{
	static string[] GenerateRandomLevel(int seed)
	{
		Level level = new Level();
		level.currentLevel = level.dictLevels["Random"];
		level.currentLevel.seed = seed;
		level.BuildRandomTables();
		return level.currentLevel.segments;
	}

	[Fact]
	public void GeneratedLevelIsTheSameFromTheSameSeedAndRunsFromStartToFinish()
	{
		string[] segments = GenerateRandomLevel(230485);
		Assert.Equal(segments, GenerateRandomLevel(230485));
		Assert.NotEqual(segments, GenerateRandomLevel(7));
		Assert.Equal("Grass/Segment_Start_NoRamp", segments[0]);
		Assert.Equal("Grass/Segment_Finish", segments[segments.Length - 1]);

		// Each pair of segments that needs a transition has it between them, and each transition stands between its pair.
		System.Reflection.MethodInfo transitionOf = typeof(Level).GetMethod("DetermineSegmentTransition", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
		Level level = new Level();
		// Starts at 1 and stops before the last index because each check reads both neighbours of
		// i.
		for (int i = 1; i + 1 < segments.Length; i++) {
			if (segments[i].Contains("Transition"))
				Assert.Equal(segments[i], transitionOf.Invoke(level, new object[] { segments[i - 1], segments[i + 1] }));
			else if (!segments[i + 1].Contains("Transition"))
				Assert.Null(transitionOf.Invoke(level, new object[] { segments[i], segments[i + 1] }));
		}
	}

	[Fact]
	public void ShuffleBagDrawsEveryItemOnceBeforeRefilling()
	{
		ShuffleBagCollection<string> bag = new ShuffleBagCollection<string>(new System.Random(3));
		// Weight 2 puts "a" in the bag twice, so the first three draws with seed 3 are "a", "a"
		// and "b" in some order, and the fourth comes from a refilled bag.
		bag.Add("a", 2);
		bag.Add("b");
		List<string> drawn = new List<string> { bag.Next(), bag.Next(), bag.Next() };
		drawn.Sort();
		Assert.Equal(new[] { "a", "a", "b" }, drawn);
		Assert.Contains(bag.Next(), new[] { "a", "b" });
	}
}
