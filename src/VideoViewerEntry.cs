/*
 * Drives one entry in a video list. When enabled, it hides the unlock prompt, asks
 * VideoViewerController whether the named video is unlocked, shows a lock sprite if not, and
 * builds a path under Videos. A click on an unlocked entry plays the movie full screen; a click on
 * a locked one shows the prompt. When the streaming assets path contains ':/', the file is first
 * copied to persistent storage, and the path is switched to that copy.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class VideoViewerEntry : MonoBehaviour {
	public string videoName;
	private string videoPath;
	public GameObject findVideosToUnlock;
	GameObject lockSprite;
	bool isUnlocked;

	void OnClick() {
		if (isUnlocked) {
			// Running on MainController means the coroutine doesn't stop if this entry is
			// deactivated.
			MainController.i.StartCoroutine(PlayVideo());
		}
		else {
			findVideosToUnlock.SetActive(true);
		}
	}

	void OnEnable() {

		if (findVideosToUnlock.activeSelf) {
			findVideosToUnlock.SetActive(false);
		}
		
		isUnlocked = VideoViewerController.i.VideoCanBePlayed(videoName);
		
		lockSprite.SetActive(false == isUnlocked);

		videoPath = "Videos/" + videoName + ".m4v";
	}

	void Awake() {
		lockSprite = transform.Find("Lock").gameObject;
	}

	IEnumerator PlayVideo() {
		
		if (Application.streamingAssetsPath.Contains(":/")) {
			MainController.i.loadingPrompt.SetActive(true);

			yield return MainController.i.StartCoroutine(CopyVideo());

			MainController.i.loadingPrompt.SetActive(false);
		}

		Debug.Log("BEFORE HANDHELD.PLAY");

		//Note: On Desktop, changing the screen to landscape before doing this will make the video come up in the correct orientation :/
		Screen.orientation = ScreenOrientation.Landscape;
		// One frame passes so the orientation change applies before the movie starts.
		yield return null;
		Handheld.PlayFullScreenMovie(videoPath);
		yield return null;

		Screen.orientation = ScreenOrientation.AutoRotation;
		Debug.Log("AFTER HANDHELD.PLAY");
	}

	IEnumerator CopyVideo() {
		string oldPath = videoPath;

		// videoPath is switched to the persistent copy before the existence check, so the player
		// opens the copy.
		string newPath = System.IO.Path.Combine(Application.persistentDataPath, oldPath);		
		videoPath = newPath;

		if (System.IO.File.Exists(newPath)) {
			Debug.Log("already exists, dont' have to recopy");
			yield break;
		}

		if (!System.IO.Directory.Exists(Application.persistentDataPath + "/Videos/")) {
			System.IO.Directory.CreateDirectory(Application.persistentDataPath + "/Videos/");
		}

		string sourcePath = System.IO.Path.Combine(Application.streamingAssetsPath, oldPath);

		WWW www = new WWW(sourcePath);

		float startTime = Time.realtimeSinceStartup;
		while (false == www.isDone) {

			// After 2 seconds of real time the wait gives up, and nothing is written.
			if ((Time.realtimeSinceStartup - startTime) > 2.0f) {
				Debug.Log("fail");
				break;
			}

			yield return null;
		}

		// The file is written only when the download finished without an error.
		if (www.isDone && string.IsNullOrEmpty(www.error))
			System.IO.File.WriteAllBytes(newPath, www.bytes);
		www.Dispose();
	}
}
