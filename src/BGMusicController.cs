using UnityEngine;

public class BGMusicController : MonoBehaviour {
    new AudioSource audio;
    float originalVolume;

    // Use this for initialization
    void Start () {
        audio = GetComponent<AudioSource>();

        originalVolume = audio.volume;
    }
	
	// Update is called once per frame
	void LateUpdate () {
        // The pref is polled every frame, so a toggle takes effect on the next LateUpdate without
        // any callback.
        bool isMute = (PlayerPrefs.GetInt("isMusicMute") != 0);

        // The volume from Start is restored when unmuted, so it must not be overwritten while
        // muted.
        audio.volume = isMute ? 0 : originalVolume;
    }
}
