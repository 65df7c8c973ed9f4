/*
 * Shows the name of a dungeon where an item can be obtained, or an empty label when the dungeon id
 * has no data; clicks are registered but do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class BagItemSrcItem : MonoBehaviour 
{
	public Text mSrcName;
	public Image mTouch;

	int mFubenId;

	void Awake()
	{
		EventTriggerListener.Get(mTouch.gameObject).onClick = OnClick;
	}

	public void SetItem(int fubenId)
	{
		mFubenId = fubenId;
        DataFuben fub = DataCache.GetFubenById(mFubenId);
        mSrcName.text = fub != null?fub.name:string.Empty;
	}

	void OnClick(GameObject go)
	{
	}
}
