using UnityEngine;

/// <summary>
/// The race's state: its mode, whether it runs, and the amount it pays into "PL_Money" when the
/// player completes it.
/// </summary>
public class Race_Manager : MonoBehaviour {

	public enum gameMode
	{
		Impossible,
		Challenge
	}
	public gameMode currentMode;

	public bool raceStarted;

	public int raceAmount = 1000;

	public GameObject raceCompleteScreen;

	void Start()
	{
		StartRace();
	}

	public void StartRace()
	{
		raceStarted = true;
		raceCompleteScreen.SetActive(false);

		AI_Movement[] ais = FindObjectsOfType(typeof(AI_Movement)) as AI_Movement[];
		foreach (AI_Movement ai in ais)
		{
			ai.startRacing = true;
		}
	}

	public void CompleteRace()
	{
		Debug.Log("Race complete!");
		raceStarted = false;
		raceCompleteScreen.SetActive(true);
		PayAmount();
	}

	// Called after a rewarded ad: the race's amount is paid once more.
	public void doubleFinalAMT()
	{
		PayAmount();
	}

	void PayAmount()
	{
		PlayerPrefs.SetInt("PL_Money", PlayerPrefs.GetInt("PL_Money") + raceAmount);
	}
}
