/*
 * Runs an anatomy chart app across four modes from one scene-wide singleton: main menu, AR
 * exploration over tracked images, a digital mode with its own camera, and a node viewer. Touch
 * gestures arrive as FingerGestures events. They are filtered against UI hits and the placemat
 * HUD, then routed by cMode to rotate, zoom, or pick a system or node. One shared transform,
 * systemDataTransform, is reparented between the AR, digital and viewer pivots as the mode
 * changes, and after each move SystemMetaData.i is given the current body zoom and system. Tracker
 * found and lost events fill knownTrackers or queuedTrackers, and CheckPaused derives the pause
 * screen, HUDs and unlock state from them. Chart opening and closing run as coroutines that hold
 * swappingObjects true, which blocks system taps and sex changes until the animation ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MainController : MonoBehaviour
{
    /// <summary>
    /// Singleton reference assigned in Awake, so other components can reach it as MainController.i
    /// from their Start onward.
    /// </summary>
    public static MainController i;

    /// <summary>
    /// Current mode; Update, the three gesture handlers and CheckPaused all branch on it.
    /// </summary>
    public AppMode cMode;
    /// <summary>
    /// Set by StartExplore and StartDigital. CloseViewer reads it to return to the mode the viewer
    /// was opened from, because SetViewerData has already overwritten cMode with Viewer.
    /// </summary>
    bool lastModeWasAR = false;
    /// <summary>
    /// Region passed to SystemMetaData.ZoomToBody. It is forced back to Body whenever the system
    /// index is 2, 3, 6, 8 or 9 (Respiratory, URE, Integumentary, Digestive, Everything).
    /// </summary>
    public BodyZoom cBodyZoom;

    [Header("UI HUDs")]
    public GameObject pauseScreen;
    public GameObject digitalPauseOverride;
    public GameObject mainMenu;
    public ViewerManager theViewer;

    public GameObject loadingPrompt;
    public GameObject unlockedDigitalModePrompt;

    public GameObject[] backgroundToggle;

    public GameObject interactablesH;
    public GameObject interactablesV;

    [Header("Cameras")]
    public Camera ARCamera;
    public Camera VRCamera;
    public GameObject VRGyroController;

    [Header("Interaction Colliders")]
    public GameObject[] chartInteractionColliders;
    public GameObject[] chartInteractionFadeButtons;
    public GameObject openChartCollider;
    public GameObject[] chartColliders;

    [Header("Sex Selectors")]
    public string[] maleFemaleObjects;

    [Header("Organ Systems")]
    public Node[] systemNodes;
    /// <summary>
    /// Skeletal is system index 7, which matches interactableIndex's starting value of 7.
    /// </summary>
    public SystemChoice cSystem = SystemChoice.Skeletal;

    [Header("Organ System Transition")]
    public Transform interactableStartPos;
    public Transform interactableEndPos;
    public GameObject digitalChartLeftHinge;
    public GameObject digitalChartRightHinge;
    public GameObject mistParticles;
    public GameObject openChartLabel;

    [Header("Placemat")]
    public GameObject standardARObjects;
    public GameObject placematARObjects;

    [HideInInspector]
    public bool chartIsClosed = true;
    [HideInInspector]
    public bool maleSelected = true;
    [HideInInspector]
    public bool lastSelectedMale = true;

    [Header("Objects")]
    public Transform augmentedObjectPivot;
    public Transform digitalObjectPivot;
    bool firstTimeAR = true;

    int lastInteractableIndex = 0;
    /// <summary>
    /// Raw index of the chart collider last tapped, from 0 to 12 from taps or from 0 to 9 from
    /// SetSystemChoice. SetGreenButton uses it to choose which fade button to show.
    /// </summary>
    int greenButtonOverflow = 0;
    /// <summary>
    /// System index from 0 to 9 after remapping. SwapObjects is called with it when the sex changes
    /// or digital mode starts.
    /// </summary>
    int interactableIndex = 7;
    bool isBackgroundOn = true;

    [Header("AR Finger")]
    public GameObject ARFinger;
    public Renderer[] fingerRenderers;

    [Header("Viewer")]
    public Transform viewerPivot;
    public Transform viewerPanner;
    public Transform viewerScaler;
    public UILabel viewerTitleLabel;
    public UILabel viewerContentLabel;
    [HideInInspector]
    public Node activeNodeData;

    [Header("User Interface")]
    public string[] malePrefabs;
    public string[] femalePrefabs;
    public GameObject systemDataTransform;
    public UILabel currentSystemLabel;
    public UILabel currentSystemLabelPortrait;
    public UISprite[] maleButton;
    public UISprite[] femaleButton;
    public GameObject[] VRModeHUD;
    public GameObject[] labelToggleBG;
    public UILabel[] labelToggleOnText;
    public UILabel[] labelToggleOffText;
    public GameObject vrBackground;
    public UISlider[] VRZoomSlider;
    public UISlider[] VRPanSlider;
    public Transform CaveModeCameraPivot;
    public Transform VRCameraZoomClose;
    public Transform VRCameraZoomFar;
    public GameObject vrPivotToggle;
    public AudioSource tapSound;
    public Material ghostMaterial;
    public GameObject HUD_Standard;
    public GameObject HUD_Placemat;

    [Header("GyroController")]
    public GameObject VRMovePrompt;
    /// <summary>
    /// Seconds spent in digital mode without noticeable gyro movement. Movement, zoom and pan
    /// changes reset it to zero.
    /// </summary>
    float accelerometerTimer = 0;
    /// <summary>
    /// Euler angles of the gyro controller from the previous MeasureAccelerometer call; each
    /// frame's movement is measured against it.
    /// </summary>
    Vector3 lastVRRotation;
    [HideInInspector]
    public bool dontPromptVRMode = false;
    public AnatomyUIDropdown[] dropDowns;
    public GameObject enableGyroButton;

    /// <summary>
    /// Active trackers seen while shouldTrack was true; any entry here means AR content is
    /// considered visible. Trackers found while shouldTrack is false go to queuedTrackers, and
    /// Update moves them over once tracking is allowed again.
    /// </summary>
    public List<GameObject> knownTrackers = new List<GameObject>();
    public List<GameObject> queuedTrackers = new List<GameObject>();

    [HideInInspector]
    public bool swappingObjects = false;

    /// <summary>
    /// Last zoom factor passed to SetVRZoom. Pinch adds small increments to it.
    /// </summary>
    float vrZoom = 0;

    /// <summary>
    /// True only during the one-frame gap inside MenuChangeScreens, so a second menu transition
    /// cannot start halfway through the first.
    /// </summary>
    bool loadingStarted = false;
    public UIPanel mainMenuPanel;
    public UIPanel loadingExplorePanel;
    public UIPanel loadingVRPanel;
    public UIPanel creditsPanel;
    public UIPanel optionsPanel;

    /// <summary>
    /// False while the viewer is active, the main menu is shown or the app is in digital mode. In
    /// those states FoundTracker queues a tracker instead of treating it as visible.
    /// </summary>
    public bool shouldTrack
    {
        get
        {
            return !(theViewer.isActiveAndEnabled || mainMenu.activeSelf || cMode == AppMode.ExploreDigital);
        }
    }

    // COMMON METHODS

    void Awake()
    {
        // Assigned in Awake rather than Start so the reference already exists when other scripts
        // run their Start.
        i = this;
    }

    void Start()
    {
        // Enables the gyro controller at startup, so device orientation drives the digital camera
        // before digital mode is first entered.
        VRGyroController.GetComponent<GyroController>().enabled = true;
        mistParticles.SetActive(false);
    }

    public void OpenGame()
    {
        loadingPrompt.SetActive(true);
        // The loading prompt is activated first, so it is showing while the asynchronous scene
        // load runs.
        Application.LoadLevelAsync("GameMode");
    }

    /// <summary>
    /// Enters AR mode. The VR camera is disabled, gesture handlers are subscribed, and the VR HUD
    /// is hidden. CheckPaused then applies the current tracker state. The gesture handlers are
    /// removed again in OnDisable and BackToMenu.
    /// </summary>
    void StartExplore()
    {
        VRCamera.enabled = false;
        cMode = AppMode.ExploreAR;
        lastModeWasAR = true;
        MaleFemaleButtonColor();

        // Interactions
        FingerGestures.OnTap += OnTap;
        FingerGestures.OnDragMove += OnDrag;
        FingerGestures.OnPinchMove += OnPinch;

        foreach (GameObject go in VRModeHUD)
        {
            go.SetActive(false);
        }

        CheckPaused();
    }

    void StartDigital()
    {
        firstTimeAR = false;
        // DontRequireReceiver means no error is raised if nothing on the gyro object handles
        // ResetOrientation.
        VRGyroController.SendMessage("ResetOrientation", SendMessageOptions.DontRequireReceiver);
        vrPivotToggle.SetActive(true);

        VRCamera.enabled = true;

        cMode = AppMode.ExploreDigital;
        lastModeWasAR = false;
        MaleFemaleButtonColor();
        // Interactions
        FingerGestures.OnTap += OnTap;
        FingerGestures.OnDragMove += OnDrag;
        FingerGestures.OnPinchMove += OnPinch;

        // The zoom is reset to Body before SwapObjects, so the model for interactableIndex's
        // system appears whole on entry.
        cBodyZoom = BodyZoom.Body;
        SwapObjects(interactableIndex);

        foreach (GameObject go in VRModeHUD)
        {
            go.SetActive(true);
        }

        CheckPaused();
        Debug.LogWarning("BEFORE");
        // Reapplies the stored pan value, which is 0.5 on first entry and puts the pivot at y
        // -0.35, then sets the zoom to the far end.
        SetVRPan(vrPanVal);
        SetVRZoom(0);
    }

    /// <summary>
    /// Returns the shared model to the AR pivot at its start position with identity rotation and
    /// unit scale, marks the chart closed, and snaps both hinges shut. It stops running tweens
    /// first so they cannot move the object after the reset.
    /// </summary>
    void CleanUpInteractable()
    {
        iTween.Stop(systemDataTransform);
        
        cBodyZoom = BodyZoom.Body;
        SystemMetaData.i.ZoomToBody(cBodyZoom, cSystem);
        systemDataTransform.transform.parent = augmentedObjectPivot;
        systemDataTransform.SetLayerRecursively(LayerMask.NameToLayer("Default"));
        systemDataTransform.transform.localPosition = interactableStartPos.localPosition;
        systemDataTransform.transform.localRotation = Quaternion.identity;
        systemDataTransform.transform.localScale = Vector3.one;
        chartIsClosed = true;
        TweenAlpha.Begin(openChartLabel, 0.1f, 1);

        // Runs after the model has been reparented and reset, so assets no longer referenced by
        // the closed chart can be released and collected.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        iTween.Stop(digitalChartLeftHinge);
        iTween.Stop(digitalChartRightHinge);
        digitalChartLeftHinge.transform.localRotation = Quaternion.Euler(Vector3.zero);
        digitalChartRightHinge.transform.localRotation = Quaternion.Euler(Vector3.zero);
        mistParticles.SetActive(false);
        // Collider 0 is the tap-to-open area and collider 1 is active only while the chart is
        // open, matching the order OpenChart and CloseChart use.
        chartColliders[1].SetActive(false);
        chartColliders[0].SetActive(true);
    }

    void OnDisable()
    {
        // Unsubscribes from the static gesture events, so taps, drags and pinches are no longer
        // delivered to this component once it is disabled.
        FingerGestures.OnTap -= OnTap;
        FingerGestures.OnDragMove -= OnDrag;
        FingerGestures.OnPinchMove -= OnPinch;
    }

    void Update()
    {
        // Finger Renderers
        if (fingerRenderers[0].gameObject.activeSelf)
        {
            // In AR, the hint finger is hidden while the open-chart collider is active; in digital
            // mode it always renders. Reading index 0 requires fingerRenderers to have at least
            // one entry.
            foreach (var finger in fingerRenderers)
            {
                finger.enabled = !(openChartCollider.activeInHierarchy && cMode != AppMode.ExploreDigital);
            }
        }
        // Measure for GyroPrompter
        if (cMode == AppMode.ExploreDigital)
        {
            MeasureAccelerometer();
        }

        // Drains the queue once tracking is allowed. With shouldTrack true, FoundTracker only adds
        // to knownTrackers, so the list being looped over is not modified until the Clear after
        // the loop. Queued trackers that have become inactive are dropped.
        if (shouldTrack && queuedTrackers.Count > 0)
        {
            foreach (var item in queuedTrackers)
            {
                FoundTracker(item);
            }

            queuedTrackers.Clear();
        }

        // The localized system title is rewritten every frame, so a language change or a new
        // cSystem shows up without an explicit refresh.
        switch (cSystem)
        {
            case SystemChoice.Nervous:
                currentSystemLabel.text = LanguageAssets.GetText("nervous_title");
                break;
            case SystemChoice.Lymphatic:
                currentSystemLabel.text = LanguageAssets.GetText("lymphatic_title");
                break;
            case SystemChoice.URE:
                currentSystemLabel.text = LanguageAssets.GetText("reu_title");
                break;
            case SystemChoice.Integumentary:
                currentSystemLabel.text = LanguageAssets.GetText("skin_title");
                break;
            case SystemChoice.Muscular:
                currentSystemLabel.text = LanguageAssets.GetText("muscular_title");
                break;
            case SystemChoice.CardioVascular:
                currentSystemLabel.text = LanguageAssets.GetText("cardio_title");
                break;
            case SystemChoice.Skeletal:
                currentSystemLabel.text = LanguageAssets.GetText("skeletal_title");
                break;
            case SystemChoice.Respiratory:
                currentSystemLabel.text = LanguageAssets.GetText("respiratory_title");
                break;
            case SystemChoice.Digestive:
                currentSystemLabel.text = LanguageAssets.GetText("digestive_title");
                break;
            case SystemChoice.Everything:
                currentSystemLabel.text = LanguageAssets.GetText("human_body");
                break;
        }

        currentSystemLabelPortrait.text = currentSystemLabel.text;

        // In digital mode the interactables are always visible; otherwise they show only while the
        // chart is open and no open or close animation is running.
        interactablesH.SetActive(cMode == AppMode.ExploreDigital || !(chartIsClosed || swappingObjects));
        interactablesV.SetActive(cMode == AppMode.ExploreDigital || !(chartIsClosed || swappingObjects));
    }

    // Skip System Selector
    public void SelectCurrentSystem()
    {
        // systemNodes follows the 0–9 tap index order, not the SystemChoice enum order. For
        // example, URE is enum value 2 but uses systemNodes[3].
        switch (cSystem)
        {
            case SystemChoice.Nervous:
                SelectNode(systemNodes[0]);
                break;
            case SystemChoice.Lymphatic:
                SelectNode(systemNodes[1]);
                break;
            case SystemChoice.URE:
                SelectNode(systemNodes[3]);
                break;
            case SystemChoice.Integumentary:
                SelectNode(systemNodes[6]);
                break;
            case SystemChoice.Muscular:
                SelectNode(systemNodes[4]);
                break;
            case SystemChoice.CardioVascular:
                SelectNode(systemNodes[5]);
                break;
            case SystemChoice.Skeletal:
                SelectNode(systemNodes[7]);
                break;
            case SystemChoice.Respiratory:
                SelectNode(systemNodes[2]);
                break;
            case SystemChoice.Digestive:
                SelectNode(systemNodes[8]);
                break;
            case SystemChoice.Everything:
                SelectNode(systemNodes[9]);
                break;
        }
    }

    // Measure Accelerometer for Gyro Prompt
    void MeasureAccelerometer()
    {
        // Does nothing once dontPromptVRMode is set, so the timer and the prompt are both frozen.
        if (dontPromptVRMode)
        {
            return;
        }

        accelerometerTimer += Time.deltaTime;
        // This compares raw Euler angles, so crossing the 0/360 boundary (for example 359 to 1)
        // produces a large delta and counts as movement.
        Vector3 movementDelta = lastVRRotation - VRGyroController.transform.rotation.eulerAngles;

        // A change of more than 2 in Euler-angle magnitude within one frame counts as movement. It
        // resets the idle timer and hides any prompt that is showing.
        if (movementDelta.magnitude > 2)
        {
            accelerometerTimer = 0;
            if (VRMovePrompt.activeSelf)
            {
                VRMovePrompt.SetActive(false);
            }
        }

        // After 15 seconds without movement, the prompt is shown for 4 seconds. Because the timer
        // is zeroed both here and at the end of GyroPrompt, the next prompt comes at least 15
        // seconds after the previous one ends.
        if (accelerometerTimer > 15)
        {
            accelerometerTimer = 0;
            if (!VRMovePrompt.activeSelf)
            {
                StartCoroutine(GyroPrompt());
            }
        }

        lastVRRotation = VRGyroController.transform.rotation.eulerAngles;
    }

    IEnumerator GyroPrompt()
    {
        VRMovePrompt.SetActive(true);
        yield return new WaitForSeconds(4);
        VRMovePrompt.SetActive(false);
        accelerometerTimer = 0;
    }

    public void SetGreenButton()
    {
        // Hides every fade button, then shows the one at greenButtonOverflow. Since that index can
        // be as high as 12 from taps, the array must be at least as long as the indices it is
        // given.
        foreach (var button in chartInteractionFadeButtons)
            button.SetActive(false);

        chartInteractionFadeButtons[greenButtonOverflow].SetActive(true);
    }

    /// <summary>
    /// Green marks the selected sex on every male and female button.
    /// </summary>
    public void MaleFemaleButtonColor()
    {
        if (maleSelected)
        {
            foreach (var button in maleButton)
                button.color = Color.green;

            foreach (var button in femaleButton)
                button.color = Color.white;
        }
        else
        {
            foreach (var button in maleButton)
                button.color = Color.white;

            foreach (var button in femaleButton)
                button.color = Color.green;
        }
    }

    /// <summary>
    /// Closes the chart only when it is open and no animation is running; otherwise the request
    /// does nothing.
    /// </summary>
    void SelectBack()
    {
        if (!swappingObjects && !chartIsClosed)
        {
            StartCoroutine(CloseChart());
        }
    }

    /// <summary>
    /// Tap handler. It filters out placemat mode and UI hits, then dispatches by mode: the viewer
    /// and digital mode click Nodes, and AR mode picks a system, opens the chart or clicks a Node.
    /// </summary>
    void OnTap(Vector2 _fingerPos)
    {
        if (HUD_Placemat.activeSelf)
        {
            return;
        }

        // Detect UI Hits
        if (UICamera.mainCamera == null || Physics.Raycast(UICamera.mainCamera.ScreenPointToRay(_fingerPos), Mathf.Infinity) && (cMode != AppMode.Viewer))
        {
            // Because && binds tighter than ||, this condition means "no UI camera, or (a UI hit
            // and not in Viewer mode)". In Viewer mode, a tap that hits UI therefore still goes on
            // to the viewer raycast.
            return;
        }

        // Viewer AR
        if (cMode == AppMode.Viewer)
        {
            // The viewer raycasts through the UI camera that handled the event, and only Node
            // components respond.
            RaycastHit _viewerHit;
            if (Physics.Raycast(UICamera.currentCamera.ScreenPointToRay(_fingerPos), out _viewerHit))
            {
                Node viewerNode = _viewerHit.collider.GetComponent<Node>();
                if (viewerNode != null)
                {
                    viewerNode.OnClick();
                }
            }
            return;
        }

        // Viewer VR
        Camera _aimCamera = Camera.main;
        if (cMode == AppMode.ExploreDigital)
        {
            // Digital mode raycasts through the VR camera, and only Node components respond.
            _aimCamera = VRCamera;

            RaycastHit _viewerHit;
            if (Physics.Raycast(_aimCamera.ScreenPointToRay(_fingerPos), out _viewerHit))
            {
                Node viewerNode = _viewerHit.collider.GetComponent<Node>();
                if (viewerNode != null)
                {
                    viewerNode.OnClick();
                }
            }
            return;
        }

        // Exit on other modes
        if (cMode != AppMode.ExploreAR)
        {
            return;
        }

        // Undetectable UI Hits
        if (Physics.Raycast(UICamera.mainCamera.ScreenPointToRay(Input.mousePosition)))
        {
            // A second UI check using Input.mousePosition instead of the gesture position, applied
            // only in AR mode.
            return;
        }

        RaycastHit _hit;
        if (Physics.Raycast(_aimCamera.ScreenPointToRay(_fingerPos), out _hit))
        {
            for (int i = 0; i < chartInteractionColliders.Length; i++)
            {
                if (_hit.collider.gameObject == chartInteractionColliders[i])
                {
                    if (!swappingObjects)
                    {
                        // The raw collider index is stored for the green button before remapping.
                        // Colliders 10, 11 and 12 are extra hit areas that select systems 4, 6 and
                        // 9. For example, tapping collider 11 stores 11 here and selects
                        // Integumentary.
                        greenButtonOverflow = i;

                        if (i == 10)
                        {
                            // Reassigning the loop variable is harmless here because the branch
                            // ends with break before the next iteration.
                            i = 4;
                        }
                        else if (i == 11)
                        {
                            i = 6;
                        }
                        else if (i == 12)
                        {
                            i = 9;
                        }
                        interactableIndex = i;

                        if (i == 0)
                            cSystem = SystemChoice.Nervous;
                        if (i == 1)
                            cSystem = SystemChoice.Lymphatic;
                        if (i == 2)
                            cSystem = SystemChoice.Respiratory;
                        if (i == 3)
                            cSystem = SystemChoice.URE;
                        if (i == 4)
                            cSystem = SystemChoice.Muscular;
                        if (i == 5)
                            cSystem = SystemChoice.CardioVascular;
                        if (i == 6)
                            cSystem = SystemChoice.Integumentary;
                        if (i == 7)
                            cSystem = SystemChoice.Skeletal;
                        if (i == 8)
                            cSystem = SystemChoice.Digestive;
                        if (i == 9)
                            cSystem = SystemChoice.Everything;

                        // These five systems are shown only as a whole body, so any region zoom is
                        // dropped before the swap.
                        if (i == 2 || i == 3 || i == 6 || i == 8 || i == 9)
                            cBodyZoom = BodyZoom.Body;

                        SwapObjects(i);

                        // Disable Sex Selector
                        foreach (AnatomyUIDropdown dropDown in dropDowns)
                        {
                            if (dropDown.dropdownDisabler)
                            {
                                // The same five systems disable the sex selector dropdowns that
                                // have a disabler; every other system re-enables them.
                                dropDown.ToggleDropdown(!(i == 2 || i == 3 || i == 6 || i == 8 || i == 9));
                            }
                        }

                        ARFinger.SetActive(false);
                        tapSound.Play();
                        break;
                    }

                    // A tap on a chart collider during an animation is consumed here, so it cannot
                    // fall through to the open-chart or Node checks.
                    return;
                }
            }

            // After a system pick the loop breaks and execution continues here. The hit is then
            // not the open-chart collider, so only the Node check can still act on it.
            if (_hit.collider.gameObject == openChartCollider && !swappingObjects)
            {
                StartCoroutine(OpenChart());
                return;
            }

            Node aNode = _hit.collider.GetComponent<Node>();
            if (aNode != null)
            {
                aNode.OnClick();
            }
        }
    }

    /// <summary>
    /// Drag handler. In AR, it rotates the AR pivot by -dx degrees about its local forward axis. In
    /// digital mode, it turns the cave camera pivot by 0.1 degree per unit of dx, but only when the
    /// gyro button is visible and the joystick is not in use. In the viewer, it rotates and pans.
    /// </summary>
    void OnDrag(Vector2 _fingerPos, Vector2 _delta)
    {
        // Detect UI Hits
        if (UICamera.mainCamera == null || Physics.Raycast(UICamera.mainCamera.ScreenPointToRay(_fingerPos), Mathf.Infinity) && (cMode != AppMode.Viewer))
        {
            return;
        }

        if (HUD_Placemat.activeSelf)
        {
            return;
        }

        // Rotation
        if (cMode == AppMode.ExploreAR)
        {
            augmentedObjectPivot.Rotate(Vector3.forward, -_delta.x, Space.Self);
        }
        else if (cMode == AppMode.ExploreDigital)
        {
            if (enableGyroButton.activeSelf)
            {
                if(!GyroCameraController.usingJoystick)
                {
                    CaveModeCameraPivot.Rotate(Vector3.up * 0.1f * -_delta.x);
                }
            }
        }
        else if (cMode == AppMode.Viewer)
        {
            viewerPivot.Rotate(Vector3.up, -_delta.x, Space.Self);

            // Pan Up and Down
            Transform panObject = viewerPivot.GetChild(0);
            // The pan offset is dy × deltaTime × 30. For example, dy = 10 at 0.016 s moves the
            // view 4.8 units, and the result is then clamped to ±365.
            panObject.localPosition += Vector3.up * _delta.y * Time.deltaTime * 30;

            if (panObject.localPosition.y > 365)
            {
                Vector3 newPosition = panObject.localPosition;
                newPosition.y = 365;
                panObject.localPosition = newPosition;
            }
            else if (panObject.localPosition.y < -365)
            {
                Vector3 newPosition = panObject.localPosition;
                newPosition.y = -365;
                panObject.localPosition = newPosition;
            }

            // Hide Tutorial Swipe
            theViewer.tutorialH.SetActive(false);
            theViewer.tutorialV.SetActive(false);
        }
    }

    /// <summary>
    /// Pinch handler. Only the first finger is tested for a UI hit. Scale changes are delta ×
    /// deltaTime × 0.2, clamped by their x component.
    /// </summary>
    void OnPinch(Vector2 _finger1, Vector2 _finger2, float _delta)
    {
        // Detect UI Hits
        if (UICamera.mainCamera == null || Physics.Raycast(UICamera.mainCamera.ScreenPointToRay(_finger1), Mathf.Infinity) && (cMode != AppMode.Viewer))
        {
            return;
        }

        if (HUD_Placemat.activeSelf)
        {
            return;
        }

        // Zoom AR
        if (cMode == AppMode.ExploreAR)
        {
            if (chartIsClosed)
            {
                return;
            }

            // For example, a pinch delta of 100 over 0.02 s adds 0.4 to each axis. The AR scale is
            // then kept between 0.3 and 7.
            Vector3 newScale = augmentedObjectPivot.localScale + Vector3.one * _delta * Time.deltaTime * 0.2f;

            if (newScale.x > 7f)
            {
                newScale = Vector3.one * 7f;
            }

            if (newScale.x < 0.3f)
            {
                newScale = Vector3.one * 0.3f;
            }

            augmentedObjectPivot.localScale = newScale;
        }
        else if (cMode == AppMode.ExploreDigital)
        {
            // Vector3.Lerp clamps its factor to the range 0 to 1, so the camera stays between the
            // far and close points even though vrZoom stores the raw sum.
            SetVRZoom(vrZoom + 0.02f * _delta * Time.deltaTime);
        }
        else if (cMode == AppMode.Viewer)
        {
            // The viewer scale range is tighter than AR's: 0.3 to 3.
            Vector3 newScale = viewerPivot.localScale + Vector3.one * _delta * Time.deltaTime * 0.2f;

            if (newScale.x > 3)
            {
                newScale = Vector3.one * 3;
            }

            if (newScale.x < 0.3f)
            {
                newScale = Vector3.one * 0.3f;
            }

            viewerPivot.localScale = newScale;
        }

        // Every pinch, whatever the mode, resets the viewer's pan child to the origin. Zooming
        // therefore also re-centres any vertical pan made by dragging.
        Transform panObject = viewerPivot.GetChild(0);
        // Realing Panleft
        panObject.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Flips the background flag, then applies the matching state to the toggle visuals and the VR
    /// background.
    /// </summary>
    public void ToggleBackground()
    {
        isBackgroundOn = !isBackgroundOn;

        if (isBackgroundOn)
        {
            TurnOnBackground();
        }
        else
        {
            TurnOffBackground();
        }
    }

    /// <summary>
    /// Swaps the label colours and moves each toggle knob to x 63. Active knobs animate there over
    /// 0.5 s; inactive ones are placed directly so they are already in position when shown.
    /// </summary>
    void TurnOffBackground()
    {
        foreach (var tg in labelToggleOffText)
        {
            tg.color = Color.white;
        }

        foreach (var tg in labelToggleOnText)
        {
            tg.color = Color.black;
        }

        foreach (var tg in labelToggleBG)
        {
            if (tg.activeSelf)
            {
                iTween.Stop(tg);
                iTween.MoveTo(tg, iTween.Hash("x", 63, "isLocal", true, "time", 0.5f));
            }
            else
            {
                Vector3 newPos = tg.transform.localPosition;
                newPos.x = 63;
                tg.transform.localPosition = newPos;
            }
        }

        vrBackground.SetActive(false);
    }

    /// <summary>
    /// Mirror of TurnOffBackground: the colours are reversed and the knobs go to x -67.
    /// </summary>
    void TurnOnBackground()
    {
        foreach (var tg in labelToggleOffText)
        {
            tg.color = Color.black;
        }

        foreach (var tg in labelToggleOnText)
        {
            tg.color = Color.white;
        }

        foreach (var tg in labelToggleBG)
        {
            if (tg.activeSelf)
            {
                iTween.Stop(tg);
                iTween.MoveTo(tg, iTween.Hash("x", -67, "isLocal", true, "time", 0.5f));
            }
            else
            {
                Vector3 newPos = tg.transform.localPosition;
                newPos.x = -67;
                tg.transform.localPosition = newPos;
            }
        }

        vrBackground.SetActive(true);
    }

    /// <summary>
    /// Reapplies the current body zoom and system to SystemMetaData, then refreshes the viewer's
    /// text.
    /// </summary>
    void SwapObjects(int _index)
    {
        // Reset Zooms
        SystemMetaData.i.ZoomToBody(cBodyZoom, cSystem);

        theViewer.UpdateValues();
    }

    /// <summary>
    /// Resets scale and rotation on both pivots and places the viewer pivot at z 1000 before
    /// applying the new zoom. In Viewer mode, it also selects the system's node using the 0–9 index
    /// order and reapplies the viewer scale.
    /// </summary>
    public void SetBodyZoom(BodyZoom _zoom)
    {
        augmentedObjectPivot.localScale = viewerPivot.localScale = Vector3.one;
        augmentedObjectPivot.localRotation = viewerPivot.localRotation = Quaternion.identity;
        viewerPivot.localPosition = new Vector3(0, 0, 1000);

        cBodyZoom = _zoom;
        SystemMetaData.i.ZoomToBody(cBodyZoom, cSystem);

        if (cMode == AppMode.Viewer)
        {
            int interIndex = 0;

            if (cSystem == SystemChoice.Lymphatic)
                interIndex = 1;

            if (cSystem == SystemChoice.Respiratory)
                interIndex = 2;

            if (cSystem == SystemChoice.URE)
                interIndex = 3;

            if (cSystem == SystemChoice.Muscular)
                interIndex = 4;

            if (cSystem == SystemChoice.CardioVascular)
                interIndex = 5;

            if (cSystem == SystemChoice.Integumentary)
                interIndex = 6;

            if (cSystem == SystemChoice.Skeletal)
                interIndex = 7;

            if (cSystem == SystemChoice.Digestive)
                interIndex = 8;

            if (cSystem == SystemChoice.Everything)
                interIndex = 9;

            activeNodeData = systemNodes[interIndex];
            theViewer.UpdateValues();

            UpdateViewerZoom();
        }
    }

    /// <summary>
    /// Sets the system from outside the tap path. It resets the pivots, derives the same 0–9 index
    /// that taps use, and updates greenButtonOverflow and interactableIndex to match. The swap then
    /// happens with the new cSystem already set.
    /// </summary>
    public void SetSystemChoice(SystemChoice _system)
    {
        // Reset Position and Rotations
        cSystem = _system;
        augmentedObjectPivot.localScale = viewerPivot.localScale = Vector3.one;
        augmentedObjectPivot.localRotation = viewerPivot.localRotation = Quaternion.identity;
        viewerPivot.localPosition = new Vector3(0, 0, 1000);

        int interIndex = 0;

        if (_system == SystemChoice.Lymphatic)
            interIndex = 1;

        if (_system == SystemChoice.Respiratory)
            interIndex = 2;

        if (_system == SystemChoice.URE)
            interIndex = 3;

        if (_system == SystemChoice.Muscular)
            interIndex = 4;

        if (_system == SystemChoice.CardioVascular)
            interIndex = 5;

        if (_system == SystemChoice.Integumentary)
            interIndex = 6;

        if (_system == SystemChoice.Skeletal)
            interIndex = 7;

        if (_system == SystemChoice.Digestive)
            interIndex = 8;

        if (_system == SystemChoice.Everything)
            interIndex = 9;

        // Uses the same body-only rule as OnTap: indices 2, 3, 6, 8 and 9 force the Body zoom.
        if (interIndex == 2 || interIndex == 3 || interIndex == 6 || interIndex == 8 || interIndex == 9)
        {
            cBodyZoom = BodyZoom.Body;
        }

        if (cMode == AppMode.Viewer)
        {
            activeNodeData = systemNodes[interIndex];
        }

        greenButtonOverflow = interIndex;
        interactableIndex = interIndex;

        SwapObjects(interIndex);

        if (cMode == AppMode.Viewer)
        {
            UpdateViewerZoom();
        }
    }

    /// <summary>
    /// Chooses a per-system viewer scale. For example, Muscular with Head gives 1.7, Respiratory
    /// always gives 1.9, and URE or any Leg or Body zoom stays at 1.
    /// </summary>
    void UpdateViewerZoom()
    {
        Vector3 interScale = Vector3.one;

        switch (cSystem)
        {
            case SystemChoice.Integumentary:
                interScale = Vector3.one * 1.7f;
                break;

            case SystemChoice.Respiratory:
                interScale = Vector3.one * 1.9f;
                break;

            case SystemChoice.Digestive:
                interScale = Vector3.one * 1.5f;
                break;

            case SystemChoice.URE:
                break;

            case SystemChoice.Lymphatic:
            case SystemChoice.Muscular:
            case SystemChoice.CardioVascular:
            case SystemChoice.Skeletal:
            case SystemChoice.Everything:
                switch (cBodyZoom)
                {
                    case BodyZoom.Head:
                        interScale = Vector3.one * 1.7f;
                        break;

                    case BodyZoom.Torso:
                        interScale = Vector3.one * 1.4f;
                        break;

                    case BodyZoom.Arm:
                        interScale = Vector3.one * 1.4f;
                        break;

                    case BodyZoom.Leg:
                        break;

                    case BodyZoom.Body:
                        break;
                }
                break;
        }

        viewerPivot.localScale = interScale;
    }

    /// <summary>
    /// Refused while SystemMetaData is tweening, or while the chart is closed in AR mode. The model
    /// is swapped only when the selection actually changes and no chart animation is running.
    /// </summary>
    void SelectFemale()
    {
        if (SystemMetaData.i.isTweening || (chartIsClosed && cMode == AppMode.ExploreAR))
        {
            return;
        }

        if (maleSelected && (!swappingObjects))
        {
            maleSelected = false;
            MaleFemaleButtonColor();

            SwapObjects(interactableIndex);
        }

        // The viewer scale is reapplied even when the selection did not change.
        if (cMode == AppMode.Viewer)
        {
            UpdateViewerZoom();
        }
    }

    void SelectMale()
    {
        if (SystemMetaData.i.isTweening || (chartIsClosed && cMode == AppMode.ExploreAR))
        {
            return;
        }

        if (!maleSelected && (!swappingObjects))
        {
            maleSelected = true;
            MaleFemaleButtonColor();

            SwapObjects(interactableIndex);
        }

        if (cMode == AppMode.Viewer)
        {
            UpdateViewerZoom();
        }
    }

    /// <summary>
    /// Closing sequence, about 3.5 seconds plus the time to unload assets. Labels go off and the
    /// open collider is disabled, the model slides back over 1 s, SystemMetaData closes the chart,
    /// unused assets are released, the hinges close over 2.5 s, and the open label fades back in.
    /// The flags are cleared only at the very end.
    /// </summary>
    IEnumerator CloseChart()
    {
        swappingObjects = true;

        SystemMetaData.i.LabelsOff();
        chartColliders[1].SetActive(false);
        iTween.Stop(systemDataTransform);
        iTween.MoveTo(systemDataTransform, iTween.Hash("position", interactableStartPos.localPosition, "time", 1, "isLocal", true));
        yield return new WaitForSeconds(1);

        SystemMetaData.i.CloseChart();

        // Yielding the unload operation pauses the coroutine until the unload completes; the
        // collection runs after that.
        yield return Resources.UnloadUnusedAssets();
        System.GC.Collect();

        iTween.RotateTo(digitalChartLeftHinge, iTween.Hash("rotation", Vector3.zero, "time", 2.5f, "isLocal", true));
        iTween.RotateTo(digitalChartRightHinge, iTween.Hash("rotation", Vector3.zero, "time", 2.5f, "isLocal", true));
        yield return new WaitForSeconds(2.5f);

        TweenAlpha.Begin(openChartLabel, 1, 1);

        mistParticles.SetActive(false);
        chartColliders[0].SetActive(true);
        chartIsClosed = true;
        swappingObjects = false;
        yield break;
    }

    /// <summary>
    /// Opening sequence. The chart is marked open at once but held in swappingObjects, so Update
    /// keeps the interactables hidden. The label fades out over 1 s, the hinges swing to ±150° over
    /// 2.5 s, and SystemMetaData opens the chart. After one more frame the open-state collider is
    /// enabled.
    /// </summary>
    IEnumerator OpenChart()
    {
        chartIsClosed = false;
        swappingObjects = true;
        TweenAlpha.Begin(openChartLabel, 1, 0);
        yield return new WaitForSeconds(1);
        GetComponent<AudioSource>().Play();

        chartColliders[0].SetActive(false);
        mistParticles.SetActive(true);
        iTween.RotateTo(digitalChartLeftHinge, iTween.Hash("rotation", new Vector3(0, 0, 150), "time", 2.5f, "isLocal", true));
        iTween.RotateTo(digitalChartRightHinge, iTween.Hash("rotation", new Vector3(0, 0, -150), "time", 2.5f, "isLocal", true));
        yield return new WaitForSeconds(2.5f);

        SystemMetaData.i.OpenChart();
        yield return null;

        chartColliders[1].SetActive(true);
        swappingObjects = false;
        yield break;
    }

    // DIGITAL MODE CAMERA

    public void SetVRZoomSlider()
    {
        // UIProgressBar.current is the slider whose change triggered this callback.
        SetVRZoom(UIProgressBar.current.value);
    }

    // Zoom Camera: 0 == far, 1 == near
    public void SetVRZoom(float _zoom)
    {
        vrZoom = _zoom;
        // A zoom of 0 places the camera at VRCameraZoomFar and 1 at VRCameraZoomClose, with linear
        // interpolation in between.
        VRCamera.transform.localPosition = Vector3.Lerp(VRCameraZoomFar.localPosition, VRCameraZoomClose.localPosition, _zoom);

        foreach (var vrSlider in VRZoomSlider)
        {
            // Only sliders that differ from the new value are written, so every zoom slider ends
            // up showing the same value whatever the source of the change.
            if (vrSlider.sliderValue != _zoom)
            {
                vrSlider.sliderValue = _zoom;
            }
        }

        // Zoom counts as user activity, so the idle timer restarts and any move prompt is hidden.
        accelerometerTimer = 0;
        if (VRMovePrompt.activeSelf)
            VRMovePrompt.SetActive(false);
    }

    public void SetVRPanSlider()
    {
        SetVRPan(UIProgressBar.current.value);
    }
    /// <summary>
    /// Last pan value. StartDigital reapplies it, so the pan survives leaving and re-entering
    /// digital mode.
    /// </summary>
    float vrPanVal = 0.5f;
    public void SetVRPan(float _pan)
    {
        vrPanVal = _pan;
        // A pan of 0 puts the pivot at y -3.2 and 1 puts it at y 2.5. For example, 0.5 gives -3.2
        // + 5.7 × 0.5 = -0.35.
        CaveModeCameraPivot.localPosition = Vector3.Lerp(new Vector3(0, -3.2f, 0), new Vector3(0, 2.5f, 0), _pan);

        foreach (var vrSlider in VRPanSlider)
        {
            if (vrSlider.sliderValue != _pan)
            {
                vrSlider.sliderValue = _pan;
            }
        }

        accelerometerTimer = 0;
        if (VRMovePrompt.activeSelf)
            VRMovePrompt.SetActive(false);
    }

    // LABEL DATA

    public void SelectNode(Node _node)
    {
        // Selecting the same node again only logs a warning and then continues. The known trackers
        // are moved into the queue because the viewer makes shouldTrack false; Update moves them
        // back once the viewer closes, keeping only those still active.
        SystemMetaData.tutorialFingerUsed = true;
        if (_node == activeNodeData && theViewer.gameObject.activeSelf)
        {
            Debug.LogWarning("Same Label");
        }

        SetViewerData(_node);
        queuedTrackers.AddRange(knownTrackers);
        knownTrackers.Clear();
        CheckPaused();
    }

    /// <summary>
    /// Switches to Viewer mode. The viewer pivot is reset, and the shared model is moved under its
    /// PanObject/ScaleAdjuster child on the ViewerObject layer. The zoom, the viewer text and the
    /// viewer scale are then reapplied in that order.
    /// </summary>
    void SetViewerData(Node _node)
    {
        activeNodeData = _node;
        cMode = AppMode.Viewer;
        theViewer.gameObject.SetActive(true);
        viewerPivot.localScale = Vector3.one;
        viewerPivot.localRotation = Quaternion.identity;
        viewerPivot.localPosition = new Vector3(0, 0, 1000);
        // Sets the pivot's screen-relative x position to -0.25, then applies it immediately.
        viewerPivot.GetComponent<PositionByScreen>().positionByX = -0.25f;
        viewerPivot.GetComponent<PositionByScreen>().CheckPosition();

        systemDataTransform.transform.parent = viewerPivot.Find("PanObject/ScaleAdjuster");
        systemDataTransform.transform.localScale = Vector3.one;
        systemDataTransform.transform.localRotation = Quaternion.identity;
        systemDataTransform.transform.localPosition = Vector3.zero;
        systemDataTransform.SetLayerRecursively(LayerMask.NameToLayer("ViewerObject"));

        SystemMetaData.i.ZoomToBody(cBodyZoom, cSystem);

        theViewer.UpdateValues();
        UpdateViewerZoom();
    }

    public void CloseViewer()
    {
        Debug.LogWarning("Last Mode Was AR: " + lastModeWasAR);
        // Returns the model to the pivot of the previous mode. AR restores its world position from
        // the start or end marker, depending on whether the chart is open. Digital mode re-centres
        // it locally and shows the pivot toggle.
        if (lastModeWasAR)
        {
            cMode = AppMode.ExploreAR;
            systemDataTransform.transform.parent = augmentedObjectPivot;
            systemDataTransform.SetLayerRecursively(LayerMask.NameToLayer("Default"));
            if (chartIsClosed)
            {
                systemDataTransform.transform.position = interactableStartPos.position;
            }
            else
            {
                systemDataTransform.transform.position = interactableEndPos.position;
            }
        }
        else
        {
            cMode = AppMode.ExploreDigital;
            systemDataTransform.transform.parent = digitalObjectPivot;
            systemDataTransform.SetLayerRecursively(LayerMask.NameToLayer("Default"));
            systemDataTransform.transform.localPosition = Vector3.zero;
            vrPivotToggle.SetActive(true);
        }
        systemDataTransform.transform.localScale = Vector3.one;
        systemDataTransform.transform.localRotation = Quaternion.identity;

        theViewer.gameObject.SetActive(false);

        SystemMetaData.i.ZoomToBody(cBodyZoom, cSystem);

        CheckPaused();
    }

    void ZoomViewerIn()
    {
        ViewerManager.i.ViewerFullScreenOn();
    }

    void ZoomViewerOut()
    {
        ViewerManager.i.ViewerFullScreenOff();
    }

    /// <summary>
    /// Inactive trackers are ignored. Active ones are added at most once to either the known or the
    /// queued list, depending on shouldTrack at that moment.
    /// </summary>
    public void FoundTracker(GameObject go)
    {
        if (!go.activeSelf)
        {
            return;
        }

        if (shouldTrack)
        {
            if (!knownTrackers.Contains(go))
            {
                knownTrackers.Add(go);
            }
        }
        else
        {
            if (!queuedTrackers.Contains(go))
            {
                queuedTrackers.Add(go);
            }
        }

        CheckPaused();
    }
    /// <summary>
    /// Removes the tracker from whichever list holds it, then recomputes the pause and HUD state.
    /// </summary>
    public void LostTracker(GameObject go)
    {
        // Queued
        if (queuedTrackers.Contains(go))
        {
            queuedTrackers.Remove(go);
        }

        // Known
        if (knownTrackers.Contains(go))
        {
            knownTrackers.Remove(go);
        }

        CheckPaused();
    }

    /// <summary>
    /// With any known tracker, the pause screen is hidden and the standard or placemat HUD and AR
    /// objects are chosen. A tracker object named Placemat selects the placemat set. With no known
    /// trackers, the pause screen and the standard set are shown.
    /// </summary>
    void CheckPaused()
    {
        if (knownTrackers.Count > 0)
        {
            bool tryingPlacemat = false;

            // PlayerPrefs.GetInt returns 0 when the key is missing, so a device with no stored
            // flag counts as not authorized.
            bool isAuthDevice = PlayerPrefs.GetInt("isAuthorizedDevice") != 0;

            foreach (GameObject go in knownTrackers)
            {
                if (go.name == "Placemat")
                {
                    tryingPlacemat = true;
                }
            }

            // A placemat unlocks only on an authorized device. Other trackers also accept
            // DorviviaAppServices.IsExempt. The prompt and unlock call run only while full mode is
            // still locked, so repeated tracker events do not unlock again.
            if ((tryingPlacemat && isAuthDevice) || (!tryingPlacemat && (isAuthDevice || DorviviaAppServices.IsExempt)))
            {
                if (!IAPHandler.isFullModeUnlocked)
                {
                    unlockedDigitalModePrompt.SetActive(true);
                    IAPHandler.i.UnlockProduct("com.telranix.anatomychart.fullmodeunlock");
                }
            }

            pauseScreen.SetActive(false);
            HUD_Standard.SetActive(!tryingPlacemat);
            HUD_Placemat.SetActive(tryingPlacemat);
            standardARObjects.SetActive(!tryingPlacemat);
            placematARObjects.SetActive(tryingPlacemat);
        }
        else
        {
            pauseScreen.SetActive(true);
            HUD_Standard.SetActive(true);
            HUD_Placemat.SetActive(false);
            standardARObjects.SetActive(true);
            placematARObjects.SetActive(false);
        }

        // The digital pause override is hidden in digital and viewer modes and shown in the menu
        // and AR modes.
        if (cMode == AppMode.ExploreDigital || cMode == AppMode.Viewer)
        {
            digitalPauseOverride.SetActive(false);
        }
        else
        {
            digitalPauseOverride.SetActive(true);
        }
    }

    /// <summary>
    /// Shows the main menu with only its main panel active, then returns the shared model and chart
    /// to their closed AR start state.
    /// </summary>
    void StartMainMenu()
    {
        cMode = AppMode.Menu;
        mainMenu.SetActive(true);

        mainMenuPanel.gameObject.SetActive(true);
        loadingExplorePanel.gameObject.SetActive(false);
        loadingVRPanel.gameObject.SetActive(false);
        creditsPanel.gameObject.SetActive(false);

        CleanUpInteractable();
    }

    public void BackToMenu()
    {
        // When leaving AR with the chart open: if no tracker is visible, running coroutines are
        // stopped and the chart is marked closed at once, leaving CleanUpInteractable to reset the
        // hinges. Otherwise only the closing animation starts, and the user must press back again
        // afterwards to reach the menu.
        if (cMode == AppMode.ExploreAR && !chartIsClosed)
        {
            if (knownTrackers.Count == 0)
            {
                chartIsClosed = true;
                swappingObjects = false;
                StopAllCoroutines();
            }
            else
            {
                if (!swappingObjects)
                {
                    StartCoroutine(CloseChart());
                }
                return;
            }
        }

        FingerGestures.OnTap -= OnTap;
        FingerGestures.OnDragMove -= OnDrag;
        FingerGestures.OnPinchMove -= OnPinch;
        StartMainMenu();
    }

    void LoadCredits()
    {
        if (!loadingStarted)
        {
            StartCoroutine(MenuChangeScreens(optionsPanel, creditsPanel));
        }
    }

    void MenuFromCredits()
    {
        if (!loadingStarted)
        {
            StartCoroutine(MenuChangeScreens(creditsPanel, optionsPanel));
        }
    }

    void LoadExplore()
    {
        if (!loadingStarted)
        {
            StartCoroutine(MenuChangeScreens(mainMenuPanel, loadingExplorePanel));
        }
    }

    void LoadVR()
    {
        if (!loadingStarted)
        {
            StartCoroutine(MenuChangeScreens(mainMenuPanel, loadingVRPanel));
        }
    }

    /// <summary>
    /// Hides the outgoing panel, waits one frame, then shows the incoming one. loadingStarted
    /// blocks other transitions during that frame.
    /// </summary>
    IEnumerator MenuChangeScreens(UIPanel _panelOut, UIPanel _panelIn)
    {
        loadingStarted = true;
        _panelOut.gameObject.SetActive(false);
        yield return null;
        _panelIn.gameObject.SetActive(true);
        loadingStarted = false;
    }

    // Enumerations
    public enum AppMode
    {
        Menu,
        ExploreAR,
        ExploreDigital,
        Viewer
    }

    public enum BodyZoom
    {
        Body,
        Head,
        Torso,
        Arm,
        Leg
    }

    public enum SystemChoice
    {
        /// <summary>
        /// The order of these values differs from the 0–9 index used by taps, systemNodes and
        /// SetSystemChoice. For example, URE is value 2 here but index 3 there, so an enum value
        /// must not be cast to that index.
        /// </summary>
        Nervous,
        Lymphatic,
        URE,
        Integumentary,
        Muscular,
        CardioVascular,
        Skeletal,
        Respiratory,
        Digestive,
        Everything
    }
}
