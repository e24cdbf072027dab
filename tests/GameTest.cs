using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Valve.VR.Extras;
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
    /// The laser enters the target, pulls the trigger and leaves.
    /// </summary>
    protected void Click(GameObject target)
    {
        PointerEventArgs e = new PointerEventArgs { target = target.transform };
        scene.laser.OnPointerIn(e);
        scene.laser.OnPointerClick(e);
        scene.laser.OnPointerOut(e);
    }

    /// <summary>
    /// Clicks a button of the scene and runs the frame.
    /// </summary>
    protected void Press(GameObject button)
    {
        Assert.True(button.activeInHierarchy, button.name + " is not on an open panel");
        Click(button);
        Engine.Step();
    }

    protected List<GameObject> Targets()
    {
        return Enumerable.Range(0, scene.targets.transform.childCount).Select(i => scene.targets.transform.GetChild(i).gameObject).ToList();
    }

    protected static int Clones(string tag)
    {
        return Resources.FindObjectsOfTypeAll<GameObject>().Count(o => o.CompareTag(tag) && o.name.EndsWith("(Clone)"));
    }

    protected static int Lit(GameObject stars)
    {
        return Enumerable.Range(0, stars.transform.childCount).Count(i => stars.transform.GetChild(i).gameObject.activeSelf);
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
