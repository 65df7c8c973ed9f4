/*
 * Skill button bound to one SkillChain. Every frame it tells the controlled partner's
 * MainRoleSkillInput whether its key is down and redraws the cooldown fill and countdown. Init
 * shows or hides the button from the chain's state and sets the icon from the next skill. For a
 * chain that needs power, the button at the EnumUKeyMap.none index also shows an energy wave whose
 * height follows the current power.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleUISkillBtn : MonoBehaviour
{
    protected int mIndex;

    /// <summary>
    /// Starts at 1 so the key does not read as down before the first press. OnPressed resets it to
    /// 0, and Update adds frame time to it.
    /// </summary>
    protected float mPressEllaps = 1f;
    protected Direction mDir;

    /// <summary>
    /// Set while the chain's cooldown is shown and cleared when it ends; only UpdateBtn reads or
    /// writes it.
    /// </summary>
    private bool mIsCDForLastSkillInChain = false;

    public Image mBg;

    public Image mIcon;

    public Image mCdFrame;

    public Text mCdNum;

    public Image mTouch;

    private SkillPanel mParentPanel;

    public SkillChain mSkillChain;

    protected Animation mBtnClickAni;

    public Material mGray;

    public GameObject mUniqueSkillWaveEff;//波浪效果

    public GameObject mUSEnerEnoughEff;//能量已满时,不断循环的光晕

    public GameObject mUSPressEff;//按下的高亮

    public GameObject mUSEnerGotEff;//能量获得的效果

    /// <summary>
    /// Local y of the wave effect at full power; mWaveEffMinV is its y at zero power.
    /// </summary>
    public int mWaveEffMaxV;

    public int mWaveEffMinV;

    public Image mAoYiImage;

    void Awake()
    {
        mParentPanel = transform.parent.GetComponent<SkillPanel>();
    }

    void Start()
    {
        mBtnClickAni = GetComponent<Animation>();
    }

    public void SetBtnIndex(int index, Direction dir = Direction.Null)
    {
        mIndex = index;
        mDir = dir;
    }

    public virtual void Init(SkillChain sc)
    {
        mSkillChain = sc;
        // A null, invalid or still-locked chain hides the whole button. Otherwise the button is
        // shown and its index becomes the chain's input key.
        if (mSkillChain == null || !mSkillChain.IsValid || !mSkillChain.mUnLocked)
        {
            this.gameObject.SetActive(false);
        }
        else
        {
            this.gameObject.SetActive(true);
            mSkillChain.mSkillChainInputKey = mIndex;

            Skill s = mSkillChain.GetNextSkill();
            if (s != null)
            {
                mIcon.sprite = BattleResMgr.Instance.GetUISprite(s.Icon);
            }
        }
        // The image is hidden on every Init and shown again only by refreshEnergy, at full power
        // in certain scenes.
        if (mAoYiImage != null)
        {
            mAoYiImage.gameObject.SetActive(false);
        }
    }

    public void showEnergyAddEff()
    {
        if (mUSEnerGotEff != null)
        {
            GameObject eff = GameObject.Instantiate(mUSEnerGotEff);
            eff.transform.SetParent(this.transform);
            eff.transform.localPosition = Vector3.zero;
            eff.transform.localEulerAngles = Vector3.zero;
            eff.transform.localScale = Vector3.one;
        }
    }

    public void refreshEnergy(int EnergyNum, bool isAdd = false)
    {
        Partner curPartner = RoleUtility.GetCurControlPartner();
        if (curPartner != null)
        {
            // Whenever a controlled partner exists, its current power replaces the passed count.
            EnergyNum = curPartner.mRoleBattleAttr.Power;
        }
        if (isAdd)
        {
            showEnergyAddEff();
        }
        else
        {
            Debug.Log("消耗能量");
        }


        // mSkillChain must be set here; BattleUISkill.RefreshUniqueSkill calls this only for
        // buttons whose chain needs power.
        int maxPowerNum = mSkillChain.GetCurPowerNeed();
        int waveEffMoveDistance = mWaveEffMaxV - mWaveEffMinV;
        if (mUniqueSkillWaveEff != null && maxPowerNum > 0 && mIndex == (int)EnumUKeyMap.none)
        {
            if (!mUniqueSkillWaveEff.activeSelf)
            {
                mUniqueSkillWaveEff.SetActive(true);
            }
            //先判定当前能量和最大能量所占比例
            float point = (float)EnergyNum / (float)maxPowerNum;

            //再计算出当前能量条所在位置相应的波浪特效位置
            if (point >= 1)
            {
                // At or above full power, the ratio is capped at 1, the icon loses its gray
                // material, the loop glow is shown, a press effect is spawned and the wave is
                // hidden. This repeats on every call made while power is full.
                point = 1f;
                mIcon.material = null;
                mUSEnerEnoughEff.SetActive(true);
                GameObject pressEff = GameObject.Instantiate(mUSPressEff);
                pressEff.transform.SetParent(this.transform);
                pressEff.transform.localPosition = Vector3.zero;
                pressEff.transform.localEulerAngles = Vector3.zero;
                pressEff.transform.localScale = Vector3.one;
                mUniqueSkillWaveEff.SetActive(false);
                BattleMode battleMode = ToolUtility.GetBattleMode();
                if (battleMode != null)
                {
                    int mapId = battleMode.mSceneId;
                    // Scene ids 10001 to 10012 inclusive show the image and other scenes hide it.
                    // With no battle mode, it is left as it was.
                    if (mapId >= 10001 && mapId <= 10012)
                    {
                        if (mAoYiImage != null)
                        {
                            mAoYiImage.gameObject.SetActive(true);
                        }
                    }
                    else
                    {
                        if (mAoYiImage != null)
                        {
                            mAoYiImage.gameObject.SetActive(false);
                        }
                    }
                }
            }
            else
            {
                if (mAoYiImage != null)
                {
                    mAoYiImage.gameObject.SetActive(false);
                }
                mUSEnerEnoughEff.SetActive(false);
                if (mGray != null)
                {
                    mIcon.material = mGray;
                }
            }
            // Negative power clamps the ratio to 0, which keeps the wave at mWaveEffMinV.
            if (point < 0)
            {
                point = 0f;
            }
            // Example: with min 10, max 110 and power 30 of 60, the ratio is 0.5, so y = 100 * 0.5
            // + 10 = 60. Only y changes, and z is forced to 0.
            float dest = waveEffMoveDistance * point + mWaveEffMinV;
            mUniqueSkillWaveEff.transform.localPosition = new Vector3(mUniqueSkillWaveEff.transform.localPosition.x, dest, 0f);
        }


    }

    void AddAllListeners()
    {
        EventTriggerListener.Get(mTouch.gameObject).onDown = this.OnPressed;
    }

    void RemoveAllListeners()
    {

    }

    void OnEnable()
    {
        AddAllListeners();
    }

    void OnDisable()
    {
        RemoveAllListeners();
    }

    public virtual void OnSkillChanged()
    {
        // The icon is refreshed only when the button has a cooldown frame.
        if (mSkillChain != null && mCdFrame != null)
        {
            Skill s = mSkillChain.GetNextSkill();
            if (s != null)
            {
                mIcon.sprite = BattleResMgr.Instance.GetUISprite(s.Icon);
            }
        }
    }

    public virtual void OnSkillStarted()
    {
        // Spawns the press highlight only for a power-needing chain at the EnumUKeyMap.none index,
        // so mUSPressEff must be assigned on that button.
        if (mSkillChain != null && mSkillChain.GetCurPowerNeed() > 0 && mIndex == (int)EnumUKeyMap.none)
        {//绝技出来的条件是有绝技才出,如果是0的话,那么不管了
            GameObject eff = GameObject.Instantiate(mUSPressEff);
            eff.transform.SetParent(this.transform);
            eff.transform.localPosition = Vector3.zero;
            eff.transform.localEulerAngles = Vector3.zero;
            eff.transform.localScale = Vector3.one;
        }
        if (mSkillChain != null && mCdFrame != null)
        {
            Skill s = mSkillChain.GetNextSkill();
            if (s != null)
            {
                mIcon.sprite = BattleResMgr.Instance.GetUISprite(s.Icon); ;
            }
        }
    }

    void OnPressed(GameObject go)
    {
        mPressEllaps = 0f;
        if (mBtnClickAni != null)
        {
            mBtnClickAni.Play();
        }
    }

    void UpdateBtn()
    {
        // Cooldown is shown only while the chain is back at stage 0 with time left and a positive
        // total. Any later stage, or no time left, clears both the fill and the text.
        if (mSkillChain.GetNextSkillStage() != 0 || 
            mSkillChain.GetChainCDTimeLeft() <= 0 ||
            mSkillChain.GetChainCDTotal() <= 0)
        {
            if (mCdFrame != null)
            {
                mCdFrame.fillAmount = 0;
            }

            SetCDText(0);    // 隐藏剩余CD时间
            if (mIsCDForLastSkillInChain)
            {
                mIsCDForLastSkillInChain = false;
            }
        }
        else
        {
            if (mCdFrame != null)
            {
                if (mSkillChain.GetChainCDTotal() == 0)
                {
                    mCdFrame.fillAmount = 0;
                    SetCDText(0);
                }
                else
                {
                    // The fill is the remaining share of the cooldown, so 3 s left of 12 s gives
                    // 0.25.
                    mCdFrame.fillAmount = mSkillChain.GetChainCDTimeLeft() / mSkillChain.GetChainCDTotal();
                    SetCDText(mSkillChain.GetChainCDTimeLeft());
                }
            }
            mIsCDForLastSkillInChain = true;
        }
    }

    void SetCDText(float time)
    {
        if (mCdNum == null)
        {
            return;
        }
        // Times of 0.1 s or less hide the text, so passing 0 hides it. For example, 2.46 shows as
        // 2.5.
        if (time > 0.1f)
        {
            mCdNum.gameObject.SetActive(true);
            mCdNum.text = time.ToString("0.0");
        }
        else
        {
            mCdNum.gameObject.SetActive(false);
        }
    }

    void Update()
    {
        if (mSkillChain != null)
        {
            Partner curPartner = RoleUtility.GetCurControlPartner();
            if (curPartner != null && curPartner.mSkillInput != null)
            {
                MainRoleSkillInput skillInput = curPartner.mSkillInput as MainRoleSkillInput;
                if (skillInput != null)
                {
                    // The key reads as down for up to 0.1 s after the last press, so a short tap
                    // still registers across several frames.
                    bool isDown = mPressEllaps <= 0.1f;
                    skillInput.SetAttackKeyDown(mIndex, isDown, mDir);
                }

                // The cooldown display and the elapsed timer advance only while a controlled
                // partner with skill input exists.
                UpdateBtn();
                mPressEllaps += Time.deltaTime;
            }
        }
    }
}
