/*
 * Turns a drag on an on-screen d-pad into camera rotation as the alternative to gyroscope control.
 * A finger landing on either d-pad collider takes over: it turns the gyro controller off,
 * subscribes move and up handlers for that finger and stops listening for new presses until
 * release resets the stick. Update applies xVal and yVal as pitch and yaw while the gyro
 * controller is off, and hides the camera rig while the viewer or any override object is active.
 * EnableGyro hands control back to the gyroscope.
 */
using UnityEngine;

public class GyroCameraController : MonoBehaviour {
    public float dPadRange = 90;
    public Vector2 cameraSpeed = Vector2.one;
    /// <summary>
    /// -1 means no finger owns the d-pad; move and up events from other fingers are ignored.
    /// </summary>
    private int activeFingerIndex = -1;

    public GameObject cInner;
    public GyroController controller;
    public UISprite[] dPadDongle;
    public GameObject[] dPadCollider;

    const float UIRootHeight = 200f;

    public GameObject[] GyroButton;

    public GameObject theViewer;

    void OnEnable(){
        FingerGestures.OnFingerDown += CheckFingerDown;

        foreach (var item in GyroButton)
            item.SetActive(!SystemInfo.supportsGyroscope);

        controller.enabled = SystemInfo.supportsGyroscope;
        ColorDpad();
    }

    public UIWidget[] dPadBackground;

    /// <summary>
    /// Red while the gyroscope drives the camera, green while the d-pad does.
    /// </summary>
    void ColorDpad(){
        foreach (var item in dPadBackground)
            item.color = controller.enabled ? Color.red : Color.green;
    }

    /// <summary>
    /// Clears stick input and all three subscriptions, so a disabled controller leaves no rotation
    /// or handlers behind.
    /// </summary>
    void OnDisable(){
        xVal = yVal = 0f;
        usingJoystick = false;
        FingerGestures.OnFingerDown -= CheckFingerDown;
        FingerGestures.OnFingerMove -= CheckFingerMove;
        FingerGestures.OnFingerUp -= CheckFingerUp;
    }

    void CheckFingerDown(int fingerIndex, Vector2 fingerPos){
        if(Physics.Raycast(UICamera.mainCamera.ScreenPointToRay(Input.mousePosition))){

            RaycastHit hit;

            Physics.Raycast(UICamera.mainCamera.ScreenPointToRay(Input.mousePosition), out hit);

            if(hit.collider == dPadCollider[0].GetComponent<Collider>()
                || hit.collider == dPadCollider[1].GetComponent<Collider>() ){
                
                // The press handler is removed so a second finger cannot claim the d-pad until
                // ResetDPadDongle subscribes it again.
                FingerGestures.OnFingerDown -= CheckFingerDown;
                FingerGestures.OnFingerUp += CheckFingerUp;
                FingerGestures.OnFingerMove += CheckFingerMove;
                activeFingerIndex = fingerIndex;

                // Leaving gyro mode re-aims the rig along its current forward with world up, which
                // removes any roll the gyroscope left.
                if(controller.enabled)
                    cInner.transform.LookAt(cInner.transform.position + cInner.transform.forward, Vector3.up);

                controller.enabled = false;

                ColorDpad();
                
                if(SystemInfo.supportsGyroscope)
                    foreach (var item in GyroButton)
                        item.SetActive(true);

                // Applies the first sample at once so the stick responds on touch.
                CheckFingerMove(fingerIndex, fingerPos);
            }
        }
    }

    public static bool usingJoystick = false;

    void CheckFingerMove(int fingerIndex, Vector2 fingerPos){
        if(fingerIndex != activeFingerIndex)
            return;

        // Landscape screens use collider 0, portrait ones collider 1.
        var dPad = Screen.width > Screen.height ? dPadCollider[0] : dPadCollider[1];

        //local space inside of the dPadPanel to the object
        Vector3 newLocalPos = dPad.transform.worldToLocalMatrix.MultiplyPoint(UICamera.mainCamera.ScreenToWorldPoint(Input.mousePosition));
        newLocalPos.z = 0;

        // Clamped to a circle of radius dPadRange; e.g. with range 90 a point at (120, 90) has
        // length 150 and becomes (72, 54).
        if(newLocalPos.sqrMagnitude > dPadRange * dPadRange){
            newLocalPos = newLocalPos.normalized * dPadRange;
        }

        foreach(var item in dPadDongle){
            item.transform.localPosition = newLocalPos * dPad.transform.localScale.x;
        }

        // Normalised to -1..1 with a 0.2 dead zone per axis: a point at (72, 10) gives (0.8,
        // 0.11), then (0.8, 0).
        xVal = newLocalPos.x / dPadRange;
        yVal = newLocalPos.y / dPadRange;

        if(Mathf.Abs(xVal) < .2f)
            xVal = 0;

        if(Mathf.Abs(yVal) < 0.2f)
            yVal = 0;

        usingJoystick = true;
    }

    void CheckFingerUp(int fingerIndex, Vector2 fingerPos, float timeHeldDown){
        if(fingerIndex != activeFingerIndex)
            return;

        ResetDPadDongle();
    }

    void ResetDPadDongle(){
        foreach(var item in dPadDongle){
            item.transform.localPosition = Vector3.zero;
        }

        xVal = yVal = 0f;

        FingerGestures.OnFingerMove -= CheckFingerMove;
        FingerGestures.OnFingerUp -= CheckFingerUp;

        FingerGestures.OnFingerDown += CheckFingerDown;

        usingJoystick = false;
    }

    public GameObject[] overrideVRObjects;

    void Update(){
        // Any active override object hides the rig and skips the rest of Update, rotation
        // included.
        foreach (var item in overrideVRObjects)
        {
            if(item == null)
                continue;

            if(item.activeInHierarchy){
                cInner.SetActive(false);
                return;
            }
        }

        //when viewer, handle the camera lead exit, etc
        if(theViewer.activeSelf){
            if(cInner.activeSelf)
                cInner.SetActive(false);

            return;
        }
        else if(!cInner.activeSelf)
            cInner.SetActive(true);

        if(!controller.enabled){
            // Pitch turns about the first child's right axis and yaw about world up; at full
            // deflection each turns 90 degrees per second times its cameraSpeed component.
            cInner.transform.Rotate(cInner.transform.GetChild(0).right, yVal * 90 * Time.deltaTime * cameraSpeed.y, Space.World);
            cInner.transform.Rotate(Vector3.up, xVal * 90 * Time.deltaTime * cameraSpeed.x, Space.World);
        }
    }

    /// <summary>
    /// Clears the manual rotation before the gyro controller takes over; ResetDPadDongle also
    /// restores the press subscription.
    /// </summary>
    void EnableGyro(){
        cInner.transform.rotation = Quaternion.identity;
        controller.enabled = true;

        ColorDpad();

        foreach (var item in GyroButton)
            item.SetActive(false);

        ResetDPadDongle();
    }

    float xVal = 0f;
    float yVal = 0f;

    float lastAngle = 0;
}
