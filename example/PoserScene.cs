// The start's scene: builds what the app's scene holds, as the engine would load it, and delivers
// user actions as a touch would. Program.cs and the tests open the app through this class.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public partial class PoserScene
{
	public poserMainManager Manager { get; private set; }
	public PoserServer.AccountServer Server { get; private set; }

	/// <summary>The popups and layers that open and close; their names are the manager's fields.</summary>
	public readonly List<GameObject> Popups = new List<GameObject>();

	/// <summary>
	/// Opens the app: data folder, server stand-in, placeholder assets, the scene (Awake), then
	/// frames (Start, Update). Ends any app opened before.
	/// </summary>
	public static PoserScene Open(string dataFolder)
	{
		EngineHost.Reset();
		VoxelBusters.NativePlugins.UI.PendingAlerts.Clear();
		EngineHost.SetDataFolder(dataFolder);
		PoserScene scene = new PoserScene();
		scene.Server = new PoserServer.AccountServer();
		scene.Server.Start();
		PlayerPrefs.SetString("ServerAddress", scene.Server.BaseAddress);
		EngineHost.BeginScene();
		PoserAssets.Register();
		scene.Build();
		EngineHost.EndScene();
		scene.Frames(30);
		return scene;
	}

	/// <summary>Stops the server stand-in and drops the scene.</summary>
	public void Close()
	{
		Server.Stop();
		EngineHost.Reset();
	}

	/// <summary>The loaded figures, in load order.</summary>
	public List<poserModelController> Figures()
	{
		return new List<poserModelController>(Manager.myLoadedModelList);
	}

	/// <summary>The collider of a figure's part (figure 1 is the first loaded), by joint name.</summary>
	public Collider Part(int figure, string part)
	{
		List<poserModelController> figures = Figures();
		if (figure < 1 || figure > figures.Count) return null;
		Collider found = null;
		foreach (PoserHighlightController h in figures[figure - 1].GetComponentsInChildren<PoserHighlightController>())
		{
			if (h.name == PoserRig.PartPrefix + part) return h.GetComponent<Collider>();
			if (found == null && h.name.Contains(part)) found = h.GetComponent<Collider>();
		}
		return found;
	}

	/// <summary>The collider of the prop a figure holds in its left ("L") or right hand.</summary>
	public Collider Held(int figure, string hand)
	{
		List<poserModelController> figures = Figures();
		if (figure < 1 || figure > figures.Count) return null;
		GameObject prop = (hand == "L" ? figures[figure - 1].myLeftHandController : figures[figure - 1].myRightHandController).myProp;
		return prop != null ? prop.GetComponent<Collider>() : null;
	}

	/// <summary>The collider of the n-th scene prop (1 is the first loaded).</summary>
	public Collider Prop(int n)
	{
		return n >= 1 && n <= Manager.myLoadedPropList.Count ? Manager.myLoadedPropList[n - 1].GetComponent<Collider>() : null;
	}

	// ---- user actions, as a touch delivers them ----

	/// <summary>Runs frames; a short real pause per frame lets the server's answers arrive.</summary>
	public void Frames(int count)
	{
		for (int i = 0; i < count; i++)
		{
			EngineHost.RunFrame();
			System.Threading.Thread.Sleep(2);
		}
	}

	/// <summary>
	/// A button's click, as a touch reaches it: by the button object's name or path, or by
	/// "Type.Method [arg]", the button that the scene wires to that handler (with that argument).
	/// NGUI sends "OnClick" to it only when it is shown and enabled and the interface is drawn.
	/// False when no such button can be touched.
	/// </summary>
	public bool Click(string target, string arg = null)
	{
		GameObject button = Find(target);
		if (button == null && target.IndexOf('.') > 0)
			button = EngineHost.SceneObjects.FirstOrDefault(go => go.GetComponents<ClickWire>().Any(w => w.Calls(target, arg)) && Reachable(go));
		return Click(button);
	}

	/// <summary>A click on the button object, when a touch can reach it.</summary>
	public bool Click(GameObject button)
	{
		if (button == null || !Reachable(button)) return false;
		button.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
		Frames(2);
		return true;
	}

	/// <summary>A drag on a slider: pressed, moved to the value (0 to 1), held for frames, released.</summary>
	public bool Slider(string path, float value, int frames = 1)
	{
		GameObject go = Find(path);
		UISlider slider = go != null && Reachable(go) ? go.GetComponent<UISlider>() : null;
		if (slider == null || !slider.enabled) return false;
		EngineHost.SetMouse(Vector3.zero, true);
		slider.value = value;
		Frames(Math.Max(1, frames));
		EngineHost.SetMouse(Vector3.zero, false);
		Frames(2);
		return true;
	}

	/// <summary>What a touch can reach: shown, drawn by the interface camera, its collider and button on.</summary>
	static bool Reachable(GameObject go)
	{
		Camera ui = UICamera.mainCamera;
		Collider c = go.GetComponent<Collider>();
		UIButton b = go.GetComponent<UIButton>();
		return go.activeInHierarchy && (ui == null || ui.enabled) && (c == null || c.enabled) && (b == null || b.isEnabled);
	}

	/// <summary>A key press and release (the Back key is Escape).</summary>
	public void Key(KeyCode key)
	{
		EngineHost.PressKey(key);
		Frames(3);
	}

	/// <summary>A touch down and up on a collider (a figure's part or a prop); null is empty space.</summary>
	public void Tap(Collider part)
	{
		Vector2 pos = new Vector2(Screen.width / 2, Screen.height / 2);
		EngineHost.SetRaycastHit(part);
		EngineHost.SetTouches(new Touch { position = pos, phase = TouchPhase.Began });
		Frames(1);
		EngineHost.SetTouches(new Touch { position = pos, phase = TouchPhase.Ended });
		Frames(1);
		EngineHost.SetTouches();
		EngineHost.SetRaycastHit(null);
		Frames(1);
	}

	/// <summary>
	/// A scene object by name, or by a path of names ("a/b"), each step searching the
	/// descendants of the last; "name#2" takes the third match. Active objects first.
	/// </summary>
	public GameObject Find(string path)
	{
		List<GameObject> current = null;
		foreach (string step in path.Split('/'))
		{
			string name = step;
			int index = 0;
			int hash = step.LastIndexOf('#');
			if (hash > 0 && int.TryParse(step.Substring(hash + 1), out index)) name = step.Substring(0, hash);
			List<GameObject> matches = new List<GameObject>();
			foreach (GameObject go in EngineHost.SceneObjects)
				if ((go.name == name || go.name == name + "(Clone)") && (current == null || current.Exists(p => IsUnder(go.transform, p.transform))))
					matches.Add(go);
			matches = matches.FindAll(m => m.activeInHierarchy).Concat(matches.FindAll(m => !m.activeInHierarchy)).ToList();
			if (index >= matches.Count) return null;
			current = new List<GameObject> { matches[index] };
		}
		return current != null && current.Count > 0 ? current[0] : null;
	}

	/// <summary>True when parent is above t in the hierarchy.</summary>
	public static bool IsUnder(Transform t, Transform parent)
	{
		for (Transform p = t.parent; p != null; p = p.parent)
			if (p == parent) return true;
		return false;
	}
}
