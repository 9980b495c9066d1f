/*
 * Describes one level: its music, skybox, particles and light names, its objective, and what
 * builds it. Each public constructor fixes the objective through the private one and fills only
 * the fields that objective uses, so the others keep their defaults.
 */
using UnityEngine;

// One level's definition, as Level() lists them
public class LevelValue
{
    public enum LevelObjective { Tutorial, Stars, FlyBy };
    public enum LevelTheme { None, Grass };

    /// <summary>
    /// No constructor sets key, so it stays null until assigned from outside.
    /// </summary>
    public string key;
    public string name;
    public string music;
    public string skybox;
    public string particles;
    public string light;
    public LevelObjective objective;
    public Vector3[] starPositions;
    public string[] segments;
    public int starCost;
    public LevelTheme theme;
    public int seed;
    public int segmentcount;

    /// <summary>
    /// No constructor sets these three; they start at 0, 0f and false.
    /// </summary>
    public int indexTutorialStep;
    public float timerTutorial;
    public bool isTutorialWaitingOnInput;

    LevelValue(string name, string music, string skybox, string particles, string light, LevelObjective objective)
    {
        this.name = name;
        this.music = music;
        this.skybox = skybox;
        this.particles = particles;
        this.light = light;
        this.objective = objective;
    }

    // The tutorial
    public LevelValue(string name, string music, string skybox, string particles, string light, string[] segments)
        : this(name, music, skybox, particles, light, LevelObjective.Tutorial)
    {
        this.segments = segments;
    }

    // A level generated from a theme and a seed
    public LevelValue(string name, string music, string skybox, string particles, string light, LevelTheme theme, int seed, int segmentcount)
        : this(name, music, skybox, particles, light, LevelObjective.FlyBy)
    {
        this.theme = theme;
        this.seed = seed;
        this.segmentcount = segmentcount;
    }

    // A level whose stars are to be collected
    public LevelValue(string name, string music, string skybox, string particles, string light, Vector3[] starPositions, string[] segments, int starCost)
        : this(name, music, skybox, particles, light, LevelObjective.Stars)
    {
        this.starPositions = starPositions;
        this.segments = segments;
        this.starCost = starCost;
    }
}
