// Stand-in for the sound manager: the calls the game makes, played silently.
using System;
using UnityEngine;

public enum SoundDuckingSetting { DoNotDuck }

public class SoundManager : MonoBehaviour
{
    public static AudioClip Load(string clipName) { return new AudioClip { name = clipName }; }
    public static void PlayConnection(string levelName) { }
    public static void PlaySFX(AudioClip clip) { }
    public static void PlaySFX(string clipName, bool looping = false, float delay = 0f, float volume = float.MaxValue, float pitch = float.MaxValue,
        Vector3 location = default(Vector3), Action runOnEndFunction = null, SoundDuckingSetting duckingSetting = SoundDuckingSetting.DoNotDuck) { }
    public static void PlayCappedSFX(string clipName, string cappedID, float volume = float.MaxValue, float pitch = float.MaxValue) { }
    public static void PlayCappedSFX(AudioClip clip, string cappedID, float volume = float.MaxValue, float pitch = float.MaxValue) { }
    public static void StopMusic() { }
    public static void StopSFX() { }
    public static void SetVolumeMusic(float volume) { }
    public static void SetVolumeSFX(float volume) { }
}
