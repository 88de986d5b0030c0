using UnityEngine;

/// <summary>
/// The finish of a stunt level (LevelManager's DestObj). The player's bike reaching it completes
/// the level: the panel shows, the time is saved, the coins are paid and the crowd cheers.
/// </summary>
public class Destination : MonoBehaviour {

	public static bool isLevelComplete;

	void OnTriggerEnter(Collider col)
	{
		if(col.tag == "Player" && !isLevelComplete && !BlastSr.isBlastplayer)
		{
			isLevelComplete = true;

			LevelManager levelManager = FindObjectOfType<LevelManager>();
			levelManager.levcmptObj.SetActive(true);
			FindObjectOfType<ScoreManager>().SaveBestTime();
			FindObjectOfType<CashManager>().CashMenu();
			levelManager.ShowAudienceSound();
		}
	}
}
