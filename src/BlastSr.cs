using UnityEngine;

/// <summary>
/// A hazard in a stunt level. It blows up the player's bike on contact and the level fails.
/// </summary>
public class BlastSr : MonoBehaviour {

	public static bool isBlastplayer;

	void OnTriggerEnter(Collider col)
	{
		if(col.tag == "Player" && !isBlastplayer && !Destination.isLevelComplete)
		{
			isBlastplayer = true;
			col.GetComponent<BikeControl>().crash = true;
			FindObjectOfType<LevelManager>().levFailedObj.SetActive(true);
		}
	}
}
