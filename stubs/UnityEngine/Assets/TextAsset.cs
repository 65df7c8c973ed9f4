// Stands in for UnityEngine.TextAsset: a text file asset (empty when it is a placeholder).
namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset() : this(new byte[0]) { }
        // A file's content, as Resources reads it from Assets/Resources.
        internal TextAsset(byte[] bytes) { this.bytes = bytes; }

        public byte[] bytes { get; private set; }
    }
}
