/*
 * Drives a bot with the ground check and gravity fields inherited from PlayerMovement. In place of
 * input, a grounded bot has a 1 in 100 chance each frame to jump, and it always walks straight
 * along its own forward axis.
 */
using UnityEngine;

public class EnemyMovement : PlayerMovement
{
    void Update()
    {
        isGrounded = Physics.CheckSphere(
            feet.position,
            groundDistance,
            groundMask
        );
        if (isGrounded && velocity.y <= 0)
            velocity.y = 0f;
        else
            velocity.y += gravity * Time.deltaTime;

        if (Random.value < .01f) {
            if (isGrounded) {

                velocity.y = Mathf.Sqrt(
                    -2f * gravity * jumpHeight
                );

            }
        }

        controller.Move(velocity * Time.deltaTime);

        controller.Move(
            transform.forward * speed * Time.deltaTime
        );

    }
}
