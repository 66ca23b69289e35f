/*
 * Copies this object's enabled state onto a target, or leaves the target active on disable if the
 * flag is off.
 */
using UnityEngine;

public class EnableOtherOnEnable : MonoBehaviour {

	public GameObject targetToEnable;
	public bool alsoDisableTargetOnDisable = true;

	void OnEnable()
	{
		// A missing target only logs a warning and switches this component off.
		if(targetToEnable == null)
		{
			Debug.LogWarning("Target is null for: "+gameObject.name);
			enabled = false;
			return;
		}
		targetToEnable.SetActive (true);
	}

	void OnDisable()
	{
		if(targetToEnable == null)
		{
			Debug.LogWarning("Target is null for: "+gameObject.name);
			enabled = false;
			return;
		}
		if (alsoDisableTargetOnDisable)
		{
			targetToEnable.SetActive (false);
		}
	}
}
