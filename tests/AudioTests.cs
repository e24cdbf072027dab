/*
 * Checks the game's audio-driven behaviour through GameTest's helpers. Each test builds a fresh
 * scene with Load, clicks buttons with Press, which also runs one frame, and moves the simulated
 * clock with Engine.Run or Engine.Step before asserting. Song times compared after such a frame
 * carry one extra Engine.FrameTime, because that frame plays the song for that long. The spectrum
 * test points the persistent data path at a temporary folder through an environment variable,
 * plays two levels and quits, then reads the logger's text files back.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Jobs 12-15: the song clock, the music toggle, the click sound and the spectrum log.
/// </summary>
public class AudioTests : GameTest
{
    [Fact]
    public void TheClockShowsElapsedTotalAndRemainingTime()
    {
        Load(Tone(75));
        Press(scene.levelButtons[0]);
        GameScene.Level level = scene.levels[0];
        // Seeking to 65.2 s of the 75 s tone: 65 whole seconds read as 1:05, the length as 1:15,
        // and 75 - 65 leaves 10s remaining.
        level.song.time = 65.2f;
        Engine.Step();
        Slider slider = level.staticPanel.GetComponent<Slider>();
        Assert.Equal(75f, slider.maxValue);
        Assert.Equal(65.2f + Engine.FrameTime, slider.value, 3);
        Assert.Equal("1:05", Text(level.staticPanel, "Elapsed"));
        Assert.Equal("1:15", Text(level.staticPanel, "Total"));
        Assert.Equal("65s", Text(level.staticPanel, "Seconds"));
        Assert.Equal("10s", Text(level.staticPanel, "Remaining"));

        // Once paused, the elapsed clock is expected to hold at 1:05 while the seconds and
        // remaining fields drop to 0s.
        Press(level.pauseButton);
        Assert.Equal("1:05", Text(level.staticPanel, "Elapsed"));
        Assert.Equal("0s", Text(level.staticPanel, "Seconds"));
        Assert.Equal("0s", Text(level.staticPanel, "Remaining"));
    }

    [Fact]
    public void TheMusicButtonPausesAndResumesWithTheIconSwapped()
    {
        Load();
        Engine.Run(1f);
        Image icon = scene.musicButton.GetComponent<Image>();
        Press(scene.musicButton);
        float paused = scene.music.time;
        Assert.False(scene.music.isPlaying);
        Assert.Equal("Music Off", icon.sprite.name);
        // A full second passes while paused; the resume check below shows that second did not
        // advance the music, only the frame after resuming did.
        Engine.Run(1f);

        Press(scene.musicButton);
        Assert.True(scene.music.isPlaying);
        Assert.Equal(paused + Engine.FrameTime, scene.music.time, 3);
        Assert.Equal("Music On", icon.sprite.name);
    }

    [Fact]
    public void EachClickPlaysACopyOfTheSourceThatGoesWithItsClip()
    {
        Load();
        // Pointing at a level button makes one clone of the click source and calling
        // PlaySoundButton directly makes another, hence the count of two.
        scene.Point(scene.levelButtons[0]);
        scene.soundFX.PlaySoundButton();
        AudioSource[] copies = UnityEngine.Object.FindObjectsOfType<AudioSource>().Where(s => s.name == "Click Source(Clone)").ToArray();
        Assert.Equal(2, copies.Length);
        Assert.All(copies, c => Assert.True(c.isPlaying && c.clip == scene.soundFX.audioclip));
        // After 0.1 s both clones are expected to be destroyed; a destroyed Unity object compares
        // equal to null, which is what the check relies on.
        Engine.Run(0.1f);
        Assert.All(copies, c => Assert.True(c == null));

        // With no clip, the call is expected to log a warning and create no clone at all.
        scene.soundFX.audioclip = null;
        scene.soundFX.PlaySoundButton();
        Engine.Step();
        Assert.Contains("Warning: AudioClip is null. Cannot play sound effect.", log.ToString());
        Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<AudioSource>(), s => s.name == "Click Source(Clone)");
    }

    [Fact]
    public void TheSpectrumLogHoldsALineOfEightBandsPerIntervalWhileTheSongPlays()
    {
        string folder = Directory.CreateTempSubdirectory().FullName;
        // The logger is expected to take its folder from this variable; the finally block clears
        // it so later tests do not write into this temporary folder.
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", folder);
        try
        {
            Load();
            Press(scene.levelButtons[0]);
            Engine.Run(1f);
            Press(scene.levels[0].pauseButton);
            // The second spent paused adds no lines, so level 1's file still holds only about one
            // second of logging.
            Engine.Run(1f);
            Press(scene.levels[0].menuButton);
            Press(scene.levelButtons[1]);
            Engine.Run(1f);
            Press(scene.levels[1].pauseButton);
            Press(scene.levels[1].menuButton);
            // Destroying level 2's root while the game runs checks that its logger writes its file
            // on destruction, not only on quit.
            UnityEngine.Object.Destroy(scene.levels[1].root);
            Engine.Step();
            Press(scene.quitButton);
        }
        finally
        {
            Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", null);
        }

        // A logger destroyed while the game runs has written out its lines too.
        Assert.InRange(File.ReadAllLines(Path.Combine(folder, "spectrum_level2.txt")).Length - 1, 8, 10);

        string[] lines = File.ReadAllLines(Path.Combine(folder, "spectrum_level1.txt"));
        Assert.StartsWith("Time\tBand1(x10)", lines[0]);
        // One header line plus 8 to 10 data lines is expected for about a second of play.
        Assert.InRange(lines.Length - 1, 8, 10);
        foreach (string line in lines.Skip(1))
        {
            string[] columns = line.Split('\t');
            // Each row is the time followed by eight band values, nine tab-separated columns, with
            // the time between 0.05 and 1.1 s.
            Assert.Equal(9, columns.Length);
            Assert.InRange(float.Parse(columns[0]), 0.05f, 1.1f);
        }
        // The loud tone must push at least one band above 1 in the scaled values, so a log of
        // silent rows fails.
        Assert.Contains(lines.Skip(1), line => line.Split('\t').Skip(1).Any(band => float.Parse(band) > 1f));
    }
}
