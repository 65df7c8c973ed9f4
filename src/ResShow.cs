/*
 * Shows the player's gold and diamond counts as text and turns both plus buttons into shortcuts to
 * the recharge window. The counts are rewritten from PlayerSelf.Instance on Init, on enable, and
 * on every OnResUpdate event received while enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResShow : MonoBehaviour
{
	public Button mGoldAdd;
	public Button mJewelAdd;

	public Text mGoldValue;
	public Text mJewelValue;

	void Awake()
	{
		// Both buttons play a click sound and then open the same recharge window.
		EventTriggerListener.Get(mGoldAdd.gameObject).onClick = OnGoldAddClick;
		EventTriggerListener.Get(mJewelAdd.gameObject).onClick = OnJewelAddClick;
	}

	/// <summary>
	/// Update events reach the counters only while enabled, so enabling refreshes them.
	/// </summary>
	void OnEnable()
	{
		DelegateEventHandle.OnResUpdate += OnResUpdate;
		OnResUpdate();
	}

	void OnDisable()
	{
		DelegateEventHandle.OnResUpdate -= OnResUpdate;
	}

	public void Init()
	{
		mGoldValue.text = PlayerSelf.Instance.Gold.ToString();
		mJewelValue.text = PlayerSelf.Instance.Diamond.ToString();
	}

	public void OnResUpdate()
	{
		mGoldValue.text = PlayerSelf.Instance.Gold.ToString();
		mJewelValue.text = PlayerSelf.Instance.Diamond.ToString();
	}

	void OnGoldAddClick(GameObject go)
	{
		AudioManager.Instance.PlayEffectAudio("click", 1f);
		FunctionUtility.OpenUIRecharge();
	}

	void OnJewelAddClick(GameObject go)
	{
		AudioManager.Instance.PlayEffectAudio("click", 1f);
		FunctionUtility.OpenUIRecharge();
	}

	void Update()
	{
	}
}
