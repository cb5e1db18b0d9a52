/*
 * Moves a CharacterController from the input axes or from touch swipes. Each frame it checks for
 * ground with a small sphere at feet against groundMask, applies gravity, and lets Jump launch the
 * player when grounded, then makes the vertical move. Horizontal motion follows: first from the
 * axes, with the first finger's swipe values filling any axis that reads zero, then a second move
 * from the second finger's values.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    public CharacterController controller;

    public float speed = 10f;
    public float jumpHeight = 2.5f;
    public float gravity = -10f;
    public float groundDistance = .25f;

    public Vector3 velocity;
    public bool isGrounded;
    public Transform feet;
    public LayerMask groundMask;

    public MobileController mobileController = new MobileController();


    void Update()
    {
        isGrounded = Physics.CheckSphere(
            feet.position,
            groundDistance,
            groundMask
        );
        // While grounded and not rising, vertical speed is reset to zero instead of building up.
        // Otherwise the negative gravity adds downward speed each second.
        if (isGrounded && velocity.y <= 0)
            velocity.y = 0f;
        else
            velocity.y += gravity * Time.deltaTime;

        if (Input.GetButtonDown("Jump")) {
            if (isGrounded) {

                // This follows from v² = 2gh. With gravity -10 and jumpHeight 2.5, v = √50 ≈ 7.07
                // units per second, which gravity slows to zero at the set height.
                velocity.y = Mathf.Sqrt(
                    -2f * gravity * jumpHeight
                );

            }
        }

        controller.Move(velocity * Time.deltaTime);

        float x = Input.GetAxis("Horizontal");
        float z = Input.GetAxis("Vertical");

        float[] swipe = CheckSwipe();

        // A swipe only stands in for an axis that reads zero, so keyboard or gamepad input takes
        // priority over touch.
        z = z == 0 ? swipe[0] : z;
        x = x == 0 ? swipe[1] : x;

        Vector3 move = (
            transform.right * x
        ) + (
            transform.forward * z
        );

        controller.Move(
            move * speed * Time.deltaTime
        );

        // The second finger's values drive a separate move, so two fingers add their motions
        // within one frame.
        z = swipe[2];
        x = swipe[3];

        move = (
            transform.right * x
        ) + (
            transform.forward * z
        );

        controller.Move(
            move * speed * Time.deltaTime
        );
    }

    /// <summary>
    /// Maps the swipe list to four values: [0] forward and [1] sideways from the first entry, [2]
    /// forward and [3] sideways from the second. Up and Down give ±1 forward, Left and Right give
    /// only ±0.25 sideways, and unmapped slots stay 0.
    /// </summary>
    public float[] CheckSwipe()
    {
        float[] axis = new float[4];
        List<Swipe> swipes = mobileController.GetSwipes();

        if (swipes.Count == 1)
        {
            if (swipes[0] == Swipe.Up)
            {
                axis[0] = 1f;
            }
            else if (swipes[0] == Swipe.Down)
            {
                axis[0] = -1f;
            }
            else if (swipes[0] == Swipe.Left)
            {
                axis[1] = -.25f;
            }
            else if (swipes[0] == Swipe.Right)
            {
                axis[1] = .25f;
            }
        }
        else if (swipes.Count > 1)
        {
            // First finger
            if (swipes[0] == Swipe.Up)
            {
                axis[0] = 1f;
            }
            else if (swipes[0] == Swipe.Down)
            {
                axis[0] = -1f;
            }
            else if (swipes[0] == Swipe.Left)
            {
                axis[1] = -.25f;
            }
            else if (swipes[0] == Swipe.Right)
            {
                axis[1] = .25f;
            }
            // Second finger
            if (swipes[1] == Swipe.Up)
            {
                axis[2] = 1f;
            }
            else if (swipes[1] == Swipe.Down)
            {
                axis[2] = -1f;
            }
            else if (swipes[1] == Swipe.Left)
            {
                axis[3] = -.25f;
            }
            else if (swipes[1] == Swipe.Right)
            {
                axis[3] = .25f;
            }
        }

        return axis;
    }
}
