// The start's placeholder figure art: a humanoid skeleton of "Rot_X" joints (each with its real bone
// "X" as direct child), the pickable parts, hands, head, eyes, and the head props and shoes.
using System.Collections.Generic;
using UnityEngine;
using DigitalRubyShared;
using TheNext;

/// <summary>
/// Every joint is a "Rot_X" object with its bone "X" as child 0. Further joints, parts and meshes
/// hang on that bone, not on the Rot_ object.
/// </summary>
public static class PoserRig
{
	/// <summary>
	/// PoserScene.Part finds a part by this prefix plus the joint name without "Rot_". For example,
	/// Rot_LeftForeArm gives Part_LeftForeArm.
	/// </summary>
	public const string PartPrefix = "Part_";
	/// <summary>
	/// The order matters in Fingers5. Thumb, at index 0, curls half as far, and the spread offset
	/// (f - 2) centres the fingers on Middle.
	/// </summary>
	static readonly string[] Fingers = { "Thumb", "Index", "Middle", "Ring", "Pinky" };

	/// <summary>
	/// A figure prefab: poserModelController, Animator and gesture script on the root, the skeleton,
	/// a body mesh and one pickable part (layer 30) per joint and finger, indexed as the figure
	/// counts them (main joints, then fingers).
	/// </summary>
	public static GameObject Figure(string name, int type, bool dressed, bool parts = true)
	{
		GameObject root = new GameObject(name);
		poserModelController model = PoserScene.Add<poserModelController>(root);
		PoserScene.Add<Animator>(root);
		PoserScene.Add<FingersPanRotateScaleScript>(root);
		// modelID indexes FigureNames. Program's Screen looks the name up by it, so it must stay
		// within 0 to 11.
		model.modelID = type;
		// Program prints "undressed" for a dress ID of 0.
		model.EquipedDressID = dressed ? 1 : 0;
		model.myBodyMesh = PoserScene.Add<SkinnedMeshRenderer>(PoserScene.Child(dressed ? "Body_RashGuard" : "Body", root.transform));

		// Legs come first under the hips: the shoe's joint list and FootIndex count on it.
		Transform hips = Legs(root.transform);
		model.RootHip = hips.gameObject;
		// The spine is chained onto the Hips bone after both legs, so it is the bone's third Rot_
		// child.
		Body(hips);

		// Find searches depth first by exact name. head.GetChild(0) is the Head bone, because
		// Joint creates the bone first.
		Transform head = Find(hips, "Rot_Head");
		model.myHeadController = PoserScene.Add<poserModelHeadController>(head.gameObject);
		model.myHeadController.HeadMeshRenderer = PoserScene.Add<MeshRenderer>(PoserScene.Child("HeadMesh", head.GetChild(0)));
		PoserScene.Add<PhysicalBoneCollider>(head.GetChild(0).gameObject);
		// The side sign places the left eye at x -0.03 and the right at +0.03 on the head bone.
		model.leftEye = Eye("LeftEye", head.GetChild(0), -1);
		model.rightEye = Eye("RightEye", head.GetChild(0), 1);
		// Side 0 is left and 1 is right. HandController uses this side number to choose the sign
		// of defaultPosition.
		model.myLeftHandController = HandController(Find(hips, "Rot_LeftHand"), 0);
		model.myRightHandController = HandController(Find(hips, "Rot_RightHand"), 1);
		PoserScene.Add<PoserModelForeArmController>(Find(hips, "Rot_LeftForeArm").gameObject);
		PoserScene.Add<PoserModelForeArmController>(Find(hips, "Rot_RightForeArm").gameObject);

		if (parts)
		{
			// The hips come first, then the main joints in Walk's depth-first order, then all
			// fingers. That gives 22 main parts (hips, 8 leg joints, 5 spine-to-head joints, 8 arm
			// joints) at indices 0 to 21, and 30 finger parts at 22 to 51.
			List<Transform> main = new List<Transform> { hips };
			List<Transform> fingers = new List<Transform>();
			Walk(hips, main, fingers);
			main.AddRange(fingers);
			for (int i = 0; i < main.Count; i++)
			{
				// Each part sits on the joint's bone and carries a SkinnedMeshRenderer and a
				// MeshCollider, so a tap's raycast can hit it.
				GameObject part = PoserScene.Child(PartPrefix + main[i].name.Substring(4), main[i].GetChild(0), typeof(SkinnedMeshRenderer), typeof(MeshCollider));
				part.layer = 30;
				PoserHighlightController h = PoserScene.Add<PoserHighlightController>(part);
				// myPartsIndex matches the part's position in myHighlightList, because both follow
				// i.
				h.myParent = root;
				h.myPartsIndex = i;
				model.myHighlightList.Add(h);
			}
		}
		return root;
	}

	/// <summary>A preset pose: arms, legs and spine turned by steps of n.</summary>
	public static void Pose(GameObject figure, int n)
	{
		// Each step is scaled by n. For n = 2 the left arm turns -40° on z, the right arm +40°,
		// the left upper leg -20° on x and the spine 10° on y. The right leg is untouched.
		Find(figure.transform, "Rot_LeftArm").localEulerAngles = new Vector3(0, 0, -20 * n);
		Find(figure.transform, "Rot_RightArm").localEulerAngles = new Vector3(0, 0, 20 * n);
		Find(figure.transform, "Rot_LeftUpLeg").localEulerAngles = new Vector3(-10 * n, 0, 0);
		Find(figure.transform, "Rot_Spine").localEulerAngles = new Vector3(0, 5 * n, 0);
	}

	/// <summary>A left hand holder for a hand pose preset: fingers curled by pose index.</summary>
	public static GameObject Hand(Transform parent, int pose)
	{
		// The hand joint hangs directly under the holder, which has no bone child. The fingers use
		// the left side's sign (-1).
		Transform holder = PoserScene.Child("Rot_Hips", parent).transform;
		Transform hand = Joint("LeftHand", holder, Vector3.zero);
		Fingers5("Left", hand.GetChild(0), -1, pose);
		return holder.gameObject;
	}

	/// <summary>The eye-position templates: 9 directions (3 by 3, 4 the centre) per figure and side.</summary>
	public static void EyePositions(poserMainManager manager, Transform parent)
	{
		// The manager is given the new eye manager before the templates are built under it.
		poserModelEyeManager eyes = PoserScene.Add<poserModelEyeManager>(PoserScene.Child("modelEyeManager", parent));
		manager.modelEyeManager = eyes;
		for (int m = 0; m < PoserAssets.FigureNames.Length; m++)
		{
			Transform figure = PoserScene.Child("Eyes_" + PoserAssets.FigureNames[m], eyes.transform).transform;
			for (int side = 0; side < 2; side++)
			{
				Transform eye = PoserScene.Child(side == 0 ? "Left" : "Right", figure).transform;
				for (int d = 0; d < 9; d++)
				{
					Transform t = PoserScene.Child("Dir_" + d, eye).transform;
					// Matches the offsets Eye gives the figure's own eyes.
					t.localPosition = new Vector3(0.03f * (side == 0 ? -1 : 1), 0.05f, 0.08f);
					// d / 3 picks the row and d % 3 the column. d = 4 gives (0, 0), d = 0 gives
					// (-15, -20) and d = 8 gives (15, 20).
					t.localEulerAngles = new Vector3((d / 3 - 1) * 15f, (d % 3 - 1) * 20f, 0);
				}
			}
		}
	}

	/// <summary>Hair (Props/prefab_Props_Hair_GROUP_NN), glasses, hair accessories and shoes.</summary>
	public static void HeadPropsAndShoes()
	{
		// A hair group is not the same as a figure name. "Tiny" serves both Tiny_A and Tiny_B, and
		// some figure types have no group. The counts give 66 hair prefabs in all.
		string[] groups = { "Male_Standard", "Female_Standard", "Male_Shorty", "Female_Shorty", "Tiny", "Male_Superhero", "Female_Superhero", "Male_Bigman" };
		int[] counts = { 8, 15, 5, 15, 8, 8, 5, 2 };
		for (int g = 0; g < groups.Length; g++)
			for (int i = 1; i <= counts[g]; i++)
			{
				GameObject hair = new GameObject("Hair_" + groups[g] + "_" + i.ToString("00"));
				poserHairStyleController h = PoserScene.Add<poserHairStyleController>(hair);
				h.myRenderer = PoserScene.Add<MeshRenderer>(hair);
				// Only even-numbered hair gets a PhysicalBoneManager and a "HairBone" child. Odd
				// ones leave those fields unset.
				if (i % 2 == 0)
				{
					h.physicalManager = PoserScene.Add<PhysicalBoneManager>(hair);
					h.physicalBone = PoserScene.Add<PhysicalBone>(PoserScene.Child("HairBone", hair.transform));
				}
				EngineHost.RegisterAsset("Props/prefab_Props_Hair_" + groups[g] + "_" + i.ToString("00"), hair);
			}
		for (int i = 1; i <= 5; i++)
		{
			GameObject glasses = new GameObject("Glasses_" + i.ToString("00"));
			// Glasses get one material. Shoes, below, get two.
			PoserScene.Add<poserHeadAcceController>(glasses).myRenderer = PoserScene.Add<MeshRenderer>(glasses);
			glasses.GetComponent<MeshRenderer>().materials = new[] { new Material(Shader.Find("Standard")) };
			EngineHost.RegisterAsset("Props/prefab_Props_Glasses_" + i.ToString("00"), glasses);
		}
		for (int i = 1; i <= 11; i++)
		{
			GameObject acce = new GameObject("HairAcce_" + i.ToString("00"));
			PoserScene.Add<poserHairAcceController>(acce).myRenderer = PoserScene.Add<MeshRenderer>(acce);
			EngineHost.RegisterAsset("Props/prefab_Props_HairAcce_" + i.ToString("00"), acce);
		}
		for (int i = 1; i <= 10; i++)
		{
			GameObject shoe = new GameObject("Shoe_" + i.ToString("00"));
			ShoeController c = PoserScene.Add<ShoeController>(shoe);
			// The shoe carries the same leg skeleton as a figure, with Rot_Hips 1 unit above its
			// root.
			Legs(shoe.transform);
			c.myRenderer = PoserScene.Add<SkinnedMeshRenderer>(PoserScene.Child("ShoeMesh", shoe.transform));
			c.myRenderer.materials = new[] { new Material(Shader.Find("Standard")), new Material(Shader.Find("Standard")) };
			EngineHost.RegisterAsset("Props/prefab_Props_Shoe_" + i.ToString("00"), shoe);
		}
	}

	// ---- the skeleton ----

	static Transform Joint(string bone, Transform parent, Vector3 position)
	{
		// Returns the Rot_ joint. Its bone is always its first child, at the joint's own position.
		Transform rot = PoserScene.Child("Rot_" + bone, parent).transform;
		rot.localPosition = position;
		PoserScene.Child(bone, rot).transform.localPosition = Vector3.zero;
		return rot;
	}

	static Transform Chain(Transform parent, params object[] bonesAndPositions)
	{
		Transform t = parent;
		// The arguments are pairs of name and position. When the current transform is a Rot_ joint
		// with children, the next joint goes on its bone. Otherwise it goes on the transform
		// itself. The last joint made is returned.
		for (int i = 0; i < bonesAndPositions.Length; i += 2)
			t = Joint((string)bonesAndPositions[i], t.childCount > 0 && t.name.StartsWith("Rot_") ? t.GetChild(0) : t, (Vector3)bonesAndPositions[i + 1]);
		return t;
	}

	static Transform Body(Transform hips)
	{
		// Figure ignores the spine2 returned here. The arms and neck use it inside this method.
		Transform spine2 = Chain(hips, "Spine", new Vector3(0, 0.1f, 0), "Spine1", new Vector3(0, 0.15f, 0), "Spine2", new Vector3(0, 0.15f, 0));
		Chain(spine2, "Neck", new Vector3(0, 0.15f, 0), "Head", new Vector3(0, 0.1f, 0));
		Arm("Left", spine2, -1);
		Arm("Right", spine2, 1);
		return spine2;
	}

	static void Arm(string side, Transform spine2, float s)
	{
		// The side sign s mirrors the x offsets: -1 for left, +1 for right.
		Transform arm = Chain(spine2, side + "Shoulder", new Vector3(0.05f * s, 0.1f, 0), side + "Arm", new Vector3(0.12f * s, 0, 0));
		Transform fore = Chain(arm, side + "ForeArm", new Vector3(0.28f * s, 0, 0));
		Transform hand = Chain(fore, side + "Hand", new Vector3(0.25f * s, 0, 0));
		// The twist joints hang off the forearm and arm bones. Walk leaves them out by their
		// names.
		Joint(side + "HandTwist", fore.GetChild(0), new Vector3(0.2f * s, 0, 0));
		Joint(side + "ArmTwist", arm.GetChild(0), new Vector3(0.14f * s, 0, 0));
		Fingers5(side, hand.GetChild(0), s, 0);
	}

	static void Fingers5(string side, Transform handBone, float s, int pose)
	{
		for (int f = 0; f < Fingers.Length; f++)
		{
			Transform t = handBone;
			for (int k = 1; k <= 3; k++)
			{
				// The first segment is 0.05 out and the later ones 0.03. Only the first is spread
				// on z, by 0.02 * (f - 2): -0.04 for Thumb and +0.04 for Pinky.
				t = Joint(side + "Hand" + Fingers[f] + k, t, new Vector3((k == 1 ? 0.05f : 0.03f) * s, 0, 0.02f * (f - 2) * (k == 1 ? 1 : 0)));
				// The curl is (pose % 8) * 10 degrees, and half that for the thumb. For example,
				// pose 3 gives 30°, with 15° on the thumb, and pose 8 curls like pose 0.
				t.localEulerAngles = new Vector3(0, 0, (pose % 8) * 10f * (f == 0 ? 0.5f : 1f));
				// The next segment goes on this joint's bone.
				t = t.GetChild(0);
			}
		}
	}

	static Transform Legs(Transform root)
	{
		// The hips sit 1 unit above the root, and the legs run 0.9 down from there.
		Transform hips = Joint("Hips", root, new Vector3(0, 1f, 0));
		Leg("Left", hips, -1);
		Leg("Right", hips, 1);
		return hips;
	}

	static void Leg(string side, Transform hips, float s)
	{
		Transform up = Chain(hips, side + "UpLeg", new Vector3(0.1f * s, 0, 0));
		// Leg, Foot and ToeBase each go on the previous joint's bone.
		Chain(up, side + "Leg", new Vector3(0, -0.45f, 0), side + "Foot", new Vector3(0, -0.45f, 0), side + "ToeBase", new Vector3(0, -0.05f, 0.1f));
		Joint(side + "UpLegTwist", up.GetChild(0), new Vector3(0, -0.2f, 0));
	}

	/// <summary>Depth first as the figure walks: fingers apart, twist joints left out.</summary>
	static void Walk(Transform t, List<Transform> main, List<Transform> fingers)
	{
		// Every child is descended into, bones included, and a joint is listed before its
		// children. Objects not named Rot_, such as meshes, eyes and parts, are passed through
		// without being listed.
		for (int i = 0; i < t.childCount; i++)
		{
			Transform c = t.GetChild(i);
			if (c.name.StartsWith("Rot_") && !c.name.Contains("Twist"))
			{
				bool finger = false;
				// A joint counts as a finger when its name contains "Hand" followed by a finger
				// name, such as "HandThumb".
				foreach (string f in Fingers) finger |= c.name.Contains("Hand" + f);
				(finger ? fingers : main).Add(c);
			}
			Walk(c, main, fingers);
		}
	}

	static Transform Find(Transform t, string name)
	{
		// Checks the transform itself first, then its children in order. The first match is
		// returned, and null when there is none.
		if (t.name == name) return t;
		for (int i = 0; i < t.childCount; i++)
		{
			Transform r = Find(t.GetChild(i), name);
			if (r != null) return r;
		}
		return null;
	}

	static poserModelEyeController Eye(string name, Transform headBone, float s)
	{
		GameObject eye = PoserScene.Child(name, headBone, typeof(MeshRenderer));
		eye.transform.localPosition = new Vector3(0.03f * s, 0.05f, 0.08f);
		return PoserScene.Add<poserModelEyeController>(eye);
	}

	static PoserModelHandController HandController(Transform rotHand, int side)
	{
		PoserModelHandController hand = PoserScene.Add<PoserModelHandController>(rotHand.gameObject);
		hand.HandSide = side;
		hand.defaultScale = Vector3.one;
		// Left is -0.08 and right is +0.08 on x.
		hand.defaultPosition = new Vector3(0.08f * (side == 0 ? -1 : 1), 0, 0);
		return hand;
	}
}
