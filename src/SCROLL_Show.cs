using UnityEngine;

public class SCROLL_Show : MonoBehaviour {

	public Transform nomarlModelT;
	public UILabel log;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		// Mirrors the model's local position into the label on every frame.
		log.text = nomarlModelT.localPosition.ToString();
	}
}
