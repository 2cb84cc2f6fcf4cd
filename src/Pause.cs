/*
 * Pause menu toggled with Escape. Pausing shows MenuPause, hides TextPile and sets Time.timeScale
 * to 0, which stops deltaTime movement and scaled Invoke timers. Resuming reverses all three.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Pause : MonoBehaviour
{
    public GameObject MenuPause;
    public GameObject TextPile;
    /// <summary>
    /// 0 means running and 1 means paused; any other value makes Update ignore Escape.
    /// </summary>
    public int activePause;

    void Update()
    {
        if(activePause == 0)  //If Pausa = false
        {
            if(Input.GetKeyDown(KeyCode.Escape))
            {
                MenuPause.SetActive(true);
                Time.timeScale = 0;
                activePause = 1;
                TextPile.SetActive(false);
            }
        }
        else if (activePause == 1)  //If Pausa = true
        {
            if (Input.GetKeyDown(KeyCode.Escape))   
            {
                MenuPause.SetActive(false);
                Time.timeScale = 1;
                activePause = 0;
                TextPile.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Resumes as Escape does: timeScale back to 1 and TextPile shown.
    /// </summary>
    public void Continue()
    {
        MenuPause.SetActive(false);
        Time.timeScale = 1;
        activePause = 0;
        TextPile.SetActive(true);
    }

    public void ExitPause()
    {
        // timeScale is global and outlives scene loads, so it is reset before scene 0 loads.
        Time.timeScale = 1;
        SceneManager.LoadScene(0);
    }
}
