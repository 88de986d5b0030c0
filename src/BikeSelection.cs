/*
 * Handles one button in the bike-selection menu, with the action chosen by the name of the
 * GameObject the script sits on. bikeSelected swaps the shown bike in the BikeSelManager found at
 * Start, using its static currentBike index as shared state. BuyItems spends from
 * CashManager.totalCash, then saves the new balance under "Tcoins" and a purchase flag that
 * BikeSelManager reads back every frame. Start must have run before either handler, since both go
 * through bikeObjMenu.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class BikeSelection : MonoBehaviour
{
	//refernece to mian object
	public BikeSelManager bikeObjMenu;

	//cashObj in the SelectBike
	public GameObject cashObj;

    // Use this for initialization
    void Start()
    {
        bikeObjMenu = FindObjectOfType<BikeSelManager>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Each branch first hides the model and UI children 1, 2 and 4 of the bike at the current
    /// index, then sets the fixed index for this button's name and shows the same children for it,
    /// so the previous selection is hidden before the new one appears. Arrow visibility then
    /// follows the new position: index 0 hides the left arrow, index 3 hides the right, and 1 or 2
    /// show both. A name other than Bike1 to Bike4 changes nothing.
    /// </summary>
    public void bikeSelected()
    {


        //Deactivate all objects   OLD BIKE MODE      

        if (gameObject.name == "Bike1")
        {
           
			bikeObjMenu.bikesObj[BikeSelManager.currentBike].SetActive(false);
			bikeObjMenu.bikesUI[BikeSelManager.currentBike].GetChild(1).gameObject.SetActive(false);
			bikeObjMenu.bikesUI[BikeSelManager.currentBike].GetChild(2).gameObject.SetActive(false);
			bikeObjMenu.bikesUI[BikeSelManager.currentBike].GetChild(4).gameObject.SetActive(false);

			BikeSelManager.currentBike = 0;//Activate new Bike BIKE mode
		
			bikeObjMenu.bikesUI[BikeSelManager.currentBike].GetChild(1).gameObject.SetActive(true);
			bikeObjMenu.bikesUI[BikeSelManager.currentBike].GetChild(2).gameObject.SetActive(true);
			bikeObjMenu.bikesUI[BikeSelManager.currentBike].GetChild(4).gameObject.SetActive(true);
			bikeObjMenu.bikesObj[BikeSelManager.currentBike].SetActive(true);

			bikeObjMenu.leftObj.SetActive(false);
			bikeObjMenu.rightObj.SetActive(true);



        }

        //Deactivate all objects   OLD BIKE MODE      
        else if (gameObject.name == "Bike2")
        {
			bikeObjMenu.bikesObj[BikeSelManager.currentBike].SetActive(false);
			bikeObjMenu.bikesUI[BikeSelManager.currentBike].GetChild(1).gameObject.SetActive(false);
			bikeObjMenu.bikesUI[BikeSelManager.currentBike].GetChild(2).gameObject.SetActive(false);
			bikeObjMenu.bikesUI[BikeSelManager.currentBike].GetChild(4).gameObject.SetActive(false);

			BikeSelManager.currentBike = 1;//Activate new Bike BIKE mode
			
			bikeObjMenu.bikesUI[BikeSelManager.currentBike].GetChild(1).gameObject.SetActive(true);
			bikeObjMenu.bikesUI[BikeSelManager.currentBike].GetChild(2).gameObject.SetActive(true);
			bikeObjMenu.bikesUI[BikeSelManager.currentBike].GetChild(4).gameObject.SetActive(true);
			bikeObjMenu.bikesObj[BikeSelManager.currentBike].SetActive(true);
			bikeObjMenu.leftObj.SetActive(true);
			bikeObjMenu.rightObj.SetActive(true);

		


        }
		
		//Deactivate all objects   OLD BIKE MODE      
		else if (gameObject.name == "Bike3")
		{
			bikeObjMenu.bikesObj[BikeSelManager.currentBike].SetActive(false);
			bikeObjMenu.bikesUI[BikeSelManager.currentBike].GetChild(1).gameObject.SetActive(false);
			bikeObjMenu.bikesUI[BikeSelManager.currentBike].GetChild(2).gameObject.SetActive(false);
			bikeObjMenu.bikesUI[BikeSelManager.currentBike].GetChild(4).gameObject.SetActive(false);
			
			BikeSelManager.currentBike = 2;//Activate new Bike BIKE mode
			
			bikeObjMenu.bikesUI[BikeSelManager.currentBike].GetChild(1).gameObject.SetActive(true);
			bikeObjMenu.bikesUI[BikeSelManager.currentBike].GetChild(2).gameObject.SetActive(true);
			bikeObjMenu.bikesUI[BikeSelManager.currentBike].GetChild(4).gameObject.SetActive(true);
			bikeObjMenu.bikesObj[BikeSelManager.currentBike].SetActive(true);
			bikeObjMenu.leftObj.SetActive(true);
			bikeObjMenu.rightObj.SetActive(true);


			
		}

		//Deactivate all objects   OLD BIKE MODE      
		else if (gameObject.name == "Bike4")
		{
			bikeObjMenu.bikesObj[BikeSelManager.currentBike].SetActive(false);
			bikeObjMenu.bikesUI[BikeSelManager.currentBike].GetChild(1).gameObject.SetActive(false);
			bikeObjMenu.bikesUI[BikeSelManager.currentBike].GetChild(2).gameObject.SetActive(false);
			bikeObjMenu.bikesUI[BikeSelManager.currentBike].GetChild(4).gameObject.SetActive(false);
			
			BikeSelManager.currentBike = 3;//Activate new Bike BIKE mode
			
			bikeObjMenu.bikesUI[BikeSelManager.currentBike].GetChild(1).gameObject.SetActive(true);
			bikeObjMenu.bikesUI[BikeSelManager.currentBike].GetChild(2).gameObject.SetActive(true);
			bikeObjMenu.bikesUI[BikeSelManager.currentBike].GetChild(4).gameObject.SetActive(true);
			bikeObjMenu.bikesObj[BikeSelManager.currentBike].SetActive(true);
			bikeObjMenu.leftObj.SetActive(true);
			bikeObjMenu.rightObj.SetActive(false);
			
			
			
		}





   

    }

	/// <summary>
	/// select is the button revealed once a purchase goes through, and this object, the Buy button
	/// itself, is hidden afterwards. Buy2 costs 3000 and Buy3 costs 5000; for example, with 3500
	/// coins Buy2 leaves 500, while Buy3 falls through to the store branch. Buy4 needs at least 400
	/// coins and only reveals select. A matching name without enough cash, or no match at all,
	/// opens the cash store instead.
	/// </summary>
	public void BuyItems(GameObject select)
	{
		//BUY BIKE2
		if (gameObject.name == "Buy2" && CashManager.totalCash >= 3000) {
		
			select.SetActive(true);
				
				CashManager.totalCash -= 3000;
				
				// The new balance goes to "Tcoins", the key CashManager loads its total from.
				PlayerPrefs.SetInt ("Tcoins", CashManager.totalCash);

				//Unlock achievement		
				if (Social.localUser.authenticated) {
					Social.ReportProgress ("ACHIEVEMENT_ID_BUY_BIKE2", 100.0, (bool success) => {
					
					});
				}


				PlayerPrefs.SetInt ("Buy2", 1);
				
				gameObject.SetActive (false);
		
		} 

		//BUY BIKE 3 
		else if (gameObject.name == "Buy3" && CashManager.totalCash >= 5000) {
			
			select.SetActive(true);
			
			CashManager.totalCash -= 5000;
			
			PlayerPrefs.SetInt ("Tcoins", CashManager.totalCash);

			PlayerPrefs.SetInt ("Buy3", 1);

			//Unlock achievement
			if (Social.localUser.authenticated && PlayerPrefs.GetInt("Buy2") == 1 ) {
				Social.ReportProgress ("ACHIEVEMENT_ID_BUY_ALL_BIKES", 100.0, (bool success) => {
					
				});
			}

			
			gameObject.SetActive (false);
		
		}

		//BUY BIKE 4
		
		else if (gameObject.name == "Buy4" && CashManager.totalCash >= 400) {
			
			select.SetActive(true);

			gameObject.SetActive (false);
			
		}

		//Display cash store 
		
		else
		{
			
			cashObj.SetActive(true);
			// The static isCashMenu flag marks the store as open for any script that reads
			// CashManager.isCashMenu.
			CashManager.isCashMenu = true;
		}

	}
}
