// The start's filler: gives each unset scene reference of a component a new object of the right
// type, parented under its owner, as the app's scene would hold it.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public partial class PoserScene
{
	/// <summary>
	/// Marks what counts as the app's code. Fields are walked only on classes declared in this
	/// assembly, and only components from it are queued to be filled in turn.
	/// </summary>
	static readonly Assembly App = typeof(poserMainManager).Assembly;
	/// <summary>
	/// The root is depth 0. A component dequeued at depth 6 or deeper is skipped before it is
	/// marked filled, which bounds chains of made objects whose components carry further
	/// references.
	/// </summary>
	const int FillDepth = 5;

	/// <summary>References the app's code sets itself at run time (state, not scene data).</summary>
	static readonly HashSet<string> RunTimeFields = new HashSet<string> {
		"myParent", "parent", "parentObject", "myProp", "myHair", "myFaceAcce1", "myHairAcce1",
		"targetJoint", "targetSubJoint", "targetMirrorJoint", "targetMirrorSubJoint", "targetProp", "targetModel",
		"PoserFixedString.labelText", "poserTabElementController.myIcon", "poserToastMessageController.mainPanel",
		"PoserRotationChecker.myRoot", "PoserBGMaker.bgSprite", "prefabElement" };
	/// <summary>
	/// Matched against the field's exact declared type. A field typed as a class derived from one
	/// of these is not covered by this set.
	/// </summary>
	static readonly HashSet<Type> RunTimeTypes = new HashSet<Type> {
		typeof(poserModelController), typeof(poserPropController), typeof(PoserHighlightController),
		typeof(ShoeController), typeof(Texture), typeof(Texture2D), typeof(Mesh) };

	/// <summary>Components a component finds on its own object (as [RequireComponent] would add).</summary>
	static readonly Dictionary<Type, Type[]> Requires = new Dictionary<Type, Type[]> {
		{ typeof(PoserFixedString), new[] { typeof(UILabel) } },
		{ typeof(poserTabElementController), new[] { typeof(UISprite), typeof(UIButton) } },
		{ typeof(SliderTapController), new[] { typeof(UIButton) } },
		{ typeof(poserToastMessageController), new[] { typeof(UIPanel) } },
		{ typeof(PoserSelectAccount), new[] { typeof(UIPanel) } },
		{ typeof(PoserLoginPopup), new[] { typeof(UIPanel) } },
		{ typeof(PoserStartMenu), new[] { typeof(UIPanel) } },
		{ typeof(PoserBGMaker), new[] { typeof(UISprite) } },
		{ typeof(PoserUIClipController), new[] { typeof(UIWidget), typeof(UIPanel) } },
		{ typeof(PoserRotationChecker), new[] { typeof(UIRoot) } },
		{ typeof(UISlider), new[] { typeof(UISprite), typeof(BoxCollider) } },
		{ typeof(UIButton), new[] { typeof(UISprite) } },
	};

	/// <summary>Components that the code fetches from a GameObject field of this name.</summary>
	static readonly Dictionary<string, Type[]> FieldNeeds = new Dictionary<string, Type[]> {
		{ "lightDirection", new[] { typeof(Light) } }, { "lightBack", new[] { typeof(Light) } },
		{ "floorObject", new[] { typeof(TheNext.PhysicalBoneCollider) } },
		{ "tapLeftEye", new[] { typeof(SliderTapController) } }, { "tapRightEye", new[] { typeof(SliderTapController) } },
		{ "objSwitchButton", new[] { typeof(PoserSwitchButton) } }, { "objSwitchFoot", new[] { typeof(PoserSwitchButton) } },
		{ "objSwitchButtonLight", new[] { typeof(PoserSwitchButton) } }, { "objSwitchButtonEyeOrHead", new[] { typeof(PoserSwitchButton) } },
		{ "objToggleIncludeProps", new[] { typeof(poserToggleButtonController) } },
		{ "groupLayer3", new[] { typeof(PoserAnimationManager) } },
		{ "activityThis", new[] { typeof(UISprite) } },
	};

	/// <summary>Labels whose PoserFixedString the code fetches (text index set by the code).</summary>
	static readonly HashSet<string> FixedStringLabels = new HashSet<string> {
		"labelXName", "labelYName", "labelZName", "labelWName", "labelJointName", "labelTitle", "labelMyTier",
		"labelSelectModelName", "labelPopupName" };

	/// <summary>
	/// Renderer and Collider are abstract, and AddComponent needs a concrete type, so fields of
	/// these types get the mapped type. Make returns null for any other abstract component type,
	/// and such a field stays unset.
	/// </summary>
	static readonly Dictionary<Type, Type> Concrete = new Dictionary<Type, Type> {
		{ typeof(Renderer), typeof(MeshRenderer) }, { typeof(Collider), typeof(BoxCollider) } };

	/// <summary>
	/// Written only by Singletons, for roots filled with inScene true. It lives as long as this
	/// PoserScene instance, so a later Fill on the same instance reuses components registered by an
	/// earlier root. Each UIPrefab call uses a fresh instance, which starts empty.
	/// </summary>
	Dictionary<Type, Component> singletons = new Dictionary<Type, Component>();
	/// <summary>
	/// A component is filled at most once per instance. Two components that refer to each other end
	/// the walk here, because the second Add returns false.
	/// </summary>
	HashSet<Component> filled = new HashSet<Component>();

	/// <summary>Fills unset references of the component and, breadth first, of what it gets.</summary>
	public void Fill(Component root, bool inScene = true)
	{
		// Each entry pairs a component with its depth below the root. Depths leave the queue in
		// rising order, so the fill is breadth first.
		Queue<KeyValuePair<Component, int>> queue = new Queue<KeyValuePair<Component, int>>();
		queue.Enqueue(new KeyValuePair<Component, int>(root, 0));
		while (queue.Count > 0)
		{
			KeyValuePair<Component, int> item = queue.Dequeue();
			Component c = item.Key;
			if (item.Value > FillDepth || !filled.Add(c)) continue;
			foreach (FieldInfo f in SceneFields(c.GetType()))
			{
				Type t = f.FieldType;
				object v = f.GetValue(c);
				if (t.IsArray)
				{
					// An unset array becomes an empty array of its element type, and no elements
					// are made. An array that is already set is kept, and its elements are not
					// queued.
					if (v == null) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
					continue;
				}
				if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				{
					// An unset List<T> becomes a new empty list.
					if (v == null) f.SetValue(c, Activator.CreateInstance(t));
					continue;
				}
				// An unset string becomes "", so code that reads it does not meet null.
				if (t == typeof(string)) { if (v == null) f.SetValue(c, ""); continue; }
				// Plain [Serializable] classes with a parameterless constructor are created when
				// null. The attribute is looked up with inherit false, so only the class's own
				// attribute counts. Value types do not pass here and drop out at the next check.
				if (v == null && t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null)
				{
					f.SetValue(c, Activator.CreateInstance(t));
					continue;
				}
				// Anything that is not a UnityEngine.Object ends here, such as ints, enums,
				// structs and other classes. Run-time fields match by bare name or by
				// "DeclaringType.Field". The declaring type is used, so an inherited field matches
				// under its base class's name.
				if (!typeof(Object).IsAssignableFrom(t) || RunTimeTypes.Contains(t) || RunTimeFields.Contains(f.Name) || RunTimeFields.Contains(f.DeclaringType.Name + "." + f.Name)) continue;
				// Unity's overloaded comparison treats a destroyed object as null, so such a field
				// is filled again. A set reference is never replaced. Only app components it
				// points to are queued one level deeper. A set GameObject is not walked.
				if (v is Object o && o != null)
				{
					if (o is Component set && set.GetType().Assembly == App) queue.Enqueue(new KeyValuePair<Component, int>(set, item.Value + 1));
					continue;
				}
				// A manager field gets only the scene's own Manager and never a new object. A
				// fresh PoserScene, as UIPrefab uses, has no Manager, so the field stays null.
				if (t == typeof(poserMainManager)) { if (Manager != null) f.SetValue(c, Manager); continue; }
				Component single;
				// The scene's single component of this type is shared instead of making one, but
				// only when filling inside the scene.
				if (inScene && singletons.TryGetValue(t, out single) && single != null) { f.SetValue(c, single); continue; }
				// Make parents the new object under the component that holds the field and names
				// it after the field.
				Object made = Make(t, f.Name, c.transform);
				if (made == null) continue;
				f.SetValue(c, made);
				// Make also returns Materials and Fonts. These have no GameObject, so nothing is
				// queued for them.
				GameObject go = made is Component mc ? mc.gameObject : made as GameObject;
				// Every app component on the new object is queued, including those added through
				// FieldNeeds or Requires. For example, "tapLeftEye" gets a SliderTapController,
				// which is then filled at the next depth.
				if (go != null)
					foreach (Component sub in go.GetComponents<Component>())
						if (sub != null && sub.GetType().Assembly == App)
							queue.Enqueue(new KeyValuePair<Component, int>(sub, item.Value + 1));
			}
			// Runs once per root, after all its fields are filled, so the components it just made
			// can become singletons.
			if (inScene && item.Value == 0) Singletons(c);
		}
	}

	/// <summary>
	/// The app components the owner holds one of each type (the manager's popups and managers)
	/// are the scene's only ones: other components' references of that type get them.
	/// </summary>
	void Singletons(Component owner)
	{
		// The root is registered as the single component of its own type, replacing any earlier
		// entry for that type.
		singletons[owner.GetType()] = owner;
		// Groups the owner's app-component references by their type, counting each distinct
		// component once. Two fields that point to the same component still count as one.
		Dictionary<Type, List<Component>> byType = new Dictionary<Type, List<Component>>();
		foreach (FieldInfo f in SceneFields(owner.GetType()))
			if (f.GetValue(owner) is Component c && c != null && c.GetType().Assembly == App)
			{
				if (!byType.ContainsKey(c.GetType())) byType[c.GetType()] = new List<Component>();
				if (!byType[c.GetType()].Contains(c)) byType[c.GetType()].Add(c);
			}
		// A type becomes a singleton only when the owner holds exactly one distinct component of
		// it, and only if no earlier root has registered that type. Two different components of
		// one type register neither of them.
		foreach (KeyValuePair<Type, List<Component>> p in byType)
			if (p.Value.Count == 1 && !singletons.ContainsKey(p.Key)) singletons[p.Key] = p.Value[0];
	}

	/// <summary>Public fields, declared by the app's classes.</summary>
	static IEnumerable<FieldInfo> SceneFields(Type type)
	{
		// Climbs base types until the first one outside the app assembly, such as MonoBehaviour.
		// DeclaredOnly stops inherited fields from being listed twice. Readonly and
		// [NonSerialized] fields are left out, and so are non-public fields.
		for (Type t = type; t != null && t.Assembly == App; t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
				if (!f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly)
					yield return f;
	}

	static Object Make(Type t, string name, Transform owner)
	{
		// A GameObject field gets a child named after the field, carrying the components that
		// FieldNeeds lists for that name, or none. A Transform field gets a bare child's
		// transform.
		if (t == typeof(GameObject)) return Child(name, owner, FieldNeeds.ContainsKey(name) ? FieldNeeds[name] : new Type[0]);
		if (t == typeof(Transform)) return Child(name, owner).transform;
		if (typeof(Component).IsAssignableFrom(t))
		{
			Type concrete = Concrete.ContainsKey(t) ? Concrete[t] : t;
			if (concrete.IsAbstract) return null;
			GameObject go = Child(name, owner, concrete);
			// For a label named in FixedStringLabels, Add finds the existing UILabel when it
			// applies PoserFixedString's Requires. The label keeps a textIndex of -1.
			if (t == typeof(UILabel) && FixedStringLabels.Contains(name)) Add<PoserFixedString>(go).textIndex = -1;
			return go.GetComponent(concrete);
		}
		// Other Object types, such as ScriptableObjects, fall through to null and stay unset.
		if (t == typeof(Material)) return new Material(Shader.Find("Standard")) { name = name };
		if (t == typeof(Font)) return new Font { name = name };
		return null;
	}

	/// <summary>A new object under the owner carrying the given components (and what they require).</summary>
	public static GameObject Child(string name, Transform owner, params Type[] components)
	{
		GameObject go = new GameObject(name);
		// With a null owner the object stays at the root of the scene.
		if (owner != null) go.transform.parent = owner;
		foreach (Type t in components) Add(go, t);
		return go;
	}

	public static Component Add(GameObject go, Type t)
	{
		// This makes Add idempotent. A second Add of the same type returns the first component,
		// which also ends the recursion through Requires, for example UISlider needing UISprite
		// and UIButton needing UISprite again.
		Component c = go.GetComponent(t);
		if (c != null) return c;
		c = go.AddComponent(t);
		// Requires is looked up by exact type, so a subclass of a listed type gets no required
		// components.
		if (Requires.ContainsKey(t))
			foreach (Type r in Requires[t]) Add(go, r);
		return c;
	}

	public static T Add<T>(GameObject go) where T : Component
	{
		return (T)Add(go, typeof(T));
	}
}
