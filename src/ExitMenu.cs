/*
 * Toggles the pause alert with the Escape key, keeping the state in the static isPauseMenu flag;
 * closing it also sets Time.timeScale back to 1.
 */
using UnityEngine;

public class ExitMenu : MonoBehaviour
{
    public GameObject pauseAlert;
    public static bool isPauseMenu;
	// Use this for initialization
	void Awake ()
	{
	
	}
	
	void Start ()
	{
	
	}

	void Update()
	{
		if (Input.GetKeyUp ("escape") && pauseAlert != null && !isPauseMenu ) {
			
			
			
			pauseAlert.SetActive(true);
			
			isPauseMenu = true;
			

			
		}
		else
			if(Input.GetKeyUp("escape") && pauseAlert != null  && isPauseMenu)
			{
			
			//resume
				Time.timeScale = 1.0f;
			pauseAlert.SetActive(false);
			
			isPauseMenu = false;
			}
	}
}
