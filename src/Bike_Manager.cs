using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/*
Handles:
- General bike things such as menu , resetting stamp,etc
- Loading the bike someone has chosen
*/
public class Bike_Manager : MonoBehaviour {

    public GameObject[] allBikes;

    public int currentBikeIndex;

    public GameObject currentBike;

    public BikeCamera theBC;

    ILDS theILDS;

    //pause game variables
    public GameObject pauseScreen;
    public Animator pauseScreenAnime;
    public Slider audioSlider;
    public bool gamePaused;

    int noRetry;

    // Use this for initialization
    void Awake () {
        theILDS = FindObjectOfType<ILDS>(); // Looks for ILDS element
                                            //ILDS is an object holds anything you want to save(like volume setting, selected bike in Bike_Manager etc.

        //Access  variable of a module in ILDS object
        // in this instance we access variable bikeIndex which is a variable of gameSettings variable of ILDS
        if (theILDS == null)
            Debug.Log("Won't be able to update bike because no ILDS was found!");
        else
            currentBikeIndex = theILDS.settings.bikeIndex;// this is saved bikeIndex by player

        //A separate bike sits for every bike in the game
        //Disabling all and then activating the current one is the most efficient way
        foreach (GameObject g in allBikes)
        {
            g.SetActive(false); //disable all bikes in scene
        }

        //Initialize the bike based on the saved game info
        allBikes[currentBikeIndex].SetActive(true); // activate bike which has the saved index
        currentBike = allBikes[currentBikeIndex];

        theBC.target = currentBike.transform;

        // Each bike needs a child "Canvas" holding "Speed_Text".
        theBC.BikeUI.speedText = currentBike.transform.Find("Canvas").Find("Speed_Text").GetComponent<Text>();

        DisablePauseScreen(); // close pause menu in scene
    }
    
    void Start()
    {
        // The stored value is one minus volume, so a missing key (0) gives full volume.
        float v = PlayerPrefs.GetFloat("GP_Vol"); //initalizing sound
        audioSlider.value = 1 - v;
        AudioListener.volume = 1 - v;

        audioSlider.onValueChanged.AddListener(delegate { OnAudioChanged(audioSlider.value); });
    }
    
    /// <summary>
    /// Unpauses first so timeScale is 1 before the level restarts.
    /// </summary>
    public void Retry() //retry is called when ui button retry is pressed
    {
        if (gamePaused)
            PauseGame(false);

        //Advertisement
        
        if (GetComponent<Race_Manager>().currentMode == Race_Manager.gameMode.Impossible)
        {
            if (adMobManager.myAdmobInstance != null)
                adMobManager.myAdmobInstance.ShowInterAdLevelCompletion();
        }
        else
        {
            noRetry++;
            if (noRetry % 3 == 0 && adMobManager.myAdmobInstance != null)
            {
                adMobManager.myAdmobInstance.ShowInterAdLevelCompletion();
            }
        }
        
        

        currentBike.GetComponent<Complete_Level>().Retry();
    }
    
    public void ContinueRace()
    {
        currentBike.GetComponent<Complete_Level>().ContinueRace();
        GetComponent<Graphics_Manger>().ReInitializeFPS_Timer();
    }


    //Called when player completes a level
    public void NextLevel()
    {
        if (gamePaused)
            PauseGame(false);

        if (adMobManager.myAdmobInstance != null)
        {
            adMobManager.myAdmobInstance.ShowInterAdLevelCompletion(); //advertise
        }

        currentBike.GetComponent<Complete_Level>().NextLevel();
    }

    //in mobile we need a pause game method for android
    public void PauseGame(bool flag)
    {
        gamePaused = flag;
        if(flag)
        {
            pauseScreen.SetActive(true);
            pauseScreenAnime.Play("Pause_Screen_Entry");
            Time.timeScale = 0;
        }
        else
        {
            pauseScreenAnime.Play("Pause_Screen_Exit");
            Invoke("DisablePauseScreen" , 1.0f);
            Time.timeScale = 1;
        }
    }

    /// <summary>
    /// The slider sets the volume directly; the inverse is saved to match the value Start reads.
    /// </summary>
    void OnAudioChanged(float f)
    {
        AudioListener.volume = f;
        PlayerPrefs.SetFloat("GP_Vol", 1 - f);
    }
    void DisablePauseScreen()
    {
        pauseScreen.SetActive(false);
    }


    public void BackToMain()
    {
        //Advertisement
        if (adMobManager.myAdmobInstance != null)
        {
            adMobManager.myAdmobInstance.ShowInterAdLevelCompletion();
        }

        if (gamePaused)
            PauseGame(false);
        // The garage flag is set after LoadScene is requested; the load only happens at the end of
        // the frame, so the flag is in place by then.
        SceneManager.LoadScene(0);
        if (theILDS != null)
            theILDS.openInGarage = false;
    }

    public void BackToGarage()
    {
        if (theILDS != null)
            theILDS.openInGarage = true;
        else
            Debug.LogError("To open garage , start game from main menu !");
        if (gamePaused)
            PauseGame(false);

        SceneManager.LoadScene(0);
    }
}
