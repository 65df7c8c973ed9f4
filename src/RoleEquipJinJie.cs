/*
 * Drives the equipment advance panel. For the selected piece it shows the current item on the
 * source side and the item it advances into (UpToId) on the destination side, the next item's stat
 * computed at the current level, the material icon with an owned/needed count, and the gold cost.
 * SetJinJieEquip is the entry point. When isJinjie is set, it runs a coroutine that plays flying
 * effects and then fills the same fields for the already advanced piece; if that piece is purple,
 * it hands over to the full panel. The advance button checks materials, then gold, before asking
 * GameBrain to advance. While the panel is enabled, backpack events refresh only the material
 * count.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class RoleEquipJinJie : MonoBehaviour
{
    public Image mEquipIconSrc;
    public Text mEquipNameSrc;
    public Text mEquipLevelSrc;
    public Text mEquipAttrSrc;
    public Text mEquipAttrValueSrc;
    public Image mEquipIconDes;
    public Text mEquipNameDes;
    public Text mEquipLevelDes;
    public Text mEquipAttrDes;
    public Text mEquipAttrValueDes;
    public Image mCailiaoIcon;
    public Image mCailiaoTouch;
    public Text mCailiaoNumber;
    public Text mCost;
    public Button mJinJieBtn;
    /// <summary>
    /// Shown only when the player's gold is below the advance cost; it offers a paid gold pack.
    /// </summary>
    public Text m_MoneyBuyTip;

    //当前选中的装备
    private Equipment mCurSelEquip;

    public RoleEquipJinJieFull mEquipJinJieFullSpt;

    /// <summary>
    /// Click handlers for the advance button and the material icon are bound once, when the
    /// component wakes.
    /// </summary>
    void Awake()
    {
        EventTriggerListener.Get(mJinJieBtn.gameObject).onClick = OnJinJieClick;
        EventTriggerListener.Get(mCailiaoTouch.gameObject).onClick = OnCailiaoTouchClick;
    }

    /// <summary>
    /// The subscription exists only while the panel is enabled, so backpack changes made while it
    /// is hidden are picked up on the next SetJinJieEquip.
    /// </summary>
    void OnEnable()
    {
        DelegateEventHandle.OnBackpackUpdate += OnBagUpdate;
    }

    void OnDisable()
    {
        DelegateEventHandle.OnBackpackUpdate -= OnBagUpdate;
    }

    void ShowMoneyBuyTip(PayCode pCode)
    {
        // The charge row is looked up by the pay code's integer value; if there is no row, the tip
        // keeps its previous state and text.
        DataCharging payDetail = DataCache.getChargeItemById((int)pCode);
        if(payDetail !=null)
        {
            // Integer division drops any remainder, so a price of 600 shows 6 and a price of 650
            // also shows 6.
            int nDiamond = payDetail.price / 100;
            int nGold = payDetail.rewardMoney;
            m_MoneyBuyTip.gameObject.SetActive(true);
            m_MoneyBuyTip.text = string.Format("铜钱不足，是否花费 {0} 元购买 {1} 铜钱？",nDiamond,nGold);
        }
    }

    void OnBagUpdate()
    {
        // With nothing selected there is no material to count.
        if (mCurSelEquip == null)
            return;

        //进阶 素材 变动
        int cailiaoId = mCurSelEquip.UpToCL;
        DataProps itemData = DataCache.GetPropsById(cailiaoId);
        if (itemData != null)
        {
            mCailiaoIcon.sprite = BattleResMgr.Instance.GetUISprite(itemData.icon);
            mCailiaoIcon.SetNativeSize();
            int hasNum = PlayerSelf.Instance.mBackPack.GetTotalNumById(cailiaoId);
            // The count reads owned over needed, for example 3/5.
            mCailiaoNumber.text = string.Format("{0}/{1}", hasNum, mCurSelEquip.UpCLNum);
        }

    }

    //等级升级特效表现
    IEnumerator refreshJinJieEquip(Equipment oldEquip, Equipment equip)
    {
        //启动装备icon特效
        mEquipIconSrc.transform.GetChild(0).gameObject.SetActive(true);
        mCailiaoIcon.transform.GetChild(0).gameObject.SetActive(true);

        yield return new WaitForSeconds(0.667f);
        // effectName and srcPos live outside the loop, so a quality that matches none of the four
        // cases reuses the name from the previous pass, and the name is empty on the first pass.
        string effectName = string.Empty;
        Vector3 srcPos = Vector3.zero;
        //两个特效 下落缩小 并且消失
        for (int i = 0; i < 2; i++)
        {
            int oldQuality = (int)oldEquip.Quality;
            int newQuality = (int)equip.Quality;
            int quality = 0;
            // Pass 0 starts at the source icon with the old quality colour; pass 1 starts at the
            // material icon with the new quality colour. Both fly to the destination icon.
            switch (i)
            {
                case 0:
                    srcPos = mEquipIconSrc.transform.position;
                    quality = oldQuality;
                    break;
                case 1:
                    srcPos = mCailiaoIcon.transform.position;
                    quality = newQuality;
                    break;

                default:
                    break;
            }
            switch (quality)
            {
                case (int)ItemQuality.White:
                    effectName = "strength_white";
                    break;
                case (int)ItemQuality.Green:
                    effectName = "strength_green";
                    break;
                case (int)ItemQuality.Blue:
                    effectName = "strength_blue";
                    break;
                case (int)ItemQuality.Purple:
                    effectName = "strength_purple";
                    break;
                default:
                    break;
            }
            GameObject effectPerfabs = Resources.Load("Perfabs/Effects/fx_ui/" + effectName) as GameObject;
            GameObject effect = GameObject.Instantiate<GameObject>(effectPerfabs);
            // The effect is parented to this panel, then given the start position and an identity
            // scale and rotation.
            effect.transform.SetParent(transform);
            effect.transform.position = srcPos;
            effect.transform.localScale = Vector3.one;
            effect.transform.localEulerAngles = Vector3.zero;

            float time = 1;

            // The kill time is set 0.2 below the flight time, so 0.8 against 1.
            effect.AddComponent<ObjKiller>().mAliveTime = time - 0.2f;
            Hashtable movearg = new Hashtable();

            List<Vector3> path = new List<Vector3>();
            //起始坐标
            Vector3 startPoint = effect.transform.position;
            //结束坐标
            Vector3 endPoint = mEquipIconDes.transform.position;
            path.Add(startPoint);

            float zValue = 0;
            // The midpoint is pushed 0.2 further from the end point in z on either branch.
            // Example: start z 0 and end z -1 give a midpoint z of 0.2.
            if (startPoint.z >= endPoint.z)
            {
                zValue = startPoint.z + 0.2f;
            }
            else
            {
                zValue = startPoint.z - 0.2f;
            }
            //中间点
            Vector3 middlePoint = new Vector3(startPoint.x, Mathf.Lerp(startPoint.y, endPoint.y, 0.7f), zValue);
            path.Add(middlePoint);
            path.Add(endPoint);

            movearg.Add("path", path.ToArray());
            movearg.Add("islocal", false);
            movearg.Add("time", time);
            // With movetopath false, iTween does not add a leg from the object's current position
            // to the path's start; the effect already sits there.
            movearg.Add("movetopath", false);
            // easeOutExpo moves fast at first and slows sharply near the destination icon.
            movearg.Add("easetype", iTween.EaseType.easeOutExpo);
            iTween.MoveTo(effect, movearg);
        }

        // This wait matches the 1 s flight time, so the icons switch only after both effects have
        // arrived.
        yield return new WaitForSeconds(1);

        mEquipIconSrc.transform.GetChild(0).gameObject.SetActive(false);
        mCailiaoIcon.transform.GetChild(0).gameObject.SetActive(false);
        //目标icon上的特效成了底特效
        mEquipIconDes.transform.GetChild(0).gameObject.SetActive(true);

        yield return new WaitForSeconds(0.567f);

        // From here on, the fields are filled from the already advanced equipment, in the same way
        // as the non-animated path in SetJinJieEquip, except that the gold tip is not updated.
        mEquipIconSrc.sprite = BattleResMgr.Instance.GetUISprite(equip.Icon);
        mEquipIconSrc.SetNativeSize();
        mEquipNameSrc.text = equip.Name;
        mEquipLevelSrc.text = string.Format("{0}/{1}", equip.Level, equip.LevelMax);
        switch (equip.SType)
        {
            case EPartType.Toukui:
                mEquipAttrSrc.text = Global.HPName;
                mEquipAttrValueSrc.text = equip.Hp.ToString();
                break;
            case EPartType.Wuqi:
                mEquipAttrSrc.text = Global.AttackName;
                mEquipAttrValueSrc.text = equip.Attack.ToString();
                break;
            case EPartType.Kaijia:
                mEquipAttrSrc.text = Global.DefenseName;
                mEquipAttrValueSrc.text = equip.Defense.ToString();
                break;
            case EPartType.Jiezhi:
                mEquipAttrSrc.text = Global.CritName;
                // Crit is stored as a fraction and shown times 100, so 0.25 appears as 25%.
                mEquipAttrValueSrc.text = string.Format("{0}%", equip.Crit * 100);
                break;
            default:
                break;
        }
        //进阶 素材
        int clId = equip.UpToCL;
        DataProps itemData = DataCache.GetPropsById(clId);
        if (itemData != null)
        {
            mCailiaoIcon.sprite = BattleResMgr.Instance.GetUISprite(itemData.icon);
            mCailiaoIcon.SetNativeSize();
            int hasNum = PlayerSelf.Instance.mBackPack.GetTotalNumById(clId);
            mCailiaoNumber.text = string.Format("{0}/{1}", hasNum, equip.UpCLNum);
        }
        //今后装备属性
        int nextId = equip.UpToId;
        DataEquip data = DataCache.GetEquipById(nextId);
        if (data != null)
        {
            mEquipIconDes.sprite = BattleResMgr.Instance.GetUISprite(data.icon);
            mEquipIconDes.SetNativeSize();
            mEquipNameDes.text = data.name;
            // The destination level reads the current level over the next item's cap, so the level
            // carries over to the next item.
            mEquipLevelDes.text = string.Format("{0}/{1}", equip.Level, data.levelMax);
            switch ((EPartType)data.partType)
            {
                case EPartType.Toukui:
                    mEquipAttrDes.text = Global.HPName;

                    // GameCalculate derives the next item's stat from that item's base level,
                    // ratio and base value together with the current equipment level.
                    int hp = GameCalculate.Instance.GetEquipValue(data.level, equip.Level, data.hpRatio, data.hp);

                    mEquipAttrValueDes.text = hp.ToString();
                    break;
                case EPartType.Wuqi:
                    mEquipAttrDes.text = Global.AttackName;

                    int attack = GameCalculate.Instance.GetEquipValue(data.level, equip.Level, data.attackRatio, data.attakc);
                    mEquipAttrValueDes.text = attack.ToString();
                    break;
                case EPartType.Kaijia:
                    mEquipAttrDes.text = Global.DefenseName;

                    int def = GameCalculate.Instance.GetEquipValue(data.level, equip.Level, data.defRatio, data.defense);

                    mEquipAttrValueDes.text = def.ToString();
                    break;
                case EPartType.Jiezhi:
                    mEquipAttrDes.text = Global.CritName;

                    float crit = GameCalculate.Instance.GetEquipValue(data.level, equip.Level, data.critRatio, data.crit);

                    mEquipAttrValueDes.text = string.Format("{0}%", crit * 100);
                    break;
            }
            // The destination value text must carry an Animation component; it plays after each
            // refresh.
            mEquipAttrValueDes.GetComponent<Animation>().Play();
        }
        mCost.text = equip.UpGold.ToString();
        mJinJieBtn.interactable = mCurSelEquip.CanJinjie;

        //进阶完后获取品阶变为橙色 则显示粒子特效
        if (equip.Quality == ItemQuality.Purple)
        {
            gameObject.SetActive(false);
            mEquipJinJieFullSpt.gameObject.SetActive(true);
            mEquipJinJieFullSpt.SetCurEquip(equip);
        }

        yield return null;
    }

    /// <summary>
    /// mCurSelEquip is stored before the null check, so a null argument clears the selection and
    /// leaves the fields showing the old piece.
    /// </summary>
    public void SetJinJieEquip(Equipment oldEquip, Equipment equip,bool isJinjie = false)
    {
        mCurSelEquip = equip;
        if (mCurSelEquip == null)
            return;

        if (isJinjie)
        {
            // On the animated path every field update waits until the coroutine finishes.
            StartCoroutine(refreshJinJieEquip(oldEquip,equip));
        }
        else
        {
            mEquipIconSrc.sprite = BattleResMgr.Instance.GetUISprite(equip.Icon);
            mEquipIconSrc.SetNativeSize();
            mEquipNameSrc.text = equip.Name;
            mEquipLevelSrc.text = string.Format("{0}/{1}", equip.Level, equip.LevelMax);
            switch (equip.SType)
            {
                case EPartType.Toukui:
                    mEquipAttrSrc.text = Global.HPName;
                    mEquipAttrValueSrc.text = equip.Hp.ToString();
                    break;
                case EPartType.Wuqi:
                    mEquipAttrSrc.text = Global.AttackName;
                    mEquipAttrValueSrc.text = equip.Attack.ToString();
                    break;
                case EPartType.Kaijia:
                    mEquipAttrSrc.text = Global.DefenseName;
                    mEquipAttrValueSrc.text = equip.Defense.ToString();
                    break;
                case EPartType.Jiezhi:
                    mEquipAttrSrc.text = Global.CritName;
                    mEquipAttrValueSrc.text = string.Format("{0}%", equip.Crit * 100);
                    break;
                default:
                    break;
            }
            //进阶 素材
            int cailiaoId = equip.UpToCL;
            DataProps itemData = DataCache.GetPropsById(cailiaoId);
            if (itemData != null)
            {
                mCailiaoIcon.sprite = BattleResMgr.Instance.GetUISprite(itemData.icon);
                mCailiaoIcon.SetNativeSize();
                int hasNum = PlayerSelf.Instance.mBackPack.GetTotalNumById(cailiaoId);
                mCailiaoNumber.text = string.Format("{0}/{1}", hasNum, equip.UpCLNum);
            }
            //今后装备属性
            int nextId = equip.UpToId;
            DataEquip data = DataCache.GetEquipById(nextId);
            if (data != null)
            {
                mEquipIconDes.sprite = BattleResMgr.Instance.GetUISprite(data.icon);
                mEquipIconDes.SetNativeSize();

                mEquipNameDes.text = data.name;
                mEquipLevelDes.text = string.Format("{0}/{1}", equip.Level, data.levelMax);
                switch ((EPartType)data.partType)
                {
                    case EPartType.Toukui:
                        mEquipAttrDes.text = Global.HPName;

                        int hp = GameCalculate.Instance.GetEquipValue(data.level, equip.Level, data.hpRatio, data.hp);

                        mEquipAttrValueDes.text = hp.ToString();
                        break;
                    case EPartType.Wuqi:
                        mEquipAttrDes.text = Global.AttackName;

                        int attack = GameCalculate.Instance.GetEquipValue(data.level, equip.Level, data.attackRatio, data.attakc);

                        mEquipAttrValueDes.text = attack.ToString();
                        break;
                    case EPartType.Kaijia:
                        mEquipAttrDes.text = Global.DefenseName;

                        int def = GameCalculate.Instance.GetEquipValue(data.level, equip.Level, data.defRatio,data.defense);

                        mEquipAttrValueDes.text = def.ToString();
                        break;
                    case EPartType.Jiezhi:
                        mEquipAttrDes.text = Global.CritName;

                        float crit = GameCalculate.Instance.GetEquipValue(data.level, equip.Level, data.critRatio, data.crit);

                        mEquipAttrValueDes.text = string.Format("{0}%", crit * 100);
                        break;
                    default:
                        break;
                }
            }
            mCost.text = equip.UpGold.ToString();
            mJinJieBtn.interactable = mCurSelEquip.CanJinjie;

            // With too little gold, the tip is shown and names the pay code that covers the
            // shortfall.
            if (PlayerSelf.Instance.Gold >= equip.UpGold)
            {
                m_MoneyBuyTip.gameObject.SetActive(false);
            }
            else
            {
                // Example: an UpGold of 5000 with 3200 gold asks for a pay code covering 1800.
                int buyGoldNumber = mCurSelEquip.UpGold - PlayerSelf.Instance.Gold;
                PayCode pCode = PayController.Instance.getPayCodeGold(buyGoldNumber);

                ShowMoneyBuyTip(pCode);
            }
        }
    }
	void OnCailiaoTouchClick(GameObject go)
	{
		// Builds a temporary Item carrying the owned count, so the detail dialog shows how much of
		// this material the player has.
		int cailiaoId = mCurSelEquip.UpToCL;
		DataProps itemData = DataCache.GetPropsById(cailiaoId);
		if (itemData != null)
		{
			int hasNum = PlayerSelf.Instance.mBackPack.GetTotalNumById(cailiaoId);
			Item it = new Item (itemData);
            it.Number = hasNum;
            FunctionUtility.ShowDetailDlg(it);
		}
	}
    void OnJinJieClick(GameObject go)
    {
        // The sound plays before any check, so it plays even when the advance is then refused.
        AudioManager.Instance.PlayEffectAudio("upequip", 1f);

        Button curBtn = go.GetComponent<Button>();
        if (curBtn == null)
        {
            return;
        }
        // interactable mirrors CanJinjie, which is set when the panel is filled.
        if (!curBtn.interactable)
        {
            return;
        }

        if (mCurSelEquip != null)
        {
            int needId = mCurSelEquip.UpToCL;
            int needNum = mCurSelEquip.UpCLNum;
            int ownednum = PlayerSelf.Instance.mBackPack.GetTotalNumById(needId);
            // Materials are checked before gold. A shortfall shows a tip and, if activity pop-ups
            // are allowed, opens the material purchase UI.
            if (ownednum < needNum)
            {
                SystemTip.Instance.Display(Global.JinJieError1, 2f, 0f);

                if (NewActivityAbout.GetNewActPopAllowed())
                {
                    FunctionUtility.OpenUIChaoZhiTuzhi();
                }
                return;
            }
            if (PlayerSelf.Instance.Gold < mCurSelEquip.UpGold)
            {
                // A gold shortfall offers an automatic purchase of the missing amount and returns
                // without advancing.
                int buyGoldNumber = mCurSelEquip.UpGold - PlayerSelf.Instance.Gold;
                PayCode pCode = PayController.Instance.getPayCodeGold(buyGoldNumber);
                //弹窗提示
                GameBrain.Instance.PopGoldAutoBuy(pCode);

                return;
            }
            // The advance itself is requested only after both materials and gold are sufficient,
            // and it goes with the partner currently shown on the role UI.
            GameBrain.Instance.JinJieEquip(mCurSelEquip, UIRole.Instance.GetCurPartner());
        }
    }
}
