/*
 * Quick-time event volume: on its first entry it picks W, A, S or D at random, starts the event in
 * LevelManager and shows that key with a maxTime countdown.
 */
using UnityEngine;

public class QTE : MonoBehaviour
{
    public float maxTime = 1f;
    public KeyCode buttonToPress = KeyCode.A;
    public bool completed = false;
    bool active = false;
    LevelManager levelManager;
    EnterLight player;
    InputToPress inputToPressUI;

    void Start()
    {
        player = FindObjectOfType<EnterLight>();
        levelManager = FindObjectOfType<LevelManager>();
        inputToPressUI = FindObjectOfType<InputToPress>();
    }

    void Update()
    {
    }

    void OnTriggerEnter(Collider other)
    {
        if (!completed)
        {
            KeyCode[] keys = { KeyCode.W, KeyCode.A, KeyCode.S, KeyCode.D };
            // Chosen before beginQTE, because that method copies buttonToPress as the key to wait
            // for.
            buttonToPress = keys[Random.Range(0, keys.Length)];
            Debug.Log("Collison: " + this.name + ", " + buttonToPress);
            levelManager.beginQTE(player, this);
            inputToPressUI.Activate(buttonToPress, maxTime);
            completed = true;
        }
    }
}
