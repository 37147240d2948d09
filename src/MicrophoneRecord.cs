using UnityEngine;

/// <summary>
/// Records from the default microphone. A finished recording completes the SPEAK step.
/// </summary>
public class MicrophoneRecord : SingletonComponent<MicrophoneRecord>
{
    public Ritual recorder;

    public void StartRecording(int seconds)
    {
        Microphone.Start(null, false, seconds, 44100);
        Invoke("StopRecording", seconds);
    }

    void StopRecording()
    {
        Microphone.End(null);
        recorder.active = true;
    }
}
