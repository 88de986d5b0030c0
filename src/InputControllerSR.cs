/*
 * Turns presses on a touch control into BikeControl calls, choosing the action from this
 * GameObject's name: Accel, Brake, Nitro, Left or Right. Pointer-down sends the active value and
 * pointer-up sends the neutral one, so the input stays applied only while the button is held.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class InputControllerSR : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

	//Reference to player

	public BikeControl PlayerObj;

	// Use this for initialization
	void Start () {

		// The player is looked up at Start, replacing any Inspector value; both handlers need it
		// set.
		PlayerObj = FindObjectOfType<BikeControl>();


	}
	
	// Update is called once per frame
	void Update () {

	}


	//on button press
	
	public void OnPointerDown(PointerEventData eventData)
	{
		if (gameObject.name == "Accel") {
			PlayerObj.BikeAccelForward (1.0f);

		}

		if (gameObject.name == "Brake") {

			PlayerObj.BikeAccelBack (-1.0f);

		}

		if (gameObject.name == "Nitro") {

			PlayerObj.BikeShift(true);

		}
		
		if (gameObject.name == "Left") {

			PlayerObj.BikeSteer(-1.0f);

		}
		
		if (gameObject.name == "Right") {
			
			PlayerObj.BikeSteer(1.0f);
			
		}


    
	}

	//on ButtonUp 

	public void OnPointerUp(PointerEventData eventData)
	{
		if (gameObject.name == "Accel") {
			
			PlayerObj.BikeAccelForward (0.0f);
			
		}
		
		if (gameObject.name == "Brake") {
			
			PlayerObj.BikeAccelBack (0.0f);
			
		}
		
		if (gameObject.name == "Nitro") {
			
			PlayerObj.BikeShift(false);
			
		}
		
		if (gameObject.name == "Left") {
			
			PlayerObj.BikeSteer(0.0f);
			
		}
		
		if (gameObject.name == "Right") {
			
			PlayerObj.BikeSteer(0.0f);
			
		}
	}



}
