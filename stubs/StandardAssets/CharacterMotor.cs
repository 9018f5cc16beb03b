// Stand-in for the Standard Assets CharacterMotor script: walks the character through its CharacterController
// by inputMoveDirection within the speed limits, pulls it down by gravity, jumps from the ground and, with jump
// held in the air, lifts by jetpack.
using System;
using UnityEngine;

[Serializable]
public class CharacterMotorMovement
{
    public float maxForwardSpeed = 10f;
    public float maxSidewaysSpeed = 10f;
    public float maxBackwardsSpeed = 10f;
    public float maxGroundAcceleration = 30f;
    public float maxAirAcceleration = 20f;
    public float gravity = 10f;
    public float maxFallSpeed = 20f;
    [NonSerialized] public Vector3 velocity;
}

[Serializable]
public class CharacterMotorJumping
{
    public float baseHeight = 1f;
}

[RequireComponent(typeof(CharacterController))]
public class CharacterMotor : MonoBehaviour
{
    public bool canControl = true;
    public CharacterMotorMovement movement = new CharacterMotorMovement();
    public CharacterMotorJumping jumping = new CharacterMotorJumping();
    [NonSerialized] public Vector3 inputMoveDirection = Vector3.zero;
    [NonSerialized] public bool inputJump;
    [NonSerialized] public bool grounded;

    void FixedUpdate()
    {
        float dt = Time.deltaTime;
        Vector3 velocity = movement.velocity;

        // The wanted horizontal velocity: the input in the character's frame, scaled by the limit of each direction.
        Vector3 local = canControl ? transform.InverseTransformDirection(inputMoveDirection) : Vector3.zero;
        local = new Vector3(local.x * movement.maxSidewaysSpeed, 0f, local.z * (local.z > 0f ? movement.maxForwardSpeed : movement.maxBackwardsSpeed));
        Vector3 wanted = transform.TransformDirection(local);
        wanted.y = 0f;

        // Horizontal velocity turns toward the wanted one no faster than the acceleration allows.
        Vector3 change = wanted - new Vector3(velocity.x, 0f, velocity.z);
        float maxChange = (grounded ? movement.maxGroundAcceleration : movement.maxAirAcceleration) * dt;
        if (change.magnitude > maxChange) change = change.normalized * maxChange;
        velocity += change;

        // Gravity pulls even on the ground, so the controller keeps the feet on it (and finds it gone at an edge).
        // Held in the air, jump is the game's jetpack (FPSInputController holds it while fuel lasts): it lifts
        // against gravity, rising no faster than the take-off speed.
        float takeOff = Mathf.Sqrt(2f * jumping.baseHeight * movement.gravity);
        if (grounded && canControl && inputJump) velocity.y = takeOff;
        else if (canControl && inputJump) velocity.y = Mathf.Min(velocity.y + movement.gravity * dt, takeOff);
        else velocity.y = Mathf.Max((grounded ? 0f : velocity.y) - movement.gravity * dt, -movement.maxFallSpeed);

        CharacterController controller = (CharacterController)GetComponent(typeof(CharacterController));
        grounded = (controller.Move(velocity * dt) & CollisionFlags.Below) != 0;
        if (grounded) velocity.y = 0f;
        movement.velocity = velocity;
    }
}
