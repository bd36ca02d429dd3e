// The start: opens the app as the engine would (PoserScene), then reads user actions from
// standard input, one per line, and prints what the screen would show after each (README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using VoxelBusters.NativePlugins;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Main runs PoserScene.Open and then a read loop. Do turns each line into one scene action and
/// returns an error text or null. Screen prints what changed after every line.
/// </summary>
public static class Program
{
	/// <summary>
	/// Returned as the error text whenever a command is unknown or short of words.
	/// </summary>
	const string Help =
		"click <Type>.<Method> [arg]   a button wired to that handler (e.g. click poserMainManager.OnClickMainMenuButton 0)\n" +
		"click <object path>           a click on that object (NGUI's OnClick), e.g. click Model_00\n" +
		"slider <object path> <0..1> [frames]   drag a slider to the value, hold, release\n" +
		"key <back|KeyCode>            a key press (back: the Back key)\n" +
		"tap <figure> <part>           a tap on a figure's part (figure: 1, 2, ... in load order), tap none: empty space\n" +
		"tap <figure> holds <L|R>      a tap on the prop the figure holds in that hand; tap prop <n>: the n-th scene prop\n" +
		"alert [button]                press a button of the native alert on top (default: its first)\n" +
		"frames <n>                    let n frames pass (1/30 s each)";

	public static int Main(string[] args)
	{
		// With no argument, the data folder is "PoserData" under the current directory.
		string folder = args.Length > 0 ? args[0] : Path.Combine(Directory.GetCurrentDirectory(), "PoserData");
		// The device's accounts, which the sign-in services find.
		VoxelBusters.NativePlugins.LocalUser.SetUser("player1");
		Google.GoogleSignIn.SetUser("player1@example.com");
		Facebook.Unity.FB.SetUser("1001", "player1@example.com");
		// Open has already run 30 frames when it returns.
		PoserScene scene = PoserScene.Open(folder);
		Screen screen = new Screen(scene);
		// The first print lists every label and line. Later prints show only what changed since.
		screen.Print("start");
		string line;
		while ((line = Console.In.ReadLine()) != null)
		{
			line = line.Trim();
			// Blank lines and lines starting with "#" produce neither an echo nor a screen print.
			if (line.Length == 0 || line.StartsWith("#")) continue;
			Console.WriteLine("> " + line);
			// Empty entries are dropped, so repeated spaces are allowed. w[0] always exists
			// because the trimmed line is not empty.
			string error = Do(scene, line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
			if (error != null) Console.WriteLine("  ? " + error);
			// The screen is printed after failed commands too.
			screen.Print(null);
			// Checked after printing, so the "the app quit" line appears before the loop ends.
			if (EngineHost.QuitRequested) break;
		}
		scene.Close();
		return 0;
	}

	static string Do(PoserScene scene, string[] w)
	{
		try
		{
			switch (w[0])
			{
				case "click":
					if (w.Length < 2) return Help;
					// False from Click means no reachable object matched the name or the wired
					// handler.
					return scene.Click(w[1], w.Length > 2 ? w[2] : null) ? null : "nothing (shown) named " + w[1];
				case "slider":
					if (w.Length < 3) return Help;
					// The value is parsed in invariant culture, so "0.5" reads the same under any
					// locale. The optional frame count is parsed as a plain int.
					return scene.Slider(w[1], float.Parse(w[2], CultureInfo.InvariantCulture), w.Length > 3 ? int.Parse(w[3]) : 1) ? null : "no slider " + w[1];
				case "key":
					if (w.Length < 2) return Help;
					// "back" in any case maps to Escape. Other names are matched to KeyCode
					// ignoring case, so "space" gives Space. An unknown name throws and is
					// reported below.
					scene.Key(w[1].ToLowerInvariant() == "back" ? KeyCode.Escape : (KeyCode)Enum.Parse(typeof(KeyCode), w[1], true));
					return null;
				case "tap":
					// Only the exact two-word form taps empty space.
					if (w.Length == 2 && w[1] == "none") { scene.Tap(null); return null; }
					if (w.Length < 3) return Help;
					// Three forms: "tap prop 3", "tap 1 holds L" and "tap 1 LeftForeArm". "tap 1
					// holds" without a hand falls through to Part with "holds" as the joint name.
					Collider part = w[1] == "prop" ? scene.Prop(int.Parse(w[2])) : w[2] == "holds" && w.Length > 3 ? scene.Held(int.Parse(w[1]), w[3]) : scene.Part(int.Parse(w[1]), w[2]);
					if (part == null) return "no " + string.Join(" ", w, 1, w.Length - 1);
					scene.Tap(part);
					return null;
				case "alert":
					// PressAlertButton is called only while an alert is pending. With no button
					// words, the alert's first button is pressed.
					if (VoxelBusters.NativePlugins.UI.PendingAlert == null) return "no alert is shown";
					VoxelBusters.NativePlugins.UI.PressAlertButton(w.Length > 1 ? string.Join(" ", w, 1, w.Length - 1) : null);
					scene.Frames(2);
					return null;
				case "frames":
					// With no count, a single frame runs.
					scene.Frames(w.Length > 1 ? int.Parse(w[1]) : 1);
					return null;
				default:
					return Help;
			}
		}
		catch (Exception e)
		{
			// Any exception, from parsing or from the scene, becomes the error text, and the loop
			// goes on. The inner exception is shown when there is one.
			return (e.InnerException ?? e).ToString();
		}
	}

	/// <summary>What the screen shows: labels and toasts that changed, open popups, selection, figures, slots.</summary>
	class Screen
	{
		readonly PoserScene scene;
		/// <summary>
		/// Holds each label's last printed text. Inactive labels keep their entry, so one shown
		/// again with the same text is not printed again.
		/// </summary>
		readonly Dictionary<UILabel, string> labels = new Dictionary<UILabel, string>();
		/// <summary>
		/// Holds each Line key's last printed value.
		/// </summary>
		readonly Dictionary<string, string> last = new Dictionary<string, string>();
		/// <summary>
		/// Counts of URLs and shares already printed, so each one is printed once.
		/// </summary>
		int urls, shares;

		public Screen(PoserScene scene) { this.scene = scene; }

		public void Print(string title)
		{
			if (title != null) Console.WriteLine("== " + title);
			poserToastMessageController toast = scene.Manager.toastMessageController;
			foreach (GameObject go in EngineHost.SceneObjects)
			{
				// Labels are read only while their object is active in the hierarchy.
				if (!go.activeInHierarchy) continue;
				foreach (UILabel l in go.GetComponents<UILabel>())
				{
					string old;
					if (labels.TryGetValue(l, out old) && old == l.text) continue;
					labels[l] = l.text;
					// A label first seen with empty text is recorded silently. One that later
					// changes to empty is printed as "".
					if (string.IsNullOrEmpty(l.text) && old == null) continue;
					// A label counts as a toast when it sits anywhere below the toast controller's
					// object.
					bool isToast = toast != null && PoserScene.IsUnder(l.transform, toast.transform);
					Console.WriteLine((isToast ? "  toast " : "  label ") + Path(l.transform) + ": " + Quote(l.text));
				}
			}
			AlertDialog alert = VoxelBusters.NativePlugins.UI.PendingAlert;
			// An empty value means no alert and prints as "-". It prints only when the alert
			// changes.
			Line("alert", alert == null ? "" : alert.Title + ": " + alert.Message + " [" + string.Join("|", alert.Buttons) + "]", false);
			// The counters advance past each URL and share as it is printed.
			for (; urls < EngineHost.OpenedUrls.Count; urls++) Console.WriteLine("  url: " + EngineHost.OpenedUrls[urls]);
			for (; shares < Sharing.SharedViews.Count; shares++)
			{
				IShareView view = Sharing.SharedViews[shares];
				Console.WriteLine("  share: " + (view is TwitterShareComposer ? "Twitter" : "share sheet") + " " + Quote(view.Text)
				                  + (view.ImageData == null ? "" : ", image " + view.ImageData.Length + " bytes"));
			}
			if (EngineHost.QuitRequested) Console.WriteLine("  the app quit");
			// The open popups are printed after every command, even when unchanged.
			Line("open", string.Join(", ", scene.Popups.FindAll(p => p.activeInHierarchy).ConvertAll(p => p.name)), true);
			Line("selected", Selection(), false);
			// The main camera must carry a Fisheye component, because its enabled flag is read
			// without a check.
			Fisheye fishEye = Camera.main.GetComponent<Fisheye>();
			Line("view", "display mode " + scene.Manager.curModelVisibleMode + (UICamera.mainCamera.enabled ? "" : ", interface hidden")
			                + (fishEye.enabled ? ", fish-eye " + fishEye.strengthX.ToString("F2") : ""), false);
			Line("figures", Figures(), false);
			Line("props", Props(), false);
			Line("slots", Slots(), false);
		}

		void Line(string key, string value, bool always)
		{
			string old;
			// Keys passed with always false print only when their value differs from the last
			// printed one.
			if (!always && last.TryGetValue(key, out old) && old == value) return;
			last[key] = value;
			Console.WriteLine("  " + key + ": " + (value.Length == 0 ? "-" : value));
		}

		string Selection()
		{
			poserModelController model = scene.Manager.curSelectedModel;
			poserPropController prop = scene.Manager.curSelectedProp;
			StringBuilder s = new StringBuilder();
			if (model != null)
			{
				// The figure's number is its 1-based position in load order.
				s.Append("figure " + (scene.Figures().IndexOf(model) + 1) + " (" + PoserAssets.FigureNames[model.modelID] + ")");
				// A joint is shown only while the joint controller's object is active.
				GameObject joint = scene.Manager.mainJointController.gameObject.activeInHierarchy ? scene.Manager.mainJointController.targetJoint : null;
				if (joint != null) s.Append(" joint " + joint.name);
			}
			if (prop != null) s.Append((s.Length > 0 ? ", " : "") + "prop " + prop.name + " #" + prop.uniqueID);
			return s.ToString();
		}

		string Figures()
		{
			StringBuilder s = new StringBuilder();
			List<poserModelController> figures = scene.Figures();
			for (int i = 0; i < figures.Count; i++)
			{
				poserModelController m = figures[i];
				// Each figure starts on a new indented line. Its name, dress, visibility and
				// placement come before the colon.
				s.Append("\n    " + (i + 1) + " " + PoserAssets.FigureNames[m.modelID] + (m.EquipedDressID == 0 ? " undressed" : "") + (m.gameObject.activeSelf ? "" : " hidden")
				         + Place(m.transform.position, m.transform.eulerAngles, m.transform.localScale.x) + ":");
				// Every joint out of its rest pose: main joints, twist joints, fingers.
				foreach (GameObject j in m.myJointsList.Concat(m.mySubJointList).Concat(m.myFingerList).Distinct())
					if (j.transform.localEulerAngles != Vector3.zero || j.transform.localScale != Vector3.one)
						s.Append(" " + j.name.Substring(4) + V(j.transform.localEulerAngles) + (j.transform.localScale != Vector3.one ? "x" + N(j.transform.localScale.x) : ""));
				// Hand pose numbers and eye directions print as left/right.
				s.Append(" hands " + m.curLeftHandPose + "/" + m.curRightHandPose + " eyes " + m.GetEyeDirection(0) + "/" + m.GetEyeDirection(1));
				foreach (PoserModelHandController h in new[] { m.myLeftHandController, m.myRightHandController })
					if (h.myProp != null)
					{
						Transform t = h.myProp.transform;
						// A held prop's placement is local, relative to the hand. The figure's
						// placement above is in world space.
						s.Append(" holds " + (h == m.myLeftHandController ? "L " : "R ") + t.name + Place(t.localPosition, t.localEulerAngles, t.localScale.x));
					}
				// Each item prints only when something is equipped. The colours follow on every
				// figure.
				if (m.myShoe != null) s.Append(" shoes " + m.myShoeIndex);
				if (m.myHeadController.myHair != null) s.Append(" hair " + m.EquipHairType);
				if (m.EquipAcceType != 0) s.Append(" glasses " + m.EquipAcceType);
				if (m.EquipHairAcceType != 0) s.Append(" hair accessory " + m.EquipHairAcceType);
				s.Append(" colours skin " + m.materialIndex + " hair " + m.materialIndex_Hair + " glasses " + m.materialIndex_Glasses + " accessory " + m.EquipHairAcceMaterial
				         + " shoes " + m.myShoeMaterialIndex + " eyes " + m.GetEyeMaterial(0) + "/" + m.GetEyeMaterial(1)
				         + " hand props " + m.myLeftHandController.GetPropMaterialIndex() + "/" + m.myRightHandController.GetPropMaterialIndex());
			}
			return s.ToString();
		}

		string Props()
		{
			StringBuilder s = new StringBuilder();
			foreach (poserPropController p in scene.Manager.myLoadedPropList)
				s.Append("\n    " + p.name + " #" + p.uniqueID + (p.gameObject.activeSelf ? "" : " hidden")
				         + Place(p.transform.position, p.transform.eulerAngles, p.transform.localScale.x) + " colour " + p.materialIndex);
			return s.ToString();
		}

		string Slots()
		{
			StringBuilder s = new StringBuilder();
			foreach (GameObject p in scene.Popups)
			{
				if (!p.activeInHierarchy) continue;
				List<string> items = new List<string>();
				foreach (PoserUIHandElementConroller e in p.GetComponentsInChildren<PoserUIHandElementConroller>())
					items.Add(e.myIndex + (e.isProOnly ? "P" : e.isLock ? "L" : "") + (e.spriteSelector.enabled ? "*" : ""));
				foreach (PoserTapElementController t in p.GetComponentsInChildren<PoserTapElementController>())
					items.Add("tab" + t.myIndex + (t.background != null && t.background.spriteName != null && t.background.spriteName.EndsWith("01") ? "*" : ""));
				foreach (PoserUIButtonController_ModelSelect b in p.GetComponentsInChildren<PoserUIButtonController_ModelSelect>())
					items.Add("figure" + b.myIndex + (b.isLock ? "L" : ""));
				foreach (poserSaveSlotElementController v in p.GetComponentsInChildren<poserSaveSlotElementController>())
					items.Add("slot" + v.slotID + (v.isLockSlot ? "L" : "") + (v.bHasSaveFile ? "+" : "") + (v.spriteSelector.gameObject.activeSelf ? "*" : ""));
				foreach (PoserColorPick c in p.GetComponentsInChildren<PoserColorPick>())
					items.Add("c" + c.id + (c.isProOnly ? "P" : c.isLocked ? "L" : "") + (c.seletedObj.activeSelf ? "*" : ""));
				foreach (PoserPosePackUI t in p.GetComponentsInChildren<PoserPosePackUI>())
					items.Add("pack" + t._index + (t.selectedSprite.activeSelf ? "*" : ""));
				// Popups with no slots, tabs or buttons are left out.
				if (items.Count > 0) s.Append("\n    " + p.name + ": " + string.Join(" ", items));
			}
			return s.ToString();
		}

		static string Place(Vector3 position, Vector3 turn, float scale)
		{
			return " at " + V(position) + " turned " + V(turn) + " scale " + N(scale);
		}

		static string V(Vector3 v)
		{
			return "(" + N(v.x) + "," + N(v.y) + "," + N(v.z) + ")";
		}

		static string N(float f)
		{
			string s = f.ToString("0.##", CultureInfo.InvariantCulture);
			// At most two decimals, so 1.234 gives "1.23". A tiny negative such as -0.001 rounds
			// to "-0", which is printed as "0".
			return s == "-0" ? "0" : s;
		}

		static string Quote(string t)
		{
			t = t ?? "";
			t = t.Replace("\n", "\\n");
			// Newlines are escaped before the length check. A longer text keeps 117 characters
			// plus "...", which makes 120 in all.
			return "\"" + (t.Length > 120 ? t.Substring(0, 117) + "..." : t) + "\"";
		}

		/// <summary>The object's names from below the manager (or its root) down.</summary>
		static string Path(Transform t)
		{
			string path = t.name;
			// The climb stops below the object that carries poserMainManager, and it never adds
			// the topmost root. For example, Root/Manager/Popup/Label gives "Popup/Label".
			for (Transform p = t.parent; p != null && p.GetComponent<poserMainManager>() == null && p.parent != null; p = p.parent)
				path = p.name + "/" + path;
			return path;
		}
	}
}
