using UnityEngine;

/// <summary>
/// The main menu's home button; it loads the saved input mode ("Input1": 1 tilt, 0 touch).
/// </summary>
public class HomeButton : MonoBehaviour {

	public static bool isUseAccelometer;
	public static int inputcounter;

	void Start()
	{
		isUseAccelometer = PlayerPrefs.GetInt("Input1") == 1;
		inputcounter = isUseAccelometer ? 2 : 1;
	}
}
