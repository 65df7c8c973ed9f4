// Stands in for iTweenPath (global namespace): the editor's list of path nodes on an object.
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
    public List<Vector3> nodes = new List<Vector3>();

    public int nodeCount { get { return nodes.Count; } }
}
