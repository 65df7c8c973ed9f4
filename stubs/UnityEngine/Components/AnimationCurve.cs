// Stands in for UnityEngine.AnimationCurve and Keyframe: a curve through keys with flat tangents
// (as Keyframe(time, value) makes them), held at the first and last values outside the keys.
namespace UnityEngine
{
    public struct Keyframe
    {
        public Keyframe(float time, float value) { this.time = time; this.value = value; }

        public float time { get; set; }
        public float value { get; set; }
    }

    public class AnimationCurve
    {
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        public Keyframe[] keys { get; private set; }

        public float Evaluate(float time)
        {
            if (keys.Length == 0) return 0f;
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
            {
                if (time < keys[i].time)
                {
                    Keyframe a = keys[i - 1], b = keys[i];
                    float s = (time - a.time) / (b.time - a.time);
                    // Hermite with zero tangents.
                    return a.value + (b.value - a.value) * (3f * s * s - 2f * s * s * s);
                }
            }
            return keys[keys.Length - 1].value;
        }
    }
}
