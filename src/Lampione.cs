using UnityEngine;

/// <summary>
/// Marks a lamp area; alreadyUsed lets fear drop only on the first visit.
/// </summary>
public class Lampione : MonoBehaviour
{
    public bool alreadyUsed = false;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }

}
