/*
 * Builds a random seance script of stages, each a list of distinct step types, each step with an
 * inversion flag, and tracks the position within it. Each frame after the current step is divined,
 * it checks the matching Ritual's active flag against that step's inversion and, on a match,
 * advances. Advancing raises the ghost's power, stops the recorder and plays feedback audio.
 * SeanceManager reads the current step and its inversion here, and sets divined once the board
 * word is spelled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RitualController : SingletonComponent<RitualController>
{
    public Ritual[] rituals;

    public int NumberOfStages = 3;

    public List<List<SeanceStepTypes>> Stages = new List<List<SeanceStepTypes>>();

    public List<List<bool>> StagesInverted = new List<List<bool>>();

    public int ritualStage;
    public int currentInStage;
    public bool performingRitual;

    public bool divined;

    // Use this for initialization
    void Start ()
    {
        for (int i = 0; i < NumberOfStages; i++)
        {
            Stages.Add(new List<SeanceStepTypes>());
            
            StagesInverted.Add(new List<bool>());
        }
        int stageToMake = NumberOfStages;
        // With the default three stages, the pass with i = 0 adds nothing; stages 2, 1 and 0 then
        // get 1, 2 and 3 steps, so play starts with the longest stage.
        for (int i = 0; i < 4; i++)
        {
            for (int j = 0; j < i; j++)
            {
                // Range(1, Length) skips NONE; with three real types, a three-step stage uses each
                // type exactly once.
                int randomType = UnityEngine.Random.Range(1, Enum.GetValues(typeof(SeanceStepTypes)).Length);

                // Redraws until the type is new to this stage, keeping step types unique per
                // stage.
                while (Stages[stageToMake].Contains((SeanceStepTypes)randomType))
                    randomType = UnityEngine.Random.Range(1, Enum.GetValues(typeof(SeanceStepTypes)).Length);

                Stages[stageToMake].Add((SeanceStepTypes)randomType);

                int randomInversion = UnityEngine.Random.Range(0, 2);
                StagesInverted[stageToMake].Add((randomInversion == 0) ? false : true);

                Debug.Log(stageToMake + " " + Stages[stageToMake][j] + " inverted: " + StagesInverted[stageToMake][j]);
            }
            stageToMake--;
        }
        Debug.Log("current " + GetCurrentRitual().ToString());
    }

    public void BeginRitual()
    {
        performingRitual = true;
    }

    public void RitualComplete()
    {
        // Ignores calls once the final step is done.
        if (currentInStage >= GetCurrentStage().Count)
            return;
        Debug.Log("Completing ritual!");

        

        performingRitual = false;
        // The next step must be divined anew, even one of the same type.
        divined = false;
        currentInStage++;
        // When the last step of a stage is completed, play moves to the next stage, where there is
        // one, and its index resets to 0. After the final step, play stays on the last stage.
        if (currentInStage >= GetCurrentStage().Count && ritualStage < Stages.Count - 1)
        {
            ritualStage++;
            currentInStage = 0;
        }

        GhostController.Instance.AddToPower();

        MicrophoneRecord.Instance.recorder.active = false;

        EffectsManager.Instance.goodSound.Play();
        MusicManager.Instance.FadeAllOut();
        MusicManager.Instance.MusicCalm(1f);
    }

    // Update is called once per frame
    void Update ()
    {
        // Keypad plus completes the current step directly.
        if (Input.GetKeyUp(KeyCode.KeypadPlus))
            RitualComplete();

        CheckIfStageIsComplete();
    }

    void CheckIfStageIsComplete()
    {
        if (!divined)
            return;
        // A non-SPEAK step passes when its Ritual's active flag is the opposite of its inversion
        // flag: a normal step needs it on, an inverted one needs it off. IndexOf finds
        // currentInStage because types are unique within a stage.
        if (GetCurrentRitual() != SeanceStepTypes.SPEAK && GetRitualByName(GetCurrentRitual()).active == !GetCurrentStageInverted()[GetCurrentStage().IndexOf(GetCurrentRitual())])
            RitualComplete();
        else if (GetCurrentRitual() == SeanceStepTypes.SPEAK && GetRitualByName(GetCurrentRitual()).active)
            RitualComplete();
    }

    /// <summary>
    /// Returns the first Ritual whose type matches, or null if none does.
    /// </summary>
    public Ritual GetRitualByName(SeanceStepTypes ritual)
    {
        foreach (Ritual r in rituals)
            if (r.RitualType == ritual)
                return r;

        return null;
    }

    /// <summary>
    /// Returns NONE once the final step is completed.
    /// </summary>
    public SeanceStepTypes GetCurrentRitual()
    {
        if (currentInStage >= GetCurrentStage().Count)
            return SeanceStepTypes.NONE;
        return GetCurrentStage()[currentInStage];
    }

    public List<SeanceStepTypes> GetCurrentStage()
    {
        return GetStage(ritualStage);
    }

    public List<SeanceStepTypes> GetStage(int stage)
    {
        return Stages[stage];
    }

    public List<bool> GetCurrentStageInverted()
    {
        return GetStageInverted(ritualStage);
    }

    public List<bool> GetStageInverted(int stage)
    {
        return StagesInverted[stage];
    }
}
