/*
 * Moves a Rigidbody-driven character from WASD input, and only on the client that has authority.
 * Update reads keys into a movement vector, sprint and crouch flags and a jump request. LateUpdate
 * then turns these into horizontal velocity, a jump impulse, a smoothed facing rotation and
 * animator parameters. Horizontal velocity comes from the target facing angle through cosine and
 * sine, so diagonal input still gives a unit direction before the speed modifiers are applied.
 */
using UnityEngine;
using Mirror;

public class CharacterController : NetworkBehaviour
{
    [SerializeField]
    float MOVEMENT_SPEED_CONSTANT = 5.0f;
    [SerializeField]
    float SPRINT_SPEED_MODIFIER_CONSTANT = 1.5f;
    [SerializeField]
    float CROUCH_SPEED_MODIFIER_CONSTANT = 0.5f;

    /// <summary>
    /// In degrees; while there is no input, rotation keeps lerping only while the gap to
    /// targetRotation is at least this large.
    /// </summary>
    [SerializeField]
    float deltaAngleThreshold = 2f;
    [SerializeField]
    float movementPentaltyInAir = 0.25f;

    /*Public Properties*/
    public float characterHeight = 1.8f;
    public float movementSpeedModifier = 1.0f;
    public float rotationLerpRate = 4.0f;

    public float jumpVelocity = 5.0f;
    public float maxVelocity = 5.0f;
    public float acceleration = 0.5f;

    /// <summary>
    /// World-axis x and z, each -1, 0 or 1; HandleInputs writes it and LateUpdate reads it.
    /// </summary>
    private Vector3 movement;
    private Quaternion targetRotation;
    private bool shouldJump;

    [SerializeField]
    private Rigidbody rigidBody;
    [SerializeField]
    private Animator animator;

    bool isSprinting;
    bool isCrouching;

    void Awake() {
        rigidBody = GetComponent<Rigidbody>();
    }

    // Start is called before the first frame update
    void Start()
    {
        targetRotation = transform.rotation;
    }

    // Update is called once per frame
    void Update()
    {
        if (!hasAuthority) {
            return;
        }
        HandleInputs();
    }

    void LateUpdate() {
        if (!hasAuthority) {
            return;
        }
        UpdatePlayerMovement();
        UpdateAnimationState();
    }

    //Handle player inputs
    void HandleInputs() {
        movement = new Vector3(0f, 0f, 0f);

        // Opposite keys cancel out, so holding a and d together gives 0.
        float horizontal = (Input.GetKey("a") ? -1 : 0) + (Input.GetKey("d") ? 1 : 0);
        float vertical = (Input.GetKey("s") ? -1 : 0) + (Input.GetKey("w") ? 1 : 0);

        movement = new Vector3(
            horizontal,
            0,
            vertical
            );

        isSprinting = Input.GetKey("left shift");
        isCrouching = Input.GetKey("left ctrl");

        // Jumps only on the frame space is pressed and only while the ground ray hits.
        shouldJump = Input.GetKeyDown("space") && IsGrounded();
    }

    //Updates position based on inputs
    void UpdatePlayerMovement() {
        // With no input this block is skipped, so horizontal velocity is left unchanged.
        if (movement.x != 0f || movement.z != 0f){
            targetRotation = Quaternion.LookRotation(movement);
            // For d, LookRotation gives yaw 90, the angle becomes (90+270)%360 = 0, and cos 0 = 1
            // with -sin 0 = 0 moves along +x; for w, yaw 0 gives 270, which moves along +z.
            float currentAngle = GetCurrentAngle();

            // With the defaults, walking is 5, sprinting 5*1.5 = 7.5, crouching 2.5, and both
            // together 3.75.
            float velocityX = GetXComponent(currentAngle) * MOVEMENT_SPEED_CONSTANT * movementSpeedModifier * (isCrouching ? CROUCH_SPEED_MODIFIER_CONSTANT : 1) * (isSprinting ? SPRINT_SPEED_MODIFIER_CONSTANT : 1);
            float velocityZ = GetZComponent(currentAngle) * MOVEMENT_SPEED_CONSTANT * movementSpeedModifier * (isCrouching ? CROUCH_SPEED_MODIFIER_CONSTANT : 1) * (isSprinting ? SPRINT_SPEED_MODIFIER_CONSTANT : 1);
            // Keeps the current vertical velocity so falling is not cancelled by steering.
            Vector3 velocity = new Vector3(velocityX, rigidBody.velocity.y, velocityZ);

            rigidBody.velocity = velocity;
        }

        if (shouldJump) {
            // Replaces only the vertical component, so horizontal speed carries through the jump.
            rigidBody.velocity = new Vector3(rigidBody.velocity.x, jumpVelocity, rigidBody.velocity.z);
        }

        if (GetCurrentSpeed() >= 0.5f || movement.x != 0f || movement.z != 0f)
        {
            float deltaAngle = Quaternion.Angle(transform.rotation, targetRotation);
            // Each frame the rotation moves rotationLerpRate*deltaTime of the remaining way toward
            // targetRotation.
            transform.rotation =
                (deltaAngle >= deltaAngleThreshold || movement.x != 0f || movement.z != 0f)
                    ? Quaternion.Lerp(transform.rotation, targetRotation, rotationLerpRate * Time.deltaTime)
                    : transform.rotation;
        }
    }


    void UpdateAnimationState() {
        bool isMoving = movement.x != 0f || movement.z != 0f || GetCurrentSpeed() >= 0.5f;
        // The animator gets 0 while moving and -1 while idle.
        int forward = isMoving ? 0 : -1;
        
        animator.SetBool("IsCrouching", isCrouching);
        animator.SetBool("IsSprinting", isSprinting);
        animator.SetInteger("MoveDirection", forward);
    }

    bool IsGrounded() {
        // Casts from the centre downward for half the height plus 0.1; with 1.8 this reaches 1.0
        // below.
        return Physics.Raycast(transform.position, -Vector3.up, characterHeight / 2f + 0.1f);
    }

    bool IsSprinting() {
        return Input.GetKeyDown("left_shift");
    }

    float GetXComponent(float angle, float radius=1) {
        return radius * Mathf.Cos((angle % 360) * Mathf.PI / 180);
    }

    float GetZComponent(float angle, float radius=1) {
        return -radius * Mathf.Sin(angle * Mathf.PI / 180);
    }

    float GetCurrentAngle() {
        // Adding 270 shifts the yaw so that the cosine and sine above map the facing onto x and z.
        return ((targetRotation.eulerAngles.y + 270) % 360);
    }

    float GetCurrentSpeed(Vector3 velocity=default(Vector3)) {
        velocity = velocity == default(Vector3) ? rigidBody.velocity : velocity;
        // Horizontal speed of the Rigidbody only, so falling straight down does not count as
        // moving.
        return Mathf.Sqrt(Mathf.Pow(rigidBody.velocity.x, 2f) + Mathf.Pow(rigidBody.velocity.z, 2f));
    }
}
