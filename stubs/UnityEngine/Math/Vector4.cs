// Stands in for UnityEngine.Vector4: a four-component vector (the game only names the type).
namespace UnityEngine
{
    public struct Vector4
    {
        public float x, y, z, w;
    }
}
