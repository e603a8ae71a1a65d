/*
 * Reads the Horizontal and Vertical axes each frame and hands them to PlayerMovement, both raw and
 * turned by the camera yaw read once at Start.
 */
using UnityEngine;

public class InputController : MonoBehaviour
{

    private PlayerMovement pm;
    private Quaternion camRot;

    void Start()
    {
        pm = GetComponent<PlayerMovement>();

        UpdateRotation();
    }

    void Update()
    {
        float hor = Input.GetAxis("Horizontal");
        float ver = Input.GetAxis("Vertical");

        pm.rawInput = new Vector3(hor, 0f, ver);
        // Direction comes from the camera-turned vector and length from the raw input, so
        // half-tilted input moves at half speed.
        pm.inputVelocity = (camRot * new Vector3(hor, 0f, ver)).normalized * pm.rawInput.magnitude;
    }

    void UpdateRotation()
    {
        camRot = Quaternion.Euler(0f, Camera.main.transform.rotation.eulerAngles.y, 0f);
    }

}
