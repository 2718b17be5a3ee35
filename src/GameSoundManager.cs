/*
 * Plays the game's music on one looping AudioSource and its effects on a second source, both on
 * this object. The music source is added first. Awake creates every clip as a one-sample,
 * one-channel clip at 44100 Hz named after its sound. Update checks the BGM switch every frame,
 * and the Play methods check the settings each time they are called.
 */
using UnityEngine;

/// <summary>
/// Plays music and effects: effects only while GameSettingManager.IsSound, music only while IsBGM.
/// The music follows the switch: off stops the current track, on plays it again.
/// </summary>
public class GameSoundManager : Singleton<GameSoundManager>
{
    private AudioSource bgmSource;
    private AudioSource effectSource;

    private AudioClip bgm;
    private AudioClip gameBgm;
    private AudioClip click;
    private AudioClip crash;
    private AudioClip down;
    private AudioClip get;
    /// <summary>
    /// Last seen value of the BGM switch. It starts true, so a switch already off stops the music
    /// at the first Update.
    /// </summary>
    private bool isBGM = true;

    protected GameSoundManager() { }

    void Awake()
    {
        // Added first, so GetComponent<AudioSource> on this object returns the music source.
        bgmSource = gameObject.AddComponent<AudioSource>();
        bgmSource.loop = true;
        effectSource = gameObject.AddComponent<AudioSource>();

        bgm = AudioClip.Create("BGM", 1, 1, 44100, false);
        gameBgm = AudioClip.Create("GameBGM", 1, 1, 44100, false);
        click = AudioClip.Create("Click", 1, 1, 44100, false);
        crash = AudioClip.Create("Crash", 1, 1, 44100, false);
        down = AudioClip.Create("Down", 1, 1, 44100, false);
        get = AudioClip.Create("Get", 1, 1, 44100, false);
    }

    void Update()
    {
        if (isBGM != Singleton<GameSettingManager>.Instance.IsBGM)
        {
            isBGM = !isBGM;
            if (!isBGM)
                bgmSource.Stop();
            else if (bgmSource.clip != null)
                bgmSource.Play();
        }
    }

    public void PlayBGM()
    {
        PlayMusic(bgm);
    }

    public void PlayGameBGM()
    {
        PlayMusic(gameBgm);
    }

    public void PlayClick()
    {
        PlayEffect(click);
    }

    public void Play_Crash()
    {
        PlayEffect(crash);
    }

    public void Play_Down()
    {
        PlayEffect(down);
    }

    public void Play_Get()
    {
        PlayEffect(get);
    }

    public void SoundStopAll()
    {
        bgmSource.Stop();
        effectSource.Stop();
    }

    private void PlayMusic(AudioClip clip)
    {
        bgmSource.clip = clip;
        if (Singleton<GameSettingManager>.Instance.IsBGM)
        {
            bgmSource.Play();
        }
    }

    private void PlayEffect(AudioClip clip)
    {
        // When sound is off, the effect source's clip is not even changed.
        if (Singleton<GameSettingManager>.Instance.IsSound)
        {
            effectSource.clip = clip;
            effectSource.Play();
        }
    }
}
