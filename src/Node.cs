/*
 * Drives one labeled node in the interface. On enable it finds its child label and background and
 * title-cases the label text. A click, after a one-frame wait, either plays the node's video or
 * selects the node through MainController and tints it cyan. Update turns it white again once the
 * controller's active node is something else. Where the streaming assets path is a URL, the video
 * is first copied into persistent storage.
 */
using UnityEngine;
using System;
using System.Collections;

using System.Text.RegularExpressions;

using System.IO;

[Serializable]
public class NodeData
{
	public string mName;
	public string funFact;
	public string videoPath;
	public string pronounce;
}

public class Node : MonoBehaviour
{
	public NodeData mNodeData;
	UILabel myLabel;
	UISprite myBackground;
	bool backgroundIsLit = false;

	public bool ignoreDirectClicks = false;

	// Use this for initialization
	void OnEnable ()
	{
		if (myLabel == null)
		{
			// Checks every direct child, so the last one with a UILabel wins.
			foreach (Transform j in transform)
			{
				if (j.gameObject.GetComponent<UILabel> () != null)
				{
					myLabel = j.gameObject.GetComponent<UILabel> ();
				}
			}
		}

		if (myLabel)
		{
			// For example, "bones OF the arm" becomes "Bones OF The Arm" here and then "Bones of
			// The Arm" below.
			string s = Regex.Replace(myLabel.text, @"\b(\w)", m => m.Value.ToUpper());
			s = Regex.Replace(s, @"\s(of|in|by|and)\s", m => m.Value.ToLower(), RegexOptions.IgnoreCase);
			myLabel.text = s;
		}

		if (myBackground == null)
		{
			foreach (Transform j in transform)
			{
				if (j.gameObject.GetComponent<UISprite> () != null)
				{
					myBackground = j.gameObject.GetComponent<UISprite> ();
				}
			}
		}
	}

	public void OnClick()
	{
		if (ignoreDirectClicks)
		{
			return;
		}

		StartCoroutine (WaitFrameOnClick ());
	}

	// Update is called once per frame
	void Update ()
	{
		if (backgroundIsLit && MainController.i.activeNodeData != this)
		{
			Debug.LogWarning ("Change back to white" + gameObject.name);
			if (myBackground != null)
			{
				myBackground.color = Color.white;
			}
			backgroundIsLit = false;
		}
	}

    IEnumerator WaitFrameOnClick()
    {
		yield return null;

		if (mNodeData.videoPath != string.Empty)
		{
			VideoViewerController.i.VideoUnlock (mNodeData.videoPath);

			// Paths containing ":/" are URLs, as inside an Android package, so the file is copied
			// out before playback.
			if (Application.streamingAssetsPath.Contains (":/"))
			{
				MainController.i.loadingPrompt.SetActive (true);
				yield return StartCoroutine (CopyVideo ());
				MainController.i.loadingPrompt.SetActive (false);
			}

		    Debug.Log ("BEFORE HANDHELD.PLAY");
		    // Landscape is forced for playback, with a frame for the rotation to take effect, and
		    // auto rotation is restored afterwards.
		    Screen.orientation = ScreenOrientation.LandscapeLeft;
		    yield return null;

		    Handheld.PlayFullScreenMovie(mNodeData.videoPath);
		    yield return null;
			Screen.orientation = ScreenOrientation.AutoRotation;
		    Debug.Log ("AFTER HANDHELD.PLAY");
		}
		else
		{
			MainController.i.SelectNode(this);

			backgroundIsLit = true;
			if (myBackground != null)
			{
				myBackground.color = Color.cyan;
			}
		}
    }

    IEnumerator CopyVideo()
    {
    	string oldPath = mNodeData.videoPath;
    	string newPath = Path.Combine (Application.persistentDataPath, oldPath);
    	// The stored path is switched first; on a later click Path.Combine returns this rooted
    	// path unchanged, so the File.Exists check skips the copy.
    	mNodeData.videoPath = newPath;

		if (File.Exists (newPath))
		{
			Debug.Log ("already exists, dont' have to recopy");
			yield break;
		}

		if (!Directory.Exists (Application.persistentDataPath+"/Videos/"))
		{
			Directory.CreateDirectory (Application.persistentDataPath+"/Videos/");
		}

		string sourcePath = Path.Combine (Application.streamingAssetsPath, oldPath);
		WWW www = new WWW (sourcePath);

		float startTime = Time.realtimeSinceStartup;
		// Stops waiting after two seconds of real time; the file is then written only if the
		// download finished without error.
		while (!www.isDone)
		{
			//Just give up
			if (Time.realtimeSinceStartup - startTime > 2)
			{
				Debug.Log ("fail");
				break;
			}
			yield return null;
		}
		if (www.isDone && string.IsNullOrEmpty (www.error))
			File.WriteAllBytes (newPath, www.bytes);
		www.Dispose ();
    }
}
