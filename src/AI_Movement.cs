/*
 * Drives a BikeControl along an AI_Path by writing its steer and accel every frame. Start scales
 * the bike by the difficulty entry for Skill and places it at startIndex. Update then steers
 * toward the current node, moves the index on when that node is reached or passed, and applies any
 * Node_Speed_Info boost or brake. ManageSpeed sets the default throttle from the steer size, while
 * forcedIncrease and forcedDecrease, set by nodes and cleared by a coroutine or by low speed,
 * override it. A stall timer and a height check both call ResetPosition, which respawns the bike
 * behind its current node.
 */
using System.Collections;
using UnityEngine;

public class AI_Movement : MonoBehaviour
{
    BikeControl myBC;

    /// <summary>
    /// Radius around a node inside which it counts as reached; Start overwrites it from the
    /// difficulty entry.
    /// </summary>
    public float nodeFollowDistance = 0.1f;
    /// <summary>
    /// A node that is behind the bike is only skipped when it is nearer than this.
    /// </summary>
    public float maxLeavableDist = 10;
    [Tooltip("The path we created for Ai!")]
    public AI_Path myPath;
    /// <summary>
    /// Index into myPath.nodes of the node being chased; once it reaches endIndex the race is over.
    /// </summary>
    public int currentIndex;
    /// <summary>
    /// Throttle copied to myBC.accel each frame: 1 accelerates, -1 brakes, 0 coasts.
    /// </summary>
    public float speed = 0.1f;
    [Tooltip("Read only!")]
    public Transform curTarget;
    /// <summary>
    /// The bike's forward speed limit after the difficulty multiplier; the steer-band speed caps
    /// are fractions of it.
    /// </summary>
    float maxAllowedSpeed;

    [Tooltip("When AI falls this far from current target , it resets")]
    public float fallDistance;

    [Range(1,3)]
    public int Skill = 1; //1 easy is default

    [Tooltip("When AI waits this long at current target , it resets")]
    public float waitTime;    //time that when exceeded the AI resets coz it looks stuck!
    /// <summary>
    /// Counts down from waitTime while the bike is slow; at zero the bike is respawned.
    /// </summary>
    float timer;

    [Header("The speed to which bike must reach when passing a decrease speed point")]
    [Range(1,2)]
    float originalBikeMaxSpeed;
    /// <summary>
    /// While set, ManageSpeed always brakes; Decrease nodes set it, and it clears after breakTime
    /// or when the bike nearly stops.
    /// </summary>
    bool forcedDecrease;
    [SerializeField]
    bool forcedIncrease;

    [Header("Enter if you want to start" , order = 1)]
    [Space(-12, order = 2)]
    [Header("from a custom start point " , order = 3)]
    public int startIndex;
    [Header("to a custom end point", order = 4)]
    public int endIndex;

    public bool useSpeedUp = true;
    public bool useSpeedDown = true;
    public bool completedRace = false;
    public bool startRacing = true;

    public float turnMag = 1.5f;

    /// <summary>
    /// Index used by the previous respawn, kept to spot repeated respawns at the same node.
    /// </summary>
    int lastCurrentIndex = 0;
    public bool enablePositionLogging = false;

    AI_Bike_Settings abs;


    /// <summary>
    /// Needs a node after startIndex to face, and difficultyLevels must hold at least Skill
    /// entries, since index Skill - 1 is read.
    /// </summary>
    void Start () {

        currentIndex = startIndex;
        transform.position = myPath.nodes[startIndex].position + Vector3.up;
        transform.LookAt(myPath.nodes[startIndex + 1]);

        myBC = GetComponent<BikeControl>();
        abs = GetComponent<AI_Bike_Settings>();
        // endIndex is replaced by the node count, so the race always runs through the last node,
        // whatever the inspector held.
        endIndex = myPath.nodes.Count;
        myBC.isAIControlled = true;
        myBC.activeControl = false;

        waitTime = abs.difficultyLevels[Skill - 1].waitTime;
        nodeFollowDistance = abs.difficultyLevels[Skill - 1].nodeFollowDistance;
        // The multipliers change the bike's own settings once; a limit of 100 with multiplier 0.8
        // becomes 80, which maxAllowedSpeed then copies.
        myBC.bikeSetting.LimitForwardSpeed *= abs.difficultyLevels[Skill - 1].maxSpeedMultiplier;
        myBC.bikeSetting.bikePower *= abs.difficultyLevels[Skill - 1].enginePowerMultiplier;
        myBC.bikeSetting.stiffness *= abs.difficultyLevels[Skill - 1].tyresStiffnessMultiplier;
        maxAllowedSpeed = myBC.bikeSetting.LimitForwardSpeed;

        timer = waitTime;
        originalBikeMaxSpeed = myBC.bikeSetting.LimitForwardSpeed;
    }

    void Update()
    {
        // Nothing is written to the bike until startRacing is set, and ReInitializeAI clears it.
        if (!startRacing)
            return;

        if (currentIndex < endIndex)
        {

            // ManageSpeed runs first, so the node checks below can override its throttle for this
            // frame.
            ManageSpeed();
            curTarget = myPath.nodes[currentIndex];
            Vector3 target = curTarget.position;
            // In the bike's local space, z > 0 means the node is ahead and x is its sideways
            // offset.
            Vector3 relpos = transform.InverseTransformPoint(target);
            

            // Below 10% of maxAllowedSpeed, node boosts and brakes are dropped; with a limit of 80
            // that means below 8.
            if (myBC.speed <= maxAllowedSpeed * 0.1f)
            {
                speed = 1;
                forcedDecrease = false;
                forcedIncrease = false;
            }

            if (relpos.z >= 0)
            {
                if (Vector3.Distance(transform.position, target) > nodeFollowDistance) //not in zone
                {
                    // Steer is the sideways share of the direction to the node, scaled by turnMag:
                    // relpos (2,0,10) gives 2/10.2 × 1.5 ≈ 0.29.
                    myBC.steer = Mathf.Clamp(relpos.x / relpos.magnitude * turnMag, -1, 1);

                }
                else if (Vector3.Distance(transform.position, target) <= nodeFollowDistance) //in zone
                {

                    if(enablePositionLogging)
                        Debug.Log("Reached point " + myPath.nodes[currentIndex].name);

                    //for speed applying - and also those are  just temporary!
                    if (myPath.nodes[currentIndex].GetComponent<Node_Speed_Info>() != null)
                    {
                        // A node marker acts only on the frame its node is reached, because the
                        // index moves on right after.
                        Node_Speed_Info nsi = myPath.nodes[currentIndex].GetComponent<Node_Speed_Info>();
                        if(nsi.operation == Node_Speed_Info.typeOfSpeed.Increase)
                        {
                            if (useSpeedUp)
                            {
                                myBC.shift = true;
                                if (enablePositionLogging)
                                    Debug.Log("Speed Boosted!");

                                forcedIncrease = true;
                                forcedDecrease = false;
                                speed = 1;
                            }

                        }
                        else if(nsi.operation == Node_Speed_Info.typeOfSpeed.Decrease)
                        {
                            if (useSpeedDown)
                            {
                                if (enablePositionLogging)
                                    Debug.Log("Break applied for " + nsi.breakTime + "s");

                                myBC.shift = false;
                                forcedDecrease = true;
                                forcedIncrease = false;
                                // The coroutine clears forcedDecrease after breakTime seconds;
                                // until then ManageSpeed keeps braking.
                                StartCoroutine(RemoveNodeDecreaseEffect(nsi.breakTime));
                                speed = -1;
                            }
                        }
                    }


                    // The next index comes from the node's name: AI_Path names each node "Node_"
                    // plus its list index, Substring(5) drops that prefix, and "Node_7" gives 8.
                    currentIndex = int.Parse(myPath.nodes[currentIndex].gameObject.name.Substring(5)) + 1;
                }
            }
            else
            {
                // A node that is already behind the bike but within maxLeavableDist counts as
                // passed, so the AI does not turn back for it.
                if (relpos.z < 0 && Vector3.Distance(transform.position, target) < maxLeavableDist)
                {
                    if (myPath.nodes[currentIndex].GetComponent<Node_Speed_Info>() != null)
                    {
                        Node_Speed_Info nsi = myPath.nodes[currentIndex].GetComponent<Node_Speed_Info>();
                        if (nsi.operation == Node_Speed_Info.typeOfSpeed.Increase)
                        {
                            if (useSpeedUp)
                            {
                                myBC.shift = true;
                                if (enablePositionLogging)
                                    Debug.Log("Speed Boosted!");


                                forcedIncrease = true;
                                forcedDecrease = false;
                                speed = 1;
                            }

                        }
                        else if (nsi.operation == Node_Speed_Info.typeOfSpeed.Decrease)
                        {
                            if (useSpeedDown)
                            {
                                myBC.shift = false;
                                if (enablePositionLogging)
                                    Debug.Log("Break applied for " + nsi.breakTime + "s");


                                forcedDecrease = true;
                                forcedIncrease = false;
                                StartCoroutine(RemoveNodeDecreaseEffect(nsi.breakTime));
                                speed = -1;
                            }
                        }
                    }
                    else
                    {
                        // With no marker the bike coasts for this frame only; ManageSpeed sets the
                        // throttle again on the next frame.
                        speed = 0;
                    }

                    if (enablePositionLogging)
                        Debug.Log("Reached point " + myPath.nodes[currentIndex].name);

                    // Unlike the reached case, this step adds one to the index and does not read
                    // the node name.
                    currentIndex++;
                }

            }
            

            //Reseting AI
            //if the timer is higher than wait time , we just spawn AI at current node
            if (myBC.speed <= 5)
            {
                // With waitTime 3, about three seconds at speed 5 or below trigger a respawn; any
                // faster frame refills the timer.
                timer -= Time.deltaTime;
            }
            else
            {
                timer = waitTime;
            }
            if (timer <= 0)
            {
                timer = 0;
                ResetPosition();
            }


            //Compares the height we are at with the height of the current target
            //if the difference is more than fallDistance , then we should reset
            if (requireReseting())
            {
                ResetPosition();
            }

            // The final throttle for the frame, after ManageSpeed, any node effect and any reset.
            myBC.accel = speed;
        }
        else
        {
            completedRace = true;
            // Past the last node the bike brakes until its speed is 10 or less, then the throttle
            // is released and the steering centred.
            if (myBC.speed > 10)
            {
                myBC.accel = -1;
            }else
            {
                myBC.accel = 0;
            }
            myBC.steer = 0;
        }
    }

    /// <summary>
    /// True when the height gap to curTarget is at least fallDistance: bike y 2 and target y 10
    /// with fallDistance 5 give 8 ≥ 5.
    /// </summary>
    bool requireReseting()
    {
        if (Mathf.Abs(transform.position.y - curTarget.position.y) >= fallDistance)
            return true;

        return false;
    }
    void ResetPosition()
    {
        Debug.Log("We resetted AI coz it was stuck at a point too long!");
        
        // A second respawn with no progress since the first moves one node ahead, so the AI does
        // not keep respawning at a node it cannot reach.
        if(lastCurrentIndex != currentIndex)
        {
            lastCurrentIndex = currentIndex;
        }else if(lastCurrentIndex == currentIndex)
        {
            Debug.Log("Had to increase the current index coz AI was getting spawned again and again at the same point");
            // At the last node there is none ahead to skip to, so the index stays on it.
            currentIndex = Mathf.Min(currentIndex + 1, myPath.nodes.Count - 1);
        }

        // The object is turned off while it is moved, then placed one unit above the previous node
        // and facing the current one.
        gameObject.SetActive(false);
        transform.position = myPath.nodes[currentIndex - 1].position + Vector3.up;
        transform.LookAt(myPath.nodes[currentIndex].position);
        speed = 1;
        gameObject.SetActive(true);

        // Only a reset triggered by the timer refills the timer here; a reset from the height
        // check leaves it running.
        if (timer <= 0)
            timer = waitTime;
    }
    /// <summary>
    /// Started by Decrease nodes; if several overlap, each clears the flag when its own wait ends.
    /// </summary>
    IEnumerator RemoveNodeDecreaseEffect(float brakeTime)
    {
        yield return new WaitForSeconds(brakeTime);
        forcedDecrease = false;
    }

    IEnumerator RemoveNodeIncreaseEffect(float boostTime)
    {
        yield return new WaitForSeconds(boostTime);
        forcedIncrease = false;
    }

    //SPEED != ROTATION
    //we use multipliers to provide decrease of max speed during manouvers!

    //speed management is done by steering magnitude , and then management is done to provide the bike stays in range
    //steering range
    //max and min speed ranges depending on multiplied max speed
    void ManageSpeed()
    {
        //forcedDecrease comes from points !
        //forcedIncrease also comes from points
        if (!forcedDecrease)
        {
            // Bands test the steer's size, so left and right turns brake alike.
            if (Mathf.Abs(myBC.steer) <= 0.2f)
            {
                // When the steer size is 0.2 or less the cap is maxAllowedSpeed × Steer_Less_2; at
                // or above the cap the AI brakes unless it is boosted.
                if (myBC.speed>=maxAllowedSpeed * abs.Steer_Less_2)
                {
                    if (!forcedIncrease)
                        speed = -1;
                    else
                        speed = 1;
                }
                else
                {
                    speed = 1;
                }
            }
            else if (Mathf.Abs(myBC.steer) > 0.2f && Mathf.Abs(myBC.steer) <= 0.4f)
            {
                if (myBC.speed >= maxAllowedSpeed * abs.Steer_Less_4)
                {
                    if (!forcedIncrease)
                        speed = -1;
                    else
                        speed = 1;
                }
                else
                {
                    speed = 1;
                }
            }
            else if (Mathf.Abs(myBC.steer) > 0.4f && Mathf.Abs(myBC.steer) <= 0.6f)
            {
                // A steer of 0.5 falls in this band: with maxAllowedSpeed 80 and Steer_Less_6 0.7
                // the cap is 56, so at 60 the AI brakes unless forcedIncrease is set.
                if (myBC.speed >= maxAllowedSpeed * abs.Steer_Less_6)
                {
                    if (!forcedIncrease)
                        speed = -1;
                    else
                        speed = 1;
                }
                else
                {
                    speed = 1;
                }
            }
            else if (Mathf.Abs(myBC.steer) > 0.6f && Mathf.Abs(myBC.steer) <= 0.8f)
            {
                if (myBC.speed >= maxAllowedSpeed * abs.Steer_Less_8)
                {
                    if (!forcedIncrease)
                        speed = -1;
                    else
                        speed = 1;
                }
                else
                {
                    speed = 1;
                }
            }
            else if (Mathf.Abs(myBC.steer) > 0.8f && Mathf.Abs(myBC.steer) <= 1)
            {
                if (myBC.speed >= maxAllowedSpeed * abs.Steer_Less_10)
                {
                    if (!forcedIncrease)
                        speed = -1;
                    else
                        speed = 1;
                }
                else
                {
                    speed = 1;
                }
            }
            else if (Mathf.Abs(myBC.steer) > 1)
            {
                // Reached only when the steer size is above 1.
                if (myBC.speed >= maxAllowedSpeed * abs.Steer_More_10)
                {
                    if (!forcedIncrease)
                        speed = -1;
                    else
                        speed = 1;
                }
                else
                {
                    speed = 1;
                }
            }
            
        }
        else
        {
            // A node brake overrides every band, even during a boost.
            speed = -1;
        }
        
    }

    /// <summary>
    /// Puts the AI back at startIndex without starting it: startRacing is cleared, so Update does
    /// nothing until it is set again.
    /// </summary>
    public void ReInitializeAI()
    {
        gameObject.SetActive(false);
        currentIndex = startIndex;

        transform.position = myPath.nodes[startIndex].position + Vector3.up;
        transform.LookAt(myPath.nodes[startIndex + 1]);
        currentIndex = startIndex;
        lastCurrentIndex = 0;
        startRacing = false;
        forcedIncrease = false;
        completedRace = false;
        GetComponent<BikeControl>().accel = 0f;
        timer = waitTime;
        gameObject.SetActive(true);
    }
}
