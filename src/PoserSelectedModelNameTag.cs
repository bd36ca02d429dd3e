/*
 * Shows or hides a label that names the selected model; SetData sets the text even when it hides
 * the tag.
 */
using UnityEngine;

public class PoserSelectedModelNameTag : MonoBehaviour
{
    public UILabel labelName;
    public UISprite ModelIcon;


    void Start()
    {
     
    }


    void Update()
    {

    }

    public void SetData(string _name, bool _bShow = true)
    {
		labelName.text = _name;


		if (!_bShow)
		{
			gameObject.SetActive(false);
		}
		else
		{
			gameObject.SetActive(true);
		}
    }

	public void SetVisible(bool _bShow)
	{

		if (!_bShow)
		{
			gameObject.SetActive(false);
		}
		else
		{
			gameObject.SetActive(true);
        }
	}
}
