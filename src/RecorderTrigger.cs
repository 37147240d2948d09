/*
 * Clicking starts the speaking step, but only while the current seance step is SPEAK.
 */
using UnityEngine;

public class RecorderTrigger : Clickable
{
    public override void ClickFunction()
    {
        if (SeanceManager.Instance.CurrentStep == SeanceStepTypes.SPEAK)
        {
            SeanceManager.Instance.PrepSpeak();
        }
    }
}
