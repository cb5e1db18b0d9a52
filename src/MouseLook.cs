/*
 * Gives first-person mouse look: it locks the cursor, turns the player body about the vertical
 * axis with mouse X, and pitches this camera with mouse Y. Holding the right button divides the
 * field of view by 3, and releasing it multiplies the field of view back.
 */
using UnityEngine;

public class MouseLook : MonoBehaviour
{
    public float mouseSensitivity = 100f;

    public Transform player;

    float rotX;

    void Start()
    {
        Cursor.lockState = CursorLockMode.Locked;
    }

    // Update is called once per frame
    void Update()
    {
        Camera cam = GetComponent<Camera>();

        float zoom = 3;


        if (Input.GetMouseButtonDown(1))
        {
            cam.fieldOfView /= zoom;
        }
        if (Input.GetMouseButtonUp(1))
        {
            cam.fieldOfView *= zoom;
        }
        float x = Input.GetAxis("Mouse X");
        float y = Input.GetAxis("Mouse Y") * mouseSensitivity * Time.deltaTime;

        // Subtracting makes mouse-up give a negative pitch, which tilts the camera upward. The
        // clamp below limits the view to 90 degrees up and 45 degrees down.
        rotX -= y;

        rotX = Mathf.Clamp(rotX, -90f, 45f);

        player.Rotate(Vector3.up * x * mouseSensitivity * Time.deltaTime);

        transform.localRotation = Quaternion.Euler(rotX, 0f, 0f);
    }
}
