/*
 * Presentation side of a Role on its model. Init binds the owner, fills missing clips with
 * placeholders named from the prefix, and points the hit boxes at this component. Facing is stored
 * in CurDir and applied by mirroring localScale.z together with mScale. Effects are instantiated
 * from BattleResMgr into the role layer. Buff effects are tracked by name, and a hit flash swaps
 * the material until OnUpdate restores it. Destroying the model flags the owner for removal from
 * battle logic.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 角色模型上的脚本：朝向、缩放、受击框、动作、血条和各种特效。
/// 模型沿z轴横向移动，朝左时localScale.z取负。
/// </summary>
public class RoleControl : MonoBehaviour
{
    //动作节点（挂Animation）
    public GameObject mAnimationNode;
    //技能特效动画
    public Animation effAnim;
    public Animation effAnim1;
    //攻击判定框动画，判定框播放期间生效
    public Animation hitBoxAni;
    //头顶挂点（伤害数字）
    public Transform mHudPoint;
    //死亡、出生特效挂点
    public GameObject mDieEffectRoot;
    //头顶血条与血量条
    public GameObject mHpBar;
    public Transform mHpValue;
    //霸屏拖尾
    public GameObject mTrail;
    //升级特效
    public GameObject mLevelUpEffect;
    //模型宽度（缩放为1时）
    public float mModelWidth;

    //动作名前缀，受击飞行等动作为 前缀_flyhit 等
    public string prefix;
    public AnimationClip BornClip;
    public AnimationClip IdleClip;
    public AnimationClip RunClip;
    public AnimationClip HurtNormalClip;
    public AnimationClip HurtNormalClip1;
    public AnimationClip HurtLieClip;
    public AnimationClip ReviveClip;
    public AnimationClip StandUp;

    public Role mOwner { get; private set; }
    public float mScale { get; private set; }
    public Direction CurDir { get; private set; }

    /// <summary>
    /// Stays Null until a joystick direction is set.
    /// </summary>
    private Direction mPreDir = Direction.Null;
    private GameObject mGuangHuan;
    /// <summary>
    /// Holds the live buff effect for each effect name, so one name has at most one instance.
    /// </summary>
    private Dictionary<string, GameObject> mBuffEffects = new Dictionary<string, GameObject>();

    /// <summary>
    /// The renderer and material saved when a flash starts, restored once mFlashLeft runs out.
    /// </summary>
    private Renderer mFlashRenderer;
    private Material mOrigMaterial;
    private float mFlashLeft;

    public void Init(Role owner)
    {
        mOwner = owner;
        // New models face right, which matches an unmirrored scale.
        CurDir = Direction.Right;
        BornClip = ClipOf(BornClip, "born");
        IdleClip = ClipOf(IdleClip, "idle");
        RunClip = ClipOf(RunClip, "run");
        HurtNormalClip = ClipOf(HurtNormalClip, "hit1");
        HurtNormalClip1 = ClipOf(HurtNormalClip1, "hit2");
        HurtLieClip = ClipOf(HurtLieClip, "lie");
        ReviveClip = ClipOf(ReviveClip, "revive");
        StandUp = ClipOf(StandUp, "standup");

        // 受击框与攻击判定框都指向本角色
        transform.Find("BeHitBox").GetComponent<HitBoxTrigger>().mRootNode = this;
        hitBoxAni.GetComponent<HitBoxTrigger>().mRootNode = this;
    }

    //预制上没有指定的动作，按 前缀_动作 命名
    AnimationClip ClipOf(AnimationClip clip, string action)
    {
        if (clip == null)
        {
            clip = new AnimationClip();
            // The placeholder clip carries only a name; prefix "hero1" with action "idle" gives
            // "hero1_idle".
            clip.name = prefix + "_" + action;
        }
        return clip;
    }

    public void SetModelScale(float scale)
    {
        mScale = scale;
        ApplyScale();
    }

    void ApplyScale()
    {
        // Facing left mirrors only z, so scale 1.5 facing left gives (1.5, 1.5, -1.5).
        float z = CurDir == Direction.Left ? -mScale : mScale;
        transform.localScale = new Vector3(mScale, mScale, z);
    }

    //Null保持当前朝向
    public void MakeADirection(Direction dir)
    {
        if (dir == Direction.Null)
        {
            return;
        }
        CurDir = dir;
        ApplyScale();
    }

    //摇杆方向，攻击中可移动的技能按它转向
    public void SetPreDirection(Direction dir)
    {
        mPreDir = dir;
    }

    public Direction GetPreDirection()
    {
        return mPreDir;
    }

    public float GetModelWidth()
    {
        // Scaled width; it is zero until SetModelScale has run, because mScale starts at 0.
        return mModelWidth * mScale;
    }

    public void OnUpdate(float deltaTime)
    {
        // 受击闪白结束后换回原材质
        if (mFlashLeft > 0)
        {
            // Counts down only while a flash is active; reaching zero restores the saved material
            // once.
            mFlashLeft -= deltaTime;
            if (mFlashLeft <= 0)
            {
                mFlashRenderer.material = mOrigMaterial;
            }
        }
    }

    public void BeAttackFlash(string matName, float time)
    {
        Renderer render = mAnimationNode.GetComponent<Renderer>();
        if (render == null)
        {
            return;
        }
        // The original is saved only when no flash is running, so a hit during a flash does not
        // save the flash material as the original.
        if (mFlashLeft <= 0)
        {
            mFlashRenderer = render;
            mOrigMaterial = render.material;
        }
        render.material = Resources.Load<Material>(matName);
        // Each hit restarts the countdown with the new time.
        mFlashLeft = time;
    }

    public void BeHitEffectPlay(string effectName)
    {
        GameObject effect = PlayEffect(effectName);
        if (effect != null)
        {
            effect.transform.position = mHudPoint.position;
            // The hit effect destroys itself after ObjKiller's default five seconds of scaled
            // time.
            effect.AddComponent<ObjKiller>();
        }
    }

    //buff特效跟随角色，buff结束时删除
    public void BuffDisplay(bool enable, string effectName)
    {
        if (string.IsNullOrEmpty(effectName))
        {
            return;
        }
        GameObject effect;
        mBuffEffects.TryGetValue(effectName, out effect);
        // Enabling an effect that already exists, or disabling one that is missing, does nothing.
        if (enable && effect == null)
        {
            effect = PlayEffect(effectName);
            if (effect != null)
            {
                // PlayEffect placed the effect on the role layer; reparenting it to the role makes
                // it follow the role.
                effect.transform.SetParent(transform);
                effect.transform.localPosition = Vector3.zero;
                mBuffEffects[effectName] = effect;
            }
        }
        else if (!enable && effect != null)
        {
            Destroy(effect);
            mBuffEffects.Remove(effectName);
        }
    }

    GameObject PlayEffect(string effectName)
    {
        if (string.IsNullOrEmpty(effectName))
        {
            return null;
        }
        GameObject prefab = BattleResMgr.Instance.GetCharacterEffect(effectName);
        if (prefab == null)
        {
            return null;
        }
        // Parented under the role layer at the role's current position; callers reposition or
        // reparent it as needed.
        GameObject effect = Instantiate(prefab);
        effect.transform.SetParent(ToolUtility.GetRoleLayerTrs());
        effect.transform.position = transform.position;
        return effect;
    }

    public void PlayLevelUpEffect()
    {
        // Turned off first so that turning it on again restarts the effect even when it is already
        // showing.
        mLevelUpEffect.SetActive(false);
        mLevelUpEffect.SetActive(true);
    }

    public void PlayAudio(string audioName)
    {
        if (string.IsNullOrEmpty(audioName))
        {
            return;
        }
        AudioManager.Instance.PlayEffectAudio(audioName);
    }

    //脚下光环，show为0时隐藏；光环预制下按阵营类型各有一个子节点
    public void SetGuangHuan(GuangHuanType type, int show)
    {
        // The ring is created on the first call and reused afterwards. If the prefab is missing,
        // nothing is shown.
        if (mGuangHuan == null)
        {
            GameObject prefab = BattleResMgr.Instance.GetObj("GuangHuanObj");
            if (prefab == null)
            {
                return;
            }
            mGuangHuan = Instantiate(prefab);
            mGuangHuan.transform.SetParent(transform);
            mGuangHuan.transform.localPosition = Vector3.zero;
        }
        mGuangHuan.SetActive(show > 0);
        // Only the child named after the requested type stays active, so every GuangHuanType value
        // needs a child with that name.
        foreach (GuangHuanType t in System.Enum.GetValues(typeof(GuangHuanType)))
        {
            mGuangHuan.transform.Find(t.ToString()).gameObject.SetActive(t == type);
        }
    }

    public void SetHpValue(int hp)
    {
        float max = mOwner.mRoleBattleAttr.HpMax;
        // The ratio is applied to the z scale: hp 300 of 1200 gives 0.25. An HpMax of zero gives
        // an empty bar.
        float rate = max > 0 ? hp / max : 0;
        mHpValue.localScale = new Vector3(1, 1, rate);
    }

    public void SetHpVisible(bool visible)
    {
        mHpBar.SetActive(visible);
    }

    public void SetTrailEnable(bool enable)
    {
        mTrail.SetActive(enable);
    }

    //残影等复制出来的模型不参与碰撞
    public void ForbidBoxTrigger()
    {
        transform.Find("BeHitBox").gameObject.SetActive(false);
        hitBoxAni.gameObject.SetActive(false);
    }

    //死亡：不再被选为目标，隐藏血条和光环
    public void OnDead()
    {
        // Only the hurt box is turned off here; the attack box object stays active.
        transform.Find("BeHitBox").gameObject.SetActive(false);
        mHpBar.SetActive(false);
        if (mGuangHuan != null)
        {
            mGuangHuan.SetActive(false);
        }
    }

    public void DestroyRole(float delay)
    {
        // Destruction after delay seconds ends in OnDestroy below.
        Destroy(gameObject, delay);
    }

    //模型被删除后，角色从战斗逻辑中移除
    void OnDestroy()
    {
        // Checked because a model destroyed before Init has no owner.
        if (mOwner != null)
        {
            mOwner.mRemoveFromMainLogic = true;
        }
    }
}
