using UnityEngine;

public class PlayerController : MonoBehaviour
{
    GameController gC;
    /// <summary>
    /// Only caches GameController. It has no per-frame behaviour.
    /// </summary>
    private void Awake()
    {
        gC = FindObjectOfType<GameController>();
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }
    private void Update()
    {

    }
}
