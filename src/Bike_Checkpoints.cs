using UnityEngine;

// Handles logical part about resetting player to last checkpoint
public class Bike_Checkpoints : MonoBehaviour
{
    public Vector3 lastSecureLocation, lastSecureRotation;

    [Tooltip("If enabled , then when resetting of player is done , the checkpoint's position and rotations are used, instead of player's")]
    public bool useCheckpointPositionRotation = false;

    void Start()
    {
        GetSecurePositionFromLevel();
    }

    /// <summary>
    /// With the flag off, the bike's own pose when it hits the checkpoint is stored.
    /// </summary>
    private void OnTriggerEnter(Collider col)
    {
        if(col.tag == "Checkpoint")
        {
            if (!useCheckpointPositionRotation)
            {
                lastSecureLocation = transform.position;
                lastSecureRotation = transform.eulerAngles;
            }
            else
            {
                lastSecureLocation = col.transform.position;
                lastSecureRotation = col.transform.eulerAngles;
            }
        }
    }

    //Called but Hit_Ground script when the player hits a ground
    public void ResetLastCP()
    {
        Debug.Log("Resetting to last CP");
        // Toggling active off and on lets repeated resets take effect each time.
        gameObject.SetActive(false); //temp fix , this will fix this : on hitting ground multiple times , 2nd and further executions will not for bike
        // Respawns one unit above the saved spot.
        transform.position = lastSecureLocation + Vector3.up;
        transform.eulerAngles = lastSecureRotation;
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Seeds the respawn point with the level start so a reset before the first checkpoint still
    /// works.
    /// </summary>
    public void GetSecurePositionFromLevel()
    {
        lastSecureLocation = GetComponent<Complete_Level>().ReturnStartPos();
        lastSecureRotation = GetComponent<Complete_Level>().ReturnStartRot();
    }
}
