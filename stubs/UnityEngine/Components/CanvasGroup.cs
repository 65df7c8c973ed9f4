// Stands in for UnityEngine.CanvasGroup and CanvasRenderer: hold alpha and raycast flags, draw nothing.
namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public CanvasGroup()
        {
            alpha = 1f;
            blocksRaycasts = true;
        }

        public float alpha { get; set; }
        public bool blocksRaycasts { get; set; }
    }

    public class CanvasRenderer : Component
    {
        float mAlpha = 1f;

        public void SetAlpha(float alpha) { mAlpha = alpha; }
        public float GetAlpha() { return mAlpha; }
    }
}
