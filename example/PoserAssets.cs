// The start's placeholder assets: blank art carrying the app's components, registered under the
// paths the app's Resources.Load asks for. Called between EngineHost.BeginScene and EndScene, so
// the prefabs never get Awake.
using System;
using System.Reflection;
using UnityEngine;
using DigitalRubyShared;

/// <summary>
/// A button's click wiring as the scene holds it (NGUI's onClick list): "OnClick" on the object
/// calls the public handler of the given component, with the argument the scene gives (an int or
/// a bool) or none. A disabled button gets no click (PoserScene.Click).
/// </summary>
public class ClickWire : MonoBehaviour
{
	public Component target;
	public string method;
	public object argument;

	void OnClick()
	{
		// As NGUI's EventDelegate: the handler is called directly, on a closed popup too.
		MethodInfo m = target.GetType().GetMethod(method, argument == null ? Type.EmptyTypes : new[] { argument.GetType() });
		try { m.Invoke(target, argument == null ? null : new[] { argument }); }
		catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
	}

	/// <summary>Wires a click on the target's own object to its handler.</summary>
	public static void Wire(Component target, string method)
	{
		Wire(target.gameObject, target, method, null);
	}

	/// <summary>Wires a click on the button object to the target's handler, with an argument or none.</summary>
	public static void Wire(GameObject button, Component target, string method, object argument)
	{
		ClickWire w = button.AddComponent<ClickWire>();
		w.target = target;
		w.method = method;
		w.argument = argument;
	}

	/// <summary>True when this wire calls Type.Method with the argument as typed (null: none).</summary>
	public bool Calls(string handler, string arg)
	{
		return target != null && target.GetType().Name + "." + method == handler
		       && (argument == null ? arg == null : string.Equals(argument.ToString(), arg, StringComparison.OrdinalIgnoreCase));
	}
}

public static class PoserAssets
{
	/// <summary>The figure types 0 to 11, as the manager's prefabModelsName holds them.</summary>
	public static readonly string[] FigureNames = {
		"Male_Standard", "Female_Standard", "Male_Shorty", "Female_Shorty", "Tiny_A", "Tiny_B",
		"Female_Standard_B", "Female_Standard_C", "Female_Shorty_B", "Male_Superhero", "Female_Superhero", "Male_Bigman" };

	public static void Register()
	{
		// The popups' slots, tabs and packs.
		UIPrefab("PrefabUI_PropsSlot", typeof(PoserUIHandElementConroller), "OnClickThis");
		UIPrefab("PrefabUI_HandPoseSlot", typeof(PoserUIHandElementConroller), "OnClickThis");
		UIPrefab("PrefabUI_ModelPoseSlot", typeof(PoserUIHandElementConroller), "OnClickThis");
		UIPrefab("PrefabUI_AnimationSlot", typeof(PoserUIHandElementConroller), "OnClickThis");
		UIPrefab("PoseTabElement", typeof(PoserTapElementController), "OnClickThis");
		UIPrefab("PrefabUI_PosePack", typeof(PoserPosePackUI), "OnClickThis");
		((PoserColorPick)UIPrefab("PrefabUI_ColorPickButton", typeof(PoserColorPick), "OnClickColorPick")).seletedObj.SetActive(false);   // unmarked until picked

		// Scene props and hand props (index 0 is "none", so numbering starts at 1).
		Props("Props/prefab_Props_Figure_", 12, false);
		Props("Props/prefab_Props_Normal_", 7, false);
		Props("Props/prefab_Props_Education_", 4, false);
		Props("Props/prefab_Props_GlobalHand_", 8, false);
		Props("Props/prefab_Props_Hand_", 8, true);
		Props("Props/prefab_Props_Hand_Fantasy_", 73, true);
		Props("Props/prefab_Props_Hand_Modern_", 25, true);

		PoserRig.HeadPropsAndShoes();

		// The figures, undressed and dressed.
		for (int i = 0; i < FigureNames.Length; i++)
		{
			EngineHost.RegisterAsset("NudeModelEye/" + FigureNames[i], PoserRig.Figure(FigureNames[i], i, false));
			EngineHost.RegisterAsset("RashGaurdModelEye/" + FigureNames[i], PoserRig.Figure(FigureNames[i], i, true));
		}
	}

	/// <summary>A UI prefab: the component with its references filled, a button wired to the handler.</summary>
	static Component UIPrefab(string path, Type component, string handler)
	{
		GameObject go = new GameObject(path);
		Component c = PoserScene.Add(go, component);
		PoserScene.Add<UIButton>(go);
		new PoserScene().Fill(c, false);
		ClickWire.Wire(c, handler);
		EngineHost.RegisterAsset(path, go);
		return c;
	}

	static void Props(string prefix, int count, bool hand)
	{
		for (int i = 1; i <= count; i++)
		{
			string path = prefix + i.ToString("00");
			GameObject go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
			go.layer = 30;
			poserPropController prop = PoserScene.Add<poserPropController>(go);
			prop.myRenderer = PoserScene.Add<MeshRenderer>(go);
			PoserScene.Add<MeshCollider>(go);
			PoserScene.Add<FingersPanRotateScaleScript>(go);
			prop.defaultScale = Vector3.one;
			EngineHost.RegisterAsset(path, go);
		}
	}
}
