using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Follows the target bike from behind and above, and shows that bike's speed.
/// </summary>
public class BikeCamera : MonoBehaviour {

	public Transform target;

	[System.Serializable]
	public class BikeUIClass
	{
		public Text speedText;
	}
	public BikeUIClass BikeUI = new BikeUIClass();

	public float distance = 6.0f;
	public float height = 2.0f;

	void Update()
	{
		transform.position = target.position - target.forward * distance + Vector3.up * height;
		transform.LookAt(target);

		BikeUI.speedText.text = (int)target.GetComponent<BikeControl>().speed + " KM/H";
	}
}
