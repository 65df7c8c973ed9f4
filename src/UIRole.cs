/*
 * Role window that hosts the partner tab panel and its pop-up dialogs. InitWindowOnAwake registers
 * the static instance that other UI reads; SkillUpItem, for example, asks it for the current
 * partner. OnShow hides every dialog and refills the tab panel with the sorted partner list, and
 * OnHide releases the panel. Most public methods forward to the tab panel, or open a dialog and
 * pass it data. UIFuncSet picks which function the panel shows and which tab opens.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UIRole : UIWindow
{
	public static UIRole Instance { get; private set; }
	
	public Button mCloseBtn;				//关闭按钮
	public TabPanel mTabPanel;				//上方左侧伙伴选择栏
	public EquipPopupDlg mEquipPopupDlg;
	public SkillPopupDlg mSkillPopupDlg;
	public CailiaoSelectDlg mCailiaoSelDlg;
	public CailiaoConfirmDlg mCailiaoConfirmDlg;
	public StrengthenResult mStrengthenResult;
	public ExpPanel mExpPanel;
	
	public override void InitWindowOnAwake()
	{
		Instance = this;
		windowId = WindowID.WindowID_Role;
		windowType = WindowType.Normal;
		
		EventTriggerListener.Get(mCloseBtn.gameObject).onClick 	= OnCloseClick;

        Debug.Log("InitWindowOnAwake");
	}
	
	/// <summary>
	/// Backpack updates reach the experience panel only while this window is enabled.
	/// </summary>
	private void OnEnable()
	{
		DelegateEventHandle.OnBackpackUpdate += OnPropsUpdage;
	}
	
	private void OnDisable()
	{
		DelegateEventHandle.OnBackpackUpdate -= OnPropsUpdage;
	}

	private void OnPropsUpdage()
	{
		// Unity's object check also skips an experience panel that has been destroyed.
		if (mExpPanel)
		{
			mExpPanel.OnPropsUpdage();
		}
	}
	
	void OnCloseClick(GameObject go)
	{
		AudioManager.Instance.PlayEffectAudio("close");
		UIWindowManager.Instance.HideUIWindow(WindowID.WindowID_Role);
	}
	
    public override void OnShow()
    {
		
		mExpPanel.gameObject.SetActive(false);
		mEquipPopupDlg.gameObject.SetActive(false);
		mSkillPopupDlg.gameObject.SetActive(false);
		mCailiaoSelDlg.gameObject.SetActive(false);
		mCailiaoConfirmDlg.gameObject.SetActive (false);
		mStrengthenResult.gameObject.SetActive (false);
		// The tab panel is reset and refilled on every show, so partners added since the last show
		// appear.
		mTabPanel.InitData();
		mTabPanel.AddPartner(PlayerSelf.Instance.GetPartnersIdBySort(true));
        GuideManagerNew.Instance.OnUIActive(base.name);
	}
	
	public override void OnHide()
	{
		mTabPanel.OnRelease();
	}
	
	public PartnerInfo GetCurPartner()
	{
		return mTabPanel.GetCurPartner();
	}

	public GameObject GetTargetEquipGridObj(EPartType type)
	{
		return mTabPanel.GetTargetEquipGridObj(type);
	}

	public bool GetCurCanJinJie()
	{
		return mTabPanel.GetCurCanJinJie ();
	}

	public void ShowExpDlg()
	{
		mExpPanel.gameObject.SetActive(true);
		mExpPanel.Display();
	}

	/// <summary>
	/// Activates the dialog before handing it the item, so SetItem runs on an active object.
	/// </summary>
	public void ShowEquipInfoDlg(Equipment item){
		mEquipPopupDlg.gameObject.SetActive (true);
		mEquipPopupDlg.SetItem (item);
	}

	public void ShowSkillInfoDlg(){
		mSkillPopupDlg.gameObject.SetActive (true);
	}

	public void ShowCailiaoSelDlg(CailiaoGrid[] grids){
		mCailiaoSelDlg.gameObject.SetActive (true);
		mCailiaoSelDlg.SetSelItems (grids);
	}

	public void ShowCailiaoConfirmDlg(Equipment equipTarget, int totalExp){
		mCailiaoConfirmDlg.gameObject.SetActive (true);
		mCailiaoConfirmDlg.Display (equipTarget, totalExp);
	}

	public void ShowStrengthenResult(Equipment oldEquip, Equipment newEquip){
		mStrengthenResult.gameObject.SetActive (true);
		mStrengthenResult.Display (oldEquip, newEquip);
	}

	public void CheckToEquipJinJie(Equipment equip)
	{
		mTabPanel.CheckToEquipJinJie (equip);
	}

	public void CheckToEquipStrengthen(Equipment equip)
	{
		mTabPanel.CheckToEquipStrengthen (equip);
	}

	public void CheckToSkillUpdate(List<SkillChain> sc)
	{
		mTabPanel.CheckToSkillUpdate (sc);
	}
	
	public void UIFuncSet(FunctionType funcType, object data){
		switch (funcType) {
		case FunctionType.Role:
            mTabPanel.RoleFunc();
			// Without RoleEnterData, the first tab opens; with it, the tab of the partner with id
			// eid opens.
			int selIndex = 0;
			RoleEnterData roleEnterData = data as RoleEnterData;
			if (roleEnterData != null)
			{
				selIndex = mTabPanel.GetTargetPartnerIndex(roleEnterData.eid);
			}
			mTabPanel.ShowTargetTab (selIndex);
			break;
		// The equipment, skill and advancement functions always open the first tab.
		case FunctionType.EquipStrength:
			mTabPanel.EquipStrengthenFunc();
			mTabPanel.ShowTargetTab(0);
			break;
		case FunctionType.Skill:
			mTabPanel.SkillUpgradeFunc();
			mTabPanel.ShowTargetTab(0);
			break;
		case FunctionType.EquipJinjie:
			mTabPanel.EquipJinJieFunc();
			mTabPanel.ShowTargetTab(0);
			break;
		}
	}
	
	public GameObject GetTargetHeroTab(int heroId)
	{
		return mTabPanel.GetTargetHeroTab(heroId);
	}

	public GameObject GetTargetDragObj(int dragId)
	{
		return mExpPanel.GetTargetDragObj (dragId);
	}

	void Update()
	{
	}

	/// <summary>
	/// Carries the partner id that UIFuncSet uses to choose the opening tab for the Role function.
	/// </summary>
	public class RoleEnterData
	{
		public int eid;
	}

    
}
