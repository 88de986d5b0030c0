/*
 * Sets up and runs one level of a bike scene. Awake spawns a bike prefab and pauses audio. Start
 * then uses the static currentLevel to enable one track, move the player and the target,
 * destination and finish markers, place the audience groups and water or fire effects, and set the
 * input UI, and only then unpauses audio. During play, Update handles the speedometer, the Escape
 * menus and the end-of-level sound, and FixedUpdate silences audio while a panel is open.
 * ReloadLev and NextLev clear shared static flags and reload the same scene, so currentLevel and
 * retryCountr carry state from one load to the next.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelManager : MonoBehaviour {
	/// <summary>
	/// TrackPos, PlayerPos, targetPos, DestPos and FinishPos are all indexed directly by
	/// currentLevel in Start, so each needs an entry for every level that can be reached.
	/// </summary>
	public GameObject[] TrackPos;
	public Transform[] PlayerPos;
	public Transform[] targetPos;
	public Transform[] DestPos;
	public Transform[] FinishPos;

	public Transform TargetObj;
	public Transform DestObj;
	public Transform FinishObj;

	/// <summary>
	/// Start moves WaterObj[i] to entry i, so this array must be at least as long as WaterObj.
	/// Entries 0 to 5 also hold per-level child markers that Start reads with GetChild.
	/// </summary>
	public Transform[] waterFxPos;
	/// <summary>
	/// FirePos and RingFirePos are parents whose children act as per-level placement markers,
	/// picked by child index in Start.
	/// </summary>
	public Transform FirePos;
	public Transform RingFirePos;

	public Transform[] WaterObj;
	public Transform FireObj;
	public Transform RingFireObj;

	/// <summary>
	/// Being static, this survives Application.LoadLevel, which is how NextLev moves to the next
	/// track while reloading the same scene.
	/// </summary>
	public static int currentLevel;
	public Transform PlayerObj;

	public Transform audieList1;
	public Transform audieList2;
	public Text spedometer;

	/// <summary>
	/// Filled in Awake right after the bike prefab is spawned. Update and changeInputControl both
	/// rely on it.
	/// </summary>
	BikeControl bikecontrol;

	public GameObject pauseObj;
	public GameObject soundObj;
	public GameObject cashObj;
	public GameObject levcmptObj;
	public GameObject levFailedObj;

	public Image accelObj;
	public Image TouchObj;
	public Sprite[] inputsp;
	public GameObject[] inputBtns;

	public GameObject audienceSound;
	public Transform audiePos1;
	public Transform audiePos2;

	/// <summary>
	/// Counts seconds since the level was completed. It starts at zero again on each scene load
	/// because it is an instance field.
	/// </summary>
	float countAuSound;
	/// <summary>
	/// Static, so failed attempts add up across reloads. When it reaches 3, an interstitial is
	/// shown and the count goes back to 0.
	/// </summary>
	public static int retryCountr;
	public  GoogleMobileAdsDemoScript googlemobads;
	public GameObject LoadingPage;

	void Awake()
	{
		// Picks the prefab from the stored bike index: 0 gives Motorbike2, 1 gives Motorbike1, and
		// 2 or more gives Motorbike3. A negative index spawns nothing.
		if(BikeSelManager.currentBike == 0)
		{
			Instantiate(Resources.Load("Motorbike2"));
		}
		else if(BikeSelManager.currentBike == 1)
		{
			Instantiate(Resources.Load("Motorbike1"));
		}
		else if(BikeSelManager.currentBike >= 2)
		{
			Instantiate(Resources.Load("Motorbike3"));
		}

		// Awake runs before Start, so the spawned bike already exists when Start and Update look
		// for its BikeControl.
		bikecontrol = FindObjectOfType<BikeControl> ();
		CashManager.isNosUsed = false;
		// Audio stays paused while the level is arranged. The last part of Start turns it back on.
		AudioListener.pause = true;
	}

	void Start () 
	{
		googlemobads = FindObjectOfType<GoogleMobileAdsDemoScript>();
		PlayerObj = FindObjectOfType<BikeControl> ().transform;

		// Each water effect is first parked at its default marker and hidden. The per-level branch
		// below re-enables only the ones that level uses.
		for(int i = 0; i < WaterObj.Length; i++)
		{
			WaterObj[i].position = waterFxPos[i].position;
			WaterObj[i].gameObject.SetActive(false);
		}

		FireObj.gameObject.SetActive (false);
		RingFireObj.gameObject.SetActive (false);

		// Every track is turned off first, so exactly one track, the one for currentLevel, is left
		// active.
		for(int i = 0; i < TrackPos.Length; i++)
		{
			TrackPos[i].SetActive(false);
		}

		TrackPos [currentLevel].SetActive (true);

		PlayerObj.position = PlayerPos [currentLevel].position;
		// Only the marker's Euler angles are copied, so the bike starts facing the same way as
		// PlayerPos[currentLevel].
		PlayerObj.rotation = Quaternion.Euler (PlayerPos [currentLevel].eulerAngles);
		TargetObj.position = targetPos [currentLevel].position;
		DestObj.position = DestPos [currentLevel].position;
		FinishObj.position = FinishPos [currentLevel].position;

		// Each group of levels puts both audience lists on the same child index of audiePos1 and
		// audiePos2. For example, level 3 uses child 6. Only the Y angle is kept, so the crowds
		// stay upright. A level in none of these lists leaves the audience where the scene placed
		// it.
		if(currentLevel == 0 || currentLevel == 5 || currentLevel == 27 || currentLevel == 9 || currentLevel == 12 || currentLevel == 14 || currentLevel == 28)
		{
			audieList1.position = audiePos1.GetChild(0).position;
			audieList2.position = audiePos2.GetChild(0).position;
			audieList1.rotation = Quaternion.Euler(0.0f, audiePos1.GetChild(0).eulerAngles.y, 0.0f);
			audieList2.rotation = Quaternion.Euler(0.0f, audiePos2.GetChild(0).eulerAngles.y, 0.0f);
		}
		else if(currentLevel == 2)
		{
			audieList1.position = audiePos1.GetChild(5).position;
			audieList2.position = audiePos2.GetChild(5).position;
			audieList1.rotation = Quaternion.Euler(0.0f, audiePos1.GetChild(5).eulerAngles.y, 0.0f);
			audieList2.rotation = Quaternion.Euler(0.0f, audiePos2.GetChild(5).eulerAngles.y, 0.0f);
		}
		else if(currentLevel == 25)
		{
			audieList1.position = audiePos1.GetChild(4).position;
			audieList2.position = audiePos2.GetChild(4).position;
			audieList1.rotation = Quaternion.Euler(0.0f, audiePos1.GetChild(4).eulerAngles.y, 0.0f);
			audieList2.rotation = Quaternion.Euler(0.0f, audiePos2.GetChild(4).eulerAngles.y, 0.0f);
		}
		else if(currentLevel == 3 || currentLevel == 19)
		{
			audieList1.position = audiePos1.GetChild(6).position;
			audieList2.position = audiePos2.GetChild(6).position;
			audieList1.rotation = Quaternion.Euler(0.0f, audiePos1.GetChild(6).eulerAngles.y, 0.0f);
			audieList2.rotation = Quaternion.Euler(0.0f, audiePos2.GetChild(6).eulerAngles.y, 0.0f);
		}
		else if(currentLevel == 29 || currentLevel == 23)
		{
			audieList1.position = audiePos1.GetChild(1).position;
			audieList2.position = audiePos2.GetChild(1).position;
			audieList1.rotation = Quaternion.Euler(0.0f, audiePos1.GetChild(1).eulerAngles.y, 0.0f);
			audieList2.rotation = Quaternion.Euler(0.0f, audiePos2.GetChild(1).eulerAngles.y, 0.0f);
		}
		else if(currentLevel == 26 || currentLevel == 11 || currentLevel == 15 || currentLevel == 18)
		{
			audieList1.position = audiePos1.GetChild(2).position;
			audieList2.position = audiePos2.GetChild(2).position;
			audieList1.rotation = Quaternion.Euler(0.0f, audiePos1.GetChild(2).eulerAngles.y, 0.0f);
			audieList2.rotation = Quaternion.Euler(0.0f, audiePos2.GetChild(2).eulerAngles.y, 0.0f);
		}
		else if(currentLevel == 21 || currentLevel == 13 || currentLevel == 8 || currentLevel == 10 || currentLevel == 20 || currentLevel == 24 || currentLevel == 22)
		{
			audieList1.position = audiePos1.GetChild(3).position;
			audieList2.position = audiePos2.GetChild(3).position;
			audieList1.rotation = Quaternion.Euler(0.0f, audiePos1.GetChild(3).eulerAngles.y, 0.0f);
			audieList2.rotation = Quaternion.Euler(0.0f, audiePos2.GetChild(3).eulerAngles.y, 0.0f);
		}
		else if(currentLevel == 4 || currentLevel == 1 || currentLevel == 16 || currentLevel == 17 || currentLevel == 7 || currentLevel == 6)
		{
			audieList1.position = audiePos1.GetChild(7).position;
			audieList2.position = audiePos2.GetChild(7).position;
			audieList1.rotation = Quaternion.Euler(0.0f, audiePos1.GetChild(7).eulerAngles.y, 0.0f);
			audieList2.rotation = Quaternion.Euler(0.0f, audiePos2.GetChild(7).eulerAngles.y, 0.0f);
		}

		// Chooses which hazards a level shows. Each branch moves the shared FireObj, RingFireObj
		// or the two WaterObj entries onto child markers and activates them. Levels with no branch
		// keep every hazard hidden from the loop above.
		if(currentLevel == 2)
		{
			WaterObj[0].position = waterFxPos[0].GetChild(0).position;
			WaterObj[1].position = waterFxPos[0].GetChild(1).position;
			WaterObj[0].localScale = waterFxPos[0].GetChild(0).localScale;
			// += adds the marker's scale to the object's current scale. For example, a scale of
			// (1,1,1) plus a marker scale of (2,2,2) gives (3,3,3).
			WaterObj[1].localScale += waterFxPos[0].GetChild(1).localScale;
			WaterObj[0].gameObject.SetActive(true);
			WaterObj[1].gameObject.SetActive(true);
		}
		else if(currentLevel == 20)
		{
			FireObj.position = FirePos.GetChild(0).position;
			FireObj.gameObject.SetActive(true);
		}
		else if(currentLevel == 5)
		{
			FireObj.position = FirePos.GetChild(1).position;
			FireObj.gameObject.SetActive(true);
		}
		else if(currentLevel == 25)
		{
			FireObj.position = FirePos.GetChild(2).position;
			RingFireObj.position = RingFirePos.GetChild(0).position;
			RingFireObj.localScale += RingFirePos.GetChild(0).localScale;
			FireObj.gameObject.SetActive(true);
			RingFireObj.gameObject.SetActive(true);
		}
		else if(currentLevel == 7)
		{
			WaterObj[0].position = waterFxPos[1].GetChild(0).position;
			WaterObj[1].position = waterFxPos[1].GetChild(1).position;
			WaterObj[0].localScale += waterFxPos[1].GetChild(0).localScale;
			WaterObj[1].localScale += waterFxPos[1].GetChild(1).localScale;
			WaterObj[0].gameObject.SetActive(true);
			WaterObj[1].gameObject.SetActive(true);

			RingFireObj.position = RingFirePos.GetChild(1).position;
			RingFireObj.localScale += RingFirePos.GetChild(1).localScale;
			RingFireObj.gameObject.SetActive(true);
		}
		else if(currentLevel == 27)
		{
			FireObj.position = FirePos.GetChild(3).position;
			RingFireObj.position = RingFirePos.GetChild(2).position;
			RingFireObj.localScale += RingFirePos.GetChild(2).localScale;
			FireObj.gameObject.SetActive(true);
			RingFireObj.gameObject.SetActive(true);
		}
		else if(currentLevel == 27)
		{
			WaterObj[0].position = waterFxPos[2].GetChild(0).position;
			WaterObj[1].position = waterFxPos[2].GetChild(1).position;
			WaterObj[0].localScale += waterFxPos[2].GetChild(0).localScale;
			WaterObj[1].localScale += waterFxPos[2].GetChild(1).localScale;
			WaterObj[0].gameObject.SetActive(true);
			WaterObj[1].gameObject.SetActive(true);

			RingFireObj.position = RingFirePos.GetChild(3).position;
			RingFireObj.localScale += RingFirePos.GetChild(3).localScale;
			RingFireObj.gameObject.SetActive(true);
		}
		else if(currentLevel == 9)
		{
			FireObj.position = FirePos.GetChild(4).position;
			FireObj.gameObject.SetActive(true);
		}
		else if(currentLevel == 23)
		{
			FireObj.position = FirePos.GetChild(5).position;
			FireObj.gameObject.SetActive(true);
		}
		else if(currentLevel == 13)
		{
			WaterObj[0].position = waterFxPos[3].GetChild(0).position;
			WaterObj[1].position = waterFxPos[3].GetChild(1).position;
			WaterObj[0].localScale += waterFxPos[3].GetChild(0).localScale;
			WaterObj[1].localScale += waterFxPos[3].GetChild(1).localScale;
			WaterObj[0].gameObject.SetActive(true);
			WaterObj[1].gameObject.SetActive(true);
		}
		else if(currentLevel == 12)
		{
			FireObj.position = FirePos.GetChild(6).position;
			FireObj.gameObject.SetActive(true);
		}
		else if(currentLevel == 10)
		{
			FireObj.position = FirePos.GetChild(7).position;
			FireObj.gameObject.SetActive(true);
		}
		else if(currentLevel == 11)
		{
			FireObj.position = FirePos.GetChild(8).position;
			RingFireObj.position = RingFirePos.GetChild(4).position;
			RingFireObj.localScale += RingFirePos.GetChild(4).localScale;
			FireObj.gameObject.SetActive(true);
			RingFireObj.gameObject.SetActive(true);
		}
		else if(currentLevel == 118)
		{
			RingFireObj.position = RingFirePos.GetChild(5).position;
			RingFireObj.localScale += RingFirePos.GetChild(5).localScale;
			RingFireObj.gameObject.SetActive(true);
		}
		else if(currentLevel == 21)
		{
			FireObj.position = FirePos.GetChild(9).position;
			FireObj.gameObject.SetActive(true);
		}
		else if(currentLevel == 28)
		{
			FireObj.position = FirePos.GetChild(10).position;
			RingFireObj.position = RingFirePos.GetChild(6).position;
			RingFireObj.localScale += RingFirePos.GetChild(6).localScale;
			FireObj.gameObject.SetActive(true);
			RingFireObj.gameObject.SetActive(true);
		}
		else if(currentLevel == 15)
		{
			WaterObj[0].position = waterFxPos[4].GetChild(0).position;
			WaterObj[1].position = waterFxPos[4].GetChild(1).position;
			WaterObj[0].localScale += waterFxPos[4].GetChild(0).localScale;
			WaterObj[1].localScale += waterFxPos[4].GetChild(1).localScale;
			WaterObj[0].gameObject.SetActive(true);
			WaterObj[1].gameObject.SetActive(true);

			FireObj.position = FirePos.GetChild(11).position;
			FireObj.gameObject.SetActive(true);
		}
		else if(currentLevel == 23)
		{
			RingFireObj.position = RingFirePos.GetChild(7).position;
			RingFireObj.localScale += RingFirePos.GetChild(7).localScale;
			RingFireObj.gameObject.SetActive(true);
		}
		else if(currentLevel == 22)
		{
			FireObj.position = FirePos.GetChild(12).position;
			RingFireObj.position = RingFirePos.GetChild(8).position;
			RingFireObj.localScale += RingFirePos.GetChild(8).localScale;
			FireObj.gameObject.SetActive(true);
			RingFireObj.gameObject.SetActive(true);
		}
		else if(currentLevel == 24)
		{
			WaterObj[0].position = waterFxPos[5].GetChild(0).position;
			WaterObj[1].position = waterFxPos[5].GetChild(1).position;
			WaterObj[0].localScale += waterFxPos[5].GetChild(0).localScale;
			WaterObj[1].localScale += waterFxPos[5].GetChild(1).localScale;
			WaterObj[0].gameObject.SetActive(true);
			WaterObj[1].gameObject.SetActive(true);
		}
		else if(currentLevel == 18)
		{
			FireObj.position = FirePos.GetChild(14).position;
			RingFireObj.position = RingFirePos.GetChild(9).position;
			RingFireObj.localScale += RingFirePos.GetChild(9).localScale;
			FireObj.gameObject.SetActive(true);
			RingFireObj.gameObject.SetActive(true);
		}

		// Accelerometer mode shows sprites 1 and 2 and only button 3. Touch mode shows sprites 0
		// and 3 and buttons 0 to 2. changeInputControl repeats this same mapping.
		if(HomeButton.isUseAccelometer)
		{
			accelObj.sprite = inputsp[1];
			TouchObj.sprite = inputsp[2];
			inputBtns[0].SetActive(false);
			inputBtns[1].SetActive(false);
			inputBtns[2].SetActive(false);
			inputBtns[3].SetActive(true);
		}
		else
		{
			accelObj.sprite = inputsp[0];
			TouchObj.sprite = inputsp[3];
			inputBtns[3].SetActive(false);
			inputBtns[0].SetActive(true);
			inputBtns[1].SetActive(true);
			inputBtns[2].SetActive(true);
		}

		// Achievements are reported at 100 percent only for a signed-in user. The callback ignores
		// whether the report succeeded.
		if(Social.localUser.authenticated){
			Social.ReportProgress ("ACHIEVEMENT_ID_1",100.0, (bool success) => {
				});
		}

		if(LoadingPage != null)
		{
			LoadingPage.SetActive(false);
		}

		// Audio is resumed only after all setup is done.
		AudioListener.pause = false;

		// Reads the saved coin total. With no saved key, GetInt returns 0, so the check fails.
		if(PlayerPrefs.GetInt ("Tcoins") >= 1000 && Social.localUser.authenticated) {
			Social.ReportProgress ("ACHIEVEMENT_ID_2", 100.0, (bool success) => {
			});
		}

		// Reaching level 19 or later reports one achievement, and level 29 or later reports
		// another.
		if(currentLevel >= 19 && Social.localUser.authenticated) {
			Social.ReportProgress ("ACHIEVEMENT_ID_3", 100.0, (bool success) => {
			});
		}

		if(currentLevel >= 29 && Social.localUser.authenticated) {
			Social.ReportProgress ("ACHIEVEMENT_ID_4", 100.0, (bool success) => {
			});
		}
	}

	void Update ()
	{
		// The cast truncates the speed. For example, 57.9 becomes "57  KM".
		spedometer.text = (int)bikecontrol.speed + "  KM";

		// Escape works only while a pause or sound panel exists and the level is neither won nor
		// blown up. It closes the innermost open menu first: options go back to pause, pause
		// resumes, the cash menu closes, and if nothing is open the game pauses.
		if(Input.GetKeyUp("escape") && soundObj != null && pauseObj != null && !Destination.isLevelComplete && !BlastSr.isBlastplayer)
		{
			if(PauseMenu.isOptionMenu)
			{
				soundObj.SetActive(false);
				PauseMenu.isOptionMenu = false;
				
				pauseObj.SetActive(true);
				PauseMenu.isPauseMenu = true;
			}
			else if(PauseMenu.isPauseMenu)
			{
				Time.timeScale = 1.0f;
				pauseObj.SetActive(false);
				PauseMenu.isPauseMenu = false;
			}
			else if(CashManager.isCashMenu)
			{
				Time.timeScale = 1.0f;
				cashObj.SetActive(false);
				CashManager.isCashMenu = false;

				if(Destination.isLevelComplete && levcmptObj != null)
				{
					levcmptObj.SetActive (true);
				}

				if(BlastSr.isBlastplayer && levFailedObj != null)
				{
					levFailedObj.SetActive(true);
				}

				PauseMenu.isPauseMenu = false;
			}
				else
				{
					// Pausing stops time and audio together and marks the pause menu as open, so
					// the next Escape takes the resume branch.
					pauseObj.SetActive (true);
					AudioListener.pause = true;
					Time.timeScale = 0.0f;
					PauseMenu.isPauseMenu = true;
				}
			}

		// Once the level ends either way, the bike's engine AudioSource is disabled.
		if(Destination.isLevelComplete || BlastSr.isBlastplayer)
		{
			bikecontrol.gameObject.GetComponent<AudioSource>().enabled = false;
		}

		if(Destination.isLevelComplete)
		{
			// About two seconds after completion the audience sound is switched off. The check
			// keeps running every frame after that.
			countAuSound += Time.deltaTime;
			if(countAuSound >= 2.0f)
			{
				StopAudienceSound();
			}
		}

		// This catches a retry count that reached 3 outside ReloadLev.
		if(retryCountr >= 3)
		{
			googlemobads.ShowInterstitial();
			retryCountr = 0;
		}
	}

	public void ReloadLev()
	{
		// The static end-state flags are cleared before reloading, because they outlive the scene
		// and would otherwise carry into the new load.
		Destination.isLevelComplete = false;
		BlastSr.isBlastplayer = false;
		PauseMenu.isPauseMenu = false;
		Time.timeScale = 1.0f;
		// Audio is paused for the reload. Start of the next load unpauses it.
		AudioListener.pause = true;
		levFailedObj.SetActive (false);
		pauseObj.SetActive (false);

		LoadingPage.SetActive(true);

		// Each retry adds one. On the third retry an interstitial is shown and the counter resets,
		// so ads appear on every third retry.
		retryCountr++;
		if(retryCountr >= 3)
		{
			googlemobads.ShowInterstitial();
			retryCountr = 0;
		}

		// Reloads the same scene. currentLevel is unchanged, so the same track is rebuilt.
		Application.LoadLevel (Application.loadedLevel);
	}

	public void NextLev()
	{
		Destination.isLevelComplete = false;
		BlastSr.isBlastplayer = false;
		PauseMenu.isPauseMenu = false;
		Time.timeScale = 1.0f;
		// The same scene is reloaded, and its Start reads the new currentLevel to pick the next
		// track. The value must stay below the length of the per-level arrays.
		currentLevel ++;
		AudioListener.pause = true;
		levcmptObj.SetActive (false);

		LoadingPage.SetActive(true);
		// Unlike retries, moving to the next level always shows an interstitial.
		googlemobads.ShowInterstitial();
		Application.LoadLevel (Application.loadedLevel);
	}

	public void GotoSetting()
	{
		Destination.isLevelComplete = false;
		BlastSr.isBlastplayer = false;
		PauseMenu.isPauseMenu = false;
		Time.timeScale = 1.0f;
		// Loads scene build index 1 after resetting the static flags and time scale.
		Application.LoadLevel (1);
	}

	public void changeInputControl()
	{

		// Flips the input mode and saves it under "Input1" (1 for accelerometer, 0 for touch),
		// along with HomeButton.inputcounter (2 or 1).
		if(HomeButton.isUseAccelometer)
		{
			HomeButton.isUseAccelometer = false;
			PlayerPrefs.SetInt ("Input1", 0);
			HomeButton.inputcounter = 1;

			// Steering and throttle are set to zero so the bike doesn't keep the last value from
			// the old input method.
			bikecontrol.steer = 0;
			bikecontrol.accel = 0;
		}
		else
		{
			HomeButton.isUseAccelometer = true;
			PlayerPrefs.SetInt("Input1",1);
			HomeButton.inputcounter = 2;

			bikecontrol.steer = 0;
			bikecontrol.accel = 0;
		}

		// Refreshes the sprites and buttons for the new mode, using the same mapping as Start.
		if(HomeButton.isUseAccelometer)
		{
			accelObj.sprite = inputsp[1];
			TouchObj.sprite = inputsp[2];
			inputBtns[0].SetActive(false);
			inputBtns[1].SetActive(false);
			inputBtns[2].SetActive(false);
			inputBtns[3].SetActive(true);
		}
		else
		{
			accelObj.sprite = inputsp[0];
			TouchObj.sprite = inputsp[3];
			inputBtns[3].SetActive(false);
			inputBtns[0].SetActive(true);
			inputBtns[1].SetActive(true);
			inputBtns[2].SetActive(true);
		}
	}

	void FixedUpdate()
	{
		// While the level-complete, failed or pause panel is showing, every AudioSource in the
		// scene is stopped and the listener is paused. An active audience sound object skips this,
		// so it can keep playing.
		if(levcmptObj.activeSelf || levFailedObj.activeSelf || pauseObj.activeSelf)
		{
			if(!AudioListener.pause && !audienceSound.activeSelf)
			{
				// The AudioListener.pause check means the search runs only once per pause, not on
				// every physics step.
				AudioSource[] sounds = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
				foreach (AudioSource sound in sounds)
				{
					sound.Stop();
					AudioListener.pause = true;
				}
			}
		}
	}

	public void ShowAudienceSound()
	{
		// ShowAudienceSound and StopAudienceSound only toggle the object. StopAudienceSound is
		// also called from Update once the level has been complete for two seconds.
		audienceSound.SetActive(true);
	}

	public void StopAudienceSound()
	{
		audienceSound.SetActive(false);
	}
}
