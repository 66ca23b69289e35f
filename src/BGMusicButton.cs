/*
 * Shows one of two objects to match the saved music-mute flag and flips that flag on Toggle; the
 * flag is a PlayerPrefs int, where any nonzero value means muted.
 */
using UnityEngine;

public class BGMusicButton : MonoBehaviour {

    public GameObject onState;
    public GameObject offState;

    private void OnEnable() {

        bool isMute = (PlayerPrefs.GetInt("isMusicMute") != 0);

        onState.SetActive(!isMute);
        offState.SetActive(isMute);
    }

    public void Toggle() {

        bool isMute = (PlayerPrefs.GetInt("isMusicMute") != 0);

        isMute = !isMute;

        PlayerPrefs.SetInt("isMusicMute", isMute ? 1 : 0);

        onState.SetActive(!isMute);
        offState.SetActive(isMute);
    }
}
