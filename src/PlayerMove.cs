/*
 * Tank-style movement: the horizontal axis turns the character and the vertical axis moves it
 * along its own forward direction. The GoRun animation follows forward input. Update moves the
 * character only while LevelManager reports no forced recharge, no quick-time event and canMove.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Animations;

public class PlayerMove : MonoBehaviour
{
    public float speed = 10.0f;
    public float TurnSpeed = 200.0f;
    private float Speed = 20.0f;
    private float turnspeed = 200.0f;

    private LevelManager levelManager;

    private Rigidbody rigidbody;
    private float InputX;
    private float InputY;

    public Animator anim;

    public Vector3 direction;
    bool isFireKeptDown = false;

    // Start is called before the first frame update
    void Start()
    {
        levelManager = FindObjectOfType<LevelManager>();
        direction = Vector3.zero;
        rigidbody = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        if(!levelManager.hasToRecharge && !levelManager.duringQTE && levelManager.canMove)
        {
            Move();
        }
        
    }

    public void Move()
    {

        InputX = Input.GetAxis("Horizontal") * TurnSpeed;
        // Forward speed comes from the private Speed (20), not the public speed field. For
        // example, full Vertical input in a 0.02 s frame moves 20*0.02 = 0.4 units.
        InputY = Input.GetAxis("Vertical") * Speed;
        InputX *= Time.deltaTime;
        InputY *= Time.deltaTime;

        transform.Translate(0, 0, InputY);
        transform.Rotate(0, InputX, 0);

        if (InputY != 0)
        {
            anim.SetBool("GoRun", true);
        }
        else
        {
            anim.SetBool("GoRun", false);
        }
            
        
    }
        
    public void ReloadAnim()
    {
        // Fires the Reload trigger only on the frame the left mouse button goes down.
        if (Input.GetMouseButtonDown(0))
        {
            anim.SetTrigger("Reload");
        }

    }
    public void spaventata()
    {
        if (Input.GetMouseButtonDown(1))
        {
            anim.SetTrigger("spaventata");
        }
    }



}
