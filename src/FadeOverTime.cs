/*
 * Fades the UIPanel on this object: each enable makes it fully opaque, it holds for delay seconds,
 * then its alpha falls linearly toward zero over fadeTime seconds.
 */
using UnityEngine;

public class FadeOverTime : MonoBehaviour {
    public float delay = 2;
    public float fadeTime = 1;

    UIPanel mPanel;

    float progress;

    // Use this for initialization
    void Awake () {
        mPanel = GetComponent<UIPanel>();
    }

    private void OnEnable() {
        progress = 0;
        mPanel.alpha = 1;
    }

    // Update is called once per frame
    void Update () {
        if (mPanel.alpha > 0) {
            progress += Time.deltaTime;

            if (progress > delay) {
                mPanel.alpha = 1.0f - ((progress - delay) / fadeTime);
            }
        }
    }
}
