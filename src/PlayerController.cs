using UnityEngine;

public class PlayerController : MonoBehaviour
{
    GameController gameController;
    /// <summary>
    /// Only caches GameController. It has no per-frame behaviour.
    /// </summary>
    private void Awake()
    {
        gameController = FindObjectOfType<GameController>();
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }
    private void Update()
    {

    }
}
