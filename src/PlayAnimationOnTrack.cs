/*
 * Plays the object's Animation once, in the first LateUpdate where the tracker is tracking, the
 * animation is idle and delayWhileActive is absent or inactive, then disables itself.
 */
using UnityEngine;

public class PlayAnimationOnTrack : MonoBehaviour {
    public ChartTrackableEventHandler tracker;

    public GameObject delayWhileActive;

    private void OnDisable() {
        GetComponent<Animation>().enabled = true;
    }

    // Update is called once per frame
    void LateUpdate () {
	    if (GetComponent<Animation>().enabled && !GetComponent<Animation>().isPlaying && tracker.isTracking) {
            if (!delayWhileActive || !delayWhileActive.activeSelf) {
                GetComponent<Animation>().Play();
                enabled = false;
            }
        }
	}
}
