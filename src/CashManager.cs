using UnityEngine;

public class CashManager : MonoBehaviour
{
    //Static declaration for cash for use in other scripts
    public static int totalCash;

	//Reference to score manager to retrieve data
	private ScoreManager scoreManager;

	private int bonusCash;

	//Checks
	public static bool isNosUsed;

	public static bool isCashMenu;

	public static bool totalStars;

	//Store cash object
	public GameObject cashObj;

	//levcmpt object
	public GameObject levcmptObj;

	//levfailed object
	public GameObject levFailedObj;


	// Use this for initialization
	void Start ()
	{
		scoreManager = FindObjectOfType<ScoreManager>();

		// A zero or missing Tcoins key seeds 200 starting coins and saves them. A balance spent
		// down to exactly 0 also reads as 0 and is reset to 200.
		if(PlayerPrefs.GetInt("Tcoins") <= 0)
		{
			totalCash = 200;
			PlayerPrefs.SetInt("Tcoins" , totalCash);

		}
		else
			if(totalCash <= 0 && PlayerPrefs.GetInt("Tcoins") > 0)
				{

					totalCash = PlayerPrefs.GetInt("Tcoins");

				}
		
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}



	public void CashMenu()
	{
		// Stars are saved first, because the bonuses below read them back from the Lev key.
		calculateTime ();

		//Give 10 bonus to complete the level without using the nos.
		if (!isNosUsed) {


						bonusCash += 10;
				}

		//Give bonus for star based on your speed
		if (PlayerPrefs.GetInt("Lev" + (LevelManager.currentLevel + 1))   >= 1 ) {
		
			bonusCash += 10;
		
		}

		if (PlayerPrefs.GetInt ("Lev" + (LevelManager.currentLevel + 1)) >= 2) {
				bonusCash += 10;
		}

		//Give bonus for level completion
		if (Destination.isLevelComplete) {

					// Completion pays 50 below level 10, 75 for 10 to 19, 100 for 20 to 29, and
					// nothing from 30 up.
					if (LevelManager.currentLevel < 10) {
			
						bonusCash += 50;
					} else if (LevelManager.currentLevel >= 10 && LevelManager.currentLevel < 20) {
			
						bonusCash += 75;
					} else if (LevelManager.currentLevel >= 20 && LevelManager.currentLevel < 30) {
			
						bonusCash += 100;
					}
			
				}
		
		totalCash += bonusCash;
		
		PlayerPrefs.SetInt ("Tcoins", totalCash);




		
	}

	/// <summary>
	/// Compares the timer with the level's target time. At or under the target gives 3 stars, up to
	/// 5 over gives 2, up to 10 over gives 1, and anything more gives 0. For example, target 60 and
	/// time 63 gives 2.
	/// </summary>
	public void calculateTime()
	{
		//Star based on check
		if (scoreManager.timer <= scoreManager.bestTime[LevelManager.currentLevel]) {

			
			PlayerPrefs.SetInt ("Lev" + (LevelManager.currentLevel + 1), 3);
			
		} else if (scoreManager.timer > scoreManager.bestTime[LevelManager.currentLevel] 
		           && scoreManager.timer <= scoreManager.bestTime[LevelManager.currentLevel] + 5) {
			
			PlayerPrefs.SetInt ("Lev" + (LevelManager.currentLevel + 1), 2);
		
		}
		
		else if (scoreManager.timer > scoreManager.bestTime[LevelManager.currentLevel] + 5
		         && scoreManager.timer <= scoreManager.bestTime[LevelManager.currentLevel] + 10) {
			
			PlayerPrefs.SetInt ("Lev" + (LevelManager.currentLevel + 1), 1);

		} else if (scoreManager.timer > scoreManager.bestTime[LevelManager.currentLevel] + 10) {
			
			PlayerPrefs.SetInt ("Lev" + (LevelManager.currentLevel + 1), 0);
			
			
		}

	

	}

		//Display the cash menu
	public void showCashStoreMenu()
	{
		cashObj.SetActive (true);
		
		
		// Either result panel may be unassigned in a scene, so each one is checked before it is
		// hidden.
		if (levcmptObj != null) {
			levcmptObj.SetActive (false);
			
			
			
		}
		
		
		
		if (levFailedObj != null) {
			
			
			levFailedObj.SetActive (false);
			
			
			
		}
		
		
		
		
		isCashMenu = true;
	}
}
