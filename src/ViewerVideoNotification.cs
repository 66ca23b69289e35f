/*
 * Shows its child widgets and collider only while certain entries of SystemMetaData.i.allLabels
 * are active, and picks a video path from those entries. A click unlocks that video through
 * VideoViewerController and starts CopyPlayVideo on MainController. If the streaming assets path
 * contains ":/", CopyVideo first copies the file to persistent storage and repoints videoToPlay
 * there.
 */
using System.Collections;
using UnityEngine;

public class ViewerVideoNotification : MonoBehaviour
{
    private string videoToPlay = string.Empty;
    private UIWidget[] mWidgets;

    void Awake()
    {
        mWidgets = GetComponentsInChildren<UIWidget>();
    }
    void LateUpdate()
    {
        // The path is rebuilt from empty each frame and the checks run in order, so when several
        // entries are active the last match wins; e.g. entries 1 and 30 both active give Heart.
        videoToPlay = string.Empty;
        if (SystemMetaData.i.allLabels[1].activeSelf)
            videoToPlay = "Videos/Brain.m4v";
        if (SystemMetaData.i.allLabels[5].activeSelf)
            videoToPlay = "Videos/Brain.m4v";
        if (SystemMetaData.i.allLabels[16].activeSelf)
            videoToPlay = "Videos/Lungs.m4v";
        if (SystemMetaData.i.allLabels[29].activeSelf)
            videoToPlay = "Videos/BloodVessels.m4v";
        if (SystemMetaData.i.allLabels[33].activeSelf)
            videoToPlay = "Videos/BloodVessels.m4v";
        if (SystemMetaData.i.allLabels[30].activeSelf)
            videoToPlay = "Videos/Heart.m4v";
        if (SystemMetaData.i.allLabels[34].activeSelf)
            videoToPlay = "Videos/Heart.m4v";
        if (SystemMetaData.i.allLabels[22].activeSelf)
            videoToPlay = "Videos/Muscles.m4v";
        if (SystemMetaData.i.allLabels[26].activeSelf)
            videoToPlay = "Videos/Muscles.m4v";
        if (SystemMetaData.i.allLabels[39].activeSelf)
            videoToPlay = "Videos/Skeletal.m4v";
        if (SystemMetaData.i.allLabels[43].activeSelf)
            videoToPlay = "Videos/Skeletal.m4v";

        // The widgets, and the collider if there is one, are on only while a path was chosen.
        foreach (UIWidget w in mWidgets)
            w.enabled = videoToPlay != string.Empty;

        if (GetComponent<Collider>())
            GetComponent<Collider>().enabled = videoToPlay != string.Empty;

    }
    void OnClick()
    {
        if (videoToPlay != string.Empty)
        {
            VideoViewerController.i.VideoUnlock(videoToPlay);
            // The coroutine runs on MainController, so its lifetime follows that object rather
            // than this one.
            MainController.i.StartCoroutine(CopyPlayVideo());
        }
    }

    IEnumerator CopyPlayVideo()
    {
        // Kept here, as LateUpdate resets videoToPlay every frame.
        string video = videoToPlay;
		// The file is copied first only when the streaming path contains ":/", and the loading
		// prompt stays shown until CopyVideo finishes.
		if (Application.streamingAssetsPath.Contains(":/"))
		{
			MainController.i.loadingPrompt.SetActive(true);
			Coroutine copy = StartCoroutine(CopyVideo());
			// CopyVideo switches videoToPlay to the persistent path before its first yield.
			video = videoToPlay;
			yield return copy;
			MainController.i.loadingPrompt.SetActive(false);
		}
			
        Debug.Log("BEFORE HANDHELD.PLAY");
        // Landscape is forced one frame before the play call, and auto-rotation is restored one
        // frame after that call returns.
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        yield return null;
        Handheld.PlayFullScreenMovie(video);
        yield return null;
        Screen.orientation = ScreenOrientation.AutoRotation;
        Debug.Log("AFTER HANDHELD.PLAY");
    }

    IEnumerator CopyVideo()
    {
        string oldPath = videoToPlay;
        // E.g. "Videos/Heart.m4v" becomes persistentDataPath/Videos/Heart.m4v; if a copy already
        // exists there, it is reused without reading the source.
        string newPath = System.IO.Path.Combine(Application.persistentDataPath, oldPath);
        videoToPlay = newPath;
        if (System.IO.File.Exists(newPath))
        {
            Debug.Log("already exists, dont' have to recopy");
            yield break;
        }

        // Every chosen path starts with "Videos/", so this folder must exist before WriteAllBytes
        // runs.
        if (!System.IO.Directory.Exists(Application.persistentDataPath + "/Videos/"))
            System.IO.Directory.CreateDirectory(Application.persistentDataPath + "/Videos/");

        string sourcePath = System.IO.Path.Combine(Application.streamingAssetsPath, oldPath);
        WWW www = new WWW(sourcePath);

        float startTime = Time.realtimeSinceStartup;
        while (!www.isDone)
        {
            // Gives up after 2 seconds of real time; then nothing is written.
            if (Time.realtimeSinceStartup - startTime > 2)
            {
                Debug.Log("fail");
                break;
            }
            yield return null;
        }

        // Bytes are written only when the download finished without error, and the request is
        // disposed either way.
        if (www.isDone && string.IsNullOrEmpty(www.error))
            System.IO.File.WriteAllBytes(newPath, www.bytes);
        www.Dispose();
    }
}
