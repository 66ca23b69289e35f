using UnityEngine;

public class GamePauseScreen : MonoBehaviour {
    public ChartTrackableEventHandler[] trackers;
    public GameObject pauseScreenToggle;

    void LateUpdate () {
        bool isPaused = false;

        // isPaused ends up true if any tracker is tracking, and then the pause screen is hidden.
        foreach (var tracker in trackers)
            isPaused = (isPaused || tracker.isTracking);

        pauseScreenToggle.SetActive(!isPaused);
    }
}
