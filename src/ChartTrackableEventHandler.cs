/*
 * Relays one image target's tracking changes. Start registers this handler with the
 * TrackableBehaviour on the same object, and OnTrackableStateChanged turns each status into a
 * found or a lost event. An event goes to MainController.i while its object is active in the
 * hierarchy; otherwise it updates the HandleWorldTracking list. Finding the object named "Chart"
 * also saves a flag to PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using Vuforia;

// On each image target: reports found and lost to MainController where one is live, else to
// HandleWorldTracking. Finding the chart records "hasScannedChart".
public class ChartTrackableEventHandler : MonoBehaviour, ITrackableEventHandler
{
	/// <summary>
	/// Set on found and cleared on lost. A non-tracking status that arrives before any find
	/// therefore reports nothing.
	/// </summary>
	public bool isTracking = false;

	TrackableBehaviour mTrackableBehaviour;

	void Start()
	{
		mTrackableBehaviour = GetComponent<TrackableBehaviour>();
		if (mTrackableBehaviour)
		{
			mTrackableBehaviour.RegisterTrackableEventHandler(this);
		}
	}

	public void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus)
	{
		// These three statuses count as found every time, even when the target was already found.
		// Any other status reports lost only while isTracking is true.
		if (newStatus == TrackableBehaviour.Status.DETECTED ||
			newStatus == TrackableBehaviour.Status.TRACKED ||
			newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED)
		{
			OnTrackingFound();
		}
		else if (isTracking)
		{
			OnTrackingLost();
		}
	}

	static bool MainControllerIsLive
	{
		get { return MainController.i != null && MainController.i.gameObject.activeInHierarchy; }
	}

	void OnTrackingFound()
	{
		isTracking = true;

		if (gameObject.name == "Chart")
		{
			PlayerPrefs.SetInt("hasScannedChart", 1);
			PlayerPrefs.Save();
		}

		if (MainControllerIsLive)
		{
			MainController.i.FoundTracker(gameObject);
		}
		else if (HandleWorldTracking.i && !HandleWorldTracking.i.knownTrackers.Contains(gameObject))
		{
			HandleWorldTracking.i.knownTrackers.Add(gameObject);
		}
	}

	void OnTrackingLost()
	{
		isTracking = false;

		if (MainControllerIsLive)
		{
			MainController.i.LostTracker(gameObject);
		}
		else if (HandleWorldTracking.i)
		{
			HandleWorldTracking.i.knownTrackers.Remove(gameObject);
		}
	}
}
