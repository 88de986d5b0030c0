using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Sits on each race bike: places it at the start of the chosen level, restarts or continues the
/// race, moves on to the next level, and completes the race at the finish.
/// </summary>
public class Complete_Level : MonoBehaviour {

	//Start point of each level, indexed by ILDS levelChosen
	public Transform[] startPoints;

	Race_Manager theRM;

	void Start()
	{
		theRM = FindObjectOfType<Race_Manager>();
		transform.position = ReturnStartPos();
		transform.eulerAngles = ReturnStartRot();
	}

	int Level()
	{
		return ILDS.myInstance != null ? ILDS.myInstance.settings.levelChosen : 0;
	}

	public Vector3 ReturnStartPos()
	{
		return startPoints[Level()].position;
	}

	public Vector3 ReturnStartRot()
	{
		return startPoints[Level()].eulerAngles;
	}

	// The bike goes back to the start, every AI back to its first node, and the race begins again.
	public void Retry()
	{
		Bike_Checkpoints checkpoints = GetComponent<Bike_Checkpoints>();
		checkpoints.GetSecurePositionFromLevel();
		checkpoints.ResetLastCP();

		AI_Movement[] ais = FindObjectsOfType(typeof(AI_Movement)) as AI_Movement[];
		foreach (AI_Movement ai in ais)
		{
			ai.ReInitializeAI();
		}
		theRM.StartRace();
	}

	public void ContinueRace()
	{
		GetComponent<Bike_Checkpoints>().ResetLastCP();
	}

	public void NextLevel()
	{
		if (ILDS.myInstance != null)
			ILDS.myInstance.settings.levelChosen++;
		SceneManager.LoadScene(Application.loadedLevel);
	}

	void OnTriggerEnter(Collider col)
	{
		if (col.tag == "Finish" && theRM.raceStarted)
		{
			theRM.CompleteRace();
		}
	}
}
