/*
 * Holds the table of named levels and, for a themed random level, builds a seeded list of segment
 * prefab paths, then scatters trees, rocks and other props over segments once they exist in the
 * scene. The constructor only fills dictLevels. A caller then sets currentLevel and calls
 * BuildRandomTables, which seeds one System.Random from the level's seed, fills the shuffle bags
 * from the palettes, and writes the start, theme, transition and finish paths into
 * currentLevel.segments. PopulateSegmentRandomly and GridPopulateSegment use the generator and
 * bags that BuildRandomTables creates, so calling them earlier throws on null fields. Tree and
 * rock placement goes through IsPositionSafe, which records each accepted point in one list that
 * only BuildRandomTables resets.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Level
{
    /// <summary>
    /// Level entries keyed by strings such as "1-1" or "Random". Dictionary.Add throws
    /// ArgumentException on a repeated key, so each key can appear only once in the constructor.
    /// </summary>
    public Dictionary<string, LevelValue> dictLevels;
    /// <summary>
    /// Level that BuildRandomTables reads its seed, theme and segmentcount from, and whose segments
    /// array it overwrites. The caller must assign it before calling BuildRandomTables, or that
    /// method throws a NullReferenceException.
    /// </summary>
    public LevelValue currentLevel;

    /// <summary>
    /// Single generator created in BuildRandomTables and handed to every shuffle bag as well as
    /// used directly by the placement methods. With the same seed and the same order of calls, the
    /// draws repeat. Adding, removing or reordering any draw shifts every later one.
    /// </summary>
    private System.Random random;

    /// <summary>
    /// Bag of theme segment paths that BuildRandomTables draws from with Next to build the segment
    /// sequence. It is null until BuildRandomTables runs.
    /// </summary>
    public ShuffleBagCollection<string> shufflebagThemeSegments;
    /// <summary>
    /// Bag of tree prefab paths used by TryAddingTrees. It is filled only from sTreePalette.
    /// </summary>
    public ShuffleBagCollection<string> shufflebagTrees;
    /// <summary>
    /// Bag of rock prefab paths used by TryAddingRocks. Its weights favour the tall and wide rocks
    /// over the two jump rocks.
    /// </summary>
    private ShuffleBagCollection<string> shufflebagRocks;
    /// <summary>
    /// Mixed bag used only by GridPopulateSegment: trees, rocks, a fence, a long bush and a ramp,
    /// each added with its own weight.
    /// </summary>
    private ShuffleBagCollection<string> shufflebagDefault;

    /// <summary>
    /// World positions already claimed by TryAddingTrees and TryAddingRocks. Only BuildRandomTables
    /// resets it, so it keeps growing across every segment populated for the current level.
    /// </summary>
    private List<Vector3> listObsticlePositions;

    /// <summary>
    /// Segment prefab paths under "Prefabs/Endless/". The placement methods and BuildRandomTables
    /// pick entries by index (0, 1, 2, 3 and 5), so reordering this array changes which rules apply
    /// to which segment. Index 4 is not added to the theme bag in BuildRandomTables.
    /// </summary>
    public string[] sGrassSegmentPalette = new string[]{
        "Grass/Segment_GrassFlat",
        "Grass/Segment_GreenGrassFlatCreek",
        "Grass/Segment_RockSlope",
        "Grass/Segment_GrassFlatCave",
        "Grass/Segment_DirtSlopeDrop",
        "Grass/Segment_DirtSlope"
    };

    /// <summary>
    /// Paths of the transition segments. The same strings appear as the third element of rows in
    /// triplesGrassSegmentTransitionsTable, and that table is where the sequence builder actually
    /// gets them.
    /// </summary>
    public string[] sGrassTransitionPalette = new string[] {
        "Grass/Segment_Transition_GrassFlatToDirtSlope",
        "Grass/Segment_Transition_DirtSlopeToGrassFlat",
        "Grass/Segment_Transition_GreenGrassToRock",
        "Grass/Segment_Transition_RockToGreenGrass"
    };

    /// <summary>
    /// Four tree prefab paths. BuildRandomTables adds them by index 0 to 3 into both
    /// shufflebagTrees and shufflebagDefault.
    /// </summary>
    public string[] sTreePalette = new string[]{
        "Grass/TreeFir",
        "Grass/TreeOak",
        "Grass/TreeMaple",
        "Grass/TreePine"
    };

    /// <summary>
    /// Six rock prefab paths, added by index in BuildRandomTables. Paths containing "Jump" keep
    /// their prefab rotation in TryAddingRocks, while the others get a random yaw.
    /// </summary>
    public string[] sRockPalette = new string[] {
        "Grass/RockJumpDark",
        "Grass/RockJumpLight",
        "Grass/RockTallDark",
        "Grass/RockTallLight",
        "Grass/RockWideDark",
        "Grass/RockWideLight"
    };

    /// <summary>
    /// Rows of (current segment, next segment, transition segment). DetermineSegmentTransition
    /// returns the transition of the first row matching a pair. For example, GrassFlat followed by
    /// RockSlope inserts Segment_Transition_GreenGrassToRock between them. Cave and RockSlope use
    /// the same two transitions. A pair with no row, such as a segment followed by itself or
    /// RockSlope followed by GrassFlatCave, is joined with no transition.
    /// </summary>
    Triple<string, string, string>[] triplesGrassSegmentTransitionsTable = new Triple<string, string, string>[]
    {
        new Triple<string, string, string>("Grass/Segment_GrassFlat",
                                             "Grass/Segment_RockSlope",
                                             "Grass/Segment_Transition_GreenGrassToRock"),

        new Triple<string, string, string>("Grass/Segment_GreenGrassFlatCreek",
                                             "Grass/Segment_RockSlope",
                                             "Grass/Segment_Transition_GreenGrassToRock"),

        new Triple<string, string, string>("Grass/Segment_RockSlope",
                                             "Grass/Segment_GrassFlat",
                                             "Grass/Segment_Transition_RockToGreenGrass"),

        new Triple<string, string, string>("Grass/Segment_RockSlope",
                                             "Grass/Segment_GreenGrassFlatCreek",
                                             "Grass/Segment_Transition_RockToGreenGrass"),

        new Triple<string, string, string>("Grass/Segment_GrassFlat",
                                             "Grass/Segment_GrassFlatCave",
                                             "Grass/Segment_Transition_GreenGrassToRock"),

        new Triple<string, string, string>("Grass/Segment_GreenGrassFlatCreek",
                                             "Grass/Segment_GrassFlatCave",
                                             "Grass/Segment_Transition_GreenGrassToRock"),

        new Triple<string, string, string>("Grass/Segment_GrassFlatCave",
                                             "Grass/Segment_GrassFlat",
                                             "Grass/Segment_Transition_RockToGreenGrass"),

        new Triple<string, string, string>("Grass/Segment_GrassFlatCave",
                                             "Grass/Segment_GreenGrassFlatCreek",
                                             "Grass/Segment_Transition_RockToGreenGrass"),

        new Triple<string, string, string>("Grass/Segment_DirtSlope",
                                             "Grass/Segment_GrassFlat",
                                             "Grass/Segment_Transition_DirtSlopeToGrassFlat"),

        new Triple<string, string, string>("Grass/Segment_DirtSlope",
                                             "Grass/Segment_GreenGrassFlatCreek",
                                             "Grass/Segment_Transition_DirtSlopeToGrassFlat"),

        new Triple<string, string, string>("Grass/Segment_GrassFlat",
                                             "Grass/Segment_DirtSlope",
                                             "Grass/Segment_Transition_GrassFlatToDirtSlope"),

        new Triple<string, string, string>("Grass/Segment_GreenGrassFlatCreek",
                                             "Grass/Segment_DirtSlope",
                                             "Grass/Segment_Transition_GrassFlatToDirtSlope")
    };

    /// <summary>
    /// Only fills dictLevels. It does not create the generator, the bags or the obstacle list,
    /// which stay null until BuildRandomTables runs.
    /// </summary>
    public Level()
    {
        dictLevels = new Dictionary<string, LevelValue>();

        /****************************************** LEVEL INIT ******************************************/

        // ADD NEW LEVELS IN ORDER
        dictLevels.Add("0-1", new LevelValue("Baby Flats", "Titlescreen", "Skybox5", "Stars", "DirectionalLight_1",
                                                 new string[] { "Tutorial1" }));

        // Uses the overload that takes a LevelValue.LevelTheme and two integers instead of a
        // position array. BuildRandomTables reads theme, seed and segmentcount from whichever
        // entry becomes currentLevel.
        dictLevels.Add("Random", new LevelValue(string.Empty, "Titlescreen", "Skybox1", "Dandelions", "DirectionalLight_1", LevelValue.LevelTheme.Grass, 230485, 10));

        // Like every array-based entry in this table, it passes nine Vector3 values, here all at
        // the origin. Across the array-based entries the trailing integer never decreases from one
        // level to the next.
        dictLevels.Add("0-0", new LevelValue("Titlescreen", "Titlescreen", "Skybox1", "Flower1", "DirectionalLight_1",
                                                 new Vector3[]
                {
                    new Vector3(0, 0, 0),
                    new Vector3(0, 0, 0),
                    new Vector3(0, 0, 0),
                    new Vector3(0, 0, 0),
                    new Vector3(0, 0, 0),
                    new Vector3(0, 0, 0),
                    new Vector3(0, 0, 0),
                    new Vector3(0, 0, 0),
                    new Vector3(0, 0, 0),
                }, new[] { "DefaultGreenGrass" }, 0));

        // Each array-based entry passes a name, four strings, nine Vector3 values, a one-element
        // string array shaped like a "World/Level" path, and a trailing integer. The "0-1" entry
        // above uses another overload with only a string array.
        dictLevels.Add("1-1", new LevelValue("Flatland", "Titlescreen", "Skybox1", "Dandelions", "DirectionalLight_1",
                                                 new Vector3[]
                {
                    new Vector3(0, 28, 478.4f   ),
                    new Vector3(-3.20f, 2.69f, 738.01f  ),
                    new Vector3(0, 17.34f, 1047.3f  ),
                    new Vector3(52.32f, 18.36f, 769.31f ),
                    new Vector3(-10.62f, 22.38f, 998.74f    ),
                    new Vector3(-60.35f, 37.36f, 1154.03f   ),
                    new Vector3(31, 27.89f, 540.88f ),
                    new Vector3(19.9f, 30.05f, 722.28f  ),
                    new Vector3(0.12f, 27.58f, 1180.66f ),
                }, new[] { "World1/Flatland" }, 0));

        dictLevels.Add("1-2", new LevelValue("Lakeview", "Beach", "Skybox1", "Leaf1", "DirectionalLight_1",
                                                 new Vector3[]
                {
                    new Vector3(5.59f, 5.33f, 560.38f),
                    new Vector3(27.20f, -31.9f, 820.40f),
                    new Vector3(0, -93.6f, 1241.74f),
                    new Vector3(23.46f, 7.63f, 305.56f),
                    new Vector3(61.31f, -25.18f, 754.38f),
                    new Vector3(52.08f, -99.09f, 1106.95f),
                    new Vector3(-18.2f, -15.9f, 751.7f),
                    new Vector3(-63.89f, -74.62f, 996.8f),
                    new Vector3(21.48f, -69.45f, 1121.35f)
                }, new[] { "World1/Lakeview" }, 1));

        dictLevels.Add("1-3", new LevelValue("Frozen", "Titlescreen", "Skybox7", "Snow", "DirectionalLight_1",
                                                 new Vector3[]
                {
                    new Vector3(-2.77f, 2.13f, 511.66f),
                    new Vector3(0.9f, 31.7f, 886.40f),
                    new Vector3(9.52f, 49.14f, 1174.80f),
                    new Vector3(20.76f, 9.58f, 392.82f),
                    new Vector3(42.84f, 34.13f, 659.87f),
                    new Vector3(-1.94f, 28.94f, 989.79f),
                    new Vector3(66.31f, 39.58f, 285.57f),
                    new Vector3(56.76f, 34.67f, 957.9f),
                    new Vector3(-60.29f, 29.22f, 1255.07f)
                }, new[] { "World1/Frozen" }, 3));

        dictLevels.Add("1-4", new LevelValue("Monument", "Sonic", "Skybox5", "Stars", "DirectionalLight_1",
                                                 new Vector3[]
                {
                    new Vector3(57.7f, 2.5f, 405.7f),
                    new Vector3(20.6f, 32.1f, 669.6f),
                    new Vector3(0, -93.36f, 1317.81f),
                    new Vector3(-31.36f, 8.81f, 417.7f),
                    new Vector3(-25.18f, 11.04f, 921.16f),
                    new Vector3(16.05f, -50.62f, 1136.33f),
                    new Vector3(-56.47f, 33.49f, 560.69f),
                    new Vector3(25.5f, 27.2f, 1003.8f),
                    new Vector3(-22.81f, -99.71f, 1330.7f)
                }, new[] { "World1/Monument" }, 5));

        dictLevels.Add("1-5", new LevelValue("Waterway", "Beach", "Skybox6", "Flower1", "DirectionalLight_1",
                                                 new Vector3[]
                {
                    new Vector3(0, 28.34f, 581.50f),
                    new Vector3(46.78f, 1.86f, 1075.65f),
                    new Vector3(0, -86.66f, 1673.78f),
                    new Vector3(-44.38f, 26.58f, 744.40f),
                    new Vector3(-11.20f, 13.7f, 1070f),
                    new Vector3(-43.73f, -56.65f, 1507.95f),
                    new Vector3(45.78f, 3.11f, 769.64f),
                    new Vector3(16.07f, -12.42f, 1350.26f),
                    new Vector3(0, -67.17f, 1788.06f)
                }, new[] { "World1/Waterway" }, 7));

        dictLevels.Add("1-6", new LevelValue("Autumn", "Soul", "Skybox9", "LeafFall1", "DirectionalLight_1",
                                                 new Vector3[]
                {
                    new Vector3(21.53f, 12.96f, 242.91f),
                    new Vector3(5.11f, 9.79f, 933.55f),
                    new Vector3(4.63f, 17.51f, 1432.76f),
                    new Vector3(29.7f, 40.2f, 494.1f),
                    new Vector3(-35.5f, 20.1f, 1099.9f),
                    new Vector3(4.6f, 33.56f, 1606.50f),
                    new Vector3(-41.36f, 53.24f, 721.57f),
                    new Vector3(58.72f, 34.49f, 1231.06f),
                    new Vector3(4.54f, 48.12f, 1721.55f)
                }, new[] { "World1/Autumn" }, 9));

        // From here the entries move to paths beginning "World2/", and the trailing integer keeps
        // rising (18 here, up to 36 at "2-6").
        dictLevels.Add("2-1", new LevelValue("Desert", "Goal", "Skybox6", "Ash", "DirectionalLight_1",
                                                 new Vector3[]
                {
                    new Vector3(-6.87f, 30.3f, 502.17f),
                    new Vector3(0, 1.73f, 967.95f),
                    new Vector3(-45.7f, -112.22f, 2080.60f),
                    new Vector3(-61.04f, -16.99f, 889.28f),
                    new Vector3(40.3f, -122.28f, 1669.50f),
                    new Vector3(-29.25f, -114.23f, 1877.55f),
                    new Vector3(-26.9f, -8.1f, 808.6f),
                    new Vector3(0, -63.6f, 1571.6f),
                    new Vector3(38.50f, -119.22f, 2150.03f)
                }, new[] { "World2/Desert" }, 18));

        dictLevels.Add("2-2", new LevelValue("Jump", "Wipeout", "Skybox7", "Dandelions", "DirectionalLight_1",
                                                 new Vector3[]
                {
                    new Vector3(-6.82f, -60.3f, 537.90f),
                    new Vector3(-59.40f, -89f, 1060.22f),
                    new Vector3(-54.10f, -163.5f, 1525.90f),
                    new Vector3(35.56f, 1.20f, 456.89f),
                    new Vector3(65.02f, -45.65f, 1050.73f),
                    new Vector3(61.69f, -99.1f, 1642.60f),
                    new Vector3(-46.30f, -44.2f, 680.20f),
                    new Vector3(5.4f, -154.13f, 1254.2f),
                    new Vector3(5.70f, -79.1f, 1489.6f)
                }, new[] { "World2/Jump" }, 20));

        dictLevels.Add("2-3", new LevelValue("Platform", "Beach", "Skybox3", "Leaf1", "DirectionalLight_1",
                                                 new Vector3[]
                {
                    new Vector3(0, -35.85f, 498.51f),
                    new Vector3(0, -43.27f, 893.70f),
                    new Vector3(0, -34.5f, 1252.7f),
                    new Vector3(49.03f, -43.48f, 608.66f),
                    new Vector3(24.9f, -42.55f, 782.93f),
                    new Vector3(61.12f, -35.03f, 1477.30f),
                    new Vector3(-32.2f, -24.92f, 1500.00f),
                    new Vector3(24.52f, -28.07f, 1527.59f),
                    new Vector3(-.39f, -18.69f, 1606.23f)
                }, new[] { "World2/Platform" }, 23));

        dictLevels.Add("2-4", new LevelValue("Outfield", "Sonic", "Skybox4", "Flower1", "DirectionalLight_1",
                                                 new Vector3[]
                {
                    new Vector3(0, 21.84f, 484.59f),
                    new Vector3(7.01f, -7.51f, 1123.01f),
                    new Vector3(-32.56f, -45.39f, 1522.47f),
                    new Vector3(39.69f, 10.38f, 733.02f),
                    new Vector3(-42.22f, -43.19f, 1303.68f),
                    new Vector3(-31.3f, -49.1f, 1842.30f),
                    new Vector3(-31.97f, 7.35f, 703.53f),
                    new Vector3(43.8f, -40.6f, 1554.2f),
                    new Vector3(5.03f, -35.16f, 1859.06f)
                }, new[] { "World2/Outfield" }, 26));

        dictLevels.Add("2-5", new LevelValue("Mountain", "Titlescreen", "Skybox1", "Dandelions", "DirectionalLight_1",
                                                 new Vector3[]
                {
                    new Vector3(-5.19f, -33.55f, 594.79f),
                    new Vector3(55.22f, -288.52f, 1260.50f),
                    new Vector3(0, -406.48f, 1973.26f),
                    new Vector3(46, -63.4f, 670.1f),
                    new Vector3(-15.3f, -244.45f, 1312.77f),
                    new Vector3(51.4f, -274.79f, 1548.3f),
                    new Vector3(-7.2f, -44.5f, 653.4f),
                    new Vector3(0, -256.1f, 1646.1f),
                    new Vector3(-43.28f, -287.25f, 1556.96f)
                }, new[] { "World2/Mountain" }, 30));

        dictLevels.Add("2-6", new LevelValue("Lava", "Soul", "Skybox8", "Ash", "DirectionalLight_1",
                                                 new Vector3[]
                {
                    new Vector3(0, 20.20f, 744.59f),
                    new Vector3(11.89f, 5.37f, 1046.26f),
                    new Vector3(0, 2.49f, 1599),
                    new Vector3(36.88f, 9.10f, 239.60f),
                    new Vector3(62.71f, 62.98f, 708.87f),
                    new Vector3(67.07f, 1.10f, 1110.64f),
                    new Vector3(-39.0f, 49.95f, 796.45f),
                    new Vector3(-57.31f, 12.78f, 1165),
                    new Vector3(0, 20.99f, 1506)
                }, new[] { "World2/Lava" }, 36));

        // From here the entries move to the "World3/" paths, with the trailing integer running
        // from 54 to 72.
        dictLevels.Add("3-1", new LevelValue("Higher", "Titlescreen", "Skybox9", "Leaf1", "DirectionalLight_1",
                                                 new Vector3[]
                {
                    new Vector3(34.2f, -48.65f, 661.3f),
                    new Vector3(35.3f, -52, 1055.3f),
                    new Vector3(51.54f, 31.13f, 1908.07f),
                    new Vector3(-25.36f, -25.67f, 855.09f),
                    new Vector3(-36.56f, -68.89f, 1188.5f),
                    new Vector3(-55.70f, 25.89f, 1923.40f),
                    new Vector3(-.11f, -63.22f, 1274.28f),
                    new Vector3(0.1f, 6.20f, 1583.9f),
                    new Vector3(-13.57f, 80.37f, 2078.9f)
                }, new[] { "World3/Higher" }, 54));

        dictLevels.Add("3-2", new LevelValue("Glacier", "Sonic", "Skybox6", "Snow", "DirectionalLight_1",
                                                 new Vector3[]
                {
                    new Vector3(7.5f, 24.6f, 441.9f),
                    new Vector3(2.29f, -49.89f, 1028.35f),
                    new Vector3(-10.14f, -42.68f, 1477.3f),
                    new Vector3(-8.8f, -12.6f, 605.2f),
                    new Vector3(41.73f, -36.58f, 791.74f),
                    new Vector3(28.59f, -15.03f, 1694.6f),
                    new Vector3(-41.42f, -41.66f, 992.17f),
                    new Vector3(61.40f, -13.81f, 1940.74f),
                    new Vector3(-60.35f, -41.86f, 2018.17f)
                }, new[] { "World3/Glacier" }, 57));

        dictLevels.Add("3-3", new LevelValue("Drop", "Titlescreen", "Skybox1", "Leaf1", "DirectionalLight_1",
                                                 new Vector3[]
                {
                    new Vector3(0.36f, -29.40f, 685.2f),
                    new Vector3(3.1f, -204.7f, 960.9f),
                    new Vector3(-4.8f, -278.42f, 1474.7f),
                    new Vector3(53, -190.2f, 1222.3f),
                    new Vector3(6.5f, -280.2f, 1751.1f),
                    new Vector3(-43.10f, -377.82f, 2071.87f),
                    new Vector3(41.3f, -111.07f, 814.76f),
                    new Vector3(-57.07f, -243.54f, 1379.54f),
                    new Vector3(34.8f, -375.50f, 2023.8f)
                }, new[] { "world3/Drop" }, 59));

        dictLevels.Add("3-4", new LevelValue("Harvest", "Beach", "Skybox5", "LeafFall1", "DirectionalLight_1",
                                                 new Vector3[]
                {
                    new Vector3(0, -13.79f, 729.49f),
                    new Vector3(21.6f, -163.27f, 1556.4f),
                    new Vector3(55.13f, -215.65f, 2205.02f),
                    new Vector3(-40.4f, -16.22f, 782),
                    new Vector3(-38.60f, -165.86f, 1653.5f),
                    new Vector3(-6.6f, -167.31f, 1929.2f),
                    new Vector3(54.93f, -15.02f, 946.09f),
                    new Vector3(54.9f, -22.45f, 1335.22f),
                    new Vector3(-55.55f, -224.89f, 2258.4f)
                }, new[] { "World3/Harvest" }, 63));

        dictLevels.Add("3-5", new LevelValue("Canyon", "Wipeout", "Skybox4", "Ash", "DirectionalLight_1",
                                                 new Vector3[]
                {
                    new Vector3(45.31f, 4.75f, 635.2f),
                    new Vector3(54.40f, -45.45f, 914f),
                    new Vector3(40.43f, -174.07f, 1416.8f),
                    new Vector3(-30.67f, -31.69f, 808.40f),
                    new Vector3(-42.2f, -55.04f, 1144.18f),
                    new Vector3(-46.21f, -167.25f, 1445.23f),
                    new Vector3(7.04f, 38.25f, 974.90f),
                    new Vector3(10.53f, -172.76f, 1521.63f),
                    new Vector3(-40.51f, -232.1f, 1990.09f)
                }, new[] { "World3/Canyon" }, 67));

        dictLevels.Add("3-6", new LevelValue("Grove", "Goal", "Skybox1", "Leaf1", "DirectionalLight_1",
                                                 new Vector3[]
                {
                    new Vector3(25.61f, -67.36f, 573.06f),
                    new Vector3(0, -126.73f, 1062.52f),
                    new Vector3(10.4f, -212.53f, 1625.3f),
                    new Vector3(-40.09f, -67.58f, 572.78f),
                    new Vector3(-40.54f, -137.83f, 976.47f),
                    new Vector3(-69.06f, -170.27f, 1650.98f),
                    new Vector3(23.30f, -34.90f, 405.8f),
                    new Vector3(40.7f, -137.91f, 970.4f),
                    new Vector3(63.79f, -169.59f, 1649.54f)
                }, new[] { "World3/Grove" }, 72));

        // From here the entries move to the "World4/" paths, with the trailing integer running
        // from 100 to 150.
        dictLevels.Add("4-1", new LevelValue("Riverbed", "Titlescreen", "Skybox4", "Dandelions", "DirectionalLight_1",
                                                 new Vector3[]
                {
                    new Vector3(41.34f, 18.47f, 546.31f),
                    new Vector3(48.57f, -24.47f, 962.97f),
                    new Vector3(18.8f, -83.7f, 1620.65f),
                    new Vector3(-22.0f, 44.10f, 819.20f),
                    new Vector3(13.52f, -64.85f, 1236.47f),
                    new Vector3(-34.06f, -99.64f, 1663.81f),
                    new Vector3(-1.9f, -63.80f, 898.10f),
                    new Vector3(3.00f, -72.5f, 1420.6f),
                    new Vector3(9.4f, -134.7f, 1781.50f)
                }, new[] { "World4/Riverbed" }, 100));

        dictLevels.Add("4-2", new LevelValue("Solstice", "Sonic", "Skybox5", "Stars", "DirectionalLight_1",
                                                 new Vector3[]
                {
                    new Vector3(21.8f, -18.99f, 432.7f),
                    new Vector3(11.15f, -33.53f, 924.7f),
                    new Vector3(23.57f, -146.72f, 1471.94f),
                    new Vector3(-55.7f, -9.9f, 446.8f),
                    new Vector3(-53.84f, -31.59f, 694.20f),
                    new Vector3(-28.43f, -142.81f, 1408.84f),
                    new Vector3(57.08f, -31.94f, 590.0f),
                    new Vector3(41.0f, -103.1f, 1345.2f),
                    new Vector3(5.35f, -167.59f, 1708.6f)
                }, new[] { "World4/Solstice" }, 106));

        dictLevels.Add("4-3", new LevelValue("Volcano", "Soul", "Skybox8", "Ash", "DirectionalLight_1",
                                                 new Vector3[]
                {
                    new Vector3(55.4f, 4.4f, 707.0f),
                    new Vector3(21.10f, -75.83f, 1097.2f),
                    new Vector3(15.1f, -88.8f, 1691.2f),
                    new Vector3(-57.9f, 11.63f, 715.59f),
                    new Vector3(-38.2f, -72.0f, 1202.6f),
                    new Vector3(-16.04f, -153.05f, 2067.88f),
                    new Vector3(10.2f, 16.0f, 785.5f),
                    new Vector3(0, -69.90f, 1403.1f),
                    new Vector3(10.50f, -139.2f, 1964.7f)
                }, new[] { "World4/Volcano" }, 112));

        dictLevels.Add("4-4", new LevelValue("Sherbert", "Wipeout", "Skybox3", "Snow", "DirectionalLight_1",
                                                 new Vector3[]
                {
                    new Vector3(-30.02f, 27.56f, 566.54f),
                    new Vector3(24.97f, -105.16f, 1385.51f),
                    new Vector3(15.31f, -171.18f, 2163.40f),
                    new Vector3(48.5f, -43.0f, 871.0f),
                    new Vector3(57.2f, -95.8f, 1330.5f),
                    new Vector3(27.36f, -177.16f, 2040.06f),
                    new Vector3(-05.86f, -47.43f, 1119.11f),
                    new Vector3(-01.42f, -158.48f, 1634.01f),
                    new Vector3(-19.3f, -175.1f, 2204.4f)
                }, new[] { "World4/Sherbert" }, 120));

        dictLevels.Add("4-5", new LevelValue("Farm", "Goal", "Skybox1", "Flower1", "DirectionalLight_1",
                                                 new Vector3[]
                {
                    new Vector3(45.2f, 43.9f, 680.7f),
                    new Vector3(53.05f, -02.31f, 1350.66f),
                    new Vector3(53.1f, -64.79f, 1632.6f),
                    new Vector3(-45.30f, 27.71f, 659.50f),
                    new Vector3(-35.5f, 36.39f, 915.87f),
                    new Vector3(-20.87f, -26.04f, 1371.68f),
                    new Vector3(-36.1f, 45.0f, 1116.1f),
                    new Vector3(-20.36f, -63.31f, 1561.21f),
                    new Vector3(-65.2f, -108.16f, 1823.80f)
                }, new[] { "World4/Farm" }, 130));

        dictLevels.Add("4-6", new LevelValue("Clouds", "Beach", "Skybox9", "Dandelions", "DirectionalLight_1",
                                                 new Vector3[]
                {
                    new Vector3(2.02f, -32.59f, 504.96f),
                    new Vector3(-1.77f, -59.39f, 1152.04f),
                    new Vector3(0, -137.89f, 1775.50f),
                    new Vector3(55.20f, -58.8f, 822.90f),
                    new Vector3(74.47f, -35.42f, 1141.01f),
                    new Vector3(60.12f, -98.43f, 1933.57f),
                    new Vector3(-36.27f, -57.67f, 479.19f),
                    new Vector3(-56.31f, -96.39f, 1106.31f),
                    new Vector3(-66.95f, -122.84f, 1884.80f)
                }, new[] { "World4/Clouds" }, 150));
    }

    /// <summary>
    /// Trees are placed before rocks. Both go through IsPositionSafe, so points the trees take are
    /// refused to the rocks. Swapping the two calls changes which props win shared lattice points
    /// and also changes every later draw from the shared generator. BuildRandomTables must have run
    /// first.
    /// </summary>
    public void PopulateSegmentRandomly(GameObject objSegment)
    {
        TryAddingTrees(objSegment);
        TryAddingRocks(objSegment);
    }

    /// <summary>
    /// Covers a segment with a grid of 25-unit cells and, in each cell, may drop one prop from
    /// shufflebagDefault onto the segment's own collider. It does not use IsPositionSafe or
    /// listObsticlePositions, so its props can overlap those placed by PopulateSegmentRandomly.
    /// </summary>
    public void GridPopulateSegment(GameObject objSegment)
    {
        int intColumnIndex = 0;
        int intRowIndex = 0;

        // Cell size used for both the row spacing along z and the column spacing along x.
        float segmentWidth = 25f;

        int intWidth = 0;
        int intLength = 0;

        string tree;
        Vector3 position;

        float scale = 0;
        // Each placed prop's prefab scale is multiplied by a uniform value from 0.4 up to 1.6.
        float scaleMin = 0.4f;
        float scaleMax = 1.6f;

        // Any segment whose full name contains "Transition" gets no grid props.
        if (objSegment.name.Contains("Transition"))
        {
            return;
        }

        // If no Endpoint child comes back, intLength stays 0 and the row loop places nothing.
        GameObject endPointObject = Game.getChildGameObject(objSegment, "Endpoint");

        if (endPointObject != null)
        {
            // The cast truncates. An Endpoint at local z 287.5 gives 11.5, so 11 rows. A zero or
            // negative z gives no rows.
            intLength = (int)((endPointObject.transform.localPosition.z) / segmentWidth);
        }

        // 140 / 25 = 5.6 truncates to 5 columns. Their x offsets, computed below as column * 25 -
        // 35, are -35, -10, 15, 40 and 65.
        intWidth = (int)(140 / segmentWidth);

        for (intRowIndex = 0; intRowIndex < intLength; intRowIndex++)
        {
            for (intColumnIndex = 0; intColumnIndex < intWidth; intColumnIndex++)
            {
                // Next(0, 100) returns 0 to 99, and only 61 to 99 pass, so each cell has a 39 in
                // 100 chance of getting a prop. For example, 12 rows of 5 columns give 60 cells,
                // about 23 props on average.
                if (random.Next(0, 100) > 60)
                {
                    tree = this.shufflebagDefault.Next();

                    // The offset is added to the segment's world position without applying the
                    // segment's rotation. The start height of +10 is where the downward ray
                    // begins.
                    position
                        = objSegment.transform.position
                        + new Vector3((intColumnIndex * segmentWidth) - 35, 10, intRowIndex * segmentWidth);

                    scale = (float)(random.NextDouble() * (scaleMax - scaleMin) + scaleMin);

                    // The bag entry is appended to "Prefabs/Endless/", so every entry must name a
                    // prefab under a Resources folder at that path.
                    GameObject objNewTree = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Endless/" + tree, typeof(GameObject)));
                    // Parenting ties the prop to the segment, so it moves and is destroyed
                    // together with it.
                    objNewTree.transform.parent = objSegment.transform;

                    // RaycastAll returns every collider along the 6000-unit downward ray, not just
                    // the closest, so props or other segments above the ground do not block the
                    // test below.
                    RaycastHit[] hits = Physics.RaycastAll(position, -Vector3.up, 6000);

                    foreach (RaycastHit hit in hits)
                    {
                        // Only a hit on the segment object itself counts. If none of the hits is
                        // the segment, the prop stays parented where Instantiate put it, with its
                        // prefab scale and rotation.
                        if (hit.collider.gameObject == objSegment)
                        {
                            GameObject objRootTree = Game.getChildGameObject(objNewTree, objNewTree.name.Substring(0, objNewTree.name.Length - 7) + "_LOD0");
                            // The prop is dropped to the exact height where the ray met the
                            // segment, keeping the grid x and z.
                            position.y = hit.point.y;
                            // The yaw is random from 0 to 359 degrees. The z tilt is the unsigned
                            // angle between the surface normal and up, from 0 to 180 degrees, so a
                            // flat surface leaves the prop upright.
                            objNewTree.transform.rotation = Quaternion.Euler(new Vector3(0, random.Next(0, 360), Vector3.Angle(hit.normal, Vector3.up)));
                            objNewTree.transform.position = position;
                            objNewTree.transform.localScale = objNewTree.transform.localScale * scale;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Runs one independent block per recognised segment name. Each block picks a count, draws
    /// lattice positions relative to the segment origin, asks IsPositionSafe with proximity 3, and
    /// on success instantiates a rock from shufflebagRocks. tempPositionCount is shared by all
    /// blocks in one call, so across the whole call only the first two rejections retry their slot.
    /// A third rejection simply loses that rock.
    /// </summary>
    private void TryAddingRocks(GameObject objSegment)
    {
        int intObjectCount = 0;
        int intObjectCountIndex = 0;

        string rockType = string.Empty;
        float scale = 0;
        float scaleMin = 0.5f;
        // Rock scale multiplies the prefab's own scale by a uniform value from 0.5 up to 4.0.
        float scaleMax = 4.0f;

        Vector3 rockPosition = Vector3.zero;

        GameObject objNewRock;

        int tempPositionCount = 0;

        // The last seven characters are stripped; that is the length of the "(Clone)" suffix Unity
        // adds to instantiated objects. A name shorter than seven characters makes Substring
        // throw. This block tests whether the name contains the start text, while the later blocks
        // test the reverse, whether a palette path contains the name.
        if (objSegment.name.Substring(
                0, objSegment.name.Length - 7).Contains("Segment_Start_NoRamp"))
        {
            // Next's upper bound is exclusive, so this gives 1 to 5 rocks.
            intObjectCount = random.Next(1, 6);

            for (intObjectCountIndex = 0;
                 intObjectCountIndex < intObjectCount;
                 intObjectCountIndex++)
            {
                // The rock type is drawn before the position check, so a rejected position still
                // uses up a bag draw.
                rockType = this.shufflebagRocks.Next();

                // Values 0 to 5 of 0 to 9 pass, a 6 in 10 chance of the left lane. Left x offsets
                // are 1 or 2 times 15 minus 75, giving -60 or -45. The right lane gives 6 to 9
                // times 15 minus 75, giving 15 to 60. No rock on this segment gets an x offset
                // strictly between -45 and 15. The z offset is 4 to 14 times 20, giving 80 to 280.
                if (random.Next(0, 10) < 6)
                {
                    rockPosition = objSegment.transform.position
                            + new Vector3((random.Next(1, 3) * 15) - 75, 0,
                            random.Next(4, 15) * 20);
                }
                else
                {
                    rockPosition = objSegment.transform.position
                            + new Vector3((random.Next(6, 10) * 15) - 75, 0,
                            random.Next(4, 15) * 20);
                }

                // IsPositionSafe both tests and reserves the point, so an accepted point is
                // recorded before the rock exists.
                if (this.IsPositionSafe(rockPosition, 3))
                {
                    objNewRock = (GameObject)GameObject
                            .Instantiate(Resources.Load("Prefabs/Endless/" + rockType, typeof(GameObject)));
                    objNewRock.transform.parent = objSegment.transform;

                    objNewRock.transform.position = rockPosition;

                    // Only the RockJump prefabs contain "Jump". They keep the rotation from their
                    // prefab and are never spun.
                    if (!rockType.Contains("Jump"))
                    {
                        objNewRock.transform.rotation = Quaternion.Euler(
                                new Vector3(0, random.Next(0, 360), 0));
                    }

                    scale = (float)(random.NextDouble()
                            * (scaleMax - scaleMin) + scaleMin);

                    objNewRock.transform.localScale = objNewRock
                            .transform.localScale * scale;
                }
                else
                {
                    // Decrementing the index makes the loop redo this slot. Because
                    // tempPositionCount is not reset per block, the two retries can be used up by
                    // an earlier block in the same call.
                    tempPositionCount++;

                    if (tempPositionCount < 3)
                    {
                        intObjectCountIndex--;
                    }
                }
            }
        }

        // Matches when "Grass/Segment_GrassFlat" contains the stripped name. A segment named
        // Segment_GrassFlat(Clone) strips to Segment_GrassFlat and matches, while
        // Segment_GrassFlatCave does not, since the shorter path does not contain it.
        if (sGrassSegmentPalette[0].Contains(objSegment.name.Substring(0, objSegment.name.Length - 7)))
        {
            // 1 to 4 rocks. The x offset is 1 to 9 times 15 minus 75, giving -60 to 60 in steps of
            // 15. The z offset is 0 to 29 times 10, giving 0 to 290.
            intObjectCount = random.Next(1, 5);

            for (intObjectCountIndex = 0;
                 intObjectCountIndex < intObjectCount;
                 intObjectCountIndex++)
            {
                rockType = this.shufflebagRocks.Next();

                rockPosition = objSegment.transform.position
                        + new Vector3((random.Next(1, 10) * 15) - 75, 0,
                        random.Next(0, 30) * 10);

                if (this.IsPositionSafe(rockPosition, 3))
                {
                    objNewRock = (GameObject)GameObject
                            .Instantiate(Resources.Load("Prefabs/Endless/" + rockType, typeof(GameObject)));
                    objNewRock.transform.parent = objSegment.transform;

                    objNewRock.transform.position = rockPosition;

                    if (!rockType.Contains("Jump"))
                    {
                        objNewRock.transform.rotation = Quaternion.Euler(
                                new Vector3(0, random.Next(0, 360), 0));
                    }

                    scale = (float)(random.NextDouble()
                            * (scaleMax - scaleMin) + scaleMin);

                    objNewRock.transform.localScale = objNewRock
                            .transform.localScale * scale;
                }
                else
                {
                    tempPositionCount++;

                    if (tempPositionCount < 3)
                    {
                        intObjectCountIndex--;
                    }
                }
            }
        }

        // Uses EndsWith with a leading slash, so only a name equal to the final part of the path,
        // Segment_GrassFlatCave, matches.
        if (sGrassSegmentPalette[3].EndsWith("/" + objSegment.name.Substring(0, objSegment.name.Length - 7)))
        {
            // 1 to 9 rocks, placed 12 units below the segment origin on the same x and z lattice
            // as the flat block.
            intObjectCount = random.Next(1, 10);

            for (intObjectCountIndex = 0;
                 intObjectCountIndex < intObjectCount;
                 intObjectCountIndex++)
            {
                rockType = this.shufflebagRocks.Next();

                rockPosition = objSegment.transform.position
                        + new Vector3((random.Next(1, 10) * 15) - 75, -12,
                        random.Next(0, 30) * 10);

                if (this.IsPositionSafe(rockPosition, 3))
                {
                    objNewRock = (GameObject)GameObject
                            .Instantiate(Resources.Load("Prefabs/Endless/" + rockType, typeof(GameObject)));
                    objNewRock.transform.parent = objSegment.transform;

                    if (!rockType.Contains("Jump"))
                    {
                        objNewRock.transform.rotation = Quaternion.Euler(
                                new Vector3(0, random.Next(0, 360), 0));
                    }

                    objNewRock.transform.position = rockPosition;

                    scale = (float)(random.NextDouble()
                            * (scaleMax - scaleMin) + scaleMin);

                    objNewRock.transform.localScale = objNewRock
                            .transform.localScale * scale;
                }
                else
                {
                    tempPositionCount++;

                    if (tempPositionCount < 3)
                    {
                        intObjectCountIndex--;
                    }
                }
            }
        }

        // Matches the creek segment path, sGrassSegmentPalette[1].
        if (sGrassSegmentPalette[1].Contains(objSegment.name.Substring(0, objSegment.name.Length - 7)))
        {
            intObjectCount = random.Next(1, 6);

            for (intObjectCountIndex = 0;
                 intObjectCountIndex < intObjectCount;
                 intObjectCountIndex++)
            {
                rockType = this.shufflebagRocks.Next();

                // A 6 in 10 chance puts the rock near the start, at z 0, 10 or 20. Otherwise it
                // goes to z 108, 118, 128 or 138. Z offsets from 30 to 100 never get rocks on this
                // segment.
                if (random.Next(0, 10) < 6)
                {
                    rockPosition = objSegment.transform.position
                            + new Vector3((random.Next(1, 10) * 15) - 75, 0,
                            random.Next(0, 3) * 10);
                }
                else
                {
                    rockPosition = objSegment.transform.position
                            + new Vector3((random.Next(1, 10) * 15) - 75, 0,
                            (random.Next(0, 4) * 10) + 108);
                }

                if (this.IsPositionSafe(rockPosition, 3))
                {
                    objNewRock = (GameObject)GameObject
                            .Instantiate(Resources.Load("Prefabs/Endless/" + rockType, typeof(GameObject)));
                    objNewRock.transform.parent = objSegment.transform;

                    if (!rockType.Contains("Jump"))
                    {
                        objNewRock.transform.rotation = Quaternion.Euler(
                                new Vector3(0, random.Next(0, 360), 0));
                    }

                    objNewRock.transform.position = rockPosition;

                    scale = (float)(random.NextDouble()
                            * (scaleMax - scaleMin) + scaleMin);

                    objNewRock.transform.localScale = objNewRock
                            .transform.localScale * scale;
                }
                else
                {
                    tempPositionCount++;

                    if (tempPositionCount < 3)
                    {
                        intObjectCountIndex--;
                    }
                }
            }
        }

        // Matches the RockSlope path. This block draws 3 to 7 rocks.
        if (sGrassSegmentPalette[2].Contains(objSegment.name.Substring(
                0, objSegment.name.Length - 7)))
        {
            intObjectCount = random.Next(3, 8);

            for (intObjectCountIndex = 0;
                 intObjectCountIndex < intObjectCount;
                 intObjectCountIndex++)
            {
                // Candidates start 100 units above the origin, with z from 0 to 280, and are
                // dropped later by a raycast. IsPositionSafe stores this raised point, not the
                // landed one, and Distance includes height.
                rockPosition = objSegment.transform.position
                        + new Vector3((random.Next(1, 10) * 15) - 75, 100,
                        random.Next(0, 29) * 10);

                if (this.IsPositionSafe(rockPosition, 3))
                {
                    scale = (float)(random.NextDouble()
                            * (scaleMax - scaleMin) + scaleMin);

                    // Here the rock type is drawn only after the position is accepted, so
                    // rejections do not consume bag entries, unlike the flat blocks above.
                    objNewRock = (GameObject)GameObject
                            .Instantiate(Resources.Load("Prefabs/Endless/" + this.shufflebagRocks.Next(), typeof(GameObject)));
                    objNewRock.transform.parent = objSegment.transform;

                    RaycastHit hit;
                    // Physics.Raycast reports the closest collider hit, whatever it belongs to,
                    // including props already placed. With no hit within 6000 units, the rock
                    // stays 100 units above the origin, untilted.
                    if (Physics.Raycast(rockPosition, -Vector3.up, out hit, 6000))
                    {
                        GameObject objHeightCheckObject = Game.getChildGameObject(objNewRock, objNewRock.name.Substring(0, objNewRock.name.Length - 7) + "_LOD0");
                        rockPosition.y = hit.point.y;
                        // The tilt here is the negated normal angle, the opposite sign to
                        // GridPopulateSegment.
                        objNewRock.transform.rotation = Quaternion.Euler(new Vector3(0, random.Next(0, 360), -Vector3.Angle(hit.normal, Vector3.up)));
                    }

                    objNewRock.transform.position = rockPosition;
                    objNewRock.transform.localScale = objNewRock
                            .transform.localScale * scale;
                }
                else
                {
                    tempPositionCount++;

                    if (tempPositionCount < 3)
                    {
                        intObjectCountIndex--;
                    }
                }
            }
        }


        // Matches "Grass/Segment_DirtSlope". Segment_DirtSlopeDrop is not contained in that path,
        // so it does not match. This block uses the same raise, raycast and tilt as the RockSlope
        // block, with 2 or 3 rocks.
        if (sGrassSegmentPalette[5].Contains(objSegment.name.Substring(
                0, objSegment.name.Length - 7)))
        {
            intObjectCount = random.Next(2, 4);

            for (intObjectCountIndex = 0;
                 intObjectCountIndex < intObjectCount;
                 intObjectCountIndex++)
            {
                rockPosition = objSegment.transform.position
                        + new Vector3((random.Next(1, 10) * 15) - 75, 100,
                        random.Next(0, 29) * 10);

                if (this.IsPositionSafe(rockPosition, 3))
                {
                    scale = (float)(random.NextDouble()
                            * (scaleMax - scaleMin) + scaleMin);

                    objNewRock = (GameObject)GameObject
                            .Instantiate(Resources.Load("Prefabs/Endless/" + this.shufflebagRocks.Next(), typeof(GameObject)));
                    objNewRock.transform.parent = objSegment.transform;

                    RaycastHit hit;
                    if (Physics.Raycast(rockPosition, -Vector3.up, out hit, 6000))
                    {
                        GameObject objHeightCheckObject = Game.getChildGameObject(objNewRock, objNewRock.name.Substring(0, objNewRock.name.Length - 7) + "_LOD0");
                        rockPosition.y = hit.point.y;
                        objNewRock.transform.rotation = Quaternion.Euler(new Vector3(0, random.Next(0, 360), -Vector3.Angle(hit.normal, Vector3.up)));
                    }

                    objNewRock.transform.position = rockPosition;
                    objNewRock.transform.localScale = objNewRock
                            .transform.localScale * scale;
                }
                else
                {
                    tempPositionCount++;

                    if (tempPositionCount < 3)
                    {
                        intObjectCountIndex--;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same structure as TryAddingRocks, but with its own tempPositionCount, so this call gets two
    /// retries of its own. Blocks exist for the start, GrassFlat, DirtSlope and creek segments.
    /// Cave and RockSlope segments get no trees. Every tree gets a random yaw, and the tree type is
    /// drawn only after its position is accepted.
    /// </summary>
    private void TryAddingTrees(GameObject objSegment)
    {
        int intObjectCount = 0;
        int intObjectCountIndex = 0;

        float scale = 0;
        float scaleMin = 0.5f;
        // Tree scale multiplies the prefab scale by a uniform value from 0.5 up to 2.
        float scaleMax = 2;

        Vector3 treePosition = Vector3.zero;

        GameObject objNewTree;

        int tempPositionCount = 0;

        if (objSegment.name.Substring(0, objSegment.name.Length - 7).Contains("Segment_Start_NoRamp"))
        {
            // 2 to 7 trees, using the same two side lanes and the 80 to 280 z range as the
            // start-segment rocks.
            intObjectCount = random.Next(2, 8);

            for (intObjectCountIndex = 0;
                 intObjectCountIndex < intObjectCount;
                 intObjectCountIndex++)
            {
                if (random.Next(0, 10) < 6)
                {
                    treePosition = objSegment.transform.position
                            + new Vector3((random.Next(1, 3) * 15) - 75, 0,
                            random.Next(4, 15) * 20);
                }
                else
                {
                    treePosition = objSegment.transform.position
                            + new Vector3((random.Next(6, 10) * 15) - 75, 0,
                            random.Next(4, 15) * 20);
                }

                if (this.IsPositionSafe(treePosition, 3))
                {
                    objNewTree = (GameObject)GameObject
                            .Instantiate(Resources.Load("Prefabs/Endless/" + this.shufflebagTrees.Next(), typeof(GameObject)));
                    objNewTree.transform.parent = objSegment.transform;
                    objNewTree.transform.rotation = Quaternion.Euler(
                            new Vector3(0, random.Next(0, 360), 0));
                    objNewTree.transform.position = treePosition;

                    scale = (float)(random.NextDouble()
                            * (scaleMax - scaleMin) + scaleMin);

                    objNewTree.transform.localScale = objNewTree
                            .transform.localScale * scale;
                }
                else
                {
                    tempPositionCount++;

                    if (tempPositionCount < 3)
                    {
                        intObjectCountIndex--;
                    }
                }
            }
        }

        if (sGrassSegmentPalette[0].Contains(objSegment.name.Substring(
                0, objSegment.name.Length - 7)))
        {
            // 3 to 7 trees on the -60 to 60 x and 0 to 290 z lattice. These can reuse a lattice
            // point the rocks would want, and since trees run first, the rocks lose it.
            intObjectCount = random.Next(3, 8);

            for (intObjectCountIndex = 0;
                 intObjectCountIndex < intObjectCount;
                 intObjectCountIndex++)
            {
                treePosition = objSegment.transform.position
                        + new Vector3((random.Next(1, 10) * 15) - 75, 0,
                        random.Next(0, 30) * 10);

                if (this.IsPositionSafe(treePosition, 3))
                {
                    objNewTree = (GameObject)GameObject
                            .Instantiate(Resources.Load("Prefabs/Endless/" + this.shufflebagTrees.Next(), typeof(GameObject)));
                    objNewTree.transform.parent = objSegment.transform;

                    objNewTree.transform.position = treePosition;
                    objNewTree.transform.rotation = Quaternion.Euler(
                            new Vector3(0, random.Next(0, 360), 0));

                    scale = (float)(random.NextDouble()
                            * (scaleMax - scaleMin) + scaleMin);

                    objNewTree.transform.localScale = objNewTree
                            .transform.localScale * scale;
                }
                else
                {
                    tempPositionCount++;

                    if (tempPositionCount < 3)
                    {
                        intObjectCountIndex--;
                    }
                }
            }
        }

        if (sGrassSegmentPalette[5].Contains(objSegment.name.Substring(
                0, objSegment.name.Length - 7)))
        {
            // 3 to 7 trees on DirtSlope segments, with z drawn from 0 to 290. The rock block for
            // this segment uses 0 to 280.
            intObjectCount = random.Next(3, 8);

            for (intObjectCountIndex = 0;
                 intObjectCountIndex < intObjectCount;
                 intObjectCountIndex++)
            {
                // Candidates start 100 units up and are lowered onto whatever collider the
                // downward ray hits first. Unlike the rocks on this segment, the tree takes no
                // tilt from the surface.
                treePosition = objSegment.transform.position
                        + new Vector3((random.Next(1, 10) * 15) - 75, 100,
                        random.Next(0, 30) * 10);

                if (this.IsPositionSafe(treePosition, 3))
                {
                    scale = (float)(random.NextDouble()
                            * (scaleMax - scaleMin) + scaleMin);

                    objNewTree = (GameObject)GameObject
                            .Instantiate(Resources.Load("Prefabs/Endless/" + this.shufflebagTrees.Next(), typeof(GameObject)));
                    objNewTree.transform.parent = objSegment.transform;
                    objNewTree.transform.rotation = Quaternion.Euler(
                            new Vector3(0, random.Next(0, 360), 0));

                    RaycastHit hit;
                    if (Physics.Raycast(treePosition, -Vector3.up, out hit, 6000))
                    {
                        GameObject objHeightCheckObject = Game.getChildGameObject(objNewTree, objNewTree.name.Substring(0, objNewTree.name.Length - 7) + "_LOD0");
                        // Only the height changes. If nothing is hit within 6000 units, the tree
                        // stays 100 units above the segment origin.
                        treePosition.y = hit.point.y;
                    }

                    objNewTree.transform.position = treePosition;
                    objNewTree.transform.localScale = objNewTree
                            .transform.localScale * scale;
                }
                else
                {
                    tempPositionCount++;

                    if (tempPositionCount < 3)
                    {
                        intObjectCountIndex--;
                    }
                }
            }
        }

        if (sGrassSegmentPalette[1].Contains(objSegment.name.Substring(
                0, objSegment.name.Length - 7)))
        {
            // 2 to 4 trees, using the same two z bands as the creek rocks, 0 to 20 and 108 to 138.
            intObjectCount = random.Next(2, 5);

            for (intObjectCountIndex = 0;
                 intObjectCountIndex < intObjectCount;
                 intObjectCountIndex++)
            {
                if (random.Next(0, 10) < 6)
                {
                    treePosition = objSegment.transform.position
                            + new Vector3((random.Next(1, 10) * 15) - 75, 0,
                            random.Next(0, 3) * 10);
                }
                else
                {
                    treePosition = objSegment.transform.position
                            + new Vector3((random.Next(1, 10) * 15) - 75, 0,
                            (random.Next(0, 4) * 10) + 108);
                }

                if (this.IsPositionSafe(treePosition, 3))
                {
                    objNewTree = (GameObject)GameObject
                            .Instantiate(Resources.Load("Prefabs/Endless/" + this.shufflebagTrees.Next(), typeof(GameObject)));
                    objNewTree.transform.parent = objSegment.transform;
                    objNewTree.transform.position = treePosition;
                    objNewTree.transform.rotation = Quaternion.Euler(
                            new Vector3(0, random.Next(0, 360), 0));

                    scale = (float)(random.NextDouble()
                            * (scaleMax - scaleMin) + scaleMin);

                    objNewTree.transform.localScale = objNewTree
                            .transform.localScale * scale;
                }
                else
                {
                    tempPositionCount++;

                    if (tempPositionCount < 3)
                    {
                        intObjectCountIndex--;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Scans every stored point and refuses the candidate if any lies within proximity, inclusive,
    /// measured as full 3D distance. Accepted candidates are added to the list, so a call both
    /// tests and reserves the point. For example, with (0,0,100) stored, (0,0,102) is 2 away and
    /// refused, while (15,0,100) is accepted. Points drawn at the same height for one segment
    /// differ by at least 10 unless identical, so there a refusal means the same lattice point came
    /// up again.
    /// </summary>
    private bool IsPositionSafe(Vector3 position, float proximity = 3f)
    {
        bool safe = true;

        // The loop does not stop at the first conflict. The cost grows with every prop placed
        // since the last BuildRandomTables.
        foreach (Vector3 pos in this.listObsticlePositions)
        {
            if (Vector3.Distance(pos, position) <= proximity)
            {
                safe = false;
            }
        }

        if (safe)
        {
            this.listObsticlePositions.Add(position);
        }

        return safe;
    }

    /// <summary>
    /// Linear scan of the transitions table using ordinal string equality. The first row whose
    /// first and second elements match gives the result. It returns null when no row matches, and
    /// the caller then adds no transition.
    /// </summary>
    private string DetermineSegmentTransition(string segment, string nextSegment)
    {
        foreach (Triple<string, string, string> row in this.triplesGrassSegmentTransitionsTable)
        {
            if (row.First == segment && nextSegment == row.Second)
            {
                return row.Third;
            }
        }
        return null;
    }

    /// <summary>
    /// Rebuilds all generation state for currentLevel: a new generator from its seed, an empty
    /// obstacle list, and four refilled bags. It then writes the segment sequence. Calling it again
    /// with the same seed restarts the same sequence. It must run before either populate method.
    /// </summary>
    public void BuildRandomTables()
    {
        List<string> listSegments = new List<string>();

        string strInitializeSeg = null;
        string strFinishSeg = null;

        // Seeding from the level makes the sequence and, given the same call order, the later prop
        // placement reproducible for that seed.
        random = new System.Random(currentLevel.seed);

        this.listObsticlePositions = new List<Vector3>();
        // All four bags share this generator, so draws from one bag shift the numbers the others
        // and the placement methods see.
        this.shufflebagThemeSegments = new ShuffleBagCollection<string>(random);
        this.shufflebagTrees = new ShuffleBagCollection<string>(random);
        this.shufflebagRocks = new ShuffleBagCollection<string>(random);
        this.shufflebagDefault = new ShuffleBagCollection<string>(random);

        string currentSegment = null, transitionSegment = null, nextSegment = null;
        int index;

        // Only the Grass theme sets the start and finish paths and fills the bags. For any other
        // theme, strInitializeSeg and strFinishSeg stay null and the bags stay empty.
        switch (currentLevel.theme)
        {
            case LevelValue.LevelTheme.Grass:

                strInitializeSeg = "Grass/Segment_Start_NoRamp";
                strFinishSeg = "Grass/Segment_Finish";

                // Five theme segments with equal weight 20. DirtSlopeDrop at index 4 is left out,
                // so it never appears in generated levels.
                this.shufflebagThemeSegments.Add(this.sGrassSegmentPalette[0], 20);
                this.shufflebagThemeSegments.Add(this.sGrassSegmentPalette[1], 20);
                this.shufflebagThemeSegments.Add(this.sGrassSegmentPalette[2], 20);
                this.shufflebagThemeSegments.Add(this.sGrassSegmentPalette[3], 20);
                this.shufflebagThemeSegments.Add(this.sGrassSegmentPalette[5], 20);

                this.shufflebagTrees.Add(this.sTreePalette[0], 20);
                this.shufflebagTrees.Add(this.sTreePalette[1], 20);
                this.shufflebagTrees.Add(this.sTreePalette[2], 20);
                this.shufflebagTrees.Add(this.sTreePalette[3], 20);

                this.shufflebagRocks.Add(this.sRockPalette[0], 5);
                this.shufflebagRocks.Add(this.sRockPalette[1], 5);
                this.shufflebagRocks.Add(this.sRockPalette[2], 10);
                this.shufflebagRocks.Add(this.sRockPalette[3], 20);
                this.shufflebagRocks.Add(this.sRockPalette[4], 20);
                this.shufflebagRocks.Add(this.sRockPalette[5], 20);

                this.shufflebagDefault.Add(this.sTreePalette[0], 20);
                this.shufflebagDefault.Add(this.sTreePalette[1], 20);
                this.shufflebagDefault.Add(this.sTreePalette[2], 20);
                this.shufflebagDefault.Add(this.sTreePalette[3], 20);

                this.shufflebagDefault.Add(this.sRockPalette[0], 5);
                this.shufflebagDefault.Add(this.sRockPalette[1], 5);
                this.shufflebagDefault.Add(this.sRockPalette[2], 10);
                this.shufflebagDefault.Add(this.sRockPalette[3], 20);
                this.shufflebagDefault.Add(this.sRockPalette[4], 20);
                this.shufflebagDefault.Add(this.sRockPalette[5], 20);

                // These three props exist only in the default bag, so only GridPopulateSegment can
                // place fences, long bushes or ramps.
                this.shufflebagDefault.Add("Grass/Fence", 10);
                this.shufflebagDefault.Add("Grass/BushLong", 10);
                this.shufflebagDefault.Add("Grass/RampStandard", 10);
                break;
        }

        if (strInitializeSeg != null)
        {
            listSegments.Add(strInitializeSeg);
        }


        // The first pass adds two theme segments and each later pass adds one, giving segmentcount
        // - 1 theme segments, plus the start and finish. With segmentcount 10, 8 passes give 9
        // theme segments, 11 non-transition entries in all, and up to 8 transitions. With
        // segmentcount 2 or less, the loop does not run and only the start and finish remain.
        for (index = 0; index < (currentLevel.segmentcount - 2); index++)
        {
            // nextSegment is null only before the first pass, which therefore draws the first
            // segment itself. Later passes continue from the previous pass's nextSegment, so each
            // adjacent pair is checked exactly once.
            if (nextSegment == null)
            {
                currentSegment = shufflebagThemeSegments.Next();
                listSegments.Add(currentSegment);
                nextSegment = shufflebagThemeSegments.Next();
                transitionSegment = DetermineSegmentTransition(currentSegment, nextSegment);
            }
            else
            {
                currentSegment = nextSegment;
                nextSegment = shufflebagThemeSegments.Next();
                transitionSegment = DetermineSegmentTransition(currentSegment, nextSegment);
            }

            // A transition is placed between the current and next segment only when the table has
            // a row for that ordered pair. No transition is ever added next to the start or
            // finish.
            if (transitionSegment != null)
            {
                listSegments.Add(transitionSegment);
            }

            listSegments.Add(nextSegment);
        }

        if (strFinishSeg != null)
        {
            listSegments.Add(strFinishSeg);
        }

        // The array replaces whatever segments currentLevel held before, in order: start, theme
        // segments with their transitions, then finish.
        currentLevel.segments = listSegments.ToArray();
    }

    public void TickEndless()
    {
    }
}
