/*
 * Activates the landscape asset group and deactivates the portrait one when the screen is at least
 * as wide as it is tall, and does the reverse otherwise. It does this on enable and every frame,
 * also in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ToggleLandscapePortraitAssets : MonoBehaviour
{
    public GameObject portraitAssets;
    public GameObject landscapeAssets;
    void OnEnable()
    {
        // With either reference missing, orientation is never set.
        if (CheckAssets())
            return;

        SetOrientation();
    }
    void Update()
    {
        // Update skips silently when a reference is missing; only OnEnable logs a warning, through
        // CheckAssets.
        if (portraitAssets != null && landscapeAssets != null)
            SetOrientation();
    }

    private bool CheckAssets()
    {
        if (portraitAssets == null)
        {
            Debug.LogWarning("Missing portrait assets on: " + gameObject.name);
            return true;
        }

        if (landscapeAssets == null)
        {
            Debug.LogWarning("Missing landscape assets on: " + gameObject.name);
            return true;
        }

        return false;
    }

    private void SetOrientation()
    {
        // A square screen counts as landscape; SetActive is called only when the current state
        // differs.
        if (Screen.width >= Screen.height)
        {
            if (!landscapeAssets.activeSelf)
                landscapeAssets.SetActive(true);

            if (portraitAssets.activeSelf)
                portraitAssets.SetActive(false);
        }
        else
        {
            if (landscapeAssets.activeSelf)
                landscapeAssets.SetActive(false);

            if (!portraitAssets.activeSelf)
                portraitAssets.SetActive(true);
        }
    }
}
