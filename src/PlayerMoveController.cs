/*
 * Moves the player or tank from two on-screen touch controllers. The left stick's y drives forward
 * movement, and in continuous mode its x turns the body; in progressive mode the right
 * controller's drag deltas turn it instead. Each physics step also publishes position and rotation
 * to GameController for the player/tank swap.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class PlayerMoveController : MonoBehaviour
{
    public float speedMovements = 5.0F;
    public float speedContinuousLook = 50.0f; //For continuous look 
    public float speedProgressiveLook = 3000.0f; //For progressive look
    public SimpleTouchController leftController; // Drag & drop in the inspector
    public SimpleTouchController rightController;

    //Right controller-------
    public bool continuousRightController = true;
    Rigidbody _rigidbody;

    Vector3 localEulRot;
    Vector2 prevRightTouchPos;
    public float damping;
    Animator _animator;
    int score;
    UIController uiController;
    private void Awake()
    {
        uiController = FindObjectOfType<UIController>();
        _rigidbody = GetComponent<Rigidbody>();
        // These handlers are subscribed in Awake, so rightController must be assigned in the
        // inspector.
        rightController.TouchEvent += RightController_TouchEvent;
        rightController.TouchStateEvent += RightController_TouchStateEvent;
        if(gameObject.tag == "Player")
        {
            // Only the object tagged Player has its Animator fetched and driven.
            _animator = GetComponent<Animator>();
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        if (gameObject.tag == "Player")
        {
            _animator.Update(Time.deltaTime);
        }
    }

    public bool ContinuousRightController { set { continuousRightController = value; } }
    void RightController_TouchStateEvent(bool touchPresent)
    {
        // Resetting on each touch-state change keeps the first delta of a new drag from jumping by
        // the distance from the last point of the previous drag.
        if (!continuousRightController)
            prevRightTouchPos = Vector2.zero;
    }

    void RightController_TouchEvent(Vector2 value)
    {
        if (!continuousRightController)
        {
            Vector2 correction = value - prevRightTouchPos;
            prevRightTouchPos = value;
            // Example: a drag of 0.01 in x at 0.02 seconds per frame and speed 3000 turns the body
            // 0.6 degrees; only yaw is kept.
            transform.localEulerAngles = new Vector3(0, transform.localEulerAngles.y + correction.x * Time.deltaTime * speedProgressiveLook, 0);
        }
    }
    void FixedUpdate()
    {
        GameController.lastPositionOfPlayer = transform.position;
        GameController.lastRotationOfPlayer = transform.rotation;
        if (gameObject.tag == "Player")
        {
            // damping smooths the animator's yPosition parameter toward the stick's forward value.
            _animator.SetFloat(Animator.StringToHash("yPosition"), leftController.GetTouchPosition.y, damping, Time.deltaTime);
        }
        transform.Translate(Vector3.forward * leftController.GetTouchPosition.y * Time.deltaTime * speedMovements);
        if (continuousRightController)
        {
            transform.localEulerAngles = new Vector3(0, transform.localEulerAngles.y + leftController.GetTouchPosition.x * Time.deltaTime * speedContinuousLook, 0);
        }
    }
}
