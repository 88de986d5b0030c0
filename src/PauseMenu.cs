using UnityEngine;

/// <summary>
/// The stunt level's pause menu; the flags tell LevelManager which menu the back key closes.
/// </summary>
public class PauseMenu : MonoBehaviour {

	public static bool isPauseMenu;
	public static bool isOptionMenu;

	public GameObject pauseObj;
	public GameObject soundObj;

	//Options button on the pause menu
	public void OptionMenu()
	{
		pauseObj.SetActive(false);
		soundObj.SetActive(true);
		isPauseMenu = false;
		isOptionMenu = true;
	}
}
