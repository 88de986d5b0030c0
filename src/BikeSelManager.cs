using UnityEngine;
using UnityEngine.UI;

public class BikeSelManager : MonoBehaviour {

	//Stores the bikes to be loaded
	public GameObject[] bikesObj;

	//Arrow buttons for bike selection
	public GameObject leftObj,rightObj;

	//UI spinning.
	public Transform[] bikesUI;

	//Static bike variable to get current bike outside this class
	public static int currentBike;

	//Buy confirmation objects
	public GameObject Buy2,Buy3;

	//Sele buttons
	public GameObject Select2,Select3;

	//UserName text
	public Text loginname;

	// Use this for initialization
	void Start () {

		// A missing name key reads as empty, which counts as a guest.
		if (PlayerPrefs.GetString ("name") == string.Empty) {
				
			loginname.text = "Welcome Guest";

		}

		else
		{

			loginname.text = PlayerPrefs.GetString("name");
		}




        //Check each time if the objects have been purchased
        if (PlayerPrefs.GetInt("Buy2") == 1)
        {
            Buy2.SetActive(false);

			Select2.SetActive(true);
        
        
        }

        if (PlayerPrefs.GetInt("Buy3") == 1)
        {
            Buy3.SetActive(false);

			Select3.SetActive(true);
        
        
        }

		// Selection restarts at the first bike each time this scene starts. It is static so other
		// scripts can read the choice.
		currentBike = 0;

	}



	// Update is called once per frame
	void Update () {
	
		////Check each time if the objects have been purchased
		if (PlayerPrefs.GetInt ("Buy2") == 1) {


			Buy2.SetActive(false);

			Select2.SetActive(true);

		}


		if (PlayerPrefs.GetInt ("Buy3") == 1) {


			Buy3.SetActive(false);
			
			Select3.SetActive(true);
			
		}



	}

	//Scroll button functions.

	public void NextButton()
	{
		// There is no bounds check here. This relies on the right arrow being hidden from index 2
		// on, or the next press indexes past the last bike.
		bikesObj [currentBike].SetActive (false);
		// Children 2 and 4 of each UI entry follow the bike model, so every entry needs at least
		// five children.
		bikesUI [currentBike].GetChild (2).gameObject.SetActive (false);
		bikesUI [currentBike].GetChild (4).gameObject.SetActive (false);



		currentBike++;
		bikesObj [currentBike].SetActive (true);// activate game objects
		bikesUI [currentBike].GetChild(2).gameObject.SetActive (true);
		bikesUI [currentBike].GetChild (4).gameObject.SetActive (true);

		leftObj.SetActive (true);

		if (currentBike >= 2) {
		
			rightObj.SetActive (false);


		
		}

	}

	public void PrevButton()
	{

		bikesObj [currentBike].SetActive (false);
		bikesUI [currentBike].GetChild (2).gameObject.SetActive (false);
		bikesUI [currentBike].GetChild (4).gameObject.SetActive (false);
		// Must only run while currentBike is above 0. Hiding the left arrow at 0 keeps it that
		// way.
		currentBike--;
		bikesObj [currentBike].SetActive (true);
		bikesUI [currentBike].GetChild (2).gameObject.SetActive (true);
		bikesUI [currentBike].GetChild (4).gameObject.SetActive (true);

		rightObj.SetActive (true);

		if (currentBike == 0) {
			
			leftObj.SetActive (false);
			
			
			
		}
	}
}
