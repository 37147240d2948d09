using UnityEngine;

public class RecorderTrigger : Clickable
{
    /// <summary>
    /// Clicking starts the speaking prompt only while the current ritual step is SPEAK.
    /// </summary>
    public override void ClickFunction()
    {
        if (SingletonComponent<SeanceManager>.Instance.CurrentStep == SeanceStepTypes.SPEAK)
        {
            SingletonComponent<SeanceManager>.Instance.PrepSpeak();
        }
    }
}
