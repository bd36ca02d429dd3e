// Stand-in for NGUI: a callback in an NGUI event list (UISlider.onChange). The scene's wiring of a
// slider to an app method is made with these.
using System;
using System.Collections.Generic;

[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	Callback mCallback;

	public EventDelegate(Callback call)
	{
		mCallback = call;
	}

	public void Execute()
	{
		if (mCallback != null)
			mCallback();
	}

	/// <summary>Runs every delegate of the list in order.</summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; ++i)
			if (list[i] != null) list[i].Execute();
	}
}
