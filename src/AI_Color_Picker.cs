/*
 * On Start, paints colMat either with a random colour or with mainColor, as randomizeColor
 * chooses.
 */
using UnityEngine;

// This script handles random color picks for AI
public class AI_Color_Picker : MonoBehaviour
{
    public bool randomizeColor;
    public Material colMat;
    public Color mainColor = Color.white;

    void Start ()
    {
		if(randomizeColor)
        {
            // The three-argument Color keeps alpha at 1, so only the hue varies.
            Color newRandomCol = new Color(Random.Range(0.0f, 1f), Random.Range(0.0f, 1f), Random.Range(0.0f, 1f));
            colMat.color = newRandomCol;
        }
        else
        {
            colMat.color = mainColor;
        }
	}
}
