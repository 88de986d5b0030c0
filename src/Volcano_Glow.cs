using UnityEngine;

/// <summary>
/// Ping-pongs the material's _EmissionIntensity between minIntensity and maxIntensity.
/// </summary>
public class Volcano_Glow : MonoBehaviour
{
    public Material thisMat;

    float f;

    public float minIntensity = 1.0f;
    public float maxIntensity = 3.0f;
    public float glowSpeed = 10.0f;

    int dir = 1;


    // Start is called before the first frame update
    void Start()
    {
        f = minIntensity; 
    }

    // Update is called once per frame
    void Update()
    {
        // With glowSpeed 10, one 0.1 s frame moves f by 1, so f can pass either bound by up to one
        // frame's step.
        f += Time.deltaTime * glowSpeed * dir;

        if (f >= maxIntensity)
        {
            dir = -1;
        }

        // Strict less-than means f may dip just under minIntensity for one frame before turning
        // back.
        if (f<minIntensity)
        {
            dir = 1;
        }

        thisMat.SetFloat("_EmissionIntensity", f);

    }
}
