// Stands in for UnityEngine.UI.ScrollRect, ContentSizeFitter and Mask: hold their settings; there is
// no layout, scrolling or masking.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
    }

    public class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode
        {
            Unconstrained = 0,
            PreferredSize = 2,
        }

        public FitMode verticalFit { get; set; }
    }

    public class Mask : UIBehaviour
    {
    }
}
