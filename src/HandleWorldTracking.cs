using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// Keeps the image targets tracked now in scenes without a MainController (the game scene).
// ChartTrackableEventHandler adds and removes them.
public class HandleWorldTracking : MonoBehaviour
{
	public static HandleWorldTracking i;

	public List<GameObject> knownTrackers = new List<GameObject>();

	void Awake()
	{
		i = this;
	}
}
