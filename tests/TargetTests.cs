/*
 * Covers the four kinds of target the spawner makes (press pattern, arrow, multi-press and hover):
 * how each is hit, what it scores, its haptic pulses and particle bursts, and that any target left
 * alone expires as a miss with a death burst. Clones counts particle clones by tag, which shows
 * when bursts are created and when they go away. Hits go through scene.Point or the laser's
 * events, and the tests step frames afterwards to see what follows the hit.
 */
using System.Collections.Generic;
using UnityEngine;
using Valve.VR;
using Valve.VR.Extras;
using Xunit;

/// <summary>
/// Jobs 2-5: the four kinds of target, spawned by the spawner and hit through the laser.
/// </summary>
public class TargetTests : GameTest
{
    [Fact]
    public void PressTargetScoresOnClickWithHapticsAndMissesWhenLeft()
    {
        Load();
        scene.spawner.Center_center_press();
        Engine.Step();
        List<GameObject> targets = scene.Standing();
        // The second press target's ring animation runs while that target stands and is expected
        // to stop when it expires.
        Animator ring = targets[1].transform.GetChild(0).GetComponent<Animator>();
        Assert.True(ring.GetBool("PlayAnimation"));

        scene.Point(targets[0]);
        Engine.Step();
        // A hit scores 100, sends one haptic pulse, spawns one clicked burst and removes the
        // target.
        Assert.Equal(100, scene.scoreManager.scoreLevel1);
        Assert.Single(SteamVR_Actions.default_Haptic.pulses);
        Assert.Equal(1, Clones("particle_clicked"));
        Assert.True(targets[0] == null);

        // After 2 s the unhit target has expired with a death burst; the score stays 100 and the
        // rate is 1 hit of 2 targets, 50 percent.
        Engine.Run(2f);
        Assert.False(ring.GetBool("PlayAnimation"));
        Assert.True(targets[1] == null);
        Assert.Equal(1, Clones("particle_death"));
        // The click's particles are gone once played, although their target went at once.
        Assert.Equal(0, Clones("particle_clicked"));
        Assert.Equal(100, scene.scoreManager.scoreLevel1);
        Assert.Equal(50f, scene.scoreManager.percentageLevel1);
    }

    [Fact]
    public void ArrowTargetPlaysItsAnimationDropsTheArrowThenBursts()
    {
        Load();
        scene.spawner.ButtonTwo();
        Engine.Step();
        GameObject target = scene.Standing()[0];
        GameObject arrow = target.transform.GetChild(0).gameObject;

        scene.Point(target);
        // The arrow target scores its 150 at the moment of the hit and starts Button_1_anim.
        Assert.Equal(150, scene.scoreManager.scoreLevel1);
        Assert.True(target.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Button_1_anim"));
        // The arrow child goes between 0.25 and 0.3 s after the hit; the burst and the target's
        // removal follow between 0.3 and 1.1 s.
        Engine.Run(0.25f);
        Assert.False(arrow == null);
        Engine.Run(0.05f);
        Assert.True(arrow == null);
        Assert.Equal(0, Clones("particle_clicked"));
        Engine.Run(0.8f);
        Assert.Equal(1, Clones("particle_clicked"));
        Assert.True(target == null);
    }

    [Fact]
    public void MultiPressTargetGrowsWithEachPressAndScoresAtTheLast()
    {
        Load();
        Engine.Run(1f);
        scene.spawner.Press20();
        Engine.Step();
        GameObject target = scene.Standing()[0];

        // Nine presses 0.15 s apart all count; the scale follows Lerp(0.8, 1.3, presses / 10), so
        // after 9 it is 0.8 + 0.5 × 0.9 = 1.25, with no score yet.
        for (int press = 1; press < 10; press++)
        {
            scene.Point(target);
            Engine.Run(0.15f);
        }
        Assert.Equal(Mathf.Lerp(0.8f, 1.3f, 0.9f), target.transform.localScale.x, 4);
        Assert.Equal(0, scene.scoreManager.scoreLevel1);

        scene.Point(target);
        Engine.Step();
        // The tenth press scores 300 with one haptic pulse and one burst, and the target goes.
        Assert.Equal(300, scene.scoreManager.scoreLevel1);
        Assert.Single(SteamVR_Actions.default_Haptic.pulses);
        Assert.Equal(1, Clones("particle_clicked"));
        Assert.True(target == null);
    }

    [Fact]
    public void MultiPressTargetIgnoresAPressInsideItsCooldown()
    {
        Load();
        Engine.Run(1f);
        scene.spawner.Press20();
        Engine.Step();
        GameObject target = scene.Standing()[0];

        scene.Point(target);
        // The immediate second press falls inside the cooldown, leaving the one-press scale of
        // 0.85; 0.1 s later a press counts again and gives 0.9.
        scene.Point(target);
        Assert.Equal(Mathf.Lerp(0.8f, 1.3f, 0.1f), target.transform.localScale.x, 4);
        Engine.Run(0.1f);
        scene.Point(target);
        Assert.Equal(Mathf.Lerp(0.8f, 1.3f, 0.2f), target.transform.localScale.x, 4);
    }

    [Fact]
    public void HoverTargetScoresOnceWhenTheLaserEnters()
    {
        Load();
        scene.spawner.HoverSideCenter();
        Engine.Step();
        GameObject target = scene.Standing()[0];
        PointerEventArgs e = new PointerEventArgs { target = target.transform };

        // A second entry adds no score and no burst but does send a second haptic pulse.
        scene.laser.OnPointerIn(e);
        scene.laser.OnPointerIn(e);
        Assert.Equal(50, scene.scoreManager.scoreLevel1);
        Assert.Equal(2, SteamVR_Actions.default_Haptic.pulses.Count);
        Assert.Equal(1, Clones("particle_clicked"));
        Engine.Step();
        Assert.True(target == null);
    }

    [Fact]
    public void EveryKindOfTargetLeftAloneIsAMiss()
    {
        Load();
        ParticleSystem.MainModule burst = GameObject.FindWithTag("particle_death").GetComponent<ParticleSystem>().main;
        // Stretching the death burst to 5 s keeps every expiry burst alive long enough to be
        // counted at 4 s.
        burst.duration = 5f;
        Engine.Run(1f);
        scene.spawner.ButtonTwo();
        scene.spawner.Press20();
        scene.spawner.HoverSideCenter();
        scene.spawner.Center_center_press();
        Engine.Step();
        GameObject multiPress = scene.Standing()[1];
        // Two presses on the multi-press target do not finish it, so it still expires as a miss.
        scene.Point(multiPress);
        Engine.Run(0.2f);
        scene.Point(multiPress);

        Engine.Run(4f);
        Assert.Empty(scene.Standing());
        // Six death bursts: the arrow, the multi-press, the two hover targets and the two press
        // targets.
        Assert.Equal(6, Clones("particle_death"));
        Assert.Equal(0, scene.scoreManager.scoreLevel1);
        Engine.Run(5f);
        // Five more seconds and every burst has gone.
        Assert.Equal(0, Clones("particle_death"));

        scene.spawner.HoverSideCenter();
        Engine.Step();
        scene.Point(scene.Standing()[0]);
        Assert.Equal(50, scene.scoreManager.scoreLevel1);
        // One hit out of 8 targets, the six misses plus the two new hover targets, gives 100/8 =
        // 12.5 percent.
        Assert.Equal(100f / 8, scene.scoreManager.percentageLevel1, 3);
    }
}
