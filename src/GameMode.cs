/*
 * Runs the body-systems quiz. NewQuestion shows a localized question for a random remaining
 * system. A tap raycasts from the game camera, or from the AR camera once HandleWorldTracking
 * knows a tracker, and SelectSystemCo judges the GameSystem it hits. A right answer tweens the
 * tapped piece onto the matching body system and removes that system; a wrong one pulses the next
 * of three red crosses. StartOver rebuilds the nine-system list and resets every view, and an
 * empty list makes NewQuestion show the win screen and music.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameMode : MonoBehaviour {
    /// <summary>
    /// StartOver hides every bodySystems entry; after a correct tap, the tween activates the one
    /// whose system matches. StartOver returns the bodyAnswers entries to their start pose.
    /// </summary>
    public GameSystem[] bodySystems;
    public GameSystem[] bodyAnswers;

    /// <summary>
    /// Both question labels get the same text, and the H and V crosses and progress bars are
    /// likewise kept identical.
    /// </summary>
    public UILabel questionLabelW;
    public UILabel questionLabelH;

    public GameObject loadingScreen;

    public GameObject correctWindow;
    public GameObject incorrectWindow;
    public GameObject gameOverWindow;
    public GameObject authWindow;

    public GameObject playingScreen;
    public GameObject winningScreen;

    public UILabel hintLabelIncorrect;
    public UILabel hintLabelCorrect;
    public UILabel hintLabelSystem;

    public GameObject[] fingerTutorials;

    public GameObject[] playAreas;
    public GameObject[] winAreas;

    /// <summary>
    /// Three crosses per set; the active ones count this game's wrong answers, and the third ends
    /// the game. Indices 0 to 2 are used directly, so each array needs three entries.
    /// </summary>
    public GameObject[] redX_H;
    public GameObject[] redX_V;

    public AudioSource SFX_buzzer;
    public AudioSource SFX_cheering;
    public AudioSource SFX_correct;
    public AudioSource SFX_woosh;

    AudioSource bgMusicSource;
    public AudioClip BGM_standard;
    public AudioClip BGM_winner;

    public UIProgressBar gameProgressBarH;
    public Transform gameProgressThumbH;
    public UIProgressBar gameProgressBarV;
    public Transform gameProgressThumbV;

    public Camera gameCamera;
    public Camera ARCamera;

    float lastTappedTime;
    int comboTaps;

    /// <summary>
    /// Systems still to be answered; a correct answer removes one, and an empty list is the win
    /// condition that NewQuestion checks.
    /// </summary>
    List<GameSystem.BodySystem> systemsRemaining;
    GameSystem.BodySystem currentSystemQuestion;

    /// <summary>
    /// True while SelectSystemCo runs, so further taps are ignored until it ends. StartOver clears
    /// it, which makes a running selection stop before it shows a window.
    /// </summary>
    bool isSelectingSystem;

    public void QuitToMainMenu() {
        StartCoroutine(Quitting());
    }

    IEnumerator Quitting() {
        loadingScreen.SetActive(true);

        // Waiting one frame lets the loading screen be drawn before the scene load begins.
        yield return null;

        Application.LoadLevelAsync("ExploreMode");
    }

    // Use this for initialization
    void Awake () {
        ARCamera = GameObject.Find("ARCamera").GetComponent<Camera>();
    }

    // Use this for initialization
    void Start () {
        // The music object may already exist from another scene; a new one with an AudioSource is
        // created only if none is found.
        GameObject bgm = GameObject.Find("_BackgroundMusic");
        if (bgm == null) {
            bgm = new GameObject("_BackgroundMusic");
            bgm.AddComponent<AudioSource>();
        }
        bgMusicSource = bgm.GetComponent<AudioSource>();
        bgMusicSource.loop = true;
        bgMusicSource.spatialBlend = 0;

        // Volume is 0.1 times the ToggleBackgroundMusic pref, which defaults to 1: a pref of 1
        // gives 0.1, and a pref of 0 silences the music.
        bgMusicSource.volume = 0.1f * PlayerPrefs.GetInt("ToggleBackgroundMusic", 1);

        loadingScreen.SetActive(false);

        StartOver();
    }
	
	// Update is called once per frame
	void Update () {
        //Handle mouse clicks and taps...
        if (Input.GetMouseButtonDown(0)) {

            //check auth menu
            if (null == authWindow || !authWindow.activeSelf) {

                // Picking only happens while no loading, result, game-over or winning overlay is
                // showing.
                if (!loadingScreen.activeSelf && !gameOverWindow.activeSelf
                && !incorrectWindow.activeSelf && !correctWindow.activeSelf && !winningScreen.activeSelf) {

                    Camera pickingCam = gameCamera;

                    // Once any tracker is known, the scene is seen through the AR camera, so the
                    // ray must come from that camera.
                    if (HandleWorldTracking.i.knownTrackers.Count != 0)
                        pickingCam = ARCamera;

                    RaycastHit hit;
                    if (Physics.Raycast(pickingCam.ScreenPointToRay(Input.mousePosition), out hit)) {

                        GameSystem gs = hit.collider.GetComponent<GameSystem>();                        

                        if (gs != null) {

                            SelectSystem(gs);

                            foreach (GameObject go in fingerTutorials)
                                go.SetActive(false);
                        }
                    }
                }
            }
        }

        if (Input.GetKeyDown(KeyCode.RightArrow) && systemsRemaining.Count > 0) {
            // The right arrow skips the oldest remaining system.
            systemsRemaining.RemoveAt(0);
            NewQuestion();
        }

        if (Input.GetMouseButtonDown(0)) {
            Vector3 pos = Input.mousePosition;
            // Hidden finish: taps in the bottom-right corner (right 20% of the width, bottom 20%
            // of the height) that come less than 0.5 s apart count up. lastTappedTime is updated
            // on every click. A slow corner tap resets the count to 1, and the sixth quick one
            // (count 6 > 5) clears the list, so NewQuestion shows the win.
            if (pos.x / Screen.width > 0.8f && pos.y / Screen.height < 0.2f) {
                if (Time.realtimeSinceStartup - lastTappedTime < 0.5f) {
                    comboTaps++;

                    if (comboTaps > 5) {
                        systemsRemaining.Clear();

                        NewQuestion();
                    }
                }
                else {
                    comboTaps = 1;
                }
            }
            lastTappedTime = Time.realtimeSinceStartup;
        }

        // The game camera is off whenever trackers are known, which matches the picking camera
        // chosen above.
        gameCamera.enabled = (HandleWorldTracking.i.knownTrackers.Count == 0);

        if (gameCamera != null) {
            // Camera height depends on the aspect ratio: 1080x2340 is tall (2340 ≥ 2160),
            // 1920x1080 is wide, and 1080x1920 is portrait (1920 < 2160).
            if (Screen.height >= Screen.width * 2) {
                //taller, tall mode
                gameCamera.transform.position = new Vector3(45, 11.15f, -0.75f);
            }
            else if (Screen.width > Screen.height)
            {
                //landscape, wide mode
                gameCamera.transform.position = new Vector3(45, 9.9f, -1.1f);
            }
            else {
                //portrait mode
                gameCamera.transform.position = new Vector3(45, 10.22f, -0.75f);
            }
        }
    }

    void OnDestroy() {
        // Skipped outside play mode; otherwise the shared music source is put back on the standard
        // track at the pref volume.
        if (!Application.isPlaying)
            return;

        bgMusicSource.clip = BGM_standard;

        bgMusicSource.volume = 0.1f * PlayerPrefs.GetInt("ToggleBackgroundMusic", 1);

        bgMusicSource.Play();
    }

    public void StartOver() {
        // Music restarts only when the loaded clip differs, as after a win or on a new source, so
        // replaying over the standard track doesn't cut it off.
        if (bgMusicSource.clip != BGM_standard) {

            bgMusicSource.clip = BGM_standard;

            bgMusicSource.volume = 0.1f * PlayerPrefs.GetInt("ToggleBackgroundMusic", 1);

            bgMusicSource.Play();
        }

        // All nine answerable systems; None and Everything are never asked. List order matters
        // only for the right-arrow skip, which drops the first entry.
        systemsRemaining = new List<GameSystem.BodySystem>();
        systemsRemaining.Add(GameSystem.BodySystem.Nervous);
        systemsRemaining.Add(GameSystem.BodySystem.Muscular);
        systemsRemaining.Add(GameSystem.BodySystem.Digestive);
        systemsRemaining.Add(GameSystem.BodySystem.Lymphatic);
        systemsRemaining.Add(GameSystem.BodySystem.Integumentary);
        systemsRemaining.Add(GameSystem.BodySystem.Respiratory);
        systemsRemaining.Add(GameSystem.BodySystem.CardioVascular);
        systemsRemaining.Add(GameSystem.BodySystem.Skeletal);
        systemsRemaining.Add(GameSystem.BodySystem.URE);

        isSelectingSystem = false;
        
        foreach (GameSystem gs in bodySystems) {
            gs.gameObject.SetActive(false);
        }

        foreach (GameSystem gs in bodyAnswers) {
            gs.Reset();
        }

        foreach (GameObject go in playAreas)
            go.SetActive(true);

        foreach (GameObject go in winAreas)
            go.SetActive(false);

        foreach (GameObject go in fingerTutorials)
            go.SetActive(true);

        redX_H[0].SetActive(false);
        redX_H[1].SetActive(false);
        redX_H[2].SetActive(false);
        redX_V[0].SetActive(false);
        redX_V[1].SetActive(false);
        redX_V[2].SetActive(false);
        
        correctWindow.SetActive(false);
        incorrectWindow.SetActive(false);
        gameOverWindow.SetActive(false);

        playingScreen.SetActive(true);
        winningScreen.SetActive(false);

        // Must come last: it reads the rebuilt list and, with nine systems left, snaps the
        // progress bar to its start.
        NewQuestion();
    }

    /// <summary>
    /// With nine systems left, the bar snaps to 0.1 and the thumb to its origin. Otherwise both
    /// advance over 0.5 s, by 0.1 in total for the bar and 80 units for the thumb.
    /// </summary>
    IEnumerator TweenProgressBar() {
        if (systemsRemaining.Count == 9) {
            gameProgressBarH.value = 0.1f;
            gameProgressThumbH.localPosition = Vector3.zero;

            gameProgressBarV.value = gameProgressBarH.value;
            gameProgressThumbV.localPosition = gameProgressThumbH.localPosition;

            yield break;
        }

        float tweenTime = 0.5f;
        float time = 0;
        while (time < tweenTime) {
            float dt = Time.deltaTime;
            // The last step is clipped so the fractions sum to exactly 1; with 0.2 s frames the
            // steps are 0.2, 0.2 and 0.1 s, giving fractions of 0.4, 0.4 and 0.2.
            if (time + Time.deltaTime > tweenTime) {
                dt = tweenTime - time;
            }
            dt /= tweenTime;
            time += Time.deltaTime;

            gameProgressBarH.value += dt * 0.1f;
            gameProgressThumbH.localPosition += Vector3.right * 80 * dt;

            gameProgressBarV.value = gameProgressBarH.value;
            gameProgressThumbV.localPosition = gameProgressThumbH.localPosition;

            yield return null;
        }
    }

    public void NewQuestion() {

        // Started before the win check, so the final call also advances the bar; one call per
        // removed system takes it from 0.1 to 1.0 over nine systems.
        StartCoroutine(TweenProgressBar());

        if (systemsRemaining.Count == 0) {
            questionLabelW.text = questionLabelH.text = LanguageAssets.GetText("game_win");

            foreach (GameObject go in playAreas)
                go.SetActive(false);

            foreach (GameObject go in winAreas)
                go.SetActive(true);

            bgMusicSource.clip = BGM_winner;
            bgMusicSource.volume = 0.2f * PlayerPrefs.GetInt("ToggleBackgroundMusic", 1);
            bgMusicSource.Play();

            SFX_cheering.Play();

            winningScreen.SetActive(true);
            playingScreen.SetActive(false);

            //WIN CONDITIONS!!!
            return;
        }

        // A system stays eligible until it is answered correctly.
        currentSystemQuestion = systemsRemaining[Random.Range(0, systemsRemaining.Count)];

        // Random.Range with ints excludes the upper bound, giving _Q1 to _Q3; Skeletal with 2
        // makes the keys Skeletal_Q2 and Skeletal_H.
        var questionAddend = "_Q" + Random.Range(1, 4);
        var hintAddend = "_H";

        string questionText = questionAddend;

        switch (currentSystemQuestion) {
            case GameSystem.BodySystem.Nervous:
                questionText = "Nervous" + questionAddend;
                hintAddend = "Nervous" + hintAddend;
                break;
            case GameSystem.BodySystem.Muscular:
                questionText = "Muscular" + questionAddend;
                hintAddend = "Muscular" + hintAddend;
                break;
            case GameSystem.BodySystem.Digestive:
                questionText = "Digestive" + questionAddend;
                hintAddend = "Digestive" + hintAddend;
                break;
            case GameSystem.BodySystem.Lymphatic:
                questionText = "Lymphatic" + questionAddend;
                hintAddend = "Lymphatic" + hintAddend;
                break;
            case GameSystem.BodySystem.Integumentary:
			    questionText = "Integumentary" + questionAddend;
			    hintAddend = "Integumentary" + hintAddend;
                break;
            case GameSystem.BodySystem.Respiratory:
                questionText = "Respiratory" + questionAddend;
                hintAddend = "Respiratory" + hintAddend;
                break;
            case GameSystem.BodySystem.CardioVascular:
                questionText = "Cardiovascular" + questionAddend;
			    hintAddend = "Cardiovascular" + hintAddend;
                break;
            case GameSystem.BodySystem.Skeletal:
                questionText = "Skeletal" + questionAddend;
                hintAddend = "Skeletal" + hintAddend;
                break;
            case GameSystem.BodySystem.URE:
                questionText = "URE" + questionAddend;
			    hintAddend = "URE" + hintAddend;
                break;
        }

        Debug.Log("question: " + questionText);

        questionLabelW.text = questionLabelH.text = LanguageAssets.GetText(questionText);

        hintLabelIncorrect.text = hintLabelCorrect.text = LanguageAssets.GetText(hintAddend);

        hintLabelSystem.text = GameSystem.GetSystemName(currentSystemQuestion);
    }
    

    void SelectSystem(GameSystem systemTapped) {
        StartCoroutine(SelectSystemCo(systemTapped));
    }

    IEnumerator SelectSystemCo(GameSystem systemTapped) {
        if (isSelectingSystem)
            yield break;

        isSelectingSystem = true;

        if (systemTapped.system == currentSystemQuestion) {
            SFX_woosh.Play();

            Coroutine tweeningSystem = null;

            // The tween runs on the tapped piece, so it stops if that object is disabled; it
            // activates the matching body system once the piece has shrunk away. With several
            // matches, only the last tween is awaited.
            foreach (GameSystem gs in bodySystems) {
                if (gs.system == systemTapped.system) {
                    tweeningSystem = systemTapped.StartCoroutine(systemTapped.TweenToTarget(gs.gameObject));
                }
            }

            if (tweeningSystem != null) {
                yield return tweeningSystem;

                // If StartOver runs during the wait, it clears the flag, and the old selection
                // then ends without showing a window or removing a system.
                if (!isSelectingSystem)
                    yield break;
            }

            SFX_correct.Play();
            correctWindow.SetActive(true);
            systemsRemaining.Remove(currentSystemQuestion);
        }
        else {
            SFX_buzzer.Play();

            // The first inactive cross pair marks this miss; both crosses pulse together, and the
            // wait follows the V one.
            if (!redX_H[0].activeSelf) {
                StartCoroutine(PulseRedX(redX_H[0]));
                yield return StartCoroutine(PulseRedX(redX_V[0]));

                if (!isSelectingSystem)
                    yield break;

                incorrectWindow.SetActive(true);
            }
            else if (!redX_H[1].activeSelf) {
                StartCoroutine(PulseRedX(redX_H[1]));
                yield return StartCoroutine(PulseRedX(redX_V[1]));

                if (!isSelectingSystem)
                    yield break;


                incorrectWindow.SetActive(true);

            }
            else if (!redX_H[2].activeSelf) {
                StartCoroutine(PulseRedX(redX_H[2]));
                yield return StartCoroutine(PulseRedX(redX_V[2]));

                if (!isSelectingSystem)
                    yield break;


                // The third miss shows the game-over window on top of the incorrect one.
                incorrectWindow.SetActive(true);
                gameOverWindow.SetActive(true);
            }
        }

        isSelectingSystem = false;
    }

    IEnumerator PulseRedX(GameObject redX) {
        redX.SetActive(true);

        float t = 0;
        float tt = 0.5f;
        while (t < tt) {
            t += Time.deltaTime;
            
            float r = t / tt;
            // The cross swells and returns: 1 + (0.25 − (r−0.5)²)·0.6 is 1 at r=0 and r=1 and 1.15
            // at r=0.5. The cross stays active afterwards, which is how misses are counted.
            redX.transform.localScale = Vector3.one * (1 + (-Mathf.Pow(r - 0.5f, 2) + 0.25f) * 4 * 0.15f);
            
            yield return null;
            
        }
    }
}
