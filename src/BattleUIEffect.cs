/*
 * Plays a level-up effect over this UI element, but only for the partner the player currently
 * controls. A copy of the effect prefab is parented to this RectTransform and reset to its origin,
 * unit scale and zero rotation. An ObjKiller with a five-second alive time is attached to that
 * copy.
 */
using UnityEngine;

public class BattleUIEffect : MonoBehaviour
{
    public GameObject mLevelUpEffect;

    void Start()
    {
    }

    void OnEnable()
    {
        
    }

    void OnDisable()
    {
    }


    public void LevelUpEffect(PartnerInfo pInfo)
    {
        if(pInfo != null)
        {
            // Partners whose EditId differs from the player's CtrlEId get no effect.
            if(pInfo.EditId == PlayerSelf.Instance.CtrlEId)
            {
                if (mLevelUpEffect != null)
                {
                    GameObject go = GameObject.Instantiate(mLevelUpEffect);
                    var rt = go.GetComponent<RectTransform>();
                    rt.SetParent(this.GetComponent<RectTransform>());
                    rt.anchoredPosition3D = Vector3.zero;
                    rt.localScale = Vector3.one;
                    rt.localEulerAngles = Vector3.zero;

                    ObjKiller killer = go.AddComponent<ObjKiller>();
                    killer.mAliveTime = 5.0f;
                }
            }
        }

    }

    void Update()
    {
       
    }
}
