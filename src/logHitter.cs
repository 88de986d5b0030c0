using UnityEngine;

/// <summary>
/// A swinging log; direction is the side it knocks a bike to, 1 or -1.
/// </summary>
public class logHitter : MonoBehaviour {

	public float direction = 1.0f;
}
