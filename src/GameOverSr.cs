/*
 * Each handler restores normal game speed by setting Time.timeScale to 1.
 */
using UnityEngine;

public class GameOverSr : MonoBehaviour {

    public void onAnimationComp()
    {
        Time.timeScale = 1f;
    
    }
    public void onPauseComp()
    {
        Time.timeScale = 1f;
    }
}
