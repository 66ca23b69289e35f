/*
 * Sets a UILabel's text from the translation for key and registers enabled labels in activeLabels,
 * which LanguageAssets.SetLanguage walks to refresh them.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class LanguageLabel : MonoBehaviour
{
    public static List<LanguageLabel> activeLabels;
    protected UILabel mLabel;

    public string key;

    protected string originalText;
    public bool useOriginalForEnglish = false;

    void Awake()
    {
        mLabel = GetComponent<UILabel>();
        // Captured before any translation is applied, so it holds the text authored on the label.
        originalText = mLabel.text;
    }

    void Start()
    {
        UpdateLabel();
    }

    void OnEnable()
    {
        if (activeLabels == null)
            activeLabels = new List<LanguageLabel>();

        activeLabels.Add(this);

        UpdateLabel();
    }

    void OnDisable()
    {
        activeLabels.Remove(this);
    }

    protected string ParentPath(Transform t)
    {
        if (t.parent == null)
            return t.name;
        else
            return ParentPath(t.parent) + "/" + t.name;
    }

    public virtual void UpdateLabel()
    {
        var text = LanguageAssets.GetText(key);        
        
        // With no translation, the label keeps its current text.
        if (text == string.Empty)
        {
            Debug.LogWarning("No text found for Key '" + key + "': " + ParentPath(transform));
            return;
        }
        
        if (LanguageAssets.currentLanguage == LanguageAssets.defaultLangauge && useOriginalForEnglish)
            mLabel.text = originalText;
        else
            mLabel.text = LanguageAssets.GetText(key);
    }
}
