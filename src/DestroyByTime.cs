using UnityEngine;


public class DestroyByTime : MonoBehaviour
{
    void Start()
    {
        // Removes the whole object five seconds after Start runs, not after instantiation.
        Destroy(gameObject, 5);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
