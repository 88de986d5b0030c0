using UnityEngine;

/// <summary>
/// Times the running stunt level against each level's target time, and keeps the five best times
/// in BScore, BScore1 .. BScore4, fastest first.
/// </summary>
public class ScoreManager : MonoBehaviour {

	//Seconds since the level started
	public float timer;

	//Target time of each level, indexed by LevelManager.currentLevel
	public float[] bestTime;

	void Update()
	{
		if(!Destination.isLevelComplete && !BlastSr.isBlastplayer)
		{
			timer += Time.deltaTime;
		}
	}

	// The new time takes its place among the saved ones; the slower ones move down a row and
	// the fifth falls off.
	public void SaveBestTime()
	{
		float time = timer;
		for(int i = 0; i < 5; i++)
		{
			string key = i == 0 ? "BScore" : "BScore" + i;
			float saved = PlayerPrefs.GetFloat(key);
			if(saved <= 0f || time < saved)
			{
				PlayerPrefs.SetFloat(key, time);
				if(saved <= 0f)
					break;
				time = saved;
			}
		}
	}
}
