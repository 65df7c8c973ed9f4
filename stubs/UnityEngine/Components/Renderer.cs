// Stands in for UnityEngine.Renderer and SpriteRenderer: hold their material and sprite, draw nothing.
namespace UnityEngine
{
    public class Renderer : Component
    {
        Material mMaterial;

        // The renderer's own material, made blank on first use (nothing is drawn).
        public Material material
        {
            get { return mMaterial ?? (mMaterial = new Material()); }
            set { mMaterial = value; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }
}
