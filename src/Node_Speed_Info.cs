/*
 * Marks a path node that makes AI_Movement boost or brake the bike when it reaches or passes that
 * node.
 */
using UnityEngine;

public class Node_Speed_Info : MonoBehaviour {
    
    public enum typeOfSpeed
    {
        [Tooltip("Increase the speed in forward direction only")]
        Increase,
        [Tooltip("Decrease the speed in forward direction only")]
        Decrease
    };
    

    public typeOfSpeed operation;

    /// <summary>
    /// Seconds of forced braking after a Decrease node.
    /// </summary>
    [Range(0, 1)]
    public float breakTime;
}
