/*
 * Builds each scene's objects in code and registers the builders with Host by build index, along
 * with three bike prefabs by name. Make creates every object; Label, Solid, Holder and Hazard add
 * a Text, a Collider, a row of marker children or a BlastSr on top of it. Each builder creates
 * objects, adds components and then fills their public fields, so a Host.Find lookup only succeeds
 * for objects made earlier. In the stunt level each level is laid out 1000 units further along x,
 * while the race's objects are spread along z.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scenes by build index, as the editor would have saved them: 0 main menu and garage, 1 bike
/// selection and cash store, 2 a stunt level, 3 a race (Impossible mode), 4 the same race in
/// Challenge mode; and the bike prefabs Motorbike1..3. Each holds only what the scripts look up.
/// </summary>
public static class Scenes
{
    //Where Exit_Ads finds the exit-banner ad server
    public static string adServerUrl = "";

    /// <summary>
    /// Length of LevelManager's five per-level arrays and of ScoreManager.bestTime, which keeps
    /// them all matched.
    /// </summary>
    public const int StuntLevels = 30;

    public static void Register()
    {
        Host.RegisterScene(0, MainMenu);
        Host.RegisterScene(1, BikeSelection);
        Host.RegisterScene(2, StuntLevel);
        Host.RegisterScene(3, () => Race(Race_Manager.gameMode.Impossible));
        Host.RegisterScene(4, () => Race(Race_Manager.gameMode.Challenge));
        for (int i = 1; i <= 3; i++)
        {
            // The copy is needed because a for loop's variable is shared by all iterations:
            // capturing i would make every prefab builder see 4 after the loop, instead of 1, 2
            // and 3.
            int model = i;
            Host.RegisterPrefab("Motorbike" + model, () => StuntBike(model));
        }
    }

    /// <summary>
    /// Every argument but the name is optional; with none, the object sits at the origin,
    /// unparented, active and Untagged.
    /// </summary>
    public static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0, bool active = true, string tag = "Untagged")
    {
        GameObject g = new GameObject(name);
        g.tag = tag;
        g.transform.position = new Vector3(x, y, z);
        g.transform.parent = parent;
        g.SetActive(active);
        return g;
    }

    static Text Label(string name, Transform parent, string text = "")
    {
        Text t = Make(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>
    /// A 1x1 sprite with its pivot at the centre, for builders that need a sprite but no image.
    /// </summary>
    static Sprite Blank() { return Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f)); }

    static GameObject Solid(string name, string tag, float z = 0)
    {
        // A root object at (0, 0, z) carrying a Collider, with the given tag.
        GameObject g = Make(name, null, 0, 0, z, true, tag);
        g.AddComponent<Collider>();
        return g;
    }

    //A holder whose children mark the places of one kind of object, one child per use
    static Transform Holder(string name, int children)
    {
        Transform holder = Make(name).transform;
        for (int c = 0; c < children; c++)
            Make(name + "_" + c, holder, c * 1000, 0, 100 + c).transform.localScale = new Vector3(c, 1, 1);
        return holder;
    }

    static void MainMenu()
    {
        // The settings object is created here and set to high graphics before any other script
        // reads it.
        ILDS ilds = Make("ILDS").AddComponent<ILDS>();
        ilds.settings = new ILDS.gameSettings();
        ilds.settings.graphicSettings = ILDS.gameSettings.typeOfGraphicSettings.High;

        Sprite_Saver saver = Make("Sprite_Saver").AddComponent<Sprite_Saver>();
        saver.defaultSprite = Blank();
        // With empty sprite and link lists, the saver starts with only defaultSprite; Show reports
        // its count and current banner.
        saver.s = new Sprite[0];
        saver.sLinks = new string[0];

        Exit_Ads ads = Make("Exit_Ads").AddComponent<Exit_Ads>();
        // Each endpoint is adServerUrl plus a path the AdServer answers (register, campaigns,
        // click). The base ends in a slash, so the paths are appended bare.
        ads.phpURLUserData = adServerUrl + "register";
        ads.UrlGetCampaign = adServerUrl + "campaigns";
        ads.clickCounterURL = adServerUrl + "click";
        ads.gameid = "";

        Make("Home_Button").AddComponent<HomeButton>();

        Transform canvas = Make("Canvas").transform;
        ExitMenu exit = Make("Exit_Menu", canvas).AddComponent<ExitMenu>();
        // The exit alert starts hidden under the canvas, next to the exit menu that holds it.
        exit.pauseAlert = Make("Exit_Alert", canvas, active: false);

        BestScoreSR best = Make("Best_Times", canvas).AddComponent<BestScoreSR>();
        // Five best-time labels and a Not_Played label, all starting with empty text.
        best.scoretext1 = Label("Best_1", canvas);
        best.scoretext2 = Label("Best_2", canvas);
        best.scoretext3 = Label("Best_3", canvas);
        best.scoretext4 = Label("Best_4", canvas);
        best.scoretext5 = Label("Best_5", canvas);
        best.scoretext6 = Label("Not_Played", canvas);
    }

    static void BikeSelection()
    {
        Transform canvas = Make("Canvas").transform;
        // One hidden cash store is shared by the cash manager and by every Bike and Buy button
        // made below.
        GameObject store = Make("Cash_Store", canvas, active: false);
        Make("Cash_Manager").AddComponent<CashManager>().cashObj = store;

        BikeSelManager manager = Make("Bike_Sel_Manager").AddComponent<BikeSelManager>();
        manager.loginname = Label("Login_Name", canvas);
        // The left arrow starts hidden and the right one shown, while the first of the four bike
        // models is the one displayed.
        manager.leftObj = Make("Left_Arrow", canvas, active: false);
        manager.rightObj = Make("Right_Arrow", canvas);

        Transform stand = Make("Bike_Stand").transform;
        BIkeRotation turntable = stand.gameObject.AddComponent<BIkeRotation>();
        turntable.target = Make("Stand_Center", null, 0, 0, 2).transform;

        manager.bikesObj = new GameObject[4];
        manager.bikesUI = new Transform[4];
        for (int i = 0; i < 4; i++)
        {
            // Only Bike_Model_1 starts active. All five UI children of bike 1 are active; for the
            // other bikes only children 0 and 3 are, since c % 3 == 0 holds for those alone.
            manager.bikesObj[i] = Make("Bike_Model_" + (i + 1), stand, active: i == 0);
            manager.bikesUI[i] = Make("Bike_UI_" + (i + 1), canvas).transform;
            for (int c = 0; c < 5; c++)
                Make("Bike_UI_" + (i + 1) + "_" + c, manager.bikesUI[i], active: i == 0 || c % 3 == 0);

            GameObject pick = Make("Bike" + (i + 1), canvas);
            pick.AddComponent<BikeSelection>().cashObj = store;
        }

        for (int i = 2; i <= 4; i++)
        {
            // Buy and Select objects exist for bikes 2 to 4, and every Select starts hidden.
            Make("Buy" + i, canvas).AddComponent<BikeSelection>().cashObj = store;
            Make("Select" + i, canvas, active: false);
        }
        // These lookups must come after the loop above, since Host.Find can only return objects
        // already made.
        manager.Buy2 = Host.Find("Buy2");
        manager.Buy3 = Host.Find("Buy3");
        manager.Select2 = Host.Find("Select2");
        manager.Select3 = Host.Find("Select3");
    }

    static GameObject StuntBike(int model)
    {
        // Tagged Player, which is what BlastSr and Destination check for and what Show's heading
        // list picks.
        GameObject bike = Make("Motorbike" + model, tag: "Player");
        // The limit rises with the model: Motorbike1 has 60, Motorbike2 70 and Motorbike3 80 km/h.
        bike.AddComponent<BikeControl>().bikeSetting.LimitForwardSpeed = 50 + 10 * model;
        bike.AddComponent<Rigidbody>().mass = 200;
        bike.AddComponent<Collider>();
        bike.AddComponent<AudioSource>();
        return bike;
    }

    static Transform Hazard(string name)
    {
        // Each hazard is a Solid at the origin that also carries BlastSr.
        GameObject g = Solid(name, "Untagged");
        g.AddComponent<BlastSr>();
        return g.transform;
    }

    static void StuntLevel()
    {
        LevelManager lm = Make("Level_Manager").AddComponent<LevelManager>();
        lm.TrackPos = new GameObject[StuntLevels];
        lm.PlayerPos = new Transform[StuntLevels];
        lm.targetPos = new Transform[StuntLevels];
        lm.DestPos = new Transform[StuntLevels];
        lm.FinishPos = new Transform[StuntLevels];
        for (int i = 0; i < StuntLevels; i++)
        {
            // Level i's objects all share x = i*1000. Level 2, for example, is at x 2000, with the
            // player start at height 1 and z 0, the target at z 150, the destination at 200 and
            // the finish at 210.
            float x = i * 1000;
            lm.TrackPos[i] = Make("Track_" + i, null, x);
            lm.PlayerPos[i] = Make("Player_Pos_" + i, null, x, 1, 0).transform;
            lm.targetPos[i] = Make("Target_Pos_" + i, null, x, 0, 150).transform;
            lm.DestPos[i] = Make("Dest_Pos_" + i, null, x, 0, 200).transform;
            lm.FinishPos[i] = Make("Finish_Pos_" + i, null, x, 0, 210).transform;
        }
        lm.TargetObj = Make("Target").transform;
        // The single Destination carries both the Collider and the script whose trigger completes
        // the level.
        GameObject dest = Solid("Destination", "Untagged");
        dest.AddComponent<Destination>();
        lm.DestObj = dest.transform;
        lm.FinishObj = Make("Finish").transform;

        lm.waterFxPos = new Transform[6];
        for (int i = 0; i < 6; i++)
            lm.waterFxPos[i] = Holder("Water_Fx_Pos_" + i, 2);
        lm.WaterObj = new Transform[] { Make("Water_1").transform, Make("Water_2").transform };
        lm.FirePos = Holder("Fire_Pos", 15);
        lm.RingFirePos = Holder("Ring_Fire_Pos", 10);
        lm.FireObj = Hazard("Fire");
        lm.RingFireObj = Hazard("Ring_Fire");
        Hazard("Bomb");

        lm.audieList1 = Make("Audience_1").transform;
        lm.audieList2 = Make("Audience_2").transform;
        lm.audiePos1 = Holder("Audience_Pos_1", 8);
        lm.audiePos2 = Holder("Audience_Pos_2", 8);
        // The audience sound starts inactive, with its own AudioSource added next.
        lm.audienceSound = Make("Audience_Sound", active: false);
        lm.audienceSound.AddComponent<AudioSource>();
        Make("Music").AddComponent<AudioSource>();

        Transform canvas = Make("Canvas").transform;
        lm.spedometer = Label("Speedometer", canvas);
        lm.pauseObj = Make("Pause_Menu", canvas, active: false);
        lm.soundObj = Make("Sound_Menu", canvas, active: false);
        PauseMenu pause = lm.pauseObj.AddComponent<PauseMenu>();
        // PauseMenu gets the same two panels LevelManager holds, so OptionMenu switches the very
        // objects LevelManager shows.
        pause.pauseObj = lm.pauseObj;
        pause.soundObj = lm.soundObj;
        lm.cashObj = Make("Cash_Store", canvas, active: false);
        lm.levcmptObj = Make("Level_Complete", canvas, active: false);
        lm.levFailedObj = Make("Level_Failed", canvas, active: false);
        lm.LoadingPage = Make("Loading_Page", canvas);
        //The panels' animations end by calling GameOverSr
        lm.pauseObj.AddComponent<GameOverSr>();
        lm.levcmptObj.AddComponent<GameOverSr>();

        lm.accelObj = Make("Tilt_Mode", canvas).AddComponent<Image>();
        lm.TouchObj = Make("Touch_Mode", canvas).AddComponent<Image>();
        lm.inputsp = new Sprite[] { Blank(), Blank(), Blank(), Blank() };
        Transform steer = Make("Steer_Buttons", canvas).transform;
        // The order is steer buttons, Accel, Brake, then the tilt panel; index 3 is the parent of
        // the tilt panel's buttons below.
        lm.inputBtns = new GameObject[] { steer.gameObject, Make("Accel", canvas), Make("Brake", canvas), Make("Tilt_Buttons", canvas) };
        Make("Left", steer);
        Make("Right", steer);
        Make("Nitro", canvas);
        // These lookups reach the canvas buttons, with Left and Right under Steer_Buttons. The
        // tilt panel's own Accel and Brake are only made afterwards, so these lookups cannot pick
        // them.
        foreach (string button in new string[] { "Accel", "Brake", "Nitro", "Left", "Right" })
            Host.Find(button).AddComponent<InputControllerSR>();
        //Tilt mode steers by the device; its panel keeps the throttle and brake
        foreach (string button in new string[] { "Accel", "Brake" })
            Make(button, lm.inputBtns[3].transform).AddComponent<InputControllerSR>();

        CashManager cash = Make("Cash_Manager").AddComponent<CashManager>();
        // Hooked to the same three panels that LevelManager holds.
        cash.cashObj = lm.cashObj;
        cash.levcmptObj = lm.levcmptObj;
        cash.levFailedObj = lm.levFailedObj;

        ScoreManager score = Make("Score_Manager").AddComponent<ScoreManager>();
        score.bestTime = new float[StuntLevels];
        for (int i = 0; i < StuntLevels; i++)
            score.bestTime[i] = 20 + i;

        Make("AdMob").AddComponent<GoogleMobileAdsDemoScript>();
    }

    static void Race(Race_Manager.gameMode mode)
    {
        Transform canvas = Make("Canvas").transform;
        GameObject pauseScreen = Make("Pause_Screen", canvas);
        Bike_Device_Controller airRight = Make("Air_Right", canvas).AddComponent<Bike_Device_Controller>();
        Bike_Device_Controller airLeft = Make("Air_Left", canvas).AddComponent<Bike_Device_Controller>();
        // Only the left air button sets direction, to -1; the bikes below use the right one as
        // fakeHorizontalUp and the left one as fakeHorizontalDown.
        airLeft.direction = -1;

        GameObject manager = Make("Game_Manager");
        // Race_Manager, Bike_Manager, Graphics_Manger and Unity_Ads_Manager all share the
        // Game_Manager object.
        Race_Manager rm = manager.AddComponent<Race_Manager>();
        rm.currentMode = mode;
        rm.raceCompleteScreen = Make("Race_Complete", canvas, active: false);
        Bike_Manager bm = manager.AddComponent<Bike_Manager>();
        bm.pauseScreen = pauseScreen;
        bm.pauseScreenAnime = pauseScreen.AddComponent<Animator>();
        bm.audioSlider = Make("Volume_Slider", canvas).AddComponent<Slider>();
        bm.theBC = Make("Main_Camera").AddComponent<BikeCamera>();
        Graphics_Manger gfx = manager.AddComponent<Graphics_Manger>();
        // The graphics mode mirrors the race mode: Impossible for scene 3 and Challenge for scene
        // 4.
        gfx.currentMode = mode == Race_Manager.gameMode.Impossible ? Graphics_Manger.typeOfMods.Impossible : Graphics_Manger.typeOfMods.Challenge;
        // High detail starts shown and low detail hidden.
        gfx.highGraphicsObjs = new GameObject[] { Make("High_Detail") };
        gfx.lowGraphicsObjs = new GameObject[] { Make("Low_Detail", active: false) };
        gfx.FPS_WarningWindow = Make("FPS_Warning", canvas);
        manager.AddComponent<Unity_Ads_Manager>().theRM = rm;
        Make("AdMob").AddComponent<adMobManager>();

        Transform[] starts = new Transform[3];
        for (int i = 0; i < starts.Length; i++)
            starts[i] = Make("Start_" + i, null, 5, 0, i * 500).transform;

        bm.allBikes = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            // Two player bikes, tagged Player, with limits of 90 and 100 km/h.
            GameObject bike = Make("Player_Bike_" + (i + 1), tag: "Player");
            BikeControl bc = bike.AddComponent<BikeControl>();
            bc.bikeSetting.LimitForwardSpeed = 90 + 10 * i;
            bc.fakeHorizontalUp = airRight;
            bc.fakeHorizontalDown = airLeft;
            bike.AddComponent<Rigidbody>().mass = 200;
            bike.AddComponent<Collider>();
            bike.AddComponent<AudioSource>();
            bike.AddComponent<Complete_Level>().startPoints = starts;
            bike.AddComponent<Bike_Checkpoints>();
            BikeAnimation animation = bike.AddComponent<BikeAnimation>();
            // The rider is a child with its own Animator, which BikeAnimation plays.
            animation.riderAnimator = Make("Rider", bike.transform).AddComponent<Animator>();
            Bike_Air_Controls air = bike.AddComponent<Bike_Air_Controls>();
            air.flightForce = 4000;
            air.theBA = animation;
            // Each bike gets its own child named Canvas holding a Speed_Text label. Show does not
            // list it as a panel: its parent is the bike, and Speed_Text has a Text.
            Label("Speed_Text", Make("Canvas", bike.transform).transform);
            bm.allBikes[i] = bike;
        }

        AI_Path path = Make("AI_Path").AddComponent<AI_Path>();
        for (int k = 0; k < 12; k++)
            Make("Node", path.transform, (float)System.Math.Sin(k * 0.4) * 8, 0, k * 20);
        path.transform.GetChild(4).gameObject.AddComponent<Node_Speed_Info>();
        // Node 4 gets a Node_Speed_Info with its defaults; node 8's is set to Decrease with a
        // breakTime of 0.5.
        Node_Speed_Info brake = path.transform.GetChild(8).gameObject.AddComponent<Node_Speed_Info>();
        brake.operation = Node_Speed_Info.typeOfSpeed.Decrease;
        brake.breakTime = 0.5f;
        // Sent only after all twelve nodes and both speed infos are in place.
        path.gameObject.SendMessage("OnDrawGizmos");

        // Tagged AI rather than Player, so Show's heading list leaves it out.
        GameObject ai = Make("AI_Bike_1", tag: "AI");
        BikeControl aiBC = ai.AddComponent<BikeControl>();
        aiBC.bikeSetting.LimitForwardSpeed = 80;
        ai.AddComponent<Rigidbody>().mass = 200;
        ai.AddComponent<Collider>();
        AI_Bike_Settings abs = ai.AddComponent<AI_Bike_Settings>();
        AI_Bike_Settings.difficultyVariables easy = new AI_Bike_Settings.difficultyVariables();
        easy.name = "Easy";
        easy.waitTime = 3;
        easy.nodeFollowDistance = 3;
        // The AI has only one difficulty level, named Easy.
        abs.difficultyLevels = new AI_Bike_Settings.difficultyVariables[] { easy };
        // The steering factors fall from 0.9 to 0.5 across the five named bands.
        abs.Steer_Less_4 = 0.9f;
        abs.Steer_Less_6 = 0.8f;
        abs.Steer_Less_8 = 0.7f;
        abs.Steer_Less_10 = 0.6f;
        abs.Steer_More_10 = 0.5f;
        AI_Movement move = ai.AddComponent<AI_Movement>();
        move.myPath = path;
        move.fallDistance = 10;
        move.enablePositionLogging = true;
        Renderer body = ai.AddComponent<Renderer>();
        body.material = new Material();
        AI_Color_Picker colour = ai.AddComponent<AI_Color_Picker>();
        // The colour picker gets the material read back from the renderer just set.
        colour.colMat = body.material;
        colour.randomizeColor = true;

        Arrow_Manager arrows = Make("Arrows").AddComponent<Arrow_Manager>();
        arrows.glowingMat = new Material();
        arrows.normalMat = new Material();
        arrows.allArrows = new Renderer[3];
        for (int i = 0; i < 3; i++)
            arrows.allArrows[i] = Make("Arrow_" + i, arrows.transform).AddComponent<Renderer>();
        Make("Volcano").AddComponent<Volcano_Glow>().thisMat = new Material();
        GameObject rock = Make("Volcano_Rock");
        rock.AddComponent<Rigidbody>();
        rock.AddComponent<Volcano_Rock>().throwForce = 5;

        // The race colliders run along z: ground at 0, Checkpoint at 100, the log at 150, the
        // flyover at 170 and Finish_Line at 230. Complete_Level's trigger checks the Finish tag
        // together with raceStarted.
        Solid("Ground", "Untagged");
        Solid("Checkpoint", "Checkpoint", 100);
        Solid("Log", "LG_Col", 150).AddComponent<logHitter>();
        Solid("Flyover", "FW_Col", 170);
        Solid("Finish_Line", "Finish", 230);
    }
}
