/*
 * Keeps the sibling UILabel's lineWidth at percentWidth of the screen width, converted to the UI
 * root's units. It does this on enable and every frame, also in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TextWidthByScreen : MonoBehaviour
{
    public float percentWidth = 1;
    private float scaleFactor;
    private UILabel myLabel;
    private UIRoot uiRoot;
    void OnEnable()
    {
        if (myLabel == null)
            myLabel = GetComponent<UILabel>();

        CheckSize();
    }
    void Update()
    {
        CheckSize();
    }

    private void CheckSize()
    {
        if (uiRoot == null)
            uiRoot = FindObjectOfType(typeof(UIRoot)) as UIRoot;
        if (uiRoot == null)
            return;

        // E.g. activeHeight 720 on a 2560×1440 screen with percentWidth 0.5 gives scale 0.5 and
        // lineWidth 2560 × 0.5 × 0.5 = 640.
        float scale = uiRoot.activeHeight * 1.0f / Screen.height;
        scaleFactor = scale;

        if (myLabel.lineWidth != Mathf.RoundToInt(Screen.width * scaleFactor * percentWidth))
            myLabel.lineWidth = Mathf.RoundToInt(Screen.width * scaleFactor * percentWidth);

    }
}
