// Stands in for UnityEngine.LayerMask.NameToLayer: Unity's built-in layers, and each other layer name
// (the project's own layers) gets the next free user layer from 8 on, the first time it is asked.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly List<string> sLayers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

        public static int NameToLayer(string layerName)
        {
            if (!sLayers.Contains(layerName)) sLayers.Add(layerName);
            return sLayers.IndexOf(layerName);
        }
    }
}
