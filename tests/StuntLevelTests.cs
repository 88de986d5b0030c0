/*
 * Tests a Unity stunt-bike game end to end, driving its scenes from outside rather than calling
 * game logic directly. Each test starts a scene with Play.Start and moves simulated time forward
 * with Host.Step or Host.Run. Between steps it presses and releases UI objects, sends contacts and
 * calls manager methods. It then checks active objects, positions, PlayerPrefs keys and static
 * flags. Objects are found again by name after every scene load, because a load replaces the
 * scene's objects.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class StuntLevelTests
{
    /// <summary>
    /// Length of one simulated frame in seconds. After a scene load the tests step at least twice
    /// before checking layout or positions.
    /// </summary>
    const float Dt = 0.02f;

    /// <summary>
    /// Presses escape and steps one frame so the back handler runs before the caller checks any
    /// menu state.
    /// </summary>
    static void Back() { Host.Key("escape"); Host.Step(Dt); }

    /// <summary>
    /// Looks the bike up again on each call, since a scene reload replaces the object an older
    /// reference points to.
    /// </summary>
    static BikeControl Bike() { return Object.FindObjectOfType<BikeControl>(); }

    static LevelManager Level() { return Play.Get<LevelManager>("Level_Manager"); }

    static Vector3 At(string name) { return Play.Find(name).transform.position; }

    /// <summary>
    /// Simulates the bike touching the object named Destination, which the tests use as reaching
    /// the end of a level.
    /// </summary>
    static void Finish() { Host.Contact(Bike().gameObject, Play.Find("Destination"), true); }

    [Fact]
    public void LevelSetUpPlacesChosenBikeTrackAndEffects()
    {
        // Input1 is set to 1 before the selection scene loads, so the level opens in the tilt
        // layout checked further down.
        Play.Start(0);
        PlayerPrefs.SetInt("Input1", 1);
        Host.Step(Dt);
        SceneManager.LoadScene(1);
        Host.Step(Dt);
        Host.Step(Dt);
        // One NextButton call is expected to leave the bike named Motorbike1 chosen when scene 2
        // loads.
        Play.Get<BikeSelManager>("Bike_Sel_Manager").NextButton();
        LevelManager.currentLevel = 25;
        SceneManager.LoadScene(2);
        Host.Step(Dt);
        // One frame after the load, audio is still paused; it is expected to be unpaused after the
        // second frame.
        Assert.True(AudioListener.pause);
        Host.Step(Dt);

        Assert.Equal("Motorbike1", Bike().name);
        Assert.Equal(At("Player_Pos_25"), Bike().transform.position);
        Assert.True(Play.Find("Track_25").activeSelf);
        Assert.False(Play.Find("Track_0").activeSelf);
        Assert.Equal(At("Target_Pos_25"), At("Target"));
        Assert.Equal(At("Dest_Pos_25"), At("Destination"));
        Assert.Equal(At("Finish_Pos_25"), At("Finish"));
        // For level 25 the test fixes which indexed marker each audience, fire and ring object
        // moves to, and that the water object stays hidden.
        Assert.Equal(At("Audience_Pos_1_4"), At("Audience_1"));
        Assert.Equal(At("Audience_Pos_2_4"), At("Audience_2"));
        Assert.Equal(At("Fire_Pos_2"), At("Fire"));
        Assert.Equal(At("Ring_Fire_Pos_0"), At("Ring_Fire"));
        Assert.True(Play.Find("Fire").activeSelf && Play.Find("Ring_Fire").activeSelf);
        Assert.False(Play.Find("Water_1").activeSelf);
        Assert.True(Play.Find("Tilt_Buttons").activeSelf);
        Assert.False(Level().inputBtns[1].activeSelf || Level().inputBtns[2].activeSelf || Play.Find("Steer_Buttons").activeSelf);
        Assert.Same(Level().inputsp[1], Play.Get<Image>("Tilt_Mode").sprite);
        Assert.False(AudioListener.pause);

        // Every level finds the places it reads in the scene
        for (int i = 0; i < Scenes.StuntLevels; i++)
        {
            // Loading every level index from 0 to StuntLevels - 1 checks that each one finds and
            // shows its own Track_ object.
            LevelManager.currentLevel = i;
            SceneManager.LoadScene(2);
            Host.Step(Dt);
            Host.Step(Dt);
            Assert.True(Play.Find("Track_" + i).activeSelf);
        }
    }

    [Fact]
    public void TouchButtonsThrottleBoostSteerAndBrake()
    {
        Play.Start(2);
        Host.Step(Dt);
        Transform bike = Bike().transform;
        Host.PointerDown(Play.Find("Accel"));
        Host.Run(1);
        float plain = Bike().speed;
        // One second of throttle must pass 15 and move the bike forward along z from its start
        // marker.
        Assert.True(plain > 15);
        Assert.True(bike.position.z > At("Player_Pos_0").z);
        // The speedometer shows the whole part of the speed followed by two spaces and KM, for
        // example 23.7 shows as "23  KM".
        Assert.Equal((int)plain + "  KM", Level().spedometer.text);

        Host.PointerDown(Play.Find("Nitro"));
        Host.Run(1);
        Host.PointerUp(Play.Find("Nitro"));
        float boosted = Bike().speed;
        // The condition means boosted > 2.5 × plain; with a plain speed of 20, the boosted speed
        // must exceed 50.
        Assert.True(boosted - plain > 1.5f * plain);

        Host.PointerDown(Play.Find("Right"));
        Host.Run(0.5f);
        Host.PointerUp(Play.Find("Right"));
        Host.Run(0.25f);
        // Steering may not change the speed by 0.6 × plain or more.
        Assert.True(Bike().speed - boosted < 0.6f * plain);
        float right = bike.eulerAngles.y;
        // Half a second of right steering must turn the heading to 25–35 degrees; a quarter second
        // of left must then take back 10–20 of them.
        Assert.InRange(right, 25, 35);
        Host.PointerDown(Play.Find("Left"));
        Host.Run(0.25f);
        Host.PointerUp(Play.Find("Left"));
        Host.Run(0.25f);
        Assert.InRange(bike.eulerAngles.y, right - 20, right - 10);

        Host.PointerUp(Play.Find("Accel"));
        float before = Bike().speed;
        Host.Run(0.25f);
        // With the throttle released the bike coasts, losing between 0.1 and 5 in a quarter
        // second; braking must then remove more than 15 in half a second.
        Assert.InRange(Bike().speed, before - 5, before - 0.1f);
        Host.PointerDown(Play.Find("Brake"));
        before = Bike().speed;
        Host.Run(0.5f);
        Assert.True(Bike().speed < before - 15);
        Assert.Equal((int)Bike().speed + "  KM", Level().spedometer.text);
    }

    [Fact]
    public void BackKeyPausesResumesAndClosesMenus()
    {
        Play.Start(2);
        Host.Step(Dt);
        GameObject pause = Play.Find("Pause_Menu"), options = Play.Find("Sound_Menu"), store = Play.Find("Cash_Store");
        Back();
        Assert.True(pause.activeSelf);
        // Pausing both freezes time and pauses all audio.
        Assert.Equal(0f, Time.timeScale);
        Assert.True(AudioListener.pause);

        pause.GetComponent<PauseMenu>().OptionMenu();
        Assert.True(options.activeSelf);
        // Back inside the options menu only closes that menu and leaves the pause menu open.
        Back();
        Assert.False(options.activeSelf);
        Assert.True(pause.activeSelf);

        Back();
        Assert.False(pause.activeSelf);
        Assert.Equal(1f, Time.timeScale);

        Play.Get<CashManager>("Cash_Manager").showCashStoreMenu();
        // Back in the cash store closes the store without opening the pause menu; only the next
        // Back pauses the game.
        Back();
        Assert.False(store.activeSelf);
        Assert.False(pause.activeSelf);
        Back();
        Assert.True(pause.activeSelf);
        Back();

        Finish();
        // After the finish, Back must neither open the pause menu nor stop time.
        Back();
        Assert.False(pause.activeSelf);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void FinishingShowsPanelGivesStarsCoinsAndRecordsTime()
    {
        Play.Start(2);
        LevelManager.currentLevel = 12;
        // Five saved best times sorted from fast to slow. A 1 s finish goes in at index 2, 5 and 6
        // move down one place, and 7 is dropped.
        float[] saved = { 0.5f, 0.8f, 5, 6, 7 };
        for (int i = 0; i < 5; i++)
            PlayerPrefs.SetFloat(i == 0 ? "BScore" : "BScore" + i, saved[i]);
        Host.Step(1);
        Finish();

        Assert.True(Destination.isLevelComplete);
        Assert.True(Play.Find("Level_Complete").activeSelf);
        // The stars key is numbered one above the level index: level 12 writes Lev13.
        Assert.Equal(3, PlayerPrefs.GetInt("Lev13"));
        // The starting balance of 200 plus a reward of 105 for this finish.
        Assert.Equal(200 + 10 + 20 + 75, PlayerPrefs.GetInt("Tcoins"));
        float[] best = { 0.5f, 0.8f, 1, 5, 6 };
        for (int i = 0; i < 5; i++)
            Assert.Equal(best[i], PlayerPrefs.GetFloat(i == 0 ? "BScore" : "BScore" + i));
    }

    [Fact]
    public void BlastFailsLevelAndStopsEngineSound()
    {
        Play.Start(2);
        Host.Step(Dt);
        Host.PointerDown(Play.Find("Accel"));
        Host.Run(1);
        Host.Contact(Bike().gameObject, Play.Find("Bomb"), true);
        Host.Run(0.1f);

        Assert.True(Play.Find("Level_Failed").activeSelf);
        Assert.False(Bike().GetComponent<AudioSource>().enabled);
        // The blast stops the bike within 0.1 s, disables its engine sound and shows the failed
        // panel.
        Assert.Equal(0f, Bike().speed);
    }

    [Fact]
    public void RetryNextLevelAndSettingsLoadScenesWithAds()
    {
        Play.Start(2);
        LevelManager.currentLevel = 3;
        Host.Step(Dt);
        for (int retry = 1; retry <= 3; retry++)
        {
            Host.Contact(Bike().gameObject, Play.Find("Bomb"), true);
            Level().ReloadLev();
            // The ad counter reaches 1 only on the third retry; the first two reloads show no ad.
            Assert.Equal(retry == 3 ? 1 : 0, Play.Get<GoogleMobileAdsDemoScript>("AdMob").shown);
            Host.Step(Dt);
            Host.Step(Dt);
            // Each reload clears the blast flag and keeps currentLevel, so the bike starts again
            // at level 3's marker, not level 0's.
            Assert.False(BlastSr.isBlastplayer);
            Assert.False(Play.Find("Track_0").activeSelf);
            Assert.Equal(At("Player_Pos_3"), Bike().transform.position);
        }

        Finish();
        Level().NextLev();
        Assert.Equal(1, Play.Get<GoogleMobileAdsDemoScript>("AdMob").shown);
        Host.Step(Dt);
        Host.Step(Dt);
        Assert.False(Destination.isLevelComplete);
        Assert.False(Play.Find("Level_Complete").activeSelf);
        // NextLev moves on to level 4 and clears the completion flag and panel before the new
        // level starts.
        Assert.Equal(At("Player_Pos_4"), Bike().transform.position);

        Level().GotoSetting();
        Host.Step(Dt);
        // GotoSetting goes back to scene 1, where the bike selection manager lives.
        Assert.Equal(1, Application.loadedLevel);
        Assert.NotNull(Play.Find("Bike_Sel_Manager"));
    }

    [Fact]
    public void InputModeSwitchTogglesSavesAndSwapsButtons()
    {
        Play.Start(2);
        Host.Step(Dt);
        LevelManager lm = Level();
        Host.PointerDown(Play.Find("Accel"));
        Host.PointerDown(Play.Find("Left"));
        // Accel and Left are held when the mode switches, so the zero accel and steer below show
        // that the switch clears held input.
        lm.changeInputControl();

        Assert.Equal(1, PlayerPrefs.GetInt("Input1"));
        Assert.True(Play.Find("Tilt_Buttons").activeSelf);
        Assert.False(lm.inputBtns[1].activeSelf || Play.Find("Steer_Buttons").activeSelf);
        Assert.Same(lm.inputsp[1], Play.Get<Image>("Tilt_Mode").sprite);
        Assert.Same(lm.inputsp[2], Play.Get<Image>("Touch_Mode").sprite);
        Assert.Equal(0f, Bike().accel);
        Assert.Equal(0f, Bike().steer);

        // Tilt mode: the tilt steers, clamped to -1..1, and the tilt panel's Accel throttles
        Input.acceleration = new Vector3(2, 0, 0);
        Host.Step(Dt);
        // A tilt of 2 on x is clamped to a steer of 1; a tilt of 0.5 passes through unchanged.
        Assert.Equal(1f, Bike().steer);
        Input.acceleration = new Vector3(0.5f, 0, 0);
        Host.PointerDown(Play.Find("Accel"));
        Host.Run(1);
        Assert.Equal(0.5f, Bike().steer);
        Assert.True(Bike().speed > 15);
        Assert.InRange(Bike().transform.eulerAngles.y, 20, 40);

        // Axis input is set before switching back, so the zeros afterwards show the switch clears
        // it as well.
        Host.Axis("Horizontal", 1);
        Host.Axis("Vertical", 1);
        Host.Step(Dt);
        lm.changeInputControl();
        Assert.Equal(0f, Bike().accel);
        Assert.Equal(0f, Bike().steer);
        Assert.Equal(0, PlayerPrefs.GetInt("Input1"));
        Assert.False(Play.Find("Tilt_Buttons").activeSelf);
        Assert.True(Play.Find("Accel").activeSelf && Play.Find("Brake").activeSelf && Play.Find("Steer_Buttons").activeSelf);
        // Touch mode swaps the mode icons to sprites 0 and 3, where tilt mode used 1 and 2.
        Assert.Same(lm.inputsp[0], Play.Get<Image>("Tilt_Mode").sprite);
        Assert.Same(lm.inputsp[3], Play.Get<Image>("Touch_Mode").sprite);
    }

    [Fact]
    public void PanelsSilenceSoundsAndCrowdStopsAfterTwoSeconds()
    {
        Play.Start(2);
        Host.Step(Dt);
        AudioSource music = Play.Get<AudioSource>("Music");
        Finish();
        // The crowd sound and the music keep going for just under two seconds after the finish; by
        // 2.1 s both have stopped and audio is paused.
        Host.Run(1.9f);
        Assert.True(Play.Find("Audience_Sound").activeSelf);
        Assert.True(music.isPlaying);
        Host.Run(0.2f);
        Assert.False(Play.Find("Audience_Sound").activeSelf);
        Assert.False(music.isPlaying);
        Assert.True(AudioListener.pause);

        Play.Start(2);
        Host.Step(Dt);
        music = Play.Get<AudioSource>("Music");
        Host.Contact(Bike().gameObject, Play.Find("Bomb"), true);
        Host.Step(Dt);
        // A blast silences the music and the bike's engine within one frame.
        Assert.False(music.isPlaying || Bike().GetComponent<AudioSource>().isPlaying);
        Assert.True(AudioListener.pause);
    }

    [Fact]
    public void CoinsStartAt200ThenSavedBalanceAndStoreOpensOverPanels()
    {
        Play.Start(2);
        Host.Step(Dt);
        Assert.Equal(200, PlayerPrefs.GetInt("Tcoins"));
        // A fresh start writes and uses a balance of 200.
        Assert.Equal(200, CashManager.totalCash);

        Play.Start(2);
        // A balance set before the first step is the one totalCash reads.
        PlayerPrefs.SetInt("Tcoins", 750);
        Host.Step(Dt);
        Assert.Equal(750, CashManager.totalCash);
        Host.Contact(Bike().gameObject, Play.Find("Bomb"), true);
        Play.Get<CashManager>("Cash_Manager").showCashStoreMenu();
        // Opening the store over the failed panel hides that panel.
        Assert.True(Play.Find("Cash_Store").activeSelf);
        Assert.False(Play.Find("Level_Failed").activeSelf);
    }

    [Fact]
    public void StarsByTimeBandAndCoinsByLevelBand()
    {
        // level, target time, nitro used, stars, coins; the level runs 20 s
        var cases = new (int level, float target, bool nitro, int stars, int coins)[]
        {
            (9, 20, false, 3, 80), (10, 15, false, 2, 105), (19, 14.5f, false, 1, 95),
            (20, 10, false, 1, 120), (29, 9.5f, false, 0, 110), (0, 20, true, 3, 70),
        };
        foreach (var c in cases)
        {
            Play.Start(2);
            LevelManager.currentLevel = c.level;
            // Writes the level's target time straight into the score manager before the 20 s run.
            Play.Get<ScoreManager>("Score_Manager").bestTime[c.level] = c.target;
            // The targets sit on both sides of the star bands, and the levels on both sides of 10
            // and 20, so each case checks one band edge.
            Host.Step(20);
            if (c.nitro)
                Host.PointerDown(Play.Find("Nitro"));
            Finish();
            // Stars go under Lev plus the level index plus one; the coins are checked as a reward
            // on top of the 200 start.
            Assert.Equal(c.stars, PlayerPrefs.GetInt("Lev" + (c.level + 1)));
            Assert.Equal(200 + c.coins, PlayerPrefs.GetInt("Tcoins"));
        }
    }

    [Fact]
    public void FinishAndBlastExcludeEachOther()
    {
        Play.Start(2);
        Host.Step(Dt);
        Finish();
        Host.Contact(Bike().gameObject, Play.Find("Bomb"), true);
        // Once the level is finished, a later blast must not show the failed panel.
        Assert.False(Play.Find("Level_Failed").activeSelf);

        Play.Start(2);
        Host.Step(Dt);
        Host.Contact(Bike().gameObject, Play.Find("Bomb"), true);
        Finish();
        Assert.False(Play.Find("Level_Complete").activeSelf);
        // After a blast, finishing must neither show the complete panel nor add coins to the 200
        // balance.
        Assert.Equal(200, PlayerPrefs.GetInt("Tcoins"));
    }
}
