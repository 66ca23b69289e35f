using UnityEngine;
using System.Collections;

// Turns the VR rig with the device's gyroscope while enabled. ResetOrientation (sent by
// MainController when digital mode starts) makes the current heading the forward view.
public class GyroController : MonoBehaviour
{
	Quaternion headingOffset = Quaternion.identity;

	void OnEnable()
	{
		Input.gyro.enabled = true;
	}

	void Update()
	{
		if (!SystemInfo.supportsGyroscope)
			return;

		transform.localRotation = headingOffset * Input.gyro.attitude;
	}

	void ResetOrientation()
	{
		// Only the heading is cancelled, so up and down stay true to the device.
		headingOffset = SystemInfo.supportsGyroscope
			? Quaternion.Euler(0f, -Input.gyro.attitude.eulerAngles.y, 0f)
			: Quaternion.identity;
	}
}
