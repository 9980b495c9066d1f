/*
 * Fades the music on this object's AudioSource between levels that depend on the game state, and
 * swaps the track whenever the wanted one changes. Each frame Update picks a target volume and
 * track name from the Game on the main camera. On a track change it first fades to silence, and
 * only then loads and starts the new clip. The volume then moves one small step toward the target.
 * Start must run first, since it finds the Game and the AudioSource that Update uses.
 */
using UnityEngine;

public class MusicController : MonoBehaviour
{

    Game game;
    private AudioSource musicTitleScreen;
    private string nowPlaying;

    private string currentMusic;
    private string levelTheme;

    private float volumeTarget;
    /// <summary>
    /// Never assigned, so it stays at 0; silence is the point where a track swap is allowed.
    /// </summary>
    private float volumeMute;
    private float volumeBackground;
    private float volumeForeground;
    private float volumeFull;

    /// <summary>
    /// Per-frame step sizes; at 0.005 a fade from full (0.35) down to silence takes 70 frames.
    /// </summary>
    private float volumeStepDownFactor;
    private float volumeStepUpFactor;

    void Start()
    {
        volumeBackground = 0.1f;
        volumeForeground = 0.25f;
        volumeFull = 0.35f;

        volumeStepDownFactor = 0.005f;
        volumeStepUpFactor = 0.005f;

        game = Camera.main.GetComponent<Game>();

        musicTitleScreen = this.GetComponent<AudioSource>();

        // volumeTarget is still 0 here, so playback starts silent and fades in once Update sets a
        // target.
        musicTitleScreen.volume = volumeTarget;
        musicTitleScreen.Play();
    }

    void Update()
    {
        levelTheme = game.level.currentLevel.music;

        currentMusic = levelTheme;

        if (game.stateGameCurrent == Game.GameState.Playing)
        {
            volumeTarget = volumeBackground;
            currentMusic = "SnailDrums";
        }
        else if (game.stateGameCurrent == Game.GameState.FinishLine ||
                 game.stateGameCurrent == Game.GameState.Crashed || 
                 game.stateGameCurrent == Game.GameState.Loading)
        {
            volumeTarget = volumeMute;
            currentMusic = string.Empty;   
        }
        else if (game.stateGameCurrent == Game.GameState.LevelSelect)
        {
            volumeTarget = volumeForeground;
        }
        else 
        {
            volumeTarget = volumeFull;
        }

        // While the wanted track differs from the playing one, the target is forced to 0, and the
        // new clip is loaded only once the volume is exactly 0; the fade then rises to the state's
        // target on later frames.
        if (nowPlaying != currentMusic)
        {
            volumeTarget = volumeMute;
            if (musicTitleScreen.volume == volumeMute)
            {
                musicTitleScreen.clip = (AudioClip)Resources.Load("music/" + currentMusic);
                musicTitleScreen.Play();
                nowPlaying = currentMusic;
            }
        }

        if (musicTitleScreen.volume != volumeTarget)
        {
            if (volumeTarget < musicTitleScreen.volume) musicTitleScreen.volume -= volumeStepDownFactor;
            if (volumeTarget > musicTitleScreen.volume) musicTitleScreen.volume += volumeStepUpFactor;
        }

        // The clamp also lets the downward steps land on exactly 0 after float rounding, which the
        // equality check above needs.
        if (musicTitleScreen.volume > 1.0f) musicTitleScreen.volume = 1.0f;
        if (musicTitleScreen.volume < 0.0f) musicTitleScreen.volume = 0.0f;
        
    }
}
