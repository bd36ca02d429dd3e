using UnityEngine;

/// <summary>
/// Row of a comparison table with a title, a lite value and a pro value.
/// </summary>
public class PoserCompareElementConroller : MonoBehaviour
{
    public UILabel labelTitle;
    public UILabel labelLiteVersion;
    public UILabel labelProVersion;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Init(string title, string _lite, string _pro)
    {
        labelTitle.text = title;
        labelLiteVersion.text = _lite;
        labelProVersion.text = _pro;
    }
}
