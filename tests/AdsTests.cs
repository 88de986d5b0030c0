/*
 * Tests of rewarded ads and exit banners, each starting the game afresh through Play.Start and
 * driving it with Host steps, contacts and axes. Rewarded ads are steered through the
 * Advertisement fields ready, result and shown, and their effects are read from the PL_Money
 * preference and the bike's state. Exit banners run against a local AdServer, whose registration
 * and click counts are read back, and the Sprite_Saver instance is checked across a reload of the
 * menu.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Xunit;

public class AdsTests
{
    static Unity_Ads_Manager Ads()
    {
        return Play.Get<Unity_Ads_Manager>("Game_Manager");
    }

    /// <summary>
    /// Drives a bike from rest over the checkpoint and into the log until it has crashed. The out
    /// value is the bike's position at the moment it touched the checkpoint, which a continue ad
    /// should restore one unit higher.
    /// </summary>
    static GameObject CrashAfterCheckpoint(out Vector3 checkpoint)
    {
        GameObject bike = Play.Find("Player_Bike_1");
        Host.Axis("Vertical", 1);
        Host.Run(2);
        Host.Contact(bike, Play.Find("Checkpoint"), true);
        checkpoint = bike.transform.position;
        Host.Run(1);
        Host.Contact(bike, Play.Find("Log"), true);
        Host.Axis("Vertical", 0);
        Host.Run(0.5f);
        Assert.True(bike.GetComponent<BikeControl>().crash);
        return bike;
    }

    [Fact]
    public void FinishedRewardedAdGives500Money()
    {
        Play.Start(3);
        Host.Step(0.02f);
        Ads().RewardedAd();
        Assert.Equal(1, Advertisement.shown);
        Assert.Equal(500, PlayerPrefs.GetInt("PL_Money"));
    }

    [Fact]
    public void FinishedContinueAdPutsCrashedBikeBackAtLastCheckpoint()
    {
        Play.Start(3);
        GameObject bike = CrashAfterCheckpoint(out Vector3 checkpoint);
        // Checks that the bike is away from where the continue ad will put it, so the next
        // assertion can only pass because of the ad.
        Assert.NotEqual(checkpoint + new Vector3(0, 1, 0), bike.transform.position);
        Ads().RewardedAdsContinue();
        Assert.Equal(checkpoint + new Vector3(0, 1, 0), bike.transform.position);
        Assert.False(bike.GetComponent<BikeControl>().crash);
    }

    [Fact]
    public void FinishedDoubleEndAdPaysRaceAmountAgain()
    {
        Play.Start(3);
        Host.Step(0.02f);
        // The payout is overridden to 700 so that the doubling shows: crossing the finish pays 700
        // onto a fresh 0, and the double-end ad adds the same 700 again, giving 1400.
        Play.Get<Race_Manager>("Game_Manager").raceAmount = 700;
        Host.Contact(Play.Find("Player_Bike_1"), Play.Find("Finish_Line"), true);
        Assert.Equal(700, PlayerPrefs.GetInt("PL_Money"));
        Ads().RewardedAdDoubleEnd();
        Assert.Equal(1400, PlayerPrefs.GetInt("PL_Money"));
    }

    [Fact]
    public void SkippedFailedOrUnreadyAdsGiveNothing()
    {
        foreach (var (ready, result) in new[] { (true, ShowResult.Skipped), (true, ShowResult.Failed), (false, ShowResult.Finished) })
        {
            Play.Start(3);
            GameObject bike = CrashAfterCheckpoint(out Vector3 checkpoint);
            Vector3 crashedAt = bike.transform.position;
            // These are set after the crash because Play.Start, at the top of each pass, resets
            // them to ready and Finished and sets shown back to 0.
            Advertisement.ready = ready;
            Advertisement.result = result;
            Ads().RewardedAd();
            Ads().RewardedAdsContinue();
            Ads().RewardedAdDoubleEnd();
            // Each pass makes three calls: a ready ad is shown once per call, giving 3, and an
            // unready one is never shown.
            Assert.Equal(ready ? 3 : 0, Advertisement.shown);
            Assert.Equal(0, PlayerPrefs.GetInt("PL_Money"));
            Assert.True(bike.GetComponent<BikeControl>().crash);
            Assert.Equal(crashedAt, bike.transform.position);
        }
    }

    [Fact]
    public void ExitAdsRegisterOnceLoadBannersAndCountClicks()
    {
        using var server = new AdServer();
        Play.Start(0, server.Url);
        Sprite_Saver saver = Sprite_Saver._Instance;
        saver.getExitSprite();
        // No frame has run yet, so nothing is downloaded and the exit sprite falls back to the
        // default.
        Assert.Same(saver.defaultSprite, saver.currentSprite);

        Host.Run(0.2f);
        Assert.Equal(1, server.registrations);
        Assert.Equal("1", PlayerPrefs.GetString("gameID_pref"));
        // The server's three campaigns give three banners, linked to landing/1 to landing/3, with
        // 320 by 50 sizes read from the downloaded images.
        Assert.Equal(3, saver.spriteCount);
        for (int i = 0; i < 3; i++)
        {
            Assert.Equal(server.Url + "landing/" + (i + 1), saver.sLinks[i]);
            Assert.Equal(320, saver.s[i].texture.width);
            Assert.Equal(50, saver.s[i].texture.height);
        }
        foreach (Sprite slot in new[] { saver.s1, saver.s2, saver.s3 })
            Assert.Equal(320, slot.texture.width);
        Assert.Equal(server.Url + "landing/3", saver.s3Link);

        saver.currentSprite = null;
        saver.getExitSprite();
        Assert.Same(saver.s[saver.currentIndex], saver.currentSprite);
        Assert.Equal(saver.sLinks[saver.currentIndex], saver.currentLink);
        Play.Get<Exit_Ads>("Exit_Ads").ClickExitAd();
        // The click is counted under the shown banner's creative (index 0 is creative-1), and no
        // other creative gets a count.
        Assert.Equal(1, server.clicks["creative-" + (saver.currentIndex + 1)]);
        Assert.Single(server.clicks);

        SceneManager.LoadScene(0);
        Host.Run(0.2f);
        Assert.Equal(1, server.registrations);
        Assert.Same(saver, Sprite_Saver._Instance);
        // the reloaded menu skips the fetch, and its banner click is still counted
        Play.Get<Exit_Ads>("Exit_Ads").ClickExitAd();
        Assert.Equal(2, server.clicks["creative-" + (saver.currentIndex + 1)]);
    }

    [Fact]
    public void ExitAdsWithTwoCampaignsFillTwoFixedSlots()
    {
        using var server = new AdServer(2);
        Play.Start(0, server.Url);
        Host.Run(0.2f);
        Sprite_Saver saver = Sprite_Saver._Instance;
        Assert.Equal(2, saver.spriteCount);
        Assert.Equal(320, saver.s1.texture.width);
        Assert.Equal(320, saver.s2.texture.width);
        Assert.Null(saver.s3);
        Assert.Equal(server.Url + "landing/2", saver.s2Link);
    }

    [Fact]
    public void ExitAdsWithServerDownLogErrorsAndStoreNoGameId()
    {
        string url;
        using (var server = new AdServer()) url = server.Url;
        TextWriter console = Console.Out;
        var log = new StringWriter();
        // Debug.Log writes to the console, so redirecting Console.Out captures the game's log, and
        // the finally block restores the old writer even if starting fails.
        Console.SetOut(log);
        try
        {
            Play.Start(0, url);
            Host.Run(0.2f);
        }
        finally
        {
            Console.SetOut(console);
        }
        // registration fails, then the campaign request is still made and fails too
        Assert.Equal(2, Regex.Matches(log.ToString(), "Some Errors Here !").Count);
        Assert.Contains("Downloaded Exit Ads", log.ToString());
        Assert.Equal("", PlayerPrefs.GetString("gameID_pref"));
        Sprite_Saver saver = Sprite_Saver._Instance;
        saver.getExitSprite();
        Assert.Same(saver.defaultSprite, saver.currentSprite);
    }
}
