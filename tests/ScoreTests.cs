/*
 * Checks ScoreManager's bookkeeping: the current level's score and hit rate, the best results
 * saved to PlayerPrefs under keys such as BestScore2 and BestPercent2, the stars and texts shown
 * on the menu and on the results panel, and its single-instance rule. The hit rate counts targets
 * rather than points: the tests feed hits and spawns either through PlayTargets or straight
 * through RegisterSpawn and AddScore. Bests are checked both after explicit SaveBestResult calls
 * and after the menu paths that do or do not save.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 6-8: ScoreManager's per-level results and bests, the live display and the results panel.
/// </summary>
public class ScoreTests : GameTest
{
    /// <summary>
    /// Spawns three press targets on the chosen level, hits the given number and lets the rest expire.
    /// </summary>
    private void PlayTargets(int hits)
    {
        // Center_center_press gives two press targets worth 100 each, listed first, and ButtonTwo
        // adds one arrow target; so hits of 1 or 2 score 100 or 200 out of three targets.
        scene.spawner.Center_center_press();
        scene.spawner.ButtonTwo();
        Engine.Step();
        List<GameObject> targets = scene.Standing();
        for (int i = 0; i < hits; i++)
        {
            scene.Point(targets[i]);
        }
        // Three seconds lets every unhit target expire and count as a miss.
        Engine.Run(3f);
    }

    [Fact]
    public void HitsGiveTheLevelsScoreAndRateAndSavedBestsReachTheMenu()
    {
        PlayerPrefs.SetInt("BestScore2", 900);
        Load();
        // Loading the scene leaves BestScore2 at 0, so a best saved before the run does not carry
        // into it.
        Assert.Equal(0, PlayerPrefs.GetInt("BestScore2"));
        Press(scene.levelButtons[1]);

        PlayTargets(2);
        Assert.Equal(200, scene.scoreManager.scoreLevel2);
        // 2 hits of 3 targets give 2/3 × 100 = 66.67 percent, even though the arrow target is
        // worth more points; only level 2's fields change.
        Assert.Equal(200f / 3, scene.scoreManager.percentageLevel2, 3);
        Assert.Equal(0, scene.scoreManager.scoreLevel1);

        scene.scoreManager.SaveBestResult();
        Assert.Equal(200, PlayerPrefs.GetInt("BestScore2"));
        Assert.Equal(200f / 3, PlayerPrefs.GetFloat("BestPercent2"), 3);
        Assert.True(scene.bestTexts[1].gameObject.activeSelf);
        Assert.Equal("Best: 200", scene.bestTexts[1].text);
        // 66.67 percent lights two of level 2's menu stars; level 1 has no saved best, so its text
        // stays hidden.
        Assert.Equal(2, GameScene.Lit(scene.menuStars[1]));
        Assert.False(scene.bestTexts[0].gameObject.activeSelf);

        // ResetCurrentProgress clears the score and the rate but keeps the best.
        scene.scoreManager.ResetCurrentProgress();
        Assert.Equal(0, scene.scoreManager.GetLevelScore());
        Assert.Equal(0f, scene.scoreManager.GetLevelPercentage());
        Assert.Equal(200, scene.scoreManager.GetBestScore());
    }

    /// <summary>
    /// Every spawn and hit is worth 10, so the rate is hits/spawns: 1/11 = 9.1% gives 0 stars, 1/10
    /// = 10% gives 1, 2/6 = 33% still 1, 2/5 = 40% gives 2, 3/4 = 75% still 2, and 4/5 = 80% gives
    /// 3, so each threshold counts as reached when met exactly.
    /// </summary>
    [Theory]
    [InlineData(1, 11, 0)]
    [InlineData(1, 10, 1)]
    [InlineData(2, 6, 1)]
    [InlineData(2, 5, 2)]
    [InlineData(3, 4, 2)]
    [InlineData(4, 5, 3)]
    public void StarsNeedTenFortyAndEightyPercent(int hits, int spawns, int stars)
    {
        Load();
        for (int i = 0; i < spawns; i++)
        {
            scene.scoreManager.RegisterSpawn(10);
            scene.scoreManager.AddScore(i < hits ? 10 : 0);
        }
        scene.scoreManager.SaveBestResult();
        Assert.Equal(stars, GameScene.Lit(scene.menuStars[0]));
    }

    [Fact]
    public void ALevelOutsideOneToFiveRecordsNothing()
    {
        Load();
        // Level 6 is outside 1-5, so its spawns, hits and save are all ignored and no level's
        // fields, keys or texts change.
        scene.scoreManager.currentLevel = 6;
        scene.scoreManager.RegisterSpawn(100);
        scene.scoreManager.AddScore(100);
        scene.scoreManager.SaveBestResult();

        Assert.Equal(0, scene.scoreManager.GetLevelScore());
        Assert.Equal(0, scene.scoreManager.GetBestScore());
        foreach (int n in new[] { 1, 2, 3, 4, 5 })
        {
            Assert.Equal(0, PlayerPrefs.GetInt("BestScore" + n));
            Assert.False(scene.bestTexts[n - 1].gameObject.activeSelf);
        }
        Assert.Equal(0, scene.scoreManager.scoreLevel1 + scene.scoreManager.scoreLevel5);
    }

    [Fact]
    public void TheBestResultIsKeptAndLeavingMidLevelSavesNone()
    {
        Load();
        Press(scene.levelButtons[0]);
        PlayTargets(2);
        // A later, worse run of 100 must not replace the saved 200 and its 66.67 percent.
        scene.scoreManager.SaveBestResult();
        scene.scoreManager.ResetCurrentProgress();
        PlayTargets(1);
        scene.scoreManager.SaveBestResult();
        Assert.Equal(200, scene.scoreManager.bestScoreLevel1);
        Assert.Equal(200f / 3, scene.scoreManager.bestPercentageLevel1, 3);
        scene.scoreManager.ResetCurrentProgress();

        // A perfect 300 on a run left through the pause menu is dropped; the saved 200 and the
        // menu text stay.
        PlayTargets(3);
        Press(scene.levels[0].pauseButton);
        Press(scene.levels[0].menuButton);
        Assert.Equal(0, scene.scoreManager.scoreLevel1);
        Assert.Equal(200, PlayerPrefs.GetInt("BestScore1"));
        Assert.Equal("Best: 200", scene.bestTexts[0].text);
    }

    [Fact]
    public void ASecondScoreManagerDestroysItself()
    {
        Load();
        // A second ScoreManager is expected to be gone after its first frame, leaving the scene's
        // own one as Instance.
        ScoreManager second = new GameObject("Second").AddComponent<ScoreManager>();
        Engine.Step();
        Assert.True(second == null);
        Assert.Same(scene.scoreManager, ScoreManager.Instance);
    }

    [Fact]
    public void TheLiveDisplayShowsTheLevelsScoreAndRate()
    {
        Load();
        Press(scene.levelButtons[2]);
        PlayTargets(2);
        // The finish panel is forced open with scores already counted; its display fills in on the
        // next frame.
        scene.levels[2].finishPanel.SetActive(true);
        Engine.Step();
        GameObject panel = scene.levels[2].finishPanel;
        Assert.Equal("200", Text(panel, "Score"));
        Assert.Equal("66.67 %", Text(panel, "Hit Rate"));

        // One more hit worth 100 makes 3 of 4 targets, 75.00 percent, and 300 points.
        scene.scoreManager.RegisterSpawn(100);
        scene.scoreManager.AddScore(100);
        Engine.Step();
        Assert.Equal("300", Text(panel, "Score"));
        Assert.Equal("75.00 %", Text(panel, "Hit Rate"));
    }

    [Fact]
    public void TheResultsPanelShowsScoreBestAndLightsStarsOneByOne()
    {
        Load();
        Press(scene.levelButtons[0]);
        PlayTargets(2);
        GameScene.Level level = scene.levels[0];
        level.finishPanel.SetActive(true);
        Assert.Equal("Level 1 score: 200", Text(level.finishPanel, "Level Score"));
        // (New!) marks a run that set the best.
        Assert.Equal("Best: 200 (New!)", Text(level.finishPanel, "Best Score"));
        // Stars light one at a time after the panel opens: the first at once, the second within
        // 0.3 s, and no third for a 66.67 percent run.
        Assert.Equal(1, GameScene.Lit(level.starsParent));
        Assert.True(level.finishPanel.transform.GetChild(2).GetComponent<ParticleSystem>().isPlaying);
        Engine.Run(0.3f);
        Assert.Equal(2, GameScene.Lit(level.starsParent));
        Engine.Run(1f);
        Assert.Equal(2, GameScene.Lit(level.starsParent));

        // A second run of 100 shows the kept 200 without the (New!) mark.
        Press(level.againButton);
        PlayTargets(1);
        level.finishPanel.SetActive(true);
        Assert.Equal("Level 1 score: 100", Text(level.finishPanel, "Level Score"));
        Assert.Equal("Best: 200", Text(level.finishPanel, "Best Score"));
    }
}
