using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class LanguageLabelMulti : LanguageLabel
{
    public static List<LanguageLabel> activeLabels;
    public string[] moreKeys;
    public string delimiter;

    public override void UpdateLabel()
    {
        // The base leaves the text alone when the key has none, so the extra keys start again from the original.
        mLabel.text = originalText;
        base.UpdateLabel();

        // With no extra keys, the label holds only the base text.
        if (moreKeys.Length == 0)
            return;

        // The first delimiter separates the base text from the extra keys.
        mLabel.text += delimiter;

        for (int i = 0; i < moreKeys.Length; i++)
        {
            var text = LanguageAssets.GetText(moreKeys[i]);
            if (text != string.Empty)
            {
                mLabel.text += text;

                // Further delimiters are added only after a key that was found, and never after
                // the last key.
                if (i < moreKeys.Length - 1)
                    mLabel.text += delimiter;
            }
            else
            {
                Debug.LogWarning("No text found for Key '" + moreKeys[i] + "': " + ParentPath(transform));
            }
        }
    }
}
