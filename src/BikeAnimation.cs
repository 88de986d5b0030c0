using UnityEngine;

/// <summary>
/// The rider's animation on a bike. A crash throws the rider off and leaves the bike crashed until
/// it is reset (switched off and on again at a checkpoint).
/// </summary>
public class BikeAnimation : MonoBehaviour {

	public Animator riderAnimator;

	void OnEnable()
	{
		riderAnimator.Play("Ride");
	}

	public void CrashRider()
	{
		Debug.Log("Rider crashed");
		riderAnimator.Play("Fall");
		GetComponent<BikeControl>().crash = true;
	}
}
