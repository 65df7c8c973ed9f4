/*
 * Shows one skill-chain row in the skill-upgrade panel and lets the player upgrade or unlock it.
 * Init must run first to set the owning panel, because SetGoldAbout calls back into it.
 * SetSkillUpItem then fills the icon, name, level and damage from a SkillChain and from the
 * partner currently selected in UIRole. While the row is enabled, it listens for resource updates
 * and re-runs SetGoldAbout, so the cost color, the button state and ShortMoney follow the player's
 * gold. OnSkillUp plays the level-up feedback, and the click handlers pass the upgrade, the gold
 * purchase or the unlock screen on to other systems.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillUpItem : MonoBehaviour
{
	private RoleSkillUpgrade mBelongTo;			//所属面板
	public Image mIcon;							//图标
	public Text mName;							//名称
	public Text mLevel;							//等级

	public Text mDamageValue;					//当前伤害
	public Image mArrowIcon;					//伤害数值变化箭头
	public Text mDamageValueTarget;				//目标伤害
	public Button mUpgrade;						//升级按钮
	public Text mCost;							//消耗
	public Text mCostValue;						//消耗数值
	public GameObject mFlashObj;					//闪烁框
	public Button mJueXing;
	private SkillChain mSkillChain;				//技能链
	/// <summary>
	/// Set by SetGoldAbout just before each FreshBuyTip call on the owning panel. It is true only
	/// when the chain is below the partner's level and gold is under the upgrade cost.
	/// </summary>
	public bool ShortMoney;

    private void Awake()
    {
        EventTriggerListener.Get(mUpgrade.gameObject).onClick = OnUpgradeClick;
		EventTriggerListener.Get(mJueXing.gameObject).onClick = OnJueXingClick;
    }

	private void OnEnable()
	{
		DelegateEventHandle.OnResUpdate += OnResUpdate;
	}
	
	private void OnDisable()
	{
		DelegateEventHandle.OnResUpdate -= OnResUpdate;
	}

	public void Init(RoleSkillUpgrade owner)
	{
		mBelongTo = owner;
	}

	public void SetSkillUpItem(SkillChain sc)
	{
		mSkillChain = sc;
	 	// Hides any flash frame left on by an earlier OnSkillUp before this chain is shown.
	 	if (mFlashObj != null)
		{
			mFlashObj.SetActive(false);
		}
		// A null chain only hides the flash. The icon, texts and buttons keep what they showed
		// before.
		if (null != mSkillChain)
		{
			mIcon.sprite = BattleResMgr.Instance.GetUISprite(sc.mIcon);
			mIcon.color = new Color(1f, 1f, 1f, 1.0f);
			mName.text = sc.mName;
			mLevel.text = sc.mLevel.ToString();
			mDamageValue.text = GameCalculate.Instance.GetSkillChainDamage(UIRole.Instance.GetCurPartner(), sc).ToString("0.0") + "%";
	
			PartnerInfo curP = UIRole.Instance.GetCurPartner();
			if (null != curP)
			{
				SetGoldAbout(curP);
				// The partner's level caps the chain level, so the arrow and next-level damage
				// appear only below it. For example, chain level 5 with partner level 5 hides
				// both.
				mArrowIcon.gameObject.SetActive(sc.mLevel < curP.Level);
				mDamageValueTarget.gameObject.SetActive(sc.mLevel < curP.Level);
				if (sc.mLevel < curP.Level)
				{
					mDamageValueTarget.text = GameCalculate.Instance.GetSkillChainDamageExt(UIRole.Instance.GetCurPartner(), sc, sc.mLevel + 1).ToString("0.0") + "%";
				}
			}
			// The upgrade and unlock buttons are always opposite: a locked chain shows only the
			// unlock button.
			mUpgrade.gameObject.SetActive(sc.mUnLocked);
			mJueXing.gameObject.SetActive(!sc.mUnLocked);
		}
	}

	private void OnResUpdate()
	{
		// If no partner is selected, SetGoldAbout does nothing.
		PartnerInfo curP = UIRole.Instance.GetCurPartner();
		SetGoldAbout(curP);
	}

	void UpdateBtnWithState(bool interactable)
	{
		if (interactable) {
			mUpgrade.gameObject.GetComponent<Image>().color = Color.white;
			mUpgrade.gameObject.GetComponentInChildren<Text>().color = Color.white;
		} else {
			mUpgrade.gameObject.GetComponent<Image>().color = new Color32(146, 146, 146, 255);
			mUpgrade.gameObject.GetComponentInChildren<Text>().color = new Color32(146, 146, 146, 255);
		}
	}

	/// <summary>
	/// The upgrade is enabled only when the chain is below the partner level and gold covers the
	/// cost. At the cap, the cost reads 0 and keeps the normal color while the button stays
	/// disabled. Example: cost 300, gold 200, below the cap gives a disabled button, the
	/// short-of-gold color and ShortMoney true.
	/// </summary>
	void SetGoldAbout(PartnerInfo curP)
	{
		if (null != mSkillChain && null != curP)
		{
			int iCost = GameCalculate.Instance.GetSkillChainUpCost(mSkillChain);
			bool interactive = false;
			if (mSkillChain.mLevel < curP.Level)
			{
				interactive = !(PlayerSelf.Instance.Gold < iCost);
			}
			mUpgrade.interactable = interactive;
			UpdateBtnWithState(interactive);
			bool atLevelCap = false;
			if (mSkillChain.mLevel < curP.Level)
			{
				mCostValue.text = iCost.ToString();
			}
			else
			{
				mCostValue.text = "0";
				//满级后置灰按钮
				atLevelCap = true;
			}

			if (PlayerSelf.Instance.Gold >= iCost || atLevelCap) {
				mCostValue.color = new Color32(255, 234, 180, 255);
                ShortMoney = false;
				mBelongTo.FreshBuyTip();
			} else {
				mCostValue.color = new Color32(176, 0, 0, 255);
				ShortMoney = true;
				mBelongTo.FreshBuyTip();
			}

		}
	}

	public SkillChain GetSkillChain()
	{
		return mSkillChain;
	}

	/// <summary>
	/// Restarts the level text's scale tween from its beginning, then plays the sound, the flash
	/// frame's animation and the eff_levelup2 effect. That effect is looked up among the icon's
	/// parent's children and must exist there.
	/// </summary>
	public void OnSkillUp()
	{
		TweenScale ts = mLevel.GetComponent<TweenScale>();
		if (ts != null) {
			Debug.Log("TweenScale True");
			ts.ResetToBeginningExtension();
			ts.PlayForward();
		} else {
			Debug.Log("TweenScale false");
		}


		
		//播放技能升级音效
		AudioManager.Instance.PlayEffectAudio("upgradeskill");

		if (mFlashObj != null) {
			mFlashObj.SetActive(true);
			Animator flashAnimator = mFlashObj.GetComponent<Animator> ();
			flashAnimator.Play ("SkillUpgrade");
		}

		//播放升级特效
		Transform levelUpEffect = mIcon.transform.parent.FindChild("eff_levelup2");
		GameObject levelUpObj = levelUpEffect.gameObject;
		levelUpObj.SetActive (true);
		Animator levelUpAnimator = levelUpObj.GetComponent<Animator> ();
		levelUpAnimator.Play ("fx_LevelUp");
	}

	/// <summary>
	/// Opens the activity UI only for a locked chain; clicks on an unlocked chain do nothing.
	/// </summary>
	void OnJueXingClick(GameObject go)
	{
		if (!this.mSkillChain.mUnLocked) {
			FunctionUtility.OpenUIActivity (null, null);
		}
	}

	/// <summary>
	/// 升级
	/// </summary>
	void OnUpgradeClick(GameObject go)
	{
        // On each accepted click, the sound plays before the gold check. With enough gold,
        // GameBrain upgrades the chain for the current partner; otherwise it starts a gold
        // purchase. This handler does not check the partner-level cap.
        if (null != mBelongTo && null != mSkillChain && mSkillChain.mUnLocked) {
            //播放技能升级音效
            AudioManager.Instance.PlayEffectAudio("upgradeskill");
			int iCost = GameCalculate.Instance.GetSkillChainUpCost(mSkillChain);
			if(iCost <= PlayerSelf.Instance.Gold) {
				GameBrain.Instance.UpgradeSkill(mSkillChain, UIRole.Instance.GetCurPartner());
			}else{
				GameBrain.Instance.GoldAutoBuy(PayCode.Gold9w, null);
			}
        }
	}
}
