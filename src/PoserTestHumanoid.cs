/*
 * Poses a humanoid avatar every frame from the public muscles array, then overwrites three
 * consecutive muscle slots starting at index with the three slider values. The HumanPoseHandler is
 * built lazily on the first LateUpdate from this object's Animator avatar and root, so the
 * Animator must be present by then.
 */
using UnityEngine;
using System.Collections;

public class poserTestHumanoid : MonoBehaviour {

	private	UnityEngine.HumanPoseHandler handler;
	public	Transform root;
	public float[] muscles;
	private	bool playing;
	private	HumanPose pose = new HumanPose();

	public int index;	
	public float sliderValue1;
	public float sliderValue2;
	public float sliderValue3;
	
	IEnumerator PoseHandling () {
		pose = new HumanPose ();
		while (playing) {
			yield return false;
		}
	}

	void Start () {
		playing = true;
		muscles = new float[92];
	}

	void OnDestroy () {
		playing = false;
	}

	void LateUpdate () {
		HumanPose pose = new HumanPose();

		pose.bodyPosition = root.position;
		pose.bodyRotation = root.rotation;
		pose.muscles = new float[HumanTrait.MuscleName.Length];
		System.Array.Copy(muscles, pose.muscles, muscles.Length);

		if (handler == null)
			handler = new HumanPoseHandler (GetComponent<Animator>().avatar, root);

		// index is the first of three consecutive muscle slots, so index + 2 must stay inside
		// pose.muscles; for example, with 10 entries index may be at most 7.
		pose.muscles[index] = sliderValue1;
		pose.muscles[1 + index] = sliderValue2;
		pose.muscles[2 + index] = sliderValue3;

		// Body position, rotation and all muscle values are applied together to the hierarchy
		// under root.
		handler.SetHumanPose(ref pose);
	}
}
