/*
 * Drives the menu, the laser pointer and the head rig. Level buttons open levels, and the
 * pause-menu and done buttons return to the menu with different effects on the score and the saved
 * best. The laser's pointer events tint, score and click whatever they point at; they are raised
 * directly with PointerEventArgs and act at once, without a frame. Two tests also add a bare
 * GameObject carrying a component and step a frame, to check that the component copes with what it
 * lacks by logging a warning or without an error.
 */
using UnityEngine;
using UnityEngine.SpatialTracking;
using UnityEngine.UI;
using Valve.VR;
using Valve.VR.Extras;
using Xunit;

/// <summary>
/// Jobs 10, 11 and 16-18: the menu, the laser pointer, quitting, the seated view and the menu's
/// animation.
/// </summary>
public class MenuTests : GameTest
{
    [Fact]
    public void TheMenuOpensALevelAndTakesThePlayerBackMidLevelOrAfterTheFinish()
    {
        Load();
        Press(scene.levelButtons[2]);
        GameScene.Level level = scene.levels[2];
        // Button index 2 opens level 3, since currentLevel counts from 1.
        Assert.Equal(3, scene.scoreManager.currentLevel);
        Assert.True(level.root.activeSelf);
        Assert.False(scene.menu.activeSelf);

        // RegisterSpawn followed by AddScore gives the level one 100-point hit, which is then
        // either discarded or kept below.
        scene.scoreManager.RegisterSpawn(100);
        scene.scoreManager.AddScore(100);
        Press(level.pauseButton);
        // Leaving through the pause menu drops the score and saves no best.
        Press(level.menuButton);
        Assert.True(scene.menu.activeSelf);
        Assert.False(level.root.activeSelf);
        Assert.False(level.pausePanel.activeSelf);
        Assert.Equal(0, scene.scoreManager.scoreLevel3);
        Assert.Equal(0, scene.scoreManager.bestScoreLevel3);

        Press(scene.levelButtons[2]);
        scene.scoreManager.RegisterSpawn(100);
        scene.scoreManager.AddScore(100);
        // The finish state is forced by swapping the panels by hand instead of playing to the
        // song's end.
        level.staticPanel.SetActive(false);
        level.finishPanel.SetActive(true);
        // Done from the finish panel saves the best, resets the score and restores the clock panel
        // for the next visit; the menu then shows Best: 100.
        Press(level.doneButton);
        Assert.True(scene.menu.activeSelf);
        Assert.True(level.staticPanel.activeSelf);
        Assert.False(level.root.activeSelf);
        Assert.False(level.finishPanel.activeSelf);
        Assert.Equal(100, scene.scoreManager.bestScoreLevel3);
        Assert.Equal(0, scene.scoreManager.scoreLevel3);
        Assert.Equal("Best: 100", scene.bestTexts[2].text);
    }

    [Fact]
    public void TheLaserTintsTargetsByTagAndClicksTheirButtons()
    {
        Load();
        scene.spawner.Center_center_press();
        scene.spawner.HoverSideCenter();
        Engine.Step();
        GameObject press = scene.Standing()[0];
        GameObject hover = scene.Standing()[2];
        PointerEventArgs pressEvent = new PointerEventArgs { target = press.transform };
        PointerEventArgs hoverEvent = new PointerEventArgs { target = hover.transform };
        PointerEventArgs menuEvent = new PointerEventArgs { target = scene.levelButtons[0].transform };

        // Entering tints both targets and menu buttons white; leaving restores targets to grey but
        // menu buttons to black.
        scene.laser.OnPointerIn(pressEvent);
        scene.laser.OnPointerIn(menuEvent);
        Assert.Equal(Color.white, press.GetComponent<Image>().color);
        Assert.Equal(Color.white, scene.levelButtons[0].GetComponent<Image>().color);
        scene.laser.OnPointerOut(pressEvent);
        scene.laser.OnPointerOut(menuEvent);
        Assert.Equal(Color.grey, press.GetComponent<Image>().color);
        Assert.Equal(Color.black, scene.levelButtons[0].GetComponent<Image>().color);

        // Clicking a hover target scores nothing; it scores its 50 on entry instead.
        scene.laser.OnPointerClick(hoverEvent);
        Assert.Equal(0, scene.scoreManager.scoreLevel1);
        scene.laser.OnPointerIn(hoverEvent);
        Assert.Equal(Color.white, hover.GetComponent<Image>().color);
        Assert.Equal(50, scene.scoreManager.scoreLevel1);
        scene.laser.OnPointerOut(hoverEvent);
        Assert.Equal(Color.grey, hover.GetComponent<Image>().color);

        // A click on the press target adds its 100 to the 50 from the hover, making 150, and a
        // click on a menu button opens that button's level.
        scene.laser.OnPointerClick(pressEvent);
        Assert.Equal(150, scene.scoreManager.scoreLevel1);
        scene.laser.OnPointerClick(menuEvent);
        Assert.True(scene.levels[0].root.activeSelf);
    }

    [Fact]
    public void TheQuitButtonQuitsTheApplication()
    {
        Load();
        Press(scene.quitButton);
        Assert.True(Engine.HasQuit);
        Assert.Contains("Quitting application...", log.ToString());
    }

    [Fact]
    public void TheHeadIsSeatedAndPinnedWithItsPoseDriverOff()
    {
        Load();
        Assert.Equal(ETrackingUniverseOrigin.TrackingUniverseSeated, SteamVR_Settings.instance.trackingSpace);
        Assert.False(scene.head.GetComponent<TrackedPoseDriver>().enabled);
        scene.head.transform.position = new Vector3(3, 0, 1);
        scene.head.transform.rotation = Quaternion.Euler(new Vector3(0, 90, 0));
        // After one frame the head is back at (0, 1.6, 0) with no rotation, whatever it had been
        // moved to.
        Engine.Step();
        Assert.Equal(new Vector3(0, 1.6f, 0), scene.head.transform.position);
        Assert.Equal(Quaternion.identity, scene.head.transform.rotation);

        // A DisableTrackedPoseDriver on an object with no TrackedPoseDriver is expected only to
        // log a warning.
        new GameObject("No Driver").AddComponent<DisableTrackedPoseDriver>();
        Engine.Step();
        Assert.Contains("Warning: No Tracked Pose Driver found on this GameObject.", log.ToString());
    }

    [Fact]
    public void TheMenuAnimationStartsFromItsFirstFrame()
    {
        Load();
        // The menu animator is expected to start in Outline_anim_4s at normalized time 0.
        AnimatorStateInfo state = scene.menuAnimator.GetCurrentAnimatorStateInfo(0);
        Assert.True(state.IsName("Outline_anim_4s"));
        Assert.Equal(0f, state.normalizedTime);

        // AnimChange on an object with no Animator must not log any error.
        new GameObject("No Animator").AddComponent<AnimChange>();
        Engine.Step();
        Assert.DoesNotContain("Error", log.ToString());
    }
}
