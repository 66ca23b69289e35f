/*
 * Buttons that switch the language on click. Every enabled button sits in a static list, so a
 * click refreshes them all: the button for the current language is tinted green and the others are
 * reset.
 */
using System.Collections.Generic;
using UnityEngine;

public class LanguageButton : MonoBehaviour
{
    public string language;
    static List<LanguageButton> buttons;
    UIButton mButton;

    void Awake()
    {
        mButton = GetComponent<UIButton>();
    }

    void OnEnable()
    {
        if (buttons == null)
            buttons = new List<LanguageButton>();

        buttons.Add(this);

        UpdateButton();
    }

    void OnDisable()
    {
        buttons.Remove(this);
    }

    static void UpdateButtons()
    {
        foreach (var b in buttons)
            b.UpdateButton();
    }

    void UpdateButton()
    {
        if (!mButton)
            return;

        if (language == LanguageAssets.currentLanguage)
            mButton.defaultColor = Color.green;
        else
            mButton.ResetDefaultColor();
    }

    void OnClick()
    {
        // If SetLanguage rejects the language, the refresh still shows the unchanged current one.
        LanguageAssets.SetLanguage(language);

        UpdateButtons();
    }
}
