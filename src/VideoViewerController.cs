using UnityEngine;
using System.Collections.Generic;

public class VideoViewerController : MonoBehaviour {

    //Dictionary that allows me to check if a video is unlocked by accessing it via the key, which is the video name.
    Dictionary<string, bool> VideoHasBeenPlayed = new Dictionary<string, bool>();
    string[] videoNames = new string[] { "BloodVessels", "Brain", "Heart", "Lungs", "Muscles", "Skeletal" };
    public static VideoViewerController i;

    private void Awake() {

        i = this;
    }

    private void Start() {

        //This loop fills the dictionary with the saved unlock state of every video.
        for (int i = 0; i < videoNames.Length; i++) {

            string videoName = videoNames[i];

            // A saved value of 1 means unlocked; a missing key reads as 0, so the video starts
            // locked.
            bool unlocked = (PlayerPrefs.GetInt("VideoPlayed_" + videoName, 0) == 1);

            VideoHasBeenPlayed.Add(videoName, unlocked);
        }
    }

    public bool VideoCanBePlayed(string _videoName) {

        // This throws for a name that is not one of the six videoNames keys, and also if it is
        // called before Start has filled the dictionary.
        return VideoHasBeenPlayed[_videoName];
    }

    public void VideoUnlock(string _videoName) {

        // This strips the prefix and extension to turn "Videos/Heart.m4v" into "Heart", which
        // matches the dictionary and prefs keys.
        _videoName = _videoName.Replace("Videos/", string.Empty);

        _videoName = _videoName.Replace(".m4v", string.Empty);

        VideoHasBeenPlayed[_videoName] = true;

        PlayerPrefs.SetInt("VideoPlayed_" + _videoName, 1);

        // Saving at once keeps the unlock even if the app is killed.
        PlayerPrefs.Save();
    }
}
