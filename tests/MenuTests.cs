/*
 * Tests of the menu scenes: bike selection and buying, best times, the turntable, the exit alert
 * and the animation callbacks that resume time. Each test starts afresh with Play.Start and sets
 * preferences before the first frame. It then checks what is shown through activeSelf, and values
 * through PlayerPrefs and static fields.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    static bool On(string name) { return Play.Find(name).activeSelf; }

    /// <summary>
    /// Tests set preferences between Play.Start and this first frame so that the frame picks them
    /// up.
    /// </summary>
    static void Frame() { Host.Step(0.02f); }

    [Fact]
    public void BikeSelectionWelcomesShowsBoughtBikesAndSteps()
    {
        // Each case holds a name, a bought bike and an unbought bike. A blank name shows Welcome
        // Guest, and only the bought bike swaps its Buy button for Select.
        foreach (string[] c in new[] { new[] { "", "2", "3" }, new[] { "Ann", "3", "2" } })
        {
            Play.Start(1);
            PlayerPrefs.SetString("name", c[0]);
            PlayerPrefs.SetInt("Buy" + c[1], 1);
            Frame();
            Assert.Equal(c[0] == "" ? "Welcome Guest" : c[0], Play.Get<Text>("Login_Name").text);
            Assert.False(On("Buy" + c[1]));
            Assert.True(On("Select" + c[1]));
            Assert.True(On("Buy" + c[2]));
            Assert.False(On("Select" + c[2]));
        }

        BikeSelManager menu = Play.Get<BikeSelManager>("Bike_Sel_Manager");
        menu.NextButton();
        menu.NextButton();
        // currentBike counts from 0, so two steps right from the first bike give 2, the third
        // model.
        Assert.Equal(2, BikeSelManager.currentBike);
        Assert.True(On("Bike_Model_3") && On("Bike_UI_3_2") && On("Bike_UI_3_4"));
        Assert.False(On("Bike_Model_1") || On("Bike_Model_2") || On("Bike_UI_2_2"));
        Assert.True(On("Left_Arrow"));
        // At index 2 the right arrow is already hidden, just as it is after stepping right from a
        // directly picked third bike further down.
        Assert.False(On("Right_Arrow"));
        menu.PrevButton();
        menu.PrevButton();
        Assert.Equal(0, BikeSelManager.currentBike);
        Assert.True(On("Bike_Model_1") && On("Right_Arrow"));
        Assert.False(On("Bike_Model_2") || On("Left_Arrow"));

        Play.Get<BikeSelection>("Bike4").bikeSelected();
        Assert.Equal(3, BikeSelManager.currentBike);
        Assert.True(On("Bike_Model_4") && On("Bike_UI_4_1") && On("Left_Arrow"));
        Assert.False(On("Bike_Model_1") || On("Bike_UI_1_1") || On("Right_Arrow"));
        Play.Get<BikeSelection>("Bike2").bikeSelected();
        Assert.Equal(1, BikeSelManager.currentBike);
        Assert.True(On("Bike_Model_2") && On("Left_Arrow") && On("Right_Arrow"));
        Assert.False(On("Bike_Model_4"));
        // from the third bike picked directly, the right arrow steps to the last and hides there
        Play.Get<BikeSelection>("Bike3").bikeSelected();
        menu.NextButton();
        Assert.Equal(3, BikeSelManager.currentBike);
        Assert.False(On("Right_Arrow"));
    }

    [Fact]
    public void BuyingBikesTakesCoinsAndReportsAchievements()
    {
        Play.Start(1);
        PlayerPrefs.SetInt("Tcoins", 9000);
        Social.localUser.authenticated = true;
        Frame();

        Play.Get<BikeSelection>("Buy2").BuyItems(Play.Find("Select2"));
        // Bike 2 costs 3000, so 9000 − 3000 leaves 6000, both in CashManager.totalCash and in the
        // saved Tcoins.
        Assert.Equal(6000, CashManager.totalCash);
        Assert.Equal(6000, PlayerPrefs.GetInt("Tcoins"));
        Assert.Equal(1, PlayerPrefs.GetInt("Buy2"));
        Assert.True(On("Select2"));
        Assert.False(On("Buy2"));
        Assert.Equal(100.0, Social.progress["ACHIEVEMENT_ID_BUY_BIKE2"]);

        Play.Get<BikeSelection>("Buy3").BuyItems(Play.Find("Select3"));
        // Bike 3 costs 5000 of the remaining 6000. With bike 2 already bought, this completes the
        // set and reports the all-bikes achievement, and with enough coins the cash store stays
        // shut.
        Assert.Equal(1000, PlayerPrefs.GetInt("Tcoins"));
        Assert.Equal(1, PlayerPrefs.GetInt("Buy3"));
        Assert.True(On("Select3"));
        Assert.False(On("Buy3"));
        Assert.Equal(100.0, Social.progress["ACHIEVEMENT_ID_BUY_ALL_BIKES"]);
        Assert.False(On("Cash_Store"));
    }

    [Fact]
    public void BestTimesShowTheSavedTimesInRows()
    {
        Play.Start(0);
        for (int i = 0; i < 5; i++)
            PlayerPrefs.SetFloat(i == 0 ? "BScore" : "BScore" + i, 30 + i);
        Frame();
        for (int i = 0; i < 5; i++)
            Assert.Equal((i + 1) + ".    " + (30 + i), Play.Get<Text>("Best_" + (i + 1)).text);
        Assert.False(Play.Get<Text>("Not_Played").enabled);
    }

    [Fact]
    public void AnimationsEndingResumeTime()
    {
        Play.Start(2);
        GameOverSr over = Play.Get<GameOverSr>("Pause_Menu");
        Time.timeScale = 0;
        over.onAnimationComp();
        Assert.Equal(1f, Time.timeScale);
        Time.timeScale = 0;
        over.onPauseComp();
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void TurntableTurnsTheBikeAroundItsTarget()
    {
        Play.Start(1);
        Vector3 centre = Play.Find("Stand_Center").transform.position;
        Vector3 before = Play.Find("Bike_Model_1").transform.position - centre;
        Host.Run(1);
        Vector3 after = Play.Find("Bike_Model_1").transform.position - centre;
        Assert.Equal(before.magnitude, after.magnitude, 3);
        // The offset from the stand keeps its length while its end moves 2·2·sin(1°) ≈ 0.070, the
        // chord that a radius of 2 sweeps in turning 2 degrees. Both checks use three decimals.
        Assert.Equal(2 * 2 * System.Math.Sin(System.Math.PI / 180), Vector3.Distance(before, after), 3);
    }

    [Fact]
    public void TooFewCoinsOpenTheCashStore()
    {
        Play.Start(1);
        Frame();
        Play.Get<BikeSelection>("Buy3").BuyItems(Play.Find("Select3"));
        Assert.True(On("Cash_Store"));
        Assert.True(CashManager.isCashMenu);
        // A fresh save holds 200 coins and bike 3 costs 5000, so the store opens, no coins are
        // taken and the bike stays unbought.
        Assert.Equal(200, CashManager.totalCash);
        Assert.Equal(200, PlayerPrefs.GetInt("Tcoins"));
        Assert.Equal(0, PlayerPrefs.GetInt("Buy3"));
        Assert.True(On("Buy3"));
        Assert.False(On("Select3"));
    }

    [Fact]
    public void FreshInstallShowsNotPlayedAndBlankRows()
    {
        Play.Start(0);
        // The fields are set to other values first, so the assertions prove that the frame wrote
        // them.
        Play.Get<Text>("Not_Played").enabled = false;
        for (int i = 1; i <= 5; i++)
            Play.Get<Text>("Best_" + i).text = "-";
        Frame();
        Assert.True(Play.Get<Text>("Not_Played").enabled);
        Assert.Equal(" NOT PLAY YET!", Play.Get<Text>("Not_Played").text);
        for (int i = 1; i <= 5; i++)
            Assert.Equal("", Play.Get<Text>("Best_" + i).text);
    }

    [Fact]
    public void BackKeyTogglesExitAlertAndOnlyResumingResetsTime()
    {
        Play.Start(0);
        Frame();
        foreach (bool shown in new[] { true, false })
        {
            // timeScale is set to 0.5 before each press. The first press shows the alert and
            // leaves time alone; the second hides it and resets timeScale to 1.
            Time.timeScale = 0.5f;
            Host.Key("escape");
            Frame();
            Assert.Equal(shown, On("Exit_Alert"));
            Assert.Equal(shown ? 0.5f : 1f, Time.timeScale);
        }
    }
}
