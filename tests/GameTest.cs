using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on a clean world with the console captured, and drives the game's scene as the
/// player's controller would.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly StringWriter log = new StringWriter();
    private readonly TextWriter console = Console.Out;
    protected GameScene scene;

    protected GameTest()
    {
        Engine.Reset();
        Console.SetOut(log);
    }

    public void Dispose()
    {
        Console.SetOut(console);
    }

    /// <summary>
    /// Builds the game's scene on the song and runs its first frame.
    /// </summary>
    protected void Load(AudioClip song = null)
    {
        scene = new GameScene(song ?? Tone(10));
        Engine.Step();
    }

    /// <summary>
    /// Clicks a button of the scene and runs the frame.
    /// </summary>
    protected void Press(GameObject button)
    {
        Assert.True(button.activeInHierarchy, button.name + " is not on an open panel");
        scene.Point(button);
        Engine.Step();
    }

    protected static int Clones(string tag)
    {
        return Resources.FindObjectsOfTypeAll<GameObject>().Count(o => o.CompareTag(tag) && o.name.EndsWith("(Clone)"));
    }

    /// <summary>
    /// The text of a panel's child of that name.
    /// </summary>
    protected static string Text(GameObject panel, string name)
    {
        return Enumerable.Range(0, panel.transform.childCount).Select(i => panel.transform.GetChild(i)).First(t => t.name == name).GetComponent<TMPro.TMP_Text>().text;
    }

    /// <summary>
    /// A loud 43 Hz tone sounding in the first half of every second.
    /// </summary>
    protected static AudioClip Tone(float seconds)
    {
        const int rate = 44100;
        float[] data = new float[(int)(seconds * rate)];
        for (int i = 0; i < data.Length; i++)
        {
            data[i] = i % rate < rate / 2 ? 0.9f * (float)Math.Sin(2 * Math.PI * 43 * i / rate) : 0f;
        }
        AudioClip clip = AudioClip.Create("tone", data.Length, 1, rate, false);
        clip.SetData(data, 0);
        return clip;
    }
}
