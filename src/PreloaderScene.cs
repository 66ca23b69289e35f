/*
 * Preloads before the main scene: downloads remote texts, waits until RestoreDatasets reports
 * done, then loads mainSceneName asynchronously and mirrors the load progress on the loading bar.
 */
using System.Collections;
using UnityEngine;

[ExecuteInEditMode]
public class PreloaderScene : MonoBehaviour {
    public string mainSceneName;
    public UISlider loadingBar;

    RestoreDatasets restore;

    AsyncOperation loadingOp;

	// Use this for initialization
	void Start () {
        // With ExecuteInEditMode, Start also runs in the editor, so loading is limited to play
        // mode; OnGUI shows the screen size in both.
        if (Application.isPlaying)
            StartCoroutine(LoadScene());
	}

    void OnGUI() {
        GUILayout.Label(Screen.width + " : " + Screen.height);
    }

    IEnumerator LoadScene() {
        yield return StartCoroutine(LanguageAssets.DownloadRemoteTextsCo());
        while (!RestoreDatasets.isDone)
            yield return null;

        yield return null;

        loadingOp = Application.LoadLevelAsync(mainSceneName);

        while (!loadingOp.isDone) {
            loadingBar.sliderValue = loadingOp.progress;

            yield return null;
        }
    }
}
