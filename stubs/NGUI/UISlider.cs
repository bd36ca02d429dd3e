// Stand-in for NGUI: a slider with a value from 0 to 1. A change of the value, by code or by a
// drag (the host sets value), runs the onChange list (the scene's wiring to the app's handler).
using System.Collections.Generic;
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public List<EventDelegate> onChange = new List<EventDelegate>();

	float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (mValue == v) return;
			mValue = v;
			EventDelegate.Execute(onChange);
		}
	}
}
