/*
 * Turns the object each frame so its forward axis points away from the main camera.
 */
using UnityEngine;

public class SystemCutout : MonoBehaviour {

    private void LateUpdate()
    {
        transform.LookAt(Camera.main.transform.position, Camera.main.transform.up);
        transform.Rotate(Vector3.up, 180, Space.Self);
    }

}
