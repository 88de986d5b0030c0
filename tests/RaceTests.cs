/*
 * Tests of the race scenes, driven frame by frame through Host: bike set-up, pause, retry and
 * continue, level changes, payouts, graphics and frame-rate fallbacks, AI path following, resets
 * and braking, and scenery effects. Most tests start at the menu through Race, so the menu's
 * persistent settings object can be changed before the race scene loads. Others start a race scene
 * directly. Until bounds a wait by a number of steps, and Near compares positions within a
 * tolerance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RaceTests
{
    /// <summary>
    /// Starts at the menu, scene 0, so that ILDS.myInstance exists, and lets the caller change its
    /// settings or preferences. It then loads the race scene and runs one frame so the race's
    /// scripts have started. Scene 3 is the default race; 4 is the other one used below.
    /// </summary>
    static Bike_Manager Race(int scene = 3, Action<ILDS> menu = null)
    {
        Play.Start(0);
        menu?.Invoke(ILDS.myInstance);
        Host.LoadScene(scene);
        Host.Step(0.02f);
        return Play.Get<Bike_Manager>("Game_Manager");
    }

    static void Until(Func<bool> done)
    {
        // Allows at most 2000 steps of 0.02 s, or 40 s of game time; the final assert makes a
        // condition that never comes true fail instead of looping.
        for (int i = 0; i < 2000 && !done(); i++) Host.Step(0.02f);
        Assert.True(done());
    }

    static void Near(Vector3 expected, Vector3 actual, float by = 0.01f) { Assert.True(Vector3.Distance(expected, actual) < by, expected + " vs " + actual); }

    static AI_Movement Ai(out BikeControl bc)
    {
        AI_Movement ai = Play.Get<AI_Movement>("AI_Bike_1");
        bc = ai.GetComponent<BikeControl>();
        return ai;
    }

    [Fact]
    public void SetUpShowsSavedBikeFollowedByCameraWithSavedVolume()
    {
        Bike_Manager bm = Race(3, i => { i.settings.bikeIndex = 1; PlayerPrefs.SetFloat("GP_Vol", 0.25f); });
        GameObject bike = Play.Find("Player_Bike_2");
        Assert.False(Play.Find("Player_Bike_1").activeSelf);
        Assert.True(bike.activeSelf);
        Assert.False(Play.Find("Pause_Screen").activeSelf);
        // The saved volume is stored inverted: GP_Vol 0.25 gives a slider and listener volume of
        // 0.75, and moving the slider to 0.4 saves 0.6.
        Assert.Equal(0.75f, bm.audioSlider.value);
        Assert.Equal(0.75f, AudioListener.volume);

        Host.Axis("Vertical", 1);
        Host.Run(2);
        float speed = bike.GetComponent<BikeControl>().speed;
        Assert.True(speed > 10);
        Assert.Equal((int)speed + " KM/H", bike.transform.Find("Canvas").Find("Speed_Text").GetComponent<Text>().text);
        // The camera follows at a fixed distance of √40 ≈ 6.32 from the bike, checked to two
        // decimals.
        Assert.Equal(Math.Sqrt(40), Vector3.Distance(Play.Find("Main_Camera").transform.position, bike.transform.position), 2);

        bm.audioSlider.value = 0.4f;
        Assert.Equal(0.4f, AudioListener.volume);
        Assert.Equal(0.6f, PlayerPrefs.GetFloat("GP_Vol"), 4);
    }

    [Fact]
    public void PauseStopsTimeAndResumeHidesScreenAfterASecond()
    {
        Bike_Manager bm = Race();
        GameObject screen = Play.Find("Pause_Screen");
        bm.PauseGame(true);
        Assert.True(screen.activeSelf);
        Assert.Equal("Pause_Screen_Entry", bm.pauseScreenAnime.state);
        Assert.Equal(0f, Time.timeScale);

        bm.PauseGame(false);
        Assert.Equal("Pause_Screen_Exit", bm.pauseScreenAnime.state);
        Assert.Equal(1f, Time.timeScale);
        // The pause screen hides a second after resuming: it is still shown at 0.9 s and gone by
        // 1.1 s.
        Host.Run(0.9f);
        Assert.True(screen.activeSelf);
        Host.Run(0.2f);
        Assert.False(screen.activeSelf);
    }

    [Fact]
    public void RetryRestartsInPlaceWithAdsByMode()
    {
        // Each case pairs a race scene with the running total of ads expected after each of three
        // retries: scene 3 shows an ad on every retry, scene 4 only on the third.
        foreach ((int scene, int[] ads) in new[] { (3, new[] { 1, 2, 3 }), (4, new[] { 0, 0, 1 }) })
        {
            Bike_Manager bm = Race(scene);
            AI_Movement ai = Ai(out BikeControl bc);
            // The bike is fetched once and reused, so the position checks show that retrying
            // resets the same object in place.
            GameObject bike = bm.currentBike;
            for (int n = 0; n < 3; n++)
            {
                Host.Axis("Vertical", 1);
                Host.Run(2);
                bm.PauseGame(true);
                bm.Retry();
                Assert.Equal(ads[n], adMobManager.myAdmobInstance.shown);
                Assert.Equal(1f, Time.timeScale);
                Near(new Vector3(5, 1, 0), bike.transform.position);
                Near(ai.myPath.nodes[0].position + Vector3.up, ai.transform.position);
                Assert.Equal(0, ai.currentIndex);
                Assert.True(ai.startRacing);
            }
        }
    }

    [Fact]
    public void ContinueRaceGoesOnFromLastCheckpoint()
    {
        Bike_Manager bm = Race();
        GameObject bike = bm.currentBike;
        Host.Axis("Vertical", 1);
        Host.Run(2);
        Host.Contact(bike, Play.Find("Checkpoint"), true);
        Vector3 saved = bike.transform.position;
        Host.Run(1);
        Host.Contact(bike, Play.Find("Log"), true);
        Host.Run(0.5f);
        Assert.True(bike.GetComponent<BikeControl>().crash);

        bm.ContinueRace();
        Near(saved + Vector3.up, bike.transform.position);
        Assert.False(bike.GetComponent<BikeControl>().crash);
        Assert.Equal("Ride", bike.transform.Find("Rider").GetComponent<Animator>().state);
    }

    [Fact]
    public void NextLevelLoadsRaceAtNextStartPoint()
    {
        Bike_Manager bm = Race();
        adMobManager ad = adMobManager.myAdmobInstance;
        bm.NextLevel();
        // NextLevel shows one ad and raises levelChosen from 0 to 1. The scene changes at the end
        // of a frame, so after two steps the old ad manager converts to false and the new race's
        // bike stands at level 1's start, (5, 0, 500).
        Assert.Equal(1, ad.shown);
        Assert.Equal(1, ILDS.myInstance.settings.levelChosen);
        Host.Step(0.02f);
        Host.Step(0.02f);
        Assert.False(ad);
        Near(new Vector3(5, 0, 500), Play.Get<Bike_Manager>("Game_Manager").currentBike.transform.position);
    }

    [Fact]
    public void BackToGarageOrMainLoadsMenuWithGarageFlag()
    {
        foreach (bool garage in new[] { true, false })
        {
            Bike_Manager bm = Race();
            adMobManager ad = adMobManager.myAdmobInstance;
            if (garage) bm.BackToGarage(); else bm.BackToMain();
            Host.Step(0.02f);
            Assert.NotNull(Play.Find("Exit_Menu"));
            Assert.Equal(garage, ILDS.myInstance.openInGarage);
            // Only going to the main menu shows an ad; going to the garage sets openInGarage and
            // shows none.
            Assert.Equal(garage ? 0 : 1, ad.shown);
        }
    }

    [Fact]
    public void CrossingFinishLineCompletesRaceAndPays()
    {
        Bike_Manager bm = Race();
        PlayerPrefs.SetInt("PL_Money", 300);
        Host.Contact(bm.currentBike, Play.Find("Finish_Line"), true);
        Assert.True(Play.Find("Race_Complete").activeSelf);
        Assert.False(bm.GetComponent<Race_Manager>().raceStarted);
        // The race pays 1000 on top of the 300 set before it, giving 1300.
        Assert.Equal(1300, PlayerPrefs.GetInt("PL_Money"));
    }

    [Fact]
    public void LowGraphicsSwapDetailOrDropFog()
    {
        foreach (int scene in new[] { 3, 4 })
        {
            // The low setting is applied in the menu before loading. Scene 3 swaps high detail for
            // low and keeps fog; scene 4 keeps high detail and turns fog off.
            Race(scene, i => i.ApplyGraphicSettings(1));
            Assert.Equal(1, PlayerPrefs.GetInt("GP_Gra"));
            Assert.Equal(scene == 4, Play.Find("High_Detail").activeSelf);
            Assert.Equal(scene == 3, Play.Find("Low_Detail").activeSelf);
            Assert.Equal(scene == 3, RenderSettings.fog);
        }
    }

    [Fact]
    public void LowFrameRatePausesWithWarningThatCanBeHidden()
    {
        Bike_Manager bm = Race();
        GameObject warning = Play.Find("FPS_Warning");
        Assert.False(warning.activeSelf);
        // Sixty frames of 0.1 s, or 6 s at 10 frames a second, bring up the warning and pause the
        // game.
        for (int i = 0; i < 60; i++) Host.Step(0.1f);
        Assert.True(warning.activeSelf);
        Assert.True(bm.gamePaused);
        Assert.Equal(0f, Time.timeScale);

        bm.GetComponent<Graphics_Manger>().HideFPS_Window();
        bm.PauseGame(false);
        Assert.False(warning.activeSelf);
        // Hiding the warning saves Gra_DSP as 1. After that, another 6 s at the same rate neither
        // shows the warning again nor pauses.
        Assert.Equal(1, PlayerPrefs.GetInt("Gra_DSP"));
        for (int i = 0; i < 60; i++) Host.Step(0.1f);
        Assert.False(warning.activeSelf);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void F12AfterStartTimerWarnsAndConfirmSavesLow()
    {
        Bike_Manager bm = Race(4);
        GameObject warning = Play.Find("FPS_Warning");
        // F12 at about 4.5 s into the race is ignored; half a second later, just past 5 s, it
        // shows the warning and pauses.
        Host.Run(4.5f);
        Host.Key("f12");
        Host.Step(0.02f);
        Assert.False(warning.activeSelf);
        Host.Run(0.5f);
        Host.Key("f12");
        Host.Step(0.02f);
        Assert.True(warning.activeSelf);
        Assert.True(bm.gamePaused);

        bm.GetComponent<Graphics_Manger>().ConfirmLowSettings();
        Assert.False(RenderSettings.fog);
        Assert.Equal(1, PlayerPrefs.GetInt("GP_Gra"));
    }

    [Fact]
    public void AiFollowsPathBoostsBrakesAndStops()
    {
        Play.Start(3);
        AI_Movement ai = Ai(out BikeControl bc);
        List<int> passed = new List<int>();
        Until(() =>
        {
            // An index is recorded only when it differs from the last one recorded, so passed
            // lists the nodes in the order reached. Boosting at node 5, and braking without boost
            // at node 9, are checked at the moment each is reached.
            if (passed.LastOrDefault() == ai.currentIndex) return ai.completedRace;
            passed.Add(ai.currentIndex);
            if (ai.currentIndex == 5) Assert.True(bc.shift);
            if (ai.currentIndex == 9) Assert.True(bc.accel == -1 && !bc.shift);
            return ai.completedRace;
        });
        Assert.Equal(Enumerable.Range(1, 12), passed);
        Host.Run(2.5f);
        // 2.5 s after finishing, the bike has slowed to 10 or less, with throttle and steering
        // released.
        Assert.True(bc.speed <= 10);
        Assert.Equal(0f, bc.accel);
        Assert.Equal(0f, bc.steer);

        ai.ReInitializeAI();
        Host.Run(1);
        Near(ai.myPath.nodes[0].position + Vector3.up, ai.transform.position);
        Assert.False(ai.startRacing || ai.completedRace);
        Assert.Equal(0f, bc.speed);
    }

    [Fact]
    public void PathEditingNamesChildrenAsNodes()
    {
        Play.Start(3);
        AI_Path path = Play.Get<AI_Path>("AI_Path");
        GameObject extra = new GameObject("Shortcut");
        extra.transform.parent = path.transform;
        path.gameObject.SendMessage("OnDrawGizmos");
        // OnDrawGizmos rebuilds nodes from the path's children in order and renames each one. The
        // added child, now the last, becomes Node_12, making 13 nodes.
        Assert.Equal(13, path.nodes.Count);
        for (int i = 0; i < 13; i++)
        {
            Assert.Equal(path.transform.GetChild(i), path.nodes[i]);
            Assert.Equal("Node_" + i, path.nodes[i].name);
        }
    }

    [Fact]
    public void AiColourIsRandomOrMainColour()
    {
        Color[] colours = new Color[2];
        for (int n = 0; n < 2; n++)
        {
            Play.Start(3);
            Host.Step(0.02f);
            colours[n] = Play.Get<Renderer>("AI_Bike_1").material.color;
        }
        Assert.NotEqual(colours[0], colours[1]);

        Play.Start(3);
        AI_Color_Picker picker = Play.Get<AI_Color_Picker>("AI_Bike_1");
        // These are changed before the first step so the picker starts with them; with randomising
        // off, the material takes mainColor.
        picker.randomizeColor = false;
        picker.mainColor = new Color(0.2f, 0.4f, 0.6f);
        Host.Step(0.02f);
        Assert.Equal(picker.mainColor, picker.colMat.color);
    }

    [Fact]
    public void AirborneBikeIsPushedSidewaysByButtonsOrAxis()
    {
        Bike_Manager bm = Race();
        Rigidbody rb = bm.currentBike.GetComponent<Rigidbody>();
        Host.PointerDown(Play.Find("Air_Right"));
        Host.Run(0.5f);
        // The held air button does nothing on the ground. Once contact with Ground ends (a
        // collision, not a trigger), the bike is airborne and pushed right, and a left axis then
        // cuts its x velocity by more than 5.
        Assert.Equal(0f, rb.velocity.x);

        Host.Contact(bm.currentBike, Play.Find("Ground"), false, trigger: false);
        Host.Run(0.5f);
        float pushed = rb.velocity.x;
        Assert.True(pushed > 0);
        Host.PointerUp(Play.Find("Air_Right"));
        Host.Axis("Horizontal", -1);
        Host.Run(0.5f);
        Assert.True(rb.velocity.x < pushed - 5);
    }

    [Fact]
    public void FlyoverCarriesBikeAndLogKnocksRiderOff()
    {
        Bike_Manager bm = Race();
        GameObject bike = bm.currentBike, flyover = Play.Find("Flyover");
        Host.Contact(bike, flyover, true);
        Vector3 at = bike.transform.position;
        flyover.transform.position += new Vector3(10, 0, 0);
        // While in the flyover's trigger the bike rides with it: moving the flyover 10 along x
        // moves the bike 10, and leaving the trigger unparents it.
        Near(at + new Vector3(10, 0, 0), bike.transform.position);
        Host.Contact(bike, flyover, false);
        Assert.Null(bike.transform.parent);

        Animator rider = bike.transform.Find("Rider").GetComponent<Animator>();
        Host.Contact(bike, Play.Find("Log"), true);
        // The log throws the bike upward at once; the rider still shows Ride at 0.1 s and Fall by
        // 0.25 s, with crash set.
        Assert.True(bike.GetComponent<Rigidbody>().velocity.y > 0);
        Host.Run(0.1f);
        Assert.Equal("Ride", rider.state);
        Host.Run(0.15f);
        Assert.Equal("Fall", rider.state);
        Assert.True(bike.GetComponent<BikeControl>().crash);
    }

    [Fact]
    public void CheckpointResetReturnsToSavedPoseOrLevelStart()
    {
        Bike_Manager bm = Race(3, i => i.settings.levelChosen = 1);
        GameObject bike = bm.currentBike;
        Bike_Checkpoints cp = bike.GetComponent<Bike_Checkpoints>();
        Host.Axis("Vertical", 1);
        Host.Run(1);
        cp.ResetLastCP();
        // With no checkpoint touched, the reset goes one unit above level 1's start, to (5, 1,
        // 500).
        Near(new Vector3(5, 1, 500), bike.transform.position);

        Host.Axis("Horizontal", 1);
        Host.Run(2);
        Host.Contact(bike, Play.Find("Checkpoint"), true);
        Vector3 at = bike.transform.position, facing = bike.transform.forward;
        Host.Run(1);
        cp.ResetLastCP();
        Near(at + Vector3.up, bike.transform.position);
        // After a checkpoint, the reset restores the position at the moment of the touch, one unit
        // higher, and the facing from that moment.
        Near(facing, bike.transform.forward);
    }

    [Fact]
    public void ArrowsGlowInTurnVolcanoPulsesRockSpins()
    {
        Play.Start(3);
        Arrow_Manager arrows = Play.Get<Arrow_Manager>("Arrows");
        Host.Run(0.5f);
        for (int k = 0; k < 4; k++)
        {
            for (int a = 0; a < 3; a++)
                Assert.Same(a == k % 3 ? arrows.glowingMat : arrows.normalMat, arrows.allArrows[a].material);
            Host.Run(1);
        }

        Material glow = Play.Get<Volcano_Glow>("Volcano").thisMat;
        List<float> f = new List<float>();
        for (int i = 0; i < 30; i++) { Host.Step(0.02f); f.Add(glow.GetFloat("_EmissionIntensity")); }
        int peak = f.IndexOf(f.Max());
        // Over 0.6 s the volcano's emission must reach at least 3 and, after its peak, drop to 1.5
        // or less.
        Assert.True(f.Max() >= 3 && f.Skip(peak).Min() <= 1.5f);

        Transform rock = Play.Find("Volcano_Rock").transform;
        Assert.True(rock.GetComponent<Rigidbody>().angularVelocity.magnitude > 0);
        Vector3 before = rock.forward + rock.up;
        Host.Run(0.5f);
        Assert.True(Vector3.Distance(before, rock.forward + rock.up) > 0.01f);
    }

    [Fact]
    public void GraphicSettingsIgnoreValuesOtherThan0Or1()
    {
        Play.Start(0);
        ILDS ilds = ILDS.myInstance;
        PlayerPrefs.SetInt("GP_Gra", 1);
        ilds.ApplyGraphicSettings(2);
        // A value other than 0 or 1 changes neither the settings, which stay High, nor the saved
        // GP_Gra of 1.
        Assert.Equal(ILDS.gameSettings.typeOfGraphicSettings.High, ilds.settings.graphicSettings);
        Assert.Equal(1, PlayerPrefs.GetInt("GP_Gra"));
    }

    [Fact]
    public void AiBrakesAboveSteerBandShareUnlessBoosted()
    {
        Play.Start(3);
        Host.Step(0.02f);
        AI_Movement ai = Ai(out BikeControl bc);
        // steer, share of max speed (80) above which the AI brakes; above it, the turn is to the left
        foreach ((float steer, float share) in new[] { (0.1f, 1f), (0.3f, 0.9f), (0.5f, 0.8f), (0.7f, 0.7f), (0.9f, 0.6f), (1.5f, 0.5f) })
            foreach (int side in new[] { -1, 1 })
            {
                ai.ReInitializeAI();
                ai.startRacing = true;
                ai.currentIndex = 1;
                bc.steer = steer * -side;
                // For each band the bike is set 5 below the share with a right turn, expecting
                // full throttle, and 5 above it with a left turn, expecting the brake. For
                // example, steer 0.5 gives 64, so 59 accelerates and 69 brakes.
                bc.speed = 80 * share + 5 * side;
                Host.Step(0.02f);
                Assert.Equal(-side, bc.accel);
            }

        ai.ReInitializeAI();
        ai.startRacing = true;
        ai.currentIndex = 4;
        ai.transform.position = ai.myPath.nodes[4].position;
        // At node 4, a speed of 85 is above the 80 maximum, yet the bike keeps full throttle.
        // Speed is set again before the second step so that both steps start at 85.
        bc.speed = 85;
        Host.Step(0.02f);
        bc.speed = 85;
        Host.Step(0.02f);
        Assert.Equal(1f, bc.accel);
    }

    [Fact]
    public void AiResetsWhenStuckOrFallen()
    {
        Play.Start(3);
        AI_Movement ai = Ai(out BikeControl bc);
        Until(() => ai.currentIndex == 3);
        Host.Run(0.3f);
        Vector3 reset = ai.myPath.nodes[2].position + Vector3.up;
        bc.crash = true;
        // After the crash the AI has not reset by 2.5 s but has by 3.1 s. It then sits one unit
        // above node 2, the node before its target, with crash cleared.
        Host.Run(2.5f);
        Assert.True(Vector3.Distance(reset, ai.transform.position) > 1);
        Host.Run(0.6f);
        Near(reset, ai.transform.position, 0.5f);
        Assert.False(bc.crash);

        // a second reset at the same node skips ahead one node
        bc.crash = true;
        Host.Run(3.1f);
        Assert.Equal(4, ai.currentIndex);
        Near(ai.myPath.nodes[3].position + Vector3.up, ai.transform.position, 0.5f);

        Until(() => ai.currentIndex == 6);
        ai.transform.position += new Vector3(0, -5, 0);
        Host.Step(0.02f);
        // A 5-unit drop leaves the AI alone; a further 10, 15 in all, respawns it one unit above
        // node 5 at the same index.
        Assert.Equal(6, ai.currentIndex);
        Assert.True(Vector3.Distance(ai.myPath.nodes[5].position + Vector3.up, ai.transform.position) > 2);
        ai.transform.position += new Vector3(0, -10, 0);
        Host.Step(0.02f);
        Near(ai.myPath.nodes[5].position + Vector3.up, ai.transform.position);

        // stuck twice before the last node: there is no node to skip to
        Until(() => ai.currentIndex == 11);
        for (int n = 0; n < 2; n++)
        {
            bc.crash = true;
            Host.Run(3.1f);
        }
        Assert.Equal(11, ai.currentIndex);
        Near(ai.myPath.nodes[10].position + Vector3.up, ai.transform.position, 0.5f);

        // fallen straight after a restart, before the first node: it respawns there facing the next
        ai.ReInitializeAI();
        ai.startRacing = true;
        ai.transform.position += new Vector3(0, -15, 0);
        Host.Step(0.02f);
        Assert.Equal(1, ai.currentIndex);
        Near(ai.myPath.nodes[0].position + Vector3.up, ai.transform.position);
    }
}
