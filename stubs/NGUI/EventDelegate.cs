// Stand-in for NGUI: a callback in an NGUI event list (UISlider.onChange, UIButton.onClick).
// The scene's wiring of a slider or button to an app method is made with these: either a
// delegate, or a component and the name of its method without parameters (the form a scene or
// prefab stores).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	public MonoBehaviour target;
	public string methodName;

	Callback mCallback;

	public EventDelegate(Callback call)
	{
		mCallback = call;
	}

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		this.target = target;
		this.methodName = methodName;
	}

	public void Execute()
	{
		if (mCallback != null)
		{
			mCallback();
		}
		else if (target != null && !string.IsNullOrEmpty(methodName))
		{
			MethodInfo m = target.GetType().GetMethod(methodName,
				BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (m == null) throw new MissingMethodException(target.GetType().Name, methodName);
			((Action)Delegate.CreateDelegate(typeof(Action), target, m))();
		}
	}

	/// <summary>Runs every delegate of the list in order.</summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; ++i)
			if (list[i] != null) list[i].Execute();
	}
}
