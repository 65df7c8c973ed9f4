// Stands in for UnityEngine.Texture: a blank texture asset (nothing is drawn).
namespace UnityEngine
{
    public class Texture : Object
    {
    }
}
