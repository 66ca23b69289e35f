/*
 * Shows the flag image "flags/<language>" and reloads it whenever Update sees the language change.
 */
using UnityEngine;

[RequireComponent(typeof(UITexture))]
public class LanguageFlag : MonoBehaviour
{
    UITexture mTexture;
    string lastLanguage = string.Empty;

    void Awake()
    {
        mTexture = GetComponent<UITexture>();
    }

    void OnEnable()
    {
        UpdateFlag();
    }

    void UpdateFlag()
    {
        mTexture.mainTexture = Resources.Load<Texture2D>("flags/" + LanguageAssets.currentLanguage);

        // Makes the image pixel perfect to learn its native proportions, then restores the old
        // height with the aspect based on height, so the width follows the flag's ratio at a fixed
        // height.
        var height = mTexture.height;
        mTexture.keepAspectRatio = UIWidget.AspectRatioSource.Free;
        mTexture.MakePixelPerfect();
        mTexture.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
        mTexture.height = height;

        lastLanguage = LanguageAssets.currentLanguage;
    }

    void Update()
    {
        if (LanguageAssets.currentLanguage != lastLanguage)
            UpdateFlag();
    }
}
