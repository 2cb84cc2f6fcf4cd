using UnityEngine;

/// <summary>
/// Behaviour with empty hooks; attaching it has no effect on play.
/// </summary>
public class GameSuccess : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerEnter(Collider other)
    {
    }
}
