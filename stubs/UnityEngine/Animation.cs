// Stand-in for the Unity engine: Animator and its controller, clips and humanoid types.
// No curves are evaluated: the Animator keeps its state and time, which advance each frame.
using System.Linq;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length { get; set; } = 1f;
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }

    public class Avatar : Object { }

    public struct AnimatorStateInfo
    {
        internal string name;
        public float normalizedTime { get; internal set; }
        public bool IsName(string stateName) => name == stateName;
    }

    public class Animator : Behaviour
    {
        string state;
        float time;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public Avatar avatar { get; set; }
        public float speed { get; set; } = 1f;

        float Length => runtimeAnimatorController?.animationClips.FirstOrDefault(c => c != null && c.name == state)?.length ?? 1f;

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            if (!float.IsNegativeInfinity(normalizedTime)) time = normalizedTime;
            else if (stateName != state) time = 0f;
            state = stateName;
        }
        // Advances the current state by deltaTime (the engine calls this each frame while enabled).
        public void Update(float deltaTime)
        {
            if (state != null) time += deltaTime * speed / Mathf.Max(Length, 1e-4f);
        }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            new AnimatorStateInfo { name = state, normalizedTime = time };
    }

    public struct HumanPose
    {
        public Vector3 bodyPosition;
        public Quaternion bodyRotation;
        public float[] muscles;
    }

    public static class HumanTrait
    {
        public static string[] MuscleName => Enumerable.Range(0, 95).Select(i => "Muscle " + i).ToArray();
    }

    public class HumanPoseHandler
    {
        readonly Transform root;
        public HumanPoseHandler(Avatar avatar, Transform root) { this.root = root; }
        // No humanoid retargeting: the body position and rotation are applied to the root.
        public void SetHumanPose(ref HumanPose pose)
        {
            root.position = pose.bodyPosition;
            root.rotation = pose.bodyRotation;
        }
    }
}
