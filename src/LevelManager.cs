using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Central state for fear, flashlight battery and quick-time events, driven mostly by named Invoke
/// timers.
/// </summary>
public class LevelManager : MonoBehaviour
{
    public float fearPerSecond = 5f; //Accrescimento della paura
    public float fearDropAmount = 2f; // Fattore della luce su tempi di accrescimento paura
    public float maxFear = 20f; // Se si no a riempire spavento allora muor
    public bool canMove = true;
    public GameObject MainMenu;
    public GameObject MenuCredits;

    private float sliderTime = 1f;

    public Slider sliderPaura;
    public Slider sliderTorcia;


    public GameObject torcia;
    public Animator bambinaAnimator;

    private float currentFear; //Paura attuale
    private float fearSliderLastUpdate; //Quanto è passato dall'ultimo update del FearSlider
    public bool isInLight = true; //Ti trovi in una Luce o meno? INIZIO = SONO NELLA LUCE!

    private float chargeSliderLastUpdate;

    //Batteria della torcia
    public float autoRechargeTime = 3; //tempo auto ricarica
    public float dischargePerSecond = .5f; //Energia persa per second of discharging
    public float dischargeRate = .1f; //1 sarebbe 1 second, 0.1 ogni decimo di second
    public float chargeAmountAuto = 0.05f; //Attimo di ricarica in automatico
    public float chargeAmountKeypress = .05f; //Attimo di ricarica per keypress
    public float maxCharge = 5f; //Ricarica massima
    private bool isRecharging; //Sto ricaricando?
    public float currentCharge; // Ricarica attuale
    public bool hasToRecharge = false; //Sono obbligato a ricaricare?

    //Eventi speciali
    public bool duringQTE = false;
    public KeyCode QTEbuttonToPress = KeyCode.A;
    public float QTEfearGain = 5f;
    public bool QTEbuttonPressed = false;    
    /// <summary>
    /// Turns a held axis into one press per push, so holding Jump gives a single recharge step.
    /// </summary>
    bool isFireKeptDown = false; // Flag per non gestire più eventi KeyDown se è ancora sul primo
    InputToPress inputToPress;

    public float scaredTime = 2f;
    int lastHeartbeat = -1;
    public void ChangeScenes(string name)
    {
        SceneManager.LoadScene(name);
    }
    // Start is called before the first frame update
    public void Start()
    {
        inputToPress = FindObjectOfType<InputToPress>();
        // Game starts outside the light, starting the fear and discharge timers.
        exitLightArea();
        currentCharge = maxCharge;
    }

    // Update is called once per frame
    public void Update()
    {
        updateFearSlider();
        checkWinOrLose();

        //Ricarica manuale
        if (hasToRecharge)
        {
            // Recharging counts only outside light; a press inside light still arms the hold flag.
            if (Input.GetAxis("Jump") > 0 && !isFireKeptDown)
            {
                isFireKeptDown = true;
                if (!isInLight)
                    manualRechargeOneStep();
            } else if (Input.GetAxis("Jump") == 0)
                isFireKeptDown = false;
        }

        //Gestione QTE
        if (duringQTE && Input.GetKeyDown(QTEbuttonToPress))
        {
            QTEbuttonPressed = true;
            QTESucceded();
        } 
    }

    /// <summary>
    /// Entering light stops fear and discharge and starts refilling; firstTime grants a single fear
    /// drop.
    /// </summary>
    public void enterLightArea(bool firstTime)
    {
        isInLight = true;
        stopRaisingFear();

        if (firstTime)
            lowerFear();

        CancelInvoke("discharge");
        startAutoRecharging();
    }

    public void exitLightArea()
    {
        isInLight = false;
        startRaisingFear();
        stopAutoRecharging();
        // First discharge after 1 second, then every second; cancelled first so that leaving a
        // second light area doesn't add a duplicate timer.
        CancelInvoke("discharge");
        InvokeRepeating("discharge", 1, 1);
    }


    public void startRaisingFear()
    {
        stopRaisingFear();
        InvokeRepeating("raiseFear", 1, 1);
    }

    public void stopRaisingFear()
    {
        CancelInvoke("raiseFear");
    }

    public void raiseFear()
    {
        // Fear rises only while a forced recharge is pending; at default values 5 per tick reaches
        // 20 in four ticks.
        if (!isInLight && hasToRecharge)
        {
            // Clamps at maxFear; with 18 of 20 it sets 20 instead of 23.
            currentFear = currentFear <= maxFear - fearPerSecond ? currentFear + fearPerSecond : maxFear;
            fearSliderLastUpdate = Time.time;
        }
    }

    public void lowerFear()
    {
        if (isInLight)
        {
            // Clamps at zero; 1.5 with a drop of 2 gives 0.
            currentFear = currentFear <= fearDropAmount ? 0 : currentFear - fearDropAmount;
            fearSliderLastUpdate = Time.time;
        }
    }


    public void updateFearSlider()
    {
        
        // Lerp factor is seconds since last change, so the slider reaches the target about one
        // second after an update.
        sliderPaura.value = Mathf.Lerp(sliderPaura.value, currentFear/maxFear, Time.time - fearSliderLastUpdate);
        sliderTorcia.value = Mathf.Lerp(sliderTorcia.value, currentCharge / maxCharge, Time.time - chargeSliderLastUpdate);

        float fearPercentage = currentFear / maxFear;
        int heartbeatLevel = -1;
        // Thirds of the fear range pick heartbeat 0, 1 or 2; heartbeats must hold three clips.
        if (fearPercentage >= 0 && fearPercentage < 1f/3)
            heartbeatLevel = 0;
        else if (fearPercentage >= 1f / 3 && fearPercentage < 2f / 3)
            heartbeatLevel = 1;
        else if (fearPercentage >= 2f / 3 && fearPercentage <= 1)
            heartbeatLevel = 2;
        // Heartbeat clip restarts only when the band changes, not every frame.
        if(lastHeartbeat != heartbeatLevel)
        {
            SoundManager.sndManager.changeHeartBeat(heartbeatLevel);
            lastHeartbeat = heartbeatLevel;
        }
        
    }

    public void startAutoRecharging()
    {
        // Refills every 0.2 s from now; default 0.05 per step fills 5 in 20 seconds.
        stopAutoRecharging();
        InvokeRepeating("autoRechargeOneStep", 0 , .2f);
        if (currentCharge > 0)
            torcia.SetActive(true);
    }

    public void stopAutoRecharging()
    {
        CancelInvoke("autoRechargeOneStep");
    }

    /// <summary>
    /// Freezes movement, via PlayerMove reading hasToRecharge, until the battery is full again.
    /// </summary>
    public void forceManualRecharge()
    {
        bambinaAnimator.SetBool("GoRun", false);
        inputToPress.Activate(KeyCode.Space);
        Debug.Log ("You have to recharge!");
        CancelInvoke("discharge");
        hasToRecharge = true;

        bambinaAnimator.SetBool("Reload", true);
    }

    public void manualRechargeOneStep()
    {
        // Clamps to maxCharge so the equality check below can fire.
        currentCharge = currentCharge > maxCharge - chargeAmountKeypress ? maxCharge : currentCharge + chargeAmountKeypress;
        chargeSliderLastUpdate = Time.time;

        if (currentCharge == maxCharge)
        {
            hasToRecharge = false;
            torcia.SetActive(true);
            // Restarts discharge only after a full charge, matching the cancel in
            // forceManualRecharge.
            InvokeRepeating("discharge", 1, 1);
            inputToPress.Deactivate();

            bambinaAnimator.SetBool("Reload", false);

        }
    }

    /// <summary>
    /// Each tick drains dischargePerSecond times dischargeRate; defaults give 0.05, so 5 lasts 100
    /// ticks.
    /// </summary>
    public void discharge()
    {
        if (!isInLight && currentCharge > 0)
        {
            torcia.SetActive(true);
            currentCharge = currentCharge > dischargePerSecond * dischargeRate ? currentCharge - dischargePerSecond * dischargeRate : 0;
            chargeSliderLastUpdate = Time.time;
        } else
        {
            // Se sei finito fuori la luce o senza più batteria nella torcia TI SPEGNI LA TORCIA PORCO CAZZO E DEVI RICARICARE!
            torcia.SetActive(false);
            forceManualRecharge();
        }   
    }

    public void autoRechargeOneStep()
    {
        currentCharge = currentCharge > maxCharge - chargeAmountAuto ? maxCharge : currentCharge + chargeAmountAuto;      
        chargeSliderLastUpdate = Time.time;

        if (currentCharge == maxCharge)
        {
            stopAutoRecharging();
        }
    }

    /// <summary>
    /// Pauses fear and discharge, faces the player toward the source and arms a failure timeout of
    /// maxTime.
    /// </summary>
    public void beginQTE(EnterLight player, QTE source)
    {   
        Debug.Log("An event begins!");
        CancelInvoke("discharge");
        CancelInvoke("raiseFear");
        duringQTE = true;
        QTEbuttonToPress = source.buttonToPress;
        QTEbuttonPressed = false;

        //Guarda l'oggetto in faccia
        Vector3 targetPosition = new Vector3(source.transform.position.x,
                                       0,
                                       source.transform.position.z);
        player.gameObject.transform.LookAt(targetPosition);
        bambinaAnimator.SetBool("GoRun", false);

        // Cancelled by QTESucceded; if not, the event counts as failed.
        Invoke("QTEfailed", source.maxTime);
        source.completed = true;
    }

    // Se il giocatore non ha premuto il bottone in tempo
    public void QTEfailed()
    {
        Debug.Log("Event failed!");
        duringQTE = false;
        // Failure adds one fear step, clamped at maxFear like raiseFear.
        currentFear = currentFear <= maxFear - fearPerSecond ? currentFear + fearPerSecond : maxFear;
        bambinaAnimator.SetTrigger("spaventata");
        // Movement blocked for scaredTime seconds.
        Invoke("canMoveAgain", scaredTime);
        canMove = false;
        fearSliderLastUpdate = Time.time;

        // Timers paused by beginQTE resume only outside light; inside light enterLightArea already
        // governs them.
        if (!isInLight)
        {
            InvokeRepeating("discharge", 1, 1);
            InvokeRepeating("raiseFear", 1, 1);
        }

    }

    public void QTESucceded()
    {
        duringQTE = false;
        Debug.Log("Event succeded!");
        CancelInvoke("QTEfailed");
        if (!isInLight)
        {
            InvokeRepeating("discharge", 1, 1);
            InvokeRepeating("raiseFear", 1, 1);
        }
    }

    public void canMoveAgain()
    {
        canMove = true;
    }

    public void checkWinOrLose()
    {
        // Fear full: back to the main menu, as ExitPause does.
        if (currentFear >= maxFear)
            SceneManager.LoadScene(0);
    }

    public void GoCreditsMainMenu()
    {
        MainMenu.SetActive(false);
        MenuCredits.SetActive(true);
    }

    public void ButtonBack()
    {
        MenuCredits.SetActive(false);
        MainMenu.SetActive(true);
    }

    public void QuitGame()
    {
        Application.Quit();
    }

}
