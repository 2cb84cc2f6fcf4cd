/*
 * Lamp switch: entering it shows the Return prompt. activate, called by EnterLight, plays the clip
 * and flips the active state of each child of every object in lightsToSwitch.
 */
using UnityEngine;
using UnityEngine.UI;

public class LampSwitch :MonoBehaviour
{
    public GameObject[] lightsToSwitch;
    InputToPress inputToPress;
    /// <summary>
    /// Static, so all switches share it: only the first entry into any switch hides the prompt
    /// after one second. Later entries keep the prompt until exit.
    /// </summary>
    static bool showed = false;
    public AudioSource lampioneAudioSource;

    void Start()
    {
        inputToPress = FindObjectOfType<InputToPress>();
        lampioneAudioSource = GetComponent<AudioSource>();
    }

    void Update()
    {
 
    }

    public void activate()
    {
        lampioneAudioSource.PlayOneShot(lampioneAudioSource.clip);
        foreach (GameObject lightToSwitch in lightsToSwitch)
        {
            for (int i = 0; i < lightToSwitch.transform.childCount; i++)
            {
                GameObject child = lightToSwitch.transform.GetChild(i).gameObject;
                child.SetActive(!child.activeSelf);
            }
        }
    }

    public void OnTriggerEnter(Collider other)
    {
        inputToPress.Activate(KeyCode.Return);
        if (!showed)
        {
            inputToPress.Invoke("Deactivate", 1f);
            showed = true;
        }        
    }

    public void OnTriggerExit(Collider other)
    {
        inputToPress.Deactivate();
    }
}
