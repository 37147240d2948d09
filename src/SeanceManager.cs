/*
 * Runs the board-spelling part of each seance step. The current step's name is spelled letter by
 * letter on a zoomed board. Finishing the word marks the step divined in RitualController, shows
 * the matching tarot card (turned over when the step is inverted) and plays a VHS noise effect
 * before closing the board. It also starts a SPEAK step by showing a sentence and starting the
 * microphone recording; CurrentStep is read from RitualController each time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class SeanceManager : SingletonComponent<SeanceManager>
{
    public PlayerKaraokeText playerTexter;

    public string[] stepNames;

    public SeanceStepTypes CurrentStep
    {
        get
        {
            return ritualController.GetCurrentRitual();
        }
    }

    public string CurrentStepName = string.Empty;

    public GameObject CloseupView, Letters;

    public bool BoardZoomed = false;
    public Text CompletionText;

    public int CurrentLetter = 0;
    public postVHSPro vhs;
    public RitualController ritualController;

    public tk2dSprite card;

    bool _finishing = false;
    /// <summary>
    /// _lastStep starts as NONE, so the first Update with a real step loads that step's name.
    /// </summary>
    SeanceStepTypes _lastStep;
	
	// Update is called once per frame
	void Update () {
        // After the final step there is nothing left to spell.
        if (CurrentStep == SeanceStepTypes.NONE)
            return;

        if (BoardZoomed && Input.GetKeyUp(KeyCode.Minus))
            GoToNext();

        // On a step change the spelling restarts and divined is cleared, so the new step must be
        // spelled before it can complete.
        if (_lastStep != CurrentStep)
        {
            // NONE is 0, so stepNames starts at SPEAK, which reads index 0.
            CurrentStepName = stepNames[(int)CurrentStep -1];
            CurrentLetter = 0;
            ritualController.divined = false;
        }

            

        _lastStep = CurrentStep;
    }

    public void FinishOuiji()
    {
        _finishing = true;
        StartCoroutine(StartBoardEffects());
        CurrentLetter = 0;

        ritualController.divined = true;

        card.gameObject.SetActive(true);
        // Step names other than these three leave the card's previous sprite.
        switch (CurrentStepName)
        {
            case "Hierophant":
                card.SetSprite("Hierophant");
                break;
            case "Star":
                card.SetSprite("The Star");
                break;
            case "Strength":
                card.SetSprite("Strength");
                break;
        }
        // Rotation is reset first so that a flip from an earlier inverted step does not carry
        // over.
        card.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));

        if (RitualController.Instance.GetCurrentStageInverted()[RitualController.Instance.currentInStage])
            card.transform.Rotate(new Vector3(0, 0, 180));

        EffectsManager.Instance.CuriousSound.Play();
        MusicManager.Instance.FadeAllOut();
        MusicManager.Instance.MusicCalm(1f);

        Invoke("DisableCard", 9f);
    }

    void DisableCard()
    {
        Debug.Log("yes))");
        card.gameObject.SetActive(false);
    }

    IEnumerator StartBoardEffects()
    {
        float timer = 0f;

        glowBoard.GetComponent<CanvasGroup>().alpha = 0f;

        float initialNoise = vhs.tapeNoiseTH;
        float initialSpeed = vhs.tapeNoiseSpeed;

        var asource = CreepySoundManager.Instance.PlayVHSNoises(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(0.5f, 0.8f));

        // For two seconds the tape noise eases toward 0.1 while the glow fades in at 0.5 per
        // second, reaching 0.65 after 1.3 seconds.
        while (timer <= 2f)
        {
            vhs.tapeNoiseTH = Mathf.Lerp(vhs.tapeNoiseTH, 0.1f, 2f * Time.deltaTime);

            glowBoard.GetComponent<CanvasGroup>().alpha = Mathf.MoveTowards(glowBoard.GetComponent<CanvasGroup>().alpha, 0.65f, 0.5f * Time.deltaTime);

            timer += Time.deltaTime;

            yield return null;
        }

        UnzoomBoard();

        yield return new WaitForSeconds(1f);

        // MoveTowards lands exactly on its target, so this exact comparison ends; a noise gap of
        // 0.4 takes 0.8 seconds to close.
        while (vhs.tapeNoiseTH != initialNoise)
        {
            asource.volume = Mathf.MoveTowards(asource.volume, 0f, 2f * Time.deltaTime);
            vhs.tapeNoiseTH = Mathf.MoveTowards(vhs.tapeNoiseTH, initialNoise, 0.5f * Time.deltaTime);

            yield return null;
        }

        _finishing = false;
    }

    public string[] randomText;

    public void PrepSpeak()
    {
        int whichPlayer = UnityEngine.Random.Range(0, 2);

        int randomTextIndex = UnityEngine.Random.Range(0, randomText.Length);

        string sentence = randomText[randomTextIndex];

        List<string> words = sentence.Split(' ').ToList();
        // Inverted SPEAK steps scramble the sentence's word order.
        if (RitualController.Instance.GetCurrentStageInverted()[RitualController.Instance.currentInStage])
            words.Shuffle();
        

        string newSentence = string.Join(" ",words.ToArray());

        // The label reads PLAYER 1 or PLAYER 2. The text waits 2.5 seconds and stays up for 8, and
        // the recording is started with the same 8.
        playerTexter.ShowText("PLAYER " + (whichPlayer + 1), newSentence, 8f, 2.5f);

        CreepySoundManager.Instance.PlayCreepyActionNoise(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(0.5f, 0.8f));
        MicrophoneRecord.Instance.StartRecording(8);
        
    }

    public void DrawRandom()
    {

    }

    public void HighlightLetter(int id)
    {
        if (_finishing)
            return;

        int i = 0;
        foreach (Transform letter in Letters.transform)
        {
            // Letters' children must run A to Z. Subtracting 65, the code of 'A', turns 'S' into
            // 18, so the nineteenth child turns green.
            if (i == (CurrentStepName.ToUpper())[CurrentLetter] - 65)
                letter.GetComponent<Text>().color = new Color(144 / 255f, 227 / 255f, 115 / 255f);
            else
                letter.GetComponent<Text>().color = new Color(0, 0, 0);
            i++;
        }
    }

    public void GoToNext()
    {
        CurrentLetter++;

        string ltext = string.Empty;
        // Rebuilds the typed prefix: for "Star" with CurrentLetter 2, the text reads ST.
        for (int i = 0; i < CurrentLetter; i++)
        {
            ltext += CurrentStepName[i];
        }
        CompletionText.text = ltext.ToUpper();

        // With "Star", the fourth advance makes CurrentLetter 4, equal to the length, so the word
        // finishes; the _finishing test stops a running finish from starting again.
        if (!_finishing && CurrentLetter >= CurrentStepName.Length)
            FinishOuiji();
        else
            HighlightLetter(CurrentLetter);
    }

    public GameObject glowBoard;

    public void ZoomBoard()
    {
        CreepySoundManager.Instance.PlayCreepyActionNoise(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(0.2f, 0.3f));

        glowBoard.GetComponent<CanvasGroup>().alpha = 0f;
        CloseupView.SetActive(true);
        BoardZoomed = true;

        // Reopening clears _finishing and redraws the typed prefix, so an interrupted word resumes
        // at its current letter.
        _finishing = false;

        string ltext = string.Empty;
        for (int i = 0; i < CurrentLetter; i++)
        {
            ltext += CurrentStepName[i];
        }
        CompletionText.text = ltext.ToUpper();

        HighlightLetter(CurrentLetter);
    }

    public void UnzoomBoard()
    {
        CreepySoundManager.Instance.PlayCreepyActionNoise(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(0.2f, 0.3f));

        CloseupView.SetActive(false);
        BoardZoomed = false;
    }
}
