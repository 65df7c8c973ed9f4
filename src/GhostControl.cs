/*
 * A ghost copy of a role. SetBase mirrors its scale by direction, and SetCurrentState freezes the
 * copy on the original's clip at the original's time. StartGhost fades every child renderer from
 * the given alpha to 0 over FadeTime, and then Update destroys the object.
 */
using UnityEngine;

/// <summary>
/// 残影：复制出的模型停在原角色当前的动作帧上，从给定透明度淡出后删除
/// </summary>
public class GhostControl : MonoBehaviour
{
    //淡出时间
    private const float FadeTime = 0.3f;

    private float mAlpha;
    private float mEllapsed;
    private bool mFading;

    public void SetBase(float scale, Direction dir)
    {
        // A negative z scale flips the model: scale 1.5 facing left gives (1.5, 1.5, -1.5).
        float z = dir == Direction.Left ? -scale : scale;
        transform.localScale = new Vector3(scale, scale, z);
    }

    //定格在原角色的动作和时间上
    public void SetCurrentState(AnimationState state)
    {
        if (state == null)
        {
            return;
        }
        Animation ani = GetComponent<RoleControl>().mAnimationNode.GetComponent<Animation>();
        ani.Play(state.name);
        AnimationState ghostState = ani[state.name];
        ghostState.time = state.time;
        // A speed of 0 holds the pose at the copied time.
        ghostState.speed = 0;
    }

    public void StartGhost(float alpha)
    {
        mAlpha = alpha;
        mEllapsed = 0;
        mFading = true;
        SetAlpha(alpha);
    }

    void SetAlpha(float alpha)
    {
        foreach (Renderer render in GetComponentsInChildren<Renderer>())
        {
            Color c = render.material.color;
            c.a = alpha;
            render.material.color = c;
        }
    }

    void Update()
    {
        if (!mFading)
        {
            return;
        }
        mEllapsed += Time.deltaTime;
        // Starting from alpha 0.6, the alpha is 0.3 after 0.15 s. Lerp clamps its factor, so the
        // last frame sets exactly 0.
        SetAlpha(Mathf.Lerp(mAlpha, 0, mEllapsed / FadeTime));
        if (mEllapsed >= FadeTime)
        {
            mFading = false;
            Destroy(gameObject);
        }
    }
}
