/*
 * Handles the player's trigger contacts and reports light areas and quick-time events to
 * LevelManager. OnTriggerEnter stores the touched LampSwitch in collidingLamp and OnTriggerExit
 * clears it. Update flips that lamp once per Submit press.
 */
using UnityEngine;

/**
 * Rappresenta il player nella prima scena.
 */
public class EnterLight : MonoBehaviour
{
    public LevelManager levelManager;

    LampSwitch collidingLamp;
    /// <summary>
    /// Makes Submit edge-triggered: it is set on the first frame the axis is above zero and cleared
    /// only when it reads exactly 0, so holding the key toggles the lamp once.
    /// </summary>
    bool isFireKeptDown = false;
    Animator animator;
    // Start is called before the first frame update
    void Start()
    {
        levelManager = FindObjectOfType<LevelManager>();
        animator = gameObject.GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetAxis("Submit") > 0 && !isFireKeptDown) {
            isFireKeptDown = true;
            if (collidingLamp != null)
            {
                animator.SetTrigger("Interruttore");
                collidingLamp.activate();
            }
        }  else if (Input.GetAxis("Submit") == 0)
            isFireKeptDown = false;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "FearTrigger")
        {
            Lampione lampione = other.gameObject.GetComponent<Lampione>();
            if (lampione != null)
            {
                // Fear drops only on the first visit to a lamp post, because alreadyUsed is set
                // right after.
                levelManager.enterLightArea(!lampione.alreadyUsed);
                lampione.alreadyUsed = true;
            }
        }

        if (other.tag == "QTETriger")
        {        
            QTE qte = other.gameObject.GetComponent<QTE>();
            if (qte != null && !qte.completed)
            {
                levelManager.beginQTE(this, qte);
            }
        }
        
        if (other.tag == "LampSwitch")
        {
            animator.SetTrigger("Interruttore");
            collidingLamp = other.gameObject.GetComponent<LampSwitch>();
        }
    }

    void OnTriggerExit(Collider other)
    {
        // Runs for any FearTrigger, whether or not it has a Lampione.
        if (other.tag == "FearTrigger")
            levelManager.exitLightArea();
        if (other.tag == "LampSwitch")
            collidingLamp = null;
    }
}
