// Stand-in for the Unity engine: Animator and its controller, and the humanoid types.
// No curves are evaluated: the Animator keeps its state and time, which advance each frame.
using System.Linq;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object { }

    public class Avatar : Object { }

    public struct AnimatorStateInfo
    {
        public float normalizedTime { get; internal set; }
    }

    public class Animator : Behaviour
    {
        string state;
        float time;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public Avatar avatar { get; }
        public float speed { get; set; } = 1f;

        public void Play(string stateName, int layer, float normalizedTime)
        {
            state = stateName;
            time = normalizedTime;
        }
        // Advances the current state by deltaTime, a state lasting one second (the engine calls this
        // each frame while enabled).
        internal void Update(float deltaTime)
        {
            if (state != null) time += deltaTime * speed;
        }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { normalizedTime = time };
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
