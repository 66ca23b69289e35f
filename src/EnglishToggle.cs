/*
 * Turns every target on exactly when enableWhenEnglish matches whether the current language is the
 * default. lastLanguage starts null, so the first LateUpdate always applies this.
 */
using UnityEngine;

public class EnglishToggle : MonoBehaviour
{
    public bool enableWhenEnglish;
    public GameObject[] targets;

    string lastLanguage;

    private void LateUpdate()
    {
        if (lastLanguage != LanguageAssets.currentLanguage)
        {
            lastLanguage = LanguageAssets.currentLanguage;

            foreach (GameObject target in targets)
                target.SetActive(enableWhenEnglish == (LanguageAssets.currentLanguage == LanguageAssets.defaultLangauge));
        }
    }
}
