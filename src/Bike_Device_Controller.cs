/*
 * Turns a held UI pointer into a ramped axis value that other scripts read from input.
 */
using UnityEngine;
using UnityEngine.EventSystems;

//Pointer handler , changes input in float value
public class Bike_Device_Controller : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

    public float input;

    bool pressing;

    public float sensitivity = 3;

    [Range(-1, 1)]
    public int direction = 1;

    public void OnPointerDown(PointerEventData eventData)
    {
        pressing = true;

    }

    public void OnPointerUp(PointerEventData eventData)
    {
        pressing = false;
    }

    void Update()
    {
        if (pressing)
        {
            // Input ramps at sensitivity units per second: with 3, a press reaches full scale in a
            // third of a second and falls back at the same rate on release.
            input += Time.deltaTime * sensitivity * direction;
        }
        else
        {
            input -= Time.deltaTime * sensitivity * direction;
        }

        // Direction 1 keeps input in [0,1]; any other value keeps it in [-1,0], and with 0 it
        // never moves.
        if (direction == 1)
        {
            if (input < 0)
                input = 0;

            if (input > 1)
                input = 1;
        }
        else
        {
            if (input > 0)
                input = 0;

            if (input < -1)
                input = -1;
        }
        
    }

    public void InitializeInput()
    {
        pressing = false;
        input = 0;
    }

}
