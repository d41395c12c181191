/*
 * Creates its three AudioSources on its own object in Awake. Two are looping music tracks whose
 * clips are loaded by enum name, and the third plays effects with its clip swapped on each call.
 * Effects read SOUNDMUTE on every call, but the music mute reaches the sources only in Awake and
 * when it is toggled.
 */
using UnityEngine;

public enum SoundTypes { BUTTONCLICK, ARPEFFECT, ARMADILLONEXTLEVEL, GAMEWONHIGH, GAMEWONLOW, STARGAINED, GIFTGAINED }

public enum BgSoundTypes { MENUBGMUSIC, INGAMEBGMUSIC }

/// <summary>
/// Music and sound effects, with their mute states remembered in PlayerPrefs (1 is muted). Clips come
/// from Resources/Sounds by the sound's name.
/// </summary>
public class SoundManager : Singleton<SoundManager>
{
    public AudioSource menuBgMusic;
    public AudioSource inGameBgMusic;
    public AudioSource soundEffects;

    private void Awake()
    {
        menuBgMusic = AddAudioSource(BgSoundTypes.MENUBGMUSIC.ToString());
        inGameBgMusic = AddAudioSource(BgSoundTypes.INGAMEBGMUSIC.ToString());
        menuBgMusic.loop = true;
        inGameBgMusic.loop = true;
        soundEffects = AddAudioSource(null);
        ApplyMusicMuteCondition();
    }

    public void PlaySound(SoundTypes sound)
    {
        // PlayerPrefs gives 0 for a missing key, so sounds play until they are muted once.
        if (CheckSoundMuteCondition() == 1)
        {
            return;
        }
        // There is one shared source, so a new effect replaces and cuts off any effect still
        // playing.
        soundEffects.clip = Resources.Load<AudioClip>("Sounds/" + sound);
        soundEffects.Play();
    }

    public void PlaySound(BgSoundTypes music)
    {
        GetMusicSource(music).Play();
    }

    public void StopSound(BgSoundTypes music)
    {
        GetMusicSource(music).Stop();
    }

    public void ChangeMusicMuteCondition()
    {
        // 1 - value swaps 0 and 1; a stored 2 would become -1, which reads as unmuted.
        PlayerPrefs.SetInt(GameConstantPlayerPrefs.MUSICMUTE.ToString(), 1 - CheckMusicMuteCondition());
        ApplyMusicMuteCondition();
    }

    public void ChangeSoundMuteCondition()
    {
        PlayerPrefs.SetInt(GameConstantPlayerPrefs.SOUNDMUTE.ToString(), 1 - CheckSoundMuteCondition());
    }

    public int CheckMusicMuteCondition()
    {
        return PlayerPrefs.GetInt(GameConstantPlayerPrefs.MUSICMUTE.ToString());
    }

    public int CheckSoundMuteCondition()
    {
        return PlayerPrefs.GetInt(GameConstantPlayerPrefs.SOUNDMUTE.ToString());
    }

    private void ApplyMusicMuteCondition()
    {
        // Setting mute instead of stopping lets a track keep running silently, so it is heard from
        // its current point once unmuted.
        menuBgMusic.mute = CheckMusicMuteCondition() == 1;
        inGameBgMusic.mute = CheckMusicMuteCondition() == 1;
    }

    private AudioSource GetMusicSource(BgSoundTypes music)
    {
        // Any value but MENUBGMUSIC picks the in-game track.
        return music == BgSoundTypes.MENUBGMUSIC ? menuBgMusic : inGameBgMusic;
    }

    private AudioSource AddAudioSource(string clipName)
    {
        AudioSource source = gameObject.AddComponent<AudioSource>();
        if (clipName != null)
        {
            source.clip = Resources.Load<AudioClip>("Sounds/" + clipName);
        }
        return source;
    }
}
