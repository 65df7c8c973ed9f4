/*
 * On Start, tweens this transform along the iTweenPath's nodes as a 3D Catmull-Rom path over 5
 * seconds, easing OutQuart.
 */
using UnityEngine;
using DG.Tweening;
using DG;
public class DotMove : MonoBehaviour {
public iTweenPath ipath;
    // Use this for initialization
    void Start () {
	    Vector3[] path = new Vector3[ipath.nodeCount];
        for(int i=0;i<ipath.nodeCount;i++)
        {
            path[i] = ipath.nodes[i];
        }   
    transform.DOPath(path, 5, PathType.CatmullRom,PathMode.Full3D,10,Color.red).SetEase(Ease.OutQuart);
	}
}
