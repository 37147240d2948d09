/*
 * Plays the room through the stub engine and checks the ritual stages, the board spelling, the
 * card, the karaoke prompt, step completion, the webcam and the singleton lookup. Each test builds
 * a new Room, whose LoadScene empties the static engine state, then drives it with frames, keys
 * and clicks. Play can move a chosen step to the front of stage 0 with a chosen inverted flag, so
 * a test knows which name, card and completion rule come first; Divine spells that name.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// One class, so the tests run one at a time: the engine's state is static.
public class SeanceTests
{
    // The room after its first frame; a step given is moved to the front of stage 0 with that flag.
    static Room Play(SeanceStepTypes step = SeanceStepTypes.NONE, bool inverted = false)
    {
        var room = new Room();
        // Start runs in this frame and fills Stages, so the reordering below has to follow it.
        Engine.Frame();
        if (step != SeanceStepTypes.NONE)
        {
            room.ritualController.Stages[0].Remove(step);
            room.ritualController.Stages[0].Insert(0, step);
            room.ritualController.StagesInverted[0][0] = inverted;
            Engine.Frame();
        }
        return room;
    }

    static void Divine(Room room)
    {
        room.seance.ZoomBoard();
        // One Minus frame per letter, then a plain frame: "Star" takes four key frames and one
        // more.
        foreach (char letter in room.seance.CurrentStepName)
            Engine.Frame(KeyCode.Minus);
        Engine.Frame();
    }

    [Fact]
    public void StartBuildsThreeStagesOfDistinctSteps()
    {
        var room = Play();
        var rituals = room.ritualController;
        // Stage sizes are 3, 2 and 1 with no step repeated in a stage; StagesInverted holds one
        // flag per step.
        Assert.Equal(new[] { 3, 2, 1 }, rituals.Stages.Select(stage => stage.Count));
        Assert.All(rituals.Stages, stage => Assert.Equal(stage.Count, stage.Distinct().Count()));
        Assert.DoesNotContain(SeanceStepTypes.NONE, rituals.Stages.SelectMany(stage => stage));
        Assert.Equal(new[] { 3, 2, 1 }, rituals.StagesInverted.Select(flags => flags.Count));
        Assert.Equal(room.seance.stepNames[(int)rituals.GetCurrentRitual() - 1], room.seance.CurrentStepName);
    }

    [Fact]
    public void MinusSpellsTheNameOnlyWhileZoomed()
    {
        var room = Play(SeanceStepTypes.LIGHT_CANDLE);
        // Before ZoomBoard a Minus frame spells nothing.
        Engine.Frame(KeyCode.Minus);
        Assert.Equal(0, room.seance.CurrentLetter);
        room.seance.ZoomBoard();
        Assert.True(room.seance.CloseupView.activeSelf);
        // Zooming lights the S of "Star"; two Minus frames spell "ST" and move the light to A.
        Assert.Equal("S", room.LitLetter);
        Engine.Frame(KeyCode.Minus);
        Engine.Frame(KeyCode.Minus);
        Assert.Equal("ST", room.seance.CompletionText.text);
        Assert.Equal("A", room.LitLetter);
    }

    [Fact]
    public void LastLetterRevealsTheCardAndTheBoardCloses()
    {
        // SPEAK inverted gives the Hierophant card turned 180; LIGHT_CANDLE upright gives The Star
        // unturned.
        foreach (var (step, inverted, sprite, turn) in new[] { (SeanceStepTypes.SPEAK, true, "Hierophant", 180f), (SeanceStepTypes.LIGHT_CANDLE, false, "The Star", 0f) })
        {
            var room = Play(step, inverted);
            var card = room.seance.card;
            Divine(room);
            Assert.True(room.ritualController.divined);
            Assert.Equal(sprite, card.spriteName);
            Assert.Equal(turn, card.transform.rotation.eulerAngles.z);
            Assert.True(room.seance.vhs.tapeNoiseTH < 0.5f);
            // From the divining: by 4 s the board is closed and the noise is back at 0.5; the card
            // still shows at 8.8 s and is gone at 9 s.
            Engine.Run(4);
            Assert.False(room.seance.CloseupView.activeSelf);
            Assert.Equal(0.5f, room.seance.vhs.tapeNoiseTH);
            Engine.Run(4.8f);
            Assert.True(card.gameObject.activeSelf);
            Engine.Run(0.2f);
            Assert.False(card.gameObject.activeSelf);
        }
    }

    [Fact]
    public void RecorderPromptsThePhraseAndTheRecordingCompletesSpeak()
    {
        const string phrase = "one two three four five six seven eight nine ten";
        foreach (bool inverted in new[] { false, true })
        {
            var room = Play(SeanceStepTypes.SPEAK, inverted);
            var karaoke = room.seance.playerTexter;
            var reveal = karaoke.texts[1].transform.parent.GetComponent<RectTransform>();
            room.seance.randomText = new[] { phrase };
            Divine(room);
            Engine.Click(room.recorder.gameObject);
            Assert.Matches(@"^\[PLAYER [12]\] ", karaoke.texts[0].text);
            // "[PLAYER n] " is 11 characters, so Substring(11) leaves the words.
            string words = karaoke.texts[0].text.Substring(11);
            // Inverted, the words come shuffled but the same; not inverted, they keep the phrase's
            // order.
            Assert.Equal(inverted, words != phrase.ToUpper());
            Assert.Equal(phrase.ToUpper().Split(' ').OrderBy(word => word), words.Split(' ').OrderBy(word => word));
            // From about the click: still 0 revealed at 2.4 s, all 600 at 7.9 s with the text up,
            // then at 8.1 s the text hides and the step completes.
            Engine.Run(2.4f);
            Assert.Equal(0, reveal.offsetMax.x);
            Engine.Run(5.5f);
            Assert.Equal(600, reveal.offsetMax.x);
            Assert.True(karaoke.gameObject.activeSelf);
            Assert.Equal(0, room.ritualController.currentInStage);
            Engine.Run(0.2f);
            Assert.False(karaoke.gameObject.activeSelf);
            Assert.Equal(1, room.ritualController.currentInStage);
            Assert.False(room.ritualController.GetRitualByName(SeanceStepTypes.SPEAK).active);
            // A second click, with SPEAK done, brings no prompt.
            Engine.Click(room.recorder.gameObject);
            Assert.False(karaoke.gameObject.activeSelf);
        }
    }

    [Fact]
    public void CandleAndSaltCompleteOnceDivinedInTheStateOppositeTheFlag()
    {
        var room = Play(SeanceStepTypes.LIGHT_CANDLE, false);
        // Candle with flag false: lit before divining does not complete; divining it then
        // completes at once.
        Engine.Click(room.candle.gameObject);
        Assert.True(room.candle.active);
        Assert.Equal(0, room.ritualController.currentInStage);
        Divine(room);
        Assert.Equal(1, room.ritualController.currentInStage);

        room = Play(SeanceStepTypes.SALT_CIRCLE, true);
        Engine.Click(room.salt.gameObject);
        Divine(room);
        // Salt with flag true: laid and divined does not complete; sweeping it away does.
        Assert.Equal(0, room.ritualController.currentInStage);
        Engine.Click(room.salt.gameObject);
        Assert.False(room.salt.active);
        Assert.Equal(1, room.ritualController.currentInStage);
    }

    [Fact]
    public void CompletedStepsMoveThroughTheStagesAndStopAfterTheLast()
    {
        var room = Play();
        var rituals = room.ritualController;
        var seen = new (int, int, int)[7];
        for (int i = 0; i < seen.Length; i++)
        {
            seen[i] = (rituals.ritualStage, rituals.currentInStage, room.ghost.power);
            Engine.Frame(KeyCode.KeypadPlus);
        }
        // Each KeypadPlus frame completes one step, raising ghost power by one; stages end after
        // 3, 2 and 1 steps, and the seventh press changes nothing.
        Assert.Equal(new[] { (0, 0, 0), (0, 1, 1), (0, 2, 2), (1, 0, 3), (1, 1, 4), (2, 0, 5), (2, 1, 6) }, seen);
        Assert.Equal((2, 1, 6), (rituals.ritualStage, rituals.currentInStage, room.ghost.power));
        Assert.Equal(SeanceStepTypes.NONE, room.seance.CurrentStep);

        // A stage that begins with the step just completed has its card spelled again.
        room = Play(SeanceStepTypes.SPEAK);
        rituals = room.ritualController;
        // Stage 0 becomes SPEAK alone and stage 1 starts with SPEAK, so completing it lands on
        // that same step with divined reset.
        rituals.Stages[0].RemoveRange(1, 2);
        rituals.Stages[1].Remove(SeanceStepTypes.SPEAK);
        rituals.Stages[1].Insert(0, SeanceStepTypes.SPEAK);
        Divine(room);
        Engine.Frame(KeyCode.KeypadPlus);
        Assert.Equal((1, 0, false), (rituals.ritualStage, rituals.currentInStage, rituals.divined));
    }

    [Fact]
    public void WebcamFeedsTheRendererOrHidesItself()
    {
        // The stub's device list is settable, so each case sets it before Play builds the webcam.
        WebCamTexture.devices = new[] { new WebCamDevice { name = "camera" } };
        var room = Play();
        Assert.True(room.webcam.hasWebCam);
        Assert.IsType<WebCamTexture>(room.webcam.GetComponent<Renderer>().material.mainTexture);

        WebCamTexture.devices = new WebCamDevice[0];
        room = Play();
        Assert.False(room.webcam.hasWebCam);
        // With no camera the webcam's object hides itself.
        Assert.False(room.webcam.gameObject.activeSelf);
    }

    [Fact]
    public void SingletonFindsTheScenesComponentOrWarns()
    {
        Assert.Same(Play().ghost, SingletonComponent<GhostController>.Instance);
        // A second scene yields its own ghost, not the first scene's.
        Assert.Same(Play().ghost, SingletonComponent<GhostController>.Instance);
        Engine.LoadScene();
        var stdout = Console.Out;
        var output = new StringWriter();
        // Console output is captured to check the warning printed when the scene has no
        // GhostController.
        Console.SetOut(output);
        Assert.Null(SingletonComponent<GhostController>.Instance);
        Console.SetOut(stdout);
        Assert.Contains("Instance is not found.", output.ToString());
    }
}
