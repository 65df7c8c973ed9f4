/*
 * Pressing M makes the object hop to the left in three chained DOTween path segments: a rise, a
 * drop back to its starting height, then a small bounce. The "fly" clip plays at the start and
 * "down" at the final segment. Start records the starting height that every landing returns to.
 */
using UnityEngine;
using DG.Tweening;

public class ShowFly : MonoBehaviour
{

    private Vector3 srcPoint;
    /// <summary>
    /// Captured once in Start; every landing returns to this y even if the object has since moved
    /// vertically.
    /// </summary>
    private float _Vsrc;
    private Animation anim;
    private float _V = 1.4f;
    private float _H = -0.6f;
    private float _Vup = 0.3f;

    /// <summary>
    /// Only arr.Length is read, to size the points arrays.
    /// </summary>
    private Vector3[] arr = new Vector3[] { new Vector3(-0.3f, 1, 0),new Vector3(-0.6f, 0, 0),
    new Vector3(-0.6f, 0.3f, 0), new Vector3(-0.6f, 0, 0)};

    private Vector3[] path1 = new Vector3[1];
    private Vector3[] path2 = new Vector3[1];
    private Vector3[] path3 = new Vector3[2];

    // Use this for initialization
    void Start()
    {
        _Vsrc = transform.position.y;

        DOTween.Init(null, null, null);
        anim = this.gameObject.GetComponent<Animation>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.M))
        {
            fly1();
        }
    }

    private void fly1()
    {
        Vector3[] points = new Vector3[arr.Length];
        // Killing running tweens lets a repeated press start a new hop from the current position.
        transform.DOKill();

        // From (0,0,0) with _Vsrc 0 the points are (-0.6,1.4,0), (-1.2,0,0), (-1.2,0.3,0) and
        // (-1.2,0,0); points[1] and later always have z 0.
        points[0] = new Vector3(_H, _V,0) + transform.position;
        points[1] = new Vector3(_H * 2 + transform.position.x, _Vsrc, 0);
        points[2] = points[1] + new Vector3(0,_Vup,0);
        points[3] = points[1] ;  

        path1[0] = points[0];
        path2[0] = points[1];
        path3[0] = points[2];
        path3[1] = points[3];
        transform.DOPath(path1, 0.3f, PathType.CatmullRom, PathMode.Full3D, 10, Color.red)
            .SetEase(Ease.InQuad).OnComplete(complete);

        anim.Play("fly");
    }

    /// <summary>
    /// OnComplete callbacks chain the segments; each new path starts from wherever the previous
    /// tween left the object.
    /// </summary>
    void complete()
    {
        transform.DOPath(path2, 0.33f, PathType.CatmullRom, PathMode.Full3D, 10, Color.red)
     .SetEase(Ease.InQuad).OnComplete(complete1);
    }

    void complete1()
    {
        transform.DOPath(path3, 0.367f, PathType.CatmullRom, PathMode.Full3D, 10, Color.red)
    .SetEase(Ease.InQuad);
        anim.Play("down");
    }


    private void fly()
    {
        Vector3[] points = new Vector3[arr.Length];
        transform.DOKill();

        points[0] = new Vector3(_H, _V,0) + transform.position;
        points[1] = new Vector3(_H * 2 + transform.position.x, _Vsrc, 0);
        points[2] = points[1] + new Vector3(0, _Vup, 0);
        points[3] = points[1];

        transform.DOPath(points, 0.6f, PathType.CatmullRom, PathMode.Full3D, 10, Color.red)
            .SetEase(Ease.InQuad).OnWaypointChange(wayPointChange);
    }

    void wayPointChange(int index)
    {
        if (index == 0)
        {
        }
        if (index == 2)
        {
        }
    }
}
