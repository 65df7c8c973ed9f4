// Stands in for UnityEngine.Material: holds the shader properties set on it, draws nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        readonly Dictionary<string, Color> mColors = new Dictionary<string, Color>();
        readonly Dictionary<string, float> mFloats = new Dictionary<string, float>();
        readonly Dictionary<string, Vector2> mTexScales = new Dictionary<string, Vector2>();
        readonly Dictionary<string, Vector2> mTexOffsets = new Dictionary<string, Vector2>();

        public Material() { }

        // A copy of the source's properties, as Unity's new Material(source).
        public Material(Material source)
        {
            name = source.name;
            mColors = new Dictionary<string, Color>(source.mColors);
            mFloats = new Dictionary<string, float>(source.mFloats);
            mTexScales = new Dictionary<string, Vector2>(source.mTexScales);
            mTexOffsets = new Dictionary<string, Vector2>(source.mTexOffsets);
        }

        // The main colour, the shader's "_Color".
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

        // An unset colour reads as black with alpha 0, as Unity's for a missing property.
        public Color GetColor(string name) { Color c; mColors.TryGetValue(name, out c); return c; }
        public void SetColor(string name, Color value) { mColors[name] = value; }
        public void SetFloat(string name, float value) { mFloats[name] = value; }
        public void SetTextureScale(string name, Vector2 value) { mTexScales[name] = value; }
        public void SetTextureOffset(string name, Vector2 value) { mTexOffsets[name] = value; }
    }
}
