/*
 * Shows an on-screen key prompt with an optional countdown bar. The two-argument Activate shows
 * the key sprite and the bar, and starts a timer that Update drains and draws as a shrinking fill.
 * The one-argument Activate, which C# picks for a single argument, shows only the key and sets
 * neverStop, so the prompt stays until Deactivate. Once the timer has run out, or LevelManager
 * reports the key pressed, Update hides the button, the alternate button and the bar unless
 * neverStop is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class InputToPress : MonoBehaviour
{
    public KeyCode buttonToPress = KeyCode.D;
    public bool neverStop = false;
    public float timer = 0;
    public Sprite buttonImage;
    public Sprite buttonImageAlt;
    public GameObject button;
    public GameObject buttonAlt;
    public GameObject bar;
    public GameObject fill;
    LevelManager levelManager;

    Vector3 barPosition;
    Vector2 barSize;
    float initialTimer;

    // Start is called before the first frame update
    void Start()
    {
        levelManager = FindObjectOfType<LevelManager>();
        barPosition = bar.transform.position;
        barSize = bar.GetComponent<RectTransform>().sizeDelta;
    }

    // Update is called once per frame
    void Update()
    {
        if (timer > 0 && !levelManager.QTEbuttonPressed)
        {
            // For example, with a bar 100 wide at half the initial time, the fill is 100*0.5-2 =
            // 48 wide and shifts left by (100-48)/2-1 = 25, so it shrinks toward the bar's left
            // side.
            float newBarLength = barSize.x * timer / initialTimer - 2;
            fill.GetComponent<RectTransform>().sizeDelta = new Vector2(newBarLength, barSize.y-2);
            fill.transform.position = new Vector3(barPosition.x - (barSize.x - newBarLength) / 2 + 1, barPosition.y, 0);
            timer -= Time.deltaTime;
        } else if (!neverStop)
        {
            button.SetActive(false);
            buttonAlt.SetActive(false);
            bar.SetActive(false);
        }
    }

    public void Activate(KeyCode buttonToPress, float timer = 0f)
    {
        button.SetActive(true);
        button.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI Gif/" + buttonToPress.ToString());
        bar.SetActive(true);
        fill.GetComponent<RectTransform>().sizeDelta = bar.GetComponent<RectTransform>().sizeDelta;
        this.buttonToPress = buttonToPress;
        this.timer = timer;
        initialTimer = timer;
    }

    public void Activate (KeyCode buttonToPress)
    {
        this.buttonToPress = buttonToPress;
        button.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI Gif/" + buttonToPress.ToString());
        button.SetActive(true);
        neverStop = true;
    }

    public void Deactivate()
    {
        neverStop = false;
    }
}
