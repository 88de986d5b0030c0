/*
 * Fills a five-row leaderboard from stored best scores when the scene starts. "BScore" is rank one
 * and "BScore1" to "BScore4" are ranks two to five; a row is shown only when its stored value is
 * positive, otherwise its text is blanked. When the top score is zero or below, which includes a
 * missing key because PlayerPrefs.GetFloat then returns 0, the sixth text shows a not-played
 * message instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class BestScoreSR : MonoBehaviour {

    public Text scoretext1, scoretext2, scoretext3, scoretext4, scoretext5, scoretext6;
    // Use this for initialization
    void Start()
    {
        // Only the top entry decides between the two layouts; the lower ranks are not read in this
        // branch.
        if (PlayerPrefs.GetFloat("BScore") <= 0f)
        {
            scoretext6.enabled = true;
            scoretext6.text = " NOT PLAY YET!";
            scoretext1.text = string.Empty;
            scoretext2.text = string.Empty;
            scoretext3.text = string.Empty;
            scoretext4.text = string.Empty;
            scoretext5.text = string.Empty;
        }
        else
        {
            scoretext6.enabled = false;

            // A stored value of 42.5 renders as "1.    42.5", using the float's default string
            // conversion.
            scoretext1.text = "1.    " + PlayerPrefs.GetFloat("BScore");
            if (PlayerPrefs.GetFloat("BScore1") > 0)
            {
                scoretext2.text = "2.    " + PlayerPrefs.GetFloat("BScore1");
            }
            else
            {
                scoretext2.text = string.Empty;
            }

            if (PlayerPrefs.GetFloat("BScore2") > 0)
            {
                scoretext3.text = "3.    " + PlayerPrefs.GetFloat("BScore2");
            }
            else
            {
                scoretext3.text = string.Empty;
            }

            if (PlayerPrefs.GetFloat("BScore3") > 0)
            {
                scoretext4.text = "4.    " + PlayerPrefs.GetFloat("BScore3");
            }
            else
            {
                scoretext4.text = string.Empty;
            }

            if (PlayerPrefs.GetFloat("BScore4") > 0)
            {
                scoretext5.text = "5.    " + PlayerPrefs.GetFloat("BScore4");
            }
            else
            {
                scoretext5.text = string.Empty;
            }

        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
