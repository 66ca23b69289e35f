/*
 * Hides the target while this object is enabled and, unless turned off, shows it again afterwards.
 */
using UnityEngine;

public class DisableOtherOnEnable : MonoBehaviour {

	public GameObject targetToDisable;
	public bool alsoEnableTargetOnDisable = true;

	void OnEnable()
	{
		targetToDisable.SetActive (false);
	}

	void OnDisable()
	{
		if (alsoEnableTargetOnDisable)
		{
			targetToDisable.SetActive (true);
		}
	}
}
