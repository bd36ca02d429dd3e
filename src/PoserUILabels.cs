/*
 * Collects every PoserFixedString below rootUI once in Awake, then forwards language changes to
 * each of them. The search is depth-first and skips rootUI itself.
 */
using UnityEngine;
using System.Collections.Generic;


public class PoserUILabels : MonoBehaviour
{
    public GameObject rootUI;


    public List<PoserFixedString> myAllLabels = new List<PoserFixedString>();

    void Awake()
    {
        FindAllChild(rootUI);
    }

    void Update()
    {

    }


    /// <summary>
    /// The list is never cleared, so calling this again adds the same labels a second time.
    /// </summary>
    public void FindAllChild(GameObject _parent)
    {
        if (_parent.transform.childCount <= 0)
            return;

        for (int i = 0; i < _parent.transform.childCount; i++)
        {
            PoserFixedString comp = _parent.transform.GetChild(i).GetComponent<PoserFixedString>();

            if (comp != null)
            {
                myAllLabels.Add(comp);
            }

            FindAllChild(_parent.transform.GetChild(i).gameObject);
        }
    }

    public void ChangeLanguage(poserLanguage _language)
    {
        for (int i = 0; i < myAllLabels.Count; i++)
        {
            myAllLabels[i].ChangeLanguage(_language);
        }
    }
}
