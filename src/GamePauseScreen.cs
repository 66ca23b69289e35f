using UnityEngine;

public class GamePauseScreen : MonoBehaviour {
    public ChartTrackableEventHandler[] trackers;
    public GameObject pauseScreenToggle;

    void LateUpdate () {
        bool anyTracking = false;

        // The pause screen is hidden while any tracker is tracking.
        foreach (var tracker in trackers)
            anyTracking = (anyTracking || tracker.isTracking);

        pauseScreenToggle.SetActive(!anyTracking);
    }
}
