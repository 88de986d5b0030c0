/*
 * Each time the rock is enabled, gives it a random impulse spin, with each torque axis in [-1, 1]
 * scaled by throwForce.
 */
using UnityEngine;

public class Volcano_Rock : MonoBehaviour
{
    public float minScale;
    public float maxScale;
    public float throwForce;

    void OnEnable()
    {
        GetComponent<Rigidbody>().AddTorque(new Vector3(Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f)) * throwForce, ForceMode.Impulse);

    }

}
