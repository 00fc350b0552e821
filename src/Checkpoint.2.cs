using UnityEngine;

/// <summary>
/// Empty behaviour; it adds nothing at runtime.
/// </summary>
public class Checkpoint : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
