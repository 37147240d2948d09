// The start: plays the engine's part. It builds the seance room, runs frames, takes the player's
// actions from standard input, one a line, and shows the room after each.
using System;
using System.Globalization;
using UnityEngine;

var room = new Room();
// One frame before the first Show, so every script's Start has run and the ritual stages exist.
Engine.Frame();
Show();
// One action per line until end of input; each action runs its frames, then the room is shown.
for (string line; (line = Console.ReadLine()) != null;)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    float seconds = 0;
    // Matching on the rejoined words ignores extra spaces, so "  click   salt" is the same action.
    switch (string.Join(" ", words))
    {
        // Button actions call the handler at once, with no frame; Engine.Call prints an exception
        // in one line and the loop goes on.
        case "zoom": Engine.Call(room.seance.ZoomBoard); break;
        case "unzoom": Engine.Call(room.seance.UnzoomBoard); break;
        case "begin": Engine.Call(room.ritualController.BeginRitual); break;
        // A key action is one frame in which that key is released, which is what GetKeyUp reports.
        case "minus": Engine.Frame(KeyCode.Minus); break;
        case "plus": Engine.Frame(KeyCode.KeypadPlus); break;
        case "click recorder": Engine.Click(room.recorder.gameObject); break;
        case "click candle": Engine.Click(room.candle.gameObject); break;
        case "click salt": Engine.Click(room.salt.gameObject); break;
        // The invariant culture reads "1.5" in any locale; Run rounds to whole frames at 60 a
        // second, so "wait 0.5" runs 30.
        case var _ when words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds):
            Engine.Run(seconds);
            break;
        default:
            Console.WriteLine("actions: zoom, unzoom, begin, minus, plus, click recorder|candle|salt, wait SECONDS");
            // continue skips Show, since nothing ran.
            continue;
    }
    Show();
}

void Show()
{
    var rituals = room.ritualController;
    var current = rituals.GetCurrentRitual();
    // NONE means every step is done; otherwise the step's enum value minus one indexes stepNames.
    string step = current != SeanceStepTypes.NONE ? room.seance.stepNames[(int)current - 1] : "none, the ritual is done";
    Console.WriteLine($"-- {Time.time:0.00}s | stage {rituals.ritualStage} step {rituals.currentInStage}: {step}, divined {rituals.divined} | performingRitual {rituals.performingRitual} | ghost power {room.ghost.power}");
    if (room.seance.BoardZoomed)
        Console.WriteLine($"   board: spelled \"{room.seance.CompletionText.text}\", lit {room.LitLetter ?? "none"}");
    if (room.seance.card.gameObject.activeSelf)
        Console.WriteLine($"   card: {room.seance.card.spriteName}{(room.seance.card.transform.rotation.eulerAngles.z == 180 ? ", upside down" : "")}");
    var karaoke = room.seance.playerTexter;
    if (karaoke.gameObject.activeSelf)
        Console.WriteLine($"   text: {karaoke.texts[0].text} ({karaoke.texts[1].transform.parent.GetComponent<RectTransform>().offsetMax.x / karaoke.texts[0].GetComponent<RectTransform>().rect.width:P0} revealed)");
    Console.WriteLine($"   candle {(room.candle.active ? "lit" : "out")} | salt {(room.salt.active ? "laid" : "not laid")} | webcam {(room.webcam.hasWebCam ? "on" : "off")}");
}
