/*
 * Asks for continuous autofocus; if the camera refuses, it triggers a single autofocus every two
 * seconds while no trackers are known.
 */
using UnityEngine;

using Vuforia;

public class AndroidCameraFocus : MonoBehaviour {

	// Use this for initialization
	void Start () {
		if( !CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO))
		{
			InvokeRepeating("FocusCamera", 2, 2);
		}
	}

	void FocusCamera()
	{
		if(HandleWorldTracking.i && HandleWorldTracking.i.knownTrackers.Count < 1)
		{
			CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_TRIGGERAUTO);
		}
	}
}
