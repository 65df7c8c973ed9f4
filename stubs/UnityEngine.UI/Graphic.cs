// Stands in for UnityEngine.UI.Graphic and MaskableGraphic: the base of drawn UI parts; holds colour
// and material, draws nothing.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        Material mMaterial;

        public Color color { get; set; } = Color.white;

        // Made blank on first use (nothing is drawn).
        public Material material
        {
            get { return mMaterial ?? (mMaterial = new Material()); }
            set { mMaterial = value; }
        }

        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }
}
