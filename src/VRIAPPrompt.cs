/*
 * Shows an in-app purchase window unless full mode is unlocked by any of three checks: the
 * isAuthorizedDevice flag, a purchased unlock product, or a scanned chart while
 * DorviviaAppServices.IsExempt holds. When unlocked, it hides both itself and iapWindow.
 */
using UnityEngine;

public class VRIAPPrompt : MonoBehaviour {

    public GameObject iapWindow;

    private void OnEnable()
    {
        // Logs each condition that holds, for diagnosis; the same checks then decide visibility.
        if (PlayerPrefs.GetInt("isAuthorizedDevice") != 0)
            Debug.Log("Unlocked by AuthDevice");
        if (IAPHandler.IsProductUnlocked("com.telranix.anatomychart.fullmodeunlock"))
            Debug.Log("Unlocked by Purchase History");
        if (PlayerPrefs.GetInt("hasScannedChart") != 0 && DorviviaAppServices.IsExempt)
            Debug.Log("Unlocked by Scanning & US region");

        if (PlayerPrefs.GetInt("isAuthorizedDevice") != 0
            || IAPHandler.IsProductUnlocked("com.telranix.anatomychart.fullmodeunlock")
            || (PlayerPrefs.GetInt("hasScannedChart") != 0 && DorviviaAppServices.IsExempt))
        {
            if (gameObject)
                gameObject.SetActive(false);
            if (iapWindow)
                iapWindow.SetActive(false);
        }
        else
        {
            if (iapWindow)
                iapWindow.SetActive(true);
        }
    }

    private void LateUpdate()
    {
        // Check if device was authorized. (after on enable)
        if (PlayerPrefs.GetInt("isAuthorizedDevice") != 0
            || IAPHandler.IsProductUnlocked("com.telranix.anatomychart.fullmodeunlock")
            || (PlayerPrefs.GetInt("hasScannedChart") != 0 && DorviviaAppServices.IsExempt))
        {
            if (gameObject)
                gameObject.SetActive(false);
            if (iapWindow)
                iapWindow.SetActive(false);
        }
        else
        {
            // While still locked, the window follows whether this prompt is active in the
            // hierarchy.
            if (gameObject.activeInHierarchy && iapWindow)
                iapWindow.SetActive(true);
            if (!gameObject.activeInHierarchy && iapWindow)
                iapWindow.SetActive(false);
        }
    }

    private void OnDisable()
    { 
        // Disabling the prompt always hides the window too.
        if (iapWindow)
            iapWindow.SetActive(false);
    }
}
