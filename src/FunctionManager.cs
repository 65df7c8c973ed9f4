/*
 * Holds one shared, in-memory list of feature entries, each keyed by a FunctionType value with an
 * open flag. Init registers the manager with MainRoleNotifier and then fills the list through
 * LoadAllFunctions. CheckFunctionOpen scans that list. YueKaOpen and VipOpen are plain flags that
 * other code sets. The level and VIP handlers change no entry, so flags stay as loaded.
 */
using UnityEngine;
using System.Collections.Generic;

public class FunctionManager : MainRoleNotifier.Listener
{
	private static FunctionManager instance = null;

	private bool mYueKaOpen = false;
	private bool mVipOpen = false;

	public struct FunctionItem
	{
		public int idx;
		public int preViewLevel;
		public int openLevel;
		public bool isOpen;
	};

	/// <summary>
	/// FunctionItem is a struct, so foreach and indexing hand out copies; to change isOpen, write
	/// the modified item back by index.
	/// </summary>
	List<FunctionItem> funcs = new List<FunctionItem>();

	public FunctionManager()
	{

	}

	public static FunctionManager Instance
	{
		get
		{
			if (instance == null)
				instance = new FunctionManager();

			return instance;
		}
	}

	public bool YueKaOpen
	{
		get
		{
			return mYueKaOpen;
		}
		set
		{
			mYueKaOpen = value;
		}
	}

	public bool VipOpen
	{
		get
		{
			return mVipOpen;
		}
		set
		{
			mVipOpen = value;
		}
	}

	public void Init()
	{
		// LoadAllFunctions appends without clearing, so calling Init twice duplicates every entry;
		// lookups then still return the first match.
		MainRoleNotifier.Instance.AddListener(this);
		LoadAllFunctions();
	}

	public void LoadAllFunctions()
	{
		FunctionItem tmp;

		tmp = new FunctionItem();
		tmp.idx = (int)FunctionType.CHAT;
		tmp.isOpen = true;
		funcs.Add(tmp);

		tmp = new FunctionItem();
		tmp.idx = (int)FunctionType.BAG;
		tmp.isOpen = true;
		funcs.Add(tmp);

		tmp = new FunctionItem();
		tmp.idx = (int)FunctionType.FRIEND;
		tmp.isOpen = true;
		funcs.Add(tmp);

		tmp = new FunctionItem();
		tmp.idx = (int)FunctionType.ACHIEVEMENT;
		tmp.isOpen = true;
		funcs.Add(tmp);

		tmp = new FunctionItem();
		tmp.idx = (int)FunctionType.SETTING;
		tmp.isOpen = true;
		funcs.Add(tmp);

		tmp = new FunctionItem();
		tmp.idx = (int)FunctionType.STATUS;
		tmp.isOpen = false;
		funcs.Add(tmp);

		tmp = new FunctionItem();
		tmp.idx = (int)FunctionType.PIFU;
		tmp.isOpen = true;
		funcs.Add(tmp);

		tmp = new FunctionItem();
		tmp.idx = (int)FunctionType.RONGLIAN;
		tmp.isOpen = true;
		funcs.Add(tmp);

		tmp = new FunctionItem();
		tmp.idx = (int)FunctionType.INTENSIFY;
		tmp.isOpen = false;

		// 底栏的入口 (FunctionBottom 按功能摆放入口, 未开放的隐藏)
		foreach (FunctionType type in new FunctionType[] { FunctionType.Accomplishment, FunctionType.Role, FunctionType.Skill, FunctionType.EquipStrength, FunctionType.EquipJinjie })
		{
			// Each of these five bottom-bar types gets its own new entry marked open.
			tmp = new FunctionItem();
			tmp.idx = (int)type;
			tmp.isOpen = true;
			funcs.Add(tmp);
		}
	}

	public bool CheckFunctionOpen(FunctionType type)
	{
		// This is a linear scan by the enum's int value, and the first matching entry decides the
		// result.
		foreach (FunctionItem item in funcs)
		{
			if (item.idx == (int)type)
			{
				return item.isOpen;
			}
		}

		// A type with no entry counts as closed, just like STATUS, which is stored with isOpen
		// false.
		return false;
	}

	public void OnLevelChange(int oldLevel, int newLevel)
	{
		if (newLevel > oldLevel)
		{
		}
	}

	public void OnVipChange(Role role)
	{
	}
}
