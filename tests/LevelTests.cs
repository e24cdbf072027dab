/*
 * Plays whole levels on a synthetic 8 s tone and checks their timing against the song: when
 * patterns spawn, when the finish panel appears, and how pause, resume, restart and play-again
 * treat the song, the video, the score and the saved best. Engine.Run advances the simulated
 * clock, so the windows asserted here are the spawn times the levels are expected to keep.
 * scene.Standing() lists the targets still in play, and scene.Point hits one while the test steps
 * frames separately.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 1 and 9: a level played on its song, and its pause, resume and restarts.
/// </summary>
public class LevelTests : GameTest
{
    [Fact]
    public void ALevelSpawnsItsScriptedPatternMovesTheBarsAndFinishesAtTheSongsEnd()
    {
        Load(Tone(8));
        Press(scene.levelButtons[0]);
        GameScene.Level level = scene.levels[0];
        // By 4.4 s no target has spawned yet, but at least one visualizer bar has moved away from
        // a y scale of 1.
        Engine.Run(4.4f);
        Assert.Empty(scene.Standing());
        Assert.Contains(level.bars, bar => bar.localScale.y != 1f);

        Engine.Run(2.2f);
        // Between 4.4 and 6.6 s, level 1 places three tutorial press targets on the first three
        // spawn points, in that order.
        Assert.Equal(scene.spawner.spawnPoints.Take(3).Select(p => p.position), scene.Standing().Select(t => t.transform.position));
        Assert.All(scene.Standing(), t => Assert.StartsWith("Press Tutorial", t.name));
        Assert.True(level.song.isPlaying);
        Assert.False(level.finishPanel.activeSelf);

        // At 8.1 s the 8 s song has ended, so the finish panel replaces the clock panel and the
        // song stops.
        Engine.Run(1.5f);
        Assert.True(level.finishPanel.activeSelf);
        Assert.False(level.staticPanel.activeSelf);
        Assert.False(level.song.isPlaying);
    }

    [Fact]
    public void ABandPeakSpawnsAPattern()
    {
        Load(Tone(8));
        Press(scene.levelButtons[4]);
        // Level 5 spawns on a band peak; with this tone the first pattern falls between 3.9 and
        // 4.1 s.
        Engine.Run(3.9f);
        Assert.Empty(scene.Standing());

        Engine.Run(0.2f);
        Assert.Equal(new[] { 0, 2 }.Select(i => scene.spawner.spawnPoints_center_center[i].position), scene.Standing().Select(t => t.transform.position));
        // 0.7 s later the count is still two: no further pattern has come and neither target has
        // expired.
        Engine.Run(0.7f);
        Assert.Equal(2, scene.Standing().Count);
    }

    [Fact]
    public void PauseKeepsThePlaceAndRestartsBeginAgainSavingOnlyAfterTheFinish()
    {
        Load(Tone(8));
        Press(scene.levelButtons[0]);
        GameScene.Level level = scene.levels[0];
        Engine.Run(5f);
        scene.Point(scene.Standing()[0]);
        Assert.Equal(100, scene.scoreManager.scoreLevel1);

        Press(level.pauseButton);
        float paused = level.song.time;
        Assert.False(level.song.isPlaying);
        Assert.True(level.pausePanel.activeSelf);
        // Pausing level 1 clears its standing targets, and the song time holds through a second of
        // pause.
        Assert.Empty(scene.Standing());
        Engine.Run(1f);
        Assert.Equal(paused, level.song.time);
        Press(level.resumeButton);
        Assert.True(level.song.isPlaying);
        Assert.False(level.pausePanel.activeSelf);
        Assert.Equal(paused + Engine.FrameTime, level.song.time, 3);

        Press(level.pauseButton);
        // Restart begins the song again from zero, plus the one frame Press runs, and wipes the
        // score; the best stays 0 because the level never finished.
        Press(level.restartButton);
        Assert.True(level.song.isPlaying);
        Assert.Equal(Engine.FrameTime, level.song.time, 3);
        Assert.True(level.video.isPlaying);
        Assert.Equal(0, scene.scoreManager.scoreLevel1);
        Assert.Equal(0, scene.scoreManager.bestScoreLevel1);

        Engine.Run(5f);
        scene.Point(scene.Standing()[0]);
        Engine.Run(3f);
        Assert.True(level.finishPanel.activeSelf);
        // Play again after the finish saves the best of 100, then resets the score, the panels and
        // the song.
        Press(level.againButton);
        Assert.Equal(100, scene.scoreManager.bestScoreLevel1);
        Assert.Equal(0, scene.scoreManager.scoreLevel1);
        Assert.False(level.finishPanel.activeSelf);
        Assert.True(level.staticPanel.activeSelf);
        Assert.Equal(Engine.FrameTime, level.song.time, 3);
    }

    [Fact]
    public void PausingTheSecondLevelClearsParticlesButLeavesTargets()
    {
        Load(Tone(8));
        Press(scene.levelButtons[1]);
        scene.spawner.Center_center_press();
        Engine.Step();
        scene.Point(scene.Standing()[0]);
        Engine.Step();
        // A hit on level 2 leaves one clicked-particle clone; pausing removes it while the other
        // press target stays standing.
        Assert.Equal(1, Clones("particle_clicked"));

        Press(scene.levels[1].pauseButton);
        Assert.Equal(0, Clones("particle_clicked"));
        Assert.Single(scene.Standing());
    }
}
