/*
 * Display clones one of four template Texts, parents the clone here at pos with local z set to 0,
 * and records it with age 0. Update ages each label, moves it up by mRiseSpeed per second and
 * destroys it after mLifeTime. mLabels and mTimes are parallel lists that share indices. With the
 * defaults, a label rises 100 units in its 1 second.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// 战斗飘字：在受击者头顶显示伤害、暴击、闪避，向上飘动后消失
/// </summary>
public class Hud : MonoBehaviour
{
    public Text mReduceHpText;
    public Text mCritHpText;
    public Text mShanbiText;
    public Text mPartnerHurtText;   //己方英雄受伤

    public float mLifeTime = 1f;
    public float mRiseSpeed = 100f;

    List<Text> mLabels = new List<Text>();
    List<float> mTimes = new List<float>();

    public void Display(string text, ActionType type, Vector3 pos, bool isPartner)
    {
        Text src = mReduceHpText;
        // Crit and dodge styles come first; isPartner only picks the style for an ordinary hit.
        if (type == ActionType.CritHp)
        {
            src = mCritHpText;
        }
        else if (type == ActionType.Shanbi)
        {
            src = mShanbiText;
        }
        else if (isPartner)
        {
            src = mPartnerHurtText;
        }

        Text label = Instantiate(src);
        label.gameObject.SetActive(true);
        label.transform.SetParent(transform);
        label.transform.position = pos;
        // 与UI同一平面
        label.transform.localPosition = new Vector3(label.transform.localPosition.x, label.transform.localPosition.y, 0);
        label.text = text;
        mLabels.Add(label);
        mTimes.Add(0);
    }

    void Update()
    {
        // The loop runs backward, so RemoveAt does not shift the entries that are still to be
        // visited.
        for (int i = mLabels.Count - 1; i >= 0; i--)
        {
            mTimes[i] += Time.deltaTime;
            if (mTimes[i] >= mLifeTime)
            {
                Destroy(mLabels[i].gameObject);
                mLabels.RemoveAt(i);
                mTimes.RemoveAt(i);
                continue;
            }
            mLabels[i].transform.localPosition += new Vector3(0, mRiseSpeed * Time.deltaTime, 0);
        }
    }
}
