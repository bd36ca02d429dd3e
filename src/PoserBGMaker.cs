using UnityEngine;

public class PoserBGMaker : MonoBehaviour
{
	public UISprite bgSprite;

    // Use this for initialization
    void Start ()
    {
		// Uses the sprite on this object when none is assigned, then sizes it to the screen once.
		// Later resolution changes are not followed.
		if(bgSprite == null)
        {
            bgSprite = this.GetComponent<UISprite>();
        }
        bgSprite.width = Screen.width;
        bgSprite.height = Screen.height;
    }
	
	// Update is called once per frame
	void Update ()
    {
		
	}
}
