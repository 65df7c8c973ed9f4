// Stands in for UnityEngine.Sprite: an image asset; a blank one has no size (nothing is drawn).
namespace UnityEngine
{
    public class Sprite : Object
    {
        public Rect rect { get; internal set; }
    }
}
