// Stands in for UnityEngine.AnimationClip: a blank clip, length 0 (animation is not rebuilt).
namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length { get; set; }
        public WrapMode wrapMode { get; set; }
    }
}
