/*
 * Builds the game's whole object tree in code: the score and click-sound managers, the menu with
 * its music and quit buttons, a head and laser controller, a spawner with rows of spawn points and
 * inactive target templates, and five levels with one menu button each. Every object comes from
 * Make, which creates it switched off and queues it in madeActive only if it should start on. The
 * constructor switches the queued objects on at the end, so each script wakes with its fields
 * already wired. The scripts that differ only by level number are looked up by name and wired by
 * field and method name through Set and Listener. A host then drives play with Point, Standing and
 * Lit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SpatialTracking;
using UnityEngine.UI;
using UnityEngine.Video;
using Valve.VR.Extras;

/// <summary>
/// The game's one scene, built in code as the editor's scene would hold it: every object is made
/// inactive, its fields are set, and then the active ones are switched on in the order made.
/// </summary>
public class GameScene
{
    public readonly ScoreManager scoreManager;
    public readonly GameObject menu;
    /// <summary>
    /// Index n - 1 holds level n's entry, and the same holds for bestTexts, menuStars and levels.
    /// </summary>
    public readonly GameObject[] levelButtons = new GameObject[5];
    public readonly TMP_Text[] bestTexts = new TMP_Text[5];
    public readonly GameObject[] menuStars = new GameObject[5];
    public readonly AudioSource music;
    public readonly GameObject musicButton;
    public readonly GameObject quitButton;
    public readonly Animator menuAnimator;
    public readonly SoundFXManager soundFX;
    public readonly GameObject head;
    public readonly lasers laser;
    internal readonly AudioBasedSpawner2 spawner;
    public readonly GameObject targets;
    public readonly Level[] levels = new Level[5];

    /// <summary>
    /// Objects created with active set, in creation order. A parent is always made before its
    /// children, so switching them on in this order activates parents first.
    /// </summary>
    private readonly List<GameObject> madeActive = new List<GameObject>();

    /// <summary>
    /// One level's root and the panels, buttons and scripts under it.
    /// </summary>
    public class Level
    {
        /// <summary>
        /// Made inactive; the level's menu button hands it to Open as panelToOpen.
        /// </summary>
        public GameObject root;
        public AudioSource song;
        /// <summary>
        /// Typed as MonoBehaviour because its class, VisualEvents followed by the level number, is
        /// chosen by name at run time.
        /// </summary>
        public MonoBehaviour visualEvents;
        public Transform[] bars;
        public VideoPlayer video;
        public MonoBehaviour pauseManager;
        public GameObject staticPanel;
        public GameObject pauseButton;
        public GameObject pausePanel;
        public GameObject resumeButton;
        public GameObject restartButton;
        public GameObject menuButton;
        public GameObject finishPanel;
        public GameObject starsParent;
        public GameObject againButton;
        public GameObject doneButton;
    }

    /// <summary>
    /// The song is every level's song and the menu's music.
    /// </summary>
    public GameScene(AudioClip song)
    {
        // Its per-level text and star fields are filled later, by name, in MakeLevelButton.
        GameObject manager = Make("ScoreManager", null);
        scoreManager = manager.AddComponent<ScoreManager>();

        GameObject fx = Make("SoundFXManager", null);
        soundFX = fx.AddComponent<SoundFXManager>();
        AudioSource clickSource = Make("Click Source", fx.transform).AddComponent<AudioSource>();
        // Keeps the click source from starting when its object is switched on.
        clickSource.playOnAwake = false;
        soundFX.soundFXObject = clickSource;
        // 4410 frames at 44100 Hz on one channel make a 0.1 s clip; no sample data is written into
        // it.
        soundFX.audioclip = AudioClip.Create("click", 4410, 1, 44100, false);

        menu = Make("Menu", null);
        music = menu.AddComponent<AudioSource>();
        // playOnAwake keeps its default, so the menu music starts when the menu is switched on at
        // the end of the constructor.
        music.clip = song;
        menuAnimator = menu.AddComponent<Animator>();
        menu.AddComponent<AnimChange>().animator = menuAnimator;
        musicButton = MakeButton("Music", menu.transform);
        BgMusic_On_Off toggle = musicButton.AddComponent<BgMusic_On_Off>();
        toggle.bgMusicSource = music;
        toggle.buttonImage = musicButton.GetComponent<Image>();
        // The sprites carry only a name, which is enough for the toggle to swap between them.
        toggle.iconMusicOn = new Sprite { name = "Music On" };
        toggle.iconMusicOff = new Sprite { name = "Music Off" };
        // Starts on the music-on icon, matching the music that plays once the menu activates.
        toggle.buttonImage.sprite = toggle.iconMusicOn;
        musicButton.GetComponent<Button>().onClick.AddListener(toggle.ToggleMusic);
        quitButton = MakeButton("Quit", menu.transform);
        // The AppCloser is added in the same expression that registers its CloseApp as the click
        // listener.
        quitButton.GetComponent<Button>().onClick.AddListener(quitButton.AddComponent<AppCloser>().CloseApp);

        GameObject rig = Make("Camera Rig", null);
        head = Make("Head", rig.transform);
        head.AddComponent<restrictHMD>();
        head.AddComponent<TrackedPoseDriver>();
        head.AddComponent<DisableTrackedPoseDriver>();
        laser = Make("Controller", rig.transform).AddComponent<lasers>();

        MakeParticles("Particle Death", "particle_death");
        MakeParticles("Particle Clicked", "particle_clicked");
        GameObject spawnerObject = Make("Spawner", null);
        spawnerObject.transform.position = new Vector3(0, 1.5f, 2);
        spawnerObject.transform.localScale = new Vector3(2, 1, 0);
        spawner = spawnerObject.AddComponent<AudioBasedSpawner2>();
        targets = Make("Targets", null);
        // Spawned targets go under this root, the only place Standing looks.
        spawner.parent = targets.transform;
        // Each row spaces its points evenly between the two ends. Outer, for example, gets 6
        // points whose x runs -1.5, -0.9, -0.3, 0.3, 0.9, 1.5.
        spawner.spawnPoints = MakePoints("Outer", 6, new Vector3(-1.5f, 2.2f, 2), new Vector3(1.5f, 2.2f, 2));
        spawner.spawnPoints_center = MakePoints("Centre", 6, new Vector3(-0.75f, 1.8f, 2), new Vector3(0.75f, 1.8f, 2));
        spawner.spawnPoints_center_center = MakePoints("Centre Centre", 3, new Vector3(-0.3f, 1.4f, 2), new Vector3(0.3f, 1.4f, 2));
        spawner.spawPoints_zigzag = MakePoints("Zigzag", 6, new Vector3(-1.2f, 1f, 2), new Vector3(1.2f, 1f, 2));
        spawner.spawnPoints_spiral = MakePoints("Spiral", 8, new Vector3(-1f, 0.6f, 2), new Vector3(1f, 0.6f, 2));
        // Templates are created inactive and never queued, so their scripts stay dormant. The
        // arguments are the name, the delay and score_max; the tutorial variants get longer
        // delays.
        spawner.objectPrefab = MakePress("Press Target", 2f, 100);
        spawner.objectPrefab_triger_tut = MakePress("Press Tutorial", 4f, 100);
        spawner.objectPrefab_hover = MakeHover("Hover Target", 2f, 50);
        spawner.objectPrefab_hover_tut = MakeHover("Hover Tutorial", 4f, 50);
        // The last two arguments are the clicks required and the scale. Press10 needs 10 clicks at
        // scale 0.8, and Press10 Small needs 5 clicks at 0.5.
        spawner.objectPrefab_press10 = MakeMultiPress("Press10", 4f, 300, 10, 0.8f);
        spawner.objectPrefab_press10small = MakeMultiPress("Press10 Small", 3f, 200, 5, 0.5f);
        spawner.objectPrefab_press10_tut = MakeMultiPress("Press10 Tutorial", 6f, 300, 10, 0.8f);
        spawner.objectPrefab_button_two = MakeArrow("Button Two", 3f, 150);

        for (int n = 1; n <= 5; n++)
        {
            // The level must exist before its button, because MakeLevelButton reads levels[n -
            // 1].root.
            levels[n - 1] = MakeLevel(n, song);
            MakeLevelButton(n);
        }

        // Only here do Awake and OnEnable run, after every field and listener above has been set.
        foreach (GameObject gameObject in madeActive)
        {
            gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// The laser enters the target, clicks it unless it reacts to hover alone, and leaves.
    /// </summary>
    public void Point(GameObject target)
    {
        // The event carries only the target's transform.
        PointerEventArgs e = new PointerEventArgs { target = target.transform };
        laser.OnPointerIn(e);
        // Hover targets carry this tag from MakeHover and have no Button, so they get only the
        // enter and leave calls.
        if (!target.CompareTag("ButtonUI_hover"))
        {
            laser.OnPointerClick(e);
        }
        laser.OnPointerOut(e);
    }

    /// <summary>
    /// The spawned targets still shown.
    /// </summary>
    public List<GameObject> Standing()
    {
        // Reads only direct children of the targets root. An inactive root makes every child fail
        // activeInHierarchy, so the list comes back empty.
        return Enumerable.Range(0, targets.transform.childCount)
            .Select(i => targets.transform.GetChild(i).gameObject)
            .Where(t => t.activeInHierarchy)
            .ToList();
    }

    /// <summary>
    /// How many of a stars parent's stars are lit.
    /// </summary>
    public static int Lit(GameObject stars)
    {
        // Uses activeSelf, so stars count even while their panel is hidden. MakeStars makes three,
        // so the result runs from 0 to 3.
        return Enumerable.Range(0, stars.transform.childCount).Count(i => stars.transform.GetChild(i).gameObject.activeSelf);
    }

    /// <summary>
    /// Sets a script's public field by name, for the scripts that differ only in their level.
    /// </summary>
    private static void Set(object target, string field, object value)
    {
        // Reads public instance fields only. If the name is misspelt, GetField returns null and
        // the call throws.
        target.GetType().GetField(field).SetValue(target, value);
    }

    private static UnityAction Listener(Component target, string method)
    {
        // Binds an instance method by name, e.g. ChooseLevel3 or PauseGame. The method must be
        // void and take no parameters, or CreateDelegate throws.
        return (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), target, method);
    }

    private GameObject Make(string name, Transform parent, bool active = true, string tag = "Untagged")
    {
        GameObject gameObject = new GameObject(name) { tag = tag };
        // Switched off before any component is added, so AddComponent wakes no script until the
        // constructor activates the object.
        gameObject.SetActive(false);
        gameObject.transform.SetParent(parent);
        if (active)
        {
            // Objects made with active false (templates, level roots, pause and finish panels,
            // stars) stay off until a script switches them on.
            madeActive.Add(gameObject);
        }
        return gameObject;
    }

    private GameObject MakeButton(string name, Transform parent, string tag = "Main_UI", bool active = true)
    {
        GameObject button = Make(name, parent, active, tag);
        // Menu and panel buttons are black; target buttons, tagged ButtonUI, are grey.
        button.AddComponent<Image>().color = tag == "Main_UI" ? Color.black : Color.grey;
        button.AddComponent<Button>();
        return button;
    }

    private TMP_Text MakeText(string name, Transform parent)
    {
        return Make(name, parent).AddComponent<TextMeshProUGUI>();
    }

    private GameObject MakeStars(string name, Transform parent, string tag = "Untagged")
    {
        GameObject stars = Make(name, parent, true, tag);
        for (int i = 1; i <= 3; i++)
        {
            // Stars start off; a star counts as lit in Lit only when something switches it on.
            Make("Star " + i, stars.transform, false);
        }
        return stars;
    }

    /// <summary>
    /// Points evenly spaced on a row from first to last.
    /// </summary>
    private Transform[] MakePoints(string name, int count, Vector3 first, Vector3 last)
    {
        GameObject row = Make(name + " Points", null);
        Transform[] points = new Transform[count];
        for (int i = 0; i < count; i++)
        {
            points[i] = Make(name + " " + (i + 1), row.transform).transform;
            // t runs from 0 to 1 in count - 1 steps. With 3 points it is 0, 0.5 and 1, which puts
            // Centre Centre at x -0.3, 0 and 0.3.
            points[i].position = Vector3.Lerp(first, last, i / (float)(count - 1));
        }
        return points;
    }

    private void MakeParticles(string name, string tag)
    {
        // main is a struct, but its setter writes through to the particle system, so assigning the
        // copy's duration is enough.
        ParticleSystem.MainModule main = Make(name, null, true, tag).AddComponent<ParticleSystem>().main;
        main.duration = 1f;
    }

    private GameObject MakePress(string name, float delay, int score)
    {
        GameObject prefab = MakeButton(name, null, "ButtonUI", false);
        PressButton press = prefab.AddComponent<PressButton>();
        press.delay = delay;
        press.score_max = score;
        prefab.GetComponent<Button>().onClick.AddListener(press.OnClick);
        GameObject ring = Make("Ring", prefab.transform);
        ring.AddComponent<AnimationManager>().animator = ring.AddComponent<Animator>();
        return prefab;
    }

    private GameObject MakeHover(string name, float delay, int score)
    {
        // Gets an Image but no Button, so it is never clicked, only hovered.
        GameObject prefab = Make(name, null, false, "ButtonUI_hover");
        prefab.AddComponent<Image>().color = Color.grey;
        DeleteOnHover hover = prefab.AddComponent<DeleteOnHover>();
        hover.delay = delay;
        hover.score_max = score;
        return prefab;
    }

    private GameObject MakeMultiPress(string name, float delay, int score, int clicks, float scale)
    {
        GameObject prefab = MakeButton(name, null, "ButtonUI", false);
        // The scale goes both on the transform and into startScale.
        prefab.transform.localScale = new Vector3(scale, scale, scale);
        Button20Press press = prefab.AddComponent<Button20Press>();
        press.delay = delay;
        press.score_max = score;
        press.requiredClicks = clicks;
        press.startScale = scale;
        prefab.GetComponent<Button>().onClick.AddListener(press.OnClick);
        return prefab;
    }

    private GameObject MakeArrow(string name, float delay, int score)
    {
        GameObject prefab = MakeButton(name, null, "ButtonUI", false);
        Button1 button = prefab.AddComponent<Button1>();
        button.delay = delay;
        button.score_max = score;
        button.animator = prefab.AddComponent<Animator>();
        button.arrow = Make("Arrow", prefab.transform);
        prefab.GetComponent<Button>().onClick.AddListener(button.OnClick);
        return prefab;
    }

    /// <summary>
    /// The menu's button for level n, with its best text and stars.
    /// </summary>
    private void MakeLevelButton(int n)
    {
        GameObject button = MakeButton("Level " + n, menu.transform);
        Open open = button.AddComponent<Open>();
        open.panelToOpen = levels[n - 1].root;
        open.panelToClose = menu;
        Button click = button.GetComponent<Button>();
        // The click listeners are added in this order: the click sound, the level choice, then
        // opening the panels.
        click.onClick.AddListener(soundFX.PlaySoundButton);
        // The method name carries the level, e.g. ChooseLevel4 for n = 4.
        click.onClick.AddListener(Listener(open, "ChooseLevel" + n));
        click.onClick.AddListener(open.OpenPanels);
        levelButtons[n - 1] = button;
        bestTexts[n - 1] = MakeText("Best " + n, button.transform);
        menuStars[n - 1] = MakeStars("Stars " + n, button.transform);
        // The ScoreManager fields are named by level, e.g. bestScoreTextLevel2 and
        // starsParentLevel2.
        Set(scoreManager, "bestScoreTextLevel" + n, bestTexts[n - 1]);
        Set(scoreManager, "starsParentLevel" + n, menuStars[n - 1]);
    }

    private Level MakeLevel(int n, AudioClip song)
    {
        Level level = new Level();
        level.root = Make("Level " + n + " Root", null, false);
        Transform root = level.root.transform;
        // playOnAwake keeps its default, so the level's song starts whenever its root is switched
        // on.
        level.song = level.root.AddComponent<AudioSource>();
        level.song.clip = song;
        level.video = level.root.AddComponent<VideoPlayer>();
        SpectrumLogger logger = level.root.AddComponent<SpectrumLogger>();
        logger.audioSource = level.song;
        // Each level logs to its own file, e.g. spectrum_level2.txt.
        logger.fileName = "spectrum_level" + n + ".txt";

        // The eight bars are handed to the level's VisualEvents script as visualBars.
        level.bars = new Transform[8];
        for (int i = 0; i < 8; i++)
        {
            level.bars[i] = Make("Bar " + (i + 1), root).transform;
        }

        // Made active under the inactive root, so it shows as soon as the level opens.
        level.staticPanel = Make("Static Panel", root);
        AudioProgressBar progress = level.staticPanel.AddComponent<AudioProgressBar>();
        progress.audioSource = level.song;
        progress.progressSlider = level.staticPanel.AddComponent<Slider>();
        progress.timeText = MakeText("Elapsed", level.staticPanel.transform);
        progress.allTimeText = MakeText("Total", level.staticPanel.transform);
        AudioTimeDisplay seconds = level.staticPanel.AddComponent<AudioTimeDisplay>();
        seconds.audioSource = level.song;
        seconds.timeDisplay = MakeText("Seconds", level.staticPanel.transform);
        ShowTimeEnd remaining = level.staticPanel.AddComponent<ShowTimeEnd>();
        remaining.audioSource = level.song;
        remaining.gameClockDisplay = MakeText("Remaining", level.staticPanel.transform);
        level.pauseButton = MakeButton("Pause", level.staticPanel.transform);

        level.pausePanel = Make("Pause Panel", root, false);
        level.resumeButton = MakeButton("Resume", level.pausePanel.transform);
        level.restartButton = MakeButton("Restart", level.pausePanel.transform);
        level.menuButton = MakeButton("Menu", level.pausePanel.transform);
        // Leaving from the pause panel opens the menu and closes both the level root and the pause
        // panel.
        Open leaveMiddle = level.menuButton.AddComponent<Open>();
        leaveMiddle.panelToOpen = menu;
        leaveMiddle.panelToClose = level.root;
        leaveMiddle.panelToClose1 = level.pausePanel;
        level.menuButton.GetComponent<Button>().onClick.AddListener(leaveMiddle.LevelCloseMiddle);

        level.finishPanel = Make("Finish Panel", root, false);
        GetScoreFinished results = level.finishPanel.AddComponent<GetScoreFinished>();
        results.currentScoreText = MakeText("Level Score", level.finishPanel.transform);
        results.bestScoreText = MakeText("Best Score", level.finishPanel.transform);
        results.endParticleSystem = Make("End Particles", level.finishPanel.transform).AddComponent<ParticleSystem>();
        // ScoreDisplay plus the level number is looked up in the assembly that holds ScoreManager.
        MonoBehaviour display = (MonoBehaviour)level.finishPanel.AddComponent(typeof(ScoreManager).Assembly.GetType("ScoreDisplay" + n));
        Set(display, "scoreText", MakeText("Score", level.finishPanel.transform));
        Set(display, "percentageText", MakeText("Hit Rate", level.finishPanel.transform));
        level.starsParent = MakeStars("Stars", level.finishPanel.transform, "Stars");
        level.againButton = MakeButton("Again", level.finishPanel.transform);
        // Only panelToClose is set here; the restart itself comes from the pause manager listener
        // added at the end.
        Open again = level.againButton.AddComponent<Open>();
        again.panelToClose = level.finishPanel;
        level.doneButton = MakeButton("Done", level.finishPanel.transform);
        // Finishing opens the menu and the static panel again, and closes the level root and the
        // finish panel.
        Open leaveFinished = level.doneButton.AddComponent<Open>();
        leaveFinished.panelToOpen = menu;
        leaveFinished.panelToOpen1 = level.staticPanel;
        leaveFinished.panelToClose = level.root;
        leaveFinished.panelToClose1 = level.finishPanel;
        level.doneButton.GetComponent<Button>().onClick.AddListener(leaveFinished.LevelCloseFinished);

        level.visualEvents = (MonoBehaviour)level.root.AddComponent(typeof(ScoreManager).Assembly.GetType("VisualEvents" + n));
        Set(level.visualEvents, "audioSource", level.song);
        Set(level.visualEvents, "visualBars", level.bars);
        // The field names are used exactly as the scripts spell them, including the capitalised
        // FinishPanel and StaticPanel.
        Set(level.visualEvents, "FinishPanel", level.finishPanel);
        Set(level.visualEvents, "StaticPanel", level.staticPanel);

        // Needs the VisualEvents script already made, since it is passed in as visualEventsScript.
        level.pauseManager = (MonoBehaviour)level.root.AddComponent(typeof(ScoreManager).Assembly.GetType("PauseManager" + n));
        Set(level.pauseManager, "audioSource", level.song);
        Set(level.pauseManager, "pausePanel", level.pausePanel);
        Set(level.pauseManager, "staticPanels", new[] { level.staticPanel });
        Set(level.pauseManager, "visualEventsScript", level.visualEvents);
        Set(level.pauseManager, "videoPlayer", level.video);
        level.pauseButton.GetComponent<Button>().onClick.AddListener(Listener(level.pauseManager, "PauseGame"));
        level.resumeButton.GetComponent<Button>().onClick.AddListener(Listener(level.pauseManager, "ResumeGame"));
        // Level 1's pause manager spells its restart method differently from levels 2 to 5, so the
        // name is chosen by n.
        level.restartButton.GetComponent<Button>().onClick.AddListener(Listener(level.pauseManager, n == 1 ? "RestartAudioMiddlle" : "RestartAudioMidlle"));
        // Again first closes the finish panel through OpenPanels, then restarts the song through
        // RestartAudioFinished.
        level.againButton.GetComponent<Button>().onClick.AddListener(again.OpenPanels);
        level.againButton.GetComponent<Button>().onClick.AddListener(Listener(level.pauseManager, "RestartAudioFinished"));
        return level;
    }
}
