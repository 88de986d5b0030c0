using System.Collections;
using UnityEngine;

//Uses buttons in horizontal axis to apply force onto bike when airborne
//Works in fakeHorizontalUp / Down
public class Bike_Air_Controls : MonoBehaviour
{
    public BikeControl thisBC;

    Rigidbody thisRB;

    Bike_Device_Controller right;
    Bike_Device_Controller left;

    public float flightForce;

    public BikeAnimation theBA;

    void Start()
    {
        thisBC = GetComponent<BikeControl>();
        thisRB = GetComponent<Rigidbody>();

        right = thisBC.fakeHorizontalUp;
        left = thisBC.fakeHorizontalDown;
    }

    //Buttons Scripts > fakeHorizontal Up / Down
    void FixedUpdate()
    {
        if (!thisBC.grounded && !thisBC.crash)
        {
            // Keyboard or gamepad axis takes priority; touch buttons are used only when it reads
            // zero.
            if(Input.GetAxis("Horizontal") == 0) //no pc controls so we give priority to pc
            {
                // Right clamps to 0..1 and left to -1..0, so the sum is in -1..1, and pressing
                // both roughly cancels.
                float bikeMotion = right.input + left.input; //realized that these are extensions , they go +1 -1 max so we get 1, -1 or 0 as multipliers
                thisRB.AddForce(transform.right * flightForce * bikeMotion);
            }
            else
            {
                thisRB.AddForce(transform.right * Input.GetAxis("Horizontal") * flightForce);
            }
        }
        
    }
    void OnTriggerEnter(Collider col)
    {
        // Parenting to a "FW_Col" trigger makes the bike ride along with that object until it
        // exits.
        if(col.tag == "FW_Col")
            transform.parent = col.transform;
        else if(col.tag == "LG_Col")
        { 
            // Impulse scaled by deltaTime and the log's direction, with the crash animation
            // following 0.2 s later.
            thisRB.AddForce((col.transform.forward + transform.up) * 1000000 * Time.deltaTime  * col.GetComponent<logHitter>().direction, ForceMode.Impulse);
            StartCoroutine(CrashRiderAfter(0.2f));
        }
        
    }
    void OnTriggerExit(Collider col) //flip stuff makes bike parent null
    {
        if(col.tag == "FW_Col")
            transform.parent = null;
    }
    IEnumerator CrashRiderAfter(float f)
    {
        yield return new WaitForSeconds(f);
        theBA.CrashRider();
    }
}
