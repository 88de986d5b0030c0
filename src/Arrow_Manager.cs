/*
 * Lights one renderer of allArrows at a time, moving on to the next every timeGlow seconds and
 * wrapping from the last back to the first.
 */
using UnityEngine;

//Shows each element in array one at a time
public class Arrow_Manager : MonoBehaviour
{
    public float timeGlow = 1;
    public Renderer[] allArrows;
    public Material glowingMat;
    public Material normalMat;

    int currentArrow;
    Renderer glowArrow;
    float tempTimer;

    void Start()
    {
        tempTimer = timeGlow;
    }

    void Update()
    {
        if (tempTimer > 0)
            tempTimer -= Time.deltaTime;

        if(tempTimer <= 0)
        {
            if (currentArrow == allArrows.Length - 1)
                currentArrow = 0;
            else
                currentArrow += 1;

            tempTimer = timeGlow;
        }
        // Every frame all renderers are set to normalMat before the current one gets glowingMat;
        // allArrows needs at least one element.
        glowArrow = allArrows[currentArrow];


        //Cloning Materials:

        foreach (Renderer r in allArrows)
        {
            r.material = normalMat;
        }

        glowArrow.material = glowingMat;
    }
}
