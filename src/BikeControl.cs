using UnityEngine;

/// <summary>
/// Drives one bike. The player's bike (activeControl) takes the keyboard axes while they read
/// non-zero, else the touch buttons (InputControllerSR), in tilt mode its steer from the device's
/// tilt; an AI bike is driven through steer, accel and shift by AI_Movement. speed is in km/h.
/// </summary>
public class BikeControl : MonoBehaviour {

	[System.Serializable]
	public class BikeSetting
	{
		public float LimitForwardSpeed = 60.0f;	// km/h
		public float bikePower = 20.0f;			// km/h gained each second at full throttle
		public float stiffness = 1.0f;			// how sharply the bike turns
		public float brakePower = 40.0f;		// km/h lost each second at full brake
		public float turnSpeed = 60.0f;			// degrees each second at full steer
	}
	public BikeSetting bikeSetting = new BikeSetting();

	public float steer;
	public float accel;
	public bool shift;
	public float speed;

	public bool grounded = true;
	public bool crash;

	public bool isAIControlled;
	public bool activeControl = true;

	//Touch buttons for air control, read by Bike_Air_Controls
	public Bike_Device_Controller fakeHorizontalUp, fakeHorizontalDown;

	bool keyboardDriving;

	// A bike switched off and on again (a checkpoint reset) starts still and upright.
	void OnEnable()
	{
		speed = 0.0f;
		crash = false;
	}

	// Touching the ground (or anything else solid) grounds the bike; leaving it, the bike is airborne.
	void OnCollisionEnter(Collision col)
	{
		grounded = true;
	}

	void OnCollisionExit(Collision col)
	{
		grounded = false;
	}

	void Update()
	{
		if(!activeControl)
			return;

		float h = Input.GetAxis("Horizontal");
		float v = Input.GetAxis("Vertical");
		if(h != 0 || v != 0)
		{
			steer = h;
			accel = v;
			keyboardDriving = true;
		}
		else if(keyboardDriving)
		{
			steer = 0;
			accel = 0;
			keyboardDriving = false;
		}
		else if(HomeButton.isUseAccelometer)
			steer = Mathf.Clamp(Input.acceleration.x, -1.0f, 1.0f);
	}

	void FixedUpdate()
	{
		if(crash)
		{
			speed = 0.0f;
			return;
		}

		// Nitro doubles the power and lifts the limit by half.
		float limit = bikeSetting.LimitForwardSpeed * (shift ? 1.5f : 1.0f);
		if(grounded)
		{
			if(accel > 0)
				speed += accel * bikeSetting.bikePower * (shift ? 2.0f : 1.0f) * Time.deltaTime;
			else if(accel < 0)
				speed += accel * bikeSetting.brakePower * Time.deltaTime;
			else
				speed -= bikeSetting.bikePower * 0.25f * Time.deltaTime;

			transform.rotation = Quaternion.Euler(0, steer * bikeSetting.turnSpeed * bikeSetting.stiffness * Time.deltaTime, 0) * transform.rotation;
		}
		speed = Mathf.Clamp(speed, 0.0f, Mathf.Max(limit, speed - bikeSetting.brakePower * Time.deltaTime));

		// On the ground the bike rolls level, whichever way its nose points.
		Vector3 direction = transform.forward;
		if(grounded)
			direction = new Vector3(direction.x, 0, direction.z).normalized;
		transform.position += direction * (speed / 3.6f) * Time.deltaTime;
	}

	public void BikeAccelForward(float amount)
	{
		accel = amount;
	}

	public void BikeAccelBack(float amount)
	{
		accel = amount;
	}

	// Using the nitro costs the level's no-nitro bonus.
	public void BikeShift(bool on)
	{
		shift = on;
		if(on)
			CashManager.isNosUsed = true;
	}

	public void BikeSteer(float amount)
	{
		steer = amount;
	}
}
