/*
 * Holds the difficulty entries and the steer-band speed fractions that AI_Movement reads from the
 * same object. Start picks one entry by Skill to scale the bike, and ManageSpeed multiplies
 * maxAllowedSpeed by the fraction for the current steer band.
 */
using UnityEngine;

public class AI_Bike_Settings : MonoBehaviour
{
    public difficultyVariables[] difficultyLevels;

    [System.Serializable]
    public class difficultyVariables
    {
        public string name;
        public float maxSpeedMultiplier = 1;
        public float enginePowerMultiplier = 1;
        public float tyresStiffnessMultiplier = 1;
        public float waitTime;
        public float nodeFollowDistance;
    }

    [Header("Speed checkers for multiplying", order = 1)]
    [Space(-10, order = 2)]
    [Header("max speed in speed management" , order = 3)]
    [Range(0, 1)]
    public float Steer_Less_2 = 1;
    [Range(0, 1)]
    public float Steer_Less_4;
    [Range(0, 1)]
    public float Steer_Less_6;
    [Range(0, 1)]
    public float Steer_Less_8;
    [Range(0, 1)]
    public float Steer_Less_10;
    [Range(0, 1)]
    public float Steer_More_10;
}
