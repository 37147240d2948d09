using UnityEngine;

/// <summary>
/// Plays a random clip of each kind on that kind's own source, and returns the source.
/// </summary>
public class CreepySoundManager : SingletonComponent<CreepySoundManager>
{
    public AudioSource vhsSource, creepyActionSource;
    public AudioClip[] vhsNoises, creepyActionNoises;

    public AudioSource PlayVHSNoises(float pan, float volume)
    {
        return PlayRandom(vhsSource, vhsNoises, pan, volume);
    }

    public AudioSource PlayCreepyActionNoise(float pan, float volume)
    {
        return PlayRandom(creepyActionSource, creepyActionNoises, pan, volume);
    }

    AudioSource PlayRandom(AudioSource source, AudioClip[] clips, float pan, float volume)
    {
        source.clip = clips[Random.Range(0, clips.Length)];
        source.panStereo = pan;
        source.volume = volume;
        source.Play();
        return source;
    }
}
