using UnityEngine;

/// <summary>
/// Singleton control which is never destroyed on scene load
/// </summary>
public class ILDS : MonoBehaviour
{

    #region Singleton instance
    //Singleton Instance which is not destroyed on loading
    private static ILDS _instance;
    public static ILDS myInstance
    {
        get
        {
            // Null until some ILDS has run Awake.
            return _instance;
        }
    }
    #endregion

    //Class which holds the bike and level settings for the game
    [System.Serializable]
    public class gameSettings
    {
        public enum typeOfGraphicSettings
        {
            Low,
            High
        }
        public typeOfGraphicSettings graphicSettings;
        public int bikeIndex;
        public int levelChosen;
    }

    #region Unity inherited methods
    /// <summary>
    /// Initializer
    /// </summary>
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        // Marked persistent before the check, so a duplicate from a reloaded scene is still
        // destroyed and the first instance stays.
        if (_instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            _instance = this;
        }
    }
    #endregion

    //Setting of the bike
    [Tooltip("Settings:")]
    public gameSettings settings;

    //Method to apply graphic setting [0->high , 1->low]
    public void ApplyGraphicSettings(int i)
    {
        // Only 0 and 1 are valid; any other value logs an error and changes nothing.
        if(i == 0)
        {
            settings.graphicSettings = gameSettings.typeOfGraphicSettings.High;

            //for save
            PlayerPrefs.SetInt("GP_Gra", 0);
            Debug.Log("Changed Graphics settings to high!");
        }
        else if(i == 1)
        {
            settings.graphicSettings = gameSettings.typeOfGraphicSettings.Low;

            //for save
            PlayerPrefs.SetInt("GP_Gra", 1);
            Debug.Log("Changed Graphics settings to low!");
        }
        else
        {
            Debug.LogError("Something is not correct here !");
        }
    }

    public bool openInGarage;                       //Bool to check if game is opened from Garage
    public bool shownSplashOnce;                    //Bool to check if splashed has been shown
}
