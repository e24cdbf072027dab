using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using NAudio.Wave;
using TMPro;
using UnityEngine;

/// <summary>
/// The host's part: builds the scene, plays the WAV as every song, and turns typed lines into the
/// controller pointing the laser at a button and pulling the trigger.
/// </summary>
public static class Program
{
    private static GameScene scene;

    public static int Main(string[] args)
    {
        if (args.Length == 0)
        {
            Console.WriteLine("usage: dotnet run --project example -- song.wav");
            return 1;
        }
        scene = new GameScene(LoadWav(args[0]));
        Engine.Step();
        Show();
        string line;
        while (!Engine.HasQuit && (line = Console.ReadLine()) != null)
        {
            Command(line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries));
            Show();
        }
        return 0;
    }

    /// <summary>
    /// Reads a WAV into a clip, its channels interleaved as the engine keeps them.
    /// </summary>
    private static AudioClip LoadWav(string path)
    {
        using WaveFileReader reader = new WaveFileReader(path);
        ISampleProvider provider = reader.ToSampleProvider();
        List<float> samples = new List<float>();
        float[] buffer = new float[provider.WaveFormat.SampleRate * provider.WaveFormat.Channels];
        int read;
        while ((read = provider.Read(buffer)) > 0)
        {
            samples.AddRange(buffer.Take(read));
        }
        AudioClip clip = AudioClip.Create(path, samples.Count / provider.WaveFormat.Channels, provider.WaveFormat.Channels, provider.WaveFormat.SampleRate, false);
        clip.SetData(samples.ToArray(), 0);
        return clip;
    }

    private static void Command(string[] words)
    {
        if (words.Length == 2 && (words[0] == "play" || words[0] == "idle") && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
        {
            HashSet<GameObject> seen = new HashSet<GameObject>();
            for (int i = 0; i < Mathf.CeilToInt(seconds / Engine.FrameTime); i++)
            {
                Engine.Step();
                foreach (GameObject target in scene.Standing())
                {
                    // A target is pointed at from the frame after it appears, once its Start has run.
                    if (words[0] == "play" && !seen.Add(target))
                    {
                        scene.Point(target);
                    }
                }
            }
            return;
        }
        List<GameObject> buttons = Buttons(string.Join(' ', words)).ToList();
        GameObject button = buttons.FirstOrDefault(b => b.activeInHierarchy);
        if (button == null)
        {
            Console.WriteLine(buttons.Count == 0 ? "unknown command: " + string.Join(' ', words) : "that button is not on an open panel");
            return;
        }
        scene.Point(button);
        Engine.Step();
    }

    /// <summary>
    /// The buttons a command may name, one on each level for a level's panels; none if unknown.
    /// </summary>
    private static IEnumerable<GameObject> Buttons(string command)
    {
        return command switch
        {
            "music" => new[] { scene.musicButton },
            "quit" => new[] { scene.quitButton },
            "pause" => scene.levels.Select(l => l.pauseButton),
            "resume" => scene.levels.Select(l => l.resumeButton),
            "restart" => scene.levels.Select(l => l.restartButton),
            "menu" => scene.levels.Select(l => l.menuButton),
            "again" => scene.levels.Select(l => l.againButton),
            "done" => scene.levels.Select(l => l.doneButton),
            _ => Enumerable.Range(1, 5).Where(n => command == "level " + n).Select(n => scene.levelButtons[n - 1])
        };
    }

    /// <summary>
    /// Prints what the player sees: open panels, shown texts, lit stars and standing targets.
    /// </summary>
    private static void Show()
    {
        List<string> open = new List<string>();
        if (scene.menu.activeInHierarchy)
        {
            open.Add("menu");
        }
        for (int n = 1; n <= 5; n++)
        {
            GameScene.Level level = scene.levels[n - 1];
            foreach (GameObject panel in new[] { level.root, level.staticPanel, level.pausePanel, level.finishPanel })
            {
                if (panel.activeInHierarchy)
                {
                    open.Add(panel == level.root ? "level " + n : panel.name.ToLowerInvariant());
                }
            }
        }
        Console.WriteLine("open: " + string.Join(", ", open));
        foreach (TMP_Text text in UnityEngine.Object.FindObjectsOfType<TMP_Text>())
        {
            Console.WriteLine($"  {text.name}: {text.text}");
        }
        foreach (GameObject stars in scene.menuStars.Concat(scene.levels.Select(l => l.starsParent)).Where(s => s.activeInHierarchy))
        {
            int lit = GameScene.Lit(stars);
            if (lit > 0)
            {
                Console.WriteLine($"  {stars.transform.parent.name} {stars.name}: {new string('*', lit)}");
            }
        }
        Console.WriteLine("targets standing: " + scene.Standing().Count);
    }
}
