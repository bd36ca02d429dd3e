/*
 * Binds a UILabel to a string index in poserMainManager's text table so the label can be redrawn
 * when the language changes.
 */
using UnityEngine;

public class PoserFixedString : MonoBehaviour
{
    public int textIndex;
    public UILabel labelText;

    void Awake()
    {
        if (labelText == null)
        {
            labelText = GetComponent<UILabel>();
        }
    }

    // Use this for initialization
    void Start()
    {
    }

    public void SetText(int _index)
    {
        // The index is kept so that ChangeLanguage can fetch the same entry in the new language.
        textIndex = _index;
        if (labelText == null)
        {
            labelText = GetComponent<UILabel>();
        }
        labelText.text = poserMainManager.instance.GetXmlString(_index);
    }

    public void ChangeLanguage(poserLanguage _newLanguageType)
    {
        if (labelText == null)
        {
            labelText = GetComponent<UILabel>();
        }
        if (labelText == null) return;

        labelText.trueTypeFont = poserMainManager.instance.GetFont(_newLanguageType);
        // The font is swapped for every label found, but a negative textIndex leaves the text
        // untouched.
        if (textIndex >= 0)
        {
            labelText.text = poserMainManager.instance.GetXmlString(textIndex);
        }
    }
}
