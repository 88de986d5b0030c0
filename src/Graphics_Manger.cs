using UnityEngine;

/// <summary>
/// Handles graphics process
/// </summary>
public class Graphics_Manger : MonoBehaviour
{
    ILDS theILDS;                               //Link to ILDS

    //GameObjects with different graphics options
    public GameObject[] highGraphicsObjs;       
    public GameObject[] lowGraphicsObjs;        
    private bool graphicsUpdatedOnce;           //Bool to check if graphic settings has been updated once
    private bool updateGraphics = true;         //Bool for confirmation of updating changing graphics

    //Enum to check the mode of the game
    public enum typeOfMods
    {
        Impossible, 
        Challenge
    }
    public typeOfMods currentMode;

    //FPS checks
    public float startTimer = 5f;               //Timer to start process of showing FPS prompt
    private float deltaTime;                    //Time passed since last FPS check
    private bool atLowSettings;                 //Bool to check if game already on low settings
    public GameObject FPS_WarningWindow;        //Game Object which NOTIFIES when FPS is low
    private float timer;                        //Time to show the FPS Prompt Window
    private bool dontShowPromptAgain;           //Switch to hide the FPS prompt

    Race_Manager theRM;                         //Link to Race_Manger

    #region Unity inherited methods

    /// <summary>
    /// Initializer
    /// </summary>
    private void Start()
    {
        //Initializing om start
        theILDS = FindObjectOfType<ILDS>();
        // A missing key reads as 0, so the prompt is enabled until HideFPS_Window stores 1.
        if(PlayerPrefs.GetInt("Gra_DSP") == 1)
        {
            dontShowPromptAgain = true;
        }
        else
        {
            dontShowPromptAgain = false;
        }

        // Without ILDS the low-detail switch in Update never runs, but the FPS prompt still can.
        if(theILDS == null)
        {
            updateGraphics = false;
            Debug.Log("Could'nt update graphics as ILDS was not found!");
            graphicsUpdatedOnce = true;
        }

        // The warning window starts hidden and only opens from FPS_Graphics_Switch during a race.
        FPS_WarningWindow.SetActive(false);
        timer = startTimer;
        theRM = GetComponent<Race_Manager>();
    }

    /// <summary>
    /// Updates the graphics every frame according to mode and device
    /// </summary>
    private void Update()
    {
        if (updateGraphics)
        {
            // The switch runs once per request; UpdateGraphics clears the flag to run it again.
            if (graphicsUpdatedOnce == false)
            {
                graphicsUpdatedOnce = true;
                if (currentMode == typeOfMods.Impossible)
                {
                    // Only Low changes anything here; High leaves the scene as built.
                    if (theILDS.settings.graphicSettings == ILDS.gameSettings.typeOfGraphicSettings.Low)    //if device is low-end, use low graphics
                    {
                        atLowSettings = true;

                        foreach(GameObject highGraphicsObj in highGraphicsObjs)
                        {
                            highGraphicsObj.SetActive(false);
                        }
                        foreach (GameObject lowGraphicsObj in lowGraphicsObjs)
                        {
                            lowGraphicsObj.SetActive(true);
                        }
                    }
                }
                else if (currentMode == typeOfMods.Challenge)
                {
                    // Challenge mode has no object swap and only turns fog off.
                    if (theILDS.settings.graphicSettings == ILDS.gameSettings.typeOfGraphicSettings.Low)    //if device is low-end, use low graphics
                    {
                        atLowSettings = true;

                        //Applying low settings of device
                        RenderSettings.fog = false;
                    }
                }
            }
        }

        if (dontShowPromptAgain == false)
        {
            // The countdown is clamped at zero so the equality check below can match exactly.
            if (timer > 0)
            {
                timer -= Time.deltaTime;
            }
            if (timer <= 0)
            {
                timer = 0;
            }
            // Once the timer reaches zero the frame rate is sampled every frame until low settings
            // apply or the prompt is hidden.
            if (timer == 0 && atLowSettings == false)
            {
                FPS_Graphics_Switch();
            }
        }
    }
    #endregion

    /// <summary>
    /// Public method to update graphics
    /// </summary>
    public void UpdateGraphics()
    {
        graphicsUpdatedOnce = false;
    }

    /// <summary>
    /// Method to show the low graphics prompt if FPS is 17 or less
    /// </summary>
    void FPS_Graphics_Switch()
    {
        // Exponential smoothing with factor 0.1 damps single slow frames; a steady 0.05 s frame
        // converges to 20 fps.
        deltaTime += (Time.unscaledDeltaTime - deltaTime) * 0.1f;
        // Before the average moves off zero this divides by zero and gives infinity, which fails
        // the threshold.
        float fps = 1.0f / deltaTime;
        // F12 forces the prompt for testing regardless of frame rate.
        if(fps <= 17f || Input.GetKeyDown(KeyCode.F12))
        {
            // Outside a race the sample is taken but nothing is shown.
            if(theRM.raceStarted)
            {
                Debug.Log("FPS too low , need to apply low graphics !");
                //Pausing the game
                GetComponent<Bike_Manager>().PauseGame(true);
                FPS_WarningWindow.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Method to stop showing FPS warning
    /// </summary>
    public void HideFPS_Window()
    {
        // Also written to prefs so Start keeps the prompt off in later sessions.
        dontShowPromptAgain = true;
        PlayerPrefs.SetInt("Gra_DSP", 1);
        timer = startTimer;
        FPS_WarningWindow.SetActive(false);
    }

    /// <summary>
    /// Method to confirm low settings
    /// </summary>
    public void ConfirmLowSettings()
    {
        if(currentMode == typeOfMods.Impossible)
        {
            atLowSettings = true;
            foreach (GameObject highGraphicsObj in highGraphicsObjs)
            {
                highGraphicsObj.SetActive(false);
            }
            foreach (GameObject lowGraphicsObj in lowGraphicsObjs)
            {
                lowGraphicsObj.SetActive(true);
            }
        }
        else if(currentMode == typeOfMods.Challenge)
        {
            atLowSettings = true;

            //Applying low settings of device
            RenderSettings.fog = false;
        }
        // Index 0 is the first entry in the project's quality levels.
        QualitySettings.SetQualityLevel(0);

        // ApplyGraphicSettings already saves GP_Gra, so the write below repeats it and also covers
        // the case with no ILDS.
        if(theILDS!=null)
        {
            theILDS.ApplyGraphicSettings(1);
        }

        //Saving the graphic setting
        PlayerPrefs.SetInt("GP_Gra", 1);
    }

    /// <summary>
    /// Method to reinitialize FPS Timer
    /// </summary>
    public void ReInitializeFPS_Timer()
    {
        timer = startTimer;
    }
}
