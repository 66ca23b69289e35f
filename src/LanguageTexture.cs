/*
 * Loads the texture "images/<language>/<textureKey>", for example "images/English/cover", on
 * enable and again whenever Update sees the language change.
 */
using UnityEngine;

[RequireComponent(typeof(UITexture))]
public class LanguageTexture : MonoBehaviour
{
    UITexture mTexture;

    public string textureKey;
    string lastLanguage =string.Empty;

    void Awake()
    {
        mTexture = GetComponent<UITexture>();
    }

    void OnEnable()
    {
        UpdateTexture();
    }

    void UpdateTexture()
    {
        mTexture.mainTexture = Resources.Load<Texture2D>("images/" + LanguageAssets.currentLanguage + "/" + textureKey);

        // Recording the language stops Update from reloading every frame.
        lastLanguage = LanguageAssets.currentLanguage;
    }

    void Update()
    {
        if (LanguageAssets.currentLanguage != lastLanguage)
            UpdateTexture();
    }
}
