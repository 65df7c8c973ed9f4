/*
 * When an action ends, moves the role's root along z by as far as the animation node drifted, then
 * zeroes the node's local z, so the role stays where the action left it.
 */
using UnityEngine;

/// <summary>
/// 动作位移：动作播放中动作节点会沿z移动，动作结束时把这段位移交给角色根节点
/// </summary>
public class ApplyRootMotion : MonoBehaviour
{
    public void Finish()
    {
        Transform node = GetComponent<RoleControl>().mAnimationNode.transform;
        float dz = node.position.z - transform.position.z;
        transform.position += new Vector3(0, 0, dz);
        node.localPosition = new Vector3(node.localPosition.x, node.localPosition.y, 0);
    }
}
