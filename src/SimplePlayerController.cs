/*
 * Moves a Rigidbody from keyboard input and keeps a camera fixed behind and above it. Update turns
 * the keys into speeds on each axis, and LateUpdate writes them into the body's velocity, so the
 * two methods share the speed fields every frame.
 */
using Mirror;
using UnityEngine;

public class SimplePlayerController : MonoBehaviour
{
    private float movementSpeed = 10.0f;
    private float sprintSpeedMultiplier = 1.5f;

    private Vector3 cameraPosition = new Vector3(0, 15, -20);


    public Camera mainCamera;

    private Rigidbody rigidBody;

    private float xSpeed;
    private float zSpeed;
    private bool holdingShift;

    void Start()
    {
        rigidBody = GetComponent<Rigidbody>();

        mainCamera.transform.SetParent(transform);
        mainCamera.transform.localPosition = cameraPosition;
        mainCamera.transform.LookAt(transform);
    }

    // Update is called once per frame
    void Update()
    {
        xSpeed = (Input.GetKey(KeyCode.A) ? -1 : 0) + (Input.GetKey(KeyCode.D) ? 1 : 0);
        zSpeed = (Input.GetKey(KeyCode.S) ? -1 : 0) + (Input.GetKey(KeyCode.W) ? 1 : 0);
        holdingShift = Input.GetKey(KeyCode.LeftShift);

        //Adjust move speed for diagonal speed 
        float diagonalSpeedMultiplier = (xSpeed != 0 && zSpeed != 0) ? 0.70710677f : 1;
        // Diagonal scaling keeps total speed the same as straight speed. W and D held with shift
        // give 1 × 0.7071 × 10 × 1.5 ≈ 10.6 on each axis, about 15 combined, the same as W alone
        // with shift.
        xSpeed *= diagonalSpeedMultiplier * movementSpeed * ((holdingShift) ? sprintSpeedMultiplier : 1);
        zSpeed *= diagonalSpeedMultiplier * movementSpeed * ((holdingShift) ? sprintSpeedMultiplier : 1);
    }

    void LateUpdate()
    {
        // The current vertical velocity is kept, so gravity and falling still act on the body.
        rigidBody.velocity = new Vector3(xSpeed, rigidBody.velocity.y, zSpeed);
    }

}
