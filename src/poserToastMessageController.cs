/*
 * A toast that fades its panel in, stays visible for a requested time and then fades out. SetText
 * sets alpha to 0, fills the labels, starts a 0.1 s fade-in and arms a timer. Update advances that
 * timer and starts a 0.2 s fade-out when it runs out. Only one fade coroutine runs at a time,
 * because each new one stops the previous one first.
 */
using UnityEngine;
using System.Collections;

public class poserToastMessageController : MonoBehaviour {
	public UISprite spriteTitleBG;
    public UILabel labelTitle;
    public UILabel labelDesc;
	public float duration;
	
	public UIPanel mainPanel;

	private float dt; //델타 시간.
	private bool bAlive; //유지 시간 안에...

	private Coroutine currentCoroutine;

	// Use this for initialization
	void Start () {
		mainPanel = this.GetComponent<UIPanel>();
	}
	
	// Update is called once per frame
	void Update () {
		if(bAlive){
			dt += Time.deltaTime;
			// On expiry the fade-in is stopped if still running, the fade-out starts, and the
			// timer is disarmed and cleared.
			if(dt >= duration){
				if(currentCoroutine != null){
					StopCoroutine(currentCoroutine);
				}
				currentCoroutine = null;
				currentCoroutine = StartCoroutine(Hide(0.2f));
				bAlive = false;
				dt = 0f;
				duration = 0f;
			}
		}
	}

	public void SetText(string title, string desc, float _Duration){
		mainPanel.alpha = 0;

		// An empty title hides both the title background and the title label, leaving only the
		// description.
		if(title == string.Empty){
			spriteTitleBG.gameObject.SetActive(false);
			labelTitle.gameObject.SetActive(false);
		}else{
			spriteTitleBG.gameObject.SetActive(true);
			labelTitle.gameObject.SetActive(true);
			labelTitle.text = title;
		}
		labelDesc.text = desc;
		
		if(currentCoroutine != null){
			StopCoroutine(currentCoroutine);
		}
		currentCoroutine = null;
		currentCoroutine = StartCoroutine(Show(0.1f));
		
		// The 0.1 s fade-in is added so the requested time is counted from roughly full
		// visibility; for example, 2 becomes 2.1 s.
		duration = _Duration + 0.1f;
		bAlive = true;
		dt = 0f;
	}


	private IEnumerator Show(float _duration){
		while(true){
			// Alpha rises by deltaTime / _duration each frame; with 0.1 s at 60 fps that is about
			// 0.167 per frame, so about 6 frames.
			mainPanel.alpha += Time.deltaTime * 1f / _duration;
			if(mainPanel.alpha >= 1f){
				mainPanel.alpha = 1f;
				break;
			}
			
			yield return null;
		}
	}
	
	private IEnumerator Hide(float _duration){
		while(true){
			// Alpha is clamped at 0 so the panel ends fully hidden.
			mainPanel.alpha -= Time.deltaTime * 1f / _duration;
			if(mainPanel.alpha <= 0f){
				mainPanel.alpha = 0f;
				break;
			}
			
			yield return null;
		}
	}
}
