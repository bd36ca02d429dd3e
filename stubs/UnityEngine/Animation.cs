// Stand-in for the Unity engine: Animator and its controller, and the humanoid types.
// No curves are evaluated: playing a state leaves the bones as they are.
using System.Linq;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object { }

    public class Avatar : Object { }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public Avatar avatar { get; }

        public void Play(string stateName, int layer, float normalizedTime) { }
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
