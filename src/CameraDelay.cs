/*
 * After a delay, holds the main camera still over a point for a while. The Instance getter finds
 * this component on the camera object or adds it there, and each OpenCameraDelay call runs a
 * coroutine that pauses FollowTarget, moves the camera, waits, then resumes following.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 结算镜头：延时后主相机停止跟随，对准指定位置一段时间，再恢复跟随
/// </summary>
public class CameraDelay : MonoBehaviour
{
    private static CameraDelay instance;

    public static CameraDelay Instance
    {
        get
        {
            if (instance == null)
            {
                // Camera.main must exist on first use; the component found or added here is kept
                // for every later call.
                GameObject cam = Camera.main.gameObject;
                instance = cam.GetComponent<CameraDelay>();
                if (instance == null)
                {
                    instance = cam.AddComponent<CameraDelay>();
                }
            }
            return instance;
        }
    }

    public void OpenCameraDelay(float delay, float time, Vector3 pos)
    {
        StartCoroutine(CameraDelayRun(delay, time, pos));
    }

    IEnumerator CameraDelayRun(float delay, float time, Vector3 pos)
    {
        yield return new WaitForSeconds(delay);
        FollowTarget follow = GetComponent<FollowTarget>();
        if (follow != null)
        {
            follow.SetFollowState(false);
        }
        // 相机保持自身的x（与场景的距离），对准目标的y、z
        transform.position = new Vector3(transform.position.x, pos.y, pos.z);
        yield return new WaitForSeconds(time);
        if (follow != null)
        {
            follow.SetFollowState(true);
        }
    }
}
