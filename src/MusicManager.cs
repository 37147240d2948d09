/*
 * Fades music tracks frame by frame: FadeAllOut and MusicCalm only set target volumes, MusicCalm
 * also starting the calm track if it isn't playing, and Update moves each targeted track towards
 * its target by at most fadeSpeed per second.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fades the music tracks, frame by frame, towards the volumes asked for.
/// </summary>
public class MusicManager : SingletonComponent<MusicManager>
{
    public AudioSource[] tracks;
    public AudioSource calmTrack;
    public float fadeSpeed = 0.5f;

    Dictionary<AudioSource, float> _targetVolumes = new Dictionary<AudioSource, float>();

    public void FadeAllOut()
    {
        foreach (AudioSource track in tracks)
            _targetVolumes[track] = 0f;
    }

    public void MusicCalm(float volume)
    {
        if (!calmTrack.isPlaying)
            calmTrack.Play();
        _targetVolumes[calmTrack] = volume;
    }

    void Update ()
    {
        // At fadeSpeed 0.5, a fade from 1 to 0 takes two seconds.
        foreach (var target in _targetVolumes)
            target.Key.volume = Mathf.MoveTowards(target.Key.volume, target.Value, fadeSpeed * Time.deltaTime);
    }
}
