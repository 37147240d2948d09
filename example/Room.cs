// The seance room: the objects, the game's scripts and the inspector values that Unity would load
// from the scene file, built on a newly loaded scene.
using UnityEngine;
using UnityEngine.UI;

public class Room
{
    public readonly RitualController ritualController;
    public readonly SeanceManager seance;
    public readonly Ritual candle, salt;
    public readonly RecorderTrigger recorder;
    public readonly GhostController ghost;
    public readonly WebcamEater webcam;

    public Room()
    {
        // Empties the scene first, so each new Room starts with no objects and no pending
        // coroutines or Invokes from an earlier one.
        Engine.LoadScene();
        ghost = Add<GhostController>("Ghost");
        var effects = Add<EffectsManager>("Effects");
        effects.goodSound = effects.gameObject.AddComponent<AudioSource>();
        effects.CuriousSound = effects.gameObject.AddComponent<AudioSource>();
        var music = Add<MusicManager>("Music");
        // The calm track is the first of the two tracks, so FadeAllOut also fades what MusicCalm
        // raised.
        music.tracks = new[] { music.gameObject.AddComponent<AudioSource>(), music.gameObject.AddComponent<AudioSource>() };
        music.calmTrack = music.tracks[0];
        var sounds = Add<CreepySoundManager>("CreepySounds");
        sounds.vhsSource = sounds.gameObject.AddComponent<AudioSource>();
        sounds.creepyActionSource = sounds.gameObject.AddComponent<AudioSource>();
        sounds.vhsNoises = new[] { new AudioClip(), new AudioClip() };
        sounds.creepyActionNoises = new[] { new AudioClip(), new AudioClip() };

        var microphone = Add<MicrophoneRecord>("Microphone");
        // SPEAK's Ritual sits on the microphone's own object, and StopRecording sets it active
        // when a recording ends.
        microphone.recorder = AddRitual(microphone.gameObject, SeanceStepTypes.SPEAK);
        candle = AddRitual(new GameObject("Candle"), SeanceStepTypes.LIGHT_CANDLE);
        salt = AddRitual(new GameObject("Salt"), SeanceStepTypes.SALT_CIRCLE);
        ritualController = Add<RitualController>("RitualController");
        ritualController.rituals = new[] { microphone.recorder, candle, salt };
        recorder = Add<RecorderTrigger>("Recorder");

        seance = Add<SeanceManager>("SeanceManager");
        seance.ritualController = ritualController;
        seance.stepNames = new[] { "Hierophant", "Star", "Strength" };
        seance.randomText = new[] { "We call the spirits of this house", "Show us a sign", "Speak to us through the board" };
        seance.CloseupView = new GameObject("CloseupView");
        seance.Letters = new GameObject("Letters");
        // Letters hangs under CloseupView, so hiding CloseupView below leaves every letter
        // inactive in the hierarchy.
        seance.Letters.transform.parent = seance.CloseupView.transform;
        // Twenty-six children in A to Z order, the order LitLetter searches them in.
        for (char letter = 'A'; letter <= 'Z'; letter++)
            Add<Text>(letter.ToString(), seance.Letters.transform).text = letter.ToString();
        seance.CompletionText = Add<Text>("CompletionText", seance.CloseupView.transform);
        seance.glowBoard = Add<CanvasGroup>("GlowBoard", seance.CloseupView.transform).gameObject;
        seance.CloseupView.SetActive(false);
        seance.card = Add<tk2dSprite>("Card");
        seance.card.gameObject.SetActive(false);
        seance.vhs = Add<postVHSPro>("Camera");
        // 0.5 is the resting tape noise: the tests expect it lower just after a divining and back
        // at 0.5 four seconds later.
        seance.vhs.tapeNoiseTH = 0.5f;

        var karaoke = Add<PlayerKaraokeText>("PlayerText");
        var lineSize = new Vector2(600, 40);
        // Reveal starts 0 wide; its offsetMax.x is the revealed width of the 600-wide line, which
        // Show divides by.
        var reveal = new GameObject("Reveal").AddComponent<RectTransform>();
        reveal.parent = karaoke.transform;
        karaoke.texts = new[] { Add<Text>("Line", karaoke.transform, lineSize), Add<Text>("RevealedLine", reveal, lineSize) };
        karaoke.scrollSpeed = 300f;
        karaoke.gameObject.SetActive(false);
        seance.playerTexter = karaoke;

        webcam = Add<WebcamEater>("Webcam");
        // The Renderer that WebcamEater puts its camera texture on, where the webcam test reads
        // it.
        webcam.gameObject.AddComponent<Renderer>();
    }

    /// <summary>The board's letter lit for the next step of the spelling, or null.</summary>
    public string LitLetter
    {
        get
        {
            // A letter is lit when its green channel is above zero; with several lit, the earliest
            // in A to Z order is returned.
            foreach (Transform letter in seance.Letters.transform)
                if (letter.GetComponent<Text>().color.g > 0)
                    return letter.GetComponent<Text>().text;
            return null;
        }
    }

    static T Add<T>(string name, Transform parent = null, Vector2? size = null) where T : Component, new()
    {
        var gameObject = new GameObject(name);
        // The RectTransform replaces the plain transform, so it must come before the parent is
        // set, or the parent would be lost with the old transform.
        if (size != null)
            gameObject.AddComponent<RectTransform>().sizeDelta = size.Value;
        gameObject.transform.parent = parent;
        return gameObject.AddComponent<T>();
    }

    static Ritual AddRitual(GameObject gameObject, SeanceStepTypes type)
    {
        // The Ritual joins whatever components the object already has, as on the microphone
        // object.
        var ritual = gameObject.AddComponent<Ritual>();
        ritual.RitualType = type;
        return ritual;
    }
}
