/*
 * Deactivates its GameObject at Start when the app is running on the platform chosen in the
 * inspector, so the object stays visible everywhere else, including the editor.
 */
using UnityEngine;

public class PoserPlatformActive : MonoBehaviour
{
    public enum ActivePlatform
    {
        Android,
        IPhonePlayer
    }
    public ActivePlatform platform;

    void Start()
    {
        switch(platform)
        {
            case ActivePlatform.Android:
                if(Application.platform == RuntimePlatform.Android)
                {
                    gameObject.SetActive(false);
                }
                break;
            case ActivePlatform.IPhonePlayer:
                if(Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    gameObject.SetActive(false);
                }
                break;
        }
    }

	// Update is called once per frame
	void Update ()
    {
		
	}
}
