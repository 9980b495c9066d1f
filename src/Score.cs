/*
 * Holds one player's scoring counters and per-round statistics, all starting at zero, together
 * with an Achievements object. Building a Score also loads the achievements already earned.
 */
using UnityEngine;

public class Score
{
    public long points;
    public int longestJump;
    public int mostFlipsInSingleJump;
    public int countJumps;
    public int countResets;
    public int countFlips;
    public int distanceThisRound;
    public int countCoinsThisRound;
    public bool[] boolStarsThisRound;
    public int starGroupOnPlay;
    public float besttime;
    public int countUseSpring;
    public int countUseParachute;
    public int countUseRocket;
    public Achievements achievements;

    public Score()
    {
        // Three star flags for the round, all false at first; besttime and starGroupOnPlay keep
        // their zero defaults.
        boolStarsThisRound = new bool[3];
        this.points = 0;
        this.longestJump = 0;
        this.mostFlipsInSingleJump = 0;
        this.countJumps = 0;
        this.countResets = 0;
        this.countFlips = 0;
        this.distanceThisRound = 0;
        this.countCoinsThisRound = 0;
        this.countUseRocket = 0;
        this.countUseParachute = 0;
        this.countUseSpring = 0;
        this.achievements = new Achievements();
        // Runs on every construction, so each new Score reloads the earned achievements.
        this.achievements.LoadAchievementsAlreadyEarned();
    }
}
