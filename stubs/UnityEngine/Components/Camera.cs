// Stands in for UnityEngine.Camera: renders nothing. main is the first live, enabled camera on an
// active object tagged "MainCamera". No projection is modelled: a screen point is taken as the world
// point itself.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        static readonly List<Camera> sAll = new List<Camera>();

        public Camera() { sAll.Add(this); }

        public static Camera main
        {
            get
            {
                sAll.RemoveAll(c => c == null);
                return sAll.Find(c => c.enabled && c.gameObject.activeInHierarchy && c.gameObject.tag == "MainCamera");
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
    }
}
