using UnityEngine;

public class BIkeRotation : MonoBehaviour {

	//Reference target position for rotation around
	public Transform target;


	void Start () {
		
	}
	

	void Update () {
	
		// Turns 2 degrees per second around the target, whatever the frame rate.
		transform.RotateAround(target.position,Vector3.up,-2 * Time.deltaTime);

	}
}
