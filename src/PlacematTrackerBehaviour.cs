/*
 * Switches between standard and placemat sets of scene objects for a Vuforia target. A detected,
 * tracked or extended-tracked status activates the placemat set, saves the choice to PlayerPrefs
 * and, if the device isn't marked authorized, shows authCheck. Start restores the saved choice;
 * Update returns to the standard set once a different tracker is known. Losing tracking changes
 * nothing.
 */
using UnityEngine;
using Vuforia;

public class PlacematTrackerBehaviour : MonoBehaviour, ITrackableEventHandler {
    /// <summary>
    /// Static, so every instance shares it; Update reads it to decide whether to fall back.
    /// </summary>
    public static bool usingPlacemat = false;

    private TrackableBehaviour mTrackableBehaviour;

    public GameObject[] standardObjects;
    public GameObject[] placematObjects;

    /// <summary>
    /// Inspector switches: each one runs the found or lost handler once on the next Update, then
    /// clears itself.
    /// </summary>
    public bool forceOn;
    public bool forceOff;

    public GameObject authCheck;

    void Start() {
        mTrackableBehaviour = GetComponent<TrackableBehaviour>();

        if (mTrackableBehaviour) {
            mTrackableBehaviour.RegisterTrackableEventHandler(this);
        }

        if (PlayerPrefs.GetInt("usingPlacemat") == 1)
            SetPlacematObjects();
        else
            SetStandardObjects();
    }

    public void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus) {
        if (newStatus == TrackableBehaviour.Status.TRACKED ||
            newStatus == TrackableBehaviour.Status.DETECTED ||
            newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED) {
            OnTrackingFound();
        }
        else {
            OnTrackingLost();
        }
    }

    void Update() {
        if (forceOn) {
            forceOn = false;
            OnTrackingFound();
        }

        if (forceOff) {
            forceOff = false;
            OnTrackingLost();
        }

        if (MainController.i) {
            // MainController is checked first; HandleWorldTracking is consulted only when no
            // MainController instance exists.
            if (MainController.i.knownTrackers.Count > 0 && !MainController.i.knownTrackers.Contains(this.gameObject) && usingPlacemat) {
                SetStandardObjects();
            }
        }
        else if (HandleWorldTracking.i && HandleWorldTracking.i.knownTrackers.Count > 0 && !HandleWorldTracking.i.knownTrackers.Contains(this.gameObject) && usingPlacemat) {
            SetStandardObjects();
        }
    }

    public void SetStandardObjects() {
        usingPlacemat = false;
        PlayerPrefs.SetInt("usingPlacemat", 0);
        foreach (GameObject go in standardObjects)
            go.SetActive(true);

        foreach (GameObject go in placematObjects)
            go.SetActive(false);
    }

    public void SetPlacematObjects() {
        usingPlacemat = true;
        PlayerPrefs.SetInt("usingPlacemat", 1);
        foreach (GameObject go in standardObjects)
            go.SetActive(false);

        foreach (GameObject go in placematObjects)
            go.SetActive(true);
    }

    private void OnTrackingFound() {
        SetPlacematObjects();

        bool isAuthed = (PlayerPrefs.GetInt("isAuthorizedDevice") != 0);

        if (!isAuthed && null != authCheck)
            authCheck.SetActive(true);
    }

    private void OnTrackingLost() {
    }
}
